// In no part under C1.FenleVel: an absolute length's value in the resolved unit (the font-relative units by a font
// or a style's font), and a fragment's length resolved for a dimension (the shapes' points and bounds), written
// from their callers (018's document, 015's line, rectangle and round-rectangle fragments).
using System.Drawing;
using C1.FenleVel.Scripting;

namespace C1.FenleVel
{
    public partial class C1PrintDocument
    {
        /// <summary>An absolute length in <paramref name="resolvedUnit"/>: the document's
        /// <paramref name="defaultUnit"/> where it names none, ems, exes and line spacings by the font's size.</summary>
        internal static double GetLengthAbsValue(LengthAbs length, Font font, UnitTypeEnum defaultUnit, UnitTypeEnum resolvedUnit, float dpi)
        {
            UnitTypeEnum units = length.Units == UnitTypeEnum.Default ? defaultUnit : length.Units;
            switch (units)
            {
                case UnitTypeEnum.Em:
                    return Utils.ConvertUnits(length.Value * FontSize(font), UnitTypeEnum.Point, resolvedUnit, dpi, dpi);
                case UnitTypeEnum.Ex:
                    return Utils.ConvertUnits(length.Value * FontSize(font) / 2, UnitTypeEnum.Point, resolvedUnit, dpi, dpi);
                case UnitTypeEnum.LineSpacing:
                    return Utils.ConvertUnits(length.Value * LineSpacingPoints(font), UnitTypeEnum.Point, resolvedUnit, dpi, dpi);
                default:
                    return Utils.ConvertUnits(length.Value, units, resolvedUnit, dpi, dpi);
            }
        }

        /// <summary>An absolute length in <paramref name="resolvedUnit"/>, the font-relative units by the style's font.</summary>
        internal static double GetLengthAbsValue(LengthAbs length, Style style, IScriptContext context, UnitTypeEnum defaultUnit, UnitTypeEnum resolvedUnit, float dpi)
        {
            bool created;
            Font font = style != null ? style.GetFont(out created) : null;
            return GetLengthAbsValue(length, font, defaultUnit, resolvedUnit, dpi);
        }

        /// <summary>Converts a region in the resolved unit, in place, to <paramref name="to"/> units (pixels at
        /// <paramref name="dpiX"/>, <paramref name="dpiY"/>): a hyperlink's area on a page of a multi-document.</summary>
        internal void FromRU(Region region, UnitTypeEnum to, float dpiX, float dpiY)
        {
            using (System.Drawing.Drawing2D.Matrix scale = new System.Drawing.Drawing2D.Matrix())
            {
                scale.Scale((float)FromRU(1d, to, dpiX), (float)FromRU(1d, to, dpiY));
                region.Transform(scale);
            }
        }

        private static double FontSize(Font font)
        {
            return font != null ? font.SizeInPoints : 10d;
        }

        /// <summary>The distance between two lines of the font, in points.</summary>
        private static double LineSpacingPoints(Font font)
        {
            if (font == null)
                return 12d;
            FontFamily family = font.FontFamily;
            return font.SizeInPoints * family.GetLineSpacing(font.Style) / family.GetEmHeight(font.Style);
        }
    }

    public abstract partial class RenderFragment
    {
        /// <summary>Resolves <paramref name="length"/> for <paramref name="dim"/> of the fragment: an absolute
        /// length in the resolved unit, an auto one as the fragment's content size across that dimension (none for
        /// a position), other lengths by the fragment's own calculation of the dimension; <paramref name="area"/> is
        /// the page area the fragment stands on.</summary>
        protected void CalcLength(RefDim dim, LengthBase length, bool relative, out PageAreaBase area, out double value)
        {
            area = PageArea;
            LengthAbs abs = length as LengthAbs;
            if (abs != null)
            {
                value = C1PrintDocument.GetLengthAbsValue(abs, RenderObject.Style, this, Document.DefaultUnit, Document.ResolvedUnit, Document.CreationDpi);
                return;
            }
            bool across = (dim & (RefDim.Width | RefDim.Right | RefDim.ChildRight)) != 0;
            bool down = (dim & (RefDim.Height | RefDim.Bottom | RefDim.ChildBottom)) != 0;
            if (length == null || length.IsAuto)
            {
                OffsetsD content = ContentOffsets;
                if (across)
                    value = Bounds.Width - content.Left - content.Right;
                else if (down)
                    value = Bounds.Height - content.Top - content.Bottom;
                else
                    value = 0;
                return;
            }
            CalcLength(dim);
            if (across)
                value = Bounds.Width;
            else if (down)
                value = Bounds.Height;
            else if ((dim & (RefDim.RelTop | RefDim.Top)) != 0)
                value = Bounds.Top;
            else
                value = Bounds.Left;
        }
    }
}
