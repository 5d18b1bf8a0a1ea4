// Stand-in for the Unity engine's built-in components and assets (audio, cameras, renderers,
// materials, particles, rigidbodies, colliders, animators, render settings): they hold the values
// the game's scripts set and read. Audio is not played: a started clip is noted by name for the
// host's screen. Nothing is drawn and no physics is simulated.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get { return 0f; } }
    }

    public class AudioSource : Behaviour
    {
        bool playing;
        float startedAt;
        public AudioClip clip;
        public bool loop;
        public bool playOnAwake = true;

        /// <summary>A clip that does not loop ends after its length; the placeholders have none.</summary>
        public bool isPlaying { get { return playing && (loop || clip == null || Time.time < startedAt + clip.length); } }

        public void Play()
        {
            if (!enabled || !gameObject.activeInHierarchy || clip == null) return;
            playing = true;
            startedAt = Time.time;
            Engine.Sounds.Add(clip.name);
        }

        public void PlayDelayed(float delay) { Play(); }
        public void Stop() { playing = false; }
        public void Pause() { playing = false; }

        internal override void OnEnabled() { if (playOnAwake) Play(); }
    }

    public static class AudioListener
    {
        public static float volume = 1f;
        public static bool pause;
    }

    public class Camera : Behaviour
    {
        public float farClipPlane = 1000f;
        public float nearClipPlane = 0.3f;
        public float depth;
        public int cullingMask = -1;
        public float[] layerCullDistances = new float[32];
        public bool layerCullSpherical;

        /// <summary>The enabled camera on an active object tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.objects)
                    if (go.tag == "MainCamera" && go.activeInHierarchy && go.GetComponent<Camera>() is Camera c && c.enabled) return c;
                return null;
            }
        }
    }

    public class Material : Object
    {
        public int renderQueue = 2000;
    }

    public class Skybox : Behaviour
    {
        public Material material;
    }

    public class LensFlare : Behaviour
    {
        public float brightness = 1f;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material[] sharedMaterials = new Material[0];
        public string sortingLayerName = "Default";
        /// <summary>The mesh's box in the object's own space; the world box follows the transform.</summary>
        public Bounds localBounds = new Bounds(Vector3.zero, Vector3.one);

        public Material sharedMaterial
        {
            get { return sharedMaterials.Length > 0 ? sharedMaterials[0] : null; }
            set { sharedMaterials = new[] { value }; }
        }

        public Bounds bounds
        {
            get { return new Bounds(transform.TransformPoint(localBounds.center), Vector3.Scale(localBounds.size, transform.lossyScale)); }
        }
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }
    public class MeshFilter : Component { }

    public class ParticleSystem : Component
    {
        public float duration = 1f;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
    }

    public enum FogMode { Linear = 1 }

    public static class RenderSettings
    {
        public static Color ambientLight;
        public static bool fog;
        public static Color fogColor;
        public static float fogDensity;
        public static FogMode fogMode;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public bool useGravity = true;
        public bool sleeping { get; private set; }

        /// <summary>A sleeping body is at rest: its speed is gone until it is given one again.</summary>
        public void Sleep() { sleeping = true; velocity = Vector3.zero; angularVelocity = Vector3.zero; }
        public void WakeUp() { sleeping = false; }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

        internal Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                    if (t.GetComponent<Rigidbody>() is Rigidbody r) return r;
                return null;
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        /// <summary>A box added to an object with a renderer fits the renderer's box.</summary>
        internal override void OnAttached()
        {
            if (GetComponent<Renderer>() is Renderer r) { center = r.localBounds.center; size = r.localBounds.size; }
        }

        public override Bounds bounds
        {
            get
            {
                Vector3 s = Vector3.Scale(size, transform.lossyScale);
                return new Bounds(transform.TransformPoint(center), new Vector3(System.Math.Abs(s.x), System.Math.Abs(s.y), System.Math.Abs(s.z)));
            }
        }
    }

    public class AnimationClip : Object
    {
        public float length;
    }

    public struct AnimationInfo
    {
        public AnimationClip clip;
    }

    /// <summary>Holds no animations: it only notes whether it was told to play.</summary>
    public class Animator : Behaviour
    {
        public bool playing { get; private set; }
        public void Play(int stateNameHash) { playing = true; }
        public AnimationInfo[] GetCurrentAnimationClipState(int layerIndex) { return new AnimationInfo[0]; }
    }
}
