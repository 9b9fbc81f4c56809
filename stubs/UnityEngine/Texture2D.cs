// Stand-in for Unity's engine: Texture, Texture2D (PNG loading through BigGustave, pixels, bilinear
// sampling) and TextureFormat. Nothing is uploaded or drawn; the pixels are kept in memory.
using System;
using BigGustave;

namespace UnityEngine
{
    public enum TextureFormat
    {
        RGBA32 = 4,
        ARGB32 = 5,
    }

    public class Texture : Object
    {
        protected Texture()
        {
        }

        public int width { get; protected set; }

        public int height { get; protected set; }
    }

    /// <summary>
    /// Pixels are stored row by row from the bottom-left corner, as Unity orders them. Only mip
    /// level 0 is kept.
    /// </summary>
    public class Texture2D : Texture
    {
        private Color[] pixels;

        /// <summary>
        /// An RGBA32 texture with a mip chain, as in Unity.
        /// </summary>
        public Texture2D(int width, int height)
            : this(width, height, TextureFormat.RGBA32, true)
        {
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            if (width < 1 || height < 1)
            {
                throw new ArgumentException(string.Format("Failed to create a {0}x{1} texture.", width, height));
            }
            this.width = width;
            this.height = height;
            format = textureFormat;
            pixels = new Color[width * height];
        }

        public TextureFormat format { get; private set; }

        /// <summary>
        /// Replaces the size, format (ARGB32) and pixels with those of a PNG image. Data that is not
        /// a PNG image (JPG is not decoded here) gives false and leaves the texture as it was.
        /// </summary>
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length == 0)
            {
                return false;
            }
            int newWidth;
            int newHeight;
            Color[] newPixels;
            try
            {
                Png png = Png.Open(data);
                newWidth = png.Width;
                newHeight = png.Height;
                newPixels = new Color[newWidth * newHeight];
                for (int y = 0; y < newHeight; y++)
                {
                    for (int x = 0; x < newWidth; x++)
                    {
                        // A PNG's rows run from the top; Unity's from the bottom.
                        Pixel p = png.GetPixel(x, newHeight - 1 - y);
                        newPixels[y * newWidth + x] = new Color(p.R / 255f, p.G / 255f, p.B / 255f, p.A / 255f);
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }
            width = newWidth;
            height = newHeight;
            format = TextureFormat.ARGB32;
            pixels = newPixels;
            return true;
        }

        /// <summary>
        /// A copy of the pixels, row by row from the bottom-left corner.
        /// </summary>
        public Color[] GetPixels(int miplevel = 0)
        {
            CheckMipLevel(miplevel);
            return (Color[])pixels.Clone();
        }

        /// <summary>
        /// Takes the first width*height colors, row by row from the bottom-left corner.
        /// </summary>
        public void SetPixels(Color[] colors, int miplevel = 0)
        {
            CheckMipLevel(miplevel);
            if (colors == null)
            {
                throw new ArgumentNullException("colors");
            }
            if (colors.Length < pixels.Length)
            {
                throw new ArgumentException("Array size must be at least width*height");
            }
            Array.Copy(colors, pixels, pixels.Length);
        }

        /// <summary>
        /// In Unity this uploads the pixels to the graphics card; nothing is drawn here, and the
        /// pixels set are already the texture's.
        /// </summary>
        public void Apply()
        {
        }

        /// <summary>
        /// The bilinearly filtered color at (u, v): (0, 0) is exactly the bottom-left pixel and
        /// ((width-1)/width, (height-1)/height) exactly the top-right one; outside the texture
        /// the edge pixels repeat (clamp wrap).
        /// </summary>
        public Color GetPixelBilinear(float u, float v)
        {
            float x = Mathf.Clamp(u * width, 0f, width - 1);
            float y = Mathf.Clamp(v * height, 0f, height - 1);
            int x0 = Mathf.FloorToInt(x);
            int y0 = Mathf.FloorToInt(y);
            int x1 = Mathf.Min(x0 + 1, width - 1);
            int y1 = Mathf.Min(y0 + 1, height - 1);
            float fx = x - x0;
            float fy = y - y0;
            Color bottom = Mix(pixels[y0 * width + x0], pixels[y0 * width + x1], fx);
            Color top = Mix(pixels[y1 * width + x0], pixels[y1 * width + x1], fx);
            return Mix(bottom, top, fy);
        }

        private static Color Mix(Color a, Color b, float t)
        {
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }

        private static void CheckMipLevel(int miplevel)
        {
            if (miplevel != 0)
            {
                throw new ArgumentOutOfRangeException("miplevel", "The stand-in keeps only mip level 0.");
            }
        }
    }
}
