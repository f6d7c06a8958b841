/*
 * Supplies design-time type converters for the gauge's styling objects, which are borders,
 * fillings, gradients, custom images, shadows and custom shapes, along with converters that turn
 * clipping, value-color and value-image objects into display strings and constructor descriptors
 * for code serialization. The abstract base drives a property-grid drop-down. Its first entry is
 * the owner class name, which stands for a local object with no common item. The entries after it
 * are the common-item names collected from the owning gauge and then from its container. Picking
 * an entry builds a fresh copy of the current object with its common name set, and the grid
 * assigns that copy back through the property. Each derived converter supplies only the casts,
 * collections and class name for one element type.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Drawing.Design;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Reflection;
using System.Drawing;
using C1.Web.UI.Controls.C1Gauge;

namespace C1.Shared.Design.C1Gauge
{
	#region BaseCommonConverter
	/// <summary>
	/// A base abstract class provide basic function for common object handler classes.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	abstract class CommonBaseExpandableConverter : TypeConverter
	{
		#region abstract internal functions
		/// <summary>
		/// Each derived converter implements these hooks for one element type. The obj argument is
		/// the property's current value, and the derived converters cast it without a type check.
		/// </summary>
		internal abstract IGaugeElementOwner GetElementOwner(object obj);
		internal abstract string GetCommonItemName(object obj);
		internal abstract object CreateInstance(object obj, string commonItemName);
		internal abstract CommonItemCollection GetGaugeItems(C1GaugeBase gauge);
		internal abstract CommonItemCollection GetContainerItems(GaugeContainer container);
		internal abstract string GetOwnerClassName();
		#endregion

		#region interface override
		/// <summary>
		/// Sub-properties are offered only when the current value has an empty common-item name,
		/// meaning it is a local object. A value that refers to a named common item appears as a
		/// plain name with nothing to expand. Without a full context the answer is false.
		/// </summary>
		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{
			if (context != null && context.Instance != null && context.PropertyDescriptor != null)
			{
				object value = context.PropertyDescriptor.GetValue(context.Instance);
				return GetCommonItemName(value).Length == 0;
			}
			return false;
		}

		/// <summary>
		/// The value's own properties come straight from TypeDescriptor, filtered by the grid's
		/// attributes.
		/// </summary>
		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
		{
			return TypeDescriptor.GetProperties(value, attributes);
		}

		/// <summary>
		/// Reporting standard values makes the grid show a drop-down built by GetStandardValues.
		/// </summary>
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		/// <summary>
		/// The list is exclusive, so the grid offers only the drop-down entries rather than free
		/// text.
		/// </summary>
		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			return true;
		}

		/// <summary>
		/// The list is built in a fixed order: the owner class name first, then names from the
		/// gauge's common collection, then names from the container's. ConvertFrom relies on the
		/// first entry being the class name.
		/// </summary>
		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			if (context != null && context.Instance != null && context.PropertyDescriptor != null)
			{
				System.Collections.ArrayList list = new System.Collections.ArrayList();
				// This entry stands for a local object; ConvertFrom maps it back to an empty
				// common name.
				list.Add(GetOwnerClassName());
				object value = context.PropertyDescriptor.GetValue(context.Instance);
				IGaugeElementOwner owner = GetElementOwner(value);
				// Gauge and container are checked separately, so either one may be absent. With no
				// owner at all, only the class-name entry is offered.
				if (owner != null)
				{
					C1GaugeBase gauge = owner.Gauge;
					if (gauge != null)
						GetGaugeItems(gauge).AddItemNames(list);
					GaugeContainer container = owner.GaugeContainer;
					if (container != null)
						GetContainerItems(container).AddItemNames(list);
				}
				return new StandardValuesCollection(list);
			}
			// Without a full context the base TypeConverter result is used, which is null.
			return base.GetStandardValues(context);
		}

		/// <summary>
		/// Strings are accepted so that drop-down selections can be turned back into objects.
		/// </summary>
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			if (sourceType.Equals(typeof(String)))
				return true;
			return base.CanConvertFrom(context, sourceType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			if (value is string)
			{
				string newvalue = (string)value;
				// Choosing the class-name entry clears the name, so the new object becomes local
				// again. For example, choosing "C1GaugeBorder" in the border converter gives a
				// border with an empty CommonBorderName.
				if (newvalue == GetOwnerClassName())
					newvalue = String.Empty;
				// CreateInstance needs the current value to copy settings from. Without a context,
				// the string falls through to the base, which throws NotSupportedException.
				if (context != null && context.Instance != null && context.PropertyDescriptor != null)
				{
					return CreateInstance(context.PropertyDescriptor.GetValue(context.Instance), newvalue);
				}
			}
			return base.ConvertFrom(context, culture, value);
		}

		/// <summary>
		/// This is the reverse of ConvertFrom. A named value shows its common-item name and a local
		/// value shows the owner class name, so the grid text round-trips through ConvertFrom.
		/// Strings pass through unchanged, while null values and non-string targets go to the base.
		/// </summary>
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType.Equals(typeof(String)) && (value != null))
			{
				if (value is String)
					return value;

				string value_name = GetCommonItemName(value);
				if (value_name.Length > 0)
				{
					return value_name;
				}
				else
				{
					return GetOwnerClassName();
				}
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
		#endregion
	}
	#endregion

	#region BorderExpandableConverter
	/// <summary>
	/// BorderConverter is a common object handler of Border class.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	class BorderExpandableConverter : CommonBaseExpandableConverter
	{
		/// <summary>
		/// Maps the base hooks onto C1GaugeBorder: the owner comes from OwnerInner, the name from
		/// CommonBorderName, and the lists from CommonBorders on the gauge and the container.
		/// </summary>
		internal override IGaugeElementOwner GetElementOwner(object obj)
		{
			return ((C1GaugeBorder)obj).OwnerInner;
		}

		internal override string GetCommonItemName(object obj)
		{
			return ((C1GaugeBorder)obj).CommonBorderName;
		}

		/// <summary>
		/// A new object is returned rather than changing obj, so the grid writes the choice back
		/// through the property setter. The name is set after CopySettingsFrom so that the chosen
		/// name is the one the copy keeps.
		/// </summary>
		internal override object CreateInstance(object obj, string commonItemName)
		{
			C1GaugeBorder border = new C1GaugeBorder();
			border.CopySettingsFrom((C1GaugeBorder)obj);
			border.CommonBorderName = commonItemName;
			return border;
		}

		internal override CommonItemCollection GetGaugeItems(C1GaugeBase gauge)
		{
			return gauge.CommonBorders;
		}

		internal override CommonItemCollection GetContainerItems(GaugeContainer container)
		{
			return container.CommonBorders;
		}

		internal override string GetOwnerClassName()
		{
			return "C1GaugeBorder";
		}
	}
	#endregion

	#region FillingConverter
	/// <summary>
	/// Applies the same pattern to C1GaugeFilling, using CommonFillingName and the CommonFillings
	/// collections.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	class FillingExpandableConverter : CommonBaseExpandableConverter
	{
		internal override IGaugeElementOwner GetElementOwner(object obj)
		{
			return ((C1GaugeFilling)obj).OwnerInner;
		}

		internal override string GetCommonItemName(object obj)
		{
			return ((C1GaugeFilling)obj).CommonFillingName;
		}

		/// <summary>
		/// Copies settings first and sets the name last, so the selected name wins over anything
		/// copied.
		/// </summary>
		internal override object CreateInstance(object obj, string commonItemName)
		{
			C1GaugeFilling filling = new C1GaugeFilling();
			filling.CopySettingsFrom((C1GaugeFilling)obj);
			filling.CommonFillingName = commonItemName;
			return filling;
		}

		internal override CommonItemCollection GetGaugeItems(C1GaugeBase gauge)
		{
			return gauge.CommonFillings;
		}

		internal override CommonItemCollection GetContainerItems(GaugeContainer container)
		{
			return container.CommonFillings;
		}

		internal override string GetOwnerClassName()
		{
			return "C1GaugeFilling";
		}
	}
	#endregion

	#region GradientConverter
	/// <summary>
	/// Applies the same pattern to C1GaugeGradient, using CommonGradientName and the
	/// CommonGradients collections.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	class GradientExpandableConverter : CommonBaseExpandableConverter
	{
		internal override IGaugeElementOwner GetElementOwner(object obj)
		{
			return ((C1GaugeGradient)obj).OwnerInner;
		}

		internal override string GetCommonItemName(object obj)
		{
			return ((C1GaugeGradient)obj).CommonGradientName;
		}

		internal override object CreateInstance(object obj, string commonItemName)
		{
			C1GaugeGradient gradient = new C1GaugeGradient();
			gradient.CopySettingsFrom((C1GaugeGradient)obj);
			gradient.CommonGradientName = commonItemName;
			return gradient;
		}

		internal override CommonItemCollection GetGaugeItems(C1GaugeBase gauge)
		{
			return gauge.CommonGradients;
		}

		internal override CommonItemCollection GetContainerItems(GaugeContainer container)
		{
			return container.CommonGradients;
		}

		internal override string GetOwnerClassName()
		{
			return "C1GaugeGradient";
		}
	}
	#endregion

	#region CustomImageConverter
	/// <summary>
	/// Applies the same pattern to C1GaugeCustomImage, using CommonImageName and the CommonImages
	/// collections.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	class CustomImageExpandableConverter : CommonBaseExpandableConverter
	{
		internal override IGaugeElementOwner GetElementOwner(object obj)
		{
			return ((C1GaugeCustomImage)obj).OwnerInner;
		}

		internal override string GetCommonItemName(object obj)
		{
			return ((C1GaugeCustomImage)obj).CommonImageName;
		}

		internal override object CreateInstance(object obj, string commonItemName)
		{
			C1GaugeCustomImage custom_image = new C1GaugeCustomImage();
			custom_image.CopySettingsFrom((C1GaugeCustomImage)obj);
			custom_image.CommonImageName = commonItemName;
			return custom_image;
		}

		internal override CommonItemCollection GetGaugeItems(C1GaugeBase gauge)
		{
			return gauge.CommonImages;
		}

		internal override CommonItemCollection GetContainerItems(GaugeContainer container)
		{
			return container.CommonImages;
		}

		internal override string GetOwnerClassName()
		{
			return "C1GaugeCustomImage";
		}
	}
	#endregion

	#region ShadowConverter
	/// <summary>
	/// Applies the same pattern to C1GaugeShadow, using CommonShadowName and the CommonShadows
	/// collections.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	class ShadowExpandableConverter : CommonBaseExpandableConverter
	{
		internal override IGaugeElementOwner GetElementOwner(object obj)
		{
			return ((C1GaugeShadow)obj).OwnerInner;
		}

		internal override string GetCommonItemName(object obj)
		{
			return ((C1GaugeShadow)obj).CommonShadowName;
		}

		internal override object CreateInstance(object obj, string commonItemName)
		{
			C1GaugeShadow shadow = new C1GaugeShadow();
			shadow.CopySettingsFrom((C1GaugeShadow)obj);
			shadow.CommonShadowName = commonItemName;
			return shadow;
		}

		internal override CommonItemCollection GetGaugeItems(C1GaugeBase gauge)
		{
			return gauge.CommonShadows;
		}

		internal override CommonItemCollection GetContainerItems(GaugeContainer container)
		{
			return container.CommonShadows;
		}

		internal override string GetOwnerClassName()
		{
			return "C1GaugeShadow";
		}
	}
	#endregion
	
	#region CustomShapeConverter
	/// <summary>
	/// Applies the same pattern to C1GaugeCustomShape, using CommonShapeName and the CommonShapes
	/// collections.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	class CustomShapeExpandableConverter : CommonBaseExpandableConverter
	{
		internal override IGaugeElementOwner GetElementOwner(object obj)
		{
			return ((C1GaugeCustomShape)obj).OwnerInner;
		}

		internal override string GetCommonItemName(object obj)
		{
			return ((C1GaugeCustomShape)obj).CommonShapeName;
		}

		internal override object CreateInstance(object obj, string commonItemName)
		{
			C1GaugeCustomShape custom_shape = new C1GaugeCustomShape();
			custom_shape.CopySettingsFrom((C1GaugeCustomShape)obj);
			custom_shape.CommonShapeName = commonItemName;
			return custom_shape;
		}

		internal override CommonItemCollection GetGaugeItems(C1GaugeBase gauge)
		{
			return gauge.CommonShapes;
		}

		internal override CommonItemCollection GetContainerItems(GaugeContainer container)
		{
			return container.CommonShapes;
		}

		internal override string GetOwnerClassName()
		{
			return "C1GaugeCustomShape";
		}
	}
	#endregion
	
	#region ClippingConverter
	/// <summary>
	/// Lets the designer show a C1GaugeClipping as text and serialize it as a call to its
	/// three-argument constructor.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	class ClippingConverter : TypeConverter
	{
		/// <summary>
		/// InstanceDescriptor support is what allows code serialization to emit a constructor call
		/// for the value.
		/// </summary>
		public override bool CanConvertTo(ITypeDescriptorContext context, Type type)
		{
			if (type == typeof(string) ||
				type == typeof(InstanceDescriptor))
			{
				return true;
			}
			return base.CanConvertTo(context, type);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == null)
			{
				throw new ArgumentNullException("destinationType");
			}

			if (destinationType == typeof(string))
			{
				// The display text is whatever the value's ToString returns.
				return value.ToString();
			}
			else if (destinationType == typeof(InstanceDescriptor))
			{
				// The properties are read by reflection from the value's runtime type. Their
				// values fill the constructor's (string, C1GaugeClipOperation, double) parameters
				// in the order ShapeName, Operation, ScaleFactor. The constructor signature, the
				// property names and this array must change together.
				Type type = value.GetType();
				ConstructorInfo ci = typeof(C1GaugeClipping).GetConstructor(new Type[] { typeof(string), typeof(C1GaugeClipOperation), typeof(double) });
				PropertyInfo shapeName = type.GetProperty("ShapeName");
				PropertyInfo operation = type.GetProperty("Operation");
                PropertyInfo scaleFactor = type.GetProperty("ScaleFactor");
				return new InstanceDescriptor(ci, new object[] {
					shapeName.GetValue(value, null), operation.GetValue(value, null), scaleFactor.GetValue(value, null)  });
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
	#endregion

	#region ValueColorConverter
	/// <summary>
	/// Serializes a C1GaugeValueColor as a call to its five-argument constructor, or shows it
	/// through ToString.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	class ValueColorConverter : TypeConverter
	{
		public override bool CanConvertTo(ITypeDescriptorContext context, Type type)
		{
			if (type == typeof(string) ||
				type == typeof(InstanceDescriptor))
			{
				return true;
			}
			return base.CanConvertTo(context, type);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == null)
			{
				throw new ArgumentNullException("destinationType");
			}

			if (destinationType == typeof(string))
			{
				return value.ToString();
			}
			else if (destinationType == typeof(InstanceDescriptor))
			{
				Type type = value.GetType();
				// The argument order Value, PointerIndex, Color, Opacity, ViewTag matches the
				// parameter types (double, int, Color, double, long). Reordering either side
				// without the other would pair values with the wrong parameters.
				ConstructorInfo ci = typeof(C1GaugeValueColor).GetConstructor(new Type[] { typeof(double), typeof(int), typeof(Color), typeof(double), typeof(long) });
				PropertyInfo val = type.GetProperty("Value");
				PropertyInfo pointer_index = type.GetProperty("PointerIndex");
				PropertyInfo color = type.GetProperty("Color");
				PropertyInfo opacity = type.GetProperty("Opacity");
				PropertyInfo tag = type.GetProperty("ViewTag");
				return new InstanceDescriptor(ci, new object[] {
					val.GetValue(value, null), pointer_index.GetValue(value, null), color.GetValue(value, null), opacity.GetValue(value, null), tag.GetValue(value, null)});
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
	#endregion
    
	#region ValueImageConverter
	/// <summary>
	/// Serializes a C1GaugeValueImage through its parameterless constructor, or shows it through
	/// ToString.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	class ValueImageConverter : TypeConverter
	{
		public override bool CanConvertTo(ITypeDescriptorContext context, Type type)
		{
			if (type == typeof(string) ||
				type == typeof(InstanceDescriptor))
			{
				return true;
			}
			return base.CanConvertTo(context, type);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == null)
			{
				throw new ArgumentNullException("destinationType");
			}

			if (destinationType == typeof(string))
			{
				return value.ToString();
			}
			else if (destinationType == typeof(InstanceDescriptor))
			{
				// Passing false for isComplete tells the serializer that the constructor call
				// alone does not rebuild the object, so it also writes the object's properties
				// after construction.
				ConstructorInfo ci = typeof(C1GaugeValueImage).GetConstructor(Type.EmptyTypes);
				return new InstanceDescriptor(ci, null, false);
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
	#endregion
}
