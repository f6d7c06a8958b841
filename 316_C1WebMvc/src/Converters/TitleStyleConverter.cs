using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace C1.Web.Mvc.Converters
{
    /// <summary>
    /// Converts a <see cref="TitleStyle"/> object from one data type to another.
    /// </summary>
    public class TitleStyleConverter : ExpandableObjectConverter
    {
        #region ** overrides

        /// <summary>
        /// Determines whether this object supports properties, using the specified context.
        /// </summary>
        /// <param name="context">An <see cref="ITypeDescriptorContext"/> that provides a format context.</param>
        /// <returns><c>true</c> if <see cref="GetProperties(ITypeDescriptorContext, object, Attribute[])"/> should be called to find 
        /// the properties of this object; otherwise <c>false</c>.</returns>
        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <summary>
        /// Returns a collection of properties for the type of array specified by 
        /// the value parameter using the specified context and attributes.
        /// </summary>
        /// <param name="context">A type descriptor context that can be used to gain additional information
        /// about the environment.</param>
        /// <param name="value">The <see cref="TitleStyle"/> to retrieve the properties from.</param>
        /// <param name="attributes">An array of type <see cref="Attribute"/> that is used as a filter.</param>
        /// <returns>A <see cref="PropertyDescriptorCollection"/> with the properties which match the filters specified.</returns>
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            // Only when the edited object is a HeaderSection<object> (or derives from it) is
            // FontSize left out of the expandable style properties. Every other context gets the
            // full set from the base converter.
            if (context != null && context.Instance != null && context.Instance is HeaderSection<object>)
            {
                var properties = new List<PropertyDescriptor>();
                foreach (PropertyDescriptor pd in base.GetProperties(context, value, attributes))
                {
                    if (pd.Name != "FontSize")
                    {
                        properties.Add(pd);
                    }
                }
                return new PropertyDescriptorCollection(properties.ToArray());
            }
            return base.GetProperties(context, value, attributes);
        }
        #endregion
    }
}
