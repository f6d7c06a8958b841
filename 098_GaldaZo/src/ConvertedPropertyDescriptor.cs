/*
 * Exposes a wrapped property as type object, passing read values through convertFrom and written
 * values through convertTo.
 */
using System;
using System.Windows.Forms;

internal class ConvertedPropertyDescriptor : WrappedPropertyDescriptor
{
	private PropertyAccessor convertTo;
	private PropertyAccessor convertFrom;
	internal ConvertedPropertyDescriptor(System.ComponentModel.PropertyDescriptor descriptor, PropertyAccessor convertTo, PropertyAccessor convertFrom)
		: base(descriptor)
	{
		this.convertTo = convertTo;
		this.convertFrom = convertFrom;
	}
	public override Type PropertyType { get { return typeof(object); } }
	public override object GetValue(object key) { return this.convertFrom(base.a.GetValue(key)); }
	public override void SetValue(object key, object value)
	{
		// When both the stored and the incoming value pass StringHelper.p, the write is skipped
		// and convertTo is never called.
		if (StringHelper.p(base.a.GetValue(key)) && StringHelper.p(value)) return;
		object converted = this.convertTo(value);
		base.a.SetValue(key, converted);
	}
}
