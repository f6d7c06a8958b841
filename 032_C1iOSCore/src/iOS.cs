/*
 * Adapts UIKit views to a layout-style vocabulary through extension methods covering size,
 * visibility, clipping, transforms, layout invalidation, visual-tree walking and image capture.
 * Most wrappers just map a UIView property or call directly. C1SwipeHelper attaches one swipe
 * recognizer per direction to a view and re-raises each recognized swipe as a Swipe event carrying
 * a C1SwipeDirection. MathEx, RectEx and StringEx supply clamping, maximum, modulo, rectangle and
 * camel-case splitting helpers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using UIKit;

namespace C1.iOS.Core
{
    /// <summary>
    /// Extension methods over UIView. Getters widen nfloat values to double, and setters narrow
    /// doubles to float.
    /// </summary>
    public static class ViewEx
    {
        #region size
        internal static double GetActualWidth(this UIView view)
        {
            return (double)view.Bounds.Width;
        }
        internal static double GetActualHeight(this UIView view)
        {
            return (double)view.Bounds.Height;
        }
        #endregion
        #region visual settings
        internal static bool IsUserInteractionEnabled(this UIView view)
        {
            return view.UserInteractionEnabled;
        }
        internal static void SetUserInteractionEnabled(this UIView view, bool userInteractionEnabled)
        {
            view.UserInteractionEnabled = userInteractionEnabled;
        }
        internal static double GetAlpha(this UIView view)
        {
            return (double)view.Alpha;
        }
        internal static void SetAlpha(this UIView view, double alpha)
        {
            view.Alpha = (float)alpha;
        }
        internal static bool IsVisible(this UIView view)
        {
            return !view.Hidden;
        }
        /// <summary>
        /// Writes Hidden only when it would change, so setting the current visibility again leaves
        /// the view untouched.
        /// </summary>
        internal static void SetVisible(this UIView view, bool visible)
        {
            if (view.Hidden != !visible)
            {
                view.Hidden = !visible;
            }
        }
        internal static void SetClipToBounds(this UIView view, bool clipToBounds)
        {
            view.ClipsToBounds = clipToBounds;
        }

        /// <summary>
        /// A non-null rect becomes the path of a CAShapeLayer mask. An existing shape-layer mask is
        /// reused. Any other mask, or no mask, is replaced by a new shape layer. Null removes
        /// whatever mask the layer has, whatever its type.
        /// </summary>
        internal static void SetClipToRect(this UIView view, CoreGraphics.CGRect? rect)
        {
            if(rect != null)
            {
                var mask = view.Layer.Mask as CoreAnimation.CAShapeLayer;
                if(mask == null)
                {
                    mask = new CoreAnimation.CAShapeLayer();
                    view.Layer.Mask = mask;
                }

                mask.Path = CoreGraphics.CGPath.FromRect(rect.Value);
            }
            else
            {
                view.Layer.Mask = null;
            }
        }
        internal static void SetBackgroundColor(this UIView view, UIColor color)
        {
            view.BackgroundColor = color;
        }
        /// <summary>
        /// Returns true only when BecomeFirstResponder reports success. A false result means the
        /// view did not take focus.
        /// </summary>
        internal static bool Focus(this UIView view)
        {
            return (view as UIKit.UIResponder)?.BecomeFirstResponder() == true;
        }
        #endregion
        #region layout
        /// <summary>
        /// Builds the insets with ThicknessEx.Create and stores them through the UIEdgeInsets
        /// overload.
        /// </summary>
        internal static void SetMargin(this UIView view, double uniformLength)
        {
            SetMargin(view, ThicknessEx.Create(uniformLength));
        }
        internal static void SetMargin(this UIView view, UIEdgeInsets thickness)
        {
            view.LayoutMargins = thickness;
        }
        internal static UIEdgeInsets GetMargin(this UIView view)
        {
            return view.LayoutMargins;
        }
        internal static void SetPadding(this UIView view, UIEdgeInsets thickness)
        {
            // NOP
        }
        internal static void SetAlignments(this UIView view, UIControlContentHorizontalAlignment horizontalAlignment, UIControlContentVerticalAlignment verticalAlignment)
        {
            // NOP
        }
        /// <summary>
        /// Reads the xx entry of the affine transform. This equals the horizontal scale only while
        /// the transform has no rotation or skew.
        /// </summary>
        internal static double GetRenderScaleX(this UIView elem)
        {
            return (double)elem.Transform.xx;
        }
        internal static double GetRenderScaleY(this UIView elem)
        {
            return (double)elem.Transform.yy;
        }
        /// <summary>
        /// Replaces only xx and copies the other five entries, so translation and any off-diagonal
        /// terms are kept. The same pattern holds for the other scale and translate setters.
        /// </summary>
        internal static void SetRenderScaleX(this UIView elem, double scaleX)
        {
            var transform = elem.Transform;
            elem.Transform = new CoreGraphics.CGAffineTransform((float)scaleX, transform.yx, transform.xy, transform.yy, transform.x0, transform.y0);
        }
        internal static void SetRenderScaleY(this UIView elem, double scaleY)
        {
            var transform = elem.Transform;
            elem.Transform = new CoreGraphics.CGAffineTransform(transform.xx, transform.yx, transform.xy, (float)scaleY, transform.x0, transform.y0);
        }
        internal static void SetRenderScale(this UIView elem, double uniformScale)
        {
            SetRenderScale(elem, uniformScale, uniformScale);
        }
        internal static void SetRenderScale(this UIView elem, double scaleX, double scaleY)
        {
            var transform = elem.Transform;
            elem.Transform = new CoreGraphics.CGAffineTransform((float)scaleX, transform.yx, transform.xy, (float)scaleY, transform.x0, transform.y0);
        }

        internal static double GetRenderTranslateX(this UIView elem)
        {
            return (double)elem.Transform.x0;
        }
        internal static double GetRenderTranslateY(this UIView elem)
        {
            return (double)elem.Transform.y0;
        }
        internal static void SetRenderTranslateX(this UIView elem, double translateX)
        {
            var transform = elem.Transform;
            elem.Transform = new CoreGraphics.CGAffineTransform(transform.xx, transform.yx, transform.xy, transform.yy, (float)translateX, transform.y0);
        }
        internal static void SetRenderTranslateY(this UIView elem, double translateY)
        {
            var transform = elem.Transform;
            elem.Transform = new CoreGraphics.CGAffineTransform(transform.xx, transform.yx, transform.xy, transform.yy, transform.x0, (float)translateY);
        }
        internal static void SetRenderTranslate(this UIView elem, double translateX, double translateY)
        {
            var transform = elem.Transform;
            elem.Transform = new CoreGraphics.CGAffineTransform(transform.xx, transform.yx, transform.xy, transform.yy, (float)translateX, (float)translateY);
        }
        /// <summary>
        /// Converts degrees to radians, so 90 becomes π/2. The whole transform is replaced, which
        /// discards any scale or translation set earlier.
        /// </summary>
        internal static void SetRenderRotation(this UIView elem, double angle)
        {
            elem.Transform = CoreGraphics.CGAffineTransform.MakeRotation((float)(angle * (Math.PI / 180.0)));
        }

        /// <summary>
        /// Marks both the intrinsic size and the layout as stale. InvalidateArrange marks only the
        /// layout.
        /// </summary>
        internal static void InvalidateMeasure(this UIView view)
        {
            view.InvalidateIntrinsicContentSize();
            view.SetNeedsLayout();
        }
        internal static void InvalidateArrange(this UIView view)
        {
            view.SetNeedsLayout();
        }
        /// <summary>
        /// Forces any pending layout pass to run now, rather than on the next update cycle.
        /// </summary>
        internal static void UpdateLayout(this UIView view)
        {
            view.LayoutIfNeeded();
        }
        internal static void InvalidateDrawing(this UIView view)
        {
            view.SetNeedsDisplay();
        }
        internal static void Arrange(this UIView view, CoreGraphics.CGRect rect)
        {
            view.Frame = rect;
        }
        /// <summary>
        /// The availableSize argument is not read. The result is always the view's own
        /// IntrinsicContentSize.
        /// </summary>
        internal static CoreGraphics.CGSize GetIntrinsicContentSize(this UIView view, CoreGraphics.CGSize availableSize)
        {
            return view.IntrinsicContentSize;
        }
        #endregion
        #region visual tree
        /// <summary>
        /// Walks the subtree depth-first in pre-order, yielding each child before its descendants.
        /// A null view yields nothing. With traverseChildren false, only direct subviews are
        /// yielded.
        /// </summary>
        internal static IEnumerable<UIView> GetChildren(this UIView view, bool includeSelf = true, bool traverseChildren = true)
        {
            if (view == null)
            {
                yield break;
            }
            if (includeSelf)
            {
                yield return view;
            }
            foreach (var child in view.Children())
            {
                yield return child;
                if (traverseChildren)
                {
                    // Passing includeSelf false keeps the child from being yielded twice.
                    // traverseChildren takes its default of true, so every deeper level is walked
                    // in full.
                    foreach (var element in child.GetChildren(false))
                    {
                        yield return element;
                    }
                }
            }
        }
        /// <summary>
        /// Yields the view itself if asked, then each Superview in turn up to the root. A null view
        /// yields nothing.
        /// </summary>
        internal static IEnumerable<UIView> GetParents(this UIView elem, bool includeSelf = true)
        {
            if (elem == null)
            {
                yield break;
            }

            if (includeSelf)
            {
                yield return elem;
            }
            for (var current = elem.GetParent(); current != null; current = current.GetParent())
            {
                yield return current;
            }
        }
        internal static UIView GetParent(this UIView current)
        {
            return current.Superview;
        }
        internal static IEnumerable<UIView> Children(this UIView view)
        {
            return view.Subviews;
        }
        internal static void AddChild(this UIView view, UIView child)
        {
            view.AddSubview(child);
        }
        /// <summary>
        /// The view argument is not used. The child is detached from whatever superview it
        /// currently has.
        /// </summary>
        internal static void RemoveChild(this UIView view, UIView child)
        {
            child.RemoveFromSuperview();
        }
        /// <summary>
        /// Returns -1 when child is not a direct subview.
        /// </summary>
        internal static int GetChildIndex<T>(this UIView view, T child) where T : UIView
        {
            return Array.IndexOf(view.Subviews, child);
        }
        internal static void ClearChildren(this UIView view)
        {
            foreach (var child in view.Subviews)
            {
                child.RemoveFromSuperview();
            }
        }
        /// <summary>
        /// Converts the frame origin from superview coordinates into window coordinates, because
        /// the target view is null. The view must have a superview.
        /// </summary>
        internal static CoreGraphics.CGPoint GetPosition(this UIView view)
        {
            return view.Superview.ConvertPointToView(view.Frame.Location, null);
        }
        /// <summary>
        /// Runs UIKit hit testing with no event and returns the deepest view containing the point,
        /// or null.
        /// </summary>
        internal static UIView HitTest(this UIView view, CoreGraphics.CGPoint point)
        {
            return view.HitTest(point, null);
        }
        #endregion
        #region actions
        /// <summary>
        /// Rendering is marshalled back to the main thread from a pool task, because UIKit drawing
        /// must run there. InvokeOnMainThread waits for the block to finish, so result is set
        /// before it is returned.
        /// </summary>
        public static async System.Threading.Tasks.Task<byte[]> GetImage(this UIView view)
        {
            return await System.Threading.Tasks.Task.Run(() =>
            {
                byte[] result = null;
                view.InvokeOnMainThread(() =>
                {
                    // Opaque false keeps transparency. Scale 0 makes UIKit use the main screen's
                    // scale, so a 100x50 view on a 2x screen gives a 200x100 PNG.
                    UIGraphics.BeginImageContextWithOptions(view.Bounds.Size, false, 0);
                    view.Layer.RenderInContext(UIGraphics.GetCurrentContext());
                    var img = UIGraphics.GetImageFromCurrentImageContext();
                    UIGraphics.EndImageContext();
                    result = img.AsPNG().ToArray();
                });
                return result;
            });
        }
        #endregion

        /// <summary>
        /// True only when the component has a site and that site reports design mode. A component
        /// with no site counts as run time.
        /// </summary>
        internal static bool IsDesignTime(this IComponent view)
        {
            return view.Site != null && view.Site.DesignMode;
        }
    }

    /// <summary>
    /// Takes the view in its constructor and immediately attaches four swipe recognizers to it.
    /// Handlers of Swipe receive the view as sender.
    /// </summary>
    internal class C1SwipeHelper
    {
        UIView _element;

        public C1SwipeHelper(UIView element)
        {
            _element = element;
            InitializeSwipe();
        }

        public event EventHandler<C1SwipeEventArgs> Swipe;

        protected void OnSwipe(C1SwipeEventArgs e)
        {
            if (Swipe != null)
            {
                Swipe(_element, e);
            }
        }

        /// <summary>
        /// One recognizer per direction is used, so each recognizer's Direction names exactly one
        /// direction and the switch in OnSwipe can match it.
        /// </summary>
        void InitializeSwipe()
        {
            var swipeRecognizer = new UISwipeGestureRecognizer(OnSwipe)
            {
                Direction = UISwipeGestureRecognizerDirection.Left
            };
            var swipeRecognizerRight = new UISwipeGestureRecognizer(OnSwipe)
            {
                Direction = UISwipeGestureRecognizerDirection.Right
            };
            var swipeRecognizerUp = new UISwipeGestureRecognizer(OnSwipe)
            {
                Direction = UISwipeGestureRecognizerDirection.Up
            };
            var swipeRecognizerDown = new UISwipeGestureRecognizer(OnSwipe)
            {
                Direction = UISwipeGestureRecognizerDirection.Down,
            };

            _element.AddGestureRecognizer(swipeRecognizer);
            _element.AddGestureRecognizer(swipeRecognizerRight);
            _element.AddGestureRecognizer(swipeRecognizerUp);
            _element.AddGestureRecognizer(swipeRecognizerDown);
        }

        /// <summary>
        /// Does nothing. The four recognizers stay attached to the element.
        /// </summary>
        public void FinalizeHelper()
        {
        }

        /// <summary>
        /// Maps the recognizer's single direction to the matching C1SwipeDirection. Any other
        /// direction value raises no event.
        /// </summary>
        void OnSwipe(UISwipeGestureRecognizer recognizer)
        {
            switch (recognizer.Direction)
            {
                case UISwipeGestureRecognizerDirection.Right:
                    OnSwipe(new C1SwipeEventArgs(_element, recognizer, C1SwipeDirection.Right));
                    break;
                case UISwipeGestureRecognizerDirection.Left:
                    OnSwipe(new C1SwipeEventArgs(_element, recognizer, C1SwipeDirection.Left));
                    break;
                case UISwipeGestureRecognizerDirection.Up:
                    OnSwipe(new C1SwipeEventArgs(_element, recognizer, C1SwipeDirection.Up));
                    break;
                case UISwipeGestureRecognizerDirection.Down:
                    OnSwipe(new C1SwipeEventArgs(_element, recognizer, C1SwipeDirection.Down));
                    break;
            }
        }
    }
    
    /// <summary>
    /// Adds the swipe direction to the element and recognizer passed to the base class.
    /// </summary>
    internal  class C1SwipeEventArgs : GaldaZoEventArgs
    {
        public C1SwipeEventArgs(UIView element, UIGestureRecognizer originalArgs, C1SwipeDirection direction)
            : base(element, originalArgs)
        {
            Direction = direction;
        }

        public C1SwipeDirection Direction { get; private set; }
    }
}

namespace C1.iOS.Core
{
    static class MathEx
    {
        /// <summary>
        /// Compares by Ticks and builds the result from the ticks alone, so the returned DateTime
        /// has Kind Unspecified.
        /// </summary>
        public static DateTime Min(DateTime date1, DateTime date2)
        {
            return new DateTime(Math.Min(date1.Ticks, date2.Ticks));
        }
        public static DateTime Max(DateTime date1, DateTime date2)
        {
            return new DateTime(Math.Max(date1.Ticks, date2.Ticks));
        }
        /// <summary>
        /// Shifts a negative remainder into range, so for positive m the result lies in [0, m). For
        /// example, -7 % 3 is -1, which becomes 2.
        /// </summary>
        public static int AbsMod(this int x, int m)
        {
            int r = x % m;
            return r < 0 ? r + m : r;
        }

        /// <summary>
        /// Throws on an empty array. Starting from the lowest finite double means any element
        /// replaces the start value.
        /// </summary>
        internal static double Max(params double[] values)
        {
            if (values.Length < 1)
            {
                throw new ArgumentException("values should have at least one element");
            }
            double max = double.MinValue;
            foreach (var value in values)
            {
                max = Math.Max(max, value);
            }
            return max;
        }
        internal static int Max(params int[] values)
        {
            if (values.Length < 1)
            {
                throw new ArgumentException("values should have at least one element");
            }
            var max = int.MinValue;
            foreach (var value in values)
            {
                max = Math.Max(max, value);
            }
            return max;
        }

        /// <summary>
        /// Clamps value into [min, max]. The flag matters only when min &gt; max. With min 10, max
        /// 5 and value 7, maxPriority gives Min(5, Max(10, 7)) = 5, and otherwise Max(10, Min(5,
        /// 7)) = 10.
        /// </summary>
        internal static int Between(int min, int max, int value, bool maxPriority = true)
        {
            if (maxPriority)
            {
                return Math.Min(max, Math.Max(min, value));
            }
            else
            {
                return Math.Max(min, Math.Min(max, value));
            }
        }
        internal static double Between(double min, double max, double value, bool maxPriority = true)
        {
            if (maxPriority)
            {
                return Math.Min(max, Math.Max(min, value));
            }
            else
            {
                return Math.Max(min, Math.Min(max, value));
            }
        }
        internal static float Between(float min, float max, float value, bool maxPriority = true)
        {
            if (maxPriority)
            {
                return Math.Min(max, Math.Max(min, value));
            }
            else
            {
                return Math.Max(min, Math.Min(max, value));
            }
        }
    }

    static class RectEx
    {
        /// <summary>
        /// Narrows to float and grows the rectangle in place through ref, by width on each side
        /// horizontally and height on each side vertically.
        /// </summary>
        internal static void Inflate(ref CoreGraphics.CGRect rect, double width, double height)
        {
            rect.Inflate((float)width, (float)height);
        }
        internal static CoreGraphics.CGRect Union(CoreGraphics.CGRect rect1, CoreGraphics.CGRect rect2)
        {
            return CoreGraphics.CGRect.Union(rect1, rect2);
        }
    }
    
    static class StringEx
    {
        /// <summary>
        /// Inserts a space before an uppercase letter that directly follows a lowercase one.
        /// "myHTTPValue" becomes "My HTTPValue", because the run of capitals adds no spaces. Null,
        /// empty or whitespace-only input returns an empty string.
        /// </summary>
        public static string SplitCamel(this string s, bool capitalizeFirst = true)
        {
            var sb = new System.Text.StringBuilder();
            if (!string.IsNullOrWhiteSpace(s))
            {
                bool isPrevCharLower = false;
                for (int i = 0; i < s.Length; i++)
                {
                    var c = s[i];
                    if (char.IsUpper(c) && isPrevCharLower)
                    {
                        sb.Append(' ');
                    }
                    // Digits and symbols count as not lowercase, so "a1B" gets no space before B.
                    isPrevCharLower = char.IsLower(c);
                    // The builder is empty only before the first append, so only the first
                    // character is uppercased.
                    if (capitalizeFirst && sb.Length == 0)
                    {
                        c = char.ToUpper(c);
                    }
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }
    }
}
