/*
 * Treats queued entries as a stack and plays the clip of the most recent one. Queueing A then B
 * plays B. Dequeueing B then restarts A, and dequeueing everything stops playback.
 */
using System.Collections.Generic;
using UnityEngine;

// Plays the music of the last queued entry
public class MusicController : MonoBehaviour
{
    public static MusicController instance;
    private readonly List<MusicQueue> _queue = new List<MusicQueue>();
    private AudioSource _audioSource;

    private void Awake()
    {
        instance = this;
        _audioSource = GetComponent<AudioSource>();
    }

    public void QueueMusic(MusicQueue music)
    {
        _queue.Add(music);
        PlayLast();
    }

    public void DequeueMusic(MusicQueue music)
    {
        // Removes the first matching entry only, so an entry queued twice stays once.
        _queue.Remove(music);
        PlayLast();
    }

    private void PlayLast()
    {
        if (_queue.Count == 0)
        {
            _audioSource.Stop();
        }
        else if (_audioSource.clip != _queue[_queue.Count - 1].clip || !_audioSource.isPlaying)
        {
            _audioSource.clip = _queue[_queue.Count - 1].clip;
            _audioSource.Play();
        }
    }
}
