// Stands in for the Unity engine's built-in components (camera, animation, particles, audio, renderer,
// colliders) as plain state holders: nothing is drawn, played or simulated.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public float orthographicSize { get; set; } = 5f;
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;

        // The first enabled camera tagged MainCamera; a placeholder one is made when the scene has none.
        public static Camera main
        {
            get
            {
                Camera cam = Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));
                if (cam != null) return cam;
                var go = new GameObject("Main Camera") { tag = "MainCamera" };
                return go.AddComponent<Camera>();
            }
        }

        // No projection here: the points pass through unchanged.
        public Vector3 WorldToScreenPoint(Vector3 position) => position;
        public Vector3 WorldToViewportPoint(Vector3 position) => position;
        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
        public Vector3 ViewportToWorldPoint(Vector3 position) => position;
        /// <summary>
        /// The ray starts at the given point and always points along +z, with no projection through
        /// the camera as Unity does.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 position) => new Ray(position, Vector3.forward);
    }

    public struct AnimatorStateInfo
    {
        public float length => 0f;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, int> _integers = new Dictionary<string, int>();
        public float speed { get; set; } = 1f;
        public void SetInteger(string name, int value) => _integers[name] = value;
        /// <summary>
        /// Play has an empty body here and changes nothing, while Unity's Animator switches to the
        /// named state.
        /// </summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) { }
        /// <summary>
        /// The state info is always default here, so its length is 0, whereas Unity reports the
        /// length of the current state's clip.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => default;
    }

    public class AnimationState
    {
        public AnimationClip clip { get; internal set; }
        public float normalizedTime { get; set; }
    }

    public class Animation : Behaviour, IEnumerable
    {
        readonly List<AnimationState> _states = new List<AnimationState>();
        public bool isPlaying { get; private set; }

        public bool Play() => isPlaying = _states.Count > 0;
        /// <summary>
        /// The name is not checked, so this always reports playing; Unity returns false when no
        /// clip of that name exists.
        /// </summary>
        public bool Play(string animation) => isPlaying = true;

        // A state asked for by name is made with a blank clip of that name: missing art is a blank placeholder.
        public AnimationState this[string name]
        {
            get
            {
                AnimationState state = _states.FirstOrDefault(s => s.clip.name == name);
                if (state == null) _states.Add(state = new AnimationState { clip = new AnimationClip { name = name } });
                return state;
            }
        }
        public void Stop() => isPlaying = false;
        public IEnumerator GetEnumerator() => _states.GetEnumerator();
    }

    public class ParticleSystem : Component
    {
        public struct MinMaxCurve
        {
            public float constant;
            public MinMaxCurve(float constant) { this.constant = constant; }
            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
        }

        public class MainModule
        {
            public float simulationSpeed { get; set; } = 1f;
        }

        readonly MainModule _main = new MainModule();
        public MainModule main => _main;
        public bool loop { get; set; } = true;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = clip != null;
        public void Stop() => isPlaying = false;
    }

    public class Renderer : Component
    {
        Material _material;
        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        public Material material { get => _material ??= new Material(); set => _material = value; }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;
    }
}
