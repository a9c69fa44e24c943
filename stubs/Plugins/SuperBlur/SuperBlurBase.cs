// Stands in for the SuperBlur render effect's base class: Blur is a 3x3 box blur over the engine
// stand-in's pixel buffers; no shader runs.
using UnityEngine;

namespace SuperBlur
{
    public enum RenderMode { NonUI, UI, OnlyUI }

    public class SuperBlurBase : MonoBehaviour
    {
        protected static class Uniforms
        {
            public static readonly int _BackgroundTexture = 1;
        }

        public RenderMode renderMode = RenderMode.NonUI;
        public int downsample = 1;
        public Material blurMaterial { get; set; }
        public Material UIMaterial { get; set; }

        /// <summary>
        /// downsample and blurMaterial go unused here, whereas SuperBlur downsamples and blurs
        /// through its material.
        /// </summary>
        protected void Blur(RenderTexture source, RenderTexture destination)
        {
            int w = source.width, h = source.height;
            RenderTexture previous = RenderTexture.active;
            RenderTexture.active = source;
            var tex = new Texture2D(w, h);
            tex.ReadPixels(new Rect(0, 0, w, h), 0, 0);
            RenderTexture.active = previous;
            Color[] from = tex.GetPixels(0), to = new Color[from.Length];
            for (int y = 0; y < h; y++)
                for (int x = 0; x < w; x++)
                {
                    var sum = new Color(0, 0, 0, 0);
                    int n = 0;
                    for (int sy = y - 1; sy <= y + 1; sy++)
                        for (int sx = x - 1; sx <= x + 1; sx++)
                        {
                            if (sx < 0 || sy < 0 || sx >= w || sy >= h) continue;
                            Color c = from[sy * w + sx];
                            sum.r += c.r; sum.g += c.g; sum.b += c.b; sum.a += c.a;
                            n++;
                        }
                    to[y * w + x] = new Color(sum.r / n, sum.g / n, sum.b / n, sum.a / n);
                }
            tex.SetPixels(to, 0);
            Graphics.Blit(tex, destination);
        }
    }
}
