/*
 * Scatters nbClouds randomly chosen pooled cloud prefabs on a sphere of radius cloudsHeight around
 * this object, each turned to point up away from the center and given a random per-axis scale.
 * Reset simply reruns this placement.
 */
using UnityEngine;

public class World : MonoBehaviour
{
    [SerializeField]
    public Transform[] cloudPrefabs;
    [SerializeField]
    private int nbClouds;
    [SerializeField]
    private int cloudsHeight;
    [SerializeField]
    private float cloudsScaleMin;
    [SerializeField]
    private float cloudsScaleMax;
    [SerializeField]
    private Transform instanceCont;

    public void Reset()
    {
        InitClouds();
    }

    public void InitClouds()
    {
        for (int i = 0; i < nbClouds; i++)
        {
            // Integer Random.Range excludes the upper bound, so every prefab index can be picked.
            Transform cloudPrefab = cloudPrefabs[Random.Range(0, cloudPrefabs.Length)];
            Transform cloud = TORVEVIK.UnityToolkit.Pooling.PoolsManager.InstantiatePrefab(cloudPrefab, instanceCont);
            Vector3 onSphere = transform.position + Random.onUnitSphere * cloudsHeight;
            cloud.position = onSphere;

            WorldUtils.RotateToNormal(this, cloud);
            // Each axis gets its own value, so clouds are stretched unevenly.
            cloud.transform.localScale = new Vector3(
                Random.Range(cloudsScaleMin, cloudsScaleMax),
                Random.Range(cloudsScaleMin, cloudsScaleMax),
                Random.Range(cloudsScaleMin, cloudsScaleMax));
            cloud.gameObject.SetActive(true);
        }
    }
}

public static class WorldUtils
{
    /// <summary>
    /// Sets up along the line from the world center to the object.
    /// </summary>
    public static void RotateToNormal(World world, Transform transformToRotate)
    {
        transformToRotate.up = transformToRotate.transform.position - world.transform.position;
    }
}
