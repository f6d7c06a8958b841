using System;
using System.Globalization;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using C1.Util.Win;

namespace C1.TalleRen.Util
{
	/// <summary>
	/// Type converter helpers.
	/// </summary>
	internal class Types
	{
		// returns true if s is a valid TalleRen number
		internal static bool IsNumeric(string s)
		{
			// NULL, empty, whitespace cannot be numbers
			if (s == null || s.Length == 0)
				return false;

			// get number format info for current thread
			NumberFormatInfo nfi = NumberFormatInfo.CurrentInfo;
			// The currency symbol and separators come from the current thread's culture, so the
			// same string can pass on one machine and fail on another.
			string curr = nfi.CurrencySymbol;
			string grpSep = nfi.CurrencyGroupSeparator;
			string decSep = nfi.CurrencyDecimalSeparator;

			// parse char by char
			var leadingSpaceOrDollar = true;
			var trailingSpaceOrPercent = false;
			var leadingSign = false;
			var leadingParens = false;
			var trailingParens = false;
			var decOccurred = false;
			var sciOccurred = false;
			var currOccurred = false;
			var mantissaOccurred = false;
			var mantissaDigits = false;
			for (var i = 0; i < s.Length; i++)
			{
				// get next char
				var chr = s[i];
				if (chr >= '0' & chr <= '9') // digit
				{
					if (trailingSpaceOrPercent)
						return false;
					leadingSpaceOrDollar = false;
					mantissaOccurred = mantissaDigits = true;
				}
				else if (grpSep.Length > 0 && chr == grpSep[0]) // group separator
				{
					if (leadingSpaceOrDollar || trailingSpaceOrPercent)
						return false;
				}
				else if (decSep.Length > 0 && chr == decSep[0]) // decimal
				{
					if (trailingSpaceOrPercent || decOccurred || sciOccurred)
						return false;
					decOccurred = true;
					leadingSpaceOrDollar = false;
				}
				else if (chr == '+' || chr == '-') // sign
				{
					// A sign is allowed only before any digit or decimal point and at most once.
					// This also means an explicit sign directly after E is consumed by the E
					// branch.
					if ((trailingSpaceOrPercent || leadingSpaceOrDollar == false) || leadingSign)
						return false;
					leadingSign = true;
				}
				else if (chr == '(') // parentheses
				{
					if ((trailingSpaceOrPercent || leadingSpaceOrDollar == false) || leadingSign)
						return false;
					leadingSign = leadingParens = true;
				}
				else if (chr == ')') // parentheses
				{
					if (leadingParens == false || trailingParens)
						return false;
					trailingSpaceOrPercent = trailingParens = true;
				}
				else if (chr == ' ' || chr == '\t') // leading space
				{
					// Whitespace after the number has started is accepted only when the currency
					// symbol immediately follows it, as in "12 $".
					if (leadingSpaceOrDollar == false && (curr.Length <= 0 || i >= s.Length - 1 || s[i + 1] != curr[0]))
						return false;
				}
				else if (chr == 'E' || chr == 'e') // scientific
				{
					if (leadingSpaceOrDollar || trailingSpaceOrPercent)
						return false;
					if (sciOccurred)
						return false;
					sciOccurred = true;
					// Resets the flag so that at least one digit must follow the E. For example
					// "1e" fails and "1e5" passes.
					mantissaOccurred = false;
					// A sign right after E is skipped here, because the sign branch would reject
					// it once digits have been seen.
					if (i < s.Length - 1 && (s[i + 1] == '+' || s[i + 1] == '-')) i++;
				}
				else if (chr == '%' && i == s.Length - 1)
				{
					trailingSpaceOrPercent = true;
				}
				else if (string.Compare(s, i, curr, 0, curr.Length, true, CultureInfo.CurrentCulture) == 0)
				{
					if (currOccurred)
						return false;
					currOccurred = true;
					// A currency symbol after the digits closes the number: after it, only ')' or
					// whitespace-free tail checks remain, and any digit fails.
					if (!leadingSpaceOrDollar)
						trailingSpaceOrPercent = true;
					i += curr.Length - 1;
				}
				else
				{
					return false;
				}
			}

			// in any case, we need at least one original digit, e.g. & $ are not Numeric
			if (mantissaDigits == false)
			{
				return false;
			}

			// parentheses have to match at the end, e.g. 3) is not valid for us, only (3) is valid
			if (leadingParens != trailingParens)
			{
				return false;
			}

			// an exponent needs at least one digit after the E
			if (sciOccurred && mantissaOccurred == false)
			{
				return false;
			}

			// all checks have passed, so this is obviously a number
			return true;
		}
		// parse number coming from a control string.
		// handles various formats, returns double.
		// throws if the passed string is not a valid number.
		internal static double ParseDouble(string s)
		{
			// check that it's a valid number
			if (!IsNumeric(s)) throw new InvalidCastException("Not a number");

			// percent? return value / 100
			var pct = s.IndexOf('%');
			if (pct < 0)
			{
				// Parses with the current culture, matching the separators and currency symbol
				// that IsNumeric validated.
				return double.Parse(s, NumberStyles.Any, CultureInfo.CurrentCulture);
			}

			// strip percent, parse into number, get percentage
			s = s.Substring(0, pct);
			var v = double.Parse(s, NumberStyles.Any, CultureInfo.CurrentCulture);
			// A percent value is divided by 100. For example "50%" gives 0.5.
			return v / 100;
		}

