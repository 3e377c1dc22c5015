/*
 * Each frame aims the following transform from the followed plane toward the world center, using
 * the plane's right as up, then applies the Euler offset delta.
 */
using UnityEngine;

public class FollowRotation : MonoBehaviour
{
    [SerializeField]
    private Vector3 delta;
    [SerializeField]
    private Transform following;
    [SerializeField]
    private Plane followed;
    [SerializeField]
    private World world;

    void Update()
    {
        Vector3 gf = world.transform.position - followed.transform.position;
        Quaternion rot = Quaternion.LookRotation(gf, followed.transform.right);
        rot *= Quaternion.Euler(delta);
        following.localRotation = rot;
    }
}
