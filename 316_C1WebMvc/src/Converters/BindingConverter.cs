/*
 * Offers a drop-down of property names for a string property. The names come from the model type
 * of the edited instance when it implements IModelTypeHolder, otherwise from the default DbContext
 * provider's model type.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace C1.Web.Mvc.Converters
{
    internal class BindingConverter : StringConverter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            // Returning false lets users type names that are not in the list.
            return false;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // Starts as an empty array, so when no properties are found the result is an empty
            // collection rather than null.
            ICollection names = new string[0];
            IList<PropertyDescription> properties = null;
            bool preventDefault = false;

            var holder = context.Instance as IModelTypeHolder;
            if (holder != null)
            {
                if (holder.ModelType != null)
                {
                    properties = holder.ModelType.Properties;
                }
                else
                {
                    // A holder without a model type falls back to the default provider only when
                    // it is an IChartSeries. Any other such holder gets an empty list.
                    preventDefault = (context.Instance is IChartSeries);
                }
            }

            if (holder == null || preventDefault)
            {
                var provider = ServiceManager.DefaultDbContextProvider;
                if (provider != null && provider.ModelType != null)
                {
                    properties = provider.ModelType.Properties;
                }
            }

            if (properties != null)
            {
                names = properties.Select(p => p.Name).ToArray();
            }

            return new StandardValuesCollection(names);
        }
    }
}
