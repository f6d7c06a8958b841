/*
 * Wraps a property descriptor so that values pass through one transform when read and another when
 * written, and reports the property type as object.
 */
using System;
using System.ComponentModel;

internal class ConvertingPropertyDescriptor : WrappedPropertyDescriptor
{
  private ValueTransform internalConverter;
  private ValueTransform externalConverter;

  internal ConvertingPropertyDescriptor(System.ComponentModel.PropertyDescriptor pd, ValueTransform internalConverter, ValueTransform externalConverter)
    : base(pd)
  {
    this.internalConverter = internalConverter;
    this.externalConverter = externalConverter;
  }

  public override Type PropertyType
  {
    get
    {
      return typeof(object);
    }
  }

  public override object GetValue(object component)
  {
    return this.externalConverter(this.InnerDescriptor.GetValue(component));
  }

  public override void SetValue(object component, object value)
  {
    // Writing null or DBNull over a value that is already null or DBNull is skipped, so the write
    // transform never runs in that case.
    if (TextHelper.IsNullOrDBNull(this.InnerDescriptor.GetValue(component)) && TextHelper.IsNullOrDBNull(value))
      return;
    object converted = this.internalConverter(value);
    this.InnerDescriptor.SetValue(component, converted);
  }
}