		internal static int Compare(object o1, object o2)
		{
			// handle DBNull values
			if (o1 == DBNull.Value || o1 == null)
				o1 = string.Empty;
			if (o2 == DBNull.Value || o2 == null)
				o2 = string.Empty;

            // compare values if they're comparable
            try
            {
                var c1 = o1 as IComparable;
                // Returns -2 when o1 is not comparable or when CompareTo throws, for example on
                // mismatched types. Callers cannot tell -2 apart from an ordinary "less than"
                // result.
                if (c1 != null) return c1.CompareTo(o2);
            }
            catch
            {
            }

            // could not compare values
            return -2;
		}

		// converts object to the specified type
		internal static object Coerce(object data, Type type)
		{
			// check
			if (data == null || type == null || data.GetType() == type)
			{
				return data;
			}

			// try to convert using TypeConverter
			var tc = TypeDescriptor.GetConverter(type);
			try
			{
				// The TypeConverter is tried first. Only if it throws does the code fall back to
				// numeric parsing.
				return tc.ConvertFrom(data);
			}
			catch
			{
				// ignore conversion problems
			}

			// didn't work? convert to double
			var s = data.ToString();
			if (!IsNumeric(s))
			{
				return null;
			}

			// we have double, convert to the requested type
			var val = ParseDouble(s);
			try
			{
				switch (Type.GetTypeCode(type))
				{
					case TypeCode.Boolean:
					    // Any nonzero value becomes true. For example "0.5" gives true.
					    return val != 0;
					case TypeCode.Byte:
					    // Casts truncate toward zero, so 3.9 becomes 3. Out-of-range values are
					    // not checked here and can wrap instead of throwing.
					    return (byte)val;
					case TypeCode.Decimal:
					    return (decimal)val;
					case TypeCode.Double:
					    return (double)val;
					case TypeCode.Int16:
					    return (short)val;
					case TypeCode.Int32:
					    return (int)val;
					case TypeCode.Int64:
					    return (long)val;
					case TypeCode.SByte:
					    return (sbyte)val;
					case TypeCode.Single:
					    return (float)val;
					case TypeCode.UInt16:
					    return (ushort)val;
					case TypeCode.UInt32:
					    return (uint)val;
					case TypeCode.UInt64:
					    return (ulong)val;
				}
			}
			catch
			{
				// ignore casting errors and return null
			}
			return null;
		}

