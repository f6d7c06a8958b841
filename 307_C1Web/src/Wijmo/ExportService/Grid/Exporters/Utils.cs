/*
 * Shared helpers for the grid exporters, converting web-style cell formatting into drawing, HTML
 * and XL form. They turn HorizontalAlign, VerticalAlign and BorderStyle values into HTML words,
 * GDI+ dash styles and the XL alignment and line enums. They also compute pixel-to-point and
 * point-to-twip sizes, alignment offsets and transformed rectangles, and strip HTML to plain text.
 * Only constants and one compiled regex are held, so every call is independent.
 */
#region Using Directives

using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Web.UI.WebControls;
using System.Text.RegularExpressions;
using C1.ZenraFen;
using System.Net;

#endregion

namespace C1.Web.Wijmo.ExportService.Grid.Exporters
{
    internal static class Utils
    {
        /// <summary>
        /// Matches from any '&lt;' to the next '&gt;', removing whole tags but leaving the text
        /// between them.
        /// </summary>
        private static readonly Regex HtmlTagReg = new Regex("<[^>]+>", RegexOptions.IgnoreCase);
        /// <summary>
        /// Width limits, in the caller's border width units, for XL line weight: up to 1 is thin,
        /// up to 2 is medium, above that is thick.
        /// </summary>
        private const float ThinXlLineMaxWidth = 1;
        private const float MediumXlLineMaxWidth = 2;
        private const float TwipPerPt = 20;
        public const float PointPerInch = 72f;

        #region Image

        #region Measure

        /// <summary>
        /// Pixels divided by dots per inch, times 72; a 96-pixel-wide image at 96 dpi is 72 pt.
        /// </summary>
        public static float WidthInPt(this System.Drawing.Image image)
        {
            return image.Width / image.HorizontalResolution * PointPerInch;
        }

        public static float HeightInPt(this System.Drawing.Image image)
        {
            return image.Height / image.VerticalResolution * PointPerInch;
        }

        #endregion

        #endregion

        #region Border

        /// <summary>
        /// Any one condition makes the border empty: no style, None or NotSet, an empty or fully
        /// transparent color, or a missing or zero width. A negative width is not treated as empty
        /// here.
        /// </summary>
        public static bool IsEmptyBorder(Color color, BorderStyle? style, float? width)
        {
            return !style.HasValue ||
                style.Value == BorderStyle.None ||
                style.Value == BorderStyle.NotSet ||
                color.IsEmpty ||
                color.IsTransparent() ||
                !width.HasValue ||
                width.Value == 0;
        }

        #endregion

        #region Text

        /// <summary>
        /// Tags are stripped before entities are decoded, so "&amp;lt;b&amp;gt;" survives as the
        /// literal text "&lt;b&gt;"; for example "&lt;b&gt;A &amp;amp; B&lt;/b&gt; " becomes "A
        /// &amp; B".
        /// </summary>
        public static string HtmlToPlainText(string html)
        {
            return WebUtility.HtmlDecode(HtmlTagReg.Replace(html, "")).Trim();
        }

        #region ToHtml

        /// <summary>
        /// Null and NotSet both give "left"; a value outside the enum's named members throws.
        /// </summary>
        public static string ToHtml(this HorizontalAlign? align)
        {
            if (align == null)
            {
                return "left";
            }

            switch (align.Value)
            {
                case HorizontalAlign.Center:
                    return "center";
                case HorizontalAlign.Right:
                    return "right";
                case HorizontalAlign.NotSet:
                case HorizontalAlign.Left:
                    return "left";
                case HorizontalAlign.Justify:
                    return "justify";
            }

            throw new ArgumentException("Invalid HorizontalAlign.");
        }

        /// <summary>
        /// Null and NotSet both give "bottom", and Middle keeps the HTML word "middle".
        /// </summary>
        public static string ToHtml(this VerticalAlign? align)
        {
            if (align == null)
            {
                return "bottom";
            }

            switch (align.Value)
            {
                case VerticalAlign.NotSet:
                case VerticalAlign.Bottom:
                    return "bottom";
                case VerticalAlign.Middle:
                    return "middle";
                case VerticalAlign.Top:
                    return "top";
            }

            throw new ArgumentException("Invalid VerticalAlign.");
        }

        #endregion

        #region ToXlAlignHort/ToXlAlignVert

        /// <summary>
        /// Unlike ToHtml, null and NotSet map to General rather than Left, leaving the alignment to
        /// the spreadsheet default.
        /// </summary>
        public static XLAlignHorzEnum ToXlAlignHorz(this HorizontalAlign? align)
        {
            if (align == null)
            {
                return XLAlignHorzEnum.General;
            }

            switch (align.Value)
            {
                case HorizontalAlign.Center:
                    return XLAlignHorzEnum.Center;
                case HorizontalAlign.Right:
                    return XLAlignHorzEnum.Right;
                case HorizontalAlign.NotSet:
                    return XLAlignHorzEnum.General;
                case HorizontalAlign.Left:
                    return XLAlignHorzEnum.Left;
                case HorizontalAlign.Justify:
                    return XLAlignHorzEnum.Justify;
            }

            throw new ArgumentException("Invalid HorizontalAlign.");
        }

