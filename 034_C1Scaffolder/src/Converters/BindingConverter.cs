/*
 * Supplies the drop-down list for string properties that name a model property, such as a field
 * binding or a data map's display and value paths. The list holds the names of the selected model
 * properties from the binding info of the object being edited.
 */
using System.Collections;
using System.ComponentModel;
using System.Linq;
using C1.Scaffolder.Models;

namespace C1.Scaffolder.Converters
{
    /// <summary>
    /// Converts values such as <see cref="DataMap.DisplayMemberPath"/> and <see cref="DataMap.SelectedValuePath"/>.
    /// </summary>
    internal class BindingConverter : StringConverter
    {
        /// <see cref="TypeConverter.GetStandardValuesSupported(ITypeDescriptorContext)"/>
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <see cref="TypeConverter.GetStandardValuesExclusive(ITypeDescriptorContext)"/>
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            // The list is not exclusive, so the user may still type a name that is not in it.
            return false;
        }

        /// <see cref="TypeConverter.GetStandardValues(ITypeDescriptorContext)"/>
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // An empty string array is the fallback, so the list is empty when the instance holds
            // no binding info or when no properties are selected.
            var newValues = new ICollection[] { new string[0] };

            var instance = context.Instance as IBindingInfoHolder;
            var bindingInfo = instance?.BindingInfo;
            if (bindingInfo != null
                && bindingInfo.SelectedModelProperties != null)
            {
                newValues[0] = bindingInfo.SelectedModelProperties.Select(p => p.Name).ToArray();
            }

            return new StandardValuesCollection(newValues[0]);
        }
    }
}
