/*
 * Lets a property grid pick a resource by name when the edited object is a ResourceRef. Names are
 * looked up in the resources of the project that owns the ResourceRef's OwnerTask, and a localized
 * "none" entry stands for null in both directions. GetStandardValues offers the same resources as
 * an exclusive drop-down, and ConvertTo shows their names, so a picked entry round-trips through
 * ConvertFrom.
 */
using System;
using System.Collections;
using System.Globalization;
using System.ComponentModel;

namespace C1.Win.RenvaLin
{
	internal class ResourcePropertyConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type type)
        {
            if (type.Equals(typeof(string)))
                return true;

            return base.CanConvertFrom (context, type);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // Names are resolved only when the context instance is a ResourceRef. Otherwise, or
            // when no resource has the name, the string goes to the base converter.
            if (value is string && context != null && context.Instance is ResourceRef)
            {
                string name = (string)value;
                // The localized "none" text clears the resource reference.
                if (name == C1.Win.RenvaLin.Localization.Strings.Common.NoneListItem)
                    return null;

                Task task = ((ResourceRef)context.Instance).OwnerTask;
                if (task != null && task.Project != null)
                {
                    // Matches names exactly and case-sensitively. The first resource with the name
                    // wins when names repeat.
                    foreach (Resource r in task.Project.Resources)
                    {
                        if (r.Name == name)
                            return r;
                    }
                }
            }

            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(
            ITypeDescriptorContext context, 
            CultureInfo culture, 
            object value, 
            Type destinationType)
        {
            if (destinationType == null)
                throw new ArgumentNullException("destinationType");

            if (destinationType == typeof(string))
            {
                if (value == null)
                    return C1.Win.RenvaLin.Localization.Strings.Common.NoneListItem;

                if (value is Resource)
                    return ((Resource)value).Name;
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }
    
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            StandardValuesCollection values = null;

            // Without a ResourceRef context, an owner task or a project, no list is offered and
            // null is returned.
            if (context != null && context.Instance is ResourceRef)
            {
                Task task = ((ResourceRef)context.Instance).OwnerTask;
                if (task != null && task.Project != null)
                {
                    ResourceCollection res = task.Project.Resources;
                    ArrayList lst = new ArrayList(res.Count);
                    // Leading null entry, which ConvertTo displays as the "none" text.
                    lst.Add(null);
                    foreach (Resource r in res)
                    {
                        // Unnamed resources are skipped because ConvertFrom could not find them by
                        // name. Every named resource is offered, with no exclusion based on the
                        // owner task.
                        if (r.Name.Length > 0)
                            lst.Add(r);
                    }
                    values = new StandardValuesCollection(lst);
                }
            }

            return values;
        }
    }
}
