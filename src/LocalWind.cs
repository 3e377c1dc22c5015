/*
 * Wind column trigger: a Plane entering starts a barrel roll and is pushed along this object's up
 * axis every physics step while inside. Time spent inside shrinks the collider height and particle
 * lifetime linearly to zero after maxTimeIn seconds, and OnEnable resets that time.
 */
using UnityEngine;

public class LocalWind : MonoBehaviour
{
    [SerializeField]
    public float force;
    [SerializeField]
    private Vector3 size;
    [SerializeField]
    private BoxCollider collider;
    [SerializeField]
    private Vector3 colliderSizeRatio;
    [SerializeField]
    private ParticleSystem[] parts;
    [SerializeField]
    private float partSpeed;
    [SerializeField]
    private float maxTimeIn;
    /// <summary>
    /// Only one plane is tracked; a second one entering replaces it.
    /// </summary>
    Plane planeIn;

    float timeIn;

    public void OnEnable()
    {
        timeIn = 0;
        planeIn = null;
        UpdateSize();
    }

    private void UpdateSize()
    {
        // For example, maxTimeIn 2 and timeIn 0.5 give 0.75; Max keeps the ratio at 0 once time
        // exceeds maxTimeIn.
        float sizeRatio = Mathf.Max(0, 1 - timeIn / maxTimeIn);
        Vector3 partSize = size;
        partSize.y *= sizeRatio;
        
        partSize.Scale(colliderSizeRatio);
        collider.size = partSize;
        // Centering at half height makes the box rise from the local origin instead of extending
        // below it.
        collider.center = new Vector3(0, collider.size.y * 0.5f, 0);

        foreach (ParticleSystem p in parts)
        {
            ParticleSystem.ShapeModule shape = p.shape;
            Vector3 evPartsSize = new Vector3(size.x, size.z, 0.1f);
            shape.scale = evPartsSize;
            ParticleSystem.MainModule main = p.main;
            main.startSpeed = partSpeed;
            // Lifetime equals height over speed, so particles just reach the top of the shrinking
            // column.
            main.startLifetime = size.y * sizeRatio / partSpeed;
        }
    }
    /// <summary>
    /// Reuses OnEnable so inspector edits resize the collider and particles immediately.
    /// </summary>
    public void OnValidate()
    {
        OnEnable();
    }

    private void OnTriggerEnter(Collider other)
    {
        Plane plane = other.GetComponentInParent<Plane>();
        if (plane != null)
        {
            planeIn = plane;
            plane.StartRoll();
        }
    }
    private void OnTriggerExit(Collider other)
    {
        Plane plane = other.GetComponentInParent<Plane>();
        if (plane == planeIn)
        {
            planeIn = null;
        }
    }

    private void FixedUpdate()
    {
        if (planeIn != null)
        {
            planeIn.body.AddForce(transform.up * force);
            timeIn += Time.fixedDeltaTime;
            UpdateSize();
        }
    }
}
