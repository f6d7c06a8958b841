using CoreGraphics;
using System;
using UIKit;

namespace C1.iOS.Core
{
    /// <summary>
    /// Provides data for zoom events.
    /// </summary>
    internal abstract class C1ZoomEventArgs : GaldaZoEventArgs
    {
        /// <summary>
        /// Reuses the helper's element, which is why _element is internal.
        /// </summary>
        internal C1ZoomEventArgs(C1ZoomHelper zoomHelper, UIPinchGestureRecognizer originalArgs, C1PointerDeviceType pointerType)
          : base(zoomHelper._element, originalArgs, pointerType)
        {
            ZoomHelper = zoomHelper;
        }

        internal C1ZoomHelper ZoomHelper
        {
            get;
            private set;
        }
    }

    /// <summary>
    /// Provides data for the ZoomStarted of the <see cref="C1ZoomHelper"/> class.
    /// </summary>
    internal class C1ZoomStartedEventArgs : C1ZoomEventArgs
    {
        internal C1ZoomStartedEventArgs(C1ZoomHelper helper, UIPinchGestureRecognizer originalArgs, C1PointerDeviceType pointerType)
          : base(helper, originalArgs, pointerType)
        {
        }
    }

    /// <summary>
    /// Provides data for the ZoomDelta of the <see cref="C1ZoomHelper"/> class.
    /// </summary>
    internal class C1ZoomDeltaEventArgs : C1ZoomEventArgs
    {
        internal C1ZoomDeltaEventArgs(C1ZoomHelper helper, UIPinchGestureRecognizer originalArgs, C1PointerDeviceType pointerType,
          CGPoint deltaScale, CGPoint cumulativeScale, CGPoint deltaTranslation, CGPoint cumulativeTranslation)
          : base(helper, originalArgs, pointerType)
        {
            DeltaScale = deltaScale;
            CumulativeScale = cumulativeScale;
            DeltaTranslation = deltaTranslation;
            CumulativeTranslation = cumulativeTranslation;
        }

        /// <summary>
        /// Gets the incremental size change for a far-touch manipulation (same as a mouse wheel), where 1.0 means no change.
        /// </summary>
        public CGPoint DeltaScale
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the uniform change in total size, where 1.0 means no change.
        /// </summary>
        public CGPoint CumulativeScale
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the uniform change in total size, where 1.0 means no change.
        /// </summary>
        public double UniformDeltaScale
        {
            // Takes the larger axis. Both axes are equal for pinches.
            get { return Math.Max(DeltaScale.X, DeltaScale.Y); }
        }

        /// <summary>
        /// Gets the uniform change in total size, where 1.0 means no change.
        /// </summary>
        public double UniformCumulativeScale
        {
            get { return Math.Max(CumulativeScale.X, CumulativeScale.Y); }
        }

        /// <summary>
        /// Gets the incremental translation change for a far-touch manipulation (same as a mouse wheel), where 0.0 means no change.
        /// </summary>
        public CGPoint DeltaTranslation
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the cumulative translation change for a far-touch manipulation (same as a mouse wheel), where 0.0 means no change.
        /// </summary>
        public CGPoint CumulativeTranslation
        {
            get;
            private set;
        }

        /// <summary>
        /// Lets a handler end the zoom early; the ZoomCompleted it raises carries no recognizer.
        /// </summary>
        public void Complete()
        {
            ZoomHelper.Complete(null);
        }
    }

    /// <summary>
    /// Provides data for the ZoomCompleted of the <see cref="C1ZoomHelper"/> class.
    /// </summary>
    internal class C1ZoomCompletedEventArgs : C1ZoomEventArgs
    {
        internal C1ZoomCompletedEventArgs(C1ZoomHelper helper, UIPinchGestureRecognizer originalArgs, C1PointerDeviceType pointerType,
          CGPoint cumulativeScale, CGPoint cumulativeTranslation)
          : base(helper, originalArgs, pointerType)
        {
            // These values are captured before the helper resets its own totals to 1 and 0.
            CumulativeScale = cumulativeScale;
            CumulativeTranslation = cumulativeTranslation;
        }

        /// <summary>
        /// Gets cumulative amount of size change, where 1.0 indicates no change.
        /// </summary>
        public CGPoint CumulativeScale
        {
            // Unlike the other properties, handlers can overwrite this one.
            get;
            set;
        }

        /// <summary>
        /// Gets the cumulative amount of total size change, where 1.0 indicates no change.
        /// </summary>
        public double UniformCumulativeScale
        {
            get { return Math.Max(CumulativeScale.X, CumulativeScale.Y); }
        }

        /// <summary>
        /// Gets the the cumulative amount of translation change, where 0.0 indicates no change.
        /// </summary>
        public CGPoint CumulativeTranslation
        {
            get;
            private set;
        }
    }
}
