using UnityEngine;

/// <summary>
/// Put on target prefab
/// </summary>
[ExecuteInEditMode]
public class TargetCollider : MonoBehaviour
{
    [SerializeField]
    public TargetPos pos;
    [HideInInspector]
    public UnityEngine.Events.UnityEvent OnReached;

    bool needAlign;
    bool reached;

    private void OnTriggerEnter(Collider other)
    {
        if (reached)
        {
            return;
        }
        Plane plane = other.GetComponentInParent<Plane>();
        if (plane != null)
        {
            OnReached.Invoke();
            reached = true;
        }
    }

    public void Setup(TargetPos pos)
    {
        this.pos = pos;
        Align(transform, pos);
    }

    public static void Align(Transform transform, TargetPos target)
    {
        transform.position = target.transform.position;
        transform.rotation = target.transform.rotation;
        transform.localScale = new Vector3(target.radius, target.height, target.radius);
    }

    private void Update()
    {
    }

    // A pooled zone is handed out again: it must fire again, and only for its new listener.
    private void OnEnable()
    {
        reached = false;
    }

    private void OnDisable()
    {
        OnReached.RemoveAllListeners();
    }
}
