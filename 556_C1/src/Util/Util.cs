/*
 * Static helpers for XAML controls: shared brushes and a polygon factory, visual-tree searches up
 * and down, a focus check that treats popup content as inside, binding utilities, popup placement,
 * and focus and culture shims. GetBindingExpression scans an element's descendants and their
 * dependency properties, found by reflection and cached per type in a shared dictionary, and
 * returns the first binding it meets, preferring TwoWay ones. UpdateBindingSource and
 * GetValueFromBindings act on that result, while CancelBindings walks the same cached property
 * lists directly.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using C1.Xaml;
using Windows.Foundation;
using Windows.System;
using Windows.UI;
using Windows.UI.Core;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;
using Windows.UI.Xaml.Shapes;

namespace C1.Util
{
    public static class Util
    {
        private static Thickness _tEmpty = new Thickness(0);
        /// <summary>
        /// Alpha 0x80 makes this black about half transparent; it is the fallback polygon fill.
        /// </summary>
        private static Color _cOpaque = Color.FromArgb(0x80, 0, 0, 0);
        private static Color _cError = Color.FromArgb(255, 220, 0, 12);
        private static Color _cBlue = Color.FromArgb(255, 100, 150, 200);

        public static Thickness ThicknessEmpty
        {
            get { return _tEmpty; }
        }

        /// <summary>
        /// Each brush getter builds a new SolidColorBrush, so a caller can change or attach the
        /// returned brush without affecting other users.
        /// </summary>
        public static Brush TransparentBrush
        {
            get { return new SolidColorBrush(Colors.Transparent); }
        }

        public static Brush OpaqueBrush
        {
            get { return new SolidColorBrush(_cOpaque); }
        }

        public static Brush WhiteBrush
        {
            get { return new SolidColorBrush(Colors.White); }
        }

        public static Brush BlackBrush
        {
            get { return new SolidColorBrush(Colors.Black); }
        }

        public static Brush ErrorBrush
        {
            get { return new SolidColorBrush(_cError); }
        }

        public static Brush BlueBrush
        {
            get { return new SolidColorBrush(_cBlue); }
        }

        public static Polygon CreatePolygon(Brush brush, params double[] values)
        {
            Polygon p = new Polygon();
            p.VerticalAlignment = VerticalAlignment.Center;
            p.Margin = new Thickness(6, 2, 6, 2);
            p.Fill = brush ?? OpaqueBrush;
            p.Points = new PointCollection();
            // Values are read as x,y pairs and an odd trailing value is dropped by the Length - 1
            // bound; for example (0,0, 8,0, 4,6) yields a three-point triangle.
            for (int i = 0; i < values.Length - 1; i += 2)
                p.Points.Add(new Point(values[i], values[i + 1]));

            return p;
        }

        public static Point GetPosition(this RoutedEventArgs e, UIElement element)
        {
            return C1.Xaml.GaldaZoEventArgs.GetPosition(e, element);
        }

        /// <summary>
        /// Enumerates over all the descendant UIElements of the parameter, which is of a certain type.
        /// </summary>
        public static IEnumerable<T> GetChildrenOfType<T>(this DependencyObject e) where T : DependencyObject
        {
            // Depth-first pre-order: each child is yielded before its own descendants, and e
            // itself is never yielded; a null e yields nothing.
            for (int i = 0; e != null && i < VisualTreeHelper.GetChildrenCount(e); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(e, i);
                if (child != null && child is T)
                    yield return (T)child;

                // Recurses into every child, matching or not, so matches nested under non-matching
                // elements are still found.
                foreach (T item in GetChildrenOfType<T>(child))
                    yield return item;
            }
        }

        /// <summary>
        /// Gets the first UIElement that is of type T in the visual tree
        /// </summary>
        public static T GetFirstChildOfType<T>(this FrameworkElement e) where T : DependencyObject
        {
            // Returns e itself when it already is a T, otherwise the first descendant in
            // pre-order, or null.
            T target = e as T;
            if (target != null) return target;

            foreach (T child in GetChildrenOfType<T>(e))
                return child;
            return null;
        }

        public static T GetParentOfType<T>(this DependencyObject e) where T : DependencyObject
        {
            while (e != null)
            {
                // Moves to the parent before testing, so e itself is never returned; reaching the
                // root yields null.
                e = VisualTreeHelper.GetParent(e);
                if (e is T)
                    return (T)e;
            }
            return null;
        }

        public static bool IsPrimitive(Type t)
        {
            // True for string, decimal and CLR primitive types such as int, double, bool and char;
            // false for null.
            return t != null && (t == typeof(string) || t == typeof(decimal) || t.GetTypeInfo().IsPrimitive);
        }

        public static bool ContainsFocus(this FrameworkElement e)
        {
            // Walks visual parents from the focused element, and reaching e means focus is inside;
            // any element on the way whose logical parent chain holds a Popup also counts as
            // inside, so focus in popup content reports true.
            FrameworkElement f = FocusManager.GetFocusedElement() as FrameworkElement;
            while (f != null && f != e)
            {
                if (ParentIsPopup(f))
                    return true;

                f = VisualTreeHelper.GetParent(f) as FrameworkElement;
            }
            return f == e;
        }

        /// <summary>
        /// follow the logical tree upwards to see if we find a Popup
        /// </summary>
        private static bool ParentIsPopup(FrameworkElement e)
        {
            // Starts at e itself, so a Popup argument returns true, and follows the logical Parent
            // rather than the visual tree.
            FrameworkElement f = e;
            while(f != null)
            {
                if (f is Popup)
                    return true;

                f = f.Parent as FrameworkElement;
            }

            return false;
        }

        /// <summary>
        /// Only the converter settings, Mode, Path and the three source kinds are copied;
        /// ElementName, RelativeSource and Source are set only when present, so the clone keeps
        /// defaults for the unused ones.
        /// </summary>
        public static Binding CloneBinding(Binding b)
        {
            Binding newBinding = new Binding();
            newBinding.Converter = b.Converter;
            newBinding.ConverterLanguage = b.ConverterLanguage;
            newBinding.ConverterParameter = b.ConverterParameter;
            if (!string.IsNullOrWhiteSpace(b.ElementName))
                newBinding.ElementName = b.ElementName;
            newBinding.Mode = b.Mode;
            newBinding.Path = b.Path;
            if(b.RelativeSource != null)
                newBinding.RelativeSource = b.RelativeSource;
            if (b.Source != null)
                newBinding.Source = b.Source;

            return newBinding;
        }

        public static void SetBindingValidation(Binding b, bool validate)
        {
        }

        public static BindingExpression GetBindingExpression(FrameworkElement e, out FrameworkElement child, out DependencyProperty dp)
        {
            child = null;
            dp = null;

            // first find a TwoWay binding, then any binding
            foreach (bool twoWay in new bool[] { true, false })
            {
                // Only descendants are scanned, not e itself, in pre-order, with properties taken
                // in GetDependencyProperties order.
                foreach (FrameworkElement fe in GetChildrenOfType<FrameworkElement>(e))
                {
                    foreach (DependencyProperty d in GetDependencyProperties(fe.GetType()))
                    {
                        // An exception while reading a binding is swallowed, so that property is
                        // skipped and the scan goes on.
                        try
                        {
                            BindingExpression be = fe.GetBindingExpression(d);
                            if (be != null)
                            {
                                if (!twoWay || be.ParentBinding.Mode == BindingMode.TwoWay)
                                {
                                    child = fe;
                                    dp = d;
                                    return be;
                                }
                            }
                        }
                        catch
                        {
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Shared per-type cache of reflected DependencyProperty lists; entries are never removed.
        /// </summary>
        private static Dictionary<Type, IList<DependencyProperty>> _typePropertiesCache = new Dictionary<Type, IList<DependencyProperty>>();
        private static IList<DependencyProperty> GetDependencyProperties(Type type)
        {
            if (_typePropertiesCache.ContainsKey(type))
                return _typePropertiesCache[type];

            List<DependencyProperty> dependencyProperties = new List<DependencyProperty>();
            // The list is cached before it is filled, so later calls return this same list object.
            _typePropertiesCache.Add(type, dependencyProperties);
            do
            {

                // Collects properties typed DependencyProperty, read with a null target as
                // statics; walking BaseType adds those declared on ancestors, derived types first.
                foreach (PropertyInfo pi in type.GetRuntimeProperties())
                {
                    if (pi.PropertyType == typeof(DependencyProperty))
                    {
                        DependencyProperty dp = pi.GetValue(null) as DependencyProperty;
                        if (dp != null)
                            dependencyProperties.Add(dp);
                    }
                }
                type = type.GetTypeInfo().BaseType;
            }
            while (type != null);

            return dependencyProperties;
        }

        public static bool UpdateBindingSource(FrameworkElement e)
        {
            FrameworkElement child;
            DependencyProperty dp;
            BindingExpression be = GetBindingExpression(e, out child, out dp);
            if (be != null)
            {
                // Pushes the target property's current value to the binding source; false means no
                // binding was found.
                be.UpdateSource();
                return true;
            }
            else
                return false;
        }

        public static object GetValueFromBindings(FrameworkElement e)
        {
            FrameworkElement child;
            DependencyProperty d;
            // Null means either no binding or a bound property whose current target value is null;
            // the value is read from the target, not the source.
            if (GetBindingExpression(e, out child, out d) == null)
                return null;

            return child.GetValue(d);
        }

        public static void CancelBindings(this FrameworkElement e)
        {
            foreach (FrameworkElement fe in GetChildrenOfType<FrameworkElement>(e))
            {
                IList<DependencyProperty> dependencyProps = GetDependencyProperties(fe.GetType());
                for (int i = 0; i < dependencyProps.Count; i++)
                {
                    if (fe.GetBindingExpression(dependencyProps[i]) != null)
                        fe.ClearValue(dependencyProps[i]);
                }
            }
        }

        public static void PositionPopup(Popup popup, FrameworkElement owner)
        {
            // Takes the last element returned by GetParents as the root and maps the owner's
            // origin into its coordinates.
            UIElement root = owner.GetParents(true, false).Last() as UIElement;
            Point p0 = owner.TransformToVisual(root).TransformPoint(new Point(0, 0));
            // Under right-to-left flow the X position is moved back by the owner's width.
            if (owner.FlowDirection == FlowDirection.RightToLeft)
                p0.X -= owner.ActualWidth;
            var p = p0;
            p.Y += owner.ActualHeight;          // popup below the owner's header

            // Slide the bubble help into view if necessary
            FrameworkElement bubbleChild = popup.Child as FrameworkElement;
            if (bubbleChild != null)
            {
                // A child not yet measured has ActualHeight 0, so no flip is tried; otherwise it
                // flips above when it overflows the root bottom and fits above, e.g. owner top
                // 500, height 30, child 200, root 600 gives 730 past 600, so Y becomes 299.
                if (bubbleChild.ActualHeight > 0)
                {
                    double height = bubbleChild.ActualHeight;
                    double up = p0.Y - height - 1;
                    if (p.Y + height > root.RenderSize.Height && up >= 0)
                        p.Y = up;
                }
                if(bubbleChild.ActualWidth > 0)
                {
                    double width = bubbleChild.ActualWidth;
                    // Example: root width 800, X 700, child 150 gives 850 past 800, so X becomes
                    // 649; Math.Max keeps X at 0 when the child is wider than the root.
                    if (p.X + width > root.RenderSize.Width)
                    {
                        double left = root.RenderSize.Width - width - 1;
                        p.X = Math.Max(0, left);
                    }
                }
            }

            // Position the popup 
            popup.HorizontalOffset = p.X;
            popup.VerticalOffset = p.Y;

        }

        public static CultureInfo GetEquivalentCulture(string language)
        {
            // The language argument is ignored; any value, null included, yields the current
            // culture.
            return CultureInfo.CurrentCulture;      // equivalent tags not supported
        }

        public static bool SetFocus(this Control ctl)
        {
            // Returns false when focus could not be moved to the control.
            return ctl.Focus(FocusState.Programmatic);
        }
    }
}
