/*
 * Moves the panel to a position and shows the score in its TextWrapper.
 */
using UnityEngine;

public class UIBestScorePanel : MonoBehaviour
{
    [SerializeField]
    private TextWrapper score;

    public void Setup(Vector3 position, int score)
    {
        transform.position = position;
        this.score.text = score.ToString();
    }
}
