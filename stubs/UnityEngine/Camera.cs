// Stand-in for UnityEngine.Camera: keeps its settings and renders nothing; projects points to the screen.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000;
        public float[] layerCullDistances { get; set; } = new float[32];

        // Perspective projection: pixels from the bottom left, z in world units in front of the camera.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float halfHeight = p.z * (float)System.Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float halfWidth = halfHeight * Screen.width / Screen.height;
            return new Vector3((p.x / halfWidth + 1) * 0.5f * Screen.width, (p.y / halfHeight + 1) * 0.5f * Screen.height, p.z);
        }
    }
}
