/*
 * Turns a UIKit pinch on one view into ZoomStarted, ZoomDelta and ZoomCompleted events. OnPinched
 * routes recognizer states to OnDown, OnMove and OnUp. A zoom starts only on the first move whose
 * scale differs from the running total; each move then multiplies the running scale, adds the
 * pinch-centroid shift and raises ZoomDelta. Complete raises ZoomCompleted and resets the totals.
 * For continuous mouse zoom, Start also hooks a render callback that steps the scale toward a
 * target.
 */
using CoreGraphics;
using Foundation;
using System;
using UIKit;

namespace C1.iOS.Core
{
    internal class C1ZoomHelper
    {
        #region fields

        /// <summary>
        /// Internal so that C1ZoomEventArgs can use the same view as the element of the event.
        /// </summary>
        internal UIView _element;

        private bool _zoomStarted;
        private C1PointerDeviceType _pointerType;
        private CGPoint _cumulativeTranslation;

        /// <summary>
        /// Scale the render callback moves toward; Start sets it to (1,1).
        /// </summary>
        private CGPoint _targetZoom;
        /// <summary>
        /// Recognizer passed to Start, reused by OnRendering, which has no recognizer of its own.
        /// </summary>
        private UIPinchGestureRecognizer _firstEventArgs;
        /// <summary>
        /// Last pinch centroid, in the recognizer's view coordinates; OnMove takes translation
        /// deltas from it.
        /// </summary>
        private CGPoint _lastPos;

        /// <summary>
        /// Product of all scale deltas since Start, which is (1,1) while no zoom runs; OnMove
        /// relies on this to read the recognizer's cumulative Scale as a delta.
        /// </summary>
        private CGPoint _cumulativeZoom = new CGPoint(1, 1);

        private bool _handleMouseWheel = true;
        private bool _continuousZoom = true;
        private bool _ctrlRequired = true;

        private UIPinchGestureRecognizer _gestureRecognizer;

        #endregion

        #region ctor

        public C1ZoomHelper(UIView element, bool ctrlRequired = true, bool continuousZoom = true, bool handleMouseWheel = true)
        {
            _element = element;
            _handleMouseWheel = handleMouseWheel;
            _continuousZoom = continuousZoom;
            _ctrlRequired = ctrlRequired;

            InitializeZoom();
        }

        #endregion

        #region public events

        public event EventHandler<C1ZoomStartedEventArgs> ZoomStarted;

        public event EventHandler<C1ZoomDeltaEventArgs> ZoomDelta;

        public event EventHandler<C1ZoomCompletedEventArgs> ZoomCompleted;

        #endregion 

        #region zoom support methods

        private void InitializeZoom()
        {
            _zoomStarted = false;
            _gestureRecognizer = new UIPinchGestureRecognizer(OnPinched);
            _gestureRecognizer.ShouldRecognizeSimultaneously = (a, b) =>
            {
                return true;
            };
            _element.AddGestureRecognizer(_gestureRecognizer);
        }

        public void FinalizeHelper()
        {
        }

        /// <summary>
        /// A zoom already running is completed first, so handlers always see Completed before the
        /// next Started.
        /// </summary>
        private void Start(UIPinchGestureRecognizer originalArgs)
        {
            if (_zoomStarted)
            {
                Complete(originalArgs);
            }

            _cumulativeZoom = new CGPoint(1, 1);
            _targetZoom = new CGPoint(1, 1);
            _cumulativeTranslation = new CGPoint();
            _zoomStarted = true;
            _pointerType = GaldaZoEventArgs.GetPointerType(originalArgs);
            _firstEventArgs = originalArgs;
            RaiseZoomStarted(originalArgs);
            if (_continuousZoom && _pointerType == C1PointerDeviceType.Mouse)
            {
                C1RenderThread.Rendering += OnRendering;
            }
        }

        /// <summary>
        /// Each frame applies one tenth of the remaining log2 gap. Example: target 2 and current 1
        /// give a step of 2^0.1 ≈ 1.072.
        /// </summary>
        private void OnRendering(object sender, EventArgs e)
        {
            double scaleX = Math.Pow(2, Math.Log((double)(_targetZoom.X / _cumulativeZoom.X), 2) / 10);
            double scaleY = Math.Pow(2, Math.Log((double)(_targetZoom.Y / _cumulativeZoom.Y), 2) / 10);
            var deltaZoom = new CGPoint(scaleX, scaleY);
            _cumulativeZoom = new CGPoint(_cumulativeZoom.X * deltaZoom.X, _cumulativeZoom.Y * deltaZoom.Y);

            RaiseZoomDelta(_firstEventArgs, _cumulativeZoom, deltaZoom, _cumulativeTranslation, new CGPoint());
            // The animation stops once both axes are within 0.1 of the target in log2 terms, which
            // is about 7%.
            if (Math.Abs(Math.Log((double)(_targetZoom.X / _cumulativeZoom.X), 2)) < 0.1 &&
                Math.Abs(Math.Log((double)(_targetZoom.Y / _cumulativeZoom.Y), 2)) < 0.1)
            {
                Complete();
            }
        }

