// Stand-in for the Unity engine: assets and built-in components (textures, text assets, shaders, renderers, colliders, camera, audio, animation, text mesh). They draw and play nothing; they keep what the code sets.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Texture : Object
    {
        public virtual int width { get; set; } = 2;
        public virtual int height { get; set; } = 2;
    }


    public partial class Texture2D : Texture
    {
        byte[] m_Data;
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        internal Texture2D() { }
        /// <summary>
        /// Only keeps the bytes, so width and height stay as they were; Unity's LoadImage decodes
        /// the PNG or JPG data and resizes the texture to the image.
        /// </summary>
        internal void LoadImage(byte[] data) { m_Data = data; }
        public void Apply() { }
    }

    public partial class TextAsset : Object
    {
        internal byte[] m_Bytes = new byte[0];
        public TextAsset() { }
        public string text { get { return System.Text.Encoding.UTF8.GetString(m_Bytes); } }
        public byte[] bytes { get { return m_Bytes; } }
    }

    public partial class Shader : Object
    {
        /// <summary>
        /// Any name gives a new shader here, whereas Unity's Shader.Find gives null for a shader it
        /// cannot find.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
        public static void WarmupAllShaders() { }
    }

    public partial class Material : Object
    {
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { shader = source.shader; color = source.color; mainTexture = source.mainTexture; }
        public Shader shader { get; set; }
        public Color color { get; set; } = Color.white;
        public Texture mainTexture { get; set; }
    }



    public partial class Renderer : Component
    {
        Material m_Material;
        public bool enabled { get; set; } = true;
        public Material material
        {
            get { return m_Material ?? (m_Material = new Material((Shader)null) { name = name }); }
            set { m_Material = value; }
        }
        public Material[] materials { get { return new[] { material }; } set { if (value != null && value.Length > 0) material = value[0]; } }
        /// <summary>
        /// A zero-size box at the object's position, whereas Unity's bounds span the rendered mesh.
        /// </summary>
        public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public partial class MeshRenderer : Renderer { }

    public partial class MeshFilter : Component
    {
    }

    public partial class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public partial class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;
        public Vector3 center { get; set; }
    }

    public partial class MeshCollider : Collider
    {
    }

    public partial class Camera : Behaviour
    {
        public float depth { get; set; }
        public float orthographicSize { get; set; } = 1f;
        public bool orthographic { get; set; } = true;
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);

        public static Camera main
        {
            get
            {
                // Takes the first camera tagged MainCamera on an active object even if the camera
                // itself is disabled; Unity's Camera.main counts only enabled cameras.
                foreach (Camera c in Engine.SceneObjectsOfType(typeof(Camera)))
                    if (c.gameObject.tag == "MainCamera") return c;
                return null;
            }
        }



        // An orthographic camera: the screen spans 2*orthographicSize world units in height.
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            // Always orthographic: the orthographic flag is ignored, whereas Unity projects in
            // perspective when it is false.
            float h = 2f * orthographicSize, w = h * Screen.width / Screen.height;
            var local = new Vector3((p.x / Screen.width - 0.5f) * w, (p.y / Screen.height - 0.5f) * h, p.z);
            return transform.TransformPoint(local);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            float h = 2f * orthographicSize, w = h * Screen.width / Screen.height;
            var l = transform.InverseTransformPoint(p);
            return new Vector3((l.x / w + 0.5f) * Screen.width, (l.y / h + 0.5f) * Screen.height, l.z);
        }

    }



    public partial class AudioClip : Object
    {
        public float length { get; set; }
    }

    public partial class AudioSource : Behaviour
    {
        bool m_Playing;
        // Serialized, as in Unity: a placeholder's AudioSource holds a blank clip.
        [SerializeField] AudioClip m_Clip;
        public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public float pan { get; set; }
        public bool loop { get; set; }
        public float time { get; set; }
        // A clip with no samples ends at once unless it loops.
        public bool isPlaying { get { return m_Playing && loop; } }
        public void Play() { m_Playing = clip != null; }
        public void Stop() { m_Playing = false; }
        public void Pause() { m_Playing = false; }
    }

    public static partial class AudioSettings
    {
        public static int outputSampleRate { get; set; } = 44100;
    }



    // Animations have no clips here: a played animation is over at once.
    public partial class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();
        public AnimationState this[string name]
        {
            get
            {
                if (!m_States.TryGetValue(name, out var st)) m_States[name] = st = new AnimationState { name = name };
                return st;
            }
        }
        public bool isPlaying { get { return false; } }
        public bool Play() { return true; }
        public bool Play(string animation) { return true; }
        public void Stop() { }
    }

    public partial class AnimationState
    {
        public string name { get; set; }
        public float time { get; set; }
        public float length { get; set; }
        public float speed { get; set; } = 1f;
    }


    public enum TextAnchor { UpperLeft = 0, UpperCenter = 1, UpperRight = 2, MiddleLeft = 3, MiddleCenter = 4, MiddleRight = 5, LowerLeft = 6, LowerCenter = 7, LowerRight = 8 }
    public enum TextAlignment { Left = 0, Center = 1, Right = 2 }

    public partial class TextMesh : Component
    {
        public string text { get; set; } = "";
        public int fontSize { get; set; }
        public float characterSize { get; set; } = 1f;
        public float lineSpacing { get; set; } = 1f;
        public TextAnchor anchor { get; set; }
        public TextAlignment alignment { get; set; }
        public Color color { get; set; } = Color.white;
    }
}
