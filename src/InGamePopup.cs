using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A pooled text popup. It hides itself after lifeTime, which frees it for MonoPull.Pop.
/// </summary>
public class InGamePopup : MonoBehaviour
{
    public Text text;
    public float lifeTime = 1.5f;

    public void Show(Vector3 position, Color color, string message, int type)
    {
        transform.position = position;
        text.text = message;
        text.color = color;
        Invoke("Hide", lifeTime);
    }

    void Hide()
    {
        gameObject.SetActive(false);
    }
}
