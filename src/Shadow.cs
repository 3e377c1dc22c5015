/*
 * Each frame turns this object like the light and places it one unit from the plane, back toward
 * the light.
 */
using UnityEngine;

public class Shadow : MonoBehaviour
{
    [SerializeField]
    private Plane plane;
    [SerializeField]
    private Light light;

    private void Update()
    {
        // Position and orientation
        transform.rotation = light.transform.rotation;
        transform.position = plane.transform.position - transform.rotation * Vector3.forward * 1;
    }
}
