/*
 * Lets a property grid pick a predecessor task by name from a drop-down when the edited object is
 * a Predecessor. Both the list and the name lookup come from the tasks of the project that owns
 * the Predecessor's OwnerTask, plus a localized "none" entry that stands for null. ConvertTo shows
 * a task's name, so the same names, typed or picked, come back to Task objects through
 * ConvertFrom.
 */
using System;
using System.Collections;
using System.Globalization;
using System.ComponentModel;
using C1.Win.RenvaLin.Localization;

namespace C1.Win.RenvaLin
{
	internal class PredecessorTaskConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type type)
        {
            if (type.Equals(typeof(string)))
                return true;

            return base.CanConvertFrom (context, type);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // Names are resolved only when the context instance is a Predecessor. Without one, or
            // when no task matches, the string goes to the base converter.
            if (value is string && context != null && context.Instance is Predecessor)
            {
                string name = (string)value;
                // The localized "none" text clears the predecessor.
                if (name == Strings.Common.NoneListItem)
                    return null;

                Task task = ((Predecessor)context.Instance).OwnerTask;
                if (task != null && task.Project != null)
                {
                    // Matches names exactly and case-sensitively. When names repeat, the first
                    // task in the project's order is returned.
                    foreach (Task t in task.Project.Tasks)
                    {
                        if (t.Name == name)
                            return t;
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
                    return Strings.Common.NoneListItem;

                if (value is Task)
                    return ((Task)value).Name;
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

            // Outside a Predecessor context, or when there is no owner task in a project, no list
            // is offered and null is returned.
            if (context != null && context.Instance is Predecessor)
            {
                Task task = ((Predecessor)context.Instance).OwnerTask;
                if (task != null && task.Project != null)
                {
                    TaskCollection tasks = task.Project.Tasks;
                    ArrayList lst = new ArrayList();
                    // Leading null entry, which ConvertTo displays as the "none" text.
                    lst.Add(null);
                    foreach (Task t in tasks)
                    {
                        // The owner task is left out by ID, so it is not offered as its own
                        // predecessor. Unnamed tasks are left out because ConvertFrom could not
                        // find them by name.
                        if (t.ID != task.ID && t.Name.Length > 0)
                            lst.Add(t);
                    }
                    values = new StandardValuesCollection(lst);
                }
            }

            return values;
        }
    }
}
