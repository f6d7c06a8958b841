using System;

using Windows.Foundation;

using Windows.UI.Xaml;
using Windows.UI.Xaml.Input;

namespace C1.UWP.Core
{
	/// <summary>
	/// Base for zoom event args; it keeps the originating helper so a listener can end the zoom
	/// from inside a handler.
	/// </summary>
	internal abstract class C1ZoomEventArgs : GaldaZoEventArgs
	{
		internal C1ZoomEventArgs(C1ZoomHelper zoomHelper, RoutedEventArgs originalArgs, C1PointerDeviceType pointerType)
			: base(zoomHelper._element, originalArgs, pointerType)
		{
			ZoomHelper = zoomHelper;
		}

		internal C1ZoomHelper ZoomHelper { get; private set; }
	}

	internal class C1ZoomStartedEventArgs : C1ZoomEventArgs
	{
		internal C1ZoomStartedEventArgs(C1ZoomHelper helper, RoutedEventArgs originalArgs, C1PointerDeviceType pointerType)
			: base(helper, originalArgs, pointerType)
		{
		}
	}

	internal class C1ZoomDeltaEventArgs : C1ZoomEventArgs
	{
		internal C1ZoomDeltaEventArgs(C1ZoomHelper helper, RoutedEventArgs originalArgs, C1PointerDeviceType pointerType, Point deltaScale, Point cumulativeScale, Point deltaTranslation, Point cumulativeTranslation)
			: base(helper, originalArgs, pointerType)
		{
			DeltaScale = deltaScale;
			CumulativeScale = cumulativeScale;
			DeltaTranslation = deltaTranslation;
			CumulativeTranslation = cumulativeTranslation;
		}

		/// <summary>
		/// Gets the relative scaling factors between this event and the last one.
		/// </summary>
		public Point DeltaScale { get; private set; }
		/// <summary>
		/// Gets the scaling factors accumulated since the zoom started.
		/// </summary>
		public Point CumulativeScale { get; private set; }
		/// <summary>
		/// Takes the greater of the horizontal or vertical relative scale change. Primarily used for uniform zooming.
		/// </summary>
		public double UniformDeltaScale => Math.Max(DeltaScale.X, DeltaScale.Y);
		/// <summary>
		/// Takes the greater of the horizontal or vertical scaling factor. Primarily used for uniform zooming.
		/// </summary>
		public double UniformCumulativeScale => Math.Max(CumulativeScale.X, CumulativeScale.Y);

		/// <summary>
		/// Gets the relative panning factors between this event and the last one.
		/// </summary>
		public Point DeltaTranslation { get; private set; }
		/// <summary>
		/// Gets the panning accumulated since the zoom started.
		/// </summary>
		public Point CumulativeTranslation { get; private set; }

		/// <summary>
		/// Ends the running zoom with no original event args. Calling it from a ZoomDelta handler
		/// raises ZoomCompleted during that handler.
		/// </summary>
		public void Complete()
		{
			ZoomHelper.Complete();
		}
	}

	internal class C1ZoomCompletedEventArgs : C1ZoomEventArgs
	{
		internal C1ZoomCompletedEventArgs(C1ZoomHelper helper, RoutedEventArgs originalArgs, C1PointerDeviceType pointerType, Point cumulativeScale, Point cumulativeTranslation)
			: base(helper, originalArgs, pointerType)
		{
			CumulativeScale = cumulativeScale;
			CumulativeTranslation = cumulativeTranslation;
		}

		/// <summary>
		/// Settable so a completion handler can adjust the final scale seen by later listeners on
		/// the same event instance.
		/// </summary>
		public Point CumulativeScale { get; set; }
		public double UniformCumulativeScale => Math.Max(CumulativeScale.X, CumulativeScale.Y);
		public Point CumulativeTranslation { get; private set; }
	}
}
