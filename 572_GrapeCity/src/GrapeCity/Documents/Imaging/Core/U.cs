// The pixel helpers that the first commit's U.cs, BilevelBitmap.cs and GrayscaleBitmap.cs call and hold in no part:
// memory fill, copy, bit reversal and inversion, the colour sort's partition (the same scheme as U's float sort), and the error-diffusion kernels of the palette ditherer, which quantize one channel of a row to
// the nearest of lc levels (0..1) and pack the level index into the row's colour words. Written from their callers.
using System;

namespace GrapeCity.Documents.Imaging
{
    internal static partial class U
    {
        internal static unsafe void FillMem(uint* p, int count, uint value)
        {
            uint* end = p + count;
            while (p < end)
                *p++ = value;
        }

        internal static unsafe void FillMem(byte* p, int count, byte value)
        {
            uint v = value * 0x01010101u;
            while (count > 0 && ((long)p & 3) != 0)
            {
                *p++ = value;
                --count;
            }
            FillMem((uint*)p, count >> 2, v);
            p += count & ~3;
            for (int i = 0; i < (count & 3); i++)
                p[i] = value;
        }

        internal static unsafe void CopyMem(uint* src, uint* dst, int count)
        {
            Buffer.MemoryCopy(src, dst, (long)count * 4, (long)count * 4);
        }

        /// <summary>
        /// Reverses the bit order of each byte (0x01 becomes 0x80).
        /// </summary>
        internal static unsafe void ReverseByteBits(byte* p, int count)
        {
            for (int i = 0; i < count; i++)
            {
                uint b = p[i];
                b = (b & 0xF0) >> 4 | (b & 0x0F) << 4;
                b = (b & 0xCC) >> 2 | (b & 0x33) << 2;
                b = (b & 0xAA) >> 1 | (b & 0x55) << 1;
                p[i] = (byte)b;
            }
        }

        internal static unsafe void InvertBytes(byte* p, int count)
        {
            for (int i = 0; i < count; i++)
                p[i] = (byte)~p[i];
        }

        /// <summary>
        /// Hoare partition around the median of the first, middle and last keys; keys at or below the returned
        /// index go left.
        /// </summary>
        private static unsafe int Partition(uint* keys, int lo, int hi)
        {
            uint firstKey = keys[lo];
            uint midKey = keys[(uint)(lo + hi) >> 1];
            uint lastKey = keys[hi];
            if (firstKey > midKey)
            {
                if (firstKey > lastKey) firstKey = lastKey;
            }
            else if (midKey > lastKey) midKey = lastKey;
            var k = (firstKey > midKey) ? firstKey : midKey;

            int i = lo - 1;
            int j = hi + 1;
            for (; ; )
            {
                do { i++; } while (keys[i] < k && i < hi);
                do { j--; } while (keys[j] > k && j > lo);
                if (i >= j) return j;
                var t = keys[i];
                keys[i] = keys[j];
                keys[j] = t;
            }
        }

        #region palette dithering

        /// <summary>
        /// One row: each value of v0 (0..1) is quantized to its nearest level, the index packed into rw, and the
        /// error spread by the kernel: (dx, weight) pairs for the rest of this row, the next row and the row
        /// after, over divisor. Rows given as null (the image's last rows) take no error.
        /// </summary>
        private static unsafe void Diffuse(int w, int shift, uint lc, float* levels, uint* rw, float[] v0, float[] v1, float[] v2,
            int[] row0, int[] row1, int[] row2, float divisor)
        {
            for (int i = 0; i < w; ++i)
            {
                uint index = GetLevelIndex(levels, lc, v0[i]);
                *rw = (*rw << shift) | index;
                ++rw;
                float e = (v0[i] - levels[index]) / divisor;
                Spread(v0, row0, i, w, e);
                if (v1 != null)
                    Spread(v1, row1, i, w, e);
                if (v2 != null)
                    Spread(v2, row2, i, w, e);
            }
        }

