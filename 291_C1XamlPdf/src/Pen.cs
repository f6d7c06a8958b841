using Windows.UI;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.Pdf
{
    /// <summary>
    /// Defines an object used to draw lines and curves
    /// </summary>
    /// <remarks>
    /// Pen allows the developer to set various properties such as Color, 
    /// Width, Style, Dash pattern, etc., similiar to .NET GDI+. This differs 
    /// from GDI+ in that most pen properties are simple gets and sets which 
    /// are renderer agnostic, unlike setting a dash pattern within Pen which 
    /// would be specific to rendering in Gdi+. Color should be expressed as 
    /// ARGB.
    /// </remarks>
    public class Pen
    {

        /// <summary>
        /// Initializes a new instance of the Pen class with the specified color.
        /// </summary>
        /// <param name="color">The Color structure that indicates the color of the new Pen.</param>
        public Pen(Color color)
        {
            // A width of 0 is stored as given; how a zero width is drawn is left to the renderer.
            this.Color = color;
            this.Width = 0;
        }

        /// <summary>
        /// Initializes a new instance of the Pen class with the specified color and width.
        /// </summary>
        /// <param name="color">A Color that indicates the color of the new Pen.</param>
        /// <param name="width">The width of the new Pen.</param>
        public Pen(Color color, double width)
        {
            this.Color = color;
            this.Width = width;
        }

        /// <summary>
        /// Gets or sets the Color structure for this Pen.
        /// </summary>
        public Color Color { get; set; }

        /// <summary>
        /// Gets or sets the width of this Pen in points.
        /// </summary>
        public double Width { get; set; }

        /// <summary>
        /// Gets or sets the LineCap for the beginning of lines drawn with this Pen.
        /// </summary>
        public PenLineCap  StartCap { get; set; }

        /// <summary>
        /// Gets or sets the LineJoin for lines drawn with this Pen.
        /// </summary>
        public PenLineJoin LineJoin { get; set; }

        private DashStyle _dashStyle;
        /// <summary>
        /// Gets or sets the dash style for this Pen.
        /// </summary>
        public DashStyle DashStyle
        {
            get { return _dashStyle; }
            // Any style other than Custom discards the dash pattern, so a pattern never outlives a
            // switch to a predefined style.
            set
            {
                _dashStyle = value;
                if (_dashStyle != DashStyle.Custom)
                    _dashPattern = null;
            }
        }

        private double[] _dashPattern;
        /// <summary>
        /// Gets or sets the DashPattern for this Pen.
        /// </summary>
        public double[] DashPattern
        {
            get { return _dashPattern; }
            // Assigning a non-null pattern forces the style to Custom, while assigning null leaves
            // the current style in place.
            set
            {
                _dashPattern = value;
                if (_dashPattern != null)
                    _dashStyle = DashStyle.Custom;
            }
        }

        /// <summary>
        /// Gets or sets an offset to the DashPattern for this Pen.
        /// </summary>
        public double DashOffset { get; set; }
        /// <summary>
        /// Defines an implicit conversion of a <see cref="Color"/> to a <see cref="Pen"/>
        /// </summary>
        /// <param name="color">The color to implicitly convert.</param>
        /// <returns>
        /// A new <b>Pen</b> which is the result of conversion.
        /// </returns>
        public static implicit operator Pen(Color color)
        {
            return new Pen(color);
        }
    }
}
