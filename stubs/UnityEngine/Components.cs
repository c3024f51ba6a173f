// Stand-in for the Unity engine's camera, animation, sound, particles and materials. What a picture
// or a sound would show is written as a console line.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public Color backgroundColor;

        // Orthographic: one screen unit is one world unit, from the camera's position
        public Ray ScreenPointToRay(Vector3 position) =>
            new Ray(transform.position + transform.rotation * new Vector3(position.x, position.y, 0), transform.rotation * Vector3.forward);
    }

    // Keeps its values (a trigger stays set), plays no clip
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, float> _values = new Dictionary<string, float>();
        public float speed = 1;

        public void SetTrigger(string name)
        {
            _values[name] = 1;
            Debug.Log(this.name + ": " + name);
        }

        public void SetBool(string name, bool value) => _values[name] = value ? 1 : 0;
        public void SetFloat(string name, float value) => _values[name] = value;
        public bool GetBool(string name) => GetFloat(name) != 0;
        public float GetFloat(string name) => _values.TryGetValue(name, out float value) ? value : 0;
        public void Play(string stateName) => Debug.Log(name + " plays " + stateName);
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            PlayOneShot(clip);
        }

        /// <summary>
        /// PlayDelayed and PlayScheduled start playback at once and ignore their argument in this
        /// stub. In Unity, they wait for the delay or the scheduled DSP time.
        /// </summary>
        public void PlayDelayed(float delay) => Play();
        public void PlayScheduled(double time) => Play();

        public void PlayOneShot(AudioClip clip)
        {
            if (clip) Debug.Log(name + " sounds " + clip.name);
        }

        public void Stop() => isPlaying = false;
    }

    public class ParticleSystem : Component
    {
        private bool _emitting = true;
        public bool isPlaying { get; private set; }
        public EmissionModule emission => new EmissionModule { _system = this };

        public void Play()
        {
            isPlaying = true;
            Debug.Log(name + " particles");
        }

        public void Stop() => isPlaying = false;

        public struct EmissionModule
        {
            internal ParticleSystem _system;
            public bool enabled { get => _system._emitting; set => _system._emitting = value; }
        }
    }

    public class Renderer : Component
    {
        private Material _material;
        /// <summary>
        /// This stub creates a blank Material on first access. Unity instead returns a copy of the
        /// renderer's shared material.
        /// </summary>
        public Material material => _material ??= new Material();
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Material : Object
    {
        public Shader shader;
        public int renderQueue = 2000;
    }

    public class Shader : Object
    {
    }

    public class TextAsset : Object
    {
        public string text { get; }

        public TextAsset(string text)
        {
            this.text = text;
        }

        public override string ToString() => text;
    }
}
