// The colour of a destination pixel for the downscaling (box average) and cubic resize maps, whose other halves
// (ResizeMap.cs) hold their fields and the cubic maps' 16-tap sums (GetFull). The downscale maps average the source
// pixels the destination pixel covers, colour weighted by alpha in the alpha map; the cubic maps interpolate the
// 4 x 4 source pixels around the sample point with cubic Lagrange weights. Written from their callers (the
// abstract BaseResizeMap.GetColor they must implement).
using System;

namespace GrapeCity.Documents.Imaging
{
    internal static class ResizeMapUtil
    {
        /// <summary>
        /// The source range [from, to) that destination index d of dest covers in a source of size src.
        /// </summary>
        internal static void Span(int d, int dest, int src, out int from, out int to)
        {
            from = (int)((long)d * src / dest);
            to = (int)((long)(d + 1) * src / dest);
            if (to <= from)
                to = Math.Min(from + 1, src);
        }

        /// <summary>
        /// The four taps around sample point (0.5 + d) * src / dest and their cubic Lagrange weights.
        /// </summary>
        internal static unsafe void Taps(int d, int dest, int src, int* idx, float* wts)
        {
            float c = (0.5f + d) * src / dest - 0.5f;
            int i0 = (int)Math.Floor(c);
            float t = c - i0;
            wts[0] = -t * (t - 1) * (t - 2) / 6;
            wts[1] = (t + 1) * (t - 1) * (t - 2) / 2;
            wts[2] = -(t + 1) * t * (t - 2) / 2;
            wts[3] = (t + 1) * t * (t - 1) / 6;
            for (int k = 0; k < 4; k++)
                idx[k] = Math.Max(0, Math.Min(src - 1, i0 - 1 + k));
        }
    }

    internal partial class DownscaleAlphaResizeMap
    {
        internal override unsafe uint GetColor(int x, int y)
        {
            ResizeMapUtil.Span(x, _destW, _w, out int x0, out int x1);
            ResizeMapUtil.Span(y, _destH, _h, out int y0, out int y1);
            long sa = 0, sr = 0, sg = 0, sb = 0;
            for (int j = y0; j < y1; j++)
            {
                uint* row = _ptr + _pw * j;
                for (int i = x0; i < x1; i++)
                {
                    uint c = row[i];
                    uint a = c >> 24;
                    sa += a;
                    sr += a * ((c >> 16) & 0xFF);
                    sg += a * ((c >> 8) & 0xFF);
                    sb += a * (c & 0xFF);
                }
            }
            long n = (long)(x1 - x0) * (y1 - y0);
            uint newA = (uint)((sa + n / 2) / n);
            if (newA == 0)
                return 0x00FFFFFF;
            return newA << 24 | (uint)((sr + sa / 2) / sa) << 16 | (uint)((sg + sa / 2) / sa) << 8 | (uint)((sb + sa / 2) / sa);
        }
    }

    internal partial class DownscaleOpaqueResizeMap
    {
        internal override unsafe uint GetColor(int x, int y)
        {
            ResizeMapUtil.Span(x, _destW, _w, out int x0, out int x1);
            ResizeMapUtil.Span(y, _destH, _h, out int y0, out int y1);
            long sr = 0, sg = 0, sb = 0;
            for (int j = y0; j < y1; j++)
            {
                uint* row = _ptr + _pw * j;
                for (int i = x0; i < x1; i++)
                {
                    uint c = row[i];
                    sr += (c >> 16) & 0xFF;
                    sg += (c >> 8) & 0xFF;
                    sb += c & 0xFF;
                }
            }
            long n = (long)(x1 - x0) * (y1 - y0);
            return 0xFF000000 | (uint)((sr + n / 2) / n) << 16 | (uint)((sg + n / 2) / n) << 8 | (uint)((sb + n / 2) / n);
        }
    }

    internal partial class CubicAlphaResizeMap
    {
        internal override unsafe uint GetColor(int x, int y)
        {
            int* xi = stackalloc int[4], yi = stackalloc int[4];
            float* xw = stackalloc float[4], yw = stackalloc float[4];
            ResizeMapUtil.Taps(x, _destW, _w, xi, xw);
            ResizeMapUtil.Taps(y, _destH, _h, yi, yw);
            float* k = stackalloc float[16];
            uint* c = stackalloc uint[16];
            for (int j = 0; j < 4; j++)
                for (int i = 0; i < 4; i++)
                {
                    k[j * 4 + i] = yw[j] * xw[i];
                    c[j * 4 + i] = _ptr[_pw * yi[j] + xi[i]];
                }
            return GetFull(k, c);
        }
    }

    internal partial class CubicOpaqueResizeMap
    {
        internal override unsafe uint GetColor(int x, int y)
        {
            int* xi = stackalloc int[4], yi = stackalloc int[4];
            float* xw = stackalloc float[4], yw = stackalloc float[4];
            ResizeMapUtil.Taps(x, _destW, _w, xi, xw);
            ResizeMapUtil.Taps(y, _destH, _h, yi, yw);
            float* k = stackalloc float[16];
            uint* c = stackalloc uint[16];
            for (int j = 0; j < 4; j++)
                for (int i = 0; i < 4; i++)
                {
                    k[j * 4 + i] = yw[j] * xw[i];
                    c[j * 4 + i] = _ptr[_pw * yi[j] + xi[i]];
                }
            return GetFull(k, c);
        }
    }
}
