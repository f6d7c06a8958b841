/*
 * Defines the display column used by the drop-down grid and a converter that shapes how it appears
 * in a property grid. The column's constructors only forward to C1DisplayColumn, and it re-exposes
 * DCIdx so that designer serialization writes it out. The converter blocks conversion to and from
 * string, and it rebuilds the property list without any entry whose name occurs in its list of
 * editing, button and layout settings.
 */
using System;
using System.Configuration.Assemblies;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Drawing.Design;
using C1.Win.C1TrueDBGrid;
using C1.Win.C1TrueDBGrid.BaseGrid;

namespace C1.Win.C1TrueDBGrid {
	[TypeConverter(typeof(C1DropDisplayColConverter))]
	public class C1DropDisplayColumn : C1DisplayColumn {
        /// <summary>
        /// Creates a new instance of C1DropDisplayColumn.
        /// </summary>
		internal C1DropDisplayColumn() {
		}

        /// <summary>
        /// Creates a new instance of C1DropDisplayColumn.
        /// </summary>
		internal C1DropDisplayColumn (View view, C1DataColumn dataColumn)
			: base(view, dataColumn) {					
		}

        /// <summary>
        /// Creates a new instance of C1DropDisplayColumn.
        /// </summary>
		internal C1DropDisplayColumn (View view)
			: base(view) {
		}

        /// <summary>
        /// Creates a new instance of C1DropDisplayColumn.
        /// </summary>
		internal C1DropDisplayColumn (View view, C1DisplayColumn source)
			: base(view, source) {
		}
				
		/// <summary>
		/// The override exists only to carry the Visible attribute; get and set pass straight
		/// through to the base value.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		protected override int DCIdx {
			get { return base.DCIdx;}
			set { base.DCIdx = value;}
		}
	}

	internal class C1DropDisplayColConverter : ExpandableObjectConverter {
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
		/// Matched with IndexOf, so a property is dropped whenever its name appears anywhere in
		/// this string, including a name that is only a fragment of an entry, such as "Auto".
		/// </summary>
		string s = "AutoDropDown AutoComplete DropDownList EditorStyle Height AllowFocus Locked Merge SubLine Collapse ButtonText ButtonAlways Button FilterButton ButtonHeader ButtonFooter";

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
