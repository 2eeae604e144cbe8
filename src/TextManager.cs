/*
 * Replaces the text of the assigned UI Text with the given message.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextManager : MonoBehaviour
{
    public Text text;

    public void ShowText(string message)
    {
        text.text = message;
    }
}
