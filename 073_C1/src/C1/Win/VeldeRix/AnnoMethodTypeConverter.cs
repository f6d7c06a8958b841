/*
 * Narrows the annotation-method choices in a property-grid dropdown. For a Chart3DAxis whose
 * AxisType is AxisZ, only Values and ValueLabels are offered.
 */
using System.ComponentModel;

namespace C1.Win.VeldeRix
{
    [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
    public class AnnoMethodTypeConverter : System.ComponentModel.EnumConverter
    {

        public AnnoMethodTypeConverter()
          : base(typeof(AnnotationMethodEnum))
        {
        }

        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            if (context != null && context.Instance is Chart3DAxis)
            {
                Chart3DAxis ax = (Chart3DAxis)context.Instance;
                if (ax.AxisType == AxisTypeEnum.AxisZ)
                {
                    AnnotationMethodEnum[] valuesStd = new AnnotationMethodEnum[] { 
                        AnnotationMethodEnum.Values,
                        AnnotationMethodEnum.ValueLabels
                    };
                    return new TypeConverter.StandardValuesCollection(valuesStd);
                }
            }
            // A null context, any other instance, or a non-Z axis gets every AnnotationMethodEnum
            // value from the base converter.
            return base.GetStandardValues(context);
        }
    }
}
