/*
 * Holds stroke settings: color, width, caps, join and dash. A color converts implicitly to a Pen,
 * and one Pen instance is cached per color.
 */
using System.Collections.Generic;
using Windows.UI.Xaml.Media;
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

namespace C1.Xaml.Word
{
    /// <summary>
    /// Pen for conversion from wysiwyg-text to RTF
    /// </summary>
    public class Pen
    {
        public Pen(XamlColor color)
        {
            this.Color = color;
            // A width of zero is stored when no width is given.
            this.Width = 0;
        }

        public Pen(XamlColor color, double width)
        {
            this.Color = color;
            this.Width = width;
        }

        public XamlColor Color
        {
            get;
            set;
        }

        public double Width
        {
            get;
            set;
        }

        public PenLineCap StartCap
        {
            get;
            set;
        }

        public PenLineJoin LineJoin
        {
            get;
            set;
        }

        public DashStyle DashStyle
        {
            get;
            set;
        }

        public double[] DashPattern
        {
            get;
            set;
        }

        public double DashOffset
        {
            get;
            set;
        }

        /// <summary>
        /// The same Pen object is returned for every conversion of a given color. Changing a
        /// property on that pen therefore changes it for all later conversions of the same color.
        /// </summary>
        public static implicit operator Pen(XamlColor color)
        {
            Pen p;
            if (!_pens.TryGetValue(color, out p))
            {
                p = new Pen(color);
                _pens[color] = p;
            }
            return p;
        }

        /// <summary>
        /// This is a static cache that is only ever added to, so it grows by one entry for each
        /// distinct color converted.
        /// </summary>
        static Dictionary<XamlColor, Pen> _pens = new Dictionary<XamlColor, Pen>();
    }
}
