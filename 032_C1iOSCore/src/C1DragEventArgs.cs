using CoreGraphics;
using UIKit;

namespace C1.iOS.Core
{
    /// <summary>
    /// Contains information about a full or partial drag operation.
    /// </summary>
    public abstract class C1DragEventArgs : GaldaZoEventArgs
    {
        /// <summary>
        /// Only the drag helper can build these arguments, and the base receives the helper's
        /// element, so every drag event refers to the element that helper is attached to.
        /// </summary>
        internal C1DragEventArgs(C1DragHelper dragHelper, UIPanGestureRecognizer originalArgs, C1PointerDeviceType pointerType)
            : base(dragHelper._element, originalArgs, pointerType)
        {
            DragHelper = dragHelper;
        }

        /// <summary>
        /// Kept so that handlers can end the drag through the same helper that raised the event.
        /// </summary>
        internal C1DragHelper DragHelper { get; private set; }
    }

    /// <summary>
    /// Provides information related to <see cref="C1DragHelper.DragPreview"/> event;
    /// </summary>
    public class C1DragPreviewEventArgs : C1DragEventArgs
    {
        /// <summary>
        /// Seeded with the helper's current settings; a handler may change Mode,
        /// CaptureElementOnPointerPressed or InitialThreshold, or set Cancel, before the drag goes
        /// further.
        /// </summary>
        internal C1DragPreviewEventArgs(C1DragHelper helper, UIPanGestureRecognizer originalArgs, 
            C1PointerDeviceType pointerType, C1DragHelperMode mode, bool captureElementOnPointerPressed, 
            double initialThreshold)
            : base(helper, originalArgs, pointerType)
        {
            // Cancel is not set here, so it starts as false and the drag goes ahead unless a
            // handler sets it.
            Mode = mode;
            CaptureElementOnPointerPressed = captureElementOnPointerPressed;
            InitialThreshold = initialThreshold;
        }

        /// <summary>
        /// Gets or sets a value indicating which behavior should be applied upon dragging.
        /// </summary>
        public C1DragHelperMode Mode { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether the element
        /// should be captured on OnPointerPressed event.
        /// </summary>
        public bool CaptureElementOnPointerPressed { get; set; }
        /// <summary>
        /// Gets or sets pixel size that represents minimal movement needed 
        /// to consider operation as dragging.
        /// </summary>
        public double InitialThreshold { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether operation should be canceled.
        /// </summary>
        public bool Cancel { get; set; }
    }

    /// <summary>
    /// Provides information related to <see cref="C1DragHelper.DragStarted"/> event;
    /// </summary>
    public class C1DragStartedEventArgs : C1DragEventArgs
    {
        internal C1DragStartedEventArgs(C1DragHelper helper, UIPanGestureRecognizer originalArgs, C1PointerDeviceType pointerType,
            CGPoint origin, C1DragDirection direction)
            : base(helper, originalArgs, pointerType)
        {
            // Origin is the pointer position before any movement passed the threshold, not where
            // the first translation was applied.
            Origin = origin;
            Direction = direction;
        }

        /// <summary>
        /// Gets a value indicating pointer position before controlled was actually dragged.
        /// </summary>
        public CGPoint Origin { get; private set; }

        /// <summary>
        /// Kept internal, so handlers cannot read the detected direction.
        /// </summary>
        internal C1DragDirection Direction { get; private set; }
    }

    /// <summary>
    /// Provides information related to <see cref="C1DragHelper.DragDelta"/> event;
    /// </summary>
    public class C1DragDeltaEventArgs : C1DragEventArgs
    {
        internal C1DragDeltaEventArgs(C1DragHelper helper, UIPanGestureRecognizer originalArgs, C1PointerDeviceType pointerType,
            CGPoint deltaTranslation, CGPoint cumulativeTranslation, bool isInertial, CGPoint velocities)
            : base(helper, originalArgs, pointerType)
        {
            // A zero velocity on an axis means the element was not translated on that axis.
            DeltaTranslation = deltaTranslation;
            CumulativeTranslation = cumulativeTranslation;
            IsInertial = isInertial;
            Velocities = velocities;
        }

        /// <summary>
        /// Gets a value indicating pointer position delta during last drag procedure.
        /// </summary>
        public CGPoint DeltaTranslation { get; private set; }
        /// <summary>
        /// Gets a value indicating translation delta during last drag procedure.
        /// </summary>
        public CGPoint CumulativeTranslation { get; private set; }

        /// <summary>
        /// Gets a value indicating whether this event was raised with 'pointer' 
        /// position simulating and facilitating various drag inertia effects.
        /// </summary>
        public bool IsInertial { get; private set; }

        /// <summary>
        /// Gets the estimated drag velocities. 
        /// When value equals zero on corresponding axis it means that element was no translated on that axis.
        /// </summary>
        public CGPoint Velocities { get; private set; }

        /// <summary>
        /// Completes current drag operation.
        /// </summary>
        public void Complete()
        {
            // Ends the drag through the helper that raised this event and passes null rather than
            // this event's gesture arguments.
            this.DragHelper.Complete(null);
        }
    }

    /// <summary>
    /// Provides information related to <see cref="C1DragHelper.DragInertiaStarted"/> event;
    /// </summary>
    public class C1DragInertiaStartedEventArgs : C1DragEventArgs
    {
        internal C1DragInertiaStartedEventArgs(C1DragHelper helper, UIPanGestureRecognizer originalArgs, C1PointerDeviceType pointerType,
            CGPoint finalVelocity, double desiredDeceleration)
            : base(helper, originalArgs, pointerType)
        {
            // DesiredDeceleration has a public setter, so handlers can change how the inertia
            // slows down.
            Velocity = finalVelocity;
            DesiredDeceleration = desiredDeceleration;
        }

        /// <summary>
        /// Estimated velocity that will be used facilitating value.
        /// </summary>
        public CGPoint Velocity { get; private set; }

        /// <summary>
        /// Gets or sets inertia desired deceleration keeping element in motion. 
        /// Value has to be in range between 0.0 and 1.0.
        /// </summary>
        public double DesiredDeceleration { get; set; }
    }

    /// <summary>
    /// Provides information related to <see cref="C1DragHelper.DragInertiaCompleted"/> and <see cref="C1DragHelper.Complete"/> event;
    /// </summary>
    public class C1DragCompletedEventArgs : C1DragEventArgs
    {
        internal C1DragCompletedEventArgs(C1DragHelper helper, UIPanGestureRecognizer originalArgs, C1PointerDeviceType pointerType, 
            CGPoint cumulativeTranslation)
            : base(helper, originalArgs, pointerType)
        {
            // The internal setter lets the helper update the total after the arguments are built.
            CumulativeTranslation = cumulativeTranslation;
        }

        /// <summary>
        /// Gets a value indicating translation delta during last drag procedure.
        /// </summary>
        public CGPoint CumulativeTranslation { get; internal set; }
    }
}
