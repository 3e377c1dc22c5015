/*
 * Recycles clones of prefabs: pools maps each prefab's GameObject to its released clones, and
 * poolOf maps every clone made here to that same list, so ReleaseObject finds the right pool from
 * the object alone. Objects not made here are destroyed on release.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TORVEVIK.UnityToolkit.Pooling
{
    /// <summary>
    /// Reuses the released instances of each prefab. Instances come back inactive unless asked.
    /// </summary>
    public static class PoolsManager
    {
        // Released instances, per prefab.
        private static readonly Dictionary<GameObject, List<GameObject>> pools = new Dictionary<GameObject, List<GameObject>>();
        // The pool of each instance made here.
        private static readonly Dictionary<GameObject, List<GameObject>> poolOf = new Dictionary<GameObject, List<GameObject>>();

        /// <summary>
        /// Hands back the most recently released clone, still as ReleaseObject left it, or else
        /// clones the prefab, and a new clone keeps the prefab's own active state.
        /// </summary>
        public static T InstantiatePrefab<T>(T prefab, Transform parent) where T : Component
        {
            List<GameObject> pool;
            if (!pools.TryGetValue(prefab.gameObject, out pool))
            {
                pool = new List<GameObject>();
                pools[prefab.gameObject] = pool;
            }
            // Drops entries that were destroyed while pooled, which Unity's == treats as null, so
            // they are not handed out.
            pool.RemoveAll(o => o == null);

            T instance;
            if (pool.Count > 0)
            {
                instance = pool[pool.Count - 1].GetComponent<T>();
                pool.RemoveAt(pool.Count - 1);
            }
            else
            {
                instance = Object.Instantiate(prefab);
                poolOf[instance.gameObject] = pool;
            }
            // With false, the clone's local position, rotation and scale are kept under the new
            // parent.
            instance.transform.SetParent(parent, false);
            return instance;
        }

        public static T InstantiatePrefab<T>(T prefab, Transform parent, Vector3 position, Quaternion rotation, bool activate) where T : Component
        {
            T instance = InstantiatePrefab(prefab, parent);
            instance.transform.position = position;
            instance.transform.rotation = rotation;
            instance.gameObject.SetActive(activate);
            return instance;
        }

        public static void ReleaseObject(GameObject obj)
        {
            List<GameObject> pool;
            if (!poolOf.TryGetValue(obj, out pool))
            {
                Object.Destroy(obj);
            }
            else if (!pool.Contains(obj))
            {
                // Only reached when the object is not already in its pool, so a second release
                // adds no duplicate.
                obj.SetActive(false);
                pool.Add(obj);
            }
        }

        public static void ReleaseAllPooledChildren(Transform root)
        {
            foreach (Transform child in root.GetComponentsInChildren<Transform>(true))
            {
                if (child != root && poolOf.ContainsKey(child.gameObject))
                {
                    ReleaseObject(child.gameObject);
                }
            }
        }
    }
}
