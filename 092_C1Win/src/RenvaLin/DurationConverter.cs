/*
 * Converts a task duration between a double and text. NaN stands for "no value" and is shown as an
 * empty string. When the grid is editing a Task, both directions are handed to that task.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace C1.Win.RenvaLin
{
	internal class DurationConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type type)
        {
            return type == typeof(string) || base.CanConvertFrom (context, type);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string sValue = value as string;
            if (sValue == null)
                return base.ConvertFrom (context, culture, value);

            // Empty input means no duration and becomes NaN, which ConvertTo turns back into an
            // empty string.
            if (sValue.Length == 0)
                return double.NaN;

			if (context != null)
			{
				// With a Task as the edited instance, the task's ConvertDuration decides how the
				// text is read. Otherwise a plain number is parsed with the given culture.
				Task task = context.Instance as Task;
				if (task != null)
					return task.ConvertDuration((string)value);
			}

			return Double.Parse(sValue, culture);
		}

        public override object ConvertTo(
            ITypeDescriptorContext context, 
            CultureInfo culture, 
            object value, 
            Type destinationType)
        {
            if (destinationType == null)
                throw new ArgumentNullException("destinationType");

			if (destinationType == typeof(string) && value is double)
			{
				double val = (double)value;
                if (Double.IsNaN(val))
                    return string.Empty;

				if (context != null)
				{
					// For a Task, its DurationString is returned and val is not formatted here.
					Task task = context.Instance as Task;
					if (task != null)
						return task.DurationString;
				}

				// Shows up to four decimals with no trailing zeros: 2.5 gives "2.5", 1.23456 gives
				// "1.2346", and 3 gives "3".
				return val.ToString("#0.####", culture);
			}

            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
