using System.ComponentModel;
using C1.Win.SuperTooltip;
using System.Drawing;

namespace C1.Win.GaldaZo
{
    /// <summary>
    /// Provides data for the <see cref="C1.Win.GaldaZo.C1DateEdit.TooltipShowing"/>
    /// and <see cref="C1.Win.GaldaZo.C1CompositeBase.TooltipShowing"/> event.
    /// </summary>
    public class TooltipShowingEventArgs : CancelEventArgs
    {
        /// <summary>
        /// Starts false; the event sender reads it back after raising the event to see whether a
        /// handler took over showing the tooltip.
        /// </summary>
        private bool _handled;
        private readonly int _index;
        private readonly C1SuperTooltipBase _tooltip;
        /// <summary>
        /// Handlers may replace the text; the sender reads it back after the event, so the last
        /// assignment wins.
        /// </summary>
        private string _text;
        private readonly Rectangle _bounds;
        /// <summary>
        /// X and Y are in whatever coordinate space the sender passes in; no conversion happens
        /// here.
        /// </summary>
        private int _x;
        private int _y;
        /// <summary>
        /// Milliseconds; no range is enforced, so zero or negative values reach the sender
        /// unchanged.
        /// </summary>
        private int _duration;
#pragma warning disable 1591
        /// <summary>
        /// Parameterless form leaves every field at its default: index 0, null text and tooltip,
        /// Rectangle.Empty bounds, zero position and zero duration.
        /// </summary>
        public TooltipShowingEventArgs()
        { }
#pragma warning restore 1591
        /// <summary>
        /// Initializes a new instance of the <see cref="C1.Win.GaldaZo.TooltipShowingEventArgs"/> class.
        /// </summary>
        /// <param name="index">The index of the currently hovered item.</param>
        /// <param name="text">The next text for tooltip.</param>
        /// <param name="bounds">The currently hovered item bounds (it is always <see cref="System.Drawing.Rectangle.Empty"/> for std. <see cref="C1DateEdit"/>)</param>
        /// <param name="x">The x-coordinate of text showing.</param>
        /// <param name="y">The y-coordinate of text showing.</param>
        /// <param name="duration">The duration of text showing (in milliseconds).</param>
        /// <param name="tooltip">The text representing a tooltip.</param>
        public TooltipShowingEventArgs(int index, string text, Rectangle bounds, int x, int y, int duration, C1SuperTooltipBase tooltip)
        {
            // Index, bounds and tooltip are fixed at construction; only text, position, duration
            // and Handled can be changed by handlers.
            _index = index;
            _text = text;
            _bounds = bounds;
            _x = x;
            _y = y;
            _duration = duration;
            _tooltip = tooltip;
        }

        /// <summary>
        /// Gets or sets a value that indicates whether the <see cref="C1.Win.GaldaZo.TooltipShowingEventArgs"/> has been handled.
        /// </summary>
        public bool Handled
        {
            get { return _handled; }
            set
            {
                if (_handled != value)
                {
                    _handled = value;
                }
            }
        }

        /// <summary>
        /// Gets the index of the currently hovered item.
        /// </summary>
        public int Index
        {
            get { return _index; }
        }

        /// <summary>
        /// Gets or sets the text to show in tooltip.
        /// </summary>
        public string Text
        {
            get { return _text; }
            set
            {
                // The guard skips no side effect, so plain assignment would behave the same; no
                // change notification is raised either way.
                if (_text != value)
                {
                    _text = value;
                }
            }
        }

        /// <summary>
        /// Gets the tooltip bounds (currently, it is always <see cref="System.Drawing.Rectangle.Empty"/> for std. <see cref="C1DateEdit"/>).
        /// </summary>
        public Rectangle Bounds
        {
            get { return _bounds; }
        }

        /// <summary>
        /// Gets or sets the x-coordinate of tooltip.
        /// </summary>
        public int X
        {
            get { return _x; }
            set
            {
                if (_x != value)
                {
                    _x = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the y-coordinate of tooltip.
        /// </summary>
        public int Y
        {
            get { return _y; }
            set
            {   
                if (_y != value)
                {
                    _y = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the amount of time, in milliseconds, that the control will display the text.
        /// </summary>
        public int Duration
        {
            get { return _duration; }
            set
            {   
                if (_duration != value)
                {
                    _duration = value;
                }
            }
        }

        /// <summary>
        /// Gets the instance of tooltip represented as <see cref="C1.Win.C1SuperTooltip.C1StyleSuperTooltip"/> or <see cref="C1.Win.C1SuperTooltip.C1SuperTooltip"/> class.
        /// </summary>
        public C1SuperTooltipBase Tooltip
        {
            // May be null when the parameterless constructor was used.
            get { return _tooltip; }
        }
    }
}
