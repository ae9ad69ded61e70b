// Plain stand-in of the Unity engine: renderers, materials, textures, cameras, lights, animation, particles, audio
// sources, WWW and Android bridging. Nothing is rendered or played: these hold their state only.
using System;
using System.Collections.Generic;
using System.Net.Http;

namespace UnityEngine
{
    public static class Gizmos
    {
        public static Color color { get; set; }
        public static Matrix4x4 matrix { get; set; }

        public static void DrawCube(Vector3 center, Vector3 size)
        {
        }

        public static void DrawWireCube(Vector3 center, Vector3 size)
        {
        }

        public static void DrawSphere(Vector3 center, float radius)
        {
        }

        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }
    }

    public class Shader
    {
        private static readonly Dictionary<string, int> Ids = new Dictionary<string, int>();

        public static int PropertyToID(string name)
        {
            if (!Ids.TryGetValue(name, out var id))
            {
                Ids[name] = id = Ids.Count + 1;
            }
            return id;
        }
    }

    public class Material : Object
    {
        internal Dictionary<int, Texture> textures = new Dictionary<int, Texture>();
        internal Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

        public Color color { get; set; } = Color.white;

        public void SetTextureOffset(string name, Vector2 value) => offsets[name] = value;

        public Texture GetTexture(int nameID) => textures.TryGetValue(nameID, out var t) ? t : null;

        public void SetTexture(int nameID, Texture value) => textures[nameID] = value;

        internal Material Copy() => new Material
        {
            name = name + " (Instance)",
            color = color,
            textures = new Dictionary<int, Texture>(textures),
            offsets = new Dictionary<string, Vector2>(offsets)
        };
    }

    public class Renderer : Component
    {
        private Material[] _sharedMaterials = new Material[0];
        [NonSerialized] private Material _material;

        // The first use gives this renderer its own copy of its first material.
        public Material material
        {
            get
            {
                if (!_material)
                {
                    _material = _sharedMaterials.Length > 0 && _sharedMaterials[0] ? _sharedMaterials[0].Copy() : new Material();
                    if (_sharedMaterials.Length > 0)
                    {
                        _sharedMaterials[0] = _material;
                    }
                }
                return _material;
            }
        }

        public Material[] sharedMaterials
        {
            get => (Material[])_sharedMaterials.Clone();
            set => _sharedMaterials = (Material[])value.Clone();
        }
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
        internal readonly int width;
        internal readonly int height;
        internal byte[] data;

        /// <summary>
        /// The format and mipChain arguments are ignored and no pixel memory is made, unlike Unity,
        /// which allocates the texture in that format.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class RenderTexture : Texture
    {
        internal bool created;

        /// <summary>
        /// Width, height and depth are dropped here and only the format is kept, whereas Unity
        /// keeps all of them on the texture.
        /// </summary>
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            this.format = format;
        }

        public RenderTextureFormat format { get; set; }

        public bool Create() => created = true;
    }

    public enum TextureFormat
    {
        DXT1 = 10,
        ETC2_RGBA8 = 47
    }

    public enum RenderTextureFormat
    {
        ARGB32 = 0,
        Depth = 1,
        ARGBHalf = 2,
        Default = 7,
        ARGBFloat = 11
    }

    public class Sprite : Object
    {
        internal Texture2D texture;

        /// <summary>
        /// The rect, pivot and pixelsPerUnit are ignored here, whereas Unity builds the sprite from
        /// them.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) => new Sprite { texture = texture };
    }

    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60;
    }

    public class Light : Behaviour
    {
    }

    public class Animation : Behaviour
    {
        internal bool isPlaying;

        /// <summary>
        /// This always reports true, whereas Unity returns false when there is no default clip to
        /// play.
        /// </summary>
        public bool Play() => isPlaying = true;
    }

    public class ParticleSystem : Component
    {
        internal bool isPlaying;

        public void Play() => isPlaying = true;
    }

    public class Collider : Component
    {
    }

    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1;
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;

        public void Stop() => isPlaying = false;
    }

    public class AudioListener : Behaviour
    {
        public static bool pause { get; set; }
    }

    // Downloads for real; a coroutine that yields it resumes when the download is over.
    public class WWW
    {
        private static readonly HttpClient Client = new HttpClient();
        private volatile bool _done;
        private byte[] _bytes;

        public WWW(string url)
        {
            Client.GetByteArrayAsync(url).ContinueWith(t =>
            {
                _bytes = t.IsCompletedSuccessfully ? t.Result : null;
                _done = true;
            });
        }

        internal bool isDone => _done;

        /// <summary>
        /// The raw downloaded bytes are stored as they are, with no image decoding, unlike Unity,
        /// which decodes PNG or JPG into the texture.
        /// </summary>
        public void LoadImageIntoTexture(Texture2D tex) => tex.data = _bytes;
    }

    public class AndroidJavaObject
    {
        public T Call<T>(string methodName, params object[] args) => throw new NotSupportedException("Android only");
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
        }

        public T GetStatic<T>(string fieldName) => throw new NotSupportedException("Android only");
    }
}
