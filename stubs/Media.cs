// Stand-in for Unity's camera, renderers, meshes, materials, textures, text meshes, particles, animation and
// audio. Nothing is drawn or heard: they keep their state, audio plays for its clip's length and an
// Animator plays its clip, sending the clip's animation events as Unity does.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60;
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
        public int cullingMask { get; set; } = -1;
        public float aspect { get { return (rect.width * Screen.width) / (rect.height * Screen.height); } }

        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.SceneObjects())
                    if (go.activeInHierarchy && go.tag == "MainCamera")
                        foreach (Component c in go.Components)
                            if (c is Camera cam && cam.enabled) return cam;
                return null;
            }
        }

        float HalfHeight(float depth) { return depth * (float)Math.Tan(fieldOfView * Math.PI / 360.0); }

        // Screen pixels and a depth along the camera's forward axis to a world point.
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float px = rect.x * Screen.width, py = rect.y * Screen.height;
            float pw = rect.width * Screen.width, ph = rect.height * Screen.height;
            float nx = (p.x - px) / pw * 2 - 1, ny = (p.y - py) / ph * 2 - 1;
            float hh = HalfHeight(p.z);
            return transform.position + transform.rotation * new Vector3(nx * hh * aspect, ny * hh, p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 world)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (world - transform.position);
            float hh = HalfHeight(local.z);
            float nx = local.x / (hh * aspect), ny = local.y / hh;
            return new Vector3(rect.x * Screen.width + (nx + 1) / 2 * rect.width * Screen.width,
                rect.y * Screen.height + (ny + 1) / 2 * rect.height * Screen.height, local.z);
        }

        public Ray ScreenPointToRay(Vector3 p)
        {
            // The ray starts at the camera's position; Unity starts it on the near clip plane.
            return new Ray(transform.position, ScreenToWorldPoint(new Vector3(p.x, p.y, 1)) - transform.position);
        }
    }

    public class Renderer : Component
    {
        Material _material;
        bool _own;
        public bool enabled { get; set; } = true;
        public string sortingLayerName { get; set; } = "Default";
        public int sortingOrder { get; set; }

        public Material sharedMaterial { get { return _material; } set { _material = value; _own = false; } }

        public Material material
        {
            get
            {
                if (!_own)
                {
                    _material = _material == null ? new Material() : new Material(_material);
                    _own = true;
                }
                return _material;
            }
            set { _material = value; _own = true; }
        }
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { public Mesh sharedMesh { get; set; } }
    public class SpriteRenderer : Renderer { public Sprite sprite { get; set; } }

    public class LineRenderer : Renderer
    {
        readonly List<Vector3> _positions = new List<Vector3>();
        public float startWidth { get; set; }
        public float endWidth { get; set; }
        public void SetPosition(int index, Vector3 position)
        {
            while (_positions.Count <= index) _positions.Add(Vector3.zero);
            _positions[index] = position;
        }
    }

    public class MeshFilter : Component
    {
        Mesh _mesh;
        bool _own;
        public Mesh sharedMesh { get { return _mesh; } set { _mesh = value; _own = false; } }
        public Mesh mesh
        {
            get
            {
                if (!_own && _mesh != null) { _mesh = new Mesh(_mesh); _own = true; }
                return _mesh;
            }
            set { _mesh = value; _own = true; }
        }
    }

    public class Mesh : Object
    {
        readonly List<int[]> _triangles = new List<int[]>();
        public Mesh() { }
        internal Mesh(Mesh source)
        {
            name = source.name;
            vertices = (Vector3[])source.vertices.Clone();
            normals = (Vector3[])source.normals.Clone();
            foreach (int[] t in source._triangles) _triangles.Add((int[])t.Clone());
        }

        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Vector3[] normals { get; set; } = new Vector3[0];
        public int subMeshCount { get { return _triangles.Count; } }
        public int[] GetTriangles(int submesh) { return (int[])_triangles[submesh].Clone(); }
        public void SetTriangles(int[] triangles, int submesh)
        {
            while (_triangles.Count <= submesh) _triangles.Add(new int[0]);
            _triangles[submesh] = (int[])triangles.Clone();
        }

        public Bounds bounds
        {
            get
            {
                if (vertices.Length == 0) return new Bounds();
                Vector3 min = vertices[0], max = vertices[0];
                foreach (Vector3 v in vertices)
                {
                    min = new Vector3(Math.Min(min.x, v.x), Math.Min(min.y, v.y), Math.Min(min.z, v.z));
                    max = new Vector3(Math.Max(max.x, v.x), Math.Max(max.y, v.y), Math.Max(max.z, v.z));
                }
                return new Bounds((min + max) * 0.5f, max - min);
            }
        }
    }

    public class Sprite : Object { public Bounds bounds { get; set; } }

    public class Material : Object
    {
        readonly Dictionary<int, object> _properties = new Dictionary<int, object>();
        public Material() { }
        public Material(Material source)
        {
            name = source.name;
            mainTextureOffset = source.mainTextureOffset;
            foreach (KeyValuePair<int, object> p in source._properties) _properties[p.Key] = p.Value;
        }

        public Vector2 mainTextureOffset { get; set; }
        public void SetTexture(string name, Texture value) { _properties[Shader.PropertyToID(name)] = value; }
        public void SetTexture(int id, Texture value) { _properties[id] = value; }
        public void SetVector(int id, Vector4 value) { _properties[id] = value; }
        public void SetColor(int id, Color value) { _properties[id] = value; }
        public Vector4 GetVector(string name) { return _properties.TryGetValue(Shader.PropertyToID(name), out object v) && v is Vector4 vec ? vec : Vector4.zero; }
    }

    public static class Shader
    {
        static readonly Dictionary<string, int> _ids = new Dictionary<string, int>();
        public static int PropertyToID(string name)
        {
            if (!_ids.TryGetValue(name, out int id)) _ids[name] = id = _ids.Count + 1;
            return id;
        }
    }

    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum TextureWrapMode { Repeat, Clamp }
    public enum RenderTextureFormat { ARGB32 }
    public enum RenderTextureReadWrite { Default, Linear, sRGB }

    public class Texture : Object
    {
        public FilterMode filterMode { get; set; }
        public TextureWrapMode wrapMode { get; set; }
    }

    public class RenderTexture : Texture
    {
        /// <summary>
        /// All arguments are ignored and nothing is allocated, unlike Unity, which creates a
        /// texture of the given size and format.
        /// </summary>
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format, RenderTextureReadWrite readWrite) { }
        public bool autoGenerateMips { get; set; }
        public bool useMipMap { get; set; }
    }

    public static class Graphics
    {
        /// <summary>
        /// Both overloads do nothing; Unity copies the source into dest, through the material's
        /// shader in the second.
        /// </summary>
        public static void Blit(Texture source, RenderTexture dest) { }
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
    }

    public class Font : Object { public Material material { get; set; } }

    public class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Font font { get; set; }
        public float characterSize { get; set; } = 1;
    }

    public class Gradient { }

    public struct ParticleCollisionEvent { public Vector3 intersection; }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        /// <summary>
        /// Clear and Simulate have empty bodies, and nothing here sets isPlaying back to false; in
        /// Unity they remove and advance particles.
        /// </summary>
        public void Clear() { }
        public void Simulate(float t, bool withChildren, bool restart) { }
        /// <summary>
        /// Always clears the list and reports no collisions, unlike Unity, which fills it with the
        /// particles' collisions against the object.
        /// </summary>
        public int GetCollisionEvents(GameObject go, List<ParticleCollisionEvent> events) { events.Clear(); return 0; }
    }

    /// <summary>
    /// The length is settable and defaults to one second; Unity's is read-only and comes from the
    /// clip's audio data.
    /// </summary>
    public class AudioClip : Object { public float length { get; set; } = 1; }

    public class AudioSource : Behaviour
    {
        internal float Left;
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float volume { get; set; } = 1;
        public bool isPlaying { get { return clip != null && Left > 0; } }
        public void Play() { Left = clip != null ? clip.length : 0; }
    }

    // A placeholder animation clip: its length and its events (a method name at a time).
    public class AnimationClip : Object
    {
        public float length = 1;
        public readonly List<(float time, string method)> Events = new List<(float, string)>();
    }

    public class Animator : Behaviour
    {
        internal float Played;
        public AnimationClip clip;
    }

    // What plays by itself each frame: audio (in unscaled time) and animators (in scaled time).
    internal static class Playback
    {
        internal static void Step(float unscaled, float scaled)
        {
            foreach (GameObject go in Engine.SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.Components.ToArray())
                {
                    if (c is AudioSource audio && audio.Left > 0)
                    {
                        audio.Left -= unscaled;
                        if (audio.Left <= 0 && audio.loop && audio.clip != null) audio.Left += audio.clip.length;
                    }
                    else if (c is Animator anim && anim.enabled && anim.clip != null)
                    {
                        float before = anim.Played;
                        anim.Played += scaled;
                        foreach ((float time, string method) e in anim.clip.Events)
                            if (e.time > before - 1e-6f && e.time <= anim.Played)
                                go.SendMessage(e.method, SendMessageOptions.DontRequireReceiver);
                        if (anim.Played >= anim.clip.length) anim.Played -= anim.clip.length;
                    }
                }
            }
        }
    }
}
