/*
 * Assigns Value to a property path on a target object through reflection. The path may be nested
 * with dots. The element is kept collapsed and out of hit testing. Apply runs again whenever
 * PropertyName, Value or TargetObject changes. It splits the path, reads every segment but the
 * last with EvaluatePropGetChain and sets the last one in SetPropChain. A missing property or a
 * null anywhere along the path makes it stop without error, and nothing is written while Value has
 * no local value.
 */
using System;
using System.Reflection;
using Windows.UI.Xaml;

namespace C1.Xaml.Schedule
{
    /// <summary>
    /// Sets property of the specified target using DependencyProperty.
    /// </summary>
    public class NestedPropertySetter : FrameworkElement
    {
        #region Static fields

        /// <summary>
        /// Identifies the <see cref="NestedPropertySetter.PropertyName"/> property.
        /// </summary>
        public static readonly DependencyProperty PropertyNameProperty = DependencyProperty.Register("PropertyName", typeof(string),
            typeof(NestedPropertySetter), new PropertyMetadata(null, OnChanged));

        /// <summary>
        /// Identifies the <see cref="NestedPropertySetter.Value"/> property.
        /// </summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(object),
            typeof(NestedPropertySetter), new PropertyMetadata(null, OnChanged));

        #endregion

        /// <summary>
        /// Set only through TargetObject, whose setter is internal.
        /// </summary>
        object _targetObject;

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="NestedPropertySetter"/> class.
        /// </summary>
        public NestedPropertySetter()
        {
            // Collapsed and not hit-testable, so the element takes no layout space and receives no
            // input when it sits in a tree.
            Visibility = Visibility.Collapsed;
            IsHitTestVisible = false;
        }

        #endregion

        #region Internal public properties

        /// <summary>
        /// Gets or sets the name of property. Property names can be nested.
        /// </summary>
        public string PropertyName
        {
            get { return (string)GetValue(PropertyNameProperty); }
            set { SetValue(PropertyNameProperty, value); }
        }

        /// <summary>
        /// Gets or sets the property value.
        /// </summary>
        public object Value
        {
            get { return GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }
        #endregion Public properties

        #region Internal properties

        /// <summary>
        /// Gets or sets the target object.
        /// </summary>
        public object TargetObject
        {
            get { return _targetObject; }
            internal set
            {
                // Assigning the same object again does not re-apply. Assigning null stores null,
                // and Apply then returns early, so the last written value stays on the previous
                // target.
                if (_targetObject != value)
                {
                    _targetObject = value;
                    Apply(_targetObject);
                }
            }
        }
        #endregion Internal properties

        #region Public methods

        /// <summary>
        /// Applies the settings to a specific object.
        /// </summary>
        /// <param name="targetObject">The target object.</param>
        public void Apply(object targetObject)
        {
            // A blank or whitespace-only name, or a missing target, writes nothing.
            if (DataValueUtils.EmptyOrSpaceString(PropertyName) || targetObject == null)
                return;

            // Nothing is written until Value has been set locally, so an explicitly assigned null
            // is applied while a Value that was never set is not.
            if (ReadLocalValue(ValueProperty) == DependencyProperty.UnsetValue)
                return;

            // For example, "Header.Foreground" becomes ["Header", "Foreground"].
            string[] pChain = PropertyName.Split('.');
            SetPropChain(Value, targetObject, pChain);
        }

        #endregion Public methods

        #region Private and internal methods

        /// <summary>
        /// Follows public properties by name from obj. A null chain or an empty chain returns obj
        /// itself. A null intermediate value or a missing property returns null.
        /// </summary>
        internal static object EvaluatePropGetChain(object obj, params string[] propChain)
        {
            if (propChain == null)
                return obj;

            var o = obj;
            for (int i = 0; i < propChain.Length; i++)
            {
                if (o == null)
                    return null;

                var po = o.GetType().GetProperty(propChain[i]);
                if (po == null)
                    return null;

                o = po.GetValue(o, null);
            }

            return o;
        }

        /// <summary>
        /// All segments except the last locate the owner of the final property, and the last
        /// segment is then set on that owner. For ["A", "B", "C"], it evaluates obj.A.B and sets C
        /// on the result. A single segment is set directly on obj. A missing final property is
        /// ignored.
        /// </summary>
        internal static void SetPropChain(object value, object obj, params string[] propChain)
        {
            if (obj == null || propChain == null || propChain.Length == 0)
                return;

            if (propChain.Length > 1)
            {
                // Copies every segment except the last, for example ["A", "B"] from ["A", "B",
                // "C"].
                var newPropChain = new string[propChain.Length - 1];
                Array.Copy(propChain, newPropChain, newPropChain.Length);
                obj = EvaluatePropGetChain(obj, newPropChain);
                if (obj == null)
                    return;
            }

            string propName = propChain[propChain.Length - 1];
            var po = obj.GetType().GetProperty(propName);
            if (po != null)
                po.SetValue(obj, value, null);
        }
        #endregion

        #region Private utility methods
        /// <summary>
        /// Shared by PropertyName and Value: either change re-applies to the current target.
        /// </summary>
        private static void OnChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var setter = (NestedPropertySetter)d;
            setter.Apply(setter.TargetObject);
        }

        #endregion Private utility methods
    }
}