		// Convert a value into a number by first converting it to a string using ToString
		internal static double CoerceDouble(object data)
		{
			// strings convert to double if possible
			if (data is string)
			{
				var	s = data.ToString();
				if (!IsNumeric(s))
				{
					return Double.NaN;
				}
				return ParseDouble(s);
			}

			// for other types we use the builtin conversion functions
			// since there are so many different types and conversions
			try
			{
			    // Throws NullReferenceException when data is null, because GetType is called
			    // before the try block takes effect.
			    switch (Type.GetTypeCode(data.GetType()))
				{
					case TypeCode.Byte:
					    return (byte)data;
					case TypeCode.Decimal:
					    return (double)(decimal)data;
					case TypeCode.Double:
					    return (double)data;
					case TypeCode.Int16:
					    return (short)data;
					case TypeCode.Int32:
					    return (int)data;
					case TypeCode.Int64:
					    return (long)data;
					case TypeCode.SByte:
					    return (sbyte)data;
					case TypeCode.Single:
					    return (float)data;
					case TypeCode.UInt16:
					    return (ushort)data;
					case TypeCode.UInt32:
					    return (uint)data;
					case TypeCode.UInt64:
					    return (ulong)data;
				}
			}
			catch
			{
				// ignore casting errors
			}

			// not a number
			return Double.NaN;
		}

		// Returns an instance of the specified type preserving as much as precision contained in the string.
		// Additionally, it removes leading and trailing whitespaces take the data contained within when constructing the result.
		// (i.e.: conversion of " 0.0010 " to Decimal type results in a Decimal instance equal to 0.0010, including trailing zeroes)
		internal static object FromString(string data, Type type)
		{
			// convert using InvariantCulture specified
			var tc = TypeDescriptor.GetConverter(type);
			try
			{
				// Uses the invariant culture, which suits persisted text. Failure gives null
				// rather than an exception.
				return tc.ConvertFromString(null, CultureInfo.InvariantCulture, data);
			}
			catch
			{
				// ignore conversion problems
			}

			// can't convert
			return null;
		}

		// Convert value to String using TypeConverter's ConvertToString, aimed towards data persistence
		public static string ToString(object data)
		{
			// data must not be null, because GetType is called outside the try block.
			var tc = TypeDescriptor.GetConverter(data.GetType());
			try
			{
				return tc.ConvertToString(data);
			}
			catch
			{
				// ignore conversion problems
			}

			// can't convert
			return null;
		}

    }

