/*
 * Computes colors for a resized image, one destination pixel at a time, from a source of 32-bit
 * pixels that hold alpha in the top byte and red, green and blue in the lower three. GetColor(x,
 * y) maps the center of destination pixel (x, y) back into the source using the scale factors w /
 * destW and h / destH. It then reads one source pixel (nearest neighbor) or blends a 2x2 block
 * (linear), and the Cubic classes add 16-sample helpers. The Alpha variants weight each sample's
 * color by its alpha and return transparent white when the blended alpha rounds to zero. The
 * Opaque variants ignore source alpha and force alpha to 0xFF. Each map keeps the raw source
 * pointer, so the source memory must stay valid while GetColor is called.
 */
using System;
using System.Runtime.CompilerServices;
using GsBitmap = GrapeCity.Documents.Imaging.GcBitmap;
using GrapeCity.Documents.Common;

namespace GrapeCity.Documents.Imaging
{
#pragma warning disable 1591
    /// <summary>
    /// Common base so callers can pick a sampling strategy once and then query destination pixels
    /// through GetColor alone.
    /// </summary>
    internal abstract class BaseResizeMap
    {
        internal abstract uint GetColor(int x, int y);
    }

    internal class NeighborAlphaResizeMap: BaseResizeMap
    {
        /// <summary>
        /// The source pixel at (cx, cy) is read from _ptr[_pw * cy + cx], so _pw is the row stride
        /// in pixels and may be larger than the source width _w.
        /// </summary>
        private readonly unsafe uint* _ptr;
        private readonly int _destW, _destH, _pw, _w, _h;
        internal unsafe NeighborAlphaResizeMap(uint* ptr, int pw, int w, int h, int destW, int destH)
        {
            _ptr = ptr; _w = w; _h = h; _destW = destW; _destH = destH; _pw = pw;
        }

        internal override unsafe uint GetColor(int x, int y)
        {
            // The destination pixel center is scaled into the source and truncated; halving a
            // width of 4 to 2 maps x = 0 to 1.0, giving column 1, and x = 1 to 3.0, giving column
            // 3.
            int cx = (int)((0.5f + x) * _w / _destW);
            int cy = (int)((0.5f + y) * _h / _destH);
            return _ptr[_pw * cy + cx];
        }
    }

    internal class NeighborOpaqueResizeMap: BaseResizeMap
    {
        private readonly unsafe uint* _ptr;
        private readonly int _destW, _destH, _pw, _w, _h;
        internal unsafe NeighborOpaqueResizeMap(uint* ptr, int pw, int w, int h, int destW, int destH)
        {
            _ptr = ptr; _w = w; _h = h; _destW = destW; _destH = destH; _pw = pw;
        }

        internal override unsafe uint GetColor(int x, int y)
        {
            int cx = (int)((0.5f + x) * _w / _destW);
            int cy = (int)((0.5f + y) * _h / _destH);
            // Same sample as the alpha version, but the top byte is forced to 0xFF so the result
            // is opaque whatever the source alpha.
            return _ptr[_pw * cy + cx] | 0xFF000000;
        }
    }

    internal partial class DownscaleAlphaResizeMap: BaseResizeMap
    {
        private readonly unsafe uint* _ptr;
        private readonly int _destW, _destH, _pw, _w, _h;
        /// <summary>
        /// Takes the same arguments in the same order as every other map in this file.
        /// </summary>
        internal unsafe DownscaleAlphaResizeMap(uint* ptr, int pw, int w, int h, int destW, int destH)
        {
            _ptr = ptr; _w = w; _h = h; _destW = destW; _destH = destH; _pw = pw;
        }
    }

    internal partial class DownscaleOpaqueResizeMap: BaseResizeMap
    {
        private readonly unsafe uint* _ptr;
        private readonly int _destW, _destH, _pw, _w, _h;
        internal unsafe DownscaleOpaqueResizeMap(uint* ptr, int pw, int w, int h, int destW, int destH)
        {
            _ptr = ptr; _w = w; _h = h; _destW = destW; _destH = destH; _pw = pw;
        }
    }

