/*
 * Turns left-mouse presses into down, stay and up actions on the core game, passing positions as
 * 0-to-1 screen fractions.
 */
using UnityEngine;

public class InputController : MonoBehaviour
{
    [SerializeField]
    private CoreGameController coreGame;

    /// <summary>
    /// Set by a press accepted outside blocking UI; stay and up actions only follow such a press.
    /// </summary>
    bool downValid;
    void Update()
    {
        // Leaving the playable state also cancels any press in progress.
        if (!coreGame.Playable())
        {
            downValid = false;
            return;
        }
        if (!TORVEVIK.UnityToolkit.UIUtils.IsInputBlocked(Input.mousePosition))
        {
            if (Input.GetMouseButtonDown(0))
            {
                coreGame.DownAction(GetScreenRatioInputPos());
                downValid = true;
            }
        }
        if (downValid)
        {
            if (Input.GetMouseButton(0))
            {
                coreGame.StayAction(GetScreenRatioInputPos());
            }
            if (Input.GetMouseButtonUp(0))
            {
                coreGame.UpAction(GetScreenRatioInputPos());
                downValid = false;
            }
        }
    }
    private Vector2 GetScreenRatioInputPos()
    {
        Vector2 inputPos = Input.mousePosition;
        // For example, x 540 on a 1080-pixel-wide screen becomes 0.5.
        inputPos.x /= Screen.width;
        inputPos.y /= Screen.height;
        return inputPos;
    }
}
