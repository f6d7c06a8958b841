using C1.JsonNet;
using System;
using System.ComponentModel;
using C1.Web.Mvc.Serialization;

namespace C1.Web.Mvc
{
	/// <summary>
	/// Extends the <see cref="FlexChartCore{T}" /> and provides properties and method for chart zoom.
	/// </summary>
	/// <typeparam name="T">The type of the items.</typeparam>
	public class ChartGestures<T> : Extender
	{
		#region fields
		/// <summary>
		/// Position fields start at 0 and scale fields at 1, the two ends of the 0 - 1 range every
		/// setter enforces.
		/// </summary>
		private float _posX;
		private float _posY;
		private float _scaleX = 1f;
		private float _scaleY = 1f;
		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="ChartGestures{T}"/> class.
		/// </summary>
		public ChartGestures(FlexChartCore<T> target) : base(target)
		{
			this.Initialize();
		}

		private void Initialize()
		{
			// These values match the DefaultValue attributes, so an untouched extender reports
			// every option as default.
			Enable = true;
			this.InteractiveAxes = C1.Web.Mvc.InteractiveAxes.X;
			this.MouseAction = C1.Web.Mvc.MouseAction.Zoom;
			ScaleX = 1f;
			ScaleY = 1f;
		}

		#region properties

		/// <summary>
		/// Gets or sets whether the gestures are enabled.
		/// </summary>
		[C1Ignore]
		[DefaultValue(true)]
		public bool Enable { get; set; }

		/// <summary>
		/// Gets or sets the axes that respond to the gestures.
		/// </summary>
		[C1Ignore]
		[DefaultValue(C1.Web.Mvc.InteractiveAxes.X)]
		public InteractiveAxes InteractiveAxes { get; set; }

		/// <summary>
		/// Gets or sets the action performed by the mouse.
		/// </summary>
		[C1Ignore]
		[DefaultValue(C1.Web.Mvc.MouseAction.Zoom)]
		public MouseAction MouseAction { get; set; }

		/// <summary>
		/// Gets or sets the horizontal position, in the range 0 - 1.
		/// </summary>
		[C1Ignore]
		public float PosX
		{
			get { return _GetPosX(); }
			set { _SetPosX(value); }
		}

		/// <summary>
		/// Gets or sets the vertical position, in the range 0 - 1.
		/// </summary>
		[C1Ignore]
		public float PosY
		{
			get { return _GetPosY(); }
			set { _SetPosY(value); }
		}

		/// <summary>
		/// Gets or sets the horizontal scale, in the range 0 - 1.
		/// </summary>
		[C1Ignore]
		[DefaultValue(1)]
		public float ScaleX
		{
			get { return _GetScaleX(); }
			set { _SetScaleX(value); }
		}

		/// <summary>
		/// Gets or sets the vertical scale, in the range 0 - 1.
		/// </summary>
		[C1Ignore]
		[DefaultValue(1)]
		public float ScaleY
		{
			get { return _GetScaleY(); }
			set { _SetScaleY(value); }
		}

		private float _GetPosX()
		{
			return _posX;
		}

		/// <summary>
		/// Any input is clamped into 0 - 1, e.g. 1.5 becomes 1 and -0.2 becomes 0. The equality
		/// check only skips the assignment when nothing changed.
		/// </summary>
		private void _SetPosX(float value)
		{
			if (value != _posX)
			{
				_posX = GetValidValue(value);
			}
		}

		private float _GetPosY()
		{
			return _posY;
		}

		private void _SetPosY(float value)
		{
			if (value != _posY)
			{
				_posY = GetValidValue(value);
			}
		}


		private float _GetScaleX()
		{
			return _scaleX;
		}

		private void _SetScaleX(float value)
		{
			if (value != _scaleX)
			{
				_scaleX = GetValidValue(value);
			}
		}

		private float _GetScaleY()
		{
			return _scaleY;
		}

		private void _SetScaleY(float value)
		{
			if (value != _scaleY)
			{
				_scaleY = GetValidValue(value);
			}
		}


		#endregion

		/// <summary>
		/// NaN passes through Math.Min and Math.Max unchanged, so it is the one value this does not
		/// force into 0 - 1.
		/// </summary>
		private float GetValidValue(float value)
		{
			return Math.Max(0f, Math.Min(1f, value));
		}
	}
}