    internal class LinearAlphaResizeMap: BaseResizeMap
    {
        private readonly unsafe uint* _ptr;
        private readonly int _destW, _destH, _pw, _w, _h;
        internal unsafe LinearAlphaResizeMap(uint* ptr, int pw, int w, int h, int destW, int destH)
        {
            _ptr = ptr;
            _w = w;
            _h = h;
            _destW = destW;
            _destH = destH;
            _pw = pw;
        }

        internal override unsafe uint GetColor(int x, int y)
        {
            // Real-valued source position of the destination pixel center; source pixel i has its
            // center at i + 0.5.
            float cx = (0.5f + x) * _w / _destW;
            float cy = (0.5f + y) * _h / _destH;
            int line0 = (int)cx;
            int column0 = (int)cy;

            // distance from corners of all pixels to the pixel
            // with top-left = (line0, column0)
            float fracX = 0.5f - cx + line0;
            float fracY = 0.5f - cy + column0;
            // A negative fraction means the sample lies right of (or below) the center of pixel
            // line0, so the pair is shifted by one. For example, w = 4 and destW = 8 give cx =
            // 1.75 for x = 3; line0 becomes 2 and fracX becomes 0.75, which weights pixel 1 by
            // 0.75 and pixel 2 by 0.25.
            if (fracX < 0)
            {
                fracX++;
                line0++;
            }

            if (fracY < 0)
            {
                fracY++;
                column0++;
            }

            // fracX and fracY lie in [0, 1], and the four bilinear weights always sum to 1.
            float f00 = (fracX) * (fracY);
            float f10 = (1 - fracX) * (fracY);
            float f01 = (fracX) * (1 - fracY);
            float f11 = (1 - fracX) * (1 - fracY);

            // At the top or left edge both indices of the pair collapse onto pixel 0, so the
            // sample just repeats the edge pixel.
            int line1 = Math.Max(line0 - 1, 0);
            int column1 = Math.Max(column0 - 1, 0);

            // The shift above can push the index one past the last pixel; it is pulled back so
            // both pixels of the pair are the last one.
            if (line0 == _w)
                line0--;
            if (column0 == _h)
                column0--;

            float[] IntToFloat = U.IntToFloat;

            // compute weighted alpha: summ(a_i * f_i)
            float newAF =
                IntToFloat[_ptr[line1 + _pw * column1] >> 24] * f00 +
                IntToFloat[_ptr[line0 + _pw * column1] >> 24] * f10 +
                IntToFloat[_ptr[line1 + _pw * column0] >> 24] * f01 +
                IntToFloat[_ptr[line0 + _pw * column0] >> 24] * f11;

            // The blended alpha is scaled by 255 and rounded to the nearest integer.
            uint newA = (uint)(newAF * 255 + 0.5f) << 24;

            // A fully transparent result carries no useful color, so it returns transparent white
            // without dividing by a zero alpha sum.
            if (newA == 0)
                return 0x00FFFFFF;

            uint current = _ptr[line1 + _pw * column1];

            // Each color sample is weighted by its own alpha times its bilinear weight, then
            // divided by the total alpha, so transparent neighbors add no color to the edge of an
            // opaque area.
            float coef = IntToFloat[current >> 24] * f00 / newAF;
            float newR = IntToFloat[(current >> 16) & 0xFF] * coef;
            float newG = IntToFloat[(current >> 8) & 0xFF] * coef;
            float newB = IntToFloat[current & 0xFF] * coef;

            current = _ptr[line0 + _pw * column1];
            coef = IntToFloat[current >> 24] * f10 / newAF;
            newR += IntToFloat[(current >> 16) & 0xFF] * coef;
            newG += IntToFloat[(current >> 8) & 0xFF] * coef;
            newB += IntToFloat[current & 0xFF] * coef;

            current = _ptr[line1 + _pw * column0];
            coef = IntToFloat[current >> 24] * f01 / newAF;
            newR += IntToFloat[(current >> 16) & 0xFF] * coef;
            newG += IntToFloat[(current >> 8) & 0xFF] * coef;
            newB += IntToFloat[current & 0xFF] * coef;

            current = _ptr[line0 + _pw * column0];
            coef = IntToFloat[current >> 24] * f11 / newAF;
            newR += IntToFloat[(current >> 16) & 0xFF] * coef;
            newG += IntToFloat[(current >> 8) & 0xFF] * coef;
            newB += IntToFloat[current & 0xFF] * coef;

            // Red, green and blue are packed under the alpha already placed in the top byte.
            newA |= (uint)(newR * 255 + 0.5f) << 16;
            newA |= (uint)(newG * 255 + 0.5f) << 8;
            newA |= (uint)(newB * 255 + 0.5f);
            return newA;
        }
    }

