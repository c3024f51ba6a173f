/*
 * Data only: a level reload, a background color, and music queued or dequeued on respawn.
 */
using UnityEngine;

public class Checkpoint : MonoBehaviour
{
    public LevelReload levelReload;
    public bool changeBackgroundColor;
    public Color newBackgroundColor;
    public MusicQueue[] queueOnRespawn;
    public MusicQueue[] dequeueOnRespawn;
}
