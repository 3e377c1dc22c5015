/*
 * Reads and writes the text of the Text component on this object.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextWrapper : MonoBehaviour
{
    public string text
    {
        get { return GetComponent<Text>().text; }
        set { GetComponent<Text>().text = value; }
    }
}
