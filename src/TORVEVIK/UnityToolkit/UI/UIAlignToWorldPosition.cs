/*
 * Moves its RectTransform to the screen point of targetPosition as seen through cam, but only when
 * AlignNow is called.
 */
using UnityEngine;

namespace TORVEVIK.UnityToolkit.UI
{
    public class UIAlignToWorldPosition : MonoBehaviour
    {
        public Vector3 targetPosition;

        [SerializeField]
        private Camera cam;

        public void AlignNow()
        {
            GetComponent<RectTransform>().position = cam.WorldToScreenPoint(targetPosition);
        }
    }
}
