using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using C1.FenleVel;
using C1.Util;
using C1.Util.DX;
using C1.Util.DX.DirectWrite;
using Windows.Foundation;
using Windows.UI;

namespace C1.Xaml.Document.Util
{
    /// <summary>
    /// Base class for graphics that export drawn content, using DirectWrite for text layout.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class C1DXExportGraphics : C1Graphics, IC1DXTextLayoutOwner
    {
        private protected C1DXGraphics m_DXGraphics;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1DXExportGraphics"/> class.
        /// </summary>
        public C1DXExportGraphics()
        {
            m_DXGraphics = new C1DXGraphics();
            m_TextLayout = m_DXGraphics.TextLayout;
        }

        /// <summary>
        /// Converts a rectangle from one DPI to another.
        /// </summary>
        /// <param name="value">The rectangle to convert.</param>
        /// <param name="fromDpiX">Source DPI X axis</param>
        /// <param name="fromDpiY">Source DPI Y axis</param>
        /// <param name="toDpiX">Target DPI X axis</param>
        /// <param name="toDpiY">Target DPI Y axis</param>
        protected Rect Convert(Rect value, double fromDpiX, double fromDpiY, double toDpiX, double toDpiY)
        {
            return new Rect(
                value.X / fromDpiX * toDpiX,
                value.Y / fromDpiY * toDpiY,
                value.Width / fromDpiX * toDpiX,
                value.Height / fromDpiY * toDpiY);
        }

        /// <summary>
        /// Gets back color of <see cref="RenderFragment"/>.
        /// </summary>
        /// <param name="rf"><see cref="RenderFragment"/></param>
        protected Color GetBackColor(RenderFragment rf)
        {
            // Starts at the parent, so the fragment's own style is never checked; the walk stops
            // at the first ancestor with an opaque back color or solid brush color.
            while (rf.ParentFragment != null)
            {
                rf = rf.ParentFragment;
                Style rfStyle = rf.RenderObject.Style;
                Color color = rfStyle.BackColor;
                if (!C1Colors.IsTransparent(color))
                {
                    return color;
                }
                C1Brush brush = rfStyle.Brush;
                if (brush != null)
                {
                    C1SolidBrush solidBrush = brush as C1SolidBrush;
                    // Any non-solid brush, such as a gradient, has no single color, so the result
                    // becomes transparent instead of searching further up.
                    if (solidBrush == null)
                    {
                        return C1Colors.Transparent;
                    }

                    if (!C1Colors.IsTransparent(solidBrush.Color))
                    {
                        return solidBrush.Color;
                    }
                }
            }

            return C1Colors.Transparent;
        }

        /// <summary>
        /// Gets image of <see cref="C1Brush"/>.
        /// </summary>
        /// <param name="brush">Source <see cref="C1Brush"/>.</param>
        /// <param name="dpi">DPI</param>
        /// <param name="size">Size</param>
        /// <returns>Image of <see cref="C1Brush"/></returns>
        protected C1Image GetBrushImage(C1Brush brush, Point dpi, Size size)
        {
            using (C1DXGraphics dxGraphics = new C1DXGraphics())
            {
                dxGraphics.BeginGetImage(size, dpi);
                dxGraphics.FillRectangle(brush, new Rect(Utils.ZeroPoint, size));
                // The image has to be taken before the using block disposes the temporary
                // graphics.
                return dxGraphics.EndGetImage(false);
            }
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing)
            {
                if (m_DXGraphics != null)
                {
                    m_DXGraphics.Dispose();
                    m_DXGraphics = null;
                }
            }
        }

        internal static int MakeOpenTypeTag(string tag)
        {
            if (tag.Length != 4)
            {
                throw new ArgumentException();
            }
            return MakeOpenTypeTag(tag[0], tag[1], tag[2], tag[3]);
        }

        internal static int MakeOpenTypeTag(char a, char b, char c, char d)
        {
            // Packs the first character into the lowest byte; "head" gives 'd'<<24 | 'a'<<16 |
            // 'e'<<8 | 'h'.
            return ((d << 24) | (c << 16) | (b << 8) | a);
        }

