using UnityEngine;
using UnityEngine.SceneManagement;

public class Loading : MonoBehaviour
{
    /// <summary>
    /// Victory and pause leave timeScale at 0, and it carries over between scenes, so it is set back to 1 first.
    /// </summary>
    public static void LoadLevel(string scene)
    {
        Time.timeScale = 1;
        SceneManager.LoadScene(scene);
    }
}
