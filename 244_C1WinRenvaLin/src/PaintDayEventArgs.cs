using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.RenvaLin
{
    /// <summary>
    /// Provides data for the <see cref="RenvaLin.PaintDay"/> event.
    /// </summary>
    public class PaintDayEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the <see cref="BaseTask"/> that is being rendered.
        /// </summary>
        /// <remarks>
        /// Use this property if you need to change the appearance of a day in the task's working time.
        /// </remarks>
        public BaseTask Task { get; internal set; }

        /// <summary>
        /// Gets or set the color to use to paint the background within the bounds specified by <see cref="Rectangle"/>.
        /// </summary>
        [Obsolete("Use Graphics.FillRectangle in the event handler instead.")]
        public Color BackColor { internal get; set; }

        /// <summary>
        /// Gets the date being rendered.
        /// </summary>
        [Obsolete("Use DateTime.Date instead.")]
        public DateTime Date { get; internal set; }

        /// <summary>
        /// Gets the starting time of the period being rendered.
        /// </summary>
        public DateTime DateTime { get; internal set; }

        /// <summary>
        /// Gets the ending time of the period being rendered.
        /// </summary>
        public DateTime EndDateTime { get; internal set; }

        /// <summary>
        /// Gets the <see cref="Graphics"/> to use for rendering.
        /// </summary>
        public Graphics Graphics { get; internal set; }

        /// <summary>
        /// Gets the bounds of the cell being rendered.
        /// </summary>
        public Rectangle Rectangle { get; internal set; }

        /// <summary>
        /// Gets or sets the color of the text in the cell.
        /// </summary>
        public Color ForeColor { get; set; }

        /// <summary>
        /// Gets the tier currently being rendered.
        /// </summary>
        public ScaleTier Tier { get; internal set; }
      }
}
