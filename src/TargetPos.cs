/*
 * Target marker; height and radius scale aligned zones, and an editor icon marks it.
 */
using UnityEngine;

public class TargetPos : MonoBehaviour
{
    public string displayName;
    public float height = 1;
    public float radius = 1;

    void OnDrawGizmos()
    {
        Gizmos.DrawIcon(transform.position, "targeted.png", true);
    }
}
