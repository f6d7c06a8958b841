/*
 * Supplies the drop-down values for an AnnotationMethodEnum property. When the edited object is a
 * Chart3DAxis whose AxisType is AxisZ, only Values and ValueLabels are offered.
 */
using System;
using System.ComponentModel;

namespace C1.Win.VeldeRix
{
	/// <summary>
	/// Type converter to create a DropDown list.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Browsable(false)]
	public class AnnoMethodTypeConverter : System.ComponentModel.EnumConverter 
	{
		public AnnoMethodTypeConverter() : base (typeof(AnnotationMethodEnum)) 
		{
		}

		public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			// With a null context or any other instance, the base enum converter's full list is
			// returned.
			if(context!=null && context.Instance is Chart3DAxis 
				&& ((Chart3DAxis)context.Instance).AxisType == AxisTypeEnum.AxisZ)
				return new TypeConverter.StandardValuesCollection(new AnnotationMethodEnum[] {AnnotationMethodEnum.Values,AnnotationMethodEnum.ValueLabels});
			else				
				return base.GetStandardValues(context);
		}
	}

}
