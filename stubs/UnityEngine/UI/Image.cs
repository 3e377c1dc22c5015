// Stand-in for UnityEngine.UI.Image: keeps its fill amount (0..1) and draws nothing.
namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        private float fill = 1;

        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
    }
}
