using System.Drawing;

namespace C1.Web.Api.BarCode
{
    /// <summary>
    /// Interleaved 2 of 5 specific options
    /// </summary>
    public class Code25intlvOptions
    {
        private const bool c_DefBearBar = false;
        private static readonly Color c_DefLineStroke = Color.Black;
        private const int c_DefLineStrokeThickness = 1;

        /// <summary>
        /// Interleaved 2 of 5 specific options constructor
        /// </summary>
        public Code25intlvOptions()
        {
            // Defaults: no bearer bar, black, 1 pixel thick.
            LineStrokeThickness = c_DefLineStrokeThickness;
            BearBar = c_DefBearBar;
            LineStroke = c_DefLineStroke;
        }

        /// <summary>
        /// Gets or sets a value indicating whether draw a bearer bar.
        /// </summary>
        public bool BearBar
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the thickness of the bearer bar in pixels.
        /// </summary>
        public int LineStrokeThickness
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the color of the bearer bar.
        /// </summary>
        public System.Drawing.Color LineStroke
        {
            get;
            set;
        }
    }
}
