/*
 * Holds the running cutscene. Reset deactivates its GameObject if one is set, then clears the
 * field, so a second call does nothing.
 */
using UnityEngine;

public class CutsceneController : MonoBehaviour
{
    public static CutsceneController instance;
    public Cutscene current;

    private void Awake()
    {
        instance = this;
    }

    // Stops the cutscene it runs
    public void Reset()
    {
        if (current)
        {
            current.gameObject.SetActive(false);
        }
        current = null;
    }
}
