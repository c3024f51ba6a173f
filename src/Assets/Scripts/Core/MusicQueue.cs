/*
 * A music entry whose clip plays while it is last in MusicController's queue.
 */
using UnityEngine;

public class MusicQueue : MonoBehaviour
{
    public AudioClip clip;
}