    internal class LinearOpaqueResizeMap: BaseResizeMap
    {
        private readonly unsafe uint* _ptr;
        private readonly int _destW, _destH, _pw, _w, _h;
        internal unsafe LinearOpaqueResizeMap(uint* ptr, int pw, int w, int h, int destW, int destH)
        {
            _ptr = ptr;
            _w = w;
            _h = h;
            _destW = destW;
            _destH = destH;
            _pw = pw;
        }

        internal override unsafe uint GetColor(int x, int y)
        {
            float cx = (0.5f + x) * _w / _destW;
            float cy = (0.5f + y) * _h / _destH;
            int line0 = (int)cx;
            int column0 = (int)cy;

            // distance from corners of all pixels to the pixel
            // with top-left = (line0, column0)
            float fracX = 0.5f - cx + line0;
            float fracY = 0.5f - cy + column0;
            if (fracX < 0)
            {
                fracX++;
                line0++;
            }

            if (fracY < 0)
            {
                fracY++;
                column0++;
            }

            float f00 = (fracX) * (fracY);
            float f10 = (1 - fracX) * (fracY);
            float f01 = (fracX) * (1 - fracY);
            float f11 = (1 - fracX) * (1 - fracY);

            int line1 = Math.Max(line0 - 1, 0);
            int column1 = Math.Max(column0 - 1, 0);

            if (line0 == _w)
                line0--;
            if (column0 == _h)
                column0--;

            float[] IntToFloat = U.IntToFloat;

            // Same geometry and weights as LinearAlphaResizeMap, but the colors are blended
            // directly and source alpha is never read.
            uint current;
            current = _ptr[line1 + _pw * column1];
            float newR = IntToFloat[(current >> 16) & 0xFF] * f00;
            float newG = IntToFloat[(current >> 8) & 0xFF] * f00;
            float newB = IntToFloat[current & 0xFF] * f00;

            current = _ptr[line0 + _pw * column1];
            newR += IntToFloat[(current >> 16) & 0xFF] * f10;
            newG += IntToFloat[(current >> 8) & 0xFF] * f10;
            newB += IntToFloat[current & 0xFF] * f10;

            current = _ptr[line1 + _pw * column0];
            newR += IntToFloat[(current >> 16) & 0xFF] * f01;
            newG += IntToFloat[(current >> 8) & 0xFF] * f01;
            newB += IntToFloat[current & 0xFF] * f01;

            current = _ptr[line0 + _pw * column0];
            newR += IntToFloat[(current >> 16) & 0xFF] * f11;
            newG += IntToFloat[(current >> 8) & 0xFF] * f11;
            newB += IntToFloat[current & 0xFF] * f11;

            // The result is always opaque.
            return 0xFF000000 | ((uint)(newR * 255 + 0.5f) << 16) | ((uint)(newG * 255 + 0.5f) << 8) | (uint)(newB * 255 + 0.5f);
        }
    }

    internal partial class CubicAlphaResizeMap: BaseResizeMap
    {
        private const float oneD4 = 1.0f / 4.0f;
        private const float m1D4 = -1.0f / 4.0f;

        private const float oneD12 = 1.0f / 12.0f;
        private const float m1D12 = -1.0f / 12.0f;

        private const float oneD36 = 1.0f / 36.0f;
        private const float m1D36 = -1.0f / 36.0f;

        /// <summary>
        /// Same pointer, stride and size layout as the other maps; GetFull and GetSome receive
        /// their sample weights and colors from the caller instead of reading _ptr.
        /// </summary>
        private readonly unsafe uint* _ptr;
        private readonly int _destW, _destH, _pw, _w, _h;
        internal unsafe CubicAlphaResizeMap(uint* ptr, int pw, int w, int h, int destW, int destH)
        {
            _ptr = ptr;
            _w = w;
            _h = h;
            _destW = destW;
            _destH = destH;
            _pw = pw;
        }

