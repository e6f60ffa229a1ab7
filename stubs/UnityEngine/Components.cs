// Stand-in for Unity's renderer, animation, audio, particle, tilemap and 2D light components, and
// for the Android permission call. Only the members the game's scripts call; nothing is drawn or
// heard: the state is kept for the Player's show command.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Renderer : Behaviour
    {
        public Material material;
        public int sortingOrder;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public override string Describe() =>
            $"sprite {sprite?.name} color {color} enabled {enabled} sortingOrder {sortingOrder} material {material}";
    }

    public class LineRenderer : Renderer { }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public float speed = 1;
        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public override string Describe() => $"speed {speed} {string.Join(" ", parameters.Select(p => p.Key + "=" + p.Value))}";
    }

    /// <summary>A blank placeholder sound with a name and a length in seconds.</summary>
    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool mute, loop;
        float playStart = float.NegativeInfinity, oneShotEnd = float.NegativeInfinity;
        bool playing;

        static float now => Time.realtimeSinceStartup;
        /// <summary>True from Play or PlayOneShot until Stop or Pause, or until the clip has played out when not looping.</summary>
        public bool isPlaying =>
            playing && clip != null && (loop || now < playStart + clip.length) || now < oneShotEnd;
        public void Play() { playing = true; playStart = now; }
        public void Pause() { playing = false; oneShotEnd = float.NegativeInfinity; }
        public void Stop() => Pause();
        public void PlayOneShot(AudioClip oneShot)
        {
            if (oneShot != null) oneShotEnd = Math.Max(oneShotEnd, now + oneShot.length);
        }
        public override string Describe() =>
            $"clip {clip?.name} playing {isPlaying} volume {volume:F2} mute {mute} loop {loop}";
    }

    public enum ParticleSystemSimulationSpace { Local, World, Custom }

    public class ParticleSystem : Component
    {
        public struct Particle { public Vector3 position; }
        public struct MainModule
        {
            readonly ParticleSystem system;
            internal MainModule(ParticleSystem system) { this.system = system; }
            public int maxParticles { get => system.m_MaxParticles; set => system.m_MaxParticles = value; }
            public ParticleSystemSimulationSpace simulationSpace { get => system.m_SimulationSpace; set => system.m_SimulationSpace = value; }
        }
        [SerializeField] int m_MaxParticles = 1000;
        [SerializeField] ParticleSystemSimulationSpace m_SimulationSpace;
        /// <summary>The particles the scene gives the system.</summary>
        public List<Particle> particles = new List<Particle>();
        public MainModule main => new MainModule(this);
        public int GetParticles(Particle[] buffer)
        {
            int count = Math.Min(buffer.Length, particles.Count);
            particles.CopyTo(0, buffer, 0, count);
            return count;
        }
    }
}

namespace UnityEngine.Tilemaps
{
    public class Tilemap : Component
    {
        public Color color = Color.white;
        public override string Describe() => $"color {color}";
    }
}

namespace UnityEngine.Experimental.Rendering.Universal
{
    public class Light2D : Behaviour
    {
        public float intensity = 1;
        public override string Describe() => $"intensity {intensity:F2}";
    }
}

namespace UnityEngine.Android
{
    public static class Permission
    {
        public static void RequestUserPermission(string permission) => Console.WriteLine("Permission requested: " + permission);
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>Present so the namespace exists; the scripts call nothing in it.</summary>
    public static class SceneManager { }
}
