using UnityEngine;

/// <summary>
/// The health bar over a ManAI. value runs from 0 to 1 and is shown as the x scale of fill.
/// </summary>
public class HealthIndicator : MonoBehaviour
{
    public Transform fill;
    public float value = 1;

    public void Init()
    {
        value = 1;
    }

    void Update()
    {
        fill.localScale = new Vector3(value, 1, 1);
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
