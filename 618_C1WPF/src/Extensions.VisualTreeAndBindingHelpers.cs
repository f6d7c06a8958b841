/*
 * Helpers for WPF elements: walking up the visual tree and across open popups, removing an element
 * from its container, intersecting clip rectangles along a parent chain, building and evaluating
 * bindings from lambda expressions, invalidating layout recursively, scrolling a ScrollViewer to a
 * rectangle, rectangle and matrix arithmetic, and converting between full-width and half-width
 * characters. Most methods are independent and keep no state. GetAccumulatedClip takes its parent
 * chain from GetParentsPopup. The From and SetBinding overloads turn a property lambda into a path
 * string. BindingEx.Execute(Type) reaches the generic Execute<T> by reflection, so the two must
 * keep the same name and matching parameter lists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using Windows = global::System.Windows;

namespace C1.WPF
{
    [SmartAssembly.Attributes.DoNotObfuscateType]
    public static class Extensions
    {
        /// <summary>
        /// Returns the first element from GetParents that is a T, or null when none matches; the
        /// trailing `as T` cannot fail because the predicate has already checked the type.
        /// </summary>
        public static T FindParent<T>(this FrameworkElement elem) where T : FrameworkElement
        {
            return elem.GetParents().FirstOrDefault(e => e is T) as T;
        }

        /// <summary>
        /// Copies the GetParents sequence into a new list, so later changes to the tree do not
        /// alter the returned list.
        /// </summary>
        public static IList<FrameworkElement> GetAllParents(this FrameworkElement elem)
        {
            return elem.GetParents().ToList();
        }

        /// <summary>
        /// Searches the groups attached to each element yielded by GetParents(true), in that order,
        /// and returns the first whose Name equals groupName by exact, case-sensitive comparison,
        /// or null. When several elements declare a group with the same name, the one yielded
        /// earlier wins.
        /// </summary>
        public static VisualStateGroup GetVisualStateGroup(this FrameworkElement root, string groupName)
        {
            var parents = root.GetParents(true);
            foreach (FrameworkElement parent in parents)
            {
                var vs = VisualStateManager.GetVisualStateGroups(parent);
                foreach (var o in vs)
                {
                    var group = o as VisualStateGroup;
                    if (group != null && group.Name == groupName) return group;
                }
            }
            return null;
        }

        /// <summary>
        /// Builds the chain from current upward, with current first and the topmost element reached
        /// last. GetAccumulatedClip relies on that last entry as its common coordinate root. A null
        /// start returns an empty list.
        /// </summary>
        internal static List<FrameworkElement> GetParentsPopup(this FrameworkElement current)
        {
            var list = new List<FrameworkElement>();
            while (current != null)
            {
                list.Add(current);

                var parent = VisualTreeHelper.GetParent(current) as FrameworkElement;
                if (parent != null)
                {
                    current = parent;
                }
                else
                {
                    // With no FrameworkElement visual parent, the walk crosses from a popup's
                    // child to the popup's logical parent, but only while the popup is open; a
                    // closed popup or any other host ends the chain.
                    var popup = current.Parent as Popup;
                    if (popup != null && popup.IsOpen)
                    {
                        // This cast throws if the popup's Parent is not a FrameworkElement; a null
                        // Parent ends the loop at the next while check.
                        current = (FrameworkElement)popup.Parent;
                    }
                    else
                    {
                        break;
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Detaches elem from its visual parent using the member that matches the parent's type. A
        /// null element, or one with no visual parent, is left alone.
        /// </summary>
        internal static void RemoveFromParent(this FrameworkElement elem)
        {
            if (elem == null) return;
            var parent = VisualTreeHelper.GetParent(elem);
            if (parent == null) return;
            // Content hosts have their Content cleared outright, while a Border receives a fresh
            // empty Border as its child rather than null.
            if (parent is Panel)
            {
                (parent as Panel).Children.Remove(elem);
            }
            else if (parent is ContentControl)
            {
                (parent as ContentControl).Content = null;
            }
            else if (parent is ContentPresenter)
            {
                (parent as ContentPresenter).Content = null;
            }
            else if (parent is ItemsControl)
            {
                (parent as ItemsControl).Items.Remove(elem);
            }
            else if (parent is Border)
            {
                (parent as Border).Child = new Border();
            }
            else if (parent is Popup)
            {
                (parent as Popup).Child = null;
            }
            else
            {
                // Any other parent type, for example a Decorator other than Border, raises
                // ArgumentException naming that type.
                throw new ArgumentException(string.Format("Cannot remove an element from a {0}", parent.GetType().Name));
            }
        }

        /// <summary>
        /// Intersects clip regions along the parent chain into one rectangle in root coordinates,
        /// then shifts it so that location becomes the origin. accumClip starts as the full root
        /// size. For each chain element, the explicit Clip bounds, the layout clip and optionally
        /// the render size are offset by the element's position and intersected into accumClip.
        /// </summary>
        internal static Windows.Rect GetAccumulatedClip(this FrameworkElement element, Windows.Point location, Predicate<FrameworkElement> clipParentRenderSize = null)
        {
            var root = element.C1GetRootVisual() as FrameworkElement;
            var accumClip = new Windows.Rect(0, 0, root.ActualWidth, root.ActualHeight);

            // Moves clip by local and intersects it into accumClip. Right and bottom are read
            // before X and Y change, and width and height clamp at zero, so disjoint rectangles
            // give an empty area, not a negative size. Example: accumClip (0,0,100,100) and clip
            // (0,0,50,50) at local (80,10) give right=100, bottom=60, so the result is
            // (80,10,20,50).
            var appendRect = new Action<Windows.Rect, Windows.Point>((clip, local) =>
                                                                {
                                                                    clip.X += local.X;
                                                                    clip.Y += local.Y;

                                                                    var right = Math.Min(accumClip.Right, clip.Right);
                                                                    var bottom = Math.Min(accumClip.Bottom, clip.Bottom);

                                                                    accumClip.X = Math.Max(accumClip.X, clip.X);
                                                                    accumClip.Y = Math.Max(accumClip.Y, clip.Y);
                                                                    accumClip.Width = Math.Max(right - accumClip.X, 0);
                                                                    accumClip.Height = Math.Max(bottom - accumClip.Y, 0);
                                                                });

            var validElements = element.GetParentsPopup();
            foreach (var elem in validElements)
            {
                // Expresses each element's origin in the coordinates of the last, topmost chain
                // entry, so every clip is offset into one shared space; validElements.Last() is
                // evaluated on every pass.
                var pt = elem.C1TransformToVisual(validElements.Last()).Transform(default(Windows.Point));

                if (elem.Clip != null) appendRect(elem.Clip.Bounds, pt);

                // The layout clip may be null, so it is intersected only when present.
                var layoutClip = LayoutInformation.GetLayoutClip(elem);

                if (layoutClip != null) appendRect(layoutClip.Bounds, pt);

                // With no predicate, every element's RenderSize clips the result; a predicate lets
                // the caller exempt elements whose rendered bounds should not cut it.
                if (clipParentRenderSize == null || clipParentRenderSize(elem))
                    appendRect(new Windows.Rect(0, 0, elem.RenderSize.Width, elem.RenderSize.Height), pt);
            }

            // Because rect.X equals accumClip.X - location.X, Width reduces to accumClip.Width,
            // and Height likewise. Example: accumClip (80,10,20,50) with location (30,5) gives
            // (50,5,20,50).
            var rect = new Windows.Rect();
            rect.X = accumClip.X - location.X;
            rect.Y = accumClip.Y - location.Y;

            rect.Width = accumClip.Width + accumClip.X - location.X - rect.X;
            rect.Height = accumClip.Height + accumClip.Y - location.Y - rect.Y;
            return rect;
        }

        /// <summary>
        /// Finds the element's origin in root coordinates and passes it as location, so the result
        /// is relative to the element itself. If that transform throws ArgumentException, an
        /// all-zero Rect is returned instead.
        /// </summary>
        internal static Windows.Rect GetAccumulatedClip(this FrameworkElement element, Predicate<FrameworkElement> clipParentRenderSize = null)
        {
            var location = default(Windows.Point);
            try
            {
                location = element.C1TransformToVisual(element.C1GetRootVisual()).Transform(new Windows.Point(0, 0));
            }
            catch (ArgumentException)
            {
                return default(Windows.Rect);
            }
            return element.GetAccumulatedClip(location, clipParentRenderSize);
        }

        /// <summary>
        /// Binds the element's IME-enabled flag and preferred IME state to the same properties on
        /// source. Each property gets its own Binding instance, which is why b is created again.
        /// </summary>
        internal static void BindInputMethodProperties(this FrameworkElement element, FrameworkElement source)
        {
            Binding b = new Binding();
            b.Source = source;
            b.Path = new PropertyPath(InputMethod.IsInputMethodEnabledProperty);
            element.SetBinding(InputMethod.IsInputMethodEnabledProperty, b);

            b = new Binding();
            b.Source = source;
            b.Path = new PropertyPath(InputMethod.PreferredImeStateProperty);
            element.SetBinding(InputMethod.PreferredImeStateProperty, b);
        }

        internal static Size ActualSize(this FrameworkElement element)
        {
            return new Size(element.ActualWidth, element.ActualHeight);
        }

        /// <summary>
        /// Copies each plain Setter of style onto element as a local value instead of assigning the
        /// Style. OfType skips every other SetterBase kind, and triggers are not applied. A
        /// DoubleCollection value is copied into a new collection, so the element gets its own
        /// instance rather than the style's.
        /// </summary>
        internal static void ApplyStyle(this FrameworkElement element, Style style)
        {
            foreach (Setter setter in style.Setters.OfType<Setter>())
            {
                var value = setter.Value;
                if (setter.Value is DoubleCollection)
                {
                    var collection = new DoubleCollection();
                    foreach (var v in setter.Value as DoubleCollection)
                        collection.Add(v);
                    value = collection;
                }
                element.SetValue(setter.Property, value);
            }
        }

#region Binding
        /// <summary>
        /// Fills an empty Binding with source, a path derived from the lambda by
        /// ObjectEx.GetPropertyPath, and an optional converter, then returns the same binding for
        /// chaining. The asserts, which run only in debug builds, require that Source and Path were
        /// not set beforehand.
        /// </summary>
        internal static System.Windows.Data.Binding From<T>(this System.Windows.Data.Binding binding,
                                                            T source,
                                                            System.Linq.Expressions.Expression<Func<T, object>> expr,
                                                            System.Windows.Data.IValueConverter converter = null)
        {
            Debug.Assert(binding.Source == null);
            Debug.Assert(binding.Path == null || binding.Path.Path == "");

            binding.Source = source;
            binding.Path = new System.Windows.PropertyPath(ObjectEx.GetPropertyPath(expr));
            if (converter != null)
                binding.Converter = converter;
            return binding;
        }

        /// <summary>
        /// Path-only variant that leaves Source untouched, so the binding resolves against whatever
        /// Source the caller sets, or against the DataContext if none is set.
        /// </summary>
        internal static System.Windows.Data.Binding From<T>(this System.Windows.Data.Binding binding,
                                                            System.Linq.Expressions.Expression<Func<T, object>> expr)
        {
            Debug.Assert(binding.Path == null || binding.Path.Path == "");
            binding.Path = new System.Windows.PropertyPath(ObjectEx.GetPropertyPath(expr));
            return binding;
        }

        /// <summary>
        /// Both public overloads forward to the five-argument SetBinding, passing null when no
        /// converter is given and false for its final flag.
        /// </summary>
        public static void SetBinding<T>(this FrameworkElement target,
                                               DependencyProperty dp,
                                               T source,
                                               System.Linq.Expressions.Expression<Func<T, object>> expr)
        {
            target.SetBinding(dp, source, expr, null, false);
        }

        public static void SetBinding<T>(this FrameworkElement target,
                                               DependencyProperty dp,
                                               T source,
                                               System.Linq.Expressions.Expression<Func<T, object>> expr,
                                               System.Windows.Data.IValueConverter converter)
        {
            target.SetBinding(dp, source, expr, converter, false);
        }

#endregion Binding
        /// <summary>
        /// Calls InvalidateMeasure on target and then, depth-first, on every FrameworkElement
        /// descendant. A child that is not a FrameworkElement stops descent down that branch, so
        /// FrameworkElements below it are not reached.
        /// </summary>
        internal static void InvalidateVisualTree(this FrameworkElement target)
        {
            target.InvalidateMeasure();
            for (var i = 0; i < VisualTreeHelper.GetChildrenCount(target); i++)
            {
                var t = VisualTreeHelper.GetChild(target, i) as FrameworkElement;
                if (t != null)
                {
                    t.InvalidateVisualTree();
                }
            }
        }

        /// <summary>
        /// Invalidates measure on each element that GetParents(true) yields for from, stopping
        /// right after target. If target is not among them, every yielded element is invalidated.
        /// </summary>
        internal static void InvalidateVisualTree(this FrameworkElement target, FrameworkElement from)
        {
            foreach (var p in from.GetParents(true))
            {
                p.InvalidateMeasure();
                if (p == target) break;
            }
        }

        /// <summary>
        /// The same depth-first walk as InvalidateVisualTree, but it invalidates arrange instead of
        /// measure.
        /// </summary>
        internal static void InvalidateVisualTreeArrange(this FrameworkElement target)
        {
            target.InvalidateArrange();
            for (var i = 0; i < VisualTreeHelper.GetChildrenCount(target); i++)
            {
                var t = VisualTreeHelper.GetChild(target, i) as FrameworkElement;
                if (t != null)
                {
                    t.InvalidateVisualTreeArrange();
                }
            }
        }

        /// <summary>
        /// Maps elem into the viewer starting from the point (HorizontalOffset, VerticalOffset)
        /// instead of the element's origin, which adds the current offsets and puts the rectangle
        /// in content coordinates. Example: an element drawn 20 px below the viewport top while
        /// VerticalOffset is 100 maps to Y=120.
        /// </summary>
        internal static void ScrollIntoView(this ScrollViewer sv, FrameworkElement elem)
        {
            var p = elem.C1TransformToVisual(sv).Transform(new Point(sv.HorizontalOffset, sv.VerticalOffset));
            var r = new Rect(p, new Point(p.X + elem.ActualWidth, p.Y + elem.ActualHeight));
            sv.ScrollIntoView(r);
        }

        /// <summary>
        /// Scrolls each axis only as far as needed. If the rectangle starts before the viewport,
        /// its left or top edge is aligned; otherwise, if it ends past the viewport, its right or
        /// bottom edge is aligned. The first check wins when the rectangle is larger than the
        /// viewport. Example: offset 0, ViewportWidth 100 and a rect spanning 150 to 180 scroll to
        /// 80.
        /// </summary>
        internal static void ScrollIntoView(this ScrollViewer sv, Rect r)
        {
            if (sv.HorizontalOffset > r.Left)
            {
                sv.ScrollToHorizontalOffset(r.Left);
            }
            else if (sv.HorizontalOffset < r.Right - sv.ViewportWidth)
            {
                sv.ScrollToHorizontalOffset(r.Right - sv.ViewportWidth);
            }
            if (sv.VerticalOffset > r.Top)
            {
                sv.ScrollToVerticalOffset(r.Top);
            }
            else if (sv.VerticalOffset < r.Bottom - sv.ViewportHeight)
            {
                sv.ScrollToVerticalOffset(r.Bottom - sv.ViewportHeight);
            }
        }

        /// <summary>
        /// Compares the offsets with the rectangle's edges shifted by the viewer's Padding, and
        /// returns true only when none of the four conditions holds.
        /// </summary>
        internal static bool IsVisible(this ScrollViewer sv, Rect r)
        {
            return !(sv.HorizontalOffset > r.Left + sv.Padding.Left
                || sv.HorizontalOffset < r.Right - sv.ViewportWidth + sv.Padding.Left
                || sv.VerticalOffset > r.Top + sv.Padding.Top
                || sv.VerticalOffset < r.Bottom - sv.ViewportHeight + sv.Padding.Top);
        }

        /// <summary>
        /// Builds a new Run carrying the text and the listed font, foreground, language and
        /// decoration values; Background and any other unlisted properties keep their defaults.
        /// </summary>
        internal static System.Windows.Documents.Run Copy(this System.Windows.Documents.Run run)
        {
            var run2 = new System.Windows.Documents.Run();
            run2.FontFamily = run.FontFamily;
            run2.FontSize = run.FontSize;
            run2.FontStretch = run.FontStretch;
            run2.FontStyle = run.FontStyle;
            run2.FontWeight = run.FontWeight;
            run2.Foreground = run.Foreground;
            run2.Language = run.Language;
            run2.Text = run.Text;
            run2.TextDecorations = run.TextDecorations;
            return run2;
        }

        internal static Orientation Opposite(this Orientation value)
        {
            return value == Orientation.Horizontal ? Orientation.Vertical : Orientation.Horizontal;
        }

        /// <summary>
        /// False maps to Collapsed, not Hidden. Since ToBool treats Hidden as false too, a round
        /// trip turns Hidden into Collapsed.
        /// </summary>
        internal static Visibility ToVisibility(this bool b)
        {
            return b ? Visibility.Visible : Visibility.Collapsed;
        }

        internal static bool ToBool(this Visibility v)
        {
            return v == Visibility.Visible;
        }

        /// <summary>
        /// Each MakeRelative overload constructs a C1RelativePopup from its arguments and keeps no
        /// reference to it. The overloads differ only in the optional position callbacks and the
        /// ignoreFlowDirection flag they pass on.
        /// </summary>
        public static void MakeRelative(this Popup popup, FrameworkElement relativeElement, Func<List<AnchorMatching>> getLocations)
        {
            new C1RelativePopup(relativeElement, getLocations, popup);
        }

        public static void MakeRelative(this Popup popup, FrameworkElement relativeElement, Func<List<AnchorMatching>> getLocations,
                                        Func<Point> getPosition, Func<Point> getReferencePosition)
        {
            new C1RelativePopup(relativeElement, getLocations, getPosition, getReferencePosition, popup);
        }

        internal static void MakeRelative(this Popup popup, FrameworkElement relativeElement, Func<List<AnchorMatching>> getLocations, bool ignoreFlowDirection)
        {
            new C1RelativePopup(relativeElement, getLocations, popup, ignoreFlowDirection);
        }

        internal static void MakeRelative(this Popup popup, FrameworkElement relativeElement, Func<List<AnchorMatching>> getLocations,
                                        Func<Point> getPosition, Func<Point> getReferencePosition, bool ignoreFlowDirection)
        {
            new C1RelativePopup(relativeElement, getLocations, getPosition, getReferencePosition, popup, ignoreFlowDirection);
        }

        public static Uri GetAbsoluteUri(string uriString)
        {
            if (!uriString.StartsWith("http://", StringComparison.OrdinalIgnoreCase) &&
                !uriString.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            {
                if (uriString.StartsWith("/"))
                {
                    uriString = uriString.Substring(1);
                }

                Uri baseUri;
                if (System.Windows.Interop.BrowserInteropHelper.IsBrowserHosted)
                    baseUri = System.Windows.Interop.BrowserInteropHelper.Source;
                else baseUri = new Uri(System.Reflection.Assembly.GetEntryAssembly().Location);
                string uriwithoutID = baseUri.AbsoluteUri.Split(new[] { '#' })[0];
                int index = uriwithoutID.LastIndexOf('/');

                uriString = uriwithoutID.Substring(0, index + 1) + uriString;
            }
            return new Uri(uriString, UriKind.Absolute);
        }

        /// <summary>
        /// Descends one visual level per index, each time taking the child at that position; with
        /// no indices, obj itself is returned.
        /// </summary>
        internal static System.Windows.DependencyObject GetVisualPath(this System.Windows.DependencyObject obj,
                                                                       params int[] childIndices)
        {
            for (int i = 0; i < childIndices.Length; i++)
            {
                obj = System.Windows.Media.VisualTreeHelper.GetChild(obj, childIndices[i]);
            }

            return obj;
        }

        /// <summary>
        /// Despite the parameter names, the binding is set on source's property and reads from
        /// target at targetPropertyPath; TwoWay mode writes changes back to target.
        /// </summary>
        internal static void Bind(this FrameworkElement source,
                                  DependencyProperty sourceDProperty,
                                  FrameworkElement target,
                                  string targetPropertyPath)
        {
            source.SetBinding(
                sourceDProperty,
                new System.Windows.Data.Binding(targetPropertyPath)
                {
                    Mode = System.Windows.Data.BindingMode.TwoWay,
                    Source = target
                });
        }

        /// <summary>
        /// Forwards to UIElementEx.C1TransformToVisual; GetAccumulatedClip and ScrollIntoView reach
        /// it through this extension.
        /// </summary>
        public static System.Windows.Media.GeneralTransform C1TransformToVisual(this System.Windows.UIElement element, System.Windows.UIElement visual)
        {
            return UIElementEx.C1TransformToVisual(element, visual);
        }

#region debug
        /// <summary>
        /// Writes the keyboard-focused element's Name, or "no-name" when empty, together with its
        /// type name to debug output; prints "null" when nothing has focus.
        /// </summary>
        internal static void WriteFocusedElement()
        {
            FrameworkElement focusedElem = PlatformIndependent.GetKeyboardFocusedElement();

            string name = focusedElem == null ? null : (string)focusedElem.GetValue(FrameworkElement.NameProperty);
            name = string.IsNullOrEmpty(name) ? "no-name" : name;
            string text = focusedElem == null ? "null" : string.Format("{0} ({1})", name, focusedElem.GetType().Name);

            System.Diagnostics.Debug.WriteLine("Focus= {0}", text);
        }
#endregion debug

        /// <summary>
        /// Finds the panel that hosts the items. It first uses the visual parent of the container
        /// for item 0, which exists only after containers are generated. Otherwise it takes the
        /// first FrameworkElement child, then that child's first ItemsPresenter, and returns the
        /// presenter's first visual child as a Panel. It returns null when neither path yields a
        /// Panel.
        /// </summary>
        internal static Panel GetItemsHost(this ItemsControl control, bool useFirstChildContainer = true)
        {
            if (control == null)
            {
                throw new ArgumentNullException("control");
            }

            if (useFirstChildContainer)
            {
                var firstContainer = control.ItemContainerGenerator.ContainerFromIndex(0);
                if (firstContainer != null)
                {
                    // If the first container's parent is not a Panel, this returns null at once
                    // without trying the template path.
                    return VisualTreeHelper.GetParent(firstContainer) as Panel;
                }
            }

            // no container found, look for the items presenter in the template
            var child0 = control.GetChildren<FrameworkElement>().FirstOrDefault();
            if (child0 != null)
            {
                var host = child0.GetChildren<ItemsPresenter>().FirstOrDefault();
                if (host != null && VisualTreeHelper.GetChildrenCount(host) > 0)
                {
                    return VisualTreeHelper.GetChild(host, 0) as Panel;
                }
            }
            return null;
        }

#region Geometry

        /// <summary>
        /// Euclidean distance; for example, (0,0) to (3,4) gives 5.
        /// </summary>
        public static double Distance(this Point p1, Point p2)
        {
            return Math.Sqrt(Math.Pow(p2.X - p1.X, 2) + Math.Pow(p2.Y - p1.Y, 2));
        }

        /// <summary>
        /// Shrinks r in place by th on each side; for example, (0,0,100,50) with a uniform
        /// thickness of 10 becomes (10,10,80,30). Rect rejects a negative Width or Height, so a
        /// thickness larger than r throws.
        /// </summary>
        public static void Deflate(ref Rect r, Thickness th)
        {
            r.X += th.Left;
            r.Y += th.Top;
            r.Width -= th.Left + th.Right;
            r.Height -= th.Top + th.Bottom;
        }

        /// <summary>
        /// Grows r by dx on the left and right and by dy on the top and bottom; negative values
        /// shrink it. Example: (10,10,20,20) with 5 and 5 gives (5,5,30,30).
        /// </summary>
        public static void Inflate(ref Rect r, double dx, double dy)
        {
            r.X -= dx;
            r.Y -= dy;
            r.Width += (dx * 2);
            r.Height += (dy * 2);
        }

        /// <summary>
        /// Per-side variant in which each value moves only its own edge outward.
        /// </summary>
        public static void Inflate(ref Rect r, double left, double top, double right, double bottom)
        {
            r.X -= left;
            r.Y -= top;
            r.Width += (left + right);
            r.Height += (top + bottom);
        }

        /// <summary>
        /// The comparisons are strict, so rectangles that only touch do not intersect: (0,0,10,10)
        /// and (10,0,5,5) give false.
        /// </summary>
        public static bool IntersectsWith(this Rect r, Rect rect)
        {
            return rect.X < r.X + r.Width && r.X < rect.X + rect.Width
                && rect.Y < r.Y + r.Height && r.Y < rect.Y + rect.Height;
        }

        /// <summary>
        /// The comparisons are inclusive, so a rectangle contains itself and any inner rectangle
        /// that shares its edges.
        /// </summary>
        public static bool Contains(this Rect r, Rect rect)
        {
            return r.X <= rect.X && rect.X + rect.Width <= r.X + r.Width &&
                   r.Y <= rect.Y && rect.Y + rect.Height <= r.Y + r.Height;
        }

        /// <summary>
        /// Affine product that applies left first, then right. The 2x2 parts multiply row by
        /// column, and left's offset passes through right's linear part before right's offset is
        /// added. Example: a translation by (10,0) followed by a scale of 2 gives offset (20,0).
        /// </summary>
        public static void Multiply(this Matrix left, ref Matrix right, out Matrix result)
        {
            result = default(Matrix);
            result.M11 = left.M11 * right.M11 + left.M12 * right.M21;
            result.M12 = left.M11 * right.M12 + left.M12 * right.M22;
            result.M21 = left.M21 * right.M11 + left.M22 * right.M21;
            result.M22 = left.M21 * right.M12 + left.M22 * right.M22;
            result.OffsetX = left.OffsetX * right.M11 + left.OffsetY * right.M21 + right.OffsetX;
            result.OffsetY = left.OffsetX * right.M12 + left.OffsetY * right.M22 + right.OffsetY;
        }

        public static Matrix Multiply(this Matrix left, Matrix right)
        {
            var result = default(Matrix);
            // named through its class: C1.WPF.Core holds a C1.WPF.Extensions with the same method
            Extensions.Multiply(left, ref right, out result);
            return result;
        }

        public static Point Transform(this Matrix matrix, double x, double y)
        {
            return matrix.Transform(new Point(x, y));
        }
#endregion
        /// <summary>
        /// Returns true as soon as list contains any of values, using List.Contains and therefore
        /// the type's default equality; an empty values array gives false.
        /// </summary>
        public static bool ContainsAny<T>(this List<T> list, params T[] values)
        {
            var result = false;
            foreach (T value in values)
            {
                result = list.Contains(value);
                if (result)
                {
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Prefers the visual parent and falls back to the logical Parent only for
        /// FrameworkElements; any other object without a visual parent gives null.
        /// </summary>
        internal static DependencyObject GetVisualOrLogicalParent(this DependencyObject obj)
        {
            var parent = VisualTreeHelper.GetParent(obj);
            if (parent != null) return parent;

            var fe = obj as FrameworkElement;
            if (fe == null) return null;

            return fe.Parent;
        }

        /// <summary>
        /// Walks up from descendant through visual or logical parents until it meets parent or runs
        /// out. An object counts as its own parent, so passing the same object twice returns true.
        /// </summary>
        internal static bool IsVisualOrLogicalParentOf(this DependencyObject parent, DependencyObject descendant)
        {
            while (descendant != null)
            {
                if (descendant == parent) return true;
                descendant = descendant.GetVisualOrLogicalParent();
            }
            return false;
        }

        /// <summary>
        /// Maps full-width forms back to ASCII. The ideographic space U+3000 becomes a plain space,
        /// and U+FF01 to U+FF5E drop by 0xFEE0, so U+FF21 becomes 'A' (U+0041). U+FF00, U+FF5F and
        /// every other character pass through unchanged.
        /// </summary>
        internal static string ToSBCS(this string input)
        {
            var c = input.ToCharArray();

            for (var i = 0; i < c.Length; i++)
            {
                if (c[i] == '\u3000')
                    c[i] = ' ';
                else if (c[i] > '\uFF00' && c[i] < '\uFF5F')
                    c[i] -= (char)(0xFEE0);
            }

            return new string(c);
        }

        /// <summary>
        /// Reverse mapping: a space becomes U+3000, and every other character below U+007F is
        /// raised by 0xFEE0, so 'A' becomes U+FF21. Printable ASCII text round-trips through
        /// ToSBCS.
        /// </summary>
        internal static string ToDBCS(this string input)
        {
            var c = input.ToCharArray();

            for (var i = 0; i < c.Length; i++)
            {
                if (c[i] == ' ')
                    c[i] = '\u3000';
                else if (c[i] < '\u007f')
                    c[i] += (char)(0xFEE0);
            }
            return new string(c);
        }

        /// <summary>
        /// Pre-order depth-first search in child index order. Each child is tested as a T before
        /// its own subtree is searched, so a match inside the first child wins over a later sibling
        /// that is itself a T. Descent stops at children that are not UIElements, and a null parent
        /// gives null.
        /// </summary>
        internal static T FindFirstChild<T>(this UIElement parent) where T : DependencyObject
        {
            T result = null;

            if (parent != null)
            {
                var numVisuals = VisualTreeHelper.GetChildrenCount(parent);
                for (var i = 0; i < numVisuals; i++)
                {
                    var cVis = VisualTreeHelper.GetChild(parent, i);
                    var ux = cVis as T;
                    if (ux != null)
                    {
                        result = ux;
                        break;
                    }

                    var childUIElement = cVis as UIElement;

                    if (childUIElement != null) result = FindFirstChild<T>(childUIElement);

                    if (result != null)
                    {
                        break;
                    }
                }
            }
            return result;
        }
    }

    internal static class BindingEx
    {
        /// <summary>
        /// Evaluates the binding by hand against source, outside the binding engine. A non-blank
        /// XPath with an XmlNode source returns the TypedValue of the first selected node cast to
        /// T, or default(T) when nothing matches; the cast throws if the value is not a T. In all
        /// other cases, including an XPath with a non-XML source, it reads the property at
        /// Path.Path through GetPropertyValue with the binding's converter settings.
        /// </summary>
        public static object Execute<T>(this System.Windows.Data.Binding binding, object source)
        {
            if (!string.IsNullOrWhiteSpace(binding.XPath))
            {
                if (source is System.Xml.XmlNode)
                {
                    var node = source as System.Xml.XmlNode;
                    var nav = node.CreateNavigator();
                    return nav.Select(binding.XPath).Cast<System.Xml.XPath.XPathNavigator>().Select(n => (T)n.TypedValue).FirstOrDefault();
                }
            }

            return source.GetPropertyValue<T>(binding.Path.Path, binding.Converter, binding.ConverterParameter,
                binding.ConverterCulture);
        }

        /// <summary>
        /// Finds Execute by name with parameters (Binding, object), which only the generic overload
        /// above matches, closes it over type and invokes it statically. Exceptions thrown inside
        /// arrive wrapped in TargetInvocationException.
        /// </summary>
        public static object Execute(this System.Windows.Data.Binding binding, Type type, object source)
        {
            var genericType = typeof(BindingEx);
            var genericMethod = genericType.GetMethod("Execute", new[] { typeof(System.Windows.Data.Binding), typeof(object) });
            return genericMethod.MakeGenericMethod(type).Invoke(null, new[] { binding, source });
        }
    }
}
