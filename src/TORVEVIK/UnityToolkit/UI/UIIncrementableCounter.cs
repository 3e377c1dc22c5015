using UnityEngine;
using UnityEngine.UI;

namespace TORVEVIK.UnityToolkit.UI
{
    /// <summary>
    /// Shows an int in the Text on its object, counting toward a new value in unscaled time.
    /// </summary>
    public class UIIncrementableCounter : MonoBehaviour
    {
        [SerializeField]
        private float duration = 0.5f;

        private int startValue;
        private int targetValue;
        private int shownValue;
        private float elapsed;

        public void Init(int value)
        {
            startValue = value;
            targetValue = value;
            Display(value);
        }

        public void SetTargetValue(int value)
        {
            // A target that moves while counting keeps the count going, so that it still ends within the duration.
            if (shownValue == targetValue)
            {
                startValue = shownValue;
                elapsed = 0;
            }
            targetValue = value;
        }

        private void Update()
        {
            if (shownValue != targetValue)
            {
                elapsed += Time.unscaledDeltaTime;
                Display((int)Mathf.Lerp(startValue, targetValue, elapsed / duration));
            }
        }

        private void Display(int value)
        {
            shownValue = value;
            GetComponent<Text>().text = value.ToString();
        }
    }
}
