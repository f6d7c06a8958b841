// Written from its caller (443's RtfFilter, the RTF and DOCX export; 572's CsvFilter derives from the UWP version, in no
// part): the base of the filters that write a document's structure (paragraphs, tables, pictures) rather than drawn
// pages: the helpers that turn the document's values into the output's: a fragment drawn into a picture, pictures
// as the word library's bitmaps, fonts of a style, the colour of a brush.
using System;
using System.Drawing;
using System.IO;
using C1.Win.BeldaTor.Util;
using C1.Win.Interop;
using C1Bitmap = C1.Win.Bitmap.C1Bitmap;

namespace C1.Win.BeldaTor.Export
{
    public abstract class StructureFilter : ExportFilter
    {
        /// <summary>The text of the error thrown when a fragment is exported with another object than its own.</summary>
        internal const string c_MismatchObjects = "The render fragment does not belong to the render object exported.";

        /// <summary>
        /// The fragment drawn (background, content and children) into a bitmap at the resolution dpi (X, Y), or null
        /// when it has no fragment or no area.
        /// </summary>
        internal System.Drawing.Image GetFragmentImage(RenderFragment fragment, C1.Win.Interop.Point dpi)
        {
            if (fragment == null)
                return null;
            var units = Document != null ? Document.MeasurementUnits : UnitTypeEnum.Twip;
            int width = (int)(Unit.Convert(fragment.Bounds.Width, units, dpi.X) + 0.5);
            int height = (int)(Unit.Convert(fragment.Bounds.Height, units, dpi.Y) + 0.5);
            if (width <= 0 || height <= 0)
                return null;
            var bitmap = new System.Drawing.Bitmap(width, height);
            bitmap.SetResolution((float)dpi.X, (float)dpi.Y);
            using (var g = System.Drawing.Graphics.FromImage(bitmap))
            using (var gdi = new C1GdiGraphics(g))
            {
                fragment.Draw(gdi, new Rect(0, 0, width, height), null, null);
            }
            return bitmap;
        }

        /// <summary>The picture as the word library's bitmap (null for none).</summary>
        internal static C1Bitmap GetBitmap(System.Drawing.Image image)
        {
            if (image == null)
                return null;
            using (var ms = new MemoryStream())
            {
                image.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                ms.Position = 0;
                var bitmap = new C1Bitmap();
                bitmap.Load(ms);
                return bitmap;
            }
        }

        /// <summary>The document's picture as the word library's bitmap (null for none or an empty one).</summary>
        internal static C1Bitmap GetBitmap(C1Image image)
        {
            if (image == null || image.Empty)
                return null;
            var bitmap = new C1Bitmap();
            bitmap.Load(image.GetData());
            return bitmap;
        }

        /// <summary>The font of a style's name, size and attributes (a bad name gives GDI+'s substitute).</summary>
        internal static System.Drawing.Font GetFontByStyle(Style style)
        {
            var fs = System.Drawing.FontStyle.Regular;
            if (style.FontWeight >= C1FontWeight.Bold)
                fs |= System.Drawing.FontStyle.Bold;
            if (style.FontStyle == C1FontStyle.Italic)
                fs |= System.Drawing.FontStyle.Italic;
            if ((style.TextDecoration & C1TextDecoration.Underline) != 0)
                fs |= System.Drawing.FontStyle.Underline;
            if ((style.TextDecoration & C1TextDecoration.Strikeout) != 0)
                fs |= System.Drawing.FontStyle.Strikeout;
            float size = style.FontSize > 0 ? style.FontSize : 10f;
            return new System.Drawing.Font(string.IsNullOrEmpty(style.FontName) ? "Arial" : style.FontName, size, fs, GraphicsUnit.Point);
        }

        /// <summary>Whether nothing of the colour shows.</summary>
        internal static bool IsColorTransparent(Color color)
        {
            return color.A == 0;
        }

        /// <summary>The one colour a brush paints: a solid brush's colour; transparent for another kind.</summary>
        internal static Color BrushToColor(C1Brush brush)
        {
            var solid = brush as C1SolidBrush;
            return solid != null ? solid.Color : Color.Transparent;
        }
    }
}
