/*
 * Converts Margins to and from comma-separated text and to an InstanceDescriptor, and shows its
 * four sides as expandable sub-properties. Text always lists Left, Right, Top, Bottom. The
 * constructor takes the sides in that same order and the sub-properties are sorted into it, so all
 * three views stay aligned.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;

namespace C1.Win.GaldaZo.Design
{
	internal class MarginsConverter : ExpandableObjectConverter
	{
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			if (sourceType == typeof(string))
				return true;

			return base.CanConvertFrom(context, sourceType);
		}

		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			if (destinationType == typeof(InstanceDescriptor))
				return true;

			return base.CanConvertTo(context, destinationType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			if (value is string)
			{
				string str = ((string)value).Trim();

				// Blank text gives null rather than a Margins.
				if (str.Length == 0)
					return null;

				string[] subStrs = str.Split(new char[] {','});

				int count = subStrs.Length;

				// Exactly four parts are required; 1,2,3 or 1,2,3,4,5 throws ArgumentException
				// with the offending text in the message.
				if (count != 4)
					throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, GaldaZo.GaldaZoStrings.errWrongMargins, new object[] { str }));

				int[] ints = new int[count];
				TypeConverter iConverter = TypeDescriptor.GetConverter(typeof(int));

				// Each part goes through the int converter with the given culture, which trims
				// spaces, so 5, 5, 10, 10 yields Left 5, Right 5, Top 10, Bottom 10.
				for (int i = 0; i < count; i++)
					ints[i] = (int)iConverter.ConvertFromString(context, culture, subStrs[i]);

				return new Margins(ints[0], ints[1], ints[2], ints[3]);
			}

			return base.ConvertFrom(context, culture, value);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == null)
				throw new ArgumentNullException("destinationType");

			if (value is Margins)
			{
				Margins margins = (Margins)value;

				if (destinationType == typeof(string))
				{
				    string[] subStrs = { 
							margins.Left.ToString(culture), 
							margins.Right.ToString(culture), 
							margins.Top.ToString(culture), 
							margins.Bottom.ToString(culture) };

					// Joined with a comma and a space, which ConvertFrom can read back.
					return string.Join(", ", subStrs);
				}

				if (destinationType == typeof(InstanceDescriptor))
				{
					Type[] types = new Type[] {
						typeof(int),
						typeof(int),
						typeof(int),
						typeof(int)};

					ConstructorInfo constructor = typeof(Margins).GetConstructor(types);

					// When Margins has no (int, int, int, int) constructor, the request falls
					// through to the base converter.
					if (constructor != null)
					{
						object[] arguments = new object[] {
							margins.Left,
							margins.Right,
							margins.Top,
							margins.Bottom};

						return new InstanceDescriptor(constructor, arguments);
					}
				}
			}

			return base.ConvertTo(context, culture, value, destinationType);
		}

		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
		{
			// Sorting by this name list puts the sub-properties in text order instead of
			// alphabetical order.
			return  base.GetProperties(context, value, attributes).Sort(new string[] { "Left", "Right", "Top", "Bottom" });
		}
	}
}
