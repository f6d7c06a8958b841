/*
 * Defines a data column and a display column for the dropdown view, each paired with a type
 * converter that the property grid uses. Both converters refuse conversion to and from string, so
 * a column is edited only through its expanded sub-properties. Each converter drops the properties
 * named in its own space-separated list from what the base converter returns.
 */
using System;

namespace C1.Win.C1TrueDBGrid
{
	/// <summary>
	/// DataColumn for DropdownView
	/// </summary>
	[System.ComponentModel.TypeConverterAttribute(typeof(C1DropDataColConverter))]
	public class C1DropDataColumn: C1DataColumn
	{
		public C1DropDataColumn(System.ComponentModel.PropertyDescriptor p, C1.Win.C1TrueDBGrid.BaseGrid.Frame owner) :base(p, owner)
		{
		}

		public C1DropDataColumn()
		{
		}
	}

	internal class C1DropDataColConverter : System.ComponentModel.ExpandableObjectConverter
	{
		/// <summary>
		/// Returning false for string stops the column from being typed in as text. Other source
		/// types fall through to ExpandableObjectConverter.
		/// </summary>
		public override bool CanConvertFrom(System.ComponentModel.ITypeDescriptorContext context, Type sourceType)
		{
			if (sourceType == typeof(string))
			{
				return false;
			}
			return base.CanConvertFrom(context, sourceType);
		}

		public override bool CanConvertTo(System.ComponentModel.ITypeDescriptorContext context, Type type)
		{
			if (type == typeof(string))
			{
				return false;
			}
			return base.CanConvertTo(context, type);
		}

		/// <summary>
		/// Lists, separated by spaces, the property names hidden for dropdown data columns.
		/// GetProperties tests them by substring.
		/// </summary>
		string disable = "ButtonPicture EditMask EditMaskUpdate FilterButtonPicture FilterText DropDown";

		public override System.ComponentModel.PropertyDescriptorCollection GetProperties(System.ComponentModel.ITypeDescriptorContext context, Object value, Attribute[] attributes)
		{
			System.ComponentModel.PropertyDescriptorCollection cols = base.GetProperties(context, value, attributes);
			System.ComponentModel.PropertyDescriptorCollection mynews = new System.ComponentModel.PropertyDescriptorCollection(null);
			foreach(System.ComponentModel.PropertyDescriptor p in cols)
			{
				// IndexOf searches the whole list string, so a property is dropped whenever its
				// name occurs anywhere in it. For example, a property named Button is hidden
				// because ButtonPicture contains it, and one named Text is hidden through
				// FilterText.
				if(disable.IndexOf(p.Name) == -1)
				{
					mynews.Add(p);
				}
			}
			return mynews;
		}
	}

	/// <summary>
	/// Colum for DroDownView
	/// </summary>
	[System.ComponentModel.TypeConverterAttribute(typeof(C1DropDisplayColConverter))]
	public class C1DropDisplayColumn:C1DisplayColumn
	{
		internal C1DropDisplayColumn()
		{
		}

		internal C1DropDisplayColumn(C1.Win.C1TrueDBGrid.BaseGrid.View v, C1DataColumn g)
			:base(v, g)
		{
		}
		
		internal C1DropDisplayColumn(C1.Win.C1TrueDBGrid.BaseGrid.View v) : base(v)
		{
		}
		
		internal C1DropDisplayColumn(C1.Win.C1TrueDBGrid.BaseGrid.View v, C1DisplayColumn other):base(v, other)
		{
		}

		/// <summary>
		/// Overridden only so the designer serializes DCIdx. The getter and setter go straight to
		/// the base.
		/// </summary>
		[System.ComponentModel.DesignerSerializationVisibilityAttribute(
			System.ComponentModel.DesignerSerializationVisibility.Visible)]
		protected override int DCIdx
		{
			get { return base.DCIdx; }
			set { base.DCIdx = value; }
		}
	}
	
	internal class C1DropDisplayColConverter : System.ComponentModel.ExpandableObjectConverter
	{
		public override bool CanConvertFrom(System.ComponentModel.ITypeDescriptorContext context, Type sourceType)
		{
			if (sourceType == typeof(string))
			{
				return false;
			}
			return base.CanConvertFrom(context, sourceType);
		}

		public override bool CanConvertTo(System.ComponentModel.ITypeDescriptorContext context, Type type)
		{
			if (type == typeof(string))
			{
				return false;
			}
			return base.CanConvertTo(context, type);
		}

		/// <summary>
		/// The same substring test applies here, so a property whose name is only part of an entry,
		/// such as Lock inside Locked, is hidden too.
		/// </summary>
		string disable = "AutoDropDown AutoComplete DropDownList EditorStyle Height AllowFocus Locked "
			+ "Merge SubLine Collapse ButtonText ButtonAlways Button FilterButton "
			+ "ButtonHeader ButtonFooter";

		public override System.ComponentModel.PropertyDescriptorCollection GetProperties(System.ComponentModel.ITypeDescriptorContext context, Object value, Attribute[] attributes)
		{
			System.ComponentModel.PropertyDescriptorCollection cols = base.GetProperties(context, value, attributes);
			System.ComponentModel.PropertyDescriptorCollection mynews = new System.ComponentModel.PropertyDescriptorCollection(null);
			foreach(System.ComponentModel.PropertyDescriptor p in cols)
			{
				if(disable.IndexOf(p.Name) == -1)
				{
					mynews.Add(p);
				}
			}
			return mynews;
		}
	}
}
