/*
 * Evaluates a function-call node. The token kind selects one case of a large switch, and most
 * cases wrap Math, Microsoft.VisualBasic string, date, conversion and formatting routines; a few
 * show Windows Forms dialogs. Arguments are stored unevaluated and are evaluated through the typed
 * getters each time one is read, so an argument read twice is evaluated twice. Optional arguments
 * are handled by switching on ArgumentCount and filling in defaults. Truth values are returned as
 * -1 and 0 rather than as bool.
 */
namespace C1.Win.TalleRen.Util.ScriptEngine
{
	using System;
	using System.Globalization;
	using System.Windows.Forms;  
	using System.Collections;	
	using System.Drawing;
	using Microsoft.VisualBasic;
	
	/// <summary>
	/// Function node.
	/// </summary>
	internal class FunctionExpression : ScriptExpression
	{
		#region ** fields
		/// <summary>
		/// Entries may be ScriptExpression nodes, which the getters evaluate on each access, or any
		/// other object, which the getters use as stored.
		/// </summary>
		internal ArrayList Arguments; // arguments
		#endregion

		#region ** ctors

		// initializes an instance of the FunctionExpression
		internal FunctionExpression(Token op,
								ArrayList args)
		{
			token = op;
			Arguments = args;
		}

		/// <summary>
		/// Leaves token and Arguments unset, so ArgumentCount reports 0 for such an instance.
		/// </summary>
		internal FunctionExpression()
		{
		}
		#endregion
		
		#region ** object model

		// gets number of arguments
		public int ArgumentCount
		{
			get
			{
				return Arguments != null ? Arguments.Count : 0;
			}
		}
		
		// gets evaluated argument by index
		public object GetValue(int i)
		{
			// Numeric-conversion path: the argument's result is passed through
			// ExpressionEvaluator.ToNumber.
			return this.EvaluateArgument(i, true);
		}

		// gets evaluated argument by index
		public object EvaluateArgument(int i, bool math)
		{
			// An entry that is not a ScriptExpression is returned exactly as stored. ToNumber is
			// applied only to the result of an evaluated expression, and only when math is true.
			object res = Arguments[i];
			if (res is ScriptExpression)
			{
				ScriptExpression expr = (ScriptExpression)res;
				res = expr.Evaluate();
				if (math) res = ExpressionEvaluator.ToNumber(res); // currency, time
			}
			return res;
		}

		// gets evaluated text argument by index
		public string GetString(int i)
		{
			object val = Arguments[i];
			if (val is ScriptExpression)
			{
				ScriptExpression expr = (ScriptExpression)val;
				val = expr.Evaluate();
			}
			// Both null and DBNull become an empty string, so string functions always receive a
			// non-null string.
			if (val == null || val == DBNull.Value)
				return string.Empty;
			return (val is String) ? (String)val : val.ToString();
		}

		// gets evaluated date/time argument by index
		public DateTime GetDateTime(int i)
		{
			object val = GetValue(i);
			if (val is DateTime)
				return (DateTime)val;
			// A non-date value is parsed from its text using ScriptExpression.Culture.
			return DateTime.Parse(val.ToString(), ScriptExpression.Culture);
		}

		// gets evaluated real argument by index
		public double GetDouble(int i)
		{
			object val = GetValue(i);
			if (val is double)
				return (double)val;
			if (val is Int32)
				return (int)val;
			// A bool maps to the script truth values: true gives -1 and false gives 0.
			if (val is bool)
				return ((bool)val) ? -1 : 0;
			double x;
			// Parsing tries Culture first and then the current culture. If neither accepts the
			// text, Double.Parse throws a FormatException.
			if (Double.TryParse(val.ToString(), NumberStyles.Any, ScriptExpression.Culture, out x))
				return x;
			return Double.Parse(val.ToString(), NumberStyles.Any);
		}

