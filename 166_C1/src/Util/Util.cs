using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Collections;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Shapes;
using System.Windows.Threading;
using System.Reflection;
using System.Windows.Markup;
using System.Windows.Controls.Primitives;

namespace C1.Util
{
    /// <summary>
    /// Shared helpers for shapes, the visual tree, focus, bindings and culture.
    /// </summary>
    public static class Util
    {
        // shared objects
        static Thickness _tEmpty = new Thickness(0);
        /// <summary>
        /// These brushes are shared by every caller, so callers must not change them.
        /// </summary>
        static Brush _brTransp = new SolidColorBrush(Colors.Transparent);
        static Brush _brOpaque = new SolidColorBrush(Color.FromArgb(128, 0, 0, 0));

        //------------------------------------------------------------------------------------------
        #region object model

        /// <summary>
        /// Gets an instance of <see cref="Thickness"/> with zero for left, top, right and bottom
        /// values.
        /// </summary>
        public static Thickness ThicknessEmpty { get { return _tEmpty; } }
        /// <summary>
        /// Gets an instance of <see cref="Brush"/> with Color.Transparent value.
        /// </summary>
        public static Brush TransparentBrush { get { return _brTransp; } }

        /// <summary>
        /// Returns a <see cref="Polygon"/> for use as up/down indicator shapes
        /// and other simple shapes. 
        /// </summary>
        /// <param name="brush">The fill brush.</param>
        /// <param name="values">The point values.</param>
        /// <returns>The new polygon.</returns>
        public static Polygon CreatePolygon(Brush brush, params double[] values)
        {
            Polygon shape = new Polygon();
            shape.VerticalAlignment = VerticalAlignment.Center;
            shape.Margin = new Thickness(4, 0, 4, 0);
            shape.Fill = brush ?? _brOpaque;
            shape.Points = new PointCollection();
            // Values are read as x,y pairs; an odd trailing value is ignored, so (0,0, 8,0, 4,6,
            // 9) gives three points.
            for (int i = 0; i < values.Length - 1; i += 2)
            {
                shape.Points.Add(new Point(values[i + 0], values[i + 1]));
            }
            return shape;
        }

        /// <summary>
        /// Gets the relative position of the specified element.
        /// </summary>
        /// <param name="e">The <see cref="RoutedEventArgs"/>.</param>
        /// <param name="element">The <see cref="UIElement"/> to get the position from.</param>
        /// <returns>The position of the <see cref="UIElement"/>.</returns>
        public static Point GetPosition(RoutedEventArgs e, UIElement element)
        {
            // Only valid for mouse events; any other RoutedEventArgs makes the cast return null.
            return (e as MouseEventArgs).GetPosition(element);
        }

