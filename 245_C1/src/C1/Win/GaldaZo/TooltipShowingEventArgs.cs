using System;
using System.Drawing;
using C1.Win.GaldaZo;
using C1.Win.SuperTooltip;
using C1.Win.Localization;

namespace C1.Win.GaldaZo
{
	/// <summary>
	/// <see cref="C1NumericEdit.TooltipShowing"/> event handler parameters.
	/// </summary>
	public class TooltipShowingEventArgs : System.ComponentModel.CancelEventArgs
	{
		/// <summary>
		/// Not set by either constructor, so it starts false; only a handler can set it.
		/// </summary>
		private bool _handled;
		/// <summary>
		/// Index, bounds and tooltip are fixed at construction. Handlers can change only the text,
		/// position and duration.
		/// </summary>
		private readonly int _index;
		private readonly C1.Win.SuperTooltip.C1SuperTooltipBase _tooltip;
		private string _text;
		private readonly System.Drawing.Rectangle _bounds;
		private int _x;
		private int _y;
		private int _duration;

		/// <summary>
		/// Creates a new instance of the TooltipShowingEventArgs class.
		/// </summary>
		public TooltipShowingEventArgs()
			: base()
		{
		}

		/// <summary>
		/// Creates a new instance of the TooltipShowingEventArgs class.
		/// </summary>
		/// <param name="index">The object for which the tooltip is shown.</param>
		/// <param name="text">The tooltip text.</param>
		/// <param name="bounds">The coordinates of the rectangle of the control for which the tooltip is shown.</param>
		/// <param name="x">The X coordinate of the left upper corner of the tooltip.</param>
		/// <param name="y">The Y coordinate of the left upper corner of the tooltip.</param>
		/// <param name="duration">The tooltip display duration.</param>
		/// <param name="tooltip">The tooltip object.</param>
		public TooltipShowingEventArgs(int index, string text, System.Drawing.Rectangle bounds, int x, int y, int duration, C1SuperTooltipBase tooltip)
		{
			// The parameterless constructor skips all of these, leaving Text and Tooltip null and
			// the numbers zero. Handlers that may get such an instance should check for null.
			_index = index;
			_text = text;
			_bounds = bounds;
			_x = x;
			_y = y;
			_duration = duration;
			_tooltip = tooltip;
		}

		/// <summary>
		/// Indicates whether the tooltip can be shown.
		/// </summary>
		public bool Handled
		{
			get
			{
				return _handled;
			}
			set
			{
				if (_handled != value)
				{
					_handled = value;
				}
			}
		}

		/// <summary>
		/// Gets the tooltip index.
		/// </summary>
		public int Index
		{
			get
			{
				return _index;
			}
		}

		/// <summary>
		/// Gets or sets the tooltip text.
		/// </summary>
		public string Text
		{
			get
			{
				return _text;
			}
			set
			{
				// The equality check only skips a redundant store. Assigning null is accepted, and
				// nothing here raises a change notification.
				if (_text != value)
				{
					_text = value;
				}
			}
		}

		/// <summary>
		/// Gets the control bounds rectangle.
		/// </summary>
		public System.Drawing.Rectangle Bounds
		{
			get
			{
				return _bounds;
			}
		}

		/// <summary>
		/// Gets or sets the X coordinate of the left upper tooltip corner.
		/// </summary>
		/// <remarks>The X value is specified in absolute screen coordinates.</remarks>
		public int X
		{
			get
			{
				return _x;
			}
			// Handlers move the tooltip by writing screen coordinates here. Compare against Bounds
			// only after converting it to the same coordinate space.
			set
			{
				if (_x != value)
				{
					_x = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the Y coordinate of the left upper tooltip corner.
		/// </summary>
		/// <remarks>The Y value is specified in absolute screen coordinates.</remarks>
		public int Y
		{
			get
			{
				return _y;
			}
			set
			{
				if (_y != value)
				{
					_y = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the tooltip display duration.
		/// </summary>
		public int Duration
		{
			get
			{
				return _duration;
			}
			// Any int is stored unchecked, including zero or negative values. The value is used as
			// given.
			set
			{
				if (_duration != value)
				{
					_duration = value;
				}
			}
		}

		/// <summary>
		/// Gets the tooltip object.
		/// </summary>
		public C1.Win.SuperTooltip.C1SuperTooltipBase Tooltip
		{
			get
			{
				return _tooltip;
			}
		}
	}
}
