// Stand-in for the Unity engine: art assets (Sprite, Texture, Texture2D, RenderTexture, Material, Font).
// Plain holders. A blank asset is made with the parameterless constructor. Texture2D keeps its pixels
// in memory and really encodes/decodes PNG (BigGustave), so portraits round-trip through files and
// the network.
using System.Collections.Generic;
using BigGustave;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public enum TextureFormat { RGBA32 = 4, ARGB32 = 5 }

    public class Texture2D : Texture
    {
        // Row 0 is the bottom row, as in Unity.
        Color[] m_Pixels;

        public Texture2D() : this(1, 1, TextureFormat.RGBA32, false) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) { Resize(width, height); }

        void Resize(int w, int h)
        {
            width = w;
            height = h;
            m_Pixels = new Color[w * h];
        }

        public Color GetPixel(int x, int y)
        {
            x = System.Math.Max(0, System.Math.Min(width - 1, x));
            y = System.Math.Max(0, System.Math.Min(height - 1, y));
            return m_Pixels[y * width + x];
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < width && y < height)
                m_Pixels[y * width + x] = color;
        }

        // Pixels live in memory only, so there is nothing to upload.
        public void Apply() { }

        // Copies from RenderTexture.active. The stand-in renderer draws nothing, so a render target
        // holds its cleared colour, opaque black.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++)
                    SetPixel(destX + x, destY + y, new Color(0f, 0f, 0f, 1f));
        }

        public byte[] EncodeToPNG()
        {
            PngBuilder png = PngBuilder.Create(width, height, true);
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    Color c = m_Pixels[y * width + x];
                    png.SetPixel(new Pixel(ToByte(c.r), ToByte(c.g), ToByte(c.b), ToByte(c.a), false), x, height - 1 - y);
                }
            return png.Save();
        }

        // Replaces size and pixels with the PNG's; false (texture unchanged) if the data isn't a PNG.
        public bool LoadImage(byte[] data)
        {
            Png png;
            try { png = Png.Open(data); }
            catch (System.Exception) { return false; }
            Resize(png.Width, png.Height);
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    Pixel p = png.GetPixel(x, height - 1 - y);
                    m_Pixels[y * width + x] = new Color(p.R / 255f, p.G / 255f, p.B / 255f, p.A / 255f);
                }
            return true;
        }

        static byte ToByte(float f) => (byte)System.Math.Round(System.Math.Max(0f, System.Math.Min(1f, f)) * 255f);
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active;

        // 256 x 256: the size the code reads a candidate portrait at (CCandidate.GetPortraitSprite).
        public RenderTexture() { width = 256; height = 256; }

        // The texture exists in memory from the start.
        public bool IsCreated() => true;
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;
        public Vector2 pivot;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect, pivot = pivot };
        }
    }

    public class Material : Object
    {
        // Replaced, not changed, on each write: a copy of the material (Object.Instantiate) then
        // never shares later changes with its source.
        Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();

        public Texture mainTexture;
        public Vector2 mainTextureOffset;
        public Vector2 mainTextureScale = new Vector2(1f, 1f);

        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }

        public Color GetColor(string name)
        {
            Color c;
            return m_Colors.TryGetValue(name, out c) ? c : default(Color);
        }

        public void SetColor(string name, Color value)
        {
            var colors = new Dictionary<string, Color>(m_Colors);
            colors[name] = value;
            m_Colors = colors;
        }

        public void SetVector(string name, Vector4 value) => SetColor(name, new Color(value.x, value.y, value.z, value.w));
    }

    public partial class Font : Object { }
}