        /// <summary>
        /// Blends 16 samples in one pass: the weights in k pair with the colors in c by index. The
        /// total alpha comes first, and each color is then weighted by its alpha over that total.
        /// </summary>
        internal unsafe uint GetFull(float* k, uint* c)
        {
            float[] IntToFloat = U.IntToFloat;
            float sumIn = IntToFloat[*c >> 24] * *k;
            sumIn += IntToFloat[c[1] >> 24] * k[1];
            sumIn += IntToFloat[c[2] >> 24] * k[2];
            sumIn += IntToFloat[c[3] >> 24] * k[3];

            sumIn += IntToFloat[c[4] >> 24] * k[4];
            sumIn += IntToFloat[c[5] >> 24] * k[5];
            sumIn += IntToFloat[c[6] >> 24] * k[6];
            sumIn += IntToFloat[c[7] >> 24] * k[7];

            sumIn += IntToFloat[c[8] >> 24] * k[8];
            sumIn += IntToFloat[c[9] >> 24] * k[9];
            sumIn += IntToFloat[c[10] >> 24] * k[10];
            sumIn += IntToFloat[c[11] >> 24] * k[11];

            sumIn += IntToFloat[c[12] >> 24] * k[12];
            sumIn += IntToFloat[c[13] >> 24] * k[13];
            sumIn += IntToFloat[c[14] >> 24] * k[14];
            sumIn += IntToFloat[c[15] >> 24] * k[15];

            // The weights can be negative, so the sums can fall outside 0..1; each channel is
            // clamped to that range before it is scaled to 255.
            uint newA = (uint)(Math.Max(0, Math.Min(1, sumIn)) * 255 + 0.5f) << 24;

            // As in the linear map, a zero alpha gives transparent white and avoids dividing by
            // sumIn.
            if (newA == 0)
                return 0x00FFFFFF;

            float newR = 0, newG = 0, newB = 0;
            // The color loop divides by the unclamped sumIn, so the alpha used for weighting
            // matches the sum that was actually accumulated.
            for (int i = 0; i < 16; i++)
            {
                uint current = *c;

                float coef = *k * IntToFloat[current >> 24] / sumIn;
                newR += IntToFloat[(current >> 16) & 0xFF] * coef;
                newG += IntToFloat[(current >> 8) & 0xFF] * coef;
                newB += IntToFloat[(current & 0xFF)] * coef;

                k += 1;
                c += 1;
            }

            newA |= (uint)(Math.Max(0, Math.Min(1, newR)) * 255 + 0.5f) << 16;
            newA |= (uint)(Math.Max(0, Math.Min(1, newG)) * 255 + 0.5f) << 8;
            newA |= (uint)(Math.Max(0, Math.Min(1, newB)) * 255 + 0.5f);

            return newA;
        }

        /// <summary>
        /// Blends only the samples whose flag in f is set, after spreading sumOut across their
        /// weights in proportion to each weight's magnitude.
        /// </summary>
        internal unsafe uint GetSome(float* k, bool* f, uint* c, float sumIn, float sumOut)
        {
            // If sumIn is almost zero, there is nothing safe to divide by, so the first color is
            // returned unchanged.
            if (sumIn < 0.0001f)
                return *c;

            sumOut = sumOut / sumIn;
            float[] IntToFloat = U.IntToFloat;
            float sumInTmp = 0;
            for (int i = 0; i < 16; i++)
            {
                if (f[i])
                {
                    float newK = k[i];
                    // For example, k = 0.5 with a sumOut / sumIn ratio of 0.2 becomes 0.6, and k =
                    // -0.5 becomes -0.4; each weight moves up by its own magnitude times the
                    // ratio.
                    newK += Math.Abs(newK) * sumOut;
                    sumInTmp += IntToFloat[c[i] >> 24] * newK;
                }
            }

            // The adjusted weights are recomputed the same way in both loops, so the alpha sum
            // here and the color weights below stay consistent.
            uint newA = (uint)(Math.Max(0, Math.Min(1, sumInTmp)) * 255 + 0.5f) << 24;

            if (newA == 0)
                return 0x00FFFFFF;

            float newR = 0, newG = 0, newB = 0;
            for (int i = 0; i < 16; i++)
            {
                if (f[i])
                {
                    uint current = c[i];

                    float newK = k[i];
                    newK += Math.Abs(newK) * sumOut;

                    newK = IntToFloat[current >> 24] * newK / sumInTmp;
                    newR += IntToFloat[(current >> 16) & 0xFF] * newK;
                    newG += IntToFloat[(current >> 8) & 0xFF] * newK;
                    newB += IntToFloat[(current & 0xFF)] * newK;
                }
            }

            newA |= (uint)(Math.Max(0, Math.Min(1, newR)) * 255 + 0.5f) << 16;
            newA |= (uint)(Math.Max(0, Math.Min(1, newG)) * 255 + 0.5f) << 8;
            newA |= (uint)(Math.Max(0, Math.Min(1, newB)) * 255 + 0.5f);

            return newA;
        }
    }

