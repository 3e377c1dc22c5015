// Stand-in for UnityEngine.UI.Text: keeps its string and draws nothing.
namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text { get; set; }
    }
}
