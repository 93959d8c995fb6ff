// Stand-in for Unity's engine (UnityEngine): assets and plain components — textures with real pixels (PNG through SkiaSharp),
// meshes, audio, text assets, camera, 2D colliders. Nothing is drawn or heard.
using System;
using System.Linq;
using SkiaSharp;

namespace UnityEngine
{
    public enum TextureFormat { RGBA32 = 4 }

    public partial class Texture : Object
    {
        public int width { get; internal set; }
        public int height { get; internal set; }
    }

    /// <summary>Holds real Color32 pixels; row 0 is the bottom row, as in Unity.</summary>
    public sealed partial class Texture2D : Texture
    {
        Color32[] pixels;
        public bool isReadable { get; private set; } = true;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        /// <summary>
        /// textureFormat and mipChain are ignored: every texture keeps Color32 pixels and has no
        /// mipmaps, unlike Unity, which honours both.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width;
            this.height = height;
            pixels = new Color32[width * height];
        }

        Color32[] Readable => isReadable ? pixels : throw new UnityException("Texture '" + name + "' is not readable");
        public Color32[] GetPixels32() => (Color32[])Readable.Clone();
        public void SetPixels32(Color32[] colors) => Array.Copy(colors, Readable, Math.Min(colors.Length, pixels.Length));
        /// <summary>Like Unity: only the pixel buffer changes size; its content is undefined (cleared here).</summary>
        public bool Resize(int w, int h)
        {
            width = w;
            height = h;
            pixels = new Color32[w * h];
            return true;
        }
        public void Apply() { }
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable = false) => isReadable &= !makeNoLongerReadable;
        /// <summary>
        /// Does nothing: the pixels stay uncompressed and readable, where Unity converts the
        /// texture to a compressed format.
        /// </summary>
        public void Compress(bool highQuality) { }

        /// <summary>Decodes PNG/JPG bytes; the texture takes the image's size.</summary>
        public bool LoadImage(byte[] data)
        {
            SKImageInfo info = data == null || data.Length == 0 ? SKImageInfo.Empty : SKBitmap.DecodeBounds(data);
            if (info.Width == 0)
                return false;
            using SKBitmap bmp = SKBitmap.Decode(data, new SKImageInfo(info.Width, info.Height, SKColorType.Rgba8888, SKAlphaType.Unpremul));
            if (bmp == null)
                return false;
            Resize(bmp.Width, bmp.Height);
            byte[] raw = bmp.Bytes;
            int w = bmp.Width, h = bmp.Height, stride = bmp.RowBytes;
            for (int y = 0; y < h; y++)
                for (int x = 0; x < w; x++)
                {
                    int o = (h - 1 - y) * stride + x * 4;
                    pixels[y * w + x] = new Color32(raw[o], raw[o + 1], raw[o + 2], raw[o + 3]);
                }
            isReadable = true;
            return true;
        }
        internal override Object CloneAsset()
        {
            var t = (Texture2D)base.CloneAsset();
            t.pixels = (Color32[])pixels.Clone();
            return t;
        }
    }

    public sealed partial class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public int[] triangles { get; set; } = new int[0];
        /// <summary>Nothing is lit, so no normals are kept.</summary>
        public void RecalculateNormals() { }
    }

    public partial class Collider2D : Behaviour { }
    public partial class BoxCollider2D : Collider2D { }

    public partial class Camera : Behaviour
    {
        /// <summary>The first enabled camera (there are no tags).</summary>
        public static Camera main => Engine.FindAll(typeof(Camera), false).Cast<Camera>().FirstOrDefault(c => c.enabled);
        public float orthographicSize { get; set; } = 5f;
        /// <summary>
        /// Always the screen height, where Unity gives the pixel height of the camera's viewport
        /// rectangle.
        /// </summary>
        public int pixelHeight => Screen.height;
    }

    public partial class AudioClip : Object
    {
        public float length { get; internal set; }

        /// <summary>Reads the length from a WAV header (other formats: length 0).</summary>
        internal static AudioClip FromBytes(string name, byte[] data)
        {
            var clip = new AudioClip { name = name };
            if (data.Length > 44 && data[0] == 'R' && data[8] == 'W')
            {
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
        public bool loop { get; set; }
        public bool mute { get; set; }
        /// <summary>
        /// After Play, a source with no clip counts as playing until Stop, where Unity plays
        /// nothing and reports false.
        /// </summary>
        public bool isPlaying => startedAt >= 0 && (loop || clip == null || clip.length <= 0 || Time.Realtime - startedAt < clip.length);
        public void Play() => startedAt = Time.Realtime;
        public void Stop() => startedAt = -1f;
        /// <summary>
        /// Ignores both arguments: nothing plays and isPlaying stays as it was, unlike Unity, which
        /// plays the clip.
        /// </summary>
        public void PlayOneShot(AudioClip c, float volumeScale) { }
    }

    public partial class TextAsset : Object
    {
        readonly byte[] data;
        internal TextAsset(byte[] bytes) { data = bytes; }
        public string text => System.Text.Encoding.UTF8.GetString(data).TrimStart('\uFEFF');
        public override string ToString() => text;
    }
}
