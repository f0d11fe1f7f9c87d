// Stand-in for Unity's Texture, Texture2D and RenderTexture (engine not available here): sizes and pixels kept in memory; nothing is drawn.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    public enum TextureFormat
    {
        Alpha8 = 1,
        ARGB4444 = 2,
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5,
        RGB565 = 7,
        BGRA32 = 14
    }

    public enum RenderTextureFormat
    {
        ARGB32 = 0,
        Depth = 1,
        ARGBHalf = 2,
        Shadowmap = 3,
        RGB565 = 4,
        ARGB4444 = 5,
        ARGB1555 = 6,
        Default = 7,
        DefaultHDR = 9
    }

    public enum FilterMode
    {
        Point = 0,
        Bilinear = 1,
        Trilinear = 2
    }

    public enum TextureWrapMode
    {
        Repeat = 0,
        Clamp = 1,
        Mirror = 2,
        MirrorOnce = 3
    }

    public class Texture : Object
    {
        [SerializeField] private int m_Width;
        [SerializeField] private int m_Height;
        [SerializeField] private FilterMode m_FilterMode = FilterMode.Bilinear;
        [SerializeField] private TextureWrapMode m_WrapMode = TextureWrapMode.Repeat;

        public int width { get { return m_Width; } set { m_Width = value; } }
        public int height { get { return m_Height; } set { m_Height = value; } }
        public FilterMode filterMode { get { return m_FilterMode; } set { m_FilterMode = value; } }
        public TextureWrapMode wrapMode { get { return m_WrapMode; } set { m_WrapMode = value; } }
    }

    public class Texture2D : Texture
    {
        private Color32[] pixels;
        private bool mipChain;
        private TextureFormat textureFormat;

        public Texture2D() : this(1, 1)
        {
        }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
        {
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            base.width = Math.Max(1, width);
            base.height = Math.Max(1, height);
            this.textureFormat = textureFormat;
            this.mipChain = mipChain;
            pixels = new Color32[base.width * base.height];
        }

        public TextureFormat format { get { return textureFormat; } }
        public int mipmapCount { get { return mipChain ? 1 + (int)Math.Floor(Math.Log(Math.Max(width, height), 2)) : 1; } }

        // Keeps the pixel buffer matching the size if width/height were changed directly.
        private void EnsurePixels()
        {
            int w = Math.Max(1, width);
            int h = Math.Max(1, height);
            if (pixels == null || pixels.Length != w * h)
            {
                base.width = w;
                base.height = h;
                pixels = new Color32[w * h];
            }
        }

        public bool Resize(int newWidth, int newHeight)
        {
            base.width = Math.Max(1, newWidth);
            base.height = Math.Max(1, newHeight);
            pixels = new Color32[base.width * base.height];
            return true;
        }

        public void SetPixel(int x, int y, Color color)
        {
            EnsurePixels();
            // Writes outside the texture are dropped here; Unity instead clamps or repeats the
            // coordinates according to wrapMode.
            if (x < 0 || y < 0 || x >= width || y >= height) return;
            pixels[y * width + x] = color;
        }

        public Color GetPixel(int x, int y)
        {
            EnsurePixels();
            // Reads are always clamped here, whatever wrapMode is; Unity clamps or repeats them
            // according to wrapMode.
            x = Mathf.Clamp(x, 0, width - 1);
            y = Mathf.Clamp(y, 0, height - 1);
            return pixels[y * width + x];
        }

        public Color[] GetPixels()
        {
            EnsurePixels();
            Color[] result = new Color[pixels.Length];
            for (int i = 0; i < pixels.Length; i++) result[i] = pixels[i];
            return result;
        }

        public void SetPixels(Color[] colors)
        {
            EnsurePixels();
            int n = Math.Min(colors.Length, pixels.Length);
            for (int i = 0; i < n; i++) pixels[i] = colors[i];
        }

        public int applyCount { get; private set; }

        /// <summary>
        /// Unity's Apply uploads the changed pixels to the GPU; here both overloads only count
        /// calls, and updateMipmaps is ignored.
        /// </summary>
        public void Apply()
        {
            applyCount++;
        }

        public void Apply(bool updateMipmaps)
        {
            applyCount++;
        }

        // Nothing is ever rendered, so the frame buffer read back is black.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            ReadPixels(source, destX, destY, true);
        }

        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
        {
            EnsurePixels();
            int w = (int)source.width;
            int h = (int)source.height;
            Color32 black = new Color32(0, 0, 0, 255);
            for (int y = 0; y < h; y++)
            {
                for (int x = 0; x < w; x++)
                {
                    int tx = destX + x;
                    int ty = destY + y;
                    if (tx < 0 || ty < 0 || tx >= width || ty >= height) continue;
                    pixels[ty * width + tx] = black;
                }
            }
        }

        // A valid PNG of the texture's pixels (8-bit RGBA, no filtering).
        public byte[] EncodeToPNG()
        {
            EnsurePixels();
            int w = width;
            int h = height;
            byte[] raw = new byte[h * (w * 4 + 1)];
            int p = 0;
            // PNG rows go top to bottom; texture rows are stored bottom-up.
            for (int y = h - 1; y >= 0; y--)
            {
                raw[p++] = 0;
                for (int x = 0; x < w; x++)
                {
                    Color32 c = pixels[y * w + x];
                    raw[p++] = c.r;
                    raw[p++] = c.g;
                    raw[p++] = c.b;
                    raw[p++] = c.a;
                }
            }

            using (MemoryStream png = new MemoryStream())
            {
                png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
                byte[] ihdr = new byte[13];
                WriteBigEndian(ihdr, 0, (uint)w);
                WriteBigEndian(ihdr, 4, (uint)h);
                ihdr[8] = 8;   // bit depth
                ihdr[9] = 6;   // colour type RGBA
                ihdr[10] = 0;  // compression
                ihdr[11] = 0;  // filter
                ihdr[12] = 0;  // interlace
                WriteChunk(png, "IHDR", ihdr);
                WriteChunk(png, "IDAT", ZlibCompress(raw));
                WriteChunk(png, "IEND", new byte[0]);
                return png.ToArray();
            }
        }

        private static void WriteBigEndian(byte[] buffer, int offset, uint value)
        {
            buffer[offset] = (byte)(value >> 24);
            buffer[offset + 1] = (byte)(value >> 16);
            buffer[offset + 2] = (byte)(value >> 8);
            buffer[offset + 3] = (byte)value;
        }

        private static void WriteChunk(Stream stream, string type, byte[] data)
        {
            byte[] len = new byte[4];
            WriteBigEndian(len, 0, (uint)data.Length);
            stream.Write(len, 0, 4);
            byte[] typeBytes = Encoding.ASCII.GetBytes(type);
            stream.Write(typeBytes, 0, 4);
            stream.Write(data, 0, data.Length);
            uint crc = Crc32(typeBytes, 0xFFFFFFFFu);
            crc = Crc32(data, crc) ^ 0xFFFFFFFFu;
            byte[] crcBytes = new byte[4];
            WriteBigEndian(crcBytes, 0, crc);
            stream.Write(crcBytes, 0, 4);
        }

        private static uint[] crcTable;

        private static uint Crc32(byte[] data, uint crc)
        {
            if (crcTable == null)
            {
                uint[] table = new uint[256];
                for (uint n = 0; n < 256; n++)
                {
                    uint c = n;
                    for (int k = 0; k < 8; k++)
                    {
                        c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                    }
                    table[n] = c;
                }
                crcTable = table;
            }
            for (int i = 0; i < data.Length; i++)
            {
                crc = crcTable[(crc ^ data[i]) & 0xFF] ^ (crc >> 8);
            }
            return crc;
        }

        private static byte[] ZlibCompress(byte[] data)
        {
            using (MemoryStream output = new MemoryStream())
            {
                using (ZLibStream z = new ZLibStream(output, CompressionLevel.Optimal, true))
                {
                    z.Write(data, 0, data.Length);
                }
                return output.ToArray();
            }
        }
    }

    public class RenderTexture : Texture
    {
        [SerializeField] private int m_Depth;
        [SerializeField] private RenderTextureFormat m_Format;
        [SerializeField] private bool m_UseMipMap;
        private bool created;

        public RenderTexture() : this(256, 256, 24, RenderTextureFormat.Default)
        {
        }

        public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default)
        {
        }

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            this.width = width;
            this.height = height;
            m_Depth = depth;
            m_Format = format;
        }

        /// <summary>
        /// Only stored here: in Unity setting it changes the render target that ReadPixels and
        /// rendering use, while this stub's ReadPixels never reads it.
        /// </summary>
        public static RenderTexture active { get; set; }

        public int depth { get { return m_Depth; } set { m_Depth = value; } }
        public RenderTextureFormat format { get { return m_Format; } set { m_Format = value; } }
        public bool useMipMap { get { return m_UseMipMap; } set { m_UseMipMap = value; } }

        /// <summary>
        /// Unity's Create allocates the texture on the GPU and can fail; here it only sets a flag
        /// and always returns true, and Release only clears it.
        /// </summary>
        public bool Create()
        {
            created = true;
            return true;
        }

        public bool IsCreated()
        {
            return created;
        }

        public void Release()
        {
            created = false;
        }
    }
}
