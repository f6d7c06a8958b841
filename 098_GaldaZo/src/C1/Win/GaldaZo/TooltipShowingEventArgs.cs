using System;
using System.ComponentModel;
using System.Drawing;

namespace C1.Win.GaldaZo
{
    /// <summary>
    /// Represents the event data for the <see cref="C1MaskedEditProvider.TooltipShowing">C1MaskedEditProvider.TooltipShowing</see> event.
    /// </summary>
    /// <remarks>
    /// Use this class to customize the content, appearance and behavior of the tip that hovers over masked edit control.
    /// </remarks>
    public class TooltipShowingEventArgs : CancelEventArgs {
        private bool _handled;
        /// <summary>
        /// Set only by the full constructor; stays 0 when the parameterless constructor is used, as
        /// do the other fields.
        /// </summary>
        private readonly int _index;
        /// <summary>
        /// May be null when the parameterless constructor is used, since nothing else assigns it.
        /// </summary>
        private readonly C1.Win.C1SuperTooltip.C1SuperTooltipBase _tooltip;
        private string _text;
        /// <summary>
        /// Read-only: handlers may move the tip through X and Y, but cannot change the item's
        /// bounds.
        /// </summary>
        private readonly Rectangle _bounds;
        /// <summary>
        /// A value of -1 leaves positioning to the control, so handlers that set a position should
        /// use client coordinates.
        /// </summary>
        private int _x;
        private int _y;
        private int _duration;

        /// <summary>
        /// Initializes a new instance of the <see cref="TooltipShowingEventArgs"/> class.
        /// </summary>
		public TooltipShowingEventArgs() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="TooltipShowingEventArgs"/> class.
        /// </summary>
        /// <param name="index">The index for which text and position information is being provided.</param>
        /// <param name="text">Description of the item associated with the <paramref name="index"/> parameter.</param>
        /// <param name="bounds">Rectangle representing the bounds of the item associated with the <paramref name="index"/>, relative to the control client area.</param>
        /// <param name="x">The x-coordinate in client coordinates to position the tip.</param>
        /// <param name="y">The y-coordinate in client coordinates to position the tip.</param>
        /// <param name="duration">The amount of time, in milliseconds, that the ToolTip is displayed.</param>
        /// <param name="tooltip">The default <see cref="C1.Win.C1SuperTooltip.C1SuperTooltipBase"/> used to show this tip.</param>
		public TooltipShowingEventArgs(int index, string text, Rectangle bounds, int x, int y, int duration, C1.Win.C1SuperTooltip.C1SuperTooltipBase tooltip) {
			// Every argument is stored as given, with no range or null checks; a negative duration
			// or null text passes through unchanged.
			this._index = index;
			this._text = text;
			this._bounds = bounds;
			this._x = x;
			this._y = y;
			this._duration = duration;
			this._tooltip = tooltip;
		}

        /// <summary>
        /// Gets or sets a value indicating whether the event has been handled.
        /// </summary>
        public bool Handled {
            // Separate from the inherited Cancel flag; both can be read by whoever raised the
            // event.
            get {
                return this._handled;
            }
            set {
                // The comparison only skips a redundant store; no change notification is raised
                // either way.
                if (this._handled != value) {
                    this._handled = value;
                }
            }
        }

        /// <summary>
        /// Gets a value representing the zero-based index of item that requires the ToolTip information.
        /// </summary>
        public int Index {
            get {
                return this._index;
            }
        }

        /// <summary>
        /// Gets or sets a value representing the text that is displayed by the ToolTip for the item at the coordinates.
        /// </summary>
        public string Text {
            get {
                return this._text;
            }
            set {
                // Null is accepted and stored as is.
                if (this._text != value) {
                    this._text = value;
                }
            }
        }

        /// <summary>
        /// Gets a <see cref="System.Drawing.Rectangle"/> representing the bounds of the item that requires the ToolTip text, relative to the control client area.
        /// </summary>
        public Rectangle Bounds {
            get {
                return this._bounds;
            }
        }

        /// <summary>
        /// Gets or sets a value representing the x-coordinate of the ToolTip, in client coordinates.
        /// </summary>
        /// <value>The x-coordinate of the ToolTip or -1 if the ToolTip is to be positioned by the control.</value>
        public int X {
            get {
                return this._x;
            }
            set {
                if (this._x != value) {
                    this._x = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value representing the y-coordinate of the ToolTip, in client coordinates.
        /// </summary>
        /// <value>The y-coordinate of the ToolTip or -1 if the ToolTip is to be positioned by the control.</value>
        public int Y {
            get {
                return this._y;
            }
            set {
                if (this._y != value) {
                    this._y = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value representing the amount of time, in milliseconds, that the ToolTip is displayed.
        /// </summary>
        public int Duration {
            get {
                return this._duration;
            }
            set {
                if (this._duration != value) {
                    this._duration = value;
                }
            }
        }

        /// <summary>
        /// Gets a value representing the <see cref="C1.Win.C1SuperTooltip.C1SuperTooltipBase"/> used by this tip.
        /// </summary>
        public C1.Win.C1SuperTooltip.C1SuperTooltipBase Tooltip {
            get {
                return this._tooltip;
            }
        }
    }
}
