using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Reflection;

namespace C1.Win.BrateTra.Design
{
    /// <summary>
    /// Lets the designer write a cell style collection into generated code as a constructor call
    /// taking a single string.
    /// </summary>
    internal class GridStyleConverter : ExpandableObjectConverter
    {
        public override bool CanConvertTo(ITypeDescriptorContext context, Type dstType)
        {
            if (dstType == typeof(InstanceDescriptor))
            {
                return true;
            }
            return base.CanConvertTo(context, dstType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type dstType)
        {
            if (dstType == null)
            {
                throw new ArgumentNullException("dstType");
            }
            else if (dstType == typeof(InstanceDescriptor))
            {
                // SellaRexCollection must expose a public constructor taking one string;
                // otherwise cinfo is null and the descriptor cannot be built.
                Type[] typesCtor = new Type[] { typeof(string) };

                ConstructorInfo cinfo = typeof(SellaRexCollection).GetConstructor(typesCtor);

                SellaRexCollection edList = value as SellaRexCollection;

                // A value that is not a SellaRexCollection is written as an empty string.
                return new InstanceDescriptor(
                    cinfo,
                    (edList == null ? new object[] { string.Empty } : new object[] { edList.BuildString(false) }));

            }

            return base.ConvertTo(context, culture, value, dstType);
        }
    }
}
