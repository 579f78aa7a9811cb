// Stand-in for Unity's renderers and graphics assets (Renderer, SpriteRenderer, Sprite, Texture2D, Material, TrailRenderer, ParticleSystem, SkinnedMeshRenderer, Mesh, and Color32 for the mesh): state only, nothing is drawn.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    public enum TextureFormat { RGB24 = 3, RGBA32 = 4, ETC_RGB4 = 34 }

    public class Texture2D : Object
    {
        public int width, height;
        public TextureFormat format;
        public Texture2D(int width, int height, TextureFormat format = TextureFormat.RGBA32) { this.width = width; this.height = height; this.format = format; }

        // a real PNG of the texture's size, every pixel transparent black
        public byte[] EncodeToPNG()
        {
            var png = new MemoryStream();
            png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A });
            var ihdr = new byte[13];
            BE(ihdr, 0, (uint)width); BE(ihdr, 4, (uint)height);
            ihdr[8] = 8; ihdr[9] = 6; // 8 bits, RGBA
            Chunk(png, "IHDR", ihdr);
            var z = new MemoryStream();
            using (var zs = new ZLibStream(z, CompressionLevel.Optimal, true))
                zs.Write(new byte[(width * 4 + 1) * height]); // each row: filter byte 0, then pixels
            Chunk(png, "IDAT", z.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void BE(byte[] b, int i, uint v) { b[i] = (byte)(v >> 24); b[i + 1] = (byte)(v >> 16); b[i + 2] = (byte)(v >> 8); b[i + 3] = (byte)v; }
        static void Chunk(Stream s, string type, byte[] data)
        {
            var b = new byte[12 + data.Length];
            BE(b, 0, (uint)data.Length);
            Encoding.ASCII.GetBytes(type, 0, 4, b, 4);
            data.CopyTo(b, 8);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < 8 + data.Length; i++)
            {
                crc ^= b[i];
                for (int k = 0; k < 8; k++) crc = (crc >> 1) ^ (0xEDB88320 & (uint)-(int)(crc & 1));
            }
            BE(b, 8 + data.Length, ~crc);
            s.Write(b);
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }          // pixels
        public float pixelsPerUnit { get; private set; }
        public Vector2 pivot { get; private set; }      // pixels from the bottom-left corner
        public Bounds bounds => new Bounds(new Vector3((rect.width / 2f - pivot.x) / pixelsPerUnit, (rect.height / 2f - pivot.y) / pixelsPerUnit, 0f),
                                           new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f));

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f) =>
            new Sprite { texture = texture, rect = rect, pixelsPerUnit = pixelsPerUnit, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height) };

        // Stand-in factory: a blank sprite of width x height units (100 pixels a unit); pivot normalised, bottom-left by default
        public static Sprite Placeholder(string name, float width = 1f, float height = 1f, Vector2? pivot = null)
        {
            int w = Math.Max(1, (int)Math.Round(width * 100f)), h = Math.Max(1, (int)Math.Round(height * 100f));
            var s = Create(new Texture2D(w, h) { name = name }, new Rect(0, 0, w, h), pivot ?? new Vector2(0f, 0f));
            s.name = name;
            return s;
        }
    }

    public class Material : Object { }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingLayerID, sortingOrder;
        [SerializeField] Material mat;
        public string sortingLayerName { get => SortingLayer.IDToName(sortingLayerID); set => sortingLayerID = SortingLayer.NameToID(value); }
        /// <summary>
        /// Both properties return the same stored material, unlike Unity, where material makes and
        /// returns a copy for this renderer on first use.
        /// </summary>
        public Material material { get => mat; set => mat = value; }
        public Material sharedMaterial { get => mat; set => mat = value; }
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;

        // the sprite's local box carried through the transform (position, rotation, scale)
        public override Bounds bounds
        {
            get
            {
                if (sprite == null) return base.bounds;
                Bounds l = sprite.bounds;
                Vector3 mn = l.min, mx = l.max;
                var b = new Bounds(transform.TransformPoint(mn), Vector3.zero);
                b.Encapsulate(transform.TransformPoint(new Vector3(mx.x, mn.y, 0f)));
                b.Encapsulate(transform.TransformPoint(new Vector3(mn.x, mx.y, 0f)));
                b.Encapsulate(transform.TransformPoint(mx));
                return b;
            }
        }
    }

    public class TrailRenderer : Renderer
    {
        public float time = 5f;
    }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh;
    }

    /// <summary>
    /// An empty struct here, unlike Unity's Color32, which holds r, g, b and a bytes.
    /// </summary>
    public struct Color32 { }

    public class Mesh : Object
    {
        /// <summary>
        /// These public arrays give back the stored array itself, unlike Unity's Mesh properties,
        /// which return copies.
        /// </summary>
        public Vector3[] vertices = new Vector3[0];
        public Color[] colors = new Color[0];
        public Color32[] colors32 = new Color32[0];
        public Vector2[] uv = new Vector2[0];
    }

    public class ParticleSystem : Component
    {
        bool playing, paused;
        public bool isPlaying => playing;
        public bool isPaused => paused;
        public void Play() { playing = true; paused = false; }
        public void Pause() { if (playing) { playing = false; paused = true; } }
    }
}
