// GraphicsUtils.GdiDc's text placement on a native device context (019's XpRendererBase and 519's ThemedGdiRenderer
// place a themed caption with it before the theme draws it): written from that caller.
using System;
using C1.Util.Win;

namespace C1.FenleVel
{
    internal static partial class GraphicsUtils
    {
        public sealed partial class GdiDc
        {
            private const uint DT_VCENTER = 0x4;
            private const uint DT_BOTTOM = 0x8;
            private const uint DT_SINGLELINE = 0x20;
            private const uint DT_CALCRECT = 0x400;

            /// <summary>Moves <paramref name="rect"/>'s top so that text of several lines sits in it as
            /// <paramref name="format"/> asks (centred for DT_VCENTER, at the bottom for DT_BOTTOM): DrawText aligns
            /// only a single line vertically. The font in <paramref name="hdc"/> measures the text.</summary>
            public static void AdjustTextRect(IntPtr hdc, string text, ref Win32.RECT rect, uint format)
            {
                if (string.IsNullOrEmpty(text) || (format & DT_SINGLELINE) != 0 || (format & (DT_VCENTER | DT_BOTTOM)) == 0)
                    return;
                Win32.RECT calc = rect;
                Win32.DrawText(hdc, text, text.Length, ref calc, format | DT_CALCRECT);
                int textHeight = calc.bottom - calc.top;
                int room = rect.bottom - rect.top;
                if (textHeight >= room)
                    return;
                if ((format & DT_VCENTER) != 0)
                    rect.top += (room - textHeight) / 2;
                else
                    rect.top = rect.bottom - textHeight;
            }

            /// <summary>019's name of <see cref="AdjustTextRect"/>.</summary>
            public static void h(IntPtr hdc, string text, ref Win32.RECT rect, uint format)
            {
                AdjustTextRect(hdc, text, ref rect, format);
            }
        }
    }
}
