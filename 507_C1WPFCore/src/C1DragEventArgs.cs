// The drag events' data, joined from the UWP core's copy (039_C1UWPCore/src/C1DragEventArgs.cs): no WPF part holds it.
using System.Windows;

namespace C1.WPF.Core
{
	/// <summary>
	/// Base class that holds all data for drag events.
	/// </summary>
	public abstract class C1DragEventArgs : GaldaZoEventArgs
	{
		internal C1DragEventArgs(C1DragHelper dragHelper, RoutedEventArgs originalArgs, C1PointerDeviceType pointerType)
			: base(dragHelper._element, originalArgs, pointerType)
		{
			DragHelper = dragHelper;
		}

		internal C1DragHelper DragHelper { get; private set; }
	}

	/// <summary>
	/// Holds all data for the <see cref="C1DragHelper.DragStarted"/> event.
	/// </summary>
	public class C1DragPreviewEventArgs : C1DragEventArgs
	{
		internal C1DragPreviewEventArgs(C1DragHelper helper, RoutedEventArgs originalArgs, C1PointerDeviceType pointerType, C1DragHelperMode mode, bool captureElementOnPointerPressed, double initialThreshold)
			: base(helper, originalArgs, pointerType)
		{
			Mode = mode;
			CaptureElementOnPointerPressed = captureElementOnPointerPressed;
			InitialThreshold = initialThreshold;
		}

		/// <summary>
		/// Gets or sets the translation mode of the <see cref="C1DragHelper"/>.
		/// </summary>
		public C1DragHelperMode Mode { get; set; }

		/// <summary>
		/// Gets or sets whether to capture the element.
		/// </summary>
		public bool CaptureElementOnPointerPressed { get; set; }

		/// <summary>
		/// Gets or sets the initialThreshold
		/// </summary>
		public double InitialThreshold { get; set; }

		/// <summary>
		/// Gets or sets whether the drag starts only after the pointer is held (the grid sets it; this drag helper
		/// starts every drag when the pointer passes the threshold).
		/// </summary>
		public bool StartByHolding { get; set; }

		/// <summary>
		/// Gets or sets whether to cancel the drag.
		/// </summary>
		public bool Cancel { get; set; }
	}

	/// <summary>
	/// Holds all data for the <see cref="C1DragHelper.DragStarted"/> event.
	/// </summary>
	public class C1DragStartedEventArgs : C1DragEventArgs
	{
		internal C1DragStartedEventArgs(C1DragHelper helper, RoutedEventArgs originalArgs, C1PointerDeviceType pointerType, Point origin, C1DragDirection direction)
			: base(helper, originalArgs, pointerType)
		{
			Origin = origin;
			Direction = direction;
		}

		/// <summary>
		/// Gets the origin of the drag.
		/// </summary>
		public Point Origin { get; private set; }
		internal C1DragDirection Direction { get; private set; }
	}

	/// <summary>
	/// Holds all data for the <see cref="C1DragHelper.DragDelta"/> event.
	/// </summary>
	public class C1DragDeltaEventArgs : C1DragEventArgs
	{
		internal C1DragDeltaEventArgs(C1DragHelper helper, RoutedEventArgs originalArgs, C1PointerDeviceType pointerType, Point deltaTranslation, Point cumulativeTranslation, bool isInertial, Point velocities)
			: base(helper, originalArgs, pointerType)
		{
			DeltaTranslation = deltaTranslation;
			CumulativeTranslation = cumulativeTranslation;
			IsInertial = isInertial;
			Velocities = velocities;
		}

		/// <summary>
		/// Gets the delta translation.
		/// </summary>
		public Point DeltaTranslation { get; private set; }

		/// <summary>
		/// Gets the cumulative translation since the last DragStarted.
		/// </summary>
		public Point CumulativeTranslation { get; private set; }

		/// <summary>
		/// Gets whether the drag continues due to inertia.
		/// </summary>
		public bool IsInertial { get; private set; }

		/// <summary>
		/// Gets the velocity. Only valid if .IsInertial is true.
		/// </summary>
		public Point Velocities { get; private set; }

		/// <summary>
		/// Completes the drag.
		/// </summary>
		public void Complete()
		{
			DragHelper.Complete(null);
		}
	}

	/// <summary>
	/// Holds all data for the <see cref="C1DragHelper.InertiaStarted"/> event.
	/// </summary>
	public class C1DragInertiaStartedEventArgs : C1DragEventArgs
	{
		internal C1DragInertiaStartedEventArgs(C1DragHelper helper, RoutedEventArgs originalArgs, C1PointerDeviceType pointerType, Point finalVelocity, double desiredDeceleration)
			: base(helper, originalArgs, pointerType)
		{
			Velocity = finalVelocity;
			DesiredDeceleration = desiredDeceleration;
		}

		/// <summary>
		/// Gets the inertial velocity.
		/// </summary>
		public Point Velocity { get; private set; }

		/// <summary>
		/// Gets or sets the deceleration.
		/// </summary>
		public double DesiredDeceleration { get; set; }
	}

	/// <summary>
	/// Holds all data for the <see cref="C1DragHelper.DragCompleted"/> event.
	/// </summary>
	public class C1DragCompletedEventArgs : C1DragEventArgs
	{
		internal C1DragCompletedEventArgs(C1DragHelper helper, RoutedEventArgs originalArgs, C1PointerDeviceType pointerType, Point cumulativeTranslation)
			: base(helper, originalArgs, pointerType)
		{
			CumulativeTranslation = cumulativeTranslation;
		}

		/// <summary>
		/// Gets the cumulative translation.
		/// </summary>
		public Point CumulativeTranslation { get; internal set; }
	}
}
