/*
 * Turns a SellaRexCollection into an InstanceDescriptor for its one-string constructor, so code
 * generation can rebuild it from the text that BuildString(false) returns. Any other target type
 * goes to the expandable-object base converter.
 */
using System;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Globalization;
using System.Reflection;
using System.ComponentModel.Design.Serialization;

namespace C1.Win.BrateTra.Design
{
	/// <summary>
	/// Lets the designer serialize a SellaRexCollection as a constructor call with a single
	/// string.
	/// </summary>
	internal class GridStyleConverter : System.ComponentModel.ExpandableObjectConverter
	{
		/// <summary>
		/// Reporting true for InstanceDescriptor makes the designer call ConvertTo below, not the
		/// base converter, when it generates construction code.
		/// </summary>
		public override bool CanConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Type dstType)
		{
			if (dstType == typeof(InstanceDescriptor))
			{
				return true;
			}
			return base.CanConvertTo(context, dstType);
		}

		public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, System.Type dstType)
		{
			if (dstType == null)
				throw new ArgumentNullException("dstType");
			if (dstType == typeof(InstanceDescriptor))
			{
				Type[] ctorParams = new Type[] { typeof(string) };
				// The constructor is looked up by its exact signature (string). The same ctor is
				// used whether or not the value is a collection.
				ConstructorInfo ctor = typeof(SellaRexCollection).GetConstructor(ctorParams);
				SellaRexCollection styles = value as SellaRexCollection;
				if (styles == null)
				{
					// A value that is null or not a SellaRexCollection still gets a descriptor,
					// built with an empty string argument, so generation does not fail.
					return new InstanceDescriptor(ctor, new Object[] { string.Empty });
				}
				return new InstanceDescriptor(ctor, new Object[] { styles.BuildString(false) });
			}
			return base.ConvertTo(context, culture, value, dstType);
		}
	}
}
