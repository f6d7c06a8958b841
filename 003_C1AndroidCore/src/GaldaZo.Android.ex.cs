/*
 * Turns a finger movement on an Android view into a swipe direction. C1SwipeHelper hooks the
 * view's Touch event when it is constructed and unhooks it in FinalizeHelper. A Down event stores
 * the start point. The matching Up event takes the larger axis of the displacement and compares it
 * with a fixed threshold, then raises Swipe with a C1SwipeEventArgs that carries the direction.
 */
using System;
using System.Windows;
using System.Windows.Input;

using Android.Content;
using Android.Content.Res;
using Android.Runtime;
using Android.Util;
using Android.Graphics;
using Android.Views;
using Android.Views.InputMethods;
using AView = global::Android.Views.View;
using UIEventArgs = System.EventArgs;
using Android.OS;

using global::Android.Appwidget;

using global::Android.App;


namespace C1.Android.Core
{
	internal class C1SwipeHelper
	{
        /// <summary>
        /// Minimum displacement on the dominant axis, in the units MotionEvent.GetX/GetY return; a
        /// move of exactly 100 does not count as a swipe.
        /// </summary>
        static int SWIPE_THRESHOLD = 100;

        AView _element;
        /// <summary>
        /// The Down point persists across gestures, so an Up is always measured against the most
        /// recent Down seen by this helper, or against (0,0) before any Down.
        /// </summary>
        float downX;
        float downY;
        float upX;
        float upY;

        public event EventHandler<C1SwipeEventArgs> Swipe;
        
        public C1SwipeHelper(AView element)
        {
            _element = element;

            InitializeSwipe();
        }

        /// <summary>
        /// The view, not the helper, is passed as sender to subscribers.
        /// </summary>
        protected void OnSwipe(C1SwipeEventArgs e)
        {
            if (Swipe != null)
                Swipe(_element, e);
        }

        void InitializeSwipe()
        {
            _element.Touch += OnTouch;
        }

        /// <summary>
        /// Without this the view's Touch event keeps a delegate to the helper and swipes keep being
        /// raised.
        /// </summary>
        public void FinalizeHelper()
        {
            _element.Touch -= OnTouch;
            
        }   
        void OnTouch(Object sender, AView.TouchEventArgs e)
        {
            // Only Down and Up are handled, so Move and Cancel are ignored and a swipe is judged
            // purely on its two endpoints.
            switch (e.Event.Action)
            {
                case MotionEventActions.Down:
                    downX = e.Event.GetX();
                    downY = e.Event.GetY();
                    break;
                case MotionEventActions.Up:
                    upX = e.Event.GetX();
                    upY = e.Event.GetY();
                    // Deltas are start minus end, so a negative deltaX means the finger moved
                    // right: down at x=50 and up at x=220 gives -170, which passes the threshold
                    // and yields Right.
                    float deltaX = downX - upX;
                    float deltaY = downY - upY;
                    // When both magnitudes are equal, the vertical branch is taken.
                    if (System.Math.Abs(deltaX) > System.Math.Abs(deltaY))
                        {
                            if (System.Math.Abs(deltaX) > SWIPE_THRESHOLD)
                            {
                                if (deltaX < 0) {
                                    OnSwipe(new C1SwipeEventArgs(_element, e, C1SwipeDirection.Right));
                                }
                                    
                                if (deltaX > 0) {
                                    OnSwipe(new C1SwipeEventArgs(_element, e, C1SwipeDirection.Left));
                                }

                            }
                        }
                        else
                        {
                            if (System.Math.Abs(deltaY) > SWIPE_THRESHOLD)
                            {
                                // Android Y grows downward, so a negative deltaY (end below start)
                                // is a Down swipe.
                                if (deltaY < 0)
                                    OnSwipe(new C1SwipeEventArgs(_element, e, C1SwipeDirection.Down));
                                if (deltaY > 0)
                                    OnSwipe(new C1SwipeEventArgs(_element, e, C1SwipeDirection.Up));
                            }
                        }
                    break;
            }
        }        
    }

    /// <summary>
    /// Provides data for pointer (touch, mouse, stylus) events.
    /// </summary>
    internal class C1SwipeEventArgs : GaldaZoEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C1SwipeEventArgs"/> class.
        /// </summary>
        /// <param name="element">Source element.</param>
        /// <param name="originalArgs">Original (base class) arguments.</param>
        /// <param name="direction">Swipe direction.</param>
        public C1SwipeEventArgs(AView element, AView.TouchEventArgs originalArgs, C1SwipeDirection direction)
            : base(element, originalArgs)
        {
            Direction = direction;
        }
        /// <summary>
        /// Swipe direction
        /// </summary>
        public C1SwipeDirection Direction { get; private set; }        
        
    }
}
