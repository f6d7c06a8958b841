/*
 * Presents the BorderInfo object stored under the "Border" attribute of an owning Style as four
 * editable settings: style, direction, color and width. The constructor reads the current
 * attribute into cached fields through LoadFromStyle. Each property setter updates its field and
 * calls ApplyToStyle, which builds a new BorderInfo subclass from all four fields and stores it
 * back on the style. LoadFromStyle reverses this mapping by testing the stored object's type and
 * margins. The nested dotted and double border classes give two of the styles their own drawing
 * and layout.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.ComponentModel;
using C1.Win.BrateTra.Util.Styles;
using C1.Win.Localization;

namespace C1.Win.BrateTra
{
    /// <summary>Contains members that specify a border style.</summary>
    /// <seealso cref="SellaRex.Border"/>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class CellBorder
    {
        //----------------------------------------------------------------------
        #region ** fields

        internal Style OwnerStyle;
        /// <summary>
        /// These cached values are filled by LoadFromStyle and written back together by
        /// ApplyToStyle, so changing one property rebuilds the whole border.
        /// </summary>
        internal BorderStyleEnum StyleValue;
        internal BorderDirEnum DirectionValue;
        internal Color ColorValue;
        internal int WidthValue;
        #endregion

        //----------------------------------------------------------------------
        #region ** ctor
        /// <summary>Creates a new instance of a <see cref="CellBorder"/> type.</summary>
        /// <param name="owner">The <see cref="SellaRex"/> that will own this border.</param>
        internal CellBorder(Style owner)
        {
            OwnerStyle = owner;
            // OwnerStyle must be assigned first, because LoadFromStyle reads the attribute from
            // it.
            LoadFromStyle();
        }

        #endregion

        //----------------------------------------------------------------------
        #region ** object model

        /// <summary>Gets or sets the border style.</summary>
        [DefaultValue(BorderStyleEnum.Flat)]
        [C1Description(typeof(RuntimeStrings), "Bdr.Style", "Gets or sets the border style.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public BorderStyleEnum Style
        {
            get { return StyleValue; }
            set
            {
                // Returning on an unchanged value avoids building a new BorderInfo and replacing
                // the style attribute.
                if (StyleValue == value)
                    return;
                StyleValue = value;
                ApplyToStyle();
            }
        }
        /// <summary>Gets or sets the border direction.</summary>
        [DefaultValue(BorderDirEnum.Both)]
        [C1Description(typeof(RuntimeStrings), "Bdr.Direction", "Gets or sets the border direction.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public BorderDirEnum Direction
        {
            get { return DirectionValue; }
            set
            {
                if (DirectionValue == value)
                    return;
                DirectionValue = value;
                ApplyToStyle();
            }
        }
        /// <summary>Gets or sets the border color (except for 3D borders).</summary>
        [C1Description(typeof(RuntimeStrings), "Bdr.Color", "Gets or sets the border color (except for 3D borders).")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public Color Color
        {
            get { return ColorValue; }
            set
            {
                if (ColorValue == value)
                    return;
                ColorValue = value;
                ApplyToStyle();
            }
        }
        /// <summary>Gets or sets the border width (except for 3D borders).</summary>
        [DefaultValue(1)]
        [C1Description(typeof(RuntimeStrings), "Bdr.Width", "Gets or sets the border width (except for 3D borders).")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public int Width
        {
            get { return WidthValue; }
            set
            {
                if (WidthValue == value)
                    return;
                WidthValue = value;
                ApplyToStyle();
            }
        }
        #endregion

        //----------------------------------------------------------------------
        #region ** implementation

        internal void LoadFromStyle()
        {
            // Color and Width are reset to black and 1 first, so the styles that carry no color or
            // width (spacer and bevels) report these values.
            BorderInfo border = (BorderInfo)OwnerStyle.GetAttribute("Border");
            ColorValue = Color.Black;
            WidthValue = 1;

            // get border style
            if (border is MarginSpacer)
            {
                // The type tests are ordered so that any BorderInfo not matched by a specific
                // case, including a plain one, falls through to the final branch and is read as
                // Flat.
                StyleValue = BorderStyleEnum.None;
            }
            else if (border is RaisedBevel)
            {
                StyleValue = BorderStyleEnum.Raised;
            }
            else if (border is SunkenBevel)
            {
                StyleValue = BorderStyleEnum.Inset;
            }
            else if (border is SunkenBorder)
            {
                StyleValue = BorderStyleEnum.Groove;
            }
            else if (border is RaisedBorder)
            {
                StyleValue = BorderStyleEnum.Fillet;
            }
            else if (border is DottedBorderStyle)
            {
                StyleValue = BorderStyleEnum.Dotted;
                // A dotted border's brush is a HatchBrush, so its color comes from the LineColor
                // field; its width stays at 1.
                ColorValue = ((DottedBorderStyle)border).LineColor;
            }
            else if (border is DoubleBorderStyle)
            {
                StyleValue = BorderStyleEnum.Double;
                // For Double, border is replaced by the Outer part, so the color, width and the
                // direction test below all read that part.
                border = ((DoubleBorderStyle)border).Outer;
                var b = (SolidBrush)border.FillBrush;
                ColorValue = b != null ? b.Color : Color.Black;
                // Width is the larger of the right and bottom margins, so a border with only one
                // side shown still reports its width.
                WidthValue = Math.Max(border.Margins.Right, border.Margins.Bottom);
            }
            else
            {
                StyleValue = BorderStyleEnum.Flat;
                ColorValue = ((SolidBrush)border.FillBrush).Color;
                WidthValue = Math.Max(border.Margins.Right, border.Margins.Bottom);
            }

            // get border direction
            DirectionValue = BorderDirEnum.Both;
            // Direction is derived from the margins: a right margin alone gives Vertical, a bottom
            // margin alone gives Horizontal, and anything else, including both zero, stays Both.
            if (border.CloneMargins().Right > 0 && border.CloneMargins().Bottom == 0)
            { DirectionValue = BorderDirEnum.Vertical;
            }
            if (border.CloneMargins().Right == 0 && border.CloneMargins().Bottom > 0)
            {
                DirectionValue = BorderDirEnum.Horizontal;
            }
        }

        internal void ApplyToStyle()
        {
            // The V values feed the bottom margin and the H values feed the right margin. Vertical
            // therefore keeps only the right edge, and Horizontal keeps only the bottom edge. For
            // example, a dotted border set to Horizontal gets Margins(0, 0, 0, 1).
            int widthV = DirectionValue == BorderDirEnum.Vertical ? 0 : WidthValue;
            int widthH = DirectionValue == BorderDirEnum.Horizontal ? 0 : WidthValue;
            // The bevel and dotted styles take 0/1 show flags rather than widths, so for these
            // styles the Width property has no effect.
            int hideV = DirectionValue == BorderDirEnum.Vertical ? 0 : 1;
            int hideH = DirectionValue == BorderDirEnum.Horizontal ? 0 : 1;

            BorderInfo s = null;
            switch (StyleValue)
            {
                case BorderStyleEnum.None:
                    s = new MarginSpacer();
                    break;
                case BorderStyleEnum.Flat:
                    s = new BorderInfo(ColorValue, 0, widthH, 0, widthV);
                    break;
                case BorderStyleEnum.Raised:
                    s = new RaisedBevel(hideV, hideH);
                    break;
                case BorderStyleEnum.Inset:
                    s = new SunkenBevel(hideV, hideH);
                    break;
                case BorderStyleEnum.Groove:
                    s = new SunkenBorder(hideV, hideH);
                    break;
                case BorderStyleEnum.Fillet:
                    s = new RaisedBorder(hideV, hideH);
                    break;
                case BorderStyleEnum.Double:
                    s = new DoubleBorderStyle(ColorValue, widthV, widthH);
                    break;
                case BorderStyleEnum.Dotted:
                    s = new DottedBorderStyle(ColorValue, hideV, hideH);
                    break;
            }
            OwnerStyle.SetAttribute("Border", s);
        }

        /// <summary>Dotted border style.</summary>
        internal class DottedBorderStyle : BorderInfo
        {
            /// <summary>
            /// The color is kept here because LoadFromStyle cannot read it back from the hatch
            /// brush.
            /// </summary>
            internal Color LineColor;

            // dotted border
            public DottedBorderStyle(Color c, int widthV, int widthH)
            {
                LineColor = c;
                // A Percent50 hatch over a transparent background gives the dotted pattern.
                FillBrush = new HatchBrush(HatchStyle.Percent50, c, Color.Transparent);
                Margins = new Margins(0, widthH, 0, widthV);
            }

            /// <summary>
            /// Any nonzero margin draws a 1-pixel line on that side, whatever the margin's value.
            /// The color, swap and mode parameters are not used.
            /// </summary>
            public override void Draw(Graphics g, Rectangle rc, bool flag, bool swapColors, bool swapSides = false, DrawColorMode mode = DrawColorMode.Color)
            {
                if (Margins.Bottom > 0)
                {
                    g.FillRectangle(FillBrush, rc.X, rc.Bottom - 1, rc.Width, 1);
                }
                if (Margins.Right > 0)
                {
                    g.FillRectangle(FillBrush, rc.Right - 1, rc.Y, 1, rc.Height);
                }
            }
        }

        /// <summary>Double border style.</summary>
        internal class DoubleBorderStyle : CompositeBorder
        {
            public DoubleBorderStyle(Color c, int widthV, int widthH)
            {
                // Each of hv and hh is 1 when its side has a nonzero width, so the spacer adds a
                // gap only on sides that are shown.
                int hv = widthV > 0 ? 1 : 0;
                int hh = widthH > 0 ? 1 : 0;

                // (CompositeBorder draws its Inner first, at the cell's edge, and its Outer inside it)
                Inner = new MarginSpacer(0, hh, 0, hv);
                // The color and widths live only in Outer, which is why LoadFromStyle reads them
                // back from this part.
                Outer = new BorderInfo(c, widthH, widthH, widthV, widthV);
            }
        }
        #endregion
    }
}
