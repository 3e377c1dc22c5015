using UnityEngine;
using UnityEngine.EventSystems;

namespace TORVEVIK.UnityToolkit
{
    public static class UIUtils
    {
        // True while the pointer is over a UI element.
        public static bool IsInputBlocked(Vector3 position)
        {
            return EventSystem.current != null && EventSystem.current.IsPointerOverGameObject();
        }
    }
}
