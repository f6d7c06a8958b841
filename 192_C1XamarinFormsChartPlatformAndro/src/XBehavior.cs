/*
 * Translates chart interaction behaviors between the Xamarin.Forms chart and the native Android
 * chart in both directions, and keeps a native zoom behavior's mode in step with its Forms
 * counterpart. Only zoom and translate behaviors are recognised, and any other type converts to
 * null. ToNative and FromNative build a fresh object on each call, while BehaviorPropertyChanged
 * updates an existing native behavior in place after a Forms property changes.
 */
namespace C1.Xamarin.Forms.Chart.Platform.Android
{
	using NBehavior = global::C1.Android.Chart.Interaction.IBehavior;
	using FormsBehavior = Xamarin.Forms.Chart.Interaction.IBehavior;

	using NZoomBehavior = global::C1.Android.Chart.Interaction.ZoomBehavior;
	using XZoomBehavior = Xamarin.Forms.Chart.Interaction.ZoomBehavior;

	using NScrollBehavior = global::C1.Android.Chart.Interaction.TranslateBehavior;
	using XScrollBehavior = Xamarin.Forms.Chart.Interaction.TranslateBehavior;
	using NChart = global::C1.Android.Chart.ChartBase;
	using XChart = FlexChart;

	static class XBehavior
	{
		/// <summary>
		/// Returns a new native behavior for a Forms one, or null for null input or an unrecognised
		/// behavior type.
		/// </summary>
		public static NBehavior ToNative(this FormsBehavior XBehavior, NChart NChart)
		{
			if (XBehavior == null)
			{
				return null;
			}
			if (XBehavior is XZoomBehavior)
			{
				NZoomBehavior behavior = new NZoomBehavior();
				// The mode is copied by testing each of the four GestureMode members in turn, so a
				// Forms XY mode sets native XY. A mode outside these four leaves the native
				// default in place.
				if  (((XZoomBehavior)XBehavior).ZoomMode == Xamarin.Forms.Chart.Interaction.GestureMode.X) 
				{
					behavior.ZoomMode = global::C1.Android.Chart.Interaction.GestureMode.X;
				} 
				if  (((XZoomBehavior)XBehavior).ZoomMode == Xamarin.Forms.Chart.Interaction.GestureMode.Y) 
				{
					behavior.ZoomMode = global::C1.Android.Chart.Interaction.GestureMode.Y;
				} 
				if  (((XZoomBehavior)XBehavior).ZoomMode == Xamarin.Forms.Chart.Interaction.GestureMode.XY) 
				{
					behavior.ZoomMode = global::C1.Android.Chart.Interaction.GestureMode.XY;
				} 
				if  (((XZoomBehavior)XBehavior).ZoomMode == Xamarin.Forms.Chart.Interaction.GestureMode.None)
				{
					behavior.ZoomMode = global::C1.Android.Chart.Interaction.GestureMode.None;
				}
				return behavior;
			}
			if (XBehavior is XScrollBehavior)
			{
				// Translate behaviors carry no settings to copy, so a bare native instance is
				// enough.
				return new NScrollBehavior();
			}
			return null;
		}

		/// <summary>
		/// Mirror of ToNative that builds a new Forms behavior from a native one, with the same
		/// four-way mode mapping run in reverse.
		/// </summary>
		public static FormsBehavior FromNative(this NBehavior NBehavior, XChart XChart)
		{
			if (NBehavior == null)
			{
				return null;
			}
			FormsBehavior xBehavior = null;
			if (NBehavior is NZoomBehavior)
			{
				xBehavior = new XZoomBehavior();
				if  (((NZoomBehavior)NBehavior).ZoomMode == global::C1.Android.Chart.Interaction.GestureMode.X) 
				{
					((XZoomBehavior)xBehavior).ZoomMode = Xamarin.Forms.Chart.Interaction.GestureMode.X;
				} 
				if  (((NZoomBehavior)NBehavior).ZoomMode == global::C1.Android.Chart.Interaction.GestureMode.Y) 
				{
					((XZoomBehavior)xBehavior).ZoomMode = Xamarin.Forms.Chart.Interaction.GestureMode.Y;
				} 
				if  (((NZoomBehavior)NBehavior).ZoomMode == global::C1.Android.Chart.Interaction.GestureMode.XY) 
				{
					((XZoomBehavior)xBehavior).ZoomMode = Xamarin.Forms.Chart.Interaction.GestureMode.XY;
				} 
				if  (((NZoomBehavior)NBehavior).ZoomMode == global::C1.Android.Chart.Interaction.GestureMode.None)
				{
					((XZoomBehavior)xBehavior).ZoomMode = Xamarin.Forms.Chart.Interaction.GestureMode.None;
				}
			}
			if (NBehavior is NScrollBehavior)
			{
				xBehavior = new XScrollBehavior();
			}
			return xBehavior;
		}

		/// <summary>
		/// A null propertyName synchronises every mapped property, and any name other than ZoomMode
		/// does nothing. When the native behavior is a zoom behavior, XBehavior must be a non-null
		/// Forms zoom behavior, because it is cast without a check.
		/// </summary>
		public static void BehaviorPropertyChanged(this NBehavior NBehavior, FormsBehavior XBehavior, string propertyName, NChart NChart)
		{
			if (propertyName == null || propertyName == nameof(XZoomBehavior.ZoomMode))
			{
				if (NBehavior is NZoomBehavior)
				{
					if  (((XZoomBehavior)XBehavior).ZoomMode == Xamarin.Forms.Chart.Interaction.GestureMode.X) 
					{
						((NZoomBehavior)NBehavior).ZoomMode = global::C1.Android.Chart.Interaction.GestureMode.X;
					} 
					if  (((XZoomBehavior)XBehavior).ZoomMode == Xamarin.Forms.Chart.Interaction.GestureMode.Y) 
					{
						((NZoomBehavior)NBehavior).ZoomMode = global::C1.Android.Chart.Interaction.GestureMode.Y;
					} 
					if  (((XZoomBehavior)XBehavior).ZoomMode == Xamarin.Forms.Chart.Interaction.GestureMode.XY) 
					{
						((NZoomBehavior)NBehavior).ZoomMode = global::C1.Android.Chart.Interaction.GestureMode.XY;
					} 
					if  (((XZoomBehavior)XBehavior).ZoomMode == Xamarin.Forms.Chart.Interaction.GestureMode.None)
					{
						((NZoomBehavior)NBehavior).ZoomMode = global::C1.Android.Chart.Interaction.GestureMode.None;
					}
				}
			}
		}
	}
}
