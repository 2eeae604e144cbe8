/*
 * Opens the configured game or free-games link; the last instance to wake becomes the static
 * instance.
 */
using UnityEngine;

public class URLsManager : MonoBehaviour
{
    public static URLsManager instance;

    public string gameURL;
    public string freeGamesURL;

    void Awake()
    {
        instance = this;
    }

    public void OpenGameURL()
    {
        Application.OpenURL(gameURL);
    }

    public void OpenFreeGamesURL()
    {
        Application.OpenURL(freeGamesURL);
    }
}
