// Stand-in for the Unity engine (no Unity here): cameras, plain colliders and bodies, renderers without rendering,
// and timed parts (animation, audio, particles) that only keep time: nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        /// <summary>The first active camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                return (Camera)Engine.ActiveObjects().Where(g => g.tag == "MainCamera")
                    .SelectMany(g => g.components.OfType<Camera>()).FirstOrDefault(c => c.enabled);
            }
        }

        public Ray ScreenPointToRay(Vector3 pos)
        {
            float half = Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            float dx = (pos.x - Screen.width / 2f) / (Screen.height / 2f) * half, dy = (pos.y - Screen.height / 2f) / (Screen.height / 2f) * half;
            // The ray starts at the camera's position, where Unity starts it on the near clip
            // plane.
            return new Ray(transform.position, transform.rotation * new Vector3(dx, dy, 1));
        }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1, drag;
        public bool useGravity = true, isKinematic;
    }

    public class Collider : Behaviour
    {
        public bool isTrigger;
        protected virtual Bounds LocalBounds { get { return new Bounds(Vector3.zero, Vector3.one); } }
        public Bounds bounds
        {
            get
            {
                Bounds b = LocalBounds;
                Vector3 s = transform.lossyScale;
                s = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
                // The size is scaled by the absolute world scale but never rotated, and a sphere
                // is scaled per axis, whereas Unity gives the world-aligned box around the rotated
                // collider and scales a sphere's radius by its largest scale axis.
                return new Bounds(transform.position + transform.rotation * Vector3.Scale(s, b.center), Vector3.Scale(s, b.size));
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        protected override Bounds LocalBounds { get { return new Bounds(center, size); } }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        protected override Bounds LocalBounds { get { return new Bounds(center, Vector3.one * radius * 2); } }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f, height = 2;
        protected override Bounds LocalBounds { get { return new Bounds(center, new Vector3(radius * 2, height, radius * 2)); } }
    }

    /// <summary>
    /// MeshCollider and TerrainCollider get Collider's unit box as bounds, where Unity takes their
    /// mesh or terrain extents.
    /// </summary>
    public class MeshCollider : Collider { }
    public class WheelCollider : Collider { }
    public class TerrainCollider : Collider { }

    public class Material : Object
    {
        public int renderQueue = 2000;
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;
        public Vector3 size = Vector3.one;
        public bool enabled = true;
        /// <summary>
        /// The bounds come from the size field and the world scale at the object's position, with
        /// no rotation, whereas Unity's Renderer has no size field and takes its bounds from the
        /// rendered geometry.
        /// </summary>
        public Bounds bounds { get { return new Bounds(transform.position, Vector3.Scale(transform.lossyScale, size)); } }
    }

    public enum WrapMode { Default = 0, Once = 1, Loop = 2 }

    public class AnimationClip : Object
    {
        public float length = 1;
        public WrapMode wrapMode = WrapMode.Once;
    }

    /// <summary>Plays one clip at a time; a clip that doesn't loop plays for its length.</summary>
    public class Animation : Behaviour
    {
        public List<AnimationClip> clips = new List<AnimationClip>();
        [NonSerialized] string playing;
        [NonSerialized] float startTime;

        public void AddClip(AnimationClip clip, string newName) { clip.name = newName; clips.Add(clip); }

        public bool Play(string animation)
        {
            AnimationClip clip = clips.FirstOrDefault(c => c.name == animation);
            if (clip == null) return false;
            if (IsPlaying(animation)) return true;
            playing = animation;
            startTime = Time.time;
            return true;
        }

        public bool IsPlaying(string name)
        {
            if (playing != name || name == null) return false;
            AnimationClip clip = clips.First(c => c.name == name);
            return clip.wrapMode == WrapMode.Loop || Time.time - startTime < clip.length;
        }

        public bool isPlaying { get { return IsPlaying(playing); } }
        public void Stop() { playing = null; }
        public void Stop(string name) { if (playing == name) playing = null; }
    }

    public class AudioClip : Object
    {
        public float length = 1;
    }

    public enum AudioRolloffMode { Logarithmic = 0, Linear = 1, Custom = 2 }

    /// <summary>Plays nothing aloud: it prints what starts and keeps time until its clip has run, unless it loops.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1;
        public bool loop, playOnAwake = true;
        public AudioRolloffMode rolloffMode;
        [NonSerialized] bool playing, paused;
        [NonSerialized] float startTime, pausedAt;

        public void Play()
        {
            if (paused) startTime += Time.time - pausedAt; else startTime = Time.time;
            paused = false;
            playing = true;
            Debug.Log(string.Format("[audio] {0} plays at volume {1:F2}{2}", clip != null ? clip.name : "(no clip)", volume, loop ? ", looping" : ""));
        }
        public void Stop() { playing = paused = false; }
        public void Pause() { if (isPlaying) { paused = true; pausedAt = Time.time; playing = false; } }
        public bool isPlaying { get { return playing && clip != null && (loop || Time.time - startTime < clip.length); } }
    }

    public class ParticleSystem : Component
    {
        public float duration = 1;
        [NonSerialized] bool playing;
        [NonSerialized] float startTime;
        public void Play() { playing = true; startTime = Time.time; }
        public void Stop() { playing = false; }
        public bool isPlaying { get { return playing && Time.time - startTime < duration; } }
        public bool isStopped { get { return !isPlaying; } }
    }
}
