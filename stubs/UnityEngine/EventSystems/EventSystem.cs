// Stand-in for UnityEngine.EventSystems.EventSystem: there are no raycasts, so host/ and tests say which UI object is under the pointer; a button under it is clicked on release.
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; private set; }

        /// <summary>The UI object under the pointer, or null over the game.</summary>
        public GameObject pointerTarget { get; set; }

        public bool IsPointerOverGameObject()
        {
            return pointerTarget != null;
        }

        private void OnEnable()
        {
            current = this;
        }

        private void OnDisable()
        {
            if (current == this)
            {
                current = null;
            }
        }

        private void Update()
        {
            if (Input.GetMouseButtonUp(0) && pointerTarget != null)
            {
                GameObject target = pointerTarget;
                pointerTarget = null;
                Button button = target.GetComponent<Button>();
                if (button != null && target.activeInHierarchy)
                {
                    button.onClick.Invoke();
                }
            }
        }
    }
}
