// Written for 008_C1 from its caller EnumPropertyDescriptor: it stands in no part. One flag of a flags
// property as a row of its own in the property grid: true when the flag is set, and setting it sets or
// clears that flag on the property (which the property's validator then checks).
using System;
using System.ComponentModel;

/// <summary>Hands the grid the display name and description that EnumValueDescriptor's callers set.</summary>
internal abstract class EnumValueDescriptorBase : PropertyDescriptor
{
	protected string displayName;
	protected string description;

	protected EnumValueDescriptorBase(string name, Attribute[] attributes) : base(name, attributes)
	{
		this.displayName = name;
	}

	public override string DisplayName
	{
		get { return this.displayName; }
	}

	public override string Description
	{
		get { return this.description ?? base.Description; }
	}
}

internal class EnumValueDescriptor : EnumValueDescriptorBase
{
	private readonly object target;
	private readonly PropertyDescriptor flagsProperty;
	private readonly object member;
	private readonly object defaultValue;
	private readonly EnumPropertyDescriptor owner;
	internal EnumValueDescriptor(object target, PropertyDescriptor flagsProperty, string name, object member,
		object defaultValue, Attribute[] attributes, EnumPropertyDescriptor owner)
		: base(name, attributes)
	{
		this.target = target;
		this.flagsProperty = flagsProperty;
		this.member = member;
		this.defaultValue = defaultValue;
		this.owner = owner;
	}

	/// <summary>The flag.</summary>
	internal object Member
	{
		get { return this.member; }
	}

	/// <summary>The flag's name.</summary>
	internal string Value
	{
		get { return this.Name; }
	}

	/// <summary>For a Linked flag, the Root flag it points at.</summary>
	internal object TargetObject { get; set; }

	/// <summary>The row's caption, e.g. "(Inherit All)" for a named combination.</summary>
	internal new string DisplayName
	{
		get { return this.displayName; }
		set { this.displayName = value; }
	}

	internal new string Description
	{
		get { return this.description; }
		set { this.description = value; }
	}

	public override Type ComponentType
	{
		get { return this.flagsProperty.ComponentType; }
	}

	public override bool IsReadOnly
	{
		get { return this.flagsProperty.IsReadOnly; }
	}

	public override Type PropertyType
	{
		get { return typeof(bool); }
	}

	private long Flags()
	{
		return Convert.ToInt64(this.flagsProperty.GetValue(this.target));
	}

	private long Bits()
	{
		return Convert.ToInt64(this.member);
	}

	public override object GetValue(object component)
	{
		long bits = this.Bits();
		return bits == 0 ? this.Flags() == 0 : (this.Flags() & bits) == bits;
	}

	public override void SetValue(object component, object value)
	{
		long bits = this.Bits();
		long flags = (bool)value ? this.Flags() | bits : this.Flags() & ~bits;
		this.flagsProperty.SetValue(this.target, Enum.ToObject(this.flagsProperty.PropertyType, flags));
		this.OnValueChanged(component, EventArgs.Empty);
	}

	public override bool CanResetValue(object component)
	{
		return this.defaultValue != null;
	}

	public override void ResetValue(object component)
	{
		long bits = this.Bits();
		this.SetValue(component, (Convert.ToInt64(this.defaultValue) & bits) == bits);
	}

	public override bool ShouldSerializeValue(object component)
	{
		return false;
	}
}
