/*
 * Wraps WPF element members behind platform-neutral extension methods, so shared control code can
 * change hit testing, opacity, visibility, clipping, brushes, fonts, margins and render transforms
 * without calling WPF APIs directly. The same methods also walk and edit the visual and panel
 * trees. Most methods forward a single property or call. The ones with logic are the clip setter,
 * which reuses an existing rectangle clip, and the transform helpers, which only act on a
 * transform already found in RenderTransform. The child and parent walkers are lazy iterators. Two
 * small helpers at the end wrap visual state changes with a clearer error and parse XAML strings
 * into typed objects.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Controls.Primitives;
using System.Xml;
using System.Windows.Markup;
using System.Windows.Automation.Text;
using SmartAssembly.Attributes;

#region Type Converters
namespace C1.WPF.Core
{
    /// <summary>
    /// Exposes VerticalAlignment values as static fields that code can reach through this class
    /// name. The fields are mutable statics, so assigning one changes what every later reader sees.
    /// </summary>
    internal static class VerticalAlignmentEx
    {
        public static global::System.Windows.VerticalAlignment Center = global::System.Windows.VerticalAlignment.Center;
        public static global::System.Windows.VerticalAlignment Stretch = global::System.Windows.VerticalAlignment.Stretch;
        public static global::System.Windows.VerticalAlignment Bottom = global::System.Windows.VerticalAlignment.Bottom;
        public static global::System.Windows.VerticalAlignment Top = global::System.Windows.VerticalAlignment.Top;
    }
}
#endregion Type Converters

#region Extensions

namespace C1.WPF.Core
{
    public static partial class ViewEx
    {
#region IFrameworkView

        /// <summary>
        /// Maps "user interaction enabled" onto IsHitTestVisible. When it is false, hit testing
        /// skips the element and its subtree, so mouse input reaches elements beneath it.
        /// </summary>
        internal static bool IsUserInteractionEnabled(this FrameworkElement view)
        {
            return view.IsHitTestVisible;
        }

        internal static void  SetUserInteractionEnabled(this FrameworkElement view, bool userInteractionEnabled)
        {
            view.IsHitTestVisible = userInteractionEnabled;
        }

        /// <summary>
        /// Alpha is the element's Opacity, on the 0 to 1 scale WPF uses.
        /// </summary>
        internal static double GetAlpha(this FrameworkElement view)
        {
            return view.Opacity;
        }

        internal static void SetAlpha(this FrameworkElement view, double alpha)
        {
            view.Opacity = alpha;
        }

        /// <summary>
        /// Only Visibility.Visible counts, so both Hidden and Collapsed report false here.
        /// </summary>
        internal static bool IsVisible(this FrameworkElement view)
        {
            return view.Visibility == Visibility.Visible;
        }

        internal static void SetVisible(this FrameworkElement view, bool visible)
        {
            // Hiding uses Collapsed rather than Hidden, so the element gives up its layout space
            // as well as no longer drawing.
            view.Visibility = visible ? Visibility.Visible : Visibility.Collapsed;
        }

        internal static void SetClipToBounds(this FrameworkElement view, bool clipToBounds)
        {
            view.ClipToBounds = clipToBounds;
        }

        internal static void SetClipToRect(this FrameworkElement view, Rect? rect)
        {
            // A value clips the element to that rectangle in its own coordinates. Null removes any
            // clip, including one that was not set through this method.
            if(rect.HasValue)
            {
                // An existing RectangleGeometry clip is reused and only its Rect is updated. Any
                // other geometry kind, or no clip at all, is replaced by a new RectangleGeometry.
                var rectGeo = view.Clip as RectangleGeometry;
                if (rectGeo == null)
                {
                    view.Clip = rectGeo = new RectangleGeometry();
                }
                rectGeo.Rect = rect.Value;
            }
            else
            {
                view.Clip = null;
            }
        }

#endregion IFrameworkView

#region IView

        /// <summary>
        /// Null is assigned as it is, which leaves the control with no background brush.
        /// </summary>
        internal static void SetBackground(this Control view, Brush color)
        {
            view.Background = color;
        }

        internal static void SetForeground(this Control view, Brush color)
        {
            // Null clears the local value rather than assigning null, so Foreground falls back to
            // its styled or inherited value.
            if (color == null)
            {
                view.ClearValue(Control.ForegroundProperty);
            }
            else
            {
                view.Foreground = color;
            }
        }

        internal static bool Focus(this Control view)
        {
            return view.Focus();
        }

        /// <summary>
        /// Builds a Thickness with the same length on all four sides through ThicknessEx.Create and
        /// forwards it to the Thickness overload.
        /// </summary>
        internal static void SetMargin(this FrameworkElement view, double uniformLength)
        {
            view.SetMargin(ThicknessEx.Create(uniformLength));
        }

        internal static void SetMargin(this FrameworkElement view, Thickness thickness)
        {
            view.Margin = thickness;
        }

        internal static Thickness GetMargin(this FrameworkElement view)
        {
            return view.Margin;
        }

        internal static void SetPadding(this FrameworkElement view, Thickness thickness)
        {
            // Padding exists only on Control. For other elements, such as panels, the call changes
            // nothing.
            if (view is Control control)
                control.Padding = thickness;
        }

        internal static void SetAlignments(this FrameworkElement view, HorizontalAlignment horizontalAlignment, VerticalAlignment verticalAlignment)
        {
            view.HorizontalAlignment = horizontalAlignment;
            view.VerticalAlignment = verticalAlignment;
        }

        /// <summary>
        /// Applies only the parts of the font that are set. Size is copied when it passes IsFinite,
        /// so NaN keeps the current size. Family is copied when the name is not blank. Weight and
        /// style are always copied.
        /// </summary>
        internal static void SetFont(this Control view, C1Font font)
        {
            if (font.FontSize.IsFinite())
                view.FontSize = font.FontSize;
            if (!string.IsNullOrWhiteSpace(font.FontFamily))
                view.FontFamily = new FontFamily(font.FontFamily);
            view.FontWeight = font.FontWeight;
            view.FontStyle = font.FontStyle;
        }

        internal static bool IsRTL(this Control view)
        {
            return view.FlowDirection == FlowDirection.RightToLeft;
        }

        /// <summary>
        /// Returns ScaleX of the ScaleTransform that GetTransform finds in RenderTransform. Returns
        /// 1, meaning no scaling, when none is found.
        /// </summary>
        internal static double GetRenderScaleX(this FrameworkElement elem)
        {
            var transform = elem.RenderTransform.GetTransform<ScaleTransform>();
            if (transform != null)
            {
                return transform.ScaleX;
            }
            return 1;
        }
        internal static double GetRenderScaleY(this FrameworkElement elem)
        {
            var transform = elem.RenderTransform.GetTransform<ScaleTransform>();
            if (transform != null)
            {
                return transform.ScaleY;
            }
            return 1;
        }
        /// <summary>
        /// These setters do nothing when RenderTransform yields no ScaleTransform and never create
        /// one. A scale transform must already be in place for a new scale to show.
        /// </summary>
        internal static void SetRenderScaleX(this FrameworkElement elem, double scaleX)
        {
            var transform = elem.RenderTransform.GetTransform<ScaleTransform>();
            if (transform != null)
            {
                transform.ScaleX = scaleX;
            }
        }
        internal static void SetRenderScaleY(this FrameworkElement elem, double scaleY)
        {
            var transform = elem.RenderTransform.GetTransform<ScaleTransform>();
            if (transform != null)
            {
                transform.ScaleY = scaleY;
            }
        }

        /// <summary>
        /// Applies one factor to both axes; for example, 2 becomes ScaleX 2 and ScaleY 2.
        /// </summary>
        internal static void SetRenderScale(this FrameworkElement elem, double uniformScale)
        {
            elem.SetRenderScale(uniformScale, uniformScale);
        }

        internal static void SetRenderScale(this FrameworkElement elem, double scaleX, double scaleY)
        {
            var transform = elem.RenderTransform.GetTransform<ScaleTransform>();
            if (transform != null)
            {
                transform.ScaleX = scaleX;
                transform.ScaleY = scaleY;
            }
        }

        /// <summary>
        /// Returns 0, meaning no offset, when no TranslateTransform is found, matching the identity
        /// default of the scale getters.
        /// </summary>
        internal static double GetRenderTranslateX(this FrameworkElement elem)
        {
            var translateTransform = elem.RenderTransform.GetTransform<TranslateTransform>();
            if (translateTransform != null)
            {
                return translateTransform.X;
            }
            return 0;
        }
        internal static double GetRenderTranslateY(this FrameworkElement elem)
        {
            var translateTransform = elem.RenderTransform.GetTransform<TranslateTransform>();
            if (translateTransform != null)
            {
                return translateTransform.Y;
            }
            return 0;
        }
        /// <summary>
        /// Like the scale setters, the translate setters change nothing unless GetTransform finds a
        /// TranslateTransform in RenderTransform.
        /// </summary>
        internal static void SetRenderTranslateX(this FrameworkElement elem, double translateX)
        {
            var translateTransform = elem.RenderTransform.GetTransform<TranslateTransform>();
            if (translateTransform != null)
            {
                translateTransform.X = translateX;
            }
        }
        internal static void SetRenderTranslateY(this FrameworkElement elem, double translateY)
        {
            var translateTransform = elem.RenderTransform.GetTransform<TranslateTransform>();

            if (translateTransform != null)
            {
                translateTransform.Y = translateY;
            }
        }
        internal static void SetRenderTranslate(this FrameworkElement elem, double translateX, double translateY)
        {
            var translateTransform = elem.RenderTransform.GetTransform<TranslateTransform>();
            if (translateTransform != null)
            {
                translateTransform.X = translateX;
                translateTransform.Y = translateY;
            }
        }

        // Rotate
        internal static double GetRenderRotation(this FrameworkElement elem)
        {
            // Reads the Angle of the found RotateTransform, or returns 0 when there is none. The
            // setter below likewise does nothing without one.
            var rotateTransform = elem.RenderTransform.GetTransform<RotateTransform>();
            if (rotateTransform != null)
            {
                return rotateTransform.Angle;
            }
            return 0;
        }
        internal static void SetRenderRotation(this FrameworkElement elem, double angle)
        {
            var rotateTransform = elem.RenderTransform.GetTransform<RotateTransform>();
            if (rotateTransform != null)
            {
                rotateTransform.Angle = angle;
            }
        }

#endregion IView

#region IView

        #region Size & Position

        internal static double GetActualWidth(this FrameworkElement view)
        {
            return view.ActualWidth;
        }

        internal static double GetActualHeight(this FrameworkElement view)
        {
            return view.ActualHeight;
        }

        internal static void InvalidateMeasure(this FrameworkElement view)
        {
            view.InvalidateMeasure();
        }

        internal static void InvalidateArrange(this FrameworkElement view)
        {
            view.InvalidateArrange();
        }

        internal static void UpdateLayout(this FrameworkElement view)
        {
            view.UpdateLayout();
        }

        internal static void InvalidateDrawing(this FrameworkElement view)
        {
            view.InvalidateVisual();
        }

        /// <summary>
        /// Runs a measure pass with the given constraint and returns the resulting DesiredSize.
        /// This updates the element's stored DesiredSize as a side effect, while GetDesiredSize
        /// only reads the last result.
        /// </summary>
        internal static Size GetMeasureSize(this FrameworkElement view, Size availableSize)
        {
            view.Measure(availableSize);
            return view.DesiredSize;
        }

        internal static Size GetDesiredSize(this FrameworkElement view)
        {
            return view.DesiredSize;
        }

        internal static void Arrange(this FrameworkElement view, Rect rect)
        {
            view.Arrange(rect);
        }

        /// <summary>
        /// Sizes the element explicitly and sets Canvas.Left and Canvas.Top. The position takes
        /// effect only when the parent is a Canvas, but the fixed Width and Height replace
        /// automatic sizing wherever the element sits.
        /// </summary>
        internal static void ArrangeInCanvas(this FrameworkElement view, Rect rect)
        {
            view.Width = rect.Width;
            view.Height = rect.Height;
            Canvas.SetLeft(view, rect.Left);
            Canvas.SetTop(view, rect.Top);
        }

        #endregion Size & Position

        #region Misc

        internal static void SetZIndex(this FrameworkElement view, float zIndex)
        {
            // The float is cast to int, which truncates toward zero: 2.7 becomes 2 and -1.5
            // becomes -1, so close fractional values share one order.
            Panel.SetZIndex(view, (int)zIndex);
        }

        #endregion Misc

        #region Child & Parent

        /// <summary>
        /// A lazy, depth-first, pre-order walk over Children. For A with children B and D, where B
        /// has child C, it yields A, B, C, D; A is left out when includeSelf is false. With
        /// recursive false, only the direct children follow. A null view yields nothing, which also
        /// ends recursion into any null entry that Children returns.
        /// </summary>
        internal static IEnumerable<FrameworkElement> GetChildren(this FrameworkElement view, bool includeSelf = true, bool recursive = true)
        {
            if (view == null)
                yield break;

            if (includeSelf)
                yield return view;

            var current = view;
            foreach(var child in view.Children())
            {
                yield return child;

                if (recursive)
                {
                    foreach(var c in child.GetChildren(false, true))
                    {
                        yield return c;
                    }
                }
            }
        }

        /// <summary>
        /// Yields all ancestors, nearest first, without the element itself.
        /// </summary>
        public static IEnumerable<FrameworkElement> GetAllParents(this FrameworkElement elem)
        {
            return elem.GetParents(false);
        }

        internal static IEnumerable<FrameworkElement> GetParents(this FrameworkElement elem, bool includeSelf = true)
        {
            if (elem == null)
                yield break;

            if (includeSelf)
                yield return elem;

            var current = elem;
            // Climbs with VisualTreeHelper.GetParent. The walk ends at the root, or at the first
            // ancestor that is not a FrameworkElement, because GetParent then returns null.
            while ((current = current.GetParent()) != null)
            {
                yield return current;
            }
        }

        internal static FrameworkElement GetParent(this FrameworkElement current)
        {
            return VisualTreeHelper.GetParent(current) as FrameworkElement;
        }

        /// <summary>
        /// Chooses the child source by element kind: a Panel's Children collection, a Decorator's
        /// single Child, or otherwise the visual children. Entries that are not FrameworkElement
        /// come out as null.
        /// </summary>
        internal static IEnumerable<FrameworkElement> Children(this FrameworkElement view)
        {
            if (view is Panel panel)
            {
                foreach (var child in panel.Children)
                {
                    yield return child as FrameworkElement;
                }
            }
            else if (view is Decorator decorator && decorator.Child != null)
            {
                yield return decorator.Child as FrameworkElement;
            }
            else
            {
                // Reached for non-panel elements and for a Decorator whose Child is null. A
                // templated control shows its template root here.
                for(int i = 0; i < VisualTreeHelper.GetChildrenCount(view); i++)
                {
                    var child = VisualTreeHelper.GetChild(view, i);
                    yield return child as FrameworkElement;
                }
            }
        }

        internal static void AddChild(this Panel view, FrameworkElement child)
        {
            view.Children.Add(child);
        }

        internal static void InsertChild(this Panel view, int index, FrameworkElement child)
        {
            view.Children.Insert(index, child);
        }

        internal static void RemoveChild(this Panel view, FrameworkElement child)
        {
            view.Children.Remove(child);
        }

        /// <summary>
        /// Returns the child's position in the panel's Children, or -1 when it is not there.
        /// </summary>
        internal static int GetChildIndex<T>(this Panel view, T child)
            where T : FrameworkElement
        {
            return view.Children.IndexOf(child);
        }

        internal static void ClearChildren(this Panel view)
        {
            view.Children.Clear();
        }

        #endregion Child & Parent

        #region Hit test

        /// <summary>
        /// Maps the element's top-left corner into the coordinates of the application's main
        /// window. It needs Application.Current.MainWindow to be set and to share a visual tree
        /// with the element.
        /// </summary>
        internal static Point GetPosition(this FrameworkElement view)
        {
            return view.TransformToVisual(Application.Current.MainWindow).Transform(new Point(0, 0));
        }

        internal static FrameworkElement HitTest(this FrameworkElement view, Point point, double zoomScale = 1.0)
        {
            // Hit tests at a point given in the view's own coordinates and returns the topmost hit
            // visual if it is a FrameworkElement. Returns null when nothing is hit or the hit
            // visual is some other Visual type.
            return VisualTreeHelper.HitTest(view, point)?.VisualHit as FrameworkElement;
        }

#endregion Hit test

#endregion IView

        /// <summary>
        /// Reports whether the element is being shown by a XAML designer rather than by a running
        /// application.
        /// </summary>
        internal static bool IsDesignTime(this FrameworkElement view)
        {
            return DesignerProperties.GetIsInDesignMode(view);
        }
    }
}
#endregion Extensions

namespace C1.WPF.Core
{
    [DoNotObfuscateType]
    internal static class VisualStateManagerEx
    {
        /// <summary>
        /// Any failure from VisualStateManager.GoToState is rethrown as InvalidOperationException
        /// naming the state and the control type, for example "Cannot go to state Pressed in
        /// MyButton", with the original exception as InnerException. The bool that GoToState
        /// returns is discarded, so a missing state that does not throw goes unreported.
        /// </summary>
        public static void GoToState(this Control control, string stateName, bool useTransitions)
        {
            try
            {
                VisualStateManager.GoToState(control, stateName, useTransitions);
            }
            catch (Exception ex)
            {
                throw new InvalidOperationException(string.Format(System.Globalization.CultureInfo.CurrentCulture,
                    "Cannot go to state {0} in {1}.\nPlease verify you have this state in the Style and all the storyboards reference existing elements in the template.",
                    stateName,
                    control.GetType().Name), ex);
            }
        }
    }
}

namespace C1.WPF.Core
{
    [DoNotObfuscateType]
    internal static class XamlReaderEx
    {
        /// <summary>
        /// Reads the XAML string through an XmlReader and casts the root object to T. A root of
        /// another type makes the cast throw InvalidCastException, and malformed XAML throws from
        /// XamlReader.Load.
        /// </summary>
        internal static T Parse<T>(string strXaml)
            where T : class
        {
            return (T)XamlReader.Load(XmlReader.Create(new StringReader(strXaml)));
        }
    }
}
