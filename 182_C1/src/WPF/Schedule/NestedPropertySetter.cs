/*
 * Assigns Value to a property reached through a dotted PropertyName path on a target object, from
 * an invisible element that can be declared in markup. A change to PropertyName, Value or
 * TargetObject reruns Apply. Apply splits the path and calls SetPropChain, which walks all but the
 * last segment with EvaluatePropGetChain and sets the last one through a TypeDescriptor property
 * descriptor. A missing target, an unknown name or a null value partway along ends the walk
 * without an error.
 */
using System;
using System.ComponentModel;
using System.Windows;

namespace C1.WPF.Schedule
{
    public class NestedPropertySetter : FrameworkElement
    {
        public static readonly DependencyProperty PropertyNameProperty;
        public static readonly DependencyProperty ValueProperty;
        private object _targetObject;

        /// <summary>
        /// Both registered properties share OnChanged. The element is collapsed and excluded from
        /// hit testing by default, so placing it in a tree draws nothing and takes no input.
        /// </summary>
        static NestedPropertySetter()
        {
            PropertyNameProperty = DependencyProperty.Register("PropertyName", typeof(string),
                typeof(NestedPropertySetter), new PropertyMetadata(null, OnChanged));
            ValueProperty = DependencyProperty.Register("Value", typeof(object),
                typeof(NestedPropertySetter), new PropertyMetadata(null, OnChanged));
            UIElement.VisibilityProperty.OverrideMetadata(typeof(NestedPropertySetter), new FrameworkPropertyMetadata(Visibility.Collapsed));
            UIElement.IsHitTestVisibleProperty.OverrideMetadata(typeof(NestedPropertySetter), new FrameworkPropertyMetadata(false));
        }

        public string PropertyName
        {
            get { return (string) GetValue(PropertyNameProperty); }
            set { SetValue(PropertyNameProperty, value); }
        }

        public object Value
        {
            get { return GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        /// <summary>
        /// Only a different reference reruns Apply. Setting null applies nothing, and values
        /// already written to the previous target stay as they are.
        /// </summary>
        public object TargetObject
        {
            get { return _targetObject; }
            internal set
            {
                if (_targetObject != value)
                {
                    _targetObject = value;
                    Apply(_targetObject);
                }
            }
        }

        public void Apply(object targetObject)
        {
            if (DataValueUtils.EmptyOrSpaceString(PropertyName) || (targetObject == null))
            {
                return;
            }

            if (DependencyPropertyHelper.GetValueSource(this, ValueProperty).BaseValueSource == BaseValueSource.Default)
            {
                // Value has not been set, so there is nothing to apply.
                return;
            }

            // Example: "Settings.Font.Size" becomes three segments. Settings and Font are read
            // from the target, and Size is set on the resulting Font object.
            string[] propChain = PropertyName.Split('.');
            SetPropChain(Value, targetObject, propChain);
        }

        /// <summary>
        /// Returns obj unchanged for a null or empty chain. Returns null as soon as a segment's
        /// owner is null or has no property of that name.
        /// </summary>
        internal static object EvaluatePropGetChain(object obj, params string[] propChain)
        {
            if (propChain == null)
            {
                return obj;
            }

            object val = obj;
            for (int i = 0; i < propChain.Length; i++)
            {
                if (val == null)
                {
                    return null;
                }

                PropertyDescriptor pd = TypeDescriptor.GetProperties(val)[propChain[i]];
                if (pd == null)
                {
                    return null;
                }

                val = pd.GetValue(val);
            }
            return val;
        }

        internal static void SetPropChain(object value, object obj, params string[] propChain)
        {
            if ((obj == null) || (propChain == null) || (propChain.Length == 0))
            {
                return;
            }

            // Only the owner of the last segment is looked up; for a single segment the target
            // itself is that owner.
            if (propChain.Length > 1)
            {
                string[] prevPropChain = new string[propChain.Length - 1];
                Array.Copy(propChain, prevPropChain, prevPropChain.Length);

                obj = EvaluatePropGetChain(obj, prevPropChain);

                if (obj == null)
                {
                    return;
                }
            }

            string propName = propChain[propChain.Length - 1];
            PropertyDescriptor pd = TypeDescriptor.GetProperties(obj)[propName];
            // An unknown last name is ignored rather than reported.
            if (pd != null)
            {
                pd.SetValue(obj, value);
            }
        }

        /// <summary>
        /// Runs for PropertyName and Value changes alike; while TargetObject is null, Apply returns
        /// at once.
        /// </summary>
        private static void OnChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var setter = (NestedPropertySetter)d;
            setter.Apply(setter.TargetObject);
        }
    }
}
