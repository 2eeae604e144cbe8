// Stand-in for Unity's UnityEngine.SceneManagement.SceneManager (not Unity's code): a load asked for by a script happens
// at the end of the current frame, through the builder the host's part registered (Host.RegisterScene).
namespace UnityEngine.SceneManagement
{
    public class SceneManager
    {
        // Throws InvalidOperationException at once for a name no builder was registered under.
        public static void LoadScene(string sceneName) => Host.RequestLoad(sceneName);
    }
}
