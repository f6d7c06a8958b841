/*
 * Converts a Blend to and from text made of position,factor pairs separated by semicolons. Numbers
 * use the invariant culture, so the text reads the same under every culture. ConvertTo writes the
 * pairs, while ConvertFrom parses them, checks the position and factor rules and builds a new
 * Blend. Values are written with at most two decimals, so a round trip can lose precision.
 */
using System;
using System.Linq;
using System.Text;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Drawing.Design;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;

namespace C1.Win.C1Sizer
{
	internal class BlendConverter : TypeConverter
	{
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return (sourceType == typeof(string));
		}

		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			return (destinationType == typeof(string));
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			Blend blend = value as Blend;

			if (blend != null && destinationType == typeof(string))
			{
				StringBuilder sb = new StringBuilder();
				// The loop counts over Factors and reads Positions at the same index. Example:
				// positions {0, 0.5, 1} with factors {0, 0.333, 1} give "0,0;0.5,0.33;1,1".
				for (int i = 0; i < blend.Factors.Length; i++)
				{
					sb.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "{0}{1:0.##},{2:0.##}",
						(i == 0) ? string.Empty : ";", blend.Positions[i], blend.Factors[i]);
				}

				return sb.ToString();
			}

			return base.ConvertTo(context, culture, value, destinationType);
		}

		/// <summary>
		/// 1. Format: "pos, factor;pos, factor;..."
		/// 2. 'pos' ascends from 0.0 to 1.0, both ends being present
		/// 3. 'factor' is in range [0.0, 1.0], independent on 'pos' ordering
		/// 4. White spaces and '.' can be omitted in undesired places
		/// 5. Examples: "0, .5;.34,.2;.6, .4;1.,0" OR "0,0;   1,1"
		/// </summary>
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			Blend blend = null;

			string str = value as string;
			if (str != null)
			{
				str = str.Trim();
			}

			// Null, empty or all-whitespace input skips parsing entirely and returns null rather
			// than throwing.
			if (!string.IsNullOrEmpty(str))
			{
				string[] subs = str.Split(';');

				int n = subs.Length;
				if (n > 0)
				{
					NumberStyles ns = NumberStyles.Any;
					IFormatProvider ifp = CultureInfo.InvariantCulture;

					float[] pos = new float[n];
					float[] factors = new float[n];

					for (int i = 0; i < n; i++)
					{
						// Each pair must split into exactly two parts, so a pair holding one
						// number, or the empty piece left by a trailing ';', throws.
						string[] nums = subs[i].Split(',');
						if (nums.Length != 2)
						{
							throw new ArgumentException(Strings.BlendErrors.BadFormat);
						}

						if (!float.TryParse(nums[0], ns, ifp, out pos[i]) ||
							!float.TryParse(nums[1], ns, ifp, out factors[i]))
						{
							throw new ArgumentException(Strings.BlendErrors.CannotParseFloats);
						}
					}

					// The first position must be exactly 0 and the last exactly 1. Inner positions
					// only need to lie in [0, 1] and not decrease, so repeated positions as in
					// "0,0;0.5,1;0.5,0;1,1" are accepted.
					if (pos[0] != 0.0 || pos[n - 1] != 1.0)
					{
						throw new ArgumentException(Strings.BlendErrors.BadPosition);
					}

					for (int i = 0; i < n; i++)
					{
						if (factors[i] < 0.0 || factors[i] > 1.0 || pos[i] < 0.0 || pos[i] > 1.0)
						{
							throw new ArgumentException(Strings.BlendErrors.BadPositionOrFactor);
						}

						if (i > 0 && pos[i] < pos[i-1])
						{
							throw new ArgumentException(Strings.BlendErrors.NonAscendingPositions);
						}
					}

					blend = new Blend(n);
					blend.Positions = pos;
					blend.Factors = factors;
				}
			}

			return blend;
		}

		public override bool GetCreateInstanceSupported(ITypeDescriptorContext context)
		{
			return false;
		}
	}
}
