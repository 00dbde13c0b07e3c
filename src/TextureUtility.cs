/*
 * Blurs a texture's color channels in place with a Gaussian, run as a horizontal pass and then a
 * vertical pass that share one normalized kernel from Gauss; Edge mirrors sample positions that
 * fall outside the image.
 */
using UnityEngine;

public class TextureUtility {

    private static float SQRT2PI = Mathf.Sqrt(2.0f * Mathf.PI);

    private static float[] Gauss(int r)
    {
        float[] k = new float[r * 2 + 1];
        // Sigma is a third of the radius, so the kernel spans three sigmas on each side; for r =
        // 3, sigma is 1 and the 7 weights follow exp(-x²/2).
        float b = (float)r / 3.0f;
        float c = 2.0f * b * b;
        float d = b * SQRT2PI;
        long i = 0;
        for (long x = -r; x <= r; ++x, ++i)
        {
            k[i] = Mathf.Exp(-(float)(x * x) / c) / d;
        }
        Normalization(ref k);
        return k;
    }

    private static void Normalization(ref float[] kernel)
    {    
        float sum = 0f;
        for (int i = 0; i < kernel.Length; ++i)
        {
            sum += kernel[i];
        }

        // Scales the weights so they sum to 1, which keeps overall brightness unchanged.
        if (sum == 1)
        {
            return;
        }

        for (int i = 0; i < kernel.Length; ++i)
        {
            kernel[i] = kernel[i] / sum;
        }
    }

    private static int Edge(int i, int offs, int limit)
    {
        int j = i + offs;
        if (j < 0)
        {
            j = -j;
        }
        else if (j >= limit)
        {
            // Reflects at the border without repeating the edge pixel: with limit 10, j = 11
            // becomes 8 and j = -2 becomes 2.
            j = limit - 1 - (j - limit);
        }
        return j;
    }


    public static void GaussianTextrue(Texture2D texture, int radius)
    {
        float[] kernel = Gauss(radius);
        int w = texture.width;
        int h = texture.height;
        Color[] rgb = texture.GetPixels();
        // Holds the horizontal pass; its entries start as zero colors and are summed into.
        Color[] rgb2 = new Color[rgb.Length];
        int idx = 0;
        for (int j = 0; j < h; ++j)
        {
            for (int i = 0; i < w; ++i)
            {
                idx = i + j * w;
                for (int ii = -radius; ii <= radius; ++ii)
                {
                    int ni = Edge(i, ii, w);
                    rgb2[idx].r += rgb[ni + j * w].r * kernel[ii + radius];
                    rgb2[idx].b += rgb[ni + j * w].b * kernel[ii + radius];
                    rgb2[idx].g += rgb[ni + j * w].g * kernel[ii + radius];
                }
            }
        }
        Color rgb3;
        for (int j = 0; j < w; ++j)
        {
            for (int i = 0; i < h; ++i)
            {
                rgb3 = Color.clear;
                idx = j + i * w;
                for (int ii = -radius; ii <= radius; ++ii)
                {
                    int ni = Edge(i, ii, h);
                    rgb3.r += rgb2[j + ni * w].r * kernel[ii + radius];
                    rgb3.b += rgb2[j + ni * w].b * kernel[ii + radius];
                    rgb3.g += rgb2[j + ni * w].g * kernel[ii + radius];
                }
                // Only red, green and blue are written back, clamped to 0..1, so each pixel keeps
                // its original alpha.
                rgb[idx].r = Mathf.Clamp01(rgb3.r);
                rgb[idx].g = Mathf.Clamp01(rgb3.g);
                rgb[idx].b = Mathf.Clamp01(rgb3.b);
            }
        }
        texture.SetPixels(rgb);
        // Apply uploads the changed pixels to the GPU.
        texture.Apply();
    }
}