	/// <summary>
	/// Represents an object that is attached to an <see cref="IFontOwner"/>.
	/// </summary>
	[Editor(typeof(FontHolderEditor), typeof(UITypeEditor)),
	TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class FontHolder
	{
		// A GDI+ font instance to hold the font.
		internal Font _font;
		// A font owner.
		internal IFontOwner _owner;

		internal FontHolder(IFontOwner owner, Font font)
		{
			_owner = owner;
			_font = font;
		}
		internal FontHolder(IFontOwner owner)
		{
			_owner = owner;
			// The default font is Arial 9pt.
			_font = new Font("Arial", 9);
		}
		/// <summary>
		/// Initializes a new instance of the FontHolder class using the specified GDI+ font instance.
		/// </summary>
		/// <param name="font">A GDI+ font instance.</param>
		public FontHolder(Font font)
		{
			_font = font;
		}
		/// <summary>
		/// Convert FontHolder to Font object.
		/// </summary>
		/// <param name="fontHolder">A FontHolder instance.</param>
		/// <returns>A new Font instance associated with the FontHolder.</returns>
		public static implicit operator Font(FontHolder fontHolder)
		{
			return fontHolder.Font;
		}
		/// <summary>
		/// Convert font to FontHolder object.
		/// </summary>
		/// <param name="f">A Font instance.</param>
		/// <returns>A FontHolder object used to construct a Font from the passed font.</returns>
		public static implicit operator FontHolder(Font f)
		{
			// The new holder has no owner, so later changes through it notify nobody.
			return new FontHolder(null, f);
		}

		/// <summary>
		/// Switches a single style bit on or off while keeping the other bits of the current style.
		/// </summary>
		FontStyle GetStyle(FontStyle s, bool on)
		{
			if (on)
				return _font.Style | s;
			return _font.Style & ~s;
		}

		void SetFont(Font f)
		{
			_font = f;

			// notify owner
			if (_owner != null)
			{
				// Every property setter goes through here, so the owner is notified even when the
				// new font equals the old one.
				_owner.OnFontChanged();
			}
		}

        /// <summary>
        /// Returns a string describing the font name, size and style.
        /// </summary>
        /// <returns>A <see cref="T:System.String"></see> describing the font.</returns>
		public override string ToString()
		{
			if (_font == null)
			{
				return "null";
			}
			return string.Format(CultureInfo.CurrentCulture, "{0}, {1}pt, {2}", _font.Name, _font.Size, _font.Style);
		}

        /// <summary>
        /// Gets the Font object used to construct a new GDI+ Font.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public Font Font
		{
			get { return _font; }
			set { SetFont(value); }
		}
		/// <summary>
		/// Gets or sets the name of a font.
		/// </summary>
		public string Name
		{
			get { return _font.Name; }
			set
			{
				// Each setter builds a new Font instead of changing the current one, because Font
				// is immutable. The previous Font is not disposed here.
				Win32.FixFPU();
				SetFont(new Font(value, Size, _font.Style));
			}
		}
        /// <summary>
        /// Gets or sets the size of a font.
        /// </summary>
        public float Size
		{
			get { return _font.Size; }
			set
			{
				Win32.FixFPU();
				SetFont(new Font(this.Name, value, _font.Style));
			}
		}
        /// <summary>
        /// Gets or sets the value indicating whether the GDI+ font object is bold.
        /// </summary>
        [DefaultValue(false)]
        public bool Bold
		{
			get { return _font.Bold; }
			set
			{
				Win32.FixFPU();
				SetFont(new Font(this.Name, this.Size, GetStyle(FontStyle.Bold, value)));
			}
		}
        /// <summary>
        /// Gets or sets the value indicating whether the GDI+ font object is italic.
        /// </summary>
        [DefaultValue(false)]
        public bool Italic
		{
			get { return _font.Italic; }
			set
			{
				Win32.FixFPU();
				SetFont(new Font(this.Name, this.Size, GetStyle(FontStyle.Italic, value)));
			}
		}
        /// <summary>
        /// Gets or sets the underline value of a font.
        /// </summary>
		[DefaultValue(false)]
		public bool Underline
		{
			get { return _font.Underline; }
			set
			{
				Win32.FixFPU();
				SetFont(new Font(this.Name, this.Size, GetStyle(FontStyle.Underline, value)));
			}
		}
        /// <summary>
        /// Gets or sets the Strikethrough value of a font.
        /// </summary>
        [DefaultValue(false)]
        public bool Strikethrough
		{
			get { return _font.Strikeout; }
			set
			{
				Win32.FixFPU();
				SetFont(new Font(this.Name, this.Size, GetStyle(FontStyle.Strikeout, value)));
			}
		}
        /// <summary>
        /// Gets or sets a byte value that specifies a GDI character set to use for this font.
        /// </summary>
        public byte GdiCharSet
		{
			get { return _font.GdiCharSet; }
			set
			{
				Win32.FixFPU();
				// The unit is forced to Point. Size reports the font's own unit, so a holder built
				// from a non-point Font changes its scale here.
				SetFont(new Font(this.Name, this.Size, _font.Style, GraphicsUnit.Point, value));
			}
		}
	}

	///<summary>
	/// Provides a UI for choosing font for a FontHolder object.
	/// </summary>
	internal class FontHolderEditor : UITypeEditor
	{
		// public properties/methods
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			// use default style when used for style inheritance
			if (context == null || context.Instance == null)
				return base.GetEditStyle(context);

			// otherwise add "..." button
			return UITypeEditorEditStyle.Modal;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			// use default style when used for style inheritance
			if (context == null || context.Instance == null)
				return value;

			// value currently holds the userData value
			var f = value as FontHolder;

			// show dialog
			using (var fd = new FontDialog())
			{
				fd.AllowVerticalFonts = false;
				fd.Font = f != null ? f.Font : Control.DefaultFont;
				if (fd.ShowDialog() == DialogResult.OK)
				{
					// Returns a new owner-less holder instead of changing the existing one, so the
					// property setter is what applies the change. Cancel returns the original
					// value.
					f = new FontHolder(null, fd.Font);
				}
			}

			// return new font holder
			return f;
		}
	}
}
