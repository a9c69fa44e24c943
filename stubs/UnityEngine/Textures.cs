// Stands in for the Unity engine's textures: plain pixel buffers, a Blit that copies them (scaled
// bilinearly), ReadPixels from the active render texture, and a real PNG from EncodeToPNG.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public enum TextureFormat { RGBA32 = 4, ARGB32 = 5, RGB24 = 3 }

    public enum RenderTextureFormat { Default = 7, ARGB32 = 0 }

    public enum RenderTextureReadWrite { Default, Linear, sRGB }

    public class Texture : Object
    {
        internal Color[] pixels;

        public int width { get; protected set; }
        public int height { get; protected set; }

        protected Texture(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        internal Color Bilinear(float u, float v)
        {
            float x = Mathf.Clamp01(u) * (width - 1), y = Mathf.Clamp01(v) * (height - 1);
            int x0 = (int)x, y0 = (int)y, x1 = Math.Min(x0 + 1, width - 1), y1 = Math.Min(y0 + 1, height - 1);
            Color bottom = Color.Lerp(pixels[y0 * width + x0], pixels[y0 * width + x1], x - x0);
            Color top = Color.Lerp(pixels[y1 * width + x0], pixels[y1 * width + x1], x - x0);
            return Color.Lerp(bottom, top, y - y0);
        }
    }

    public class Texture2D : Texture
    {
        public TextureFormat format { get; }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : base(width, height)
        {
            format = textureFormat;
        }

        /// <summary>
        /// This does nothing here, because pixels are read straight from the buffer; Unity needs
        /// Apply to upload SetPixels changes to the GPU.
        /// </summary>
        public void Apply() { }

        /// <summary>
        /// The miplevel is ignored here because no mip chain exists, so every level gives the
        /// full-size pixels, unlike Unity, whose higher levels are smaller.
        /// </summary>
        public Color[] GetPixels(int miplevel) { return (Color[])pixels.Clone(); }

        public void SetPixels(Color[] colors, int miplevel) { Array.Copy(colors, pixels, Math.Min(colors.Length, pixels.Length)); }

        public Color GetPixelBilinear(float u, float v) { return Bilinear(u, v); }

        /// <summary>Reads the rectangle of the active render texture into this one at (destX, destY).</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            RenderTexture from = RenderTexture.active;
            // With no active render texture nothing is read in this stub, unlike Unity, which
            // reads from the screen then.
            if (from == null) return;
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++)
                {
                    int sx = (int)source.x + x, sy = (int)source.y + y, dx = destX + x, dy = destY + y;
                    if (sx < from.width && sy < from.height && dx < width && dy < height)
                        pixels[dy * width + dx] = from.pixels[sy * from.width + sx];
                }
        }

        public byte[] EncodeToPNG()
        {
            var raw = new MemoryStream();
            for (int y = height - 1; y >= 0; y--)
            {
                raw.WriteByte(0);
                for (int x = 0; x < width; x++)
                {
                    Color c = pixels[y * width + x];
                    raw.WriteByte(Channel(c.r));
                    raw.WriteByte(Channel(c.g));
                    raw.WriteByte(Channel(c.b));
                    raw.WriteByte(Channel(c.a));
                }
            }
            var packed = new MemoryStream();
            using (var z = new ZLibStream(packed, CompressionLevel.Optimal, true)) raw.WriteTo(z);

            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            var header = new byte[13];
            BigEndian(header, 0, (uint)width);
            BigEndian(header, 4, (uint)height);
            header[8] = 8;
            header[9] = 6;
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", packed.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        private static byte Channel(float v) { return (byte)Math.Round(Mathf.Clamp01(v) * 255); }

        private static void BigEndian(byte[] b, int at, uint v)
        {
            b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v;
        }

        private static void Chunk(Stream png, string type, byte[] data)
        {
            var head = new byte[8];
            BigEndian(head, 0, (uint)data.Length);
            for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
            png.Write(head);
            png.Write(data);
            uint crc = Crc(Crc(0xFFFFFFFF, head, 4, 4), data, 0, data.Length) ^ 0xFFFFFFFF;
            var tail = new byte[4];
            BigEndian(tail, 0, crc);
            png.Write(tail);
        }

        private static uint Crc(uint crc, byte[] data, int from, int count)
        {
            for (int i = from; i < from + count; i++)
            {
                crc ^= data[i];
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            return crc;
        }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }
        public RenderTextureFormat format { get; }

        private RenderTexture(int width, int height, RenderTextureFormat format) : base(width, height) { this.format = format; }

        public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format)
        {
            return new RenderTexture(width, height, format);
        }

        public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format, RenderTextureReadWrite readWrite)
        {
            return new RenderTexture(width, height, format);
        }

        /// <summary>
        /// This does nothing, because GetTemporary always makes a new texture here, while Unity
        /// keeps a pool that this call returns the texture to.
        /// </summary>
        public static void ReleaseTemporary(RenderTexture temp) { }
    }

    public static class Graphics
    {
        /// <summary>Copies the source's pixels into the destination, scaled to its size.</summary>
        public static void Blit(Texture source, RenderTexture dest)
        {
            if (source == null || dest == null || source.width == 0 || source.height == 0) return;
            for (int y = 0; y < dest.height; y++)
                for (int x = 0; x < dest.width; x++)
                    dest.pixels[y * dest.width + x] = source.Bilinear(dest.width == 1 ? 0 : (float)x / (dest.width - 1), dest.height == 1 ? 0 : (float)y / (dest.height - 1));
        }
    }

    public class Material : Object
    {
        /// <summary>
        /// The texture is ignored, so a material in this stub holds no state.
        /// </summary>
        public void SetTexture(int nameID, Texture value) { }
    }
}
