/*
 * Offers the model types known to the edited object's binding info as an exclusive drop-down, so
 * the property grid allows only a pick from this list.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using C1.Scaffolder.Models;

namespace C1.Scaffolder.Converters
{
    /// <summary>
    /// Converts values such as <see cref="DataMap.Source" />.
    /// </summary>
    internal class ModelTypeConverter : TypeConverter
    {
        /// <see cref="TypeConverter.GetStandardValuesSupported(ITypeDescriptorContext)"/>
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <see cref="TypeConverter.GetStandardValuesExclusive(ITypeDescriptorContext)"/>
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <see cref="TypeConverter.GetStandardValues(ITypeDescriptorContext)"/>
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            var stringValues = GetModelTypes( context ).ToList();
            // '(none)' is inserted as the first choice, the same text DataMap.SourceName returns
            // when no source is set.
            stringValues.Insert(0, "(none)");
            return new StandardValuesCollection(stringValues);
        }

        private static IList<string> GetModelTypes(ITypeDescriptorContext context)
        {
            var instance = context.Instance as IBindingInfoHolder;
            var info = instance?.BindingInfo;
            // Without a binding-info holder the list is empty, so the drop-down shows only
            // '(none)'.
            return info != null ? info.ModelTypeDisplayNames : new string[0];
        }
    }
}
