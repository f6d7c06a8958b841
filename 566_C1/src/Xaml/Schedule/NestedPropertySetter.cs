using System;
using System.Reflection;
using C1.MisaVia;
using Windows.UI.Xaml;

namespace C1.Xaml.Schedule
{
  /// <summary>
  /// Allows to set value for a property specified by <see cref="PropertyName"/>, that is read by nested property chain
  /// (deep property).
  /// </summary>
  public class NestedPropertySetter : FrameworkElement
  {
    /// <summary>
    /// Identifies the <see cref="PropertyName"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty PropertyNameProperty = DependencyProperty.Register(
      "PropertyName",
      typeof(string),
      typeof(NestedPropertySetter),
      new PropertyMetadata(null, OnChanged)
    );

		/// <summary>
		/// Identifies the <see cref="Value"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
			"Value",
				typeof(object),
				typeof(NestedPropertySetter),
			new PropertyMetadata(null, OnChanged)
		);

		private object _targetObject;

	  /// <summary>
	  /// Initializes a new instance of the <see cref="NestedPropertySetter"/> class.
	  /// </summary>
	  public NestedPropertySetter()
	  {
      // The element is never shown and never takes input; it exists only to hold the bindable
      // PropertyName and Value.
      Visibility = Visibility.Collapsed;
      IsHitTestVisible = false;
    }

		/// <summary>
		/// Gets or sets a nested property set (periods separated list).
		/// </summary>
		public string PropertyName
    {
      get { return (string)GetValue(PropertyNameProperty); }
      set { SetValue(PropertyNameProperty, value); }
    }

	  /// <summary>
	  /// Gets or sets a value.
	  /// </summary>
	  public object Value
		{
			get { return GetValue(ValueProperty); }
			set { SetValue(ValueProperty, value); }
		}

		/// <summary>
		/// Gets a target object.
		/// </summary>
		public object TargetObject
		{
			get { return _targetObject; }
			internal set
			{
				// The setter is applied only when the target actually changes. Setting the same
				// target again does nothing.
				if (_targetObject != value)
				{
					_targetObject = value;
					Apply(_targetObject);
				}
			}
		}

    /// <summary>
    /// Applies this setting for specified target object.
    /// </summary>
    /// <param name="targetObject">Target object.</param>
    public void Apply(object targetObject)
    {
      if (DataValueUtils.EmptyOrSpaceString(PropertyName) || targetObject == null)
        return;
      // Only a Value set locally is applied; a default value or one from a style never writes to
      // the target.
      if (ReadLocalValue(ValueProperty) == DependencyProperty.UnsetValue)
        return;

			// For example, "A.B.C" reads A and then B from the target, and sets C on the result.
			string[] propChain = PropertyName.Split('.');
			SetPropChain(Value, targetObject, propChain);
		}

    internal static object EvaluatePropGetChain(object obj, params string[] propChain)
    {
			if (propChain == null)
				return obj;

			var result = obj;
			for (int i = 0; i < propChain.Length; i++)
			{
				// Returns null if any link is null or a name does not match a property, so a
				// broken path does nothing instead of throwing.
				if (result == null)
					return null;

				var pi = TypeEx.GetProperty(result.GetType(), propChain[i]);
				if (pi == null)
					return null;
				result = pi.GetValue(result, null);
			}
			return result;
		}

    // reads all but the last property of propChain, then sets the last property's value
    internal static void SetPropChain(object value, object obj, params string[] propChain)
    {
			// An empty chain does nothing. A property that cannot be found at the last step is
			// silently skipped.
			if (obj == null || propChain == null || propChain.Length == 0)
				return;

			if (propChain.Length > 1)
			{
				string[] parentPropChain = new string[propChain.Length -1];
				Array.Copy(propChain, parentPropChain, parentPropChain.Length);
				obj = EvaluatePropGetChain(obj, parentPropChain);
				if (obj == null)
					return;
			}

			string propName = propChain[propChain.Length - 1];
			PropertyInfo p = TypeEx.GetProperty(obj.GetType(), propName);
			if (p != null)
				p.SetValue(obj, value, null);
		}

    private static void OnChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var control = (NestedPropertySetter)d;
			// A change to either PropertyName or Value is reapplied to the current target right
			// away.
			control.Apply(control.TargetObject);
		}
  }
}
