/*
 * Adds up frame time and frame count, and each time updateInterval passes sets FPS to their ratio
 * and restarts. For example, 30 frames over 0.5 s gives 60.
 */
using UnityEngine;

// Frames per second measured over an interval
public class HUDFPS : MonoBehaviour
{
    public float FPS;
    public float updateInterval = 0.5f;
    private float _elapsed;
    private int _frames;

    private void Update()
    {
        _elapsed += Time.deltaTime;
        _frames++;
        if (_elapsed >= updateInterval)
        {
            FPS = _frames / _elapsed;
            _elapsed = 0;
            _frames = 0;
        }
    }
}
