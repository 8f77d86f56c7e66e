// Stand-in for the engine's rendering, audio, animation and particle components. Nothing is drawn or
// heard: they hold what the scripts set; particles play for their duration and animator clips call
// their events, since the game waits on both.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Mesh : Object
    {
        Vector3[] vertexArray = new Vector3[0];
        Color32[] colorArray = new Color32[0];

        public Vector3[] vertices
        {
            get => (Vector3[])vertexArray.Clone();
            set => vertexArray = (Vector3[])value.Clone();
        }

        public Color32[] colors32
        {
            get => (Color32[])colorArray.Clone();
            set => colorArray = (Color32[])value.Clone();
        }

        public int vertexCount => vertexArray.Length;

        /// <summary>
        /// Does nothing in this stub, so no normals are computed or kept; Unity recomputes the mesh
        /// normals from its triangles and vertices.
        /// </summary>
        public void RecalculateNormals() { }

        internal Mesh Copy() => new Mesh { name = name + "(Clone)", vertexArray = vertexArray, colorArray = colorArray };
    }

    public class MeshFilter : Component
    {
        bool ownsMesh;

        [field: SerializeField] public Mesh sharedMesh { get; set; }

        /// <summary>The first read gives the filter its own copy of the shared mesh.</summary>
        public Mesh mesh
        {
            get
            {
                if (!ownsMesh && sharedMesh != null) sharedMesh = Object.Instantiate(sharedMesh);
                ownsMesh = true;
                return sharedMesh;
            }
            set
            {
                sharedMesh = value;
                ownsMesh = true;
            }
        }
    }

    public class Renderer : Component
    {
        [field: SerializeField] public Material sharedMaterial { get; set; }
        public MaterialPropertyBlock propertyBlock { get; private set; }

        public void SetPropertyBlock(MaterialPropertyBlock properties)
        {
            propertyBlock = new MaterialPropertyBlock();
            foreach (var pair in properties.colors) propertyBlock.colors[pair.Key] = pair.Value;
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        [field: SerializeField] public Mesh sharedMesh { get; set; }
    }

    public class ParticleSystemRenderer : Renderer
    {
        [field: SerializeField] public Mesh mesh { get; set; }
    }

    public class TrailRenderer : Renderer
    {
        [field: SerializeField] public Color startColor { get; set; } = Color.white;
        [field: SerializeField] public Color endColor { get; set; } = Color.white;

        /// <summary>
        /// Empty here, since no trail points are kept; Unity removes all points the trail has laid
        /// down.
        /// </summary>
        public void Clear() { }
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

        public static Shader Find(string name)
        {
            // Any name gives a shader, made on the first request for that name and reused after;
            // Unity returns null when no shader with that name is found.
            if (!shaders.TryGetValue(name, out var shader)) shaders[name] = shader = new Shader { name = name };
            return shader;
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader?.name;
        }

        public Shader shader { get; set; }
        public int renderQueue { get; set; } = 2000;

        public void SetColor(string name, Color value) => colors[name] = value;

        public Color GetColor(string name) => colors.TryGetValue(name, out var value) ? value : Color.black;
    }

    public class MaterialPropertyBlock
    {
        internal readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public void SetColor(string name, Color value) => colors[name] = value;

        public Color GetColor(string name) => colors.TryGetValue(name, out var value) ? value : Color.black;
    }

    [Flags]
    public enum DepthTextureMode
    {
        None = 0,
        Depth = 1,
        DepthNormals = 2,
        MotionVectors = 4
    }

    /// <summary>
    /// Camera.main below takes whatever Camera FindObjectOfType returns, with no tag check; Unity
    /// gives the first enabled camera tagged MainCamera.
    /// </summary>
    public class Camera : Behaviour
    {
        /// <summary>The scene's camera.</summary>
        public static Camera main => FindObjectOfType<Camera>();

        [field: SerializeField] public Color backgroundColor { get; set; }
        public DepthTextureMode depthTextureMode { get; set; }
        public bool allowMSAA { get; set; }
        public bool forceIntoRenderTexture { get; set; }
    }

    public class Light : Behaviour
    {
        [field: SerializeField] public Color color { get; set; } = Color.white;
    }

    public class TextMesh : Component
    {
        [field: SerializeField] public string text { get; set; }
        [field: SerializeField] public Color color { get; set; } = Color.white;
    }

    public class Sprite : Object
    {
        public Sprite(string name) => this.name = name;
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) => this.name = name;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip lastPlayed { get; private set; }

        public void PlayOneShot(AudioClip clip) => lastPlayed = clip;
    }

    public class Animation : Behaviour
    {
        public bool isPlaying { get; private set; }

        /// <summary>
        /// Always returns true, and isPlaying never turns false again; Unity returns false when
        /// there is no default clip to play, and isPlaying ends when the clip does.
        /// </summary>
        public bool Play() => isPlaying = true;
    }

    public struct AnimationEvent
    {
        public float time;
        public string functionName;
    }

    public class AnimationClip : Object
    {
        readonly List<AnimationEvent> clipEvents = new List<AnimationEvent>();

        public float length { get; set; } = 1f;

        public AnimationEvent[] events => clipEvents.OrderBy(e => e.time).ToArray();

        public void AddEvent(AnimationEvent evt) => clipEvents.Add(evt);
    }

    /// <summary>Keeps parameters; a clip tied to a parameter plays when it is set and calls its events.</summary>
    public class Animator : Behaviour
    {
        internal readonly Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        AnimationClip playing;
        float playTime;
        int nextEvent;

        public bool GetBool(string name) => bools.TryGetValue(name, out var value) && value;

        public void SetBool(string name, bool value)
        {
            bool was = GetBool(name);
            bools[name] = value;
            if (value && !was) Play(name);
        }

        public void SetTrigger(string name) => Play(name);

        void Play(string parameter)
        {
            if (!clips.TryGetValue(parameter, out playing)) return;
            playTime = 0;
            nextEvent = 0;
        }

        protected internal override void EngineUpdate()
        {
            if (playing == null) return;
            playTime += Time.deltaTime;
            var clip = playing;
            var events = clip.events;
            while (playing == clip && nextEvent < events.Length && events[nextEvent].time <= playTime)
                SendMessage(events[nextEvent++].functionName);
            if (playing == clip && playTime >= clip.length && nextEvent >= events.Length) playing = null;
        }

        void SendMessage(string method)
        {
            foreach (var c in gameObject.components.ToList())
                if (c is MonoBehaviour mb) EngineHost.Send(mb, method);
        }
    }

    /// <summary>Play starts it; it plays for main.duration of game time while its object is active.</summary>
    public class ParticleSystem : Component
    {
        [SerializeField] float duration = 1f;
        float startTime;
        bool playing;
        [SerializeField] MinMaxGradient startColor = new MinMaxGradient(Color.white);

        public MainModule main => new MainModule(this);

        public bool isPlaying => playing && gameObject.activeInHierarchy && Time.time < startTime + duration;

        public void Play()
        {
            if (!gameObject.activeInHierarchy) return;
            playing = true;
            startTime = Time.time;
        }

        public struct MainModule
        {
            readonly ParticleSystem system;

            internal MainModule(ParticleSystem system) => this.system = system;

            public float duration
            {
                get => system.duration;
                set => system.duration = value;
            }

            public MinMaxGradient startColor
            {
                get => system.startColor;
                set => system.startColor = value;
            }
        }

        public struct MinMaxGradient
        {
            public MinMaxGradient(Color color)
            {
                this.color = color;
                gradient = null;
                mode = ParticleSystemGradientMode.Color;
            }

            public MinMaxGradient(Gradient gradient)
            {
                color = Color.white;
                this.gradient = gradient;
                mode = ParticleSystemGradientMode.Gradient;
            }

            public Color color { get; set; }
            public Gradient gradient { get; set; }
            public ParticleSystemGradientMode mode { get; set; }

            public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient(color);
        }
    }

    public enum ParticleSystemGradientMode
    {
        Color,
        Gradient,
        TwoColors,
        TwoGradients,
        RandomColor
    }

    public enum GradientMode
    {
        Blend,
        Fixed
    }

    public struct GradientColorKey
    {
        public Color color;
        public float time;

        public GradientColorKey(Color col, float time)
        {
            color = col;
            this.time = time;
        }
    }

    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;

        public GradientAlphaKey(float alpha, float time)
        {
            this.alpha = alpha;
            this.time = time;
        }
    }

    public class Gradient
    {
        public GradientColorKey[] colorKeys { get; set; } = new GradientColorKey[0];
        public GradientAlphaKey[] alphaKeys { get; set; } = new GradientAlphaKey[0];
        public GradientMode mode { get; set; }

        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys)
        {
            this.colorKeys = (GradientColorKey[])colorKeys.Clone();
            this.alphaKeys = (GradientAlphaKey[])alphaKeys.Clone();
        }
    }
}
