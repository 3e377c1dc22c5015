/*
 * Declares an empty component that is also active in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class FlipCam : MonoBehaviour
{
}
