/*
 * Loads the named scene additively, on top of those already loaded.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelReload : MonoBehaviour
{
    public string level;

    public void LoadLevel()
    {
        SceneManager.LoadScene(level, LoadSceneMode.Additive);
    }
}
