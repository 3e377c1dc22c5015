/*
 * Copies the assigned camera's rotation onto this object every frame, keeping it aligned with the
 * view.
 */
using UnityEngine;

namespace Common
{
    public class FacingCamera : MonoBehaviour
    {
        [SerializeField]
        private Camera cam;

        private void Start()
        {
        }

        private void Update()
        {
            transform.rotation = cam.transform.rotation;
        }
    }
}
