using System.Collections;
using TORVEVIK.UnityToolkit.Pooling;
using UnityEngine;

namespace TORVEVIK.UnityToolkit
{
    /// <summary>
    /// An effect prefab: plays a pooled instance and releases it after its duration.
    /// </summary>
    public class FX : MonoBehaviour
    {
        [SerializeField]
        private float duration;

        public FX PlayInstance(Transform t)
        {
            FX instance = PoolsManager.InstantiatePrefab(this, null, t.position, t.rotation, true);
            foreach (ParticleSystem particles in instance.GetComponentsInChildren<ParticleSystem>())
            {
                particles.Play();
            }
            instance.StartCoroutine(instance.ReleaseAfterDuration());
            return instance;
        }

        private IEnumerator ReleaseAfterDuration()
        {
            yield return new WaitForSeconds(duration);
            PoolsManager.ReleaseObject(gameObject);
        }

        public static void TryPlayInstance(FX prefab, Transform t)
        {
            if (prefab != null)
            {
                prefab.PlayInstance(t);
            }
        }
    }
}
