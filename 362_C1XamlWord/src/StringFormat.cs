/*
 * Holds text layout settings: alignment, flags, line spacing and angle. They come either from
 * defaults or from a TextBlock. GetLineSpacing and GetAngle turn these settings into a concrete
 * spacing and rotation.
 */
using XamlControls = Windows.UI.Xaml.Controls;
using XamlDocuments = Windows.UI.Xaml.Documents;
using XamlMedia = Windows.UI.Xaml.Media;
using XamlShapes = Windows.UI.Xaml.Shapes;
using XamlThicknessF = Windows.UI.Xaml.Thickness;
using XamlSizeF = Windows.Foundation.Size;
using XamlPointF = Windows.Foundation.Point;
using XamlGeneral = Windows.UI.Xaml;
using XamlColors = Windows.UI.Colors;
using XamlColor = Windows.UI.Color;
using XamlHorizontalAlignment = Windows.UI.Xaml.HorizontalAlignment;
using XamlVerticalAlignment = Windows.UI.Xaml.VerticalAlignment;
using C1.Util;

namespace C1.Xaml.Word
{
    /// <summary>
    /// StringFormat for conversion from wysiwyg -text to RTF
    /// </summary>
    public class StringFormat
    {
        public StringFormat()
        {
            this.FormatFlags = StringFormatFlags.NoClip;
        }

        /// <summary>
        /// This constructor leaves FormatFlags at none, unlike the parameterless one, which sets
        /// NoClip.
        /// </summary>
        public StringFormat(XamlControls::TextBlock tb)
        {
            this.Alignment = tb.HorizontalAlignment;
            this.LineAlignment = tb.VerticalAlignment;
            this.LineSpacing = tb.LineHeight;
        }

        public static StringFormat GenericDefault
        {
            get
            {
                return _default;
            }
        }

        public XamlHorizontalAlignment Alignment
        {
            get;
            set;
        }

        public XamlVerticalAlignment LineAlignment
        {
            get;
            set;
        }

        public StringFormatFlags FormatFlags
        {
            get;
            set;
        }

        public double LineSpacing
        {
            get;
            set;
        }

        public double Angle
        {
            get;
            set;
        }

        /// <summary>
        /// A LineSpacing of zero means 1.1 times the height, so a height of 10 gives 11. A negative
        /// value is a multiplier, so -1.5 with a height of 10 gives 15. A positive value is an
        /// exact spacing.
        /// </summary>
        internal double GetLineSpacing(double height)
        {
            if (this.LineSpacing == 0)
                return height * 1.1; // default
            if (this.LineSpacing < 0)
                return -height * this.LineSpacing; // multiple
            return this.LineSpacing; // exact
        }

        /// <summary>
        /// An explicit nonzero Angle wins. Otherwise the direction flags choose the angle:
        /// horizontal left-to-right gives 0, right-to-left gives 180, vertical gives 90, and
        /// vertical right-to-left gives -90.
        /// </summary>
        internal double GetAngle()
        {
            if (this.Angle != 0)
                return this.Angle;
            bool vertical = (FormatFlags & StringFormatFlags.DirectionVertical) != 0;
            bool rightToLeft = (this.FormatFlags & StringFormatFlags.DirectionRightToLeft) != 0;
            if (!vertical && !rightToLeft)
                return 0.0;
            if (!vertical && rightToLeft)
                return 180.0;
            if (vertical && !rightToLeft)
                return 90.0;
            return -90.0;
        }

        /// <summary>
        /// GenericDefault returns this one shared instance, so any change made to it is seen by
        /// every caller.
        /// </summary>
        static StringFormat _default = new StringFormat();
    }
}
