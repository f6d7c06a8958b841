// The pinch helper the chart's zoom behaviour (Interaction/ZoomBehavior.cs) creates. No Android part holds it: written
// from that caller after the iOS core's C1ZoomHelper (032), over the view's touches (two pointers) in place of iOS's
// pinch recogniser.
using System;
using Android.Views;
using AView = Android.Views.View;

namespace C1.Android.Core
{
    /// <summary>
    /// Turns a two-finger pinch on a view into ZoomStarted, ZoomDelta and ZoomCompleted: the scale is the fingers'
    /// distance over their distance when the second one went down, the translation the move of their centre.
    /// </summary>
    internal class C1ZoomHelper
    {
        private readonly AView _element;
        private bool _zoomStarted;
        private double _startDistance;
        private C1Point _cumulativeZoom = new C1Point(1, 1);
        private C1Point _lastPos;

        public C1ZoomHelper(AView element, bool ctrlRequired = true, bool continuousZoom = true, bool handleMouseWheel = true)
        {
            _element = element;
            _element.Touch += OnTouch;
        }

        public event EventHandler<C1ZoomStartedEventArgs> ZoomStarted;
        public event EventHandler<C1ZoomDeltaEventArgs> ZoomDelta;
        public event EventHandler<C1ZoomCompletedEventArgs> ZoomCompleted;

        public void FinalizeHelper()
        {
            _element.Touch -= OnTouch;
        }

        private void OnTouch(object sender, AView.TouchEventArgs e)
        {
            var ev = e.Event;
            var action = ev.ActionMasked;
            if (action == MotionEventActions.Up || action == MotionEventActions.Cancel || action == MotionEventActions.PointerUp || ev.PointerCount < 2)
            {
                Complete(e);
                _startDistance = 0;
                return;
            }
            var distance = Math.Sqrt(Math.Pow(ev.GetX(1) - ev.GetX(0), 2) + Math.Pow(ev.GetY(1) - ev.GetY(0), 2));
            var pos = GaldaZoEventArgs.GetPosition(e, null);
            if (_startDistance <= 0)
            {
                // the second finger went down: the pinch is measured from here
                _startDistance = distance;
                _lastPos = pos;
                return;
            }
            var scale = distance / _startDistance;
            var delta = new C1Point(scale / _cumulativeZoom.X, scale / _cumulativeZoom.Y);
            if (!_zoomStarted)
            {
                // only a change of scale starts a zoom; fingers moving together do not
                if (delta.X == 1)
                    return;
                _zoomStarted = true;
                ZoomStarted?.Invoke(_element, new C1ZoomStartedEventArgs(_element, e));
            }
            _cumulativeZoom = new C1Point(scale, scale);
            var deltaTranslation = new C1Point(pos.X - _lastPos.X, pos.Y - _lastPos.Y);
            _lastPos = pos;
            e.Handled = true;
            ZoomDelta?.Invoke(_element, new C1ZoomDeltaEventArgs(_element, e, delta, deltaTranslation));
        }

        private void Complete(AView.TouchEventArgs e)
        {
            if (!_zoomStarted)
                return;
            _zoomStarted = false;
            ZoomCompleted?.Invoke(_element, new C1ZoomCompletedEventArgs(_element, e));
            _cumulativeZoom = new C1Point(1, 1);
        }
    }

    internal class C1ZoomStartedEventArgs : GaldaZoEventArgs
    {
        public C1ZoomStartedEventArgs(AView element, AView.TouchEventArgs originalArgs) : base(element, originalArgs, C1PointerDeviceType.Touch) { }
    }

    internal class C1ZoomDeltaEventArgs : GaldaZoEventArgs
    {
        public C1ZoomDeltaEventArgs(AView element, AView.TouchEventArgs originalArgs, C1Point deltaScale, C1Point deltaTranslation)
            : base(element, originalArgs, C1PointerDeviceType.Touch)
        {
            DeltaScale = deltaScale;
            DeltaTranslation = deltaTranslation;
        }

        /// <summary>The scale since the last delta (1: none).</summary>
        public C1Point DeltaScale { get; }
        /// <summary>The pinch centre's move since the last delta, in pixels.</summary>
        public C1Point DeltaTranslation { get; }
    }

    internal class C1ZoomCompletedEventArgs : GaldaZoEventArgs
    {
        public C1ZoomCompletedEventArgs(AView element, AView.TouchEventArgs originalArgs) : base(element, originalArgs, C1PointerDeviceType.Touch) { }
    }
}