        /// <summary>
        /// Also called with null from the Complete method of the delta event args, so a ZoomDelta
        /// handler can end the zoom. The _zoomStarted guard keeps ZoomCompleted from being raised
        /// twice.
        /// </summary>
        internal void Complete(UIPinchGestureRecognizer originalArgs = null)
        {
            if (_zoomStarted)
            {
                _zoomStarted = false;
                if (_continuousZoom)
                {
                    C1RenderThread.Rendering -= OnRendering;
                }
                RaiseZoomCompleted(originalArgs, _cumulativeZoom, _cumulativeTranslation);

                _cumulativeZoom = new CGPoint(1, 1);
                _cumulativeTranslation = new CGPoint(0, 0);
            }
        }

        private void OnPinched(UIPinchGestureRecognizer recognizer)
        {
            switch (recognizer.State)
            {
                case UIGestureRecognizerState.Began:
                    OnDown(recognizer);
                    break;

                case UIGestureRecognizerState.Changed:
                    // If the touch count drops below two during a change, the zoom ends, as it
                    // does on release.
                    if (((UIPinchGestureRecognizer)recognizer).NumberOfTouches >= 2)
                    {
                        OnMove(recognizer);
                    }
                    else
                    {
                        OnUp(recognizer);
                    }
                    break;

                case UIGestureRecognizerState.Ended:
                case UIGestureRecognizerState.Failed:
                case UIGestureRecognizerState.Cancelled:
                    OnUp(recognizer);
                    break;
            }
        }

        /// <summary>
        /// Records the starting centroid and closes any zoom still running; Started waits for the
        /// first real scale change in OnMove.
        /// </summary>
        private void OnDown(UIPinchGestureRecognizer e)
        {
            _lastPos = GaldaZoEventArgs.GetPosition(e, null);

            if (_zoomStarted)
            {
                Complete(e);
            }
        }

        private void OnMove(UIPinchGestureRecognizer e)
        {
            // compute deltas
            var oldSumScale = _cumulativeZoom;
            // Example: Scale 1.2 with a running total of 1 gives a delta of 1.2; a later Scale of
            // 1.5 gives 1.5/1.2 = 1.25, and the total becomes 1.5.
            var sumScale = GaldaZoEventArgs.GetCumulativeScale(e);
            var deltaZoom = new CGPoint(
                sumScale.X / oldSumScale.X,
                sumScale.Y / oldSumScale.Y);

            // raise Started event to create the zoomfactor
            if (_zoomStarted == false)
            {
                // A move with no scale change before the zoom has started is ignored, so a pan
                // alone never starts a zoom.
                if (deltaZoom.X != 1 || deltaZoom.Y != 1)
                {
                    Start(e);
                }
            }

            if (_zoomStarted == true)
            {
                _cumulativeZoom = new CGPoint(_cumulativeZoom.X * deltaZoom.X, _cumulativeZoom.Y * deltaZoom.Y);

                // translate
                var oldPoint = _lastPos;
                // A null view measures relative to the recognizer's view; the pinch location is
                // the touch centroid.
                _lastPos = GaldaZoEventArgs.GetPosition(e, null);
                var deltaTranslation = new CGPoint(_lastPos.X - oldPoint.X, _lastPos.Y - oldPoint.Y);
                _cumulativeTranslation = new CGPoint(_cumulativeTranslation.X + deltaTranslation.X, _cumulativeTranslation.Y + deltaTranslation.Y);

                RaiseZoomDelta(e, _cumulativeZoom, deltaZoom, _cumulativeTranslation, deltaTranslation);
            }
        }

        private void OnUp(UIPinchGestureRecognizer e)
        {
            if (_zoomStarted)
            {
                Complete(e);
            }
        }

        private void RaiseZoomStarted(UIPinchGestureRecognizer originalArgs)
        {
            if (ZoomStarted != null)
            {
                ZoomStarted(_element, new C1ZoomStartedEventArgs(this, originalArgs, _pointerType));
            }
        }

        /// <summary>
        /// The parameters are taken here in cumulative-then-delta order, but the event args
        /// constructor expects delta first, so the arguments are swapped there.
        /// </summary>
        private void RaiseZoomDelta(UIPinchGestureRecognizer originalArgs, CGPoint cumulativeScale, CGPoint deltaScale,
          CGPoint cumulativeTranslation, CGPoint deltaTranslation)
        {
            if (ZoomDelta != null)
            {
                ZoomDelta(_element, new C1ZoomDeltaEventArgs(this, originalArgs, _pointerType, deltaScale, cumulativeScale,
                  deltaTranslation, cumulativeTranslation));
            }
        }

        private void RaiseZoomInertiaStarted(UIPinchGestureRecognizer originalArgs, CGPoint velocity)
        {

        }

        private void RaiseZoomCompleted(UIPinchGestureRecognizer originalArgs, CGPoint cumulativeScale, CGPoint cumulativeTranslation)
        {
            if (ZoomCompleted != null)
            {
                ZoomCompleted(_element, new C1ZoomCompletedEventArgs(this, originalArgs, _pointerType,
                  cumulativeScale, cumulativeTranslation));
            }
        }

        #endregion

    }
}
