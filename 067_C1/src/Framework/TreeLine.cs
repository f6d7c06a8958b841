using System.Drawing;
using System.Drawing.Drawing2D;

namespace C1.Framework
{
    /// <summary>
    /// Represents the line connecting rows in a <see cref="TreePanel"/>.
    /// </summary>
    public class TreeLine
    {
        /// <summary>
        /// Gets or sets a value indicating whether to show na <see cref="TreeLine"/>.
        /// </summary>
        /// <value>True, if the line should be visible; otherwise, false.</value>
        public bool Visible 
        { 
            // Hidden by default, so lines are drawn only once this is set.
            get; 
            set; 
        }

        /// <summary>
        /// Gets or sets the width of the <see cref="TreeLine"/>.
        /// </summary>
        /// <value>
        /// The width of the <see cref="TreeLine"/>.
        /// </value>
        public int Width 
        { 
            // Pen width in pixels; 1 by default.
            get; 
            set; 
        } = 1;

        /// <summary>
        /// Gets or sets the line style of the <see cref="TreeLine"/>.
        /// </summary>
        /// <value>
        /// One of the <see cref="DashStyle"/> values that represents the line style. The default value displays a dotted line.
        /// </value>
        public DashStyle Style
        {
            // DashStyle.Custom is drawn with a fixed 1-on-1-off pattern.
            get;
            set;
        } = DashStyle.Dot;

        /// <summary>
        /// Gets or sets the color of the <see cref="TreeLine"/>.
        /// </summary>
        /// <value>
        /// The color of the <see cref="TreeLine"/>. The default value is <see cref="Color.Black"/>.
        /// </value>
        public Color Color 
        { 
            get; 
            set; 
        } = Color.Black;
    }
}