        private static void Spread(float[] row, int[] taps, int i, int w, float e)
        {
            if (taps == null)
                return;
            for (int t = 0; t < taps.Length; t += 2)
            {
                int x = i + taps[t];
                if (x >= 0 && x < w)
                    row[x] += e * taps[t + 1];
            }
        }

        static readonly int[] s_fs0 = { 1, 7 }, s_fs1 = { -1, 3, 0, 5, 1, 1 };
        static readonly int[] s_jjn0 = { 1, 7, 2, 5 }, s_jjn1 = { -2, 3, -1, 5, 0, 7, 1, 5, 2, 3 }, s_jjn2 = { -2, 1, -1, 3, 0, 5, 1, 3, 2, 1 };
        static readonly int[] s_st0 = { 1, 8, 2, 4 }, s_st1 = { -2, 2, -1, 4, 0, 8, 1, 4, 2, 2 }, s_st2 = { -2, 1, -1, 2, 0, 4, 1, 2, 2, 1 };
        static readonly int[] s_at0 = { 1, 1, 2, 1 }, s_at1 = { -1, 1, 0, 1, 1, 1 }, s_at2 = { 0, 1 };
        static readonly int[] s_bu0 = { 1, 8, 2, 4 }, s_bu1 = { -2, 2, -1, 4, 0, 8, 1, 4, 2, 2 };
        static readonly int[] s_si0 = { 1, 5, 2, 3 }, s_si1 = { -2, 2, -1, 4, 0, 5, 1, 4, 2, 2 }, s_si2 = { -1, 2, 0, 3, 1, 2 };
        static readonly int[] s_trs0 = { 1, 4, 2, 3 }, s_trs1 = { -2, 1, -1, 2, 0, 3, 1, 2, 2, 1 };
        static readonly int[] s_sl0 = { 1, 2 }, s_sl1 = { -1, 1, 0, 1 };

        private static unsafe void DoFloydSteinberg(int w, int shift, uint lc, float* levels, uint* rw, float[] v0, float[] v1)
            => Diffuse(w, shift, lc, levels, rw, v0, v1, null, s_fs0, s_fs1, null, 16);

        private static unsafe void DoJarvisJudiceNinke(int w, int shift, uint lc, float* levels, uint* rw, float[] v0, float[] v1, float[] v2)
            => Diffuse(w, shift, lc, levels, rw, v0, v1, v2, s_jjn0, s_jjn1, s_jjn2, 48);

        private static unsafe void DoStucki(int w, int shift, uint lc, float* levels, uint* rw, float[] v0, float[] v1, float[] v2)
            => Diffuse(w, shift, lc, levels, rw, v0, v1, v2, s_st0, s_st1, s_st2, 42);

        /// <summary>
        /// Atkinson spreads six eighths of the error.
        /// </summary>
        private static unsafe void DoAtkinson(int w, int shift, uint lc, float* levels, uint* rw, float[] v0, float[] v1, float[] v2)
            => Diffuse(w, shift, lc, levels, rw, v0, v1, v2, s_at0, s_at1, s_at2, 8);

        private static unsafe void DoBurkes(int w, int shift, uint lc, float* levels, uint* rw, float[] v0, float[] v1)
            => Diffuse(w, shift, lc, levels, rw, v0, v1, null, s_bu0, s_bu1, null, 32);

        private static unsafe void DoSierra(int w, int shift, uint lc, float* levels, uint* rw, float[] v0, float[] v1, float[] v2)
            => Diffuse(w, shift, lc, levels, rw, v0, v1, v2, s_si0, s_si1, s_si2, 32);

        private static unsafe void DoTwoRowSierra(int w, int shift, uint lc, float* levels, uint* rw, float[] v0, float[] v1)
            => Diffuse(w, shift, lc, levels, rw, v0, v1, null, s_trs0, s_trs1, null, 16);

        private static unsafe void DoSierraLite(int w, int shift, uint lc, float* levels, uint* rw, float[] v0, float[] v1)
            => Diffuse(w, shift, lc, levels, rw, v0, v1, null, s_sl0, s_sl1, null, 4);

        #endregion
    }
}
