using UnityEngine;

namespace TORVEVIK.UnityToolkit.UI
{
    public class UIMenuBase : MonoBehaviour
    {
        public virtual void Show()
        {
            gameObject.SetActive(true);
        }

        // Reaches HideDone by name, as a hide animation's event would, so a subclass's own HideDone runs.
        public virtual void Hide()
        {
            SendMessage("HideDone");
        }

        public void HideDone()
        {
            DisableNow();
        }

        public void DisableNow()
        {
            gameObject.SetActive(false);
        }

        public void OnInteraction(string interaction)
        {
            Animator animator = GetComponent<Animator>();
            if (animator != null)
            {
                animator.SetTrigger(interaction);
            }
        }
    }
}
