/*
 * Sets this RectTransform's top offset (offsetMax.y) to a serialized value on tall screens and to
 * zero otherwise, using the screen's height-to-width ratio read once in Start.
 */
using UnityEngine;

[ExecuteInEditMode]
public class NotchTopMargin : MonoBehaviour
{
    private static readonly float maxNotchRatio = 1.7777778f;
    [SerializeField]
    private float notchTopOffest;
    private float lastWidth;
    private float lastHeight;

    private RectTransform rect;

    void Start()
    {
        lastHeight = Screen.height;
        lastWidth = Screen.width;
        rect = GetComponent<RectTransform>();

        UpdateTopMargins();
    }

    void Update()
    {
    }

    bool HasNotch()
    {
        // Example: a 1125×2436 screen gives about 2.17, above the threshold, so the offset
        // applies.
        return lastHeight / lastWidth > maxNotchRatio;
    }

    void UpdateTopMargins()
    {
        var hasNotch = HasNotch();
        rect.offsetMax = new Vector2(rect.offsetMax.x, hasNotch ? notchTopOffest : 0);
    }
}
