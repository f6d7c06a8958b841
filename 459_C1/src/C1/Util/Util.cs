/*
 * Static helpers for the controls: searching the visual tree up and down from an element, a focus
 * test that treats anything inside a popup as focused, binding utilities, and placing a popup
 * under an owner element. The binding search helpers are built on GetChildrenOfType, which walks
 * the visual tree depth-first. They also use GetDependencyProperties, which collects the
 * DependencyProperty-typed properties of a type and its base types and caches the list per type.
 * GetBindingExpression combines the two to find one bound property below an element, preferring
 * two-way bindings, and UpdateBindingSource and GetValueFromBindings act on that result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using C1.Xaml;

#region ** Class Util
namespace C1.Util
{
    public static class Util
    {
        #region ** constants
        static Windows.UI.Xaml.Thickness _tEmpty = new Windows.UI.Xaml.Thickness(0);
        static Windows.UI.Xaml.Media.Brush _brTransp = new Windows.UI.Xaml.Media.SolidColorBrush(Windows.UI.Colors.Transparent);
        /// <summary>
        /// Black with alpha 0x80 out of 0xFF, about half opacity; CreatePolygon falls back to it
        /// when it is given no brush.
        /// </summary>
        static Windows.UI.Xaml.Media.Brush _brOpaque = new Windows.UI.Xaml.Media.SolidColorBrush(Windows.UI.Color.FromArgb(0x80, 0x00, 0x00, 0x00));
        /// <summary>
        /// Filled by GetDependencyProperties with one entry per type; entries are added and never
        /// removed.
        /// </summary>
        static Dictionary<Type, IList<Windows.UI.Xaml.DependencyProperty>> _typePropertiesCache = new Dictionary<Type, IList<Windows.UI.Xaml.DependencyProperty>>();
        #endregion
        #region ** static props
        static public Windows.UI.Xaml.Thickness ThicknessEmpty { get { return _tEmpty; } } 
        static public Windows.UI.Xaml.Media.Brush TransparentBrush { get { return _brTransp; } }
        #endregion
        #region ** methods
        /// <summary>
        /// Builds a vertically centred polygon with 4-unit side margins from a flat list of
        /// coordinates read as x,y pairs; for example values 0,0, 8,4, 0,8 give three points. A
        /// null brush falls back to the half-opaque black brush.
        /// </summary>
        static public Windows.UI.Xaml.Shapes.Polygon CreatePolygon(Windows.UI.Xaml.Media.Brush brush, params double[] values)
        {
            var poly = new Windows.UI.Xaml.Shapes.Polygon();
            poly.VerticalAlignment = Windows.UI.Xaml.VerticalAlignment.Center;
            poly.Margin = new Windows.UI.Xaml.Thickness(4, 0, 4, 0);
            poly.Fill = brush != null ? brush : _brOpaque;
            poly.Points = new Windows.UI.Xaml.Media.PointCollection();
            // Steps by two and stops before the last index, so an odd trailing value is dropped:
            // with five values the loop runs for i = 0 and 2 and ignores values[4].
            for (int i = 0; i < values.Length - 1; i += 2)
            {
                poly.Points.Add(new Windows.Foundation.Point(values[i], values[i + 1]));
            }
            return poly;
        }
        static public Windows.Foundation.Point GetPosition(Windows.UI.Xaml.RoutedEventArgs e, Windows.UI.Xaml.UIElement element)
        {
            return Xaml.GaldaZoEventArgs.GetPosition(e, element);
        }
        /// <summary>
        /// Lazily yields descendants of type T in depth-first pre-order: each child is yielded
        /// before its own descendants, and the recursion continues below matching children, so
        /// nested matches are returned too. The element itself is never yielded, and a null root
        /// yields nothing. Because the iterator runs on demand, a caller that stops early, like
        /// GetFirstChildOfType, skips the rest of the walk.
        /// </summary>
        static public System.Collections.Generic.IEnumerable<T> GetChildrenOfType<T>(Windows.UI.Xaml.DependencyObject e) where T:Windows.UI.Xaml.DependencyObject
        {
            if (e != null)
            {
                for (int i = 0; i < Windows.UI.Xaml.Media.VisualTreeHelper.GetChildrenCount(e); i++)
                {
                    var child = Windows.UI.Xaml.Media.VisualTreeHelper.GetChild(e, i);

                    // 1st, child is requested type
                    if (child != null && child is T)
                    {
                        yield return (T)child;
                    }
                    // 2nd, children of child
                    foreach (var c in GetChildrenOfType<T>(child))
                    {
                        yield return c;
                    }
                }
            }
        }

        /// <summary>
        /// Returns e itself when it already is a T, otherwise the first match in
        /// GetChildrenOfType's depth-first order, or null when there is none (including when e is
        /// null).
        /// </summary>
        static public T GetFirstChildOfType<T>(Windows.UI.Xaml.FrameworkElement e) where T : Windows.UI.Xaml.DependencyObject
        {
            if (e is T)
            {
                return e as T;
            }
            foreach (var c in GetChildrenOfType<T>(e))
            {
                return c;
            }
            return null;
        }
        /// <summary>
        /// Starts with the parent, so e itself is never returned even when it is a T; returns null
        /// once the walk passes the root and GetParent yields null.
        /// </summary>
        static public T GetParentOfType<T>(Windows.UI.Xaml.DependencyObject e) where T : Windows.UI.Xaml.DependencyObject
        {
            while (e != null)
            {
                e = Windows.UI.Xaml.Media.VisualTreeHelper.GetParent(e);

                if (e is T)
                {
                    return (T)e;
                }
            }
            return null;
        }
        /// <summary>
        /// True for string and the CLR primitive types such as int, double, bool and char; false
        /// for null, decimal, DateTime and enums, which are not primitive.
        /// </summary>
        static public bool IsPrimitive(Type t)
        {
            return t != null && (t == typeof(String) || t.GetTypeInfo().IsPrimitive);
        }
        /// <summary>
        /// Climbs from the focused element through FrameworkElement visual parents and returns true
        /// on reaching e, so focus on e or any descendant counts. If the focused element, or any
        /// element visited on the way up, has a Popup in its logical Parent chain, the result is
        /// true whatever e is, so focus moving into a drop-down does not look like focus leaving e.
        /// The climb ends with false when a parent is not a FrameworkElement.
        /// </summary>
        static public bool ContainsFocus(Windows.UI.Xaml.FrameworkElement e)
        {
            var fe = Windows.UI.Xaml.Input.FocusManager.GetFocusedElement() as Windows.UI.Xaml.FrameworkElement;
            while (fe != null && fe != e)
            {
                // fix-2919
                // Actually this won't cover several cases, 
                // eg, __HandleLostFocus on C1ComboBox or C1NumericBox and scroller.BringIntoViewOnFocusChange, 
                // as was discussed, just let it be. :-)
                // --------------------------
                // fix 25236. 
                // Consider the situation when
                // 1, the active editor is a combobox.
                // 2, combobox is "inactive".
                // 3, user scrolled grid with mouse wheel.
                // bad scenario: editor hides with editing-value lost! The BrateTra__HandleLostFocus method will
                //              discard the value due to Focus shifting onto the Dropdown button.
                if (ParentIsPopup(fe))
                    return true; 
                fe = Windows.UI.Xaml.Media.VisualTreeHelper.GetParent(fe) as Windows.UI.Xaml.FrameworkElement;
            }
            return fe == e;
        }
        // fix-2919
        // fix 25236. 
        // Stolen the 'poup-checking' part from set-focus event handler - C1MultiRowGrid__HandleSetFocus
        static private bool ParentIsPopup(Windows.UI.Xaml.FrameworkElement e)
        {
            // Follows the logical Parent chain, not VisualTreeHelper, and counts e itself; the
            // walk stops at the first ancestor that is not a FrameworkElement.
            Windows.UI.Xaml.FrameworkElement p = e;
            while (p != null)
            {
                if (p is Windows.UI.Xaml.Controls.Primitives.Popup)
                {
                    return true;
                }
                p = p.Parent as Windows.UI.Xaml.FrameworkElement;
            }
            return false;
        }
        /// <summary>
        /// Copies converter, converter language, converter parameter, mode and path into a new
        /// Binding. ElementName, RelativeSource and Source are assigned only when the original has
        /// them, so the copy does not get empty values for source kinds the original did not use.
        /// </summary>
        static public Windows.UI.Xaml.Data.Binding CloneBinding(Windows.UI.Xaml.Data.Binding b)
        {
            var b2 = new Windows.UI.Xaml.Data.Binding();
            b2.Converter = b.Converter;                     // leave null if not value
            b2.ConverterLanguage = b.ConverterLanguage;
            b2.ConverterParameter = b.ConverterParameter;   // leave null if not value
            if (!string.IsNullOrWhiteSpace(b.ElementName))       // leave null if not value
            {
                b2.ElementName = b.ElementName;
            }
            b2.Mode = b.Mode;
            b2.Path = b.Path;

            if (b.RelativeSource != null)                  // leave null if not value
            {
                b2.RelativeSource = b.RelativeSource;
            }

            if (b.Source != null)                       // leave null if not value
            {
                b2.Source = b.Source;
            }

            return b2;
        }

        static public void SetBindingValidation(Windows.UI.Xaml.Data.Binding b, bool validate)
        {
        }
        // returns the parent Binding (if any), and its target object and property
        static public Windows.UI.Xaml.Data.BindingExpression GetBindingExpression(Windows.UI.Xaml.FrameworkElement e, out Windows.UI.Xaml.FrameworkElement child, out Windows.UI.Xaml.DependencyProperty dp)
        {
            child = null;
            dp = null;
            // Two passes over the same descendants. The first accepts only TwoWay bindings and the
            // second accepts any binding, so a TwoWay binding anywhere below e wins over a OneWay
            // one that comes earlier in the tree. Example: a OneWay-bound element followed by a
            // TwoWay-bound one returns the second element's expression, its element and its
            // property. e itself is not searched.
            foreach (bool twoWayMode in new bool[] { true, false })
            {
                foreach (var c in GetChildrenOfType<Windows.UI.Xaml.FrameworkElement>(e))
                {
                    foreach (var d in GetDependencyProperties(c.GetType()))
                    {
                        // An exception raised while reading the binding of a property is
                        // swallowed, and the search moves on to the next property.
                        try
                        {
                            var b = c.GetBindingExpression(d);
                            if (b != null)
                            {
                                if (!twoWayMode || b.ParentBinding.Mode == Windows.UI.Xaml.Data.BindingMode.TwoWay)
                                {
                                    child = c;
                                    dp = d;
                                    return b;
                                }
                            }
                        }
                        catch
                        {
                            // some properties fail here
                        }
                    }
                }
            }
            return null;
        }
        static private IList<Windows.UI.Xaml.DependencyProperty> GetDependencyProperties(Type type)
        {
            // The list is stored in the cache before it is filled, so every later call for this
            // type returns that same list object.
            if (_typePropertiesCache.ContainsKey(type))
            {
                return _typePropertiesCache[type];
            }

            var props = new List<Windows.UI.Xaml.DependencyProperty>();
            _typePropertiesCache.Add(type, props);

            // Walks the base-type chain up to the root, reading each DependencyProperty-typed
            // property with a null target and keeping the non-null results.
            do
            {
                foreach (var p in type.GetRuntimeProperties())
                {
                    if (p.PropertyType == typeof(Windows.UI.Xaml.DependencyProperty))
                    {
                        var dp = p.GetValue(null) as Windows.UI.Xaml.DependencyProperty; // 26909
                        if (dp != null)
                        {
                            props.Add(dp);
                        }
                    }
                }
                type = type.GetTypeInfo().BaseType;

            } while (type != null);

            return props;
        }
        // Force BindingExpression.UpdateSource for the parent Binding (if any)
        static public bool UpdateBindingSource(Windows.UI.Xaml.FrameworkElement e)
        {
            Windows.UI.Xaml.FrameworkElement target;
            Windows.UI.Xaml.DependencyProperty dp;
            // Pushes the target value of the binding chosen by GetBindingExpression back to its
            // source; returns false when no descendant of e has a readable binding.
            var b = GetBindingExpression(e, out target, out dp);
            if (b != null)
            {
                b.UpdateSource();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the current target-side value of the property that GetBindingExpression picks,
        /// not the source value; null means either that no binding was found or that the value is
        /// null.
        /// </summary>
        static public object GetValueFromBindings(Windows.UI.Xaml.FrameworkElement e)
        {
            Windows.UI.Xaml.FrameworkElement target;
            Windows.UI.Xaml.DependencyProperty dp;
            var b = GetBindingExpression(e, out target, out dp);
            if (b == null)
                return null;
            return target.GetValue(dp);
        }

        /// <summary>
        /// Clears the local value of every bound DependencyProperty on each descendant of e; this
        /// removes the binding, and the property falls back to its style or default value.
        /// </summary>
        static public void CancelBindings(Windows.UI.Xaml.FrameworkElement e)
        {
            foreach (var c in GetChildrenOfType<Windows.UI.Xaml.FrameworkElement>(e))
            {
                var dps = GetDependencyProperties(c.GetType());
                for (int d = 0; d < dps.Count; d++)
                {
                    if (c.GetBindingExpression(dps[d]) != null)
                    {
                        c.ClearValue(dps[d]);
                    }
                }
            }
        }
 

        /// <summary>
        /// Places the popup just below owner, in the coordinates of the last element returned by
        /// owner.GetParents. It flips the popup above owner when it would run past the root's
        /// bottom edge and there is room above, and shifts it left when it would run past the right
        /// edge. Both checks use the popup child's ActualHeight and ActualWidth, so they only take
        /// effect once the child has a measured size.
        /// </summary>
        static public void PositionPopup(Windows.UI.Xaml.Controls.Primitives.Popup popup, Windows.UI.Xaml.FrameworkElement owner)
        {
            // get root visual (grid? any element? non-framework element?)
            // Win10 style application doesn't contain additional root.
            var root = Enumerable.Last(owner.GetParents(true, false)) as Windows.UI.Xaml.UIElement;
            
            // get screen location wrt root visual
            Windows.UI.Xaml.Media.GeneralTransform tt = owner.TransformToVisual(root);
            Windows.Foundation.Point screenPos = tt.TransformPoint(new Windows.Foundation.Point(0, 0));

            // get desired location
            var p = screenPos;
            p.Y += owner.ActualHeight;

            // check: FrameworkElement??
            var fe = popup.Child as Windows.UI.Xaml.FrameworkElement;
            if (fe != null)
            {
                // check vertical bounds
                if (fe.ActualHeight > 0)
                {
                    var sz = fe.ActualHeight;
                    // Example: owner top at Y=300, owner height 20, child height 100, root height
                    // 380. Then p.Y = 320, and 320+100 > 380 while y0 = 300-100-1 = 199 >= 0, so
                    // the popup moves to Y=199 and ends one unit above owner.
                    var y0 = screenPos.Y - sz - 1;
                    if (p.Y + sz > root.RenderSize.Height && y0 >= 0)
                    {
                        p.Y = y0;
                    }
                }
                // check horizontal bounds
                if (fe.ActualWidth > 0)
                {
                    var sz = fe.ActualWidth;
                    if (p.X + sz > root.RenderSize.Width)
                    {
                        // Example: p.X = 250, child width 100, root width 300 gives X = max(0,
                        // 300-100-1) = 199; a child wider than the root is pinned at 0.
                        p.X = System.Math.Max(0, root.RenderSize.Width - sz - 1);
                    }
                }
            }

            // position popup
            popup.HorizontalOffset = p.X;
            popup.VerticalOffset = p.Y;
        }
        static public System.Globalization.CultureInfo GetEquivalentCulture(String language)
        {
            // I have no idea how to accomplish the mapping of lang codes to culture... so I simply return my current culture...
            System.Globalization.CultureInfo info = System.Globalization.CultureInfo.CurrentCulture;
            return info;
        }
        /// <summary>
        /// Requests programmatic focus and passes on the control's result, which is false when
        /// focus could not be set.
        /// </summary>
        static public bool SetFocus(Windows.UI.Xaml.Controls.Control ctl)
        {
            return ctl.Focus(Windows.UI.Xaml.FocusState.Programmatic);
        }
        #endregion
    }
}
#endregion
