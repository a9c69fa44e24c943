/*
 * Camera image effect that copies the rendered frame into a smaller temporary texture and blurs it
 * through the base class's Blur. Depending on renderMode, the blur is written straight to the
 * screen or handed to UIMaterial as its background texture. The temporary buffer is obtained and
 * released within the same OnRenderImage call.
 */
using UnityEngine;

namespace SuperBlur
{
    [RequireComponent(typeof(Camera))]
    [AddComponentMenu("Effects/Super Blur", -1)]
    /// <summary>
    /// SuperBlur image effect.
    /// </summary>
    public class SuperBlur : SuperBlurBase
    {
        /// <summary>
        /// OnRenderImage is called after all rendering is complete to render image.
        /// </summary>
        /// <param name="source"></param>
        /// <param name="destination"></param>
        void OnRenderImage(RenderTexture source, RenderTexture destination)
        {
            if (blurMaterial == null || UIMaterial == null)
            {
                return;
            }

            // Each right shift halves the size: with downsample 2, a 1920x1080 source gives a
            // 480x270 buffer.
            int width = source.width >> downsample;
            int height = source.height >> downsample;

            RenderTexture buffer0 = RenderTexture.GetTemporary(width, height, 0, source.format);
            
            Graphics.Blit(source, buffer0);

            if (renderMode == RenderMode.NonUI)
            {
                Blur(buffer0, destination);
            }
            else if (renderMode == RenderMode.UI)
            {
                Blur(buffer0, buffer0);

                UIMaterial.SetTexture(Uniforms._BackgroundTexture, buffer0);
                Graphics.Blit(source, destination);
            }
            else if (renderMode == RenderMode.OnlyUI)
            {
                Blur(buffer0, buffer0);

                UIMaterial.SetTexture(Uniforms._BackgroundTexture, buffer0);
            }

            RenderTexture.ReleaseTemporary(buffer0);
        }
    }
}
