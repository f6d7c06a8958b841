using System;
using C1.Util.Localization;

namespace C1.Win.DorviRo
{
	/// <summary>
	/// Provides data for the transformation of the axes minimum and
	/// maximum values.
	/// </summary>
	public class TransformEventArgs : EventArgs
	{
		// axis x min-max-values
		double _xmin;
		double _xmax;

		// axis y min-max-values
		double _ymin;
		double _ymax;

		// axis y2 min-max-values
		double _ymin2;
		double _ymax2;

		// Indicator whether the operation should be canceled.
		bool _bCancel;

		/// <summary>
		/// The minimums come first and the maximums last, which differs from the X, Y, Y2 grouping
		/// of the fields, so callers must pass arguments in this order.
		/// </summary>
		internal TransformEventArgs(double min_x,
									double min_y,
									double min_y2,
									double max_x,
									double max_y,
									double max_y2)
		{
			_xmin = min_x;
			_ymin = min_y;
			_ymin2 = min_y2;
			_xmax = max_x;
			_ymax = max_y;
			_ymax2 = max_y2;
		}

		/// <summary>
		/// The new AxisX minimum.
		/// </summary>
		[C1Description("AxisX.Min", "Gets or sets the new AxisX minimum.")]
		public double MinX
		{
			get
			{
				return _xmin;
			}
			set
			{
				// Handlers may overwrite these limits, and the values held here when the handlers
				// finish are the ones the chart reads back.
				_xmin = value;
			}
		}

		/// <summary>
		/// The new AxisY minimum.
		/// </summary>
		[C1Description("AxisY.Min", "Gets or sets the new AxisY minimum.")]
		public double MinY
		{
			get
			{
				return _ymin;
			}
			set
			{
				_ymin = value;
			}
		}

		/// <summary>
		/// The new AxisY2 minimum.
		/// </summary>
		[C1Description("AxisY2.Min", "Gets or sets the new AxisY2 minimum.")]
		public double MinY2
		{
			get
			{
				return _ymin2;
			}
			set
			{
				_ymin2 = value;
			}
		}

		/// <summary>
		/// The new AxisX maximum.
		/// </summary>
		[C1Description("AxisX.Max", "Gets or sets the new AxisX maximum.")]
		public double MaxX
		{
			get
			{
				return _xmax;
			}
			set
			{
				_xmax = value;
			}
		}

		/// <summary>
		/// The new AxisY maximum.
		/// </summary>
		[C1Description("AxisY.Max", "Gets or sets the new AxisY maximum.")]
		public double MaxY
		{
			get
			{
				return _ymax;
			}
			set
			{
				_ymax = value;
			}
		}

		/// <summary>
		/// The new AxisY2 maximum.
		/// </summary>
		[C1Description("AxisY2.Max", "Gets or sets the new AxisY2 maximum.")]
		public double MaxY2
		{
			get
			{
				return _ymax2;
			}
			set
			{
				_ymax2 = value;
			}
		}

		/// <summary>
		/// Indicator whether the transformation operation should be canceled.
		/// </summary>
		[C1Description("TransformEventArgs.Cancel", "Gets or sets a value indicating whether the transformation should be canceled.")]
		public bool Cancel
		{
			get
			{
				return _bCancel;
			}
			// Cancel starts as false, so the transformation goes ahead unless a handler sets it to
			// true.
			set
			{
				_bCancel = value;
			}
		}

	}
}
