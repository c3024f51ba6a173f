/*
 * Reloads the active scene by name, in Unity's default single mode.
 */
using UnityEngine.SceneManagement;

public static class SceneLoader
{
    public static void Reload()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
}