        #region Draw Text

        /// <summary>
        /// Draw glyph run method
        /// </summary>
        /// <param name="baselineOriginX">X axis of the beginning</param>
        /// <param name="baselineOriginY">Y axis of the beginning</param>
        /// <param name="glyphCount">glyph count</param>
        /// <param name="glyphIndices">glyph indices</param>
        /// <param name="glyphAdvances">glyph advances</param>
        /// <param name="glyphOffsets">glyph offsets</param>
        /// <param name="charMap">char map</param>
        /// <param name="foreColor">fore color</param>
        /// <param name="format">text range.</param>
        /// <param name="textLayout">text layout</param>
        /// <param name="text">text</param>
        public override void DrawGlyphRun(double baselineOriginX, double baselineOriginY, int glyphCount, IntPtr glyphIndices, IntPtr glyphAdvances, IntPtr glyphOffsets, IntPtr charMap, Color foreColor, IC1TextRange format, C1TextLayout textLayout, string text)
        {
            FontSubSet fontSubset = DXFontSubSet.GetFontSubSet(format.GetFontFace(), false);
            // Oblique counts as italic because the exported text has only an italic on/off switch.
            bool shouldItalic = format.DWFontStyle == C1FontStyle.Italic || format.DWFontStyle == C1FontStyle.Oblique;
            bool shouldBold = false;
            switch (format.DWFontWeight)
            {
                // Medium and heavier weights count as bold; anything lighter than Medium counts as
                // regular.
                case C1FontWeight.Medium:
                case C1FontWeight.DemiBold:
                case C1FontWeight.Bold:
                case C1FontWeight.ExtraBold:
                    shouldBold = true;
                    break;
            }

            // The subset comes from a shared cache, so replacing FontKey here also changes it for
            // every other caller that gets the same cached object.
            if (shouldItalic != fontSubset.FontItalic || shouldBold != fontSubset.FontBold)
            {
                fontSubset.FontKey = new FontKey(fontSubset.FontName, shouldBold, shouldItalic);
            }

            float[] glyph_advances = new float[glyphCount];
            // The native advances are copied into a managed array before DrawText, so the exporter
            // never holds the native pointer.
            Marshal.Copy(glyphAdvances, glyph_advances, 0, glyphCount);

            Point pt = new Point(baselineOriginX, baselineOriginY);
            C1TextDecoration decor = C1TextDecoration.None;
            string fontName = fontSubset.FontFamilyName;
            float fontSize = format.FontEmSize;
            C1FontWeight weight = format.DWFontWeight;
            C1FontStretch stretch = format.DWFontStretch;
            // Italic comes from the subset's flags, not from shouldItalic, so a style request on
            // an upright face shows here only through whatever the subset already reports.
            bool italic = fontSubset.FontItalic || fontSubset.CoreFontItalic;
            byte[] panose = fontSubset.Panose;
            bool vertical = format.IsSideways;
           
            DrawText(pt, text, fontName, fontSize, weight, stretch, italic, decor, foreColor, glyph_advances, panose, vertical, format.BidiLevel, 0.0);
        }

        /// <summary>
        /// Draws the text.
        /// </summary>
        /// <param name="pt">The point where the text be shown.</param>
        /// <param name="text">The string to show.</param>
        /// <param name="fontName">Name of the font family.</param>
        /// <param name="fontSize">Size of the font, in DIP.</param>
        /// <param name="weight">The font weight.</param>
        /// <param name="stretch">The font stretch.</param>
        /// <param name="italic">A value that indicates the font's style.</param>
        /// <param name="decor">The text decoration.</param>
        /// <param name="color">The foreground color.</param>
        /// <param name="advances">The advance widths.</param>
        /// <param name="panose">The PANOSE data for the font. Can be null.
        /// This parameter can be null.</param>
        /// <param name="vertical">Sets whether the text is horizontal or vertical text.
        /// A value that indicates the orientation of the baseline.</param>
        /// <param name="bidiLevel">bidi Level.</param>
        /// <param name="offset"> advances offset.</param>
        protected abstract void DrawText(Point pt, string text, string fontName, float fontSize, C1FontWeight weight, C1FontStretch stretch, bool italic, C1TextDecoration decor, Color color, float[] advances, byte[] panose, bool vertical, int bidiLevel,double offset);

