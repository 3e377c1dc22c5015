/*
 * Turns scene fog off while this camera renders and restores the previous setting afterwards, also
 * in edit mode.
 */
using UnityEngine;
[ExecuteInEditMode]
public class DisableFog : MonoBehaviour
{
	bool fogState;

	void OnPreRender()
    {
		fogState = RenderSettings.fog;
		RenderSettings.fog = false;
	}

	void OnPostRender()
    {
		RenderSettings.fog = fogState;
	}
}
