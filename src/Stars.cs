/*
 * Keeps the stars camera turned exactly like the main camera each frame.
 */
using UnityEngine;

public class Stars : MonoBehaviour
{
    [SerializeField]
    private Camera starsCam;
    [SerializeField]
    private Camera mainCam;

    void Update()
    {
        starsCam.transform.rotation = mainCam.transform.rotation;
    }

}