        /// <summary>
        /// Gets the children of the specified type of a dependency object, searching below
        /// children of other types.
        /// </summary>
        /// <typeparam name="T">The object type.</typeparam>
        /// <param name="e">The dependency object.</param>
        /// <returns>The children.</returns>
        public static IEnumerable<T> GetChildrenOfType<T>(DependencyObject e) where T : DependencyObject
        {
            if (e != null)
            {
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(e); i++)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(e, i);
                    if (child != null && child is T)
                    {
                        yield return (T)child;
                    }
                    else
                    {
                        // Recursion happens only through children of other types.
                        foreach (T item in GetChildrenOfType<T>(child))
                        {
                            yield return item;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the element itself or its first child of the specified type.
        /// </summary>
        /// <typeparam name="T">The object type.</typeparam>
        /// <param name="e">The dependency object.</param>
        /// <returns>The child if found.</returns>
        public static T GetFirstChildOfType<T>(FrameworkElement e) where T : DependencyObject
        {
            if (e is T)
            {
                // The cast through object is needed because the compiler does not allow a direct
                // cast from FrameworkElement to an open T.
                return (T)(object)e;
            }            

            // Lazy enumeration, so the search stops at the first match.
            foreach (T item in GetChildrenOfType<T>(e))
            {
                return item;
            }

            return null;
        }

        /// <summary>
        /// Returns the first ancestor of the specified type.
        /// </summary>
        /// <typeparam name="T">The object type.</typeparam>
        /// <param name="e">The dependency object.</param>
        /// <returns>The parent if found.</returns>
        public static T GetParentOfType<T>(DependencyObject e) where T : DependencyObject
        {
            // Starts at e but checks only its ancestors, so e is never returned even when it is a
            // T.
            DependencyObject parent = e;
            while (parent != null)
            {
                parent = VisualTreeHelper.GetParent(parent);
                if (parent is T)
                    return (T)parent;
            }
            return default(T);
        }

        /// <summary>
        /// Determines whether the given type is a primitive one or a string.
        /// </summary>
        /// <param name="t">Type, null ok.</param>
        /// <returns>True if the type is a primitive type or a string.</returns>
        public static bool IsPrimitive(Type t)
        {
            // String counts as primitive here; decimal and DateTime do not, because
            // Type.IsPrimitive is false for them.
            return (t != null && (t == typeof(string) || t.IsPrimitive));
        }

        /// <summary>
        /// Returns a value that indicates whether this element or some of its children have the focus.
        /// </summary>
        /// <param name="e">The element to check.</param>
        /// <returns>True if the item or its children have the focus.</returns>
        public static bool ContainsFocus(FrameworkElement e)
        {
            // If nothing has focus in the element's focus scope, the keyboard focus cannot be
            // inside it.
            DependencyObject scope = FocusManager.GetFocusScope(e);
            if (FocusManager.GetFocusedElement(scope) == null)
                return false;

            FrameworkElement fe = Keyboard.FocusedElement as FrameworkElement;
            while (fe != null && fe != e)
            {
                // Focus inside a popup counts as contained, because popup content is not under the
                // owner in the visual tree.
                if (ParentIsPopup(fe))
                {
                    return true;
                }

                fe = VisualTreeHelper.GetParent(fe) as FrameworkElement;
            }

            return fe == e;
        }

        /// <summary>
        /// Gets a value that indicates whether the element or one of its logical parents is a <see cref="Popup"/>.
        /// </summary>
        /// <param name="e">The element to check.</param>
        /// <returns>True if a <see cref="Popup"/> was found.</returns>
        private static bool ParentIsPopup(FrameworkElement e)
        {
            // Walks logical parents, because a popup's child is not connected visually to the
            // popup.
            FrameworkElement parent = e;
            while (parent != null)
            {
                if (parent is Popup)
                    return true;
                parent = parent.Parent as FrameworkElement;
            }
            return false;
        }

        /// <summary>
        /// Creates a clean clone of a Binding that has not been used.
        /// </summary>
        /// <param name="b">The binding to clone.</param>
        /// <returns>The new binding.</returns>
        public static Binding CloneBinding(Binding b)
        {
            var copy = new Binding();
            foreach (var pi in typeof(Binding).GetProperties())
            {
                if (pi.CanRead && pi.CanWrite)
                {
                    try
                    {
                        var bv = pi.GetValue(b, null);
                        var cv = pi.GetValue(copy, null);
                        // Values that already equal the default are skipped, because setting some
                        // properties on a Binding throws or conflicts with others.
                        if (!object.Equals(bv, cv))
                            pi.SetValue(copy, bv, null);
                    }
                    catch
                    {}
                }
            }
            return copy;
        }

        /// <summary>
        /// Sets the specified binding to validate.
        /// </summary>
        /// <param name="b">The binding.</param>
        /// <param name="validate">Whether the binding validates.</param>
        public static void SetBindingValidation(Binding b, bool validate)
        {
            b.NotifyOnValidationError = validate;
            b.ValidatesOnExceptions = validate;
            b.ValidatesOnDataErrors = validate;
        }

        /// <summary>
        /// Holds dependency properties per element type, filled the first time a type is reached;
        /// this is not thread-safe, so it is for UI-thread use only.
        /// </summary>
        static Dictionary<Type, IList<DependencyProperty>> _typePropertiesCache = new Dictionary<Type, IList<DependencyProperty>>();

        /// <summary>
        /// Gets the <see cref="Binding"/> expression of an element.
        /// </summary>
        /// <param name="e">The element to search the expression from.</param>
        /// <param name="child">The child element that holds the expression.</param>
        /// <param name="dp">The bound dependency property.</param>
        /// <returns>the <see cref="Binding"/> expression.</returns>
        public static BindingExpression GetBindingExpression(FrameworkElement e, out FrameworkElement child, out DependencyProperty dp)
        {
            child = null;
            dp = null;

            // The first pass looks only for TwoWay bindings, so an editable binding wins over a
            // one-way one anywhere in the tree; the second pass takes any binding.
            foreach (var twoWaysOnly in new[] { true, false })
            {                
                foreach (FrameworkElement c in GetChildrenOfType<FrameworkElement>(e))
                {
                    foreach (var d in GetDependencyProperties(c.GetType()))
                    {
                        try
                        {
                            var bindingExpression = c.GetBindingExpression(d);

                            if (bindingExpression != null && (!twoWaysOnly || bindingExpression.ParentBinding.Mode == BindingMode.TwoWay))
                            {
                                child = c;
                                dp = d;
                                return bindingExpression;
                            }
                        }
                        catch
                        { }
                    }
                }
            }
           
            return null;
        }

        /// <summary>
        /// Collects public static DependencyProperty fields, including inherited ones, by
        /// reflection; the result is cached per type.
        /// </summary>
        static IList<DependencyProperty> GetDependencyProperties(Type type)
        {
            if (_typePropertiesCache.ContainsKey(type))
            {
                return _typePropertiesCache[type];
            }
            var list = new List<DependencyProperty>();
            // The list is added to the cache before it is filled, so the same list instance is
            // always returned for a type.
            _typePropertiesCache.Add(type, list);
            BindingFlags flags = BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy;
            foreach (var fieldInfo in type.GetFields(flags))
            {
                var dependencyProperty = fieldInfo.GetValue(null) as DependencyProperty;
                if (dependencyProperty != null)
                {
                    list.Add(dependencyProperty);
                }
            }
            return list;
        }

        /// <summary>
        /// Updates the <see cref="Binding"/> expression of an element.
        /// </summary>
        /// <param name="e">The element containing the binding expression to update.</param>
        /// <returns>Whether an expression for the element was found and updated.</returns>
        public static bool UpdateBindingSource(FrameworkElement e)
        {
            FrameworkElement child;
            DependencyProperty dp;
            BindingExpression bexpr = GetBindingExpression(e, out child, out dp);
            if (bexpr != null)
            {
                bexpr.UpdateSource();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Gets the value of the <see cref="Binding"/> expression associated with an element.
        /// </summary>
        /// <param name="e">The element containing the binding expression.</param>
        /// <returns>The value of the binding expression.</returns>
        public static object GetValueFromBindings(FrameworkElement e)
        {
            FrameworkElement child;
            DependencyProperty dp;
            if (GetBindingExpression(e, out child, out dp) == null)
                return null;
            // The value is read from the child property that holds the binding, not from e itself.
            return child.GetValue(dp);
        }

        /// <summary>
        /// Cancels the <see cref="Binding"/> associated with an element.
        /// </summary>
        /// <param name="e">The element whose bindings are to be cancelled.</param>
        public static void CancelBindings(FrameworkElement e)
        {
            // Only children are searched, so bindings set on e itself remain.
            foreach (FrameworkElement c in GetChildrenOfType<FrameworkElement>(e))
            {
                var properties = GetDependencyProperties(c.GetType());
                for (int i = 0; i < properties.Count; i++)
                {
                    if (c.GetBindingExpression(properties[i]) != null)
                    {
                        // ClearValue removes the binding, not just its current value.
                        c.ClearValue(properties[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Sets the position for a Popup control associated with specified element.
        /// </summary>
        /// <param name="popup">The popup to position.</param>
        /// <param name="owner">The element the popup is placed below.</param>
        public static void PositionPopup(Popup popup, FrameworkElement owner)
        {            
            popup.Placement = PlacementMode.Bottom;
            popup.PlacementTarget = owner;
        }

        /// <summary>
        /// Finds the best equivalent culture for a XAML language specification.
        /// </summary>
        /// <param name="lang">The culture specified in XAML or a language dependency property.</param>
        /// <returns>The culture, or the current culture if can't find a better one.</returns>
        public static CultureInfo GetEquivalentCulture(XmlLanguage lang)
        {
            // Falls back to the current culture when no language is given or the language has no
            // equivalent culture.
            CultureInfo ci = CultureInfo.CurrentCulture;
            if (lang != null)
            {
                try
                {
                    ci = lang.GetEquivalentCulture();
                }
                catch
                {
                    // ignore exception, use the current culture
                }
            }
            return ci;
        }

        #endregion

        //------------------------------------------------------------------------------------------
        #region control helpers

        /// <summary>
        /// Makes a control the focused element on the UI.
        /// </summary>
        /// <param name="ctl">The <see cref="Control"/> to focus.</param>
        /// <returns>Whether the control was successfully focused.</returns>
        public static bool SetFocus(Control ctl)
        {
            return ctl.Focus();
        }

        #endregion

    }
}
