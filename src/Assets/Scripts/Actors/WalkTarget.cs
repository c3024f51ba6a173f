using UnityEngine;

// The ball shown where the player walks to
public class WalkTarget : MonoBehaviour
{
    public static WalkTarget instance;
    public AudioClip sound;

    private void Awake()
    {
        instance = this;
    }
}
