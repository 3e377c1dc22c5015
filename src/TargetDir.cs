/*
 * Each frame points this transform along the ground toward the target and measures the arc
 * distance to it around the world. Update reads plane.CoreDef, so it must already be set;
 * InitialDistance then keeps the largest distance seen.
 */
using UnityEngine;

public class TargetDir : MonoBehaviour
{
    [SerializeField]
    private TargetCollider target;
    [SerializeField]
    private Plane plane;
    [SerializeField]
    private Transform start;

    public void Reset()
    {
        if(target == null)
        {
            return;
        }
        Update();
        InitialDistance = LastDistance;
    }
    public float InitialDistance { get; private set; }
    public float LastDistance { get; private set; }
    private void Update()
    {
        Vector3 actualDir = plane.GetActualForwardDir();
        Vector3 planePos = plane.transform.position;
        Vector3 toTarget = target.transform.position - planePos;
        // The projected direction is flipped to whichever sign does not face behind the plane's
        // forward, so the pointer never faces backward, even when the target is behind.
        Vector3 toTargetProj = -Vector3.ProjectOnPlane(toTarget, -plane.GetGravityDir());
        float dirDot = Vector3.Dot(actualDir, toTargetProj);
        if(dirDot < 0)
        {
            toTargetProj = -toTargetProj;
        }
        Quaternion lookRotation = Quaternion.LookRotation(toTargetProj, -plane.GetGravityDir());
        transform.rotation = lookRotation;

        // distance
        Vector3 planeGround = GetGroundPos(plane.transform.position);
        Vector3 targetGround = GetGroundPos(target.transform.position);
        // Signed angle around start.right, moved into 0 to 360, so a target 30 degrees behind
        // reads 330; with groundHeight 100, 90 degrees gives an arc of about 157.
        float angle = PositiveAngle(Vector3.SignedAngle(planeGround, targetGround, start.right));
        LastDistance = (angle * Mathf.Deg2Rad) * plane.CoreDef.groundHeight;
        if(LastDistance > InitialDistance)
        {
            InitialDistance = LastDistance;
        }
    }
    private float PositiveAngle(float angle)
    {
        if(angle < 0)
        {
            angle += 360;
        }
        return angle;
    }
    private Vector3 GetGroundPos(Vector3 pos)
    {
        Vector3 groundPos = (pos - plane.world.transform.position).normalized * plane.CoreDef.groundHeight;
        return groundPos;
    }
}
