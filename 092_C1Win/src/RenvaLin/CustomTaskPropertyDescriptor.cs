using System;
using System.ComponentModel;

namespace C1.Win.RenvaLin
{
  /// <summary>
  /// Provides custom property descriptor for task fields.
  /// </summary>
  public class CustomTaskPropertyDescriptor : PropertyDescriptor
  {
    /// <summary>
    /// Held only to answer PropertyType; the descriptor never checks stored values against it.
    /// </summary>
    private Type _propertyType;

    /// <summary>
    /// Creates an instance of the CustomTaskPropertyDescriptor object.
    /// </summary>
    /// <param name="name">The custom property name.</param>
    /// <param name="propertyType">The custom property type.</param>
    public CustomTaskPropertyDescriptor(string name, Type propertyType)
      : base(name, null)
    {
      _propertyType = propertyType;
    }

    /// <summary>
    /// Gets the type of the component this property descriptor refers to.
    /// </summary>
    public override Type ComponentType
    {
      get
      {
        return typeof(Task);
      }
    }

    /// <summary>
    /// Gets a value indicating whether this property is read-only.
    /// </summary>
    public override bool IsReadOnly
    {
      get
      {
        // Read-only is driven purely by attributes, and the constructor passes none, so this is
        // false unless a derived descriptor adds ReadOnlyAttribute.Yes.
        return this.Attributes.Contains(ReadOnlyAttribute.Yes);
      }
    }

    /// <summary>
    /// Gets the type of the property.
    /// </summary>
    public override Type PropertyType
    {
      get
      {
        return _propertyType;
      }
    }

    /// <summary>		
    /// Returns whether resetting an object changes its value.
    /// </summary>	
    /// <returns>
    /// true if resetting the component changes its value; otherwise, false.
    /// </returns>
    public override bool CanResetValue(object component)
    {
      // Find the Default attribute.
      DefaultValueAttribute da =
        (DefaultValueAttribute)this.Attributes[typeof(DefaultValueAttribute)];

      // If there is a default value specified then it return whether the
      // current value differs.
      if (da == null)
      {
        return false;
      }
      else
      {
        // Equals is called on the default, so a null default value throws here rather than
        // comparing.
        return !da.Value.Equals(GetValue(component));
      }
    }

    /// <summary>		
    /// Resets the value for this property of the component to the default value.
    /// </summary>	
    public override void ResetValue(object component)
    {
      // Find the Default attribute.
      DefaultValueAttribute da =
        (DefaultValueAttribute)this.Attributes[typeof(DefaultValueAttribute)];
      // If there is a default value specified then set the value of the
      // component to it.
      if (da != null)
      {
        SetValue(component, da.Value);
      }
    }

    /// <summary>
    /// Determines a value indicating whether the value of this property needs to be persisted.
    /// </summary>
    /// <returns>
    /// true if the property should be persisted; otherwise, false.
    /// </returns>
    public override bool ShouldSerializeValue(object component)
    {
      // Always false, so designer serialization never persists custom field values through this
      // descriptor.
      return false;
    }

    /// <summary>
    /// Gets the current value of the property on a component.
    /// </summary>
    /// <returns>
    /// The value of the property.
    /// </returns>
    public override object GetValue(object instance)
    {
      if (instance is BaseTask)
      {
        // Field values are looked up by the descriptor name, so the name must match the key the
        // task stores the field under.
        return ((BaseTask)instance).GetFieldValue(this.Name, null);
      }
      // Components that are not BaseTask read as null even though ComponentType reports Task.
      return null;
    }

    /// <summary>
    /// Sets the value of the component to a different value.
    /// </summary>
    public override void SetValue(object instance, object value)
    {
      // Get current field value.
      BaseTask task = instance as BaseTask;
      // Unchanged values are skipped, so ValueChanged fires only on a real change and repeated
      // sets are cheap.
      if (task != null && !object.Equals(value, task.GetFieldValue(this.Name, null)))
      {
        // Change the field value.
        task.SetFieldValue(this.Name, value);
        // Raised after SetFieldValue so handlers see the new value.
        OnValueChanged(instance, EventArgs.Empty);
      }
    }
  }
}