    internal partial class CubicOpaqueResizeMap: BaseResizeMap
    {
        private const float oneD4 = 1.0f / 4.0f;
        private const float m1D4 = -1.0f / 4.0f;

        private const float oneD12 = 1.0f / 12.0f;
        private const float m1D12 = -1.0f / 12.0f;

        private const float oneD36 = 1.0f / 36.0f;
        private const float m1D36 = -1.0f / 36.0f;

        private readonly unsafe uint* _ptr;
        private readonly int _destW, _destH, _pw, _w, _h;
        internal unsafe CubicOpaqueResizeMap(uint* ptr, int pw, int w, int h, int destW, int destH)
        {
            _ptr = ptr;
            _w = w;
            _h = h;
            _destW = destW;
            _destH = destH;
            _pw = pw;
        }

        /// <summary>
        /// Opaque counterpart of the alpha GetFull: the 16 weighted colors are summed with no alpha
        /// weighting, then clamped to 0..1.
        /// </summary>
        internal unsafe uint GetFull(float* k, uint* c)
        {
            float newR = 0, newG = 0, newB = 0;
            float[] IntToFloat = U.IntToFloat;
            for (int i = 0; i < 16; i++)
            {
                float coef = *k;
                uint current = *c;
                newR += IntToFloat[(current >> 16) & 0xFF] * coef;
                newG += IntToFloat[(current >> 8) & 0xFF] * coef;
                newB += IntToFloat[(current & 0xFF)] * coef;

                k += 1;
                c += 1;
            }

            return 0xFF000000 |
                ((uint)(Math.Max(0, Math.Min(1, newR)) * 255 + 0.5f) << 16) |
                ((uint)(Math.Max(0, Math.Min(1, newG)) * 255 + 0.5f) << 8) |
                (uint)(Math.Max(0, Math.Min(1, newB)) * 255 + 0.5f);
        }

        /// <summary>
        /// The same flag filtering and weight redistribution as the alpha GetSome, applied directly
        /// to color, with the same early return when sumIn is near zero.
        /// </summary>
        internal unsafe uint GetSome(float* k, bool* f, uint* c, float sumIn, float sumOut)
        {
            if (sumIn < 0.0001f)
                return *c;

            sumOut = sumOut / sumIn;
            float[] IntToFloat = U.IntToFloat;
            float newR = 0, newG = 0, newB = 0;
            for (int i = 0; i < 16; i++)
            {
                if (f[i])
                {
                    float newK = k[i];
                    newK += Math.Abs(newK) * sumOut;
                    uint current = c[i];
                    newR += IntToFloat[(current >> 16) & 0xFF] * newK;
                    newG += IntToFloat[(current >> 8) & 0xFF] * newK;
                    newB += IntToFloat[(current & 0xFF)] * newK;
                }
            }

            // The alpha byte is always 0xFF here, whatever the alpha of the samples.
            return 0xFF000000 |
                ((uint)(Math.Max(0, Math.Min(1, newR)) * 255 + 0.5f) << 16) |
                ((uint)(Math.Max(0, Math.Min(1, newG)) * 255 + 0.5f) << 8) |
                (uint)(Math.Max(0, Math.Min(1, newB)) * 255 + 0.5f);
        }
    }

#pragma warning restore 1591
}