        /// <summary>
        /// Draws the text.
        /// </summary>
        /// <param name="pt">The point where the text be shown.</param>
        /// <param name="glyphRun">The glyph run.</param>
        /// <param name="glyphRunDescription">The glyph run description for this run.</param>
        /// <param name="color">The foreground color.</param>
        /// <param name="fontName">Name of the font family.</param>
        /// <param name="measuringMode">A value that describes how text is measured.</param>
        protected virtual void DrawGlyphs(Point pt, GlyphRun glyphRun, GlyphRunDescription glyphRunDescription, Color color, MeasuringMode measuringMode, string fontName)
        {
            FontSubSet fontSubset = DXFontSubSet.GetFontSubSet(glyphRun.FontFace, false);
            string text = glyphRunDescription.Text;
            float[] advances = glyphRun.Advances;
            C1TextDecoration decor = C1TextDecoration.None;
            // An explicit font name takes priority; the face's family name is used only when none
            // is given.
            fontName = string.IsNullOrEmpty(fontName) ? fontSubset.FontFamilyName : fontName;
            float fontSize = glyphRun.FontSize;
            // Weight is reduced to two values, 700 for bold and 400 for normal, so intermediate
            // weights are lost.
            C1FontWeight weight = (C1FontWeight)(fontSubset.FontBold || fontSubset.CoreFontBold ? 700 : 400);
            C1FontStretch stretch = C1FontStretch.Normal;
            bool italic = fontSubset.FontItalic || fontSubset.CoreFontItalic;
            byte[] panose = fontSubset.Panose;
            Bool vertical = glyphRun.IsSideways;
            double offset = 0.0;
            if (glyphRun.Offsets != null && glyphRun.Offsets.Length > 0)
            {
                // Only the last glyph's advance offset is passed on as the run offset.
                offset = glyphRun.Offsets[glyphRun.Offsets.Length - 1].AdvanceOffset;
            }

            DrawText(pt, text, fontName, fontSize, weight, stretch, italic, decor, color, advances, panose, vertical, glyphRun.BidiLevel, offset);
        }
        #endregion
        /// <summary>
        /// Creates text formatter.
        /// </summary>
        /// <returns>A new instance of <see cref="C1TextLayout"/>.</returns>
        public override C1TextLayout CreateTextLayout()
        {
            return new C1DXTextLayout(this);
        }

        /// <summary>
        /// Gets the horizontal DPI of this <see cref="C1Graphics"/> instance.
        /// </summary>
        /// <value>The horizontal DPI of this <see cref="C1Graphics"/> instance.</value>
        public override double DpiX
        {
            // Export surfaces always report 96 DPI whatever the target device; Convert handles
            // moving to other resolutions.
            get { return 96.0; }
        }

        /// <summary>
        /// Gets the vertical DPI of this <see cref="C1Graphics"/> instance.
        /// </summary>
        /// <value>The vertical DPI of this <see cref="C1Graphics"/> instance.</value>
        public override double DpiY
        {
            get { return 96.0; }
        }
        /// <summary>
        /// Gets the DirectWrite factory.
        /// </summary>
        public Factory Factory
        {
            get { return m_DXGraphics.DWFactory; }
        }

        Factory IC1DXTextLayoutOwner.Factory
        {
            get { return m_DXGraphics.DWFactory; }
        }

        string IC1DXTextLayoutOwner.DefaultFont
        {
            // Used when a layout asks for no font family.
            get { return "Arial"; }
        }

        string[] IC1DXTextLayoutOwner.FallbackFonts
        {
            get { return C1DXTextMeasurementContext.FallbackFonts; }
        }
    }
}
