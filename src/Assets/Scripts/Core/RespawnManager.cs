/*
 * Holds the active checkpoint as a singleton and brings the player back there on Respawn. Start
 * takes the object tagged PlayerSpawn as the first checkpoint. Respawn places the player 7 units
 * above the active checkpoint, then runs its extras: level preload, background color, and music
 * queue changes. Without a checkpoint, the scene is reloaded instead.
 */
using UnityEngine;

public class RespawnManager : MonoBehaviour
{
    public static RespawnManager instance;
    private Vector3 _spawnOffset = new Vector3(0, 7, 0);
    public Checkpoint activeCheckpoint;

    
    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        activeCheckpoint = GameObject.FindGameObjectWithTag("PlayerSpawn").GetComponent<Checkpoint>();
    }

    public void Respawn()
    {
        if (activeCheckpoint)
        {
            // For example, a checkpoint at (10, 0, 5) respawns the player at (10, 7, 5).
            Player.instance.Respawn(activeCheckpoint.transform.position + _spawnOffset);
            
            // Preload next level - if specified
            if (activeCheckpoint.levelReload)
            {
                activeCheckpoint.levelReload.LoadLevel();
            }

            // Change background color
            if (activeCheckpoint.changeBackgroundColor)
            {
                MainCamera.instance.SetBackgroundColor(activeCheckpoint.newBackgroundColor);
            }

            // Enqueue songs
            for (int i = 0; i < activeCheckpoint.queueOnRespawn.Length; i++)
            {
                MusicController.instance.QueueMusic(activeCheckpoint.queueOnRespawn[i]);
            }
            // Dequeues run after all queues have been added.
            for (int i = 0; i < activeCheckpoint.dequeueOnRespawn.Length; i++)
            {
                MusicController.instance.DequeueMusic(activeCheckpoint.dequeueOnRespawn[i]);
            }
        }
        else
        {
            SceneLoader.Reload();
        }
    }
}