        /// <summary>
        /// Null and NotSet give Undefined; Middle maps to Center, the XL name for vertical
        /// centering.
        /// </summary>
        public static XLAlignVertEnum ToXlAlignVert(this VerticalAlign? align)
        {
            if (align == null)
            {
                return XLAlignVertEnum.Undefined;
            }

            switch (align.Value)
            {
                case VerticalAlign.Bottom:
                    return XLAlignVertEnum.Bottom;
                case VerticalAlign.Middle:
                    return XLAlignVertEnum.Center;
                case VerticalAlign.NotSet:
                    return XLAlignVertEnum.Undefined;
                case VerticalAlign.Top:
                    return XLAlignVertEnum.Top;
            }

            throw new ArgumentException("Invalid VerticalAlign.");
        }

        #endregion

        #endregion

        /// <summary>
        /// For a 100-wide container and a 40-wide item, Center gives 30 and Right gives 60; Justify
        /// is placed like Left. An item wider than its container gets a negative offset.
        /// </summary>
        public static float GetLeftOffset(float containerWidth, float width, HorizontalAlign? align)
        {
            if (!align.HasValue)
            {
                return 0;
            }

            switch (align.Value)
            {
                case HorizontalAlign.Center:
                    return (containerWidth - width) / 2;
                case HorizontalAlign.Right:
                    return containerWidth - width;
                case HorizontalAlign.NotSet:
                case HorizontalAlign.Left:
                case HorizontalAlign.Justify:
                    return 0;
            }

            throw new ArgumentException("Invalid HorizontalAlign.");
        }

        /// <summary>
        /// For a 100-high container and a 40-high item, Bottom gives 60 and Middle gives 30.
        /// </summary>
        public static float GetTopOffset(float containerHeight, float height, VerticalAlign? align)
        {
            if (!align.HasValue)
            {
                return 0;
            }

            switch (align.Value)
            {
                case VerticalAlign.Bottom:
                    return containerHeight - height;
                case VerticalAlign.Middle:
                    return (containerHeight - height) / 2;
                case VerticalAlign.NotSet:
                case VerticalAlign.Top:
                    return 0;
            }

            throw new ArgumentException("Invalid VerticalAlign.");
        }

        /// <summary>
        /// Only the alpha channel is checked, so any color with alpha 0 counts as transparent,
        /// whatever its RGB values.
        /// </summary>
        public static bool IsTransparent(this Color color)
        {
            return color.A == 0;
        }

        /// <summary>
        /// Only the top-left and bottom-right corners are mapped. Under rotation the result is
        /// therefore not the bounding box, and a mirroring matrix gives a negative width or height.
        /// </summary>
        public static RectangleF TransformRectangle(this Matrix matrix, RectangleF rect)
        {
            PointF start = rect.Location;
            PointF end = new PointF(rect.Right, rect.Bottom);
            matrix.TransformStartEnd(ref start, ref end);
            return new RectangleF(start, new SizeF(end.X - start.X, end.Y - start.Y));
        }

        public static void TransformStartEnd(this Matrix matrix, ref PointF start, ref PointF end)
        {
            PointF[] pts = {
                start,
                end
            };
            // Both points go through one TransformPoints call and are written back through the ref
            // parameters.
            matrix.TransformPoints(pts);
            start = pts[0];
            end = pts[1];
        }

        #region To PenDashStyle/XLLineStyle

        /// <summary>
        /// Only Dotted and Dashed change the pen; null and every other style, Double included, draw
        /// solid.
        /// </summary>
        public static DashStyle ToPenDashStyle(this BorderStyle? style)
        {
            if (style == null)
            {
                return DashStyle.Solid;
            }

            switch (style.Value)
            {
                case BorderStyle.Dotted:
                    return DashStyle.Dot;
                case BorderStyle.Dashed:
                    return DashStyle.Dash;
            }

            return DashStyle.Solid;
        }

        /// <summary>
        /// Dashed at width 1.5 gives MediumDashed, Double ignores width, and plain styles go Thin
        /// at 1, Medium at 2 and Thick at 3. A null style or width, or a width of 0 or less, gives
        /// None.
        /// </summary>
        public static XLLineStyleEnum ToXlLineStyle(this BorderStyle? style, float? width)
        {
            if ( style == null || width == null || width <= 0)
            {
                return XLLineStyleEnum.None;
            }

            switch (style.Value)
            {
                case BorderStyle.Dashed:
                    return width > ThinXlLineMaxWidth ? XLLineStyleEnum.MediumDashed : XLLineStyleEnum.Dashed;
                case BorderStyle.Dotted:
                    return width > ThinXlLineMaxWidth ? XLLineStyleEnum.MediumDashDotDotted : XLLineStyleEnum.Dotted;
                case BorderStyle.Double:
                    return XLLineStyleEnum.Double;
            }

            return width <= ThinXlLineMaxWidth ?
                XLLineStyleEnum.Thin :
                width <= MediumXlLineMaxWidth
                    ? XLLineStyleEnum.Medium
                    : XLLineStyleEnum.Thick;
        }

        #endregion

        #region Twip/thumb conversation

        public static int PtToTwip(float pt)
        {
            // The cast truncates: 1.37 pt is 27.4 twips, stored as 27.
            return (int)(pt * TwipPerPt);
        }

        public static int TwipToPt(float twip)
        {
            // Truncation drops fractions, so 30 twips gives 1 pt rather than 1.5.
            return (int)(twip / TwipPerPt);
        }
        #endregion
    }
}
