// Written for this build from its callers (ThemeProp<T>, ThemeContainerProp and the property classes, C1Theme,
// ThemeItem, the theme actions): the base of theme properties. A property has a value of its own (constant),
// or takes it from the property it refers to (Ref), or from the default its ancestors give for it
// (GetChildPropDefaultValue); ValueConverter names the kind of value a property holds, and a property may
// refer only to a property holding the same kind of value.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1Themes.Serialization;

namespace C1.Win.C1Themes
{
	/// <summary>
	/// Base class of theme properties.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class ThemePropBase : ThemeItem
	{
		/// <summary>
		/// Name of the element holding the value of the property.
		/// </summary>
		protected const string c_propValue = "Value";

		/// <summary>
		/// Gets the value of the property.
		/// </summary>
		protected abstract object GetValue();

		/// <summary>
		/// Sets a constant value of the property.
		/// </summary>
		protected abstract void SetValue(object value);

		/// <summary>
		/// Converts the value of the referenced property into a value of this property.
		/// </summary>
		protected virtual object ConvertReferenceValue(object value)
		{
			return value;
		}

		/// <summary>
		/// Gets the property this property takes its value from through its reference chain.
		/// </summary>
		protected RefInfo GetReference()
		{
			return new RefInfo(Ref as ThemePropBase);
		}

		/// <summary>
		/// Gets the default value that the nearest ancestor defines for this property.
		/// </summary>
		protected DefaultValue GetDefaultValue()
		{
			for (ThemeItem ti = Parent; ti != null; ti = ti.Parent)
			{
				DefaultValue dv = ti.GetChildPropDefaultValue(this);
				if (dv.HasValue)
				{
					return dv;
				}
			}
			return DefaultValue.NoValue;
		}

		/// <summary>
		/// A property refers only to a property holding the same kind of value, and forms no loop.
		/// </summary>
		public override bool CanReference(ThemeItem themeItem)
		{
			ThemePropBase prop = themeItem as ThemePropBase;
			if (prop == null || prop.Converter.ValueType != Converter.ValueType)
			{
				return false;
			}
			for (ThemeItem ti = themeItem; ti != null; ti = ti.Ref)
			{
				if (ti == this)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Gets or sets the value of the property.
		/// </summary>
		public object Value
		{
			get { return GetValue(); }
			set { SetValue(value); }
		}

		/// <summary>
		/// Gets the converter of the values of the property.
		/// </summary>
		public abstract ValueConverter Converter { get; }

		/// <summary>
		/// Gets a value indicating whether the property has a value: its own, a referenced one or a default.
		/// </summary>
		public virtual bool HasValue
		{
			get
			{
				if (IsValueConst)
				{
					return true;
				}
				RefInfo ri = GetReference();
				if (ri.Reference != null)
				{
					return ri.Reference.HasValue;
				}
				return GetDefaultValue().HasValue;
			}
		}

		/// <summary>
		/// Gets a value indicating whether the property holds a value of its own.
		/// </summary>
		public virtual bool IsValueConst
		{
			get { return false; }
		}

		/// <summary>
		/// Gets a value indicating whether the value of the property is the default one (neither its own
		/// nor referenced).
		/// </summary>
		public virtual bool IsValueDefault
		{
			get { return !IsValueConst && Ref == null; }
		}

		/// <summary>
		/// Gets a value indicating whether the property has neither a value of its own nor a reference.
		/// </summary>
		public override bool IsEmpty
		{
			get { return !IsValueConst && Ref == null; }
		}
	}

	/// <summary>
	/// The property a property refers to.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public struct RefInfo
	{
		readonly ThemePropBase m_Reference;

		public RefInfo(ThemePropBase reference)
		{
			m_Reference = reference;
		}

		public ThemePropBase Reference
		{
			get { return m_Reference; }
		}
	}

	/// <summary>
	/// A default value of a property; <see cref="NoValue"/> when there is none.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public struct DefaultValue
	{
		readonly bool m_HasValue;
		readonly object m_Value;

		/// <summary>
		/// No default value.
		/// </summary>
		public static readonly DefaultValue NoValue = new DefaultValue();

		public DefaultValue(object value)
		{
			m_HasValue = true;
			m_Value = value;
		}

		public bool HasValue
		{
			get { return m_HasValue; }
		}

		public object Value
		{
			get { return m_Value; }
		}
	}

	/// <summary>
	/// Names the kind of value a property holds.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class ValueConverter
	{
		readonly Type m_ValueType;

		protected ValueConverter(Type valueType)
		{
			m_ValueType = valueType;
		}

		/// <summary>
		/// Gets the type of the values.
		/// </summary>
		public Type ValueType
		{
			get { return m_ValueType; }
		}

		public static readonly ValueConverter Color = new ValueConverter(typeof(Color));
		public static readonly ValueConverter Bool = new ValueConverter(typeof(bool));
		public static readonly ValueConverter Int = new ValueConverter(typeof(int));
		public static readonly ValueConverter Double = new ValueConverter(typeof(double));
		public static readonly ValueConverter String = new ValueConverter(typeof(string));
		public static readonly ValueConverter FontName = new ValueConverter(typeof(string));
		public static readonly ValueConverter Font = new ValueConverter(typeof(ThemeFont));
		public static readonly ValueConverter Image = new ValueConverter(typeof(ThemeImage));
		public static readonly ValueConverter Background = new ValueConverter(typeof(ThemeBackground));
		public static readonly ValueConverter ThemeBlend = new ValueConverter(typeof(ThemeBlend));
		public static readonly ValueConverter GradientCenter = new ValueConverter(typeof(Point));
		public static readonly ValueConverter Thickness = new ValueConverter(typeof(Padding));
	}

	/// <summary>
	/// Converter of the values of an enumeration.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class VcEnum<T> : ValueConverter where T : struct
	{
		public VcEnum()
			: base(typeof(T))
		{
		}
	}

	/// <summary>
	/// Thrown when the value of a property that has none is asked for.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class ThemePropValueNotSpecifiedException : Exception
	{
		public ThemePropValueNotSpecifiedException(ThemePropBase prop)
			: base(string.Format(Strings.ValueNotExists, prop.FullName))
		{
		}
	}

	/// <summary>
	/// Thrown where the code should never come.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class EShouldNeverBeHere : Exception
	{
		public EShouldNeverBeHere()
			: base("Internal error: unexpected state.")
		{
		}
	}
}
