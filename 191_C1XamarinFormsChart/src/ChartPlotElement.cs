using Xamarin.Forms;

namespace C1.Xamarin.Forms.Chart
{
    /// <summary>
    /// Represents the visual settings of a plot element.
    /// </summary>
    public class ChartPlotElement
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ChartPlotElement"/> class.
        /// </summary>
        public ChartPlotElement()
        {
            // NaN marks these doubles as not set, since 0 is a meaningful border width or opacity.
            BorderWidth = double.NaN;
            SymbolBorderWidth = double.NaN;
            Opacity = double.NaN;
        }

        /// <summary>
        /// Gets or sets the view used as content.
        /// </summary>
        public View Content { get; set; }

        /// <summary>
        /// Gets or sets the border color.
        /// </summary>
        public Color BorderColor { get; set; }

        /// <summary>
        /// Gets or sets the border width.
        /// </summary>
        public double BorderWidth { get; set; }

        /// <summary>
        /// Gets or sets the fill color.
        /// </summary>
        public Color Color { get; set; }

        /// <summary>
        /// Gets or sets the opacity.
        /// </summary>
        public double Opacity { get; set; }

        /// <summary>
        /// Gets or sets the border color of the symbol.
        /// </summary>
        public Color SymbolBorderColor { get; set; }

        /// <summary>
        /// Gets or sets the border width of the symbol.
        /// </summary>
        public double SymbolBorderWidth { get; set; }
    }
}
