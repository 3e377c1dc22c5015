// Stand-in for UnityEngine.RectTransform: a UI transform with anchors and offsets (no layout is computed).
namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        public Vector2 anchoredPosition { get; set; }
        public Vector2 anchorMin { get; set; }
        public Vector2 anchorMax { get; set; } = Vector2.one;
        public Vector2 offsetMax { get; set; }
    }
}
