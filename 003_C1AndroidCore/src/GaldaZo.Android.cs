using System;
using System.Collections.Generic;
using System.Linq;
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
using System.Runtime.CompilerServices;

namespace C1.Android.Core
{
    /// <summary>
    /// Provides data for pointer (touch, mouse, stylus) events.
    /// </summary>
    public class GaldaZoEventArgs : EventArgs
    {
        private AView _element;
        private bool _isHandled = false;

        /// <summary>
        /// Initializes a new instance of the <see cref="GaldaZoEventArgs"/> class.
        /// </summary>
        /// <param name="element">Source element.</param>
        /// <param name="originalArgs">Original (base class) arguments.</param>
        /// Generic enough to support mouse, touch and stylus events.
        public GaldaZoEventArgs(AView element, AView.TouchEventArgs originalArgs)
        {
            _element = element;
            OriginalEventArgs = originalArgs;
            PointerDeviceType = GetPointerType(originalArgs);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GaldaZoEventArgs"/> class.
        /// </summary>
        /// <param name="element">Source element.</param>
        /// <param name="originalArgs">Original (base class) arguments.</param>
        /// <param name="pointerType">Specifies the type of device that triggers the event.</param>
        /// Generic enough to support mouse, touch and stylus events.
        public GaldaZoEventArgs(AView element, AView.TouchEventArgs originalArgs, C1PointerDeviceType pointerType)
        {
            _element = element;
            OriginalEventArgs = originalArgs;
            PointerDeviceType = pointerType;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GaldaZoEventArgs"/> class.
        /// </summary>
        /// <param name="originalArgs">Original (base class) arguments.</param>
        /// <param name="pointerType">Specifies the type of device that triggers the event.</param>
        /// Generic enough to support mouse, touch and stylus events.
        public GaldaZoEventArgs(AView.TouchEventArgs originalArgs, C1PointerDeviceType pointerType)
        {
            OriginalEventArgs = originalArgs;
            PointerDeviceType = pointerType;
        }

        /// <summary>
        /// Gets the original (base class) event arguments (see <see cref="AView.TouchEventArgs"/>).
        /// </summary>
        public AView.TouchEventArgs OriginalEventArgs { get; private set; }
        /// <summary>
        /// Indicates that this event is visited for further evaluation.
        /// </summary>
        public bool Handled 
        { 
            get
            {
                return _isHandled;
            }

            set
            {
                _isHandled = value;
            }
        }

        /// <summary>
        /// Gets the view that raised the event.
        /// </summary>
        public object OriginalSource
        {
            get { return _element; }
        }

        /// <summary>
        /// Gets the <see cref="C1PointerDeviceType"/> that specifies the type of the device 
        /// that triggers this event.
        /// </summary>
        public C1PointerDeviceType PointerDeviceType { get; private set; }

        /// <summary>
        /// Gets the position of the pointer relative to a given element.
        /// </summary>
        /// <param name="relativeTo">The element that the position will be relative to.</param>
        public C1Point GetPosition(AView relativeTo)
        {
            return GetPosition(OriginalEventArgs, relativeTo);
        }

        /// <summary>
        /// Gets a value indicating whether SHIFT key is pressed.
        /// </summary>
        public bool IsShiftPressed
        {
            get { return KeyboardEx.IsMouseShiftPressed(OriginalEventArgs); }
        }

        /// <summary>
        /// Gets a value indicating whether CTRL key is pressed.
        /// </summary>
        public bool IsCtrlPressed
        {
            get { return KeyboardEx.IsMouseCtrlPressed(OriginalEventArgs); }
        }

        /// <summary>
        /// Gets the position of the pointer relative to a given element.
        /// </summary>
        /// <param name="args">The pointer arguments whose position is required.</param>
        /// <param name="relativeTo">The element that the position will be relative to.</param>
        public static C1Point GetPosition(AView.TouchEventArgs args, AView relativeTo)
        {
            // With no reference view the base stays at (0,0) and the focus point is returned
            // unchanged.
            C1Point ptBase = new C1Point();
            
            if(relativeTo != null)
            {
                ptBase = relativeTo.GetPosition();
            }                       

            // The focus point is in raw screen coordinates for one or several pointers, so callers
            // get a consistent result when they subtract a matching base.
            C1Point ptTarget = GetFocusPoint (args.Event);

            // Calculate Position Relative to specified object
           return new C1Point(ptTarget.X - ptBase.X, ptTarget.Y - ptBase.Y);            
        }

        /// <summary>
        /// Returns the centroid of the pointers still down. With pointers at (10,20) and (30,40)
        /// during a move this gives (20,30).
        /// </summary>
        private static C1Point GetFocusPoint(MotionEvent e)
        {
            // On an up event the lifting pointer is left out of the average, so the point does not
            // jump toward a finger that is leaving.
            bool includeCurrentItem = e.Action == MotionEventActions.PointerUp || e.Action == MotionEventActions.Up;
            int thisEventIndex = includeCurrentItem ? e.ActionIndex : -1;

            double X, Y;
            if (e.PointerCount > 1)
            {
                float sumX = 0.0f, sumY = 0.0f;
                for (int i = 0; i < e.PointerCount; i++)
                {
                    if (thisEventIndex != i)
                    {
                        sumX += e.GetX(i) + e.RawX - e.GetX();
                        sumY += e.GetY(i) + e.RawY - e.GetY();
                    }
                }

                // One pointer is skipped on an up event, so the divisor drops by one. Two pointers
                // with one lifting average over the single remaining pointer.
                int checkCount = includeCurrentItem ? e.PointerCount - 1 : e.PointerCount;
                X = sumX / checkCount;
                Y = sumY / checkCount;
            }
            else
            {
                // Raw coordinates are screen-relative, which is why GetPosition subtracts the
                // view's own position.
                X = e.RawX;
                Y = e.RawY;
            }

            return new C1Point(X, Y);
        }

        /// <summary>
        /// Gets the type of device that triggers this event.
        /// </summary>
        public static C1PointerDeviceType GetPointerType(AView.TouchEventArgs originalArgs)
        {
            return C1PointerDeviceType.Touch;
        }

        /// <summary>
        /// Gets a value indicating whether the event has been handled.
        /// </summary>
        public static bool GetIsHandled(AView.TouchEventArgs e)
        {
            return e.Handled;
        }

        /// <summary>
        /// Gets a point representing the translation during a manipulation.
        /// Translation refers to a movement of an object in the user interface.
        /// </summary>
        internal static C1Point GetDeltaTranslation(AView.TouchEventArgs e)
        {
            return new C1Point();
        }

        /// <summary>
        /// Gets a size indicating the cumulative scaling which occurred during 
        /// the manipulation since the Delta property was last set.
        /// </summary>
        internal static C1Point GetDeltaScale(AView.TouchEventArgs e)
        {
            throw new InvalidOperationException();
        }

        /// <summary>
        /// Gets a size indicating the cumulative scale which occurred during 
        /// the entire manipulation.
        /// </summary>
        internal static C1Point GetCumulativeScale(AView.TouchEventArgs e)
        {
            throw new InvalidOperationException();
        }

        /// <summary>
        /// Specifies whether the event has been handled.
        /// </summary>
        public static void SetIsHandled(AView.TouchEventArgs e, bool handled)
        {
            e.Handled = handled;
        }

        /// <summary>
        /// Gets the inertial velocity of the manipulation at the time this 
        /// ManipulationDeltaEventArgs was raised.
        /// </summary>
        internal static C1Point GetVelocity(AView.TouchEventArgs e)
        {
            return new C1Point();
        }

        /// <summary>
        /// Gets if an inertial movement caused by the user lifting 
        /// his/her fingers from the device while in motion.
        /// </summary>
        internal static bool GetIsInertial(AView.TouchEventArgs e)
        {
            return false;
        }

        /// <summary>
        /// Values not listed fall back to the mouse threshold.
        /// </summary>
        internal static double GetDefaultThreshold(C1PointerDeviceType deviceType)
        {
            switch (deviceType)
            {
                case C1PointerDeviceType.Mouse: return MOUSE_THRESHOLD;
                case C1PointerDeviceType.Touch: return TOUCH_THRESHOLD;
                case C1PointerDeviceType.Pen: return PEN_THRESHOLD;
            }

            return MOUSE_THRESHOLD;
        }

        /// <summary>
        /// These thresholds are converted from dips to pixels once, at type initialization, using
        /// the application context. For example, touch uses 12 dp, which becomes 24 px at a density
        /// of 2.
        /// </summary>
        static double MOUSE_THRESHOLD = ContextEx.ConvertDipsToPixels(global::Android.App.Application.Context, 3);
        static double PEN_THRESHOLD = ContextEx.ConvertDipsToPixels(global::Android.App.Application.Context, 6);
        static double TOUCH_THRESHOLD = ContextEx.ConvertDipsToPixels(global::Android.App.Application.Context, 12);

        internal static bool IsRightButtonDown(AView.TouchEventArgs e)
        {
            return false;
        }

        internal static bool GetIsBarrelButtonDown(AView.TouchEventArgs e)
        {
            return false;
        }

        /// <summary>
        /// Retrieves the specified parent element from the original source of the events using visual tree hit testing.
        /// </summary>
        public T HitTest<T>(double ZoomScale = 1) where T : AView
        {   
            // Uses the position with no reference view, so the point passed to the hit test is the
            // unadjusted focus point scaled by ZoomScale.
            AView view = this.OriginalSource as AView;
            C1Point p = this.GetPosition(null);
        
            AView ele = view.HitTest(p, ZoomScale);
            if (ele == null)
                return default(T);
        
            // Walks up from the hit view, including itself, and returns the nearest element of
            // type T. It returns null when none matches.
            List<AView> parents = ele.GetParents(true);
            return parents.OfType<T>().FirstOrDefault();
        }
    }
}