		// gets evaluated integer argument by index
		public int GetInt(int i)
		{
			object val = GetValue(i);
			if (val is double)
				return (int)(double)val;
			if (val is Int32)
				return (int)val;
			if (val is bool)
				return ((bool)val) ? -1 : 0;
			// Any other type is parsed from its text with Culture, so text such as "2.5" is not
			// accepted here.
			return Int32.Parse(val.ToString(), ScriptExpression.Culture);
		}

		/// <summary>
		/// Dispatches on token.kind, and each case reads only the argument indexes it needs. A case
		/// that switches on ArgumentCount and has no matching count breaks out to the final
		/// ArgumentException, as does any kind without a case.
		/// </summary>
		public override object CallFunction()
		{
			Rectangle screenBounds;
			switch (token.kind)
			{
				case ScriptToken.ab:	return Math.Abs(GetDouble(0)); 
				case ScriptToken.af:	return Math.Acos(GetDouble(0));		
				// This case casts GetValue's result to string instead of calling GetString, so the
				// evaluated argument must already be a string or null.
				case ScriptToken.ac:	return Microsoft.VisualBasic.Strings.Asc(((string)GetValue(0)));		
				case ScriptToken.ae:	return Math.Asin(GetDouble(0));		
				case ScriptToken.ad:	return Math.Atan(GetDouble(0));		
				// Any nonzero value gives -1 and zero gives 0, e.g. 5 gives -1.
				case ScriptToken.ag:	return (GetDouble(0) == 0) ? 0 : -1;
				case ScriptToken.ah: return (byte)GetDouble(0);		 		
				case ScriptToken.ai: return GetDouble(0);		
				case ScriptToken.aj: return GetDateTime(0);		
				case ScriptToken.ak: return GetDouble(0);		
				case ScriptToken.al: return Microsoft.VisualBasic.Strings.Chr(GetInt(0));		
				case ScriptToken.am: return Microsoft.VisualBasic.Conversion.Int(GetValue(0));		
				case ScriptToken.an: return Microsoft.VisualBasic.Conversion.Int(GetValue(0));		
				case ScriptToken.ao: return Math.Cos(GetDouble(0));		
				case ScriptToken.ap: return GetDouble(0);
				case ScriptToken.aq: return GetString(0);

				// DateTime.Now.Date drops the time part and returns midnight of the current day.
				case ScriptToken.y: return DateTime.Now.Date; // current date
				case ScriptToken.ar: return Microsoft.VisualBasic.DateAndTime.DateAdd(GetString(0), GetDouble(1), GetValue(2));
				// Accepts three to five arguments; the first-day-of-week and first-week-of-year
				// options default to Sunday and Jan1 when they are omitted.
				case ScriptToken.@as: switch (ArgumentCount)
				{
					case 3:	return Microsoft.VisualBasic.DateAndTime.DateDiff(GetString(0), GetValue(1), GetValue(2), FirstDayOfWeek.Sunday, FirstWeekOfYear.Jan1);					
					case 4:	return Microsoft.VisualBasic.DateAndTime.DateDiff(GetString(0), GetValue(1), GetValue(2), (FirstDayOfWeek)GetInt(3), FirstWeekOfYear.Jan1);					
					case 5:	return Microsoft.VisualBasic.DateAndTime.DateDiff(GetString(0), GetValue(1), GetValue(2), (FirstDayOfWeek)GetInt(3), (FirstWeekOfYear)GetInt(4));
				}
					break;
				case ScriptToken.at: switch (ArgumentCount)
				{
					case 2:	return Microsoft.VisualBasic.DateAndTime.DatePart(GetString(0), GetValue(1), FirstDayOfWeek.Sunday, FirstWeekOfYear.Jan1);
					case 3:	return Microsoft.VisualBasic.DateAndTime.DatePart(GetString(0), GetValue(1), (FirstDayOfWeek)GetInt(2), FirstWeekOfYear.Jan1);
					case 4:	return Microsoft.VisualBasic.DateAndTime.DatePart(GetString(0), GetValue(1), (FirstDayOfWeek)GetInt(2), (FirstWeekOfYear)GetInt(3));
				}
					break;
				case ScriptToken.au: return Microsoft.VisualBasic.DateAndTime.DateSerial(GetInt(0), GetInt(1), GetInt(2));
				case ScriptToken.av: return GetDateTime(0); // DateValue .NET conversion extends the VB6 conversion
				case ScriptToken.aw: return GetDateTime(0).Day;
				case ScriptToken.ax: return Math.Exp(GetDouble(0));
				case ScriptToken.ay: return Conversion.Fix(GetValue(0));
				case ScriptToken.az: switch (ArgumentCount)
				{
					case 1:
						// EvaluateArgument is called with math set to false, so the value reaches
						// the formatter without ToNumber conversion.
						return ExpressionEvaluator.FormatValue(EvaluateArgument(0, false),string.Empty);
					case 2:
						return ExpressionEvaluator.FormatValue(EvaluateArgument(0, false), GetString(1));
					case 3:
						// With three arguments, the last option passed to FormatValueWithOptions
						// is fixed at 1.
						return ExpressionEvaluator.FormatValueWithOptions(EvaluateArgument(0, false), GetString(1), GetInt(2), 1);
					case 4:
						return ExpressionEvaluator.FormatValueWithOptions(EvaluateArgument(0, false), GetString(1), GetInt(2), GetInt(3));
				}
					break;
				case ScriptToken.a0:	switch (ArgumentCount)
				{
					case 1:
						// When only the value is given, 0 digits are passed, and each TriState
						// option stays UseDefault unless it is supplied.
						return Strings.FormatCurrency(GetValue(0), 0, TriState.UseDefault, TriState.UseDefault, TriState.UseDefault);
					case 2:
						return Strings.FormatCurrency(GetValue(0), GetInt(1), TriState.UseDefault, TriState.UseDefault, TriState.UseDefault);
					case 3:
						return Strings.FormatCurrency(GetValue(0), GetInt(1), (TriState)GetInt(2), TriState.UseDefault, TriState.UseDefault);
					case 4:
						return Strings.FormatCurrency(GetValue(0), GetInt(1), (TriState)GetInt(2), (TriState)GetInt(3), TriState.UseDefault);
					case 5:
						return Strings.FormatCurrency(GetValue(0), GetInt(1), (TriState)GetInt(2), (TriState)GetInt(3), (TriState)GetInt(4));
				}
					break;
				case ScriptToken.a1: switch (ArgumentCount)
				{
					case 1:
						return Strings.FormatDateTime(GetDateTime(0), DateFormat.GeneralDate);
					case 2:
						return Strings.FormatDateTime(GetDateTime(0), (DateFormat)GetInt(1));
				}
					break;
				case ScriptToken.a2: switch (ArgumentCount)
				{
					case 1:
						return Strings.FormatNumber(GetValue(0), 0, TriState.UseDefault, TriState.UseDefault, TriState.UseDefault);
					case 2:
						return Strings.FormatNumber(GetValue(0), GetInt(1), TriState.UseDefault, TriState.UseDefault, TriState.UseDefault);
					case 3:
						return Strings.FormatNumber(GetValue(0), GetInt(1), (TriState)GetInt(2), TriState.UseDefault, TriState.UseDefault);
					case 4:
						return Strings.FormatNumber(GetValue(0), GetInt(1), (TriState)GetInt(2), (TriState)GetInt(3), TriState.UseDefault);
					case 5:
						return Strings.FormatNumber(GetValue(0), GetInt(1), (TriState)GetInt(2), (TriState)GetInt(3), (TriState)GetInt(4));
				}
					break;
				case ScriptToken.a3: switch (ArgumentCount)
				{
					case 1:
						return Strings.FormatPercent(GetValue(0), 0, TriState.UseDefault, TriState.UseDefault, TriState.UseDefault);
					case 2:
						return Strings.FormatPercent(GetValue(0), GetInt(1), TriState.UseDefault, TriState.UseDefault, TriState.UseDefault);
					case 3:
						return Strings.FormatPercent(GetValue(0), GetInt(1), (TriState)GetInt(2), TriState.UseDefault, TriState.UseDefault);
					case 4:
						return Strings.FormatPercent(GetValue(0), GetInt(1), (TriState)GetInt(2), (TriState)GetInt(3), TriState.UseDefault);
					case 5:
						return Strings.FormatPercent(GetValue(0), GetInt(1), (TriState)GetInt(2), (TriState)GetInt(3), (TriState)GetInt(4));
				}
					break;
				case ScriptToken.a4: return Conversion.Hex(GetValue(0));
				case ScriptToken.a5: return GetDateTime(0).Hour;
				// Only the chosen branch is evaluated: a first argument of zero evaluates index 2,
				// and any other integer evaluates index 1. The branch not chosen never runs.
				case ScriptToken.a6: return (GetInt(0) == 0) ? EvaluateArgument(2, false) : EvaluateArgument(1, false);
				case ScriptToken.a7:
					// By default the dialog is placed at one third of the primary screen's width
					// and height, using integer division, e.g. 640, 360 on a 1920x1080 screen.
					screenBounds = Screen.PrimaryScreen.Bounds;
					switch (ArgumentCount)
					{
						case 1:
							return Interaction.InputBox(GetString(0), string.Empty, string.Empty, (screenBounds.Width / 3), (screenBounds.Height / 3));
						case 2:
							return Interaction.InputBox(GetString(0), GetString(1), string.Empty, (screenBounds.Width / 3), (screenBounds.Height / 3));
						case 3:
							return Interaction.InputBox(GetString(0), GetString(1), GetString(2), (screenBounds.Width / 3), (screenBounds.Height / 3));
						case 4:
							return Interaction.InputBox(GetString(0), GetString(1), GetString(2), GetInt(3), (screenBounds.Height / 3));
						case 5:
							return Interaction.InputBox(GetString(0), GetString(1), GetString(2), GetInt(3), GetInt(4));
					}
					break;
				case ScriptToken.a8: switch (ArgumentCount)
				{
					case 2:
						// With two arguments, no start position is passed. With three or four, the
						// first argument is the start position and both strings move one index to
						// the right.
						return Strings.InStr(GetString(0), GetString(1), CompareMethod.Binary);
					case 3:
						return Strings.InStr(GetInt(0), GetString(1), GetString(2), CompareMethod.Binary);
					case 4:
						return Strings.InStr(GetInt(0), GetString(1), GetString(2), (CompareMethod)GetInt(3));
				}
					break;
				case ScriptToken.a9: switch (ArgumentCount)
				{
					case 2:
						// A start of -1 makes InStrRev search from the end of the string.
						return Strings.InStrRev(GetString(0), GetString(1), -1, CompareMethod.Binary);
					case 3:
						return Strings.InStrRev(GetString(0), GetString(1), GetInt(2), CompareMethod.Binary);
					case 4:
						return Strings.InStrRev(GetString(0), GetString(1), GetInt(2), (CompareMethod)GetInt(3));
				}
					break;
				case ScriptToken.ba: return Conversion.Int(GetValue(0));
				case ScriptToken.bb: return Information.IsDate(GetValue(0)) ? -1 : 0;
				case ScriptToken.bc: return Information.IsNothing(GetValue(0)) ? -1 : 0;
				case ScriptToken.bd: return Information.IsNothing(GetValue(0)) ? -1 : 0;
				case ScriptToken.be: return Information.IsNumeric(GetValue(0))? -1 : 0;
				case ScriptToken.bf: return Information.IsReference(GetValue(0)) ? -1 : 0;
				case ScriptToken.bg: return GetString(0).ToLower(ScriptExpression.Culture);
				case ScriptToken.bh: return Strings.Left(GetString(0), GetInt(1)); // result of this function is Variant, so implicitly object
				case ScriptToken.bi: return GetString(0).Length;
				case ScriptToken.bj: return Math.Log(GetDouble(0));
				case ScriptToken.bk: return GetString(0).TrimStart();				
				case ScriptToken.bl: switch (ArgumentCount)
				{
					case 2:
						return Strings.Mid(GetString(0), GetInt(1));
					case 3:
						return Strings.Mid(GetString(0), GetInt(1), GetInt(2));
				}
					break;
				case ScriptToken.bm: return GetDateTime(0).Minute;				
				case ScriptToken.bn: return GetDateTime(0).Month;
				case ScriptToken.bo: switch (ArgumentCount)
				{
					case 1:
						return DateAndTime.MonthName(GetInt(0), false);
					case 2:
						// The second argument is the abbreviate flag, and any nonzero value
						// selects the abbreviated name.
						return DateAndTime.MonthName(GetInt(0), (GetDouble(1) == 0) ? false : true);
				}
					break;
				case ScriptToken.bp: switch (ArgumentCount)
				{
					case 1:
						return (int)MessageBox.Show(GetString(0));
					case 2:
						// With two arguments, a numeric second argument is taken as the button set
						// and any other value as the caption. With three, the buttons come from
						// index 1 and the caption from index 2. The DialogResult is returned as an
						// int.
						return Information.IsNumeric(GetValue(1)) ? 
							(int)MessageBox.Show(GetString(0), String.Empty, (MessageBoxButtons)GetInt(1)) :
							(int)MessageBox.Show(GetString(0), GetString(1));
					case 3:
						return (int)MessageBox.Show(GetString(0), GetString(2), (MessageBoxButtons)GetInt(1));
				}
					break;
				case ScriptToken.bq: return DateTime.Now;
				case ScriptToken.br:	return Microsoft.VisualBasic.Conversion.Oct(GetValue(0));
				case ScriptToken.bs: return Math.PI;
				case ScriptToken.bt: switch (ArgumentCount)
				{
					case 3:
						// The defaults are start 1 and count -1, so every occurrence is replaced
						// using a binary comparison.
						return Strings.Replace(GetString(0), GetString(1), GetString(2), 1, -1, CompareMethod.Binary);
					case 4:
						return Strings.Replace(GetString(0), GetString(1), GetString(2), GetInt(3), -1, CompareMethod.Binary);
					case 5:
						return Strings.Replace(GetString(0), GetString(1), GetString(2), GetInt(3), GetInt(4), CompareMethod.Binary);
					case 6:
						return Strings.Replace(GetString(0), GetString(1), GetString(2), GetInt(3), GetInt(4), (CompareMethod)GetInt(5));
				}
					break;
				// Each component is cast to a byte, keeping its low 8 bits, and the bytes are
				// packed from low to high, e.g. 255, 128, 0 gives 255 | 32768 = 33023.
				case ScriptToken.bu: return ((byte)GetInt(0)) | ((byte)GetInt(1) << 8) | ((byte)GetInt(2) << 16); // RGB
				case ScriptToken.bv: return Strings.Right(GetString(0), GetInt(1));
				case ScriptToken.bw: switch (ArgumentCount)
				{
					case 0:
						return VBMath.Rnd();
					case 1:
						return VBMath.Rnd((float)GetDouble(0));
				}
					break;
				case ScriptToken.bx: switch (ArgumentCount)
				{
					case 1:
						// Math.Round uses banker's rounding by default, so 2.5 gives 2 and 3.5
						// gives 4.
						return Math.Round(GetDouble(0), 0);
					case 2:
						return Math.Round(GetDouble(0),GetInt(1));
				}
					break;
				case ScriptToken.by: return GetString(0).TrimEnd();
				case ScriptToken.bz: return GetDateTime(0).Second;
				// Returns the sign as 1, -1 or 0. When the value is not positive, the argument is
				// evaluated a second time for the negative test.
				case ScriptToken.b0: return (GetDouble(0) > 0) ? 1 : ((GetDouble(0) < 0) ? -1 : 0);
				case ScriptToken.b1: return Math.Sin(GetDouble(0));
				case ScriptToken.b2: return (GetDouble(0) > 0) ? 1 : ((GetDouble(0) < 0) ? -1 : 0);
				case ScriptToken.b3: return Strings.Space(GetInt(0));
				case ScriptToken.b4: return Math.Sqrt(GetDouble(0));
				case ScriptToken.b5: switch (ArgumentCount)
				{
					case 2:
						return Strings.StrComp(GetString(0), GetString(1), CompareMethod.Binary);
					case 3:
						return Strings.StrComp(GetString(0), GetString(1), (CompareMethod)GetInt(2));
				}
					break;
				case ScriptToken.x: return Strings.StrDup(GetInt(0), GetString(1));	
				case ScriptToken.b6: return Math.Tan(GetDouble(0));
				case ScriptToken.b7: return DateTime.Now.TimeOfDay;
				case ScriptToken.b8: return DateAndTime.Timer;
				case ScriptToken.b9: return Microsoft.VisualBasic.DateAndTime.TimeSerial(GetInt(0), GetInt(1), GetInt(2));
				case ScriptToken.ca: return Microsoft.VisualBasic.DateAndTime.TimeValue(GetString(0));
				case ScriptToken.cb: return GetString(0).Trim();
				// Returns the full .NET type name of the value after GetValue's numeric conversion
				// has been applied.
				case ScriptToken.cc: return GetValue(0).GetType().ToString();
				case ScriptToken.cd: return GetString(0).ToUpper(ScriptExpression.Culture);
				case ScriptToken.ce:
					// The argument is evaluated without numeric conversion, so the value's
					// original runtime type is the one classified.
					object arg = EvaluateArgument(0, false);
					if (arg != null)
						switch (System.Type.GetTypeCode(arg.GetType()))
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
					// Reached only when arg is null, because every TypeCode value has a case in
					// the switch above.
					return 1;
				case ScriptToken.cf: switch (ArgumentCount)
				{
					case 1:
						// Specifies Weekday.Sunday. 
						return DateAndTime.Weekday(GetDateTime(0), FirstDayOfWeek.Sunday);
					case 2:	return DateAndTime.Weekday(GetDateTime(0), (FirstDayOfWeek)GetInt(1));
				}
					break;
				case ScriptToken.cg: switch (ArgumentCount)
				{
					case 1:
						// With one argument, the name is not abbreviated and weeks start on
						// Sunday.
						return DateAndTime.WeekdayName(GetInt(0), false, FirstDayOfWeek.Sunday);
					case 2:
						return DateAndTime.WeekdayName(GetInt(0), (GetDouble(1) == 0) ? false : true, FirstDayOfWeek.Sunday);
					case 3:
						return DateAndTime.WeekdayName(GetInt(0), (GetDouble(1) == 0) ? false : true, (FirstDayOfWeek)GetInt(2));
				}
					break;
				case ScriptToken.ch: return GetDateTime(0).Year;
			}
			throw new ArgumentException("Bad expression.");
		}

		// gets expression as a string
		public override string ToString2()
		{
			// Renders token.f followed by the arguments in square brackets, separated by ", ",
			// e.g. token text then "[a, b]". Arguments use ToString rather than ToString2, and no
			// brackets are written when there are no arguments.
			string ret = token.f.ToString();
			for(int i = 0; i < ArgumentCount; i++)
			{
				ret += i == 0 ? "[" : ", ";
				ret += (Arguments[i]).ToString();
			}
			if (ArgumentCount > 0)
				ret += "]";
			return ret;
		}
		#endregion
	}
}
