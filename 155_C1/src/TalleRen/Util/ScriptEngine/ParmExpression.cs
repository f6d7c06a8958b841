/*
 * Evaluates a call to a built-in script function: the token id picks the function, and _parms
 * holds its arguments, which are evaluated lazily and by position only when a case asks for them.
 * Typed readers (ParmStr, ParmDbl, ParmInt, ParmDate) convert an argument, choosing between
 * current-culture and _cinfo parsing according to a useInvariant flag and the owning report's
 * OldTypesConversion setting. Most functions forward to Visual Basic runtime helpers (Strings,
 * DateAndTime, Conversion, Interaction) or to System.Math, filling in defaults for omitted
 * trailing arguments according to ParmCnt. An unknown token id or an unsupported argument count
 * ends in an ArgumentException.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Media;
using Microsoft.VisualBasic;
using System.Globalization;

namespace C1.TalleRen.Util.ScriptEngine
{
    //------------------------------------------------------------------------------
    // expression parameter list
    internal class ParmExpression : Expression
    {
        /// <summary>
        /// Argument list in call order. An element that is an Expression is evaluated on every
        /// read, and any other object is handed back as it stands. It is null when the script-only
        /// constructor was used.
        /// </summary>
        internal ArrayList _parms;
        //------------------------------------------------------------------------------
        // constructors
        internal ParmExpression(ScriptEngine script, Token tk, ArrayList parms)
            : base(script, tk)
        {
            this._parms = parms;
        }
        /// <summary>
        /// Leaves _parms null, so ParmCnt is 0 and only functions that read no arguments (such as
        /// NOW, PI or RND with no seed) can evaluate.
        /// </summary>
        internal ParmExpression(ScriptEngine script)
            : base(script)
        {
        }
        //------------------------------------------------------------------------------
        public int ParmCnt
        {
            // Null-safe count used by every optional-argument switch in Evaluate. The readers
            // below index _parms directly, so they need an index below this count.
            get { return (_parms != null) ? _parms.Count : 0; }
        }

		/// <summary>
		/// True only when the engine is a ReportScript whose owner report turns on the
		/// OldTypesConversion compatibility option; any other script gets false. It forces _cinfo
		/// parsing in ParmDate and ParmInt and reverses the parse order in ParmDbl.
		/// </summary>
		public bool OldTypesConversion
		{
			get
			{
				var r = _script as ReportScript;
				return r == null ? false : r.OwnerReport.CompatibilityOptions.OldTypesConversion;
			}
		}

        public object Parm(int i)
        {
            return Parm(i, true);
        }

        /// <summary>
        /// Evaluates the argument at i anew on each call with no caching, so a case that reads the
        /// same index twice (SGN, SIGN) evaluates it twice. castNumber applies
        /// ScriptEngine.CastNumber only to evaluated expressions, and non-Expression objects in
        /// _parms skip it. FORMAT, IIF, VARTYPE and IN pass false because the raw result type
        /// matters there.
        /// </summary>
        public object Parm(int i, bool castNumber)
        {
            object obj = _parms[i];
            if (obj is Expression)
            {
                obj = ((Expression)obj).Evaluate();
                if (castNumber)
                    obj = ScriptEngine.CastNumber(obj);
            }
            return obj;
        }
		/// <summary>
		/// Returns a string for any argument: null and DBNull become an empty string, and strings
		/// pass through. With useInvariant, the listed numeric types are formatted with _cinfo, so
		/// a double 1.5 comes out with _cinfo's decimal separator whatever the current culture.
		/// Every other value, and every value when useInvariant is false, uses its own ToString.
		/// Unlike Parm, the evaluated value is not passed to CastNumber.
		/// </summary>
		public string ParmStr(int i, bool useInvariant)
		{
			object obj = _parms[i];
			if (obj is Expression)
				obj = ((Expression)obj).Evaluate();
			if (obj == null || obj == DBNull.Value)
				return string.Empty;
			if (obj is string)
				return (string)obj;
			if (useInvariant)
			{
				if (obj is byte)
					return ((byte)obj).ToString(_cinfo);
				if (obj is int)
					return ((int)obj).ToString(_cinfo);
				if (obj is short)
					return ((short)obj).ToString(_cinfo);
				if (obj is Int16)
					return ((Int16)obj).ToString(_cinfo);
				if (obj is long)
					return ((long)obj).ToString(_cinfo);
				if (obj is uint)
					return ((uint)obj).ToString(_cinfo);
				if (obj is UInt16)
					return ((UInt16)obj).ToString(_cinfo);
				if (obj is UInt32)
					return ((UInt32)obj).ToString(_cinfo);
				if (obj is UInt64)
					return ((UInt64)obj).ToString(_cinfo);
				if (obj is decimal)
					return ((decimal)obj).ToString(_cinfo);
				if (obj is float)
					return ((float)obj).ToString(_cinfo);
				if (obj is double)
					return ((double)obj).ToString(_cinfo);
			}
			return obj.ToString();
		}
        public string ParmStr(int i)
        {
			return ParmStr(i, false);
        }

        /// <summary>
        /// Returns a DateTime argument unchanged and otherwise parses its ToString text. With
        /// useInvariant or OldTypesConversion, the text is parsed with _cinfo only. The default
        /// path tries the current culture first and falls back to _cinfo only if that fails, so
        /// text such as "03/04/2020" is read by the current culture whenever that culture accepts
        /// it. A failed _cinfo parse throws FormatException.
        /// </summary>
        public DateTime ParmDate(int i, bool useInvariant)
        {
            object obj = Parm(i);
            if (obj is DateTime)
            {
                return (DateTime)obj;
            }
            if (useInvariant)
            {
                return DateTime.Parse(obj.ToString(), _cinfo);
            }

            if(OldTypesConversion)
            {
                return DateTime.Parse(obj.ToString(), _cinfo);
            }

            DateTime date;
            if (DateTime.TryParse(obj.ToString(), out date))
                return date;

            return DateTime.Parse(obj.ToString(), _cinfo, DateTimeStyles.None);
        }

        public DateTime ParmDate(int i)
        {
            return ParmDate(i, false);
        }

		/// <summary>
		/// Doubles pass through, ints widen, and booleans map to -1.0 for true and 0.0 for false.
		/// Everything else is parsed from its ToString text. useInvariant parses with _cinfo only;
		/// OldTypesConversion tries _cinfo first and then the current culture. The default tries
		/// the current culture first, with default number styles, and then _cinfo with
		/// NumberStyles.Any, which also admits currency symbols, thousands separators and
		/// parentheses. A value that neither parse accepts throws.
		/// </summary>
		public double ParmDbl(int i, bool useInvariant)
		{
			object obj = Parm(i);
			if (obj is double)
				return (double)obj;
			if (obj is int)
				return (int)obj;
			if (obj is bool)
				return ((bool)obj) ? -1.0 : 0.0;

			if (useInvariant)
			{
				return double.Parse(obj.ToString(), NumberStyles.Any, _cinfo);
			}
			if(OldTypesConversion)
			{
				double number;
				if(!double.TryParse(obj.ToString(), NumberStyles.Any, _cinfo, out number))
					return double.Parse(obj.ToString(), NumberStyles.Any);

				return number;
			}

			double dbl;
			if(double.TryParse(obj.ToString(), out dbl))
				return dbl;

			return double.Parse(obj.ToString(), NumberStyles.Any, _cinfo);
		}
        public double ParmDbl(int i)
        {
            return ParmDbl(i, false);
        }

		/// <summary>
		/// Like ParmDbl, except that a double is truncated toward zero by the cast, so 2.9 becomes
		/// 2 and -2.9 becomes -2. Strings go through int.Parse: with _cinfo only when useInvariant
		/// or OldTypesConversion is set, and otherwise with the current culture first and then
		/// _cinfo with NumberStyles.Any.
		/// </summary>
		public int ParmInt(int i, bool useInvariant)
		{
			object obj = Parm(i);
			if (obj is double)
				return (int)(double)obj;
			if (obj is int)
				return (int)obj;
			if (obj is bool)
				return ((bool)obj) ? -1 : 0;

			if (useInvariant)
			{
				return int.Parse(obj.ToString(), _cinfo);
			}
			if(OldTypesConversion)
			{
				return int.Parse(obj.ToString(), _cinfo);
			}

			int number;				
			if(int.TryParse(obj.ToString(), out number))
				return number;

			return int.Parse(obj.ToString(), NumberStyles.Any, _cinfo);
		}
        public int ParmInt(int i)
        {
            return ParmInt(i, false);
        }
        /// <summary>
        /// Dispatches on the token id. Each case reads its arguments by position. Functions with
        /// optional trailing arguments switch on ParmCnt and fill the omitted ones with defaults; a
        /// count with no matching case breaks out to the ArgumentException at the end. Predicates
        /// return -1 and 0 as script truth values, while LIKE and IN return bool.
        /// </summary>
        public override object Evaluate()
        {
            switch (_token._id)
            {
                case TKID.ABS:
                    return Math.Abs(ParmDbl(0));
                case TKID.ACOS:
                    return Math.Acos(ParmDbl(0));
                case TKID.ASC:
                    // The argument is cast, not converted, so it has to evaluate to a string.
                    return Strings.Asc((string)Parm(0));
                case TKID.ASCW:
                    return Strings.AscW((string)Parm(0));
                case TKID.ASIN:
                    return Math.Asin(ParmDbl(0));
                case TKID.ATN:
                    return Math.Atan(ParmDbl(0));
                case TKID.CBOOL:
                    // Any nonzero number yields -1 and zero yields 0, so CBOOL(0.1) gives -1. The
                    // result is an int, not a bool.
                    return ParmDbl(0) == 0 ? 0 : -1;
                case TKID.CBYTE:
                    // The double is cast straight to byte, dropping the fraction, so 3.7 gives 3.
                    return (byte)ParmDbl(0);
                case TKID.CCUR:
                    return ParmDbl(0);
                case TKID.CDATE:
                    return ParmDate(0);
                case TKID.CDBL:
                    return ParmDbl(0);
                case TKID.CINT:
                    // CINT and CLNG both use Conversion.Int, which rounds down toward negative
                    // infinity (-2.5 gives -3) and keeps the argument's numeric type.
                    return Conversion.Int(Parm(0));
                case TKID.CLNG:
                    return Conversion.Int(Parm(0));
                case TKID.CSNG:
                    return ParmDbl(0);
                case TKID.CHR:
                    return Strings.Chr(ParmInt(0));
                case TKID.CHRW:
                    return Strings.ChrW(ParmInt(0));
                case TKID.CSTR:
                    return ParmStr(0);
                case TKID.COS:
                    return Math.Cos(ParmDbl(0));
                case TKID.DATE:
                    // Midnight of the current local date as a DateTime. TIME below returns a
                    // TimeSpan instead.
                    return System.DateTime.Now.Date;
                case TKID.DATEADD:
                    // The interval string comes first, then the count as a double, then the date
                    // object passed straight to DateAndTime.DateAdd.
                    return DateAndTime.DateAdd(ParmStr(0), ParmDbl(1), Parm(2));
                case TKID.DATEDIFF:
                    // The week-start and first-week arguments are optional. When omitted, they
                    // default to Sunday and to the week containing January 1; when given, ParmInt
                    // values are cast directly to the enums.
                    switch (ParmCnt)
                    {
                        case 3:
                            return DateAndTime.DateDiff(ParmStr(0), Parm(1), Parm(2), FirstDayOfWeek.Sunday, FirstWeekOfYear.Jan1);
                        case 4:
                            return DateAndTime.DateDiff(ParmStr(0), Parm(1), Parm(2), ((FirstDayOfWeek)ParmInt(3)), FirstWeekOfYear.Jan1);
                        case 5:
                            return DateAndTime.DateDiff(ParmStr(0), Parm(1), Parm(2), ((FirstDayOfWeek)ParmInt(3)), ((FirstWeekOfYear)ParmInt(4)));
                    }
                    break;

                case TKID.DATEPART:
                    // Same defaults as DATEDIFF. The optional arguments sit one position earlier
                    // because there is only one date.
                    switch (ParmCnt)
                    {
                        case 2:
                            return DateAndTime.DatePart(ParmStr(0), Parm(1), FirstDayOfWeek.Sunday, FirstWeekOfYear.Jan1);
                        case 3:
                            return DateAndTime.DatePart(ParmStr(0), Parm(1), ((FirstDayOfWeek)ParmInt(2)), FirstWeekOfYear.Jan1);
                        case 4:
                            return DateAndTime.DatePart(ParmStr(0), Parm(1), ((FirstDayOfWeek)ParmInt(2)), ((FirstWeekOfYear)ParmInt(3)));
                    }
                    break;

                case TKID.DAY:
                    return ParmDate(0).Day;

                case TKID.DATESERIAL:
                    return DateAndTime.DateSerial(ParmInt(0), ParmInt(1), ParmInt(2));

                case TKID.DATEVALUE:
                    return ParmDate(0);

                case TKID.EXP:
                    return Math.Exp(ParmDbl(0));

                case TKID.FIX:
                    return Conversion.Fix(Parm(0));

                case TKID.FORMAT:
                    // The value is read with castNumber false, so ScriptEngine.Format sees the
                    // type it evaluated to. A missing format string is passed as empty, and with
                    // three arguments the last Format parameter is fixed at 1.
                    switch (ParmCnt)
                    {
                        case 1:
                            {
                                return ScriptEngine.Format(Parm(0, false), string.Empty); ;
                            }
                        case 2:
                            {
                                return ScriptEngine.Format(Parm(0, false), ParmStr(1));
                            }
                        case 3:
                            {
                                return ScriptEngine.Format(Parm(0, false), ParmStr(1), ParmInt(2), 1);
                            }
                        case 4:
                            {
                                return ScriptEngine.Format(Parm(0, false), ParmStr(1), ParmInt(2), ParmInt(3));
                            }
                    }
                    break;

                case TKID.FORMATCURRENCY:
                    switch (ParmCnt)
                    {
                        case 1:
                            // With only the value given, the digit count is 0 rather than the
                            // locale default, so amounts show no decimals. The three TriState
                            // options (leading digit, parentheses for negatives, digit grouping)
                            // default to UseDefault.
                            return Strings.FormatCurrency(Parm(0), 0, TriState.UseDefault, TriState.UseDefault, TriState.UseDefault);
                        case 2:
                            return Strings.FormatCurrency(Parm(0), ParmInt(1), TriState.UseDefault, TriState.UseDefault, TriState.UseDefault);
                        case 3:
                            return Strings.FormatCurrency(Parm(0), ParmInt(1), ((TriState)ParmInt(2)), TriState.UseDefault, TriState.UseDefault);
                        case 4:
                            return Strings.FormatCurrency(Parm(0), ParmInt(1), ((TriState)ParmInt(2)), ((TriState)ParmInt(3)), TriState.UseDefault);
                        case 5:
                            return Strings.FormatCurrency(Parm(0), ParmInt(1), ((TriState)ParmInt(2)), ((TriState)ParmInt(3)), ((TriState)ParmInt(4)));
                    }
                    break;

                case TKID.FORMATDATETIME:
                    switch (ParmCnt)
                    {
                        case 1:
                            // Defaults to DateFormat.GeneralDate; a second argument is cast to
                            // DateFormat.
                            return Strings.FormatDateTime(ParmDate(0), DateFormat.GeneralDate);
                        case 2:
                            return Strings.FormatDateTime(ParmDate(0), ((DateFormat)ParmInt(1)));
                    }
                    break;

                case TKID.FORMATNUMBER:
                    switch (ParmCnt)
                    {
                        case 1:
                            // Same defaults as FORMATCURRENCY: 0 digits when only the value is
                            // given, and UseDefault for each omitted TriState.
                            return Strings.FormatNumber(Parm(0), 0, TriState.UseDefault, TriState.UseDefault, TriState.UseDefault);
                        case 2:
                            return Strings.FormatNumber(Parm(0), ParmInt(1), TriState.UseDefault, TriState.UseDefault, TriState.UseDefault);
                        case 3:
                            return Strings.FormatNumber(Parm(0), ParmInt(1), ((TriState)ParmInt(2)), TriState.UseDefault, TriState.UseDefault);
                        case 4:
                            return Strings.FormatNumber(Parm(0), ParmInt(1), ((TriState)ParmInt(2)), ((TriState)ParmInt(3)), TriState.UseDefault);
                        case 5:
                            return Strings.FormatNumber(Parm(0), ParmInt(1), ((TriState)ParmInt(2)), ((TriState)ParmInt(3)), ((TriState)ParmInt(4)));
                    }
                    break;

                case TKID.FORMATPERCENT:
                    switch (ParmCnt)
                    {
                        case 1:
                            // Same defaults as FORMATCURRENCY, applied to a percentage.
                            return Strings.FormatPercent(Parm(0), 0, TriState.UseDefault, TriState.UseDefault, TriState.UseDefault);
                        case 2:
                            return Strings.FormatPercent(Parm(0), ParmInt(1), TriState.UseDefault, TriState.UseDefault, TriState.UseDefault);
                        case 3:
                            return Strings.FormatPercent(Parm(0), ParmInt(1), ((TriState)ParmInt(2)), TriState.UseDefault, TriState.UseDefault);
                        case 4:
                            return Strings.FormatPercent(Parm(0), ParmInt(1), ((TriState)ParmInt(2)), ((TriState)ParmInt(3)), TriState.UseDefault);
                        case 5:
                            return Strings.FormatPercent(Parm(0), ParmInt(1), ((TriState)ParmInt(2)), ((TriState)ParmInt(3)), ((TriState)ParmInt(4)));
                    }
                    break;

                case TKID.HEX:
                    return Conversion.Hex(Parm(0));

                case TKID.HOUR:
                    return ParmDate(0).Hour;

                case TKID.IIF:
                    // Only the condition and the chosen branch are evaluated, because arguments
                    // are read lazily. The condition goes through ParmInt, so 0.5 truncates to 0
                    // and selects the third argument, while a true boolean becomes -1 and selects
                    // the second. Both branches keep their raw type.
                    return (ParmInt(0) != 0) ? Parm(1, false) : Parm(2, false);

                case TKID.INPUTBOX:
                    {
                        // The default dialog position is a third of the primary screen's size,
                        // e.g. 640 by 360 on a 1920 by 1080 screen. The fourth and fifth arguments
                        // override x and y.
                        System.Drawing.Rectangle Bounds = System.Windows.Forms.Screen.PrimaryScreen.Bounds;
                        switch (ParmCnt)
                        {
                            case 1:
                                return Interaction.InputBox(ParmStr(0), string.Empty, string.Empty, Bounds.Width / 3, Bounds.Height / 3);
                            case 2:
                                return Interaction.InputBox(ParmStr(0), ParmStr(1), string.Empty, Bounds.Width / 3, Bounds.Height / 3);
                            case 3:
                                return Interaction.InputBox(ParmStr(0), ParmStr(1), ParmStr(2), Bounds.Width / 3, Bounds.Height / 3);
                            case 4:
                                return Interaction.InputBox(ParmStr(0), ParmStr(1), ParmStr(2), ParmInt(3), Bounds.Height / 3);
                            case 5:
                                return Interaction.InputBox(ParmStr(0), ParmStr(1), ParmStr(2), ParmInt(3), ParmInt(4));
                        }
                    }
                    break;

                case TKID.INSTR:
                    switch (ParmCnt)
                    {
                        case 2:
                            // With three or four arguments, the first is the 1-based start
                            // position, so the strings move one slot right. Comparison defaults to
                            // Binary.
                            return Strings.InStr(ParmStr(0), ParmStr(1), CompareMethod.Binary);
                        case 3:
                            return Strings.InStr(ParmInt(0), ParmStr(1), ParmStr(2), CompareMethod.Binary);
                        case 4:
                            return Strings.InStr(ParmInt(0), ParmStr(1), ParmStr(2), ((CompareMethod)ParmInt(3)));
                    }
                    break;

                case TKID.INSTRREV:
                    switch (ParmCnt)
                    {
                        case 2:
                            // A start of -1 searches from the end of the string. Later arguments
                            // override the start and the compare method.
                            return Strings.InStrRev(ParmStr(0), ParmStr(1), -1, CompareMethod.Binary);
                        case 3:
                            return Strings.InStrRev(ParmStr(0), ParmStr(1), ParmInt(2), CompareMethod.Binary);
                        case 4:
                            return Strings.InStrRev(ParmStr(0), ParmStr(1), ParmInt(2), ((CompareMethod)ParmInt(3)));
                    }
                    break;

                case TKID.INT:
                    return Conversion.Int(Parm(0));

                case TKID.ISDATE:
                    // Here and in the Is* tests below, -1 and 0 stand for true and false.
                    return (Information.IsDate(Parm(0))) ? -1 : 0;

                case TKID.ISEMPTY:
                    return (Information.IsNothing(Parm(0))) ? -1 : 0;

                case TKID.ISNULL:
                    // Null is coalesced to DBNull, so an expression that evaluates to null also
                    // counts as null.
                    return (Convert.IsDBNull(Parm(0) ?? DBNull.Value)) ? -1 : 0;

                case TKID.ISNUMERIC:
                    return (Information.IsNumeric(Parm(0))) ? -1 : 0;

                case TKID.ISOBJECT:
                    return (Information.IsReference(Parm(0))) ? -1 : 0;

                case TKID.LCASE:
                    // Case mapping uses _cinfo, not the current culture; UCASE does the same.
                    return ParmStr(0).ToLower(_cinfo);

                case TKID.LEFT:
                    return Strings.Left(ParmStr(0), ParmInt(1));

                case TKID.LEN:
                    // Measures the ParmStr text, so null and DBNull give 0.
                    return ParmStr(0).Length;

                case TKID.LOG:
                    return Math.Log(ParmDbl(0));

                case TKID.LTRIM:
                    return ParmStr(0).TrimStart();

                case TKID.MID:
                    switch (ParmCnt)
                    {
                        case 2:
                            // The start position is 1-based; the optional third argument is the
                            // length.
                            return Strings.Mid(ParmStr(0), ParmInt(1));
                        case 3:
                            return Strings.Mid(ParmStr(0), ParmInt(1), ParmInt(2));
                    }
                    break;

                case TKID.MINUTE:
                    return ParmDate(0).Minute;

                case TKID.MONTH:
                    return ParmDate(0).Month;

                case TKID.MONTHNAME:
                    switch (ParmCnt)
                    {
                        case 1:
                            return DateAndTime.MonthName(ParmInt(0), false);
                        case 2:
                            // Any nonzero second argument requests the abbreviated month name.
                            return DateAndTime.MonthName(ParmInt(0), (ParmDbl(1) != 0) ? true : false);
                    }
                    break;

                case TKID.MSGBOX:
                    switch (ParmCnt)
                    {
                        case 1:
                            // Returns the DialogResult of the clicked button as an int.
                            return (int)MessageBox.Show(ParmStr(0));
                        case 2:
                            // With two arguments, the second is taken as a MessageBoxButtons value
                            // when it is numeric and as the caption otherwise. With three, the
                            // second is the buttons and the third the caption.
                            return (Information.IsNumeric(Parm(1)))
                                ? (int)MessageBox.Show(ParmStr(0), string.Empty, (MessageBoxButtons)ParmInt(1))
                                : (int)MessageBox.Show(ParmStr(0), ParmStr(1));
                        case 3:
                            return (int)MessageBox.Show(ParmStr(0), ParmStr(2), ((MessageBoxButtons)ParmInt(1)));
                    }
                    break;

                case TKID.NOW:
                    return System.DateTime.Now;

                case TKID.OCT:
                    return Conversion.Oct(Parm(0));

                case TKID.PI:
                    return Math.PI;

                case TKID.REPLACE:
                    switch (ParmCnt)
                    {
                        case 3:
                            // Defaults are start 1, count -1 (replace every match) and Binary
                            // compare. Extra arguments override them in that order.
                            return Strings.Replace(ParmStr(0), ParmStr(1), ParmStr(2), 1, -1, CompareMethod.Binary);
                        case 4:
                            return Strings.Replace(ParmStr(0), ParmStr(1), ParmStr(2), ParmInt(3), -1, CompareMethod.Binary);
                        case 5:
                            return Strings.Replace(ParmStr(0), ParmStr(1), ParmStr(2), ParmInt(3), ParmInt(4), CompareMethod.Binary);
                        case 6:
                            return Strings.Replace(ParmStr(0), ParmStr(1), ParmStr(2), ParmInt(3), ParmInt(4), ((CompareMethod)ParmInt(5)));
                    }
                    break;
                // RGB
                case TKID.RGB:
                    {
                        // Each channel is cast to byte, which in an unchecked context keeps only
                        // the low 8 bits, so 300 becomes 44. Red lands in the low byte: RGB(255,
                        // 128, 0) returns 255 + 128 * 256 = 33023 as an int.
                        byte r = (byte)ParmInt(0);
                        byte g = (byte)ParmInt(1);
                        byte b = (byte)ParmInt(2);
                        return r | g << 8 | b << 16;
                    }

                // ARGB
                case TKID.ARGB:
                    switch (ParmCnt)
                    {
                        case 1:
                            {
                                // A single argument is a packed 0xAARRGGBB value, read through
                                // ParmInt and reinterpreted as uint, so a negative int keeps its
                                // bits. For example, -13408615 is 0xFF336699, giving alpha 255,
                                // red 51, green 102 and blue 153. Unlike RGB, ARGB returns a WPF
                                // Color struct.
                                uint argb = (uint)ParmInt(0);
                                byte a = (byte)((argb & 0xff000000) >> 24);
                                byte r = (byte)((argb & 0x00ff0000) >> 16);
                                byte g = (byte)((argb & 0x0000ff00) >> 8);
                                byte b = (byte)((argb & 0x000000ff));
                                return System.Windows.Media.Color.FromArgb(a, r, g, b);
                            }
                        case 3:
                            {
                                byte r = (byte)ParmInt(0);
                                byte g = (byte)ParmInt(1);
                                byte b = (byte)ParmInt(2);
                                // Three channels give a fully opaque color.
                                return System.Windows.Media.Color.FromArgb(255, r, g, b);
                            }
                        case 4:
                            {
                                byte a = (byte)ParmInt(0);
                                byte r = (byte)ParmInt(1);
                                byte g = (byte)ParmInt(2);
                                byte b = (byte)ParmInt(3);
                                return System.Windows.Media.Color.FromArgb(a, r, g, b);
                            }
                    }
                    break;

                case TKID.RIGHT:
                    return Strings.Right(ParmStr(0), ParmInt(1));

                case TKID.RND:
                    switch (ParmCnt)
                    {
                        case 0:
                            return VBMath.Rnd();
                        case 1:
                            // The seed is narrowed to float for VBMath.Rnd. With no argument, the
                            // next number of the sequence is returned.
                            return VBMath.Rnd((float)ParmDbl(0));
                    }
                    break;

                case TKID.ROUND:
                    switch (ParmCnt)
                    {
                        case 1:
                            // Math.Round uses banker's rounding by default, so 2.5 gives 2 and 3.5
                            // gives 4. The optional second argument is the number of decimals.
                            return Math.Round(ParmDbl(0), 0);
                        case 2:
                            return Math.Round(ParmDbl(0), ParmInt(1));
                    }
                    break;

                case TKID.RTRIM:
                    return ParmStr(0).TrimEnd();

                case TKID.SECOND:
                    return ParmDate(0).Second;

                case TKID.SGN:
                    // Returns the int 1, -1 or 0. SIGN below behaves identically.
                    return (ParmDbl(0) > 0) ? 1 : (ParmDbl(0) < 0) ? -1 : 0;

                case TKID.SIN:
                    return Math.Sin(ParmDbl(0));

                case TKID.SIGN:
                    return (ParmDbl(0) > 0) ? 1 : (ParmDbl(0) < 0) ? -1 : 0;

                case TKID.SPACE:
                    return Strings.Space(ParmInt(0));

                case TKID.SQR:
                    return Math.Sqrt(ParmDbl(0));

                case TKID.STRCOMP:
                    switch (ParmCnt)
                    {
                        case 2:
                            return Strings.StrComp(ParmStr(0), ParmStr(1), CompareMethod.Binary);
                        case 3:
                            return Strings.StrComp(ParmStr(0), ParmStr(1), ((CompareMethod)ParmInt(2)));
                    }
                    break;

                case TKID.STRING:
                    // The count comes first, then the string whose first character is repeated.
                    return Strings.StrDup(ParmInt(0), ParmStr(1));

                case TKID.TAN:
                    return Math.Tan(ParmDbl(0));

                case TKID.TIME:
                    // Time elapsed since midnight as a TimeSpan, unlike DATE, which returns a
                    // DateTime.
                    return System.DateTime.Now.TimeOfDay;

                case TKID.TIMER:
                    return DateAndTime.Timer;

                case TKID.TIMESERIAL:
                    return DateAndTime.TimeSerial(ParmInt(0), ParmInt(1), ParmInt(2));

                case TKID.TIMEVALUE:
                    return DateAndTime.TimeValue(ParmStr(0));

                case TKID.TRIM:
                    return ParmStr(0).Trim();

                case TKID.TYPENAME:
                    // Reports the .NET type name after CastNumber, so it can differ from what
                    // VARTYPE sees in the raw value.
                    return Parm(0).GetType().ToString();

                case TKID.UCASE:
                    return ParmStr(0).ToUpper(_cinfo);

                case TKID.VARTYPE:
                    // Reads the raw value so CastNumber cannot change its type. Several .NET types
                    // share a code: Int16 through UInt32 all give 2, Char and String both give 8,
                    // and null and DBNull both give 1.
                    object obj = Parm(0, false);
                    if (obj != null)
                    {
                        switch (Type.GetTypeCode(obj.GetType()))
                        {
                            case TypeCode.Int16:
                            case TypeCode.UInt16:
                            case TypeCode.Int32:
                            case TypeCode.UInt32:
                                return 2;

                            case TypeCode.Int64:
                            case TypeCode.UInt64:
                                return 3;
                            case TypeCode.Boolean:
                                return 11;
                            case TypeCode.SByte:
                            case TypeCode.Byte:
                                return 17;
                            case TypeCode.Char:
                            case TypeCode.String:
                                return 8;
                            case TypeCode.DateTime:
                                return 7;
                            case TypeCode.DBNull:
                                return 1;
                            case TypeCode.Decimal:
                                return 6;
                            case TypeCode.Double:
                                return 5;
                            case TypeCode.Single:
                                return 4;
                            case TypeCode.Empty:
                                return 1;
                            case TypeCode.Object:
                                return 9;
                        }
                    }
                    return 1;

                case TKID.WEEKDAY:
                    switch (ParmCnt)
                    {
                        case 1:
                            // The week start defaults to Sunday, so a Sunday returns 1.
                            return DateAndTime.Weekday(ParmDate(0), FirstDayOfWeek.Sunday);
                        case 2:
                            return DateAndTime.Weekday(ParmDate(0), ((FirstDayOfWeek)ParmInt(1)));
                    }
                    break;

                case TKID.WEEKDAYNAME:
                    switch (ParmCnt)
                    {
                        case 1:
                            // The first argument is the 1-based weekday number. A nonzero second
                            // argument requests the abbreviated name, and the week start defaults
                            // to Sunday.
                            return DateAndTime.WeekdayName(ParmInt(0), false, FirstDayOfWeek.Sunday);
                        case 2:
                            return DateAndTime.WeekdayName(ParmInt(0), (ParmDbl(1) != 0) ? true : false, FirstDayOfWeek.Sunday);
                        case 3:
                            return DateAndTime.WeekdayName(ParmInt(0), (ParmDbl(1) != 0) ? true : false, ((FirstDayOfWeek)ParmInt(2)));
                    }
                    break;

                case TKID.YEAR:
                    return ParmDate(0).Year;

				//invariants
				case TKID.CBOOLINVARIANT:
					return ParmDbl(0, true) == 0 ? 0 : -1; //cbool casts to vb bool (-1/0)
				case TKID.CBYTEINVARIANT:
					// These invariant forms pass useInvariant true, so text is parsed with _cinfo
					// only, ignoring both the current culture and OldTypesConversion.
					return (byte)ParmDbl(0, true);
				case TKID.CCURINVARIANT:
					return ParmDbl(0, true);
				case TKID.CDATEINVARIANT:
					return ParmDate(0, true);
				case TKID.CDBLINVARIANT:
					return ParmDbl(0, true);
				case TKID.CINTINVARIANT:
					return Conversion.Int(Parm(0));
				case TKID.CLNGINVARIANT:
					return Conversion.Int(Parm(0));
				case TKID.CSNGINVARIANT:
					return ParmDbl(0, true);
				case TKID.CSTRINVARIANT:
					// Numbers are formatted with _cinfo; other values still use their own
					// ToString.
					return ParmStr(0, true);
				case TKID.LIKE:
					string src, pattern;
					bool startsWith, endsWith;

					// Only a leading and a trailing % act as wildcards. Any other character,
					// including a % in the middle, must match literally, and every test below is
					// case-sensitive.
					src = ParmStr(0).ToString();
					pattern = ParmStr(1).ToString();

					startsWith = pattern.StartsWith("%");
					if (startsWith)
						pattern = pattern.Remove(0, 1);

					endsWith = pattern.EndsWith("%");
					if (endsWith)
						pattern = pattern.Remove(pattern.Length - 1, 1);

					// Wildcards at both ends give a substring test, so "abc" with "%b%" is true. A
					// leading % alone tests the suffix, and a trailing % alone tests the prefix. A
					// pattern of just "%" is stripped to empty and matches every string.
					if (startsWith && endsWith)
						return src.Contains(pattern);
					else if (startsWith)
						return src.EndsWith(pattern);
					else if (endsWith)
						return src.StartsWith(pattern);
					else
						return pattern == src;
				case TKID.IN:
					// Compares the ToString text of the first argument with each later one, so 1
					// matches "1". The first match returns true, and the remaining arguments are
					// not evaluated. With only one argument the loop never runs and the result is
					// false.
					var value = Parm(0, false);
					for (int i = 1; i < ParmCnt; ++i)
						if (Parm(i, false).ToString() == value.ToString())
							return true;
					return false;
            }

            throw new ArgumentException("Bad expression.");
        }
        public override string ToString()
        {
            // Builds a display form: the token literal, then the arguments in square brackets
            // separated by commas, e.g. name[x, 3]. With no arguments, only the literal is
            // returned, and nested ParmExpression arguments print the same way.
            string s = _token._literal.ToString();
            for (int i = 0; i < ParmCnt; i++)
            {
                s += (i == 0) ? "[" : ", ";
                s += _parms[i].ToString();
            }
            if (ParmCnt > 0)
            {
                s += ']';
            }
            return s;
        }
    }
}
