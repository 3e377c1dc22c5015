/*
 * Measures ground distance travelled by adding up, each physics step, the straight gap between
 * successive projections of this object onto the ground sphere.
 */
using UnityEngine;

public class DistanceScorer : MonoBehaviour
{
    [SerializeField]
    private World world;

    public float Distance { get; private set; }
    private CoreGameDef coreDef;
    private Vector3 lastPos;

    /// <summary>
    /// Must run before FixedUpdate, which reads coreDef through GetGroundPos.
    /// </summary>
    public void Reset(CoreGameDef coreDef)
    {
        this.coreDef = coreDef;
        Distance = 0;
        lastPos = GetGroundPos();
    }

    private Vector3 GetGroundPos()
    {
        // Scales the direction from the world center to groundHeight, so altitude changes add no
        // distance.
        Vector3 pos = (transform.position - world.transform.position).normalized * coreDef.groundHeight;
        return pos;
    }

    public void FixedUpdate()
    {
        Vector3 pos = GetGroundPos();
        float dist = (pos - lastPos).magnitude;
        Distance += dist;
        lastPos = pos;
    }
}
