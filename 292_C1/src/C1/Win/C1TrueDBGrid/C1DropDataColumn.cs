/*
 * Defines a drop-down data column that adds nothing to C1DataColumn, and a type converter that
 * trims its property list. The converter refuses conversion to and from string, so the column
 * appears only as an expandable object. It also hides every property whose name occurs in a fixed
 * list of picture, mask, filter and drop-down settings.
 */
using System;
using System.Configuration.Assemblies;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Drawing.Design;
using C1.Win.C1TrueDBGrid;
using C1.Win.C1TrueDBGrid.BaseGrid;
using C1.Win.C1TrueDBGrid.Designer;


namespace C1.Win.C1TrueDBGrid {
	[TypeConverter(typeof(C1DropDataColConverter))]
	public class C1DropDataColumn : C1DataColumn {
		public C1DropDataColumn(PropertyDescriptor p, Frame owner)
			: base(p, owner) {
		}

		public C1DropDataColumn()
			: base() {			
		}
	}

	internal class C1DropDataColConverter : ExpandableObjectConverter {

		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) {
			if(sourceType == typeof(string))
				return false;
			return base.CanConvertFrom(context, sourceType);
		}

		public override bool CanConvertTo(ITypeDescriptorContext context,Type type) {
			if(type == typeof(string))
				return false;
			return base.CanConvertTo(context, type);
		}

		/// <summary>
		/// A property is hidden whenever its name appears anywhere in this string, so a name that
		/// is only part of an entry, such as "Edit" inside "EditMask", is hidden as well.
		/// </summary>
		string s = "ButtonPicture EditMask EditMaskUpdate FilterButtonPicture FilterText DropDown";

		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes){
			PropertyDescriptorCollection baseProps = base.GetProperties(context, value, attributes);
			PropertyDescriptorCollection newProps = new PropertyDescriptorCollection(null);
			foreach(PropertyDescriptor pd in baseProps)
				if(s.IndexOf(pd.Name) == -1) 
					newProps.Add (pd);
			return newProps;
		}
	}
}
