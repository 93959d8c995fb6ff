// Stand-in for Unity's engine (UnityEngine): assets and plain components — textures with real pixels (PNG through SkiaSharp),
// sprites, meshes, materials, audio, text assets, camera, renderers, colliders. Nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using SkiaSharp;

namespace UnityEngine
{
    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12, ETC_RGB4 = 34, ETC2_RGBA8 = 47 }
    public enum TextureWrapMode { Repeat, Clamp, Mirror, MirrorOnce }
    public enum FilterMode { Point, Bilinear, Trilinear }

    public partial class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public TextureWrapMode wrapMode { get; set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
    }

    /// <summary>Holds real Color32 pixels; row 0 is the bottom row, as in Unity.</summary>
    public sealed partial class Texture2D : Texture
    {
        Color32[] pixels;
        public TextureFormat format { get; private set; }
        public bool isReadable { get; private set; } = true;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            base.width = width;
            base.height = height;
            format = textureFormat;
            pixels = new Color32[width * height];
        }
        public override int width { get => base.width; set { } }
        public override int height { get => base.height; set { } }

        Color32[] Readable => isReadable ? pixels : throw new UnityException("Texture '" + name + "' is not readable");
        public Color32[] GetPixels32() => (Color32[])Readable.Clone();
        public void SetPixels32(Color32[] colors) => Array.Copy(colors, Readable, Math.Min(colors.Length, pixels.Length));
        public Color[] GetPixels() => Readable.Select(c => (Color)c).ToArray();
        public void SetPixels(Color[] colors) => SetPixels32(colors.Select(c => (Color32)c).ToArray());
        public Color GetPixel(int x, int y) => Readable[Math.Clamp(y, 0, height - 1) * width + Math.Clamp(x, 0, width - 1)];
        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < width && y < height)
                Readable[y * width + x] = color;
        }
        /// <summary>Like Unity: only the pixel buffer changes size; its content is undefined (cleared here).</summary>
        public bool Resize(int w, int h)
        {
            base.width = w;
            base.height = h;
            pixels = new Color32[w * h];
            return true;
        }
        public void Apply() { }
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable = false) => isReadable &= !makeNoLongerReadable;
        public void Compress(bool highQuality) => format = format == TextureFormat.RGB24 ? TextureFormat.DXT1 : TextureFormat.DXT5;

        /// <summary>Decodes PNG/JPG bytes; the texture takes the image's size (format RGBA32).</summary>
        public bool LoadImage(byte[] data) => LoadImage(data, false);
        public bool LoadImage(byte[] data, bool markNonReadable)
        {
            SKImageInfo info = data == null || data.Length == 0 ? SKImageInfo.Empty : SKBitmap.DecodeBounds(data);
            if (info.Width == 0)
                return false;
            using SKBitmap bmp = SKBitmap.Decode(data, new SKImageInfo(info.Width, info.Height, SKColorType.Rgba8888, SKAlphaType.Unpremul));
            if (bmp == null)
                return false;
            Resize(bmp.Width, bmp.Height);
            format = TextureFormat.RGBA32;
            byte[] raw = bmp.Bytes;
            int w = bmp.Width, h = bmp.Height, stride = bmp.RowBytes;
            for (int y = 0; y < h; y++)
                for (int x = 0; x < w; x++)
                {
                    int o = (h - 1 - y) * stride + x * 4;
                    pixels[y * w + x] = new Color32(raw[o], raw[o + 1], raw[o + 2], raw[o + 3]);
                }
            isReadable = !markNonReadable;
            return true;
        }
        public byte[] EncodeToPNG() => Encode(SKEncodedImageFormat.Png, 100);
        public byte[] EncodeToJPG(int quality = 75) => Encode(SKEncodedImageFormat.Jpeg, quality);
        byte[] Encode(SKEncodedImageFormat fmt, int quality)
        {
            var raw = new byte[width * height * 4];
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    Color32 c = Readable[y * width + x];
                    int o = ((height - 1 - y) * width + x) * 4;
                    raw[o] = c.r; raw[o + 1] = c.g; raw[o + 2] = c.b; raw[o + 3] = c.a;
                }
            using var bmp = new SKBitmap(new SKImageInfo(width, height, SKColorType.Rgba8888, SKAlphaType.Unpremul));
            Marshal.Copy(raw, 0, bmp.GetPixels(), raw.Length);
            using SKData d = bmp.Encode(fmt, quality);
            return d.ToArray();
        }
        internal override Object CloneAsset()
        {
            var t = (Texture2D)base.CloneAsset();
            t.pixels = (Color32[])pixels.Clone();
            return t;
        }
    }

    public sealed partial class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public Bounds bounds => new Bounds(Vector3.zero, new Vector3(rect.width / 100f, rect.height / 100f, 0));
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f) =>
            new Sprite { texture = texture, rect = rect, pivot = pivot, name = texture?.name ?? "" };
    }

    public sealed partial class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Vector3[] normals { get; set; } = new Vector3[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Color[] colors { get; set; } = new Color[0];
        public int[] triangles { get; set; } = new int[0];
        public Bounds bounds { get; set; }
        public int vertexCount => vertices.Length;
        public void RecalculateNormals()
        {
            var n = new Vector3[vertices.Length];
            for (int i = 0; i + 2 < triangles.Length; i += 3)
            {
                int a = triangles[i], b = triangles[i + 1], c = triangles[i + 2];
                Vector3 f = Vector3.Cross(vertices[b] - vertices[a], vertices[c] - vertices[a]);
                n[a] += f; n[b] += f; n[c] += f;
            }
            normals = n.Select(v => v.normalized).ToArray();
        }
        public void RecalculateBounds()
        {
            if (vertices.Length == 0)
            {
                bounds = default(Bounds);
                return;
            }
            var b = new Bounds(vertices[0], Vector3.zero);
            foreach (Vector3 v in vertices)
                b.Encapsulate(v);
            bounds = b;
        }
    }

    public partial class Shader : Object
    {
        public static Shader Find(string name) => new Shader { name = name };
    }

    public partial class Material : Object
    {
        public Shader shader { get; set; }
        public Texture mainTexture { get; set; }
        public Color color { get; set; } = Color.white;
        public Material(Shader shader) { this.shader = shader; name = shader?.name ?? ""; }
        public Material(Material source) { shader = source.shader; mainTexture = source.mainTexture; color = source.color; name = source.name; }
        public void SetTexture(string property, Texture t) => mainTexture = t;
        public Texture GetTexture(string property) => mainTexture;
    }

    public partial class MeshFilter : Component
    {
        public Mesh mesh { get; set; }
        public Mesh sharedMesh { get => mesh; set => mesh = value; }
    }

    public partial class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public Material material { get; set; }
        public Material sharedMaterial { get => material; set => material = value; }
        public Material[] materials { get => material == null ? new Material[0] : new[] { material }; set => material = value?.FirstOrDefault(); }
        public int sortingOrder { get; set; }
    }
    public partial class MeshRenderer : Renderer { }

    public partial class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }
    public partial class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
    }
    public partial class Collider2D : Behaviour { }
    public partial class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
        public Vector2 offset { get; set; }
    }

    public partial class Camera : Behaviour
    {
        /// <summary>The first enabled camera tagged "MainCamera" (else the first enabled camera).</summary>
        public static Camera main
        {
            get
            {
                Camera[] all = allCameras;
                return all.FirstOrDefault(c => c.CompareTag("MainCamera")) ?? all.FirstOrDefault();
            }
        }
        public static Camera[] allCameras => Engine.FindAll(typeof(Camera), false).Cast<Camera>().Where(c => c.enabled).ToArray();
        public bool orthographic { get; set; } = true;
        public float orthographicSize { get; set; } = 5f;
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;
        public float aspect => pixelHeight == 0 ? 1f : (float)pixelWidth / pixelHeight;

        /// <summary>Orthographic projection from the camera's position (rotation ignored).</summary>
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            float s = orthographicSize == 0 ? 1f : orthographicSize;
            return new Vector3((p.x - c.x) / (2 * s * aspect) * pixelWidth + pixelWidth / 2f, (p.y - c.y) / (2 * s) * pixelHeight + pixelHeight / 2f, p.z - c.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3((p.x - pixelWidth / 2f) / pixelWidth * 2 * orthographicSize * aspect + c.x, (p.y - pixelHeight / 2f) / pixelHeight * 2 * orthographicSize + c.y, p.z + c.z);
        }
    }

    public partial class AudioClip : Object
    {
        public float length { get; internal set; }
        public int frequency { get; internal set; } = 44100;
        public int channels { get; internal set; } = 1;
        public int samples => (int)(length * frequency);

        /// <summary>Reads the length from a WAV header (other formats: length 0).</summary>
        internal static AudioClip FromBytes(string name, byte[] data)
        {
            var clip = new AudioClip { name = name };
            if (data.Length > 44 && data[0] == 'R' && data[8] == 'W')
            {
                clip.channels = BitConverter.ToInt16(data, 22);
                clip.frequency = BitConverter.ToInt32(data, 24);
                int byteRate = BitConverter.ToInt32(data, 28);
                clip.length = byteRate > 0 ? (data.Length - 44) / (float)byteRate : 0f;
            }
            return clip;
        }
    }

    public partial class AudioSource : Behaviour
    {
        float startedAt = -1f;
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float time => isPlaying ? Time.Realtime - startedAt : 0f;
        public bool isPlaying => startedAt >= 0 && (loop || clip == null || clip.length <= 0 || Time.Realtime - startedAt < clip.length);
        public void Play() => startedAt = Time.Realtime;
        public void Play(ulong delay) => Play();
        public void Stop() => startedAt = -1f;
        public void Pause() => startedAt = -1f;
        public void UnPause() => Play();
        public void PlayOneShot(AudioClip c) { }
        public void PlayOneShot(AudioClip c, float volumeScale) { }
    }

    public partial class TextAsset : Object
    {
        readonly byte[] data;
        public TextAsset() : this("") { }
        public TextAsset(string text) { data = System.Text.Encoding.UTF8.GetBytes(text); }
        internal TextAsset(byte[] bytes) { data = bytes; }
        public string text => System.Text.Encoding.UTF8.GetString(data).TrimStart('\uFEFF');
        public byte[] bytes => data;
        public override string ToString() => text;
    }
}
