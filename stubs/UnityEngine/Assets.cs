// Stand-in for Unity's assets and media components (UnityEngine.AudioClip, Sprite, Mesh, Material, Gizmos, Renderer,
// MeshRenderer, Camera, AudioSource, Animator): written from Unity's documented behaviour, not Unity's code. Nothing is
// drawn or heard here; the components keep their state so the scripts and the tests can read it.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object { }

    public class Sprite : Object { }

    public class Mesh : Object { }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    // Editor-only drawing of debug shapes: there is no scene view here.
    public static class Gizmos
    {
        public static Color color = Color.white;

        public static void DrawSphere(Vector3 center, float radius) { }
    }

    public class Renderer : Component
    {
        Material ownMaterial;

        public bool enabled { get; set; } = true;

        // The renderer's own material, made on first use when none was set.
        public Material material
        {
            get { return ownMaterial ??= new Material(); }
            set { ownMaterial = value; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class Camera : Behaviour { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public AudioClip lastOneShot;
        public int oneShots { get; private set; }

        // Plays until stopped: there is no clip length to run out here.
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;

        // A one-shot plays over the source's clip and does not change isPlaying.
        public void PlayOneShot(AudioClip clip)
        {
            lastOneShot = clip;
            oneShots++;
        }
    }

    // Keeps the animation parameters the scripts set; a parameter read before it is set gives its type's default.
    public class Animator : Behaviour
    {
        public float speed = 1f;
        readonly List<string> triggers = new List<string>();
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetInteger(string name, int value) => parameters[name] = value;
        public int GetInteger(string name) => Get<int>(name);
        public void SetFloat(string name, float value) => parameters[name] = value;
        public float GetFloat(string name) => Get<float>(name);
        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => Get<bool>(name);
        public void SetTrigger(string name) => triggers.Add(name);

        T Get<T>(string name) => parameters.TryGetValue(name, out object v) && v is T t ? t : default;
    }
}
