/*
 * Wraps an existing PropertyDescriptor and forwards nearly every member to it, so a subclass can
 * override only the members it needs while the rest behave like the wrapped property. The base
 * constructor receives the same descriptor, and InnerDescriptor gives subclasses direct access to
 * it.
 */
using System;
using System.ComponentModel;

/// <summary>
/// Property descriptor that forwards its members to a wrapped descriptor.
/// </summary>
internal class WrappedPropertyDescriptor : PropertyDescriptor
{
	private PropertyDescriptor _descriptor;

	/// <summary>
	/// Passing descriptor to the base also copies its name and attributes into this descriptor's
	/// own member data.
	/// </summary>
	internal WrappedPropertyDescriptor(PropertyDescriptor descriptor) : base(descriptor)
	{
		_descriptor = descriptor;
	}

	/// <summary>
	/// Lets subclasses reach the wrapped descriptor, for example to call its GetValue after
	/// overriding GetValue here.
	/// </summary>
	protected PropertyDescriptor InnerDescriptor
	{
		get { return _descriptor; }
	}

	public override AttributeCollection Attributes
	{
		get { return _descriptor.Attributes; }
	}

	public override string Category
	{
		get { return _descriptor.Category; }
	}

	public override Type ComponentType
	{
		get { return _descriptor.ComponentType; }
	}

	public override TypeConverter Converter
	{
		get { return _descriptor.Converter; }
	}

	public override string Description
	{
		get { return _descriptor.Description; }
	}

	public override bool DesignTimeOnly
	{
		get { return _descriptor.DesignTimeOnly; }
	}

	public override string DisplayName
	{
		get { return _descriptor.DisplayName; }
	}

	public override bool IsBrowsable
	{
		get { return _descriptor.IsBrowsable; }
	}

	public override bool IsLocalizable
	{
		get { return _descriptor.IsLocalizable; }
	}

	public override bool IsReadOnly
	{
		get { return _descriptor.IsReadOnly; }
	}

	public override string Name
	{
		get { return _descriptor.Name; }
	}

	public override Type PropertyType
	{
		get { return _descriptor.PropertyType; }
	}

	/// <summary>
	/// Not an override: this is a separate property that returns the wrapped descriptor's
	/// SerializationVisibility.
	/// </summary>
	public DesignerSerializationVisibility DesignSerializationVisibility
	{
		get { return _descriptor.SerializationVisibility; }
	}

	/// <summary>
	/// Handlers are registered on the wrapped descriptor, so value-change notifications come from
	/// it.
	/// </summary>
	public override void AddValueChanged(object component, EventHandler handler)
	{
		_descriptor.AddValueChanged(component, handler);
	}

	public override bool CanResetValue(object component)
	{
		return _descriptor.CanResetValue(component);
	}

	public override object GetEditor(Type editorBaseType)
	{
		return _descriptor.GetEditor(editorBaseType);
	}

	public override object GetValue(object component)
	{
		return _descriptor.GetValue(component);
	}

	public override void RemoveValueChanged(object component, EventHandler handler)
	{
		_descriptor.RemoveValueChanged(component, handler);
	}

	public override void ResetValue(object component)
	{
		_descriptor.ResetValue(component);
	}

	public override void SetValue(object component, object value)
	{
		_descriptor.SetValue(component, value);
	}

	public override bool ShouldSerializeValue(object component)
	{
		return _descriptor.ShouldSerializeValue(component);
	}

	/// <summary>
	/// Always true, whatever the wrapped descriptor reports.
	/// </summary>
	public override bool SupportsChangeEvents
	{
		get { return true; }
	}
}
