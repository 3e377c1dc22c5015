/*
 * Calls Hide on every UIMenuBase under this object except the given one, and menus on inactive
 * objects are skipped.
 */
using UnityEngine;

namespace TORVEVIK.UnityToolkit.UI
{
    public class UIMenusController : MonoBehaviour
    {
        public void HideAllExcept(UIMenuBase menu)
        {
            foreach (UIMenuBase other in GetComponentsInChildren<UIMenuBase>())
            {
                if (other != menu)
                {
                    other.Hide();
                }
            }
        }
    }
}
