/*
 * Small helpers for float clamping and rounding, for packing two ints into one long, and for
 * mirroring near and far alignment and left and right docking in right-to-left layouts.
 */
using C1.Util.DX;
using C1.Util.DX.Direct2D;

namespace C1.Xaml.DxToolkit
{
    internal static class DxTool
    {
        internal static float FixTo1(float v)
        {
            // Returns v only when it is above 0.7, otherwise 0.7. For example, 0.3 gives 0.7, and
            // NaN also gives 0.7 because the comparison is false.
            return v > 0.7f ? v : 0.7f;
        }

        internal static int Round(float v)
        {
            // Rounds half away from zero. For example, 2.5 gives 3, -2.5 gives -3 and 1.4 gives 1.
            return (int)(v >= 0 ? v + 0.5f : v - 0.5f);
        }
 
        internal static void Min(ref float v, float v2)
        {
            if (v > v2)
            {
                v = v2;
            }
        }
    
        internal static void Max(ref float v, float v2)
        {
            if (v < v2)
            {
                v = v2;
            }
        }

        internal static long MakePair(int v1, int v2)
        {
            // v2 fills the high 32 bits and v1 the low bits. For example, MakePair(3, 5) unpacks
            // to 3 with PairToV1 and 5 with PairToV2.
            return ((long)v2 << 32) + v1;
        }

        internal static int PairToV1(long pair)
        {
            // Keeps the low 31 bits only, so the sign bit of the low half is dropped.
            return (int)pair & int.MaxValue;
        }

        internal static int PairToV2(long pair)
        {
            return (int)(pair >> 32);
        }

        internal static DxAlignment AdjustRtl(DxAlignment align, bool rtl)
        {
            // Near and Far swap in right-to-left; every other alignment is returned unchanged.
            if (rtl)
            {
                if (align == DxAlignment.Near)
                {
                    align = DxAlignment.Far;
                }
                else if (align == DxAlignment.Far)
                {
                    align = DxAlignment.Near;
                }
            }
            return align;
        }

        internal static DxDockStyle AdjustRtl(DxDockStyle dockStyle, bool rtl)
        {
            // Left and Right swap in right-to-left; every other dock style is returned unchanged.
            if (rtl)
            {
                if (dockStyle == DxDockStyle.Left)
                {
                    dockStyle = DxDockStyle.Right;
                }
                else if (dockStyle == DxDockStyle.Right)
                {
                    dockStyle = DxDockStyle.Left;
                }
            }
            return dockStyle;
        }
    }
}
