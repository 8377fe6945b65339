// Stand-in for the SteamVR plugin (SteamVR_LoadLevel): a level load, done at once through SceneManager without the fade.
using UnityEngine.SceneManagement;

public static class SteamVR_LoadLevel
{
    public static void Begin(string levelName, bool showGrid = false, float fadeOutTime = 0.5f, float r = 0, float g = 0, float b = 0, float a = 1)
    {
        SceneManager.LoadScene(levelName);
    }
}
