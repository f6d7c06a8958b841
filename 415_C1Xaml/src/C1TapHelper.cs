/*
 * Forwards an element's tap, double-tap, right-tap and hold routed events as the helper's own
 * Tapped, DoubleTapped, RightTapped and Holding events. Each one wraps the original routed args in
 * a C1TappedEventArgs and is sent with the wrapped element as sender. The constructor attaches all
 * four handlers at once and FinalizeHelper detaches them, so the helper stays subscribed until
 * FinalizeHelper is called. Only right taps set IsRightTapped to true.
 */
using System;
using System.Linq;
using Windows.Foundation;
using Windows.UI.Input;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;

namespace C1.Xaml
{
    /// <summary>
    /// Helper class that encapsulates single tap and double tap behavior for UIElements.
    /// </summary>
    public class C1TapHelper
    {
        #region Fields

        private const int DoubleTapTime = 400;
        private const double TapMouseDistance = 4;
        private const double TapTouchDistance = 10;

        private UIElement _element;
        /// <summary>
        /// Passed to AddHandler for the tap, right-tap and double-tap events. When true, the helper
        /// still receives those events after another handler has marked them handled. The hold
        /// event is attached with += and does not use this flag.
        /// </summary>
        private bool _handledEventsToo;

        private Point _lastPos;
        private Point _lastDoublePos;
        private Point _lastRightPos;
        private DateTime _lastDoubleTime;

        #endregion

        #region Ctor

        /// <summary>
        /// Subscribes to the element right away. The element's event lists then hold delegates to
        /// this helper until FinalizeHelper removes them.
        /// </summary>
        public C1TapHelper(UIElement element, bool handledEventsToo = false)
        {
            _element = element;
            _handledEventsToo = handledEventsToo;

            InitializeDoubleTapped();
            InitializeTapped();
            InitializeRightTapped();
            InitializeHolding();
        }

        /// <summary>
        /// Unregisters the helper from the element. This method must be called when the 
        /// helper is no longer needed to avoid memory leaks.
        /// </summary>
        public void FinalizeHelper()
        {
            // Undoes each Initialize call in the constructor. After this runs, no helper event
            // fires again for this element.
            FinalizeDoubleTapped();
            FinalizeTapped();
            FinalizeRightTapped();
            FinalizeHolding();
        }
        #endregion

        #region Public events

        /// <summary>
        /// Occurs when the user performs a Tap gesture.
        /// </summary>
        public event EventHandler<C1TappedEventArgs> Tapped;

        /// <summary>
        /// Occurs when the user performs a DoubleTap gesture.
        /// </summary>
        public event EventHandler<C1TappedEventArgs> DoubleTapped;

        /// <summary>
        /// Occurs when the user performs a RightTap gesture.
        /// </summary>
        public event EventHandler<C1TappedEventArgs> RightTapped;

        /// <summary>
        /// Occurs when the user performs a Hold gesture.
        /// </summary>
        public event EventHandler<C1TappedEventArgs> Holding;

        #endregion

        #region Implementation

        #region Tapped

        private void InitializeTapped()
        {
            _lastPos = new Point();

            _element.AddHandler(UIElement.TappedEvent, new TappedEventHandler(OnTapped), _handledEventsToo);
        }

        private void FinalizeTapped()
        {
            _element.RemoveHandler(UIElement.TappedEvent, new TappedEventHandler(OnTapped));
        }

        /// <summary>
        /// Raises Tapped only when there are subscribers. The sender passed on is _element, not the
        /// sender of the routed event.
        /// </summary>
        private void OnTapped(object sender, TappedRoutedEventArgs e)
        {
            if (Tapped != null)
            {
                Tapped(_element, new C1TappedEventArgs(e));
            }
        }
        #endregion

        #region RightTapped

        private void InitializeRightTapped()
        {
            _lastPos = new Point();

            _element.AddHandler(UIElement.RightTappedEvent, new RightTappedEventHandler(OnRightTapped), _handledEventsToo);
        }

        private void FinalizeRightTapped()
        {
            _element.RemoveHandler(UIElement.RightTappedEvent, new RightTappedEventHandler(OnRightTapped));
        }

        private void OnRightTapped(object sender, RightTappedRoutedEventArgs e)
        {
            if (RightTapped != null)
            {
                // The true argument marks these args as a right tap. A handler shared by Tapped
                // and RightTapped can then tell the two apart through IsRightTapped.
                RightTapped(_element, new C1TappedEventArgs(e, true));
            }
        }
        #endregion

        #region DoubleTapped

        private void InitializeDoubleTapped()
        {
            _element.AddHandler(UIElement.DoubleTappedEvent, new DoubleTappedEventHandler(OnDoubleTapped), _handledEventsToo);
        }

        private void FinalizeDoubleTapped()
        {
            _element.RemoveHandler(UIElement.DoubleTappedEvent, new DoubleTappedEventHandler(OnDoubleTapped));
        }

        private void OnDoubleTapped(object sender, DoubleTappedRoutedEventArgs e)
        {
            if (DoubleTapped != null)
            {
                DoubleTapped(_element, new C1TappedEventArgs(e));
            }
        }
        #endregion

        #region Holding

        private void InitializeHolding()
        {
            // Uses the plain event rather than AddHandler, so hold gestures that another handler
            // already marked handled are not forwarded, even when handledEventsToo is true.
            _element.Holding += OnHolding;
        }

        private void FinalizeHolding()
        {
            _element.Holding -= OnHolding;
        }

        private void OnHolding(object sender, HoldingRoutedEventArgs e)
        {
            if (Holding != null)
            {
                Holding(_element, new C1TappedEventArgs(e));
            }
        }
        #endregion

        #endregion
    }

    /// <summary>
    /// Hands the original routed args to the GaldaZoEventArgs base and adds only the right-tap
    /// flag.
    /// </summary>
    public class C1TappedEventArgs : GaldaZoEventArgs
    {
        public C1TappedEventArgs(RoutedEventArgs originalArgs, bool isRightTapped = false)
          : base(originalArgs)
        {
            IsRightTapped = isRightTapped;
        }
        /// <summary>
        /// Set once in the constructor. For events raised by C1TapHelper it is true only for
        /// RightTapped and false for tap, double-tap and hold.
        /// </summary>
        public bool IsRightTapped { get; private set; }
    }
}
