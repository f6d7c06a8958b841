// In no part: the text layout 519's XPS text renderer (TextFragmentRenderer) draws a text fragment through, under
// the obfuscated name it calls (m_c): the fragment's GDI text (C1Text over 519's TabbedTextRenderer) built for
// drawing and measured in the fragment's content area, its layout handed to the caller, who disposes it. Where the
// document renders its text through GDI+ (C1GdiPlusText, no TextLayoutBase) there is none: null, which the XPS
// writer draws as nothing.
using C1.FenleVel.Util;

namespace C1.FenleVel
{
    internal static class TextFragmentLayouts
    {
        /// <summary>The fragment's text laid out in its content area; null where the text is not GDI text.</summary>
        internal static TextLayoutBase m_c(this RenderTextFragmentBase fragment)
        {
            C1TextBase text = fragment.BuildC1Text(true);
            C1Text gdiText = text as C1Text;
            if (gdiText == null)
            {
                text.Dispose();
                return null;
            }
            OffsetsD offsets = fragment.ContentOffsets;
            double width = fragment.Bounds.Width - offsets.Left - offsets.Right;
            double height = fragment.Bounds.Height - offsets.Top - offsets.Bottom;
            gdiText.Measure(fragment.Document, width, height, false, false);
            return gdiText.Layout;
        }
    }
}
