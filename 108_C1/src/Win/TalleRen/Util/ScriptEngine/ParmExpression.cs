/*
 * Evaluates the function-call nodes of the script expression tree and resolves member chains on
 * user objects through reflection. ParmExpression holds a token and a parameter list. Its Evaluate
 * switches on the token id, pulls each argument through the Parm/ParmStr/ParmDbl/ParmInt/ParmDate
 * helpers, and mostly hands the work to the Microsoft.VisualBasic runtime helpers and System.Math.
 * UserExpression reuses the parameter list differently: it holds member names and argument lists,
 * which ResolveObject walks from the root object in the token literal. GetObjectValue and
 * SetObjectValue then read or assign the member reached, falling back to a "Value" property.
 */
using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.Reflection;
using System.ComponentModel;
using System.Drawing;
using Microsoft.VisualBasic;
using System.Windows.Forms;

namespace C1.Win.TalleRen.Util.ScriptEngine
{
    #region Expression tree items that can hold arguments
    // (these are "function-like" items)

    // Expression holding Parms
    internal class ParmExpression : Expression
    {
        /// <summary>
        /// Elements are either Expression nodes, which the Parm helpers evaluate, or stored values,
        /// which they return as they are. In UserExpression the elements are member-name strings
        /// and ArrayLists of argument expressions.
        /// </summary>
        internal ArrayList _parms;

        /// <summary>
        /// The token's _id selects the function in Evaluate, and its _literal is the name printed
        /// by ToString.
        /// </summary>
        internal ParmExpression(Token tk, ArrayList parms)
        {
            _token = tk;
            _parms = parms;
        }

        /// <summary>
        /// Used by UserExpression, whose constructor fills _token and _parms itself.
        /// </summary>
        internal ParmExpression()
        {
        }

        // # of parameters
        public int ParmCnt
        {
            // A null list counts as zero parameters, so argument-less calls such as RND or NOW
            // need no list.
            get { return (_parms != null) ? _parms.Count : 0; }
        }

        // get parameter expression evaluated using default convertion
        public object Parm(int i)
        {
            // Numbers are passed through ScriptEngine.CastNumber; use Parm(i, false) to get the
            // evaluated value unchanged.
            return Parm(i, true);
        }
        // parameter by index with control of number convertion
        public object Parm(int i, bool castNumber)
        {
            // The index is not checked here, so a call with too few arguments fails inside
            // ArrayList rather than with a script error.
            object val = _parms[i];
            if (val is Expression)
            {
                Expression exp = (Expression)val;
                // Nothing is cached: each helper call evaluates the argument expression again, so
                // a case that reads ParmDbl(0) twice evaluates it twice.
                val = exp.Evaluate();
                // Only evaluated expressions are cast; a stored value that is not an Expression is
                // returned untouched.
                if (castNumber) val = ScriptEngine.CastNumber(val);
            }
            return val;
        }

        // get parameter expression evaluated as string
        public string ParmStr(int i)
        {
            // Unlike Parm, the evaluated value is not passed through CastNumber before being
            // turned into text.
            object val = _parms[i];
            if (val is Expression)
            {
                Expression exp = (Expression)val;
                val = exp.Evaluate();
            }
            // Null and DBNull both become an empty string, so for example LEN of a null value
            // gives 0.
            if (val == null || val == DBNull.Value)
            {
                return string.Empty;
            }
            if (val is string)
                return (string)val;
            return val.ToString();
        }

        // get parameter expression evaluated as DateTime
        public DateTime ParmDate(int i)
        {
            object val = Parm(i);
            // Values that are not already a DateTime are turned to text and parsed with the
            // invariant culture; a null argument fails at ToString.
            return (val is DateTime) ? (DateTime)val : DateTime.Parse(val.ToString(), CultureInfo.InvariantCulture);
        }

        // get parameter expression evaluated as double
        public double ParmDbl(int i)
        {
            object val = Parm(i);
            if (val is double)  return (double)val;
            if (val is int)     return (int)val;
            // Follows the VB convention that True is -1 and False is 0.
            if (val is bool)    return ((bool)val == false) ? 0 : -1;
            double dbl;
            // Parsing first tries the invariant culture, then falls back to the current culture,
            // which throws if that also fails. For example, "1.5" parses as 1.5 on the first try.
            return double.TryParse(val.ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out dbl) ? dbl : double.Parse(val.ToString(), NumberStyles.Any);
        }

        // get parameter expression evaluated as int
        public int ParmInt(int i)
        {
            object val = Parm(i);
            // The cast truncates toward zero, so 2.9 gives 2 and -2.9 gives -2.
            if (val is double) return (int)(double)val;
            if (val is int) return (int)val;
            if (val is bool) return ((bool)val == false) ? 0 : -1;
            // Text is parsed as an integer with the invariant culture, so "2.5" throws a
            // FormatException instead of rounding.
            return int.Parse(val.ToString(), CultureInfo.InvariantCulture);
        }

        public override object Evaluate()
        {
            // Cases that switch on ParmCnt break out for argument counts they do not list, and
            // control then reaches the ArgumentException at the end.
            switch (_token._id)
            {
                // math
                case TKID.ABS:
                    return Math.Abs(ParmDbl(0));
                case TKID.ACOS:
                    return Math.Acos(ParmDbl(0));
                case TKID.ASC:
                    return Strings.Asc(ParmStr(0));
                case TKID.ASIN:
                    return Math.Asin(ParmDbl(0));
                case TKID.ATN:
                    return Math.Atan(ParmDbl(0));
                case TKID.CBOOL:
                    // The result is the int -1 or 0 rather than a bool, matching the truth values
                    // the rest of the script uses.
                    return (ParmDbl(0) == 0) ? 0 : -1;
                case TKID.CBYTE:
                    // The fraction is dropped by the cast; for example, 3.7 becomes 3.
                    return (byte)ParmDbl(0);
                case TKID.CCUR:
                    // CCUR, CDBL and CSNG all yield a double; no currency or single-precision type
                    // is produced.
                    return (ParmDbl(0));
                case TKID.CDATE:
                    return (ParmDate(0));
                case TKID.CDBL:
                    return (ParmDbl(0));
                case TKID.CHR:
                    return Strings.Chr(ParmInt(0));
                case TKID.CINT:
                    // CINT and CLNG both use Conversion.Int, which rounds down rather than to
                    // nearest, so -2.5 gives -3 and 2.5 gives 2.
                    return Conversion.Int(Parm(0));
                case TKID.CLNG:
                    return Conversion.Int(Parm(0));
                case TKID.COS:
                    return Math.Cos(ParmDbl(0));
                case TKID.CSNG:
                    return (ParmDbl(0));
                case TKID.CSTR:
                    return (ParmStr(0));

                // dates
                case TKID.DATE:
                    // Today's date with the time part set to midnight.
                    return DateTime.Now.Date;
                case TKID.DATEADD:
                    // Arguments are the interval string, the number of intervals and the date
                    // value, in that order.
                    return DateAndTime.DateAdd(ParmStr(0), ParmDbl(1), Parm(2));
                case TKID.DATEDIFF:
                    // Three to five arguments are accepted; the optional integers are cast
                    // straight to the FirstDayOfWeek and FirstWeekOfYear enums.
                    switch (ParmCnt)
                    {
                        case 3:
                            return DateAndTime.DateDiff(ParmStr(0), Parm(1), Parm(2));
                        case 4:
                            return DateAndTime.DateDiff(ParmStr(0), Parm(1), Parm(2), (FirstDayOfWeek)ParmInt(3));
                        case 5:
                            return DateAndTime.DateDiff(ParmStr(0), Parm(1), Parm(2), (FirstDayOfWeek)ParmInt(3), (FirstWeekOfYear)ParmInt(4));
                    }
                    break;
                case TKID.DATEPART:
                    switch (ParmCnt)
                    {
                        case 2:
                            return DateAndTime.DatePart(ParmStr(0), Parm(1));
                        case 3:
                            return DateAndTime.DatePart(ParmStr(0), Parm(1), (FirstDayOfWeek)ParmInt(2));
                        case 4:
                            return DateAndTime.DatePart(ParmStr(0), Parm(1), (FirstDayOfWeek)ParmInt(2), (FirstWeekOfYear)ParmInt(3));
                    }
                    break;
                case TKID.DATESERIAL:
                    // Year, month and day, each truncated through ParmInt.
                    return DateAndTime.DateSerial(ParmInt(0), ParmInt(1), ParmInt(2));
                case TKID.DATEVALUE:
                    return ParmDate(0);
                case TKID.DAY:
                    return ParmDate(0).Day;

                // math
                case TKID.EXP:
                    return Math.Exp(ParmDbl(0));

                // strings
                case TKID.FIX:
                    // Fix truncates toward zero, unlike INT, so -2.5 gives -2.
                    return Conversion.Fix(Parm(0));
                case TKID.FORMAT:
                    switch (ParmCnt)
                    {
                        case 1:
                            // With one argument an empty format string is passed; with three, the
                            // fourth Format argument defaults to 1.
                            return ScriptEngine.Format(Parm(0), string.Empty);
                        case 2:
                            return ScriptEngine.Format(Parm(0), ParmStr(1));
                        case 3:
                            return ScriptEngine.Format(Parm(0), ParmStr(1), ParmInt(2), 1);
                        case 4:
                            return ScriptEngine.Format(Parm(0), ParmStr(1), ParmInt(2), ParmInt(3));
                    }
                    break;
                case TKID.FORMATCURRENCY:
                    switch (ParmCnt)
                    {
                        case 1:
                            // With one argument 0 digits after the decimal are requested, so
                            // 1234.5 is shown without a fraction; the same default applies to
                            // FORMATNUMBER and FORMATPERCENT.
                            return Strings.FormatCurrency(Parm(0), 0);
                        case 2:
                            return Strings.FormatCurrency(Parm(0), ParmInt(1));
                        case 3:
                            return Strings.FormatCurrency(Parm(0), ParmInt(1), (TriState)ParmInt(2));
                        case 4:
                            return Strings.FormatCurrency(Parm(0), ParmInt(1), (TriState)ParmInt(2), (TriState)ParmInt(3));
                        case 5:
                            return Strings.FormatCurrency(Parm(0), ParmInt(1), (TriState)ParmInt(2), (TriState)ParmInt(3), (TriState)ParmInt(4));
                    }
                    break;
                case TKID.FORMATDATETIME:
                    switch (ParmCnt)
                    {
                        case 1:
                            // A single argument uses the general date format.
                            return Strings.FormatDateTime(ParmDate(0), DateFormat.GeneralDate);
                        case 2:
                            return Strings.FormatDateTime(ParmDate(0), (DateFormat)ParmInt(1));
                    }
                    break;
                case TKID.FORMATNUMBER:
                    switch (ParmCnt)
                    {
                        case 1:
                            return Strings.FormatNumber(Parm(0), 0);
                        case 2:
                            return Strings.FormatNumber(Parm(0), ParmInt(1));
                        case 3:
                            return Strings.FormatNumber(Parm(0), ParmInt(1), (TriState)ParmInt(2));
                        case 4:
                            return Strings.FormatNumber(Parm(0), ParmInt(1), (TriState)ParmInt(2), (TriState)ParmInt(3));
                        case 5:
                            return Strings.FormatNumber(Parm(0), ParmInt(1), (TriState)ParmInt(2), (TriState)ParmInt(3), (TriState)ParmInt(4));
                    }
                    break;
                case TKID.FORMATPERCENT:
                    switch (ParmCnt)
                    {
                        case 1:
                            return Strings.FormatPercent(Parm(0), 0);
                        case 2:
                            return Strings.FormatPercent(Parm(0), ParmInt(1));
                        case 3:
                            return Strings.FormatPercent(Parm(0), ParmInt(1), (TriState)ParmInt(2));
                        case 4:
                            return Strings.FormatPercent(Parm(0), ParmInt(1), (TriState)ParmInt(2), (TriState)ParmInt(3));
                        case 5:
                            return Strings.FormatPercent(Parm(0), ParmInt(1), (TriState)ParmInt(2), (TriState)ParmInt(3), (TriState)ParmInt(4));
                    }
                    break;

                case TKID.HEX:
                    // HEX and OCT take the value after Parm's number cast.
                    return Conversion.Hex(Parm(0));

                case TKID.HOUR:
                    return ParmDate(0).Hour;

                case TKID.IIF:
                    // Only the chosen branch is evaluated, and it is returned without CastNumber.
                    // The condition goes through ParmInt, so a value of 0.5 truncates to 0 and
                    // selects the third argument.
                    return (ParmInt(0) != 0) ? Parm(1, false) : Parm(2, false);

                case TKID.INPUTBOX:
                    // Unless positions are given, the box is placed at one third of the primary
                    // screen, for example at 640, 360 on a 1920x1080 screen.
                    Rectangle scr = Screen.PrimaryScreen.Bounds;
                    switch (ParmCnt)
                    {
                        case 1:
                            return Interaction.InputBox(ParmStr(0), string.Empty, string.Empty, scr.Width / 3, scr.Height / 3);
                        case 2:
                            return Interaction.InputBox(ParmStr(0), ParmStr(1), string.Empty, scr.Width / 3, scr.Height / 3);
                        case 3:
                            return Interaction.InputBox(ParmStr(0), ParmStr(1), ParmStr(2), scr.Width / 3, scr.Height / 3);
                        case 4:
                            return Interaction.InputBox(ParmStr(0), ParmStr(1), ParmStr(2), ParmInt(3), scr.Height / 3);
                        case 5:
                            return Interaction.InputBox(ParmStr(0), ParmStr(1), ParmStr(2), ParmInt(3), ParmInt(4));
                    }
                    break;
                case TKID.INSTR:
                    switch (ParmCnt)
                    {
                        case 2:
                            // With three or four arguments the first one is the 1-based start
                            // position, not the searched string.
                            return Strings.InStr(ParmStr(0), ParmStr(1));
                        case 3:
                            return Strings.InStr(ParmInt(0), ParmStr(1), ParmStr(2));
                        case 4:
                            return Strings.InStr(ParmInt(0), ParmStr(1), ParmStr(2), (CompareMethod)ParmInt(3));
                    }
                    break;
                case TKID.INSTRREV:
                    switch (ParmCnt)
                    {
                        case 2:
                            // Here the start position is the third argument, after both strings.
                            return Strings.InStrRev(ParmStr(0), ParmStr(1));
                        case 3:
                            return Strings.InStrRev(ParmStr(0), ParmStr(1), ParmInt(2));
                        case 4:
                            return Strings.InStrRev(ParmStr(0), ParmStr(1), ParmInt(2), (CompareMethod)ParmInt(3));
                    }
                    break;
                case TKID.INT:
                    return Conversion.Int(Parm(0));

                case TKID.ISDATE:
                    // IS... functions return -1 or 0 as ints, like CBOOL.
                    return Information.IsDate(Parm(0)) ? -1 : 0;

                case TKID.ISEMPTY:
                    // ISEMPTY tests for Nothing; ISNULL also takes a DBNull value as null.
                    return Information.IsNothing(Parm(0)) ? -1 : 0;

                case TKID.ISNULL:
                    return Convert.IsDBNull(Parm(0) ?? DBNull.Value) ? -1 : 0;

                case TKID.ISNUMERIC:
                    return Information.IsNumeric(Parm(0)) ? -1 : 0;

                case TKID.ISOBJECT:
                    return Information.IsReference(Parm(0)) ? -1 : 0;

                case TKID.LCASE:
                    // The case of LCASE and UCASE follows the current culture, not the invariant
                    // one.
                    return ParmStr(0).ToLower(CultureInfo.CurrentCulture);

                case TKID.LEFT:
                    return Strings.Left(ParmStr(0), ParmInt(1));

                case TKID.LEN:
                    return ParmStr(0).Length;

                case TKID.LOG:
                    return Math.Log(ParmDbl(0));

                case TKID.LTRIM:
                    return ParmStr(0).TrimStart();

                case TKID.MID:
                    switch (ParmCnt)
                    {
                        case 2:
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
                            // A nonzero second argument asks for the abbreviated name.
                            return DateAndTime.MonthName(ParmInt(0), false);
                        case 2:
                            return DateAndTime.MonthName(ParmInt(0), ParmDbl(1) != 0);
                    }
                    break;

                case TKID.MSGBOX:
                    switch (ParmCnt)
                    {
                        case 1:
                            // The DialogResult is returned as its integer value. With two
                            // arguments the caption is empty and the second argument selects the
                            // buttons.
                            return (int)MessageBox.Show(ParmStr(0));
                        case 2:
                            return (int)MessageBox.Show(ParmStr(0), string.Empty, (MessageBoxButtons)ParmInt(1));
                        case 3:
                            return (int)MessageBox.Show(ParmStr(0), ParmStr(1), (MessageBoxButtons)ParmInt(2));
                    }
                    break;

                case TKID.NOW:
                    return DateTime.Now;

                case TKID.OCT:
                    return Conversion.Oct(Parm(0));

                case TKID.PI:
                    return Math.PI;

                case TKID.REPLACE:
                    switch (ParmCnt)
                    {
                        case 3:
                            // Defaults are start 1, count -1 (replace every match) and compare
                            // mode 0; the five-argument form leaves the compare mode to the
                            // library default.
                            return Strings.Replace(ParmStr(0), ParmStr(1), ParmStr(2), 1, -1, 0);
                        case 4:
                            return Strings.Replace(ParmStr(0), ParmStr(1), ParmStr(2), ParmInt(3), -1, 0);
                        case 5:
                            return Strings.Replace(ParmStr(0), ParmStr(1), ParmStr(2), ParmInt(3), ParmInt(4));
                        case 6:
                            return Strings.Replace(ParmStr(0), ParmStr(1), ParmStr(2), ParmInt(3), ParmInt(4), (CompareMethod)ParmInt(5));
                    }
                    break;
                case TKID.RGB:
                    // Components are packed red in the low byte, then green, then blue. For
                    // example, RGB(255, 128, 0) gives 255 + 128*256 = 33023.
                    return (byte)ParmInt(0) |
                        (((byte)ParmInt(1)) << 8) |
                        (((byte)ParmInt(2)) << 16);

                case TKID.RIGHT:
                    return Strings.Right(ParmStr(0), ParmInt(1));

                case TKID.RND:
                    switch (ParmCnt)
                    {
                        case 0:
                            // With no arguments this returns the next random number; the
                            // one-argument form passes the seed as a float.
                            return VBMath.Rnd();
                        case 1:
                            return VBMath.Rnd((float)ParmDbl(0));
                    }
                    break;
                case TKID.ROUND:
                    switch (ParmCnt)
                    {
                        case 1:
                            // Math.Round without a mode rounds halves to even, so 2.5 gives 2 and
                            // 3.5 gives 4.
                            return Math.Round(ParmDbl(0));
                        case 2:
                            return Math.Round(ParmDbl(0), ParmInt(1));
                    }
                    break;
                case TKID.RTRIM:
                    return ParmStr(0).TrimEnd();

                case TKID.SECOND:
                    return ParmDate(0).Second;

                case TKID.SGN:
                    // SGN and SIGN give the same int result; the argument is evaluated again for
                    // the negative test.
                    return (ParmDbl(0) > 0) ? 1 : ((ParmDbl(0) < 0) ? -1 : 0);

                case TKID.SIN:
                    return Math.Sin(ParmDbl(0));

                case TKID.SIGN:
                    return (ParmDbl(0) > 0) ? 1 : ((ParmDbl(0) < 0) ? -1 : 0);

                case TKID.SPACE:
                    return Strings.Space(ParmInt(0));

                case TKID.SQR:
                    return Math.Sqrt(ParmDbl(0));

                case TKID.STRCOMP:
                    switch (ParmCnt)
                    {
                        case 2:
                            return Strings.StrComp(ParmStr(0), ParmStr(1));
                        case 3:
                            return Strings.StrComp(ParmStr(0), ParmStr(1), (CompareMethod)ParmInt(2));
                    }
                    break;
                case TKID.STRING:
                    // StrDup repeats only the first character of the string, so STRING(3, "ab")
                    // gives "aaa".
                    return Strings.StrDup(ParmInt(0), ParmStr(1));

                case TKID.TAN:
                    return Math.Tan(ParmDbl(0));

                case TKID.TIME:
                    // This returns a TimeSpan, not a DateTime as DATE and NOW do.
                    return DateTime.Now.TimeOfDay;

                case TKID.TIMER:
                    // Seconds elapsed since midnight, as a double.
                    return DateAndTime.Timer;

                case TKID.TIMESERIAL:
                    return DateAndTime.TimeSerial(ParmInt(0), ParmInt(1), ParmInt(2));

                case TKID.TIMEVALUE:
                    return DateAndTime.TimeValue(ParmStr(0));
                
                case TKID.TRIM:
                    return ParmStr(0).Trim();

                case TKID.TYPENAME:
                    // This is the full .NET type name of the value after Parm's number cast, such
                    // as "System.Double"; a null value fails here.
                    return Parm(0).GetType().ToString();

                case TKID.UCASE:
                    return ParmStr(0).ToUpper(CultureInfo.CurrentCulture);

                case TKID.WEEKDAY:
                    switch (ParmCnt)
                    {
                        case 1:
                            return DateAndTime.Weekday(ParmDate(0));
                        case 2:
                            return DateAndTime.Weekday(ParmDate(0), (FirstDayOfWeek)ParmInt(1));
                    }
                    break;
                case TKID.WEEKDAYNAME:
                    switch (ParmCnt)
                    {
                        case 1:
                            return DateAndTime.WeekdayName(ParmInt(0), false, FirstDayOfWeek.Sunday);
                        case 2:
                            return DateAndTime.WeekdayName(ParmInt(0), ParmDbl(1) != 0, FirstDayOfWeek.Sunday);
                        case 3:
                            return DateAndTime.WeekdayName(ParmInt(0), ParmDbl(1) != 0, (FirstDayOfWeek)ParmInt(2));
                    }
                    break;
                case TKID.YEAR:
                    return ParmDate(0).Year;
            }
            // Reached both for token ids without a case and for argument counts that a case does
            // not handle.
            throw new ArgumentException("Bad expression.");
        }

        // "function name [parms...]
        override public string ToString()
        {
            // Builds "NAME[arg, arg]" from the literal and each parameter's own ToString; with no
            // parameters only the name is returned.
            string s = _token._literal.ToString();
            for (int i = 0; i < ParmCnt; i++)
            {
                s += i == 0 ? "[" : ", ";
                s += this._parms[i].ToString();
            }
            if (ParmCnt > 0) s += "]";
            return s;
        }
    }

    #endregion

    #region UserExpression

    // Expression held on a User object
    internal class UserExpression : ParmExpression
    {
        /// <summary>
        /// Used only by Evaluate, which routes the read through the engine.
        /// </summary>
        private ScriptEngine _script;

        internal UserExpression(ScriptEngine s, Token tk, ArrayList parms)
        {
            _script = s;
            _token = tk;
            _parms = parms;
        }

        // evaluate UserObject as a value
        public override object Evaluate()
        {
            // The engine's GetObjectValue receives this node; the local GetObjectValue below
            // performs the actual resolution.
            object val = _script.GetObjectValue(this);
            return val;
        }

        // gets the underlying user object
        public object UserObject
        {
            // The token literal holds the root object the member chain starts from.
            get { return _token._literal; }
        }

        // gets the object referenced by this expression
        internal object GetObjectValue()
        {
            // get object
            object obj = UserObject;

            // values get returned directly
            if (obj is string || obj.GetType().IsValueType)
            {
                // Strings and value types are returned as they are, and any parameter chain is
                // ignored; a null root fails at GetType.
                return obj;
            }

            // wrapped values are returned unwrapped
            if (obj is ScriptValueWrapper)
            {
                // A wrapper root yields its stored value, again without walking the chain.
                return ((ScriptValueWrapper)obj).Value;
            }

            // resolve object and property (null if object is a method)
            PropertyInfo pi;
            // After this call, pi is non-null only when the last chain element named a property
            // that has not been read yet.
            ResolveObject(out pi, out obj);
            // This covers chains that ended in a method call or another step that produced a
            // primitive value.
            if (pi == null && (obj is string || obj.GetType().IsValueType))
            {
                return obj;
            }

            // check for "Value" property (default property)
            if (pi != null)
            {
                // The pending last property is read here; intermediate properties were already
                // read inside ResolveObject.
                return pi.GetValue(obj, null);
            }
            // The "Value" default applies only to a bare object reference with no chain; a chain
            // ending in an object returns that object itself.
            if (ParmCnt == 0)
            {
                pi = obj.GetType().GetProperty("Value", _bindFlags);
                if (pi != null)
                {
                    // A public "Value" property is read without index arguments.
                    return pi.GetValue(obj, null);
                }
            }

            // return object
            return obj;
        }

        // assigns a value to the object referenced by this expression
        internal void SetObjectValue(object value)
        {
            // get object and name
            object obj = UserObject;

            // wrap assignments to primitive types
            if (obj is ScriptValueWrapper)
            {
                ((ScriptValueWrapper)obj).Value = value;
                // The wrapper absorbs the assignment, so no reflection is needed.
                return;
            }

            // resolve object and property (null if object is a method)
            PropertyInfo pi;
            // The chain is walked the same way as for reads, so the property to assign is left in
            // pi rather than read.
            ResolveObject(out pi, out obj);

            // check for "Value" property (default property)
            if (pi == null)
            {
                // When the chain ended on an object, or there was no chain, the assignment goes to
                // the object's "Value" property.
                pi = obj.GetType().GetProperty("Value", _bindFlags);
            }

            // convert value and assign it to property
            SetPropertyCoerce(pi, obj, value);
        }

        // resolve object reference
        internal void ResolveObject(out PropertyInfo pi, out object obj)
        {
            // get root object
            obj = UserObject;
            // pi starts as null, so with an empty chain obj stays the root object and no property
            // is pending.
            pi = null;

            // go all the way down expression tree, to get desired property
            for (int i = 0; i < ParmCnt; i++)
            {
                // parms stays null and types empty unless an argument list follows, so lookups
                // then match only members that take no parameters.
                object[] parms = null;
                Type[] types = new Type[0];
                // The type is taken again at each step because obj is replaced as the chain
                // advances.
                Type t = obj.GetType();

                // member referenced by name
                if (_parms[i] is string)
                {
                    // get name
                    string name = (string)_parms[i];

                    // is this a function call?
                    if (i < ParmCnt - 1 && _parms[i + 1] is ArrayList)
                    {
                        // save i, increment for next iteration
                        i++;

                        // evaluate arguments
                        ArrayList args = (ArrayList)_parms[i];
                        // An ArrayList right after a name is its argument list; i has already been
                        // moved onto it, so the next loop pass skips it.
                        parms = new object[args.Count];
                        types = new Type[args.Count];
                        for (int j = 0; j < args.Count; j++)
                        {
                            // Each argument must be an Expression and must evaluate to a non-null
                            // value, because its runtime type is used for overload matching.
                            parms[j] = ((Expression)args[j]).Evaluate();
                            types[j] = parms[j].GetType();
                        }
                    }

                    // look for property (not last one)
                    pi = t.GetProperty(name, _bindFlags, null, null, types, null);
                    if (pi != null)
                    {
                        // A property in the middle of the chain is read at once and becomes the
                        // new obj. Only the last one is left in pi for the caller. For example,
                        // with names Font then Size, Font is read and Size is kept.
                        if (pi != null && i < ParmCnt - 1)
                        {
                            obj = pi.GetValue(obj, null);
                            pi = null;
                        }
                    }

                    // look for method (last one)
                    else
                    {
                        // A method may appear at any position; its return value becomes the object
                        // for the next step.
                        MethodInfo mi = t.GetMethod(name, _bindFlags, null, types, null);
                        if (mi != null)
                        {
                            obj = mi.Invoke(obj, parms);
                            pi = null;
                        }

                        // support for parameterized properties (types sometimes get confused)
                        else
                        {
                            // This fallback treats a call like Cols(2) as reading the Cols
                            // property and then indexing its value through an "Item" property.
                            if (parms != null)
                            {
                                pi = t.GetProperty(name, _bindFlags);
                                if (pi != null)
                                {
                                    for (int j = 0; j < parms.Length; j++)
                                    {
                                        // Script numbers arrive as double, so they are truncated
                                        // to int to match integer indexers; 2.0 becomes 2.
                                        if (parms[j] is double)
                                        {
                                            // replace Expressions
                                            parms[j] = (int)(double)parms[j];

                                            // fix up types
                                            types[j] = typeof(int);
                                        }
                                    }
                                    obj = pi.GetValue(obj, null);
                                    t = obj.GetType();
                                    pi = t.GetProperty("Item", _bindFlags, null, null, types, null);
                                    if (pi != null)
                                    {
                                        obj = pi.GetValue(obj, parms);
                                        pi = null;
                                        // The indexed value becomes obj with no pending property,
                                        // and the loop moves on to the next chain element.
                                        continue;
                                    }
                                }
                            }

                            // not found: error
                            throw new ApplicationException("Property/method not found: " + name);
                        }
                    }
                }

                // argument list applied to the object itself
                else
                {
                    // An argument list not preceded by a name is applied to the current object
                    // through a method named "Value".
                    if (_parms[i] is ArrayList)
                    {
                        // try "Value" method with the arguments as they are
                        ArrayList args = (ArrayList)_parms[i];
                        parms = new object[args.Count];
                        types = new Type[args.Count];
                        for (int j = 0; j < args.Count; j++)
                        {
                            // The first attempt passes the stored elements themselves, so a
                            // "Value" method taking Expression objects can receive them
                            // unevaluated.
                            parms[j] = args[j];
                            types[j] = parms[j].GetType();
                        }
                        MethodInfo mi = t.GetMethod("Value", _bindFlags, null, types, null);
                        if (mi != null)
                        {
                            obj = mi.Invoke(obj, parms);
                            pi = null;
                            // Returning here ends resolution, so any elements after this argument
                            // list are not processed.
                            return;
                        }

                        // evaluate arguments and try again
                        for (int j = 0; j < args.Count; j++)
                        {
                            if (args[j] is Expression)
                            {
                                // Second attempt: expressions are replaced by their evaluated
                                // results and their types are rebuilt before the lookup is
                                // retried.
                                parms[j] = ((Expression)args[j]).Evaluate();
                                types[j] = parms[j].GetType();
                            }
                        }
                        mi = t.GetMethod("Value", _bindFlags, null, types, null);
                        if (mi != null)
                        {
                            obj = mi.Invoke(obj, parms);
                            pi = null;
                            return;
                        }
                    }
                    // Any other element, or a list with no matching "Value" method, stops
                    // resolution with obj unchanged and no pending property.
                    pi = null;
                    return;
                }
            }
        }


        // binding flags
        static BindingFlags _bindFlags = BindingFlags.Instance | BindingFlags.Static | BindingFlags.IgnoreCase | BindingFlags.Public;

        // try to coerce value into property type
        void SetPropertyCoerce (PropertyInfo pi, object obj, object value)
        {
            // get converter for property type
            TypeConverter cv = TypeDescriptor.GetConverter(pi.PropertyType);

            // if not available, set value as is
            if (cv == null)
            {
                // Without a converter the value is assigned as is, and SetValue itself rejects a
                // mismatched type.
                pi.SetValue(obj, value, null);
                return;
            }

            // convert types when possible
            if (value != null && cv.CanConvertFrom(value.GetType()))
            {
                // For example, the string "12" assigned to an int property is converted by the int
                // converter before being set.
                value = cv.ConvertFrom(value);
                pi.SetValue(obj, value, null);
                return;
            }

            // try to coerce based on type
            if (pi.PropertyType == typeof(bool))
            {
                // Any nonzero number becomes true, so the -1 that script truth values use maps to
                // true.
                pi.SetValue(obj, CDbl(value) != 0, null);
                return;
            }
            if (pi.PropertyType == typeof(float))
            {
                pi.SetValue(obj, (float)CDbl(value), null);
                return;
            }
            if (pi.PropertyType == typeof(Color))
            {
                // The number is read as an OLE color with red in the low byte, the same packing
                // that RGB produces; for example, 255 gives red.
                pi.SetValue(obj, System.Drawing.ColorTranslator.FromOle((int)CDbl(value)), null);
                return;
            }

            // take a chance...
            if (value != null && pi.PropertyType != typeof(object))
            {
                // The value's text is parsed with the invariant culture. A failed conversion is
                // ignored and the original value is assigned unchanged.
                try
                {
                    object v = cv.ConvertFromString(null, CultureInfo.InvariantCulture, value.ToString());
                    if (v != null)
                    {
                        value = v;
                    }
                }
                catch {}
            }
            // This assigns the converted value, or the original one when no conversion applied.
            pi.SetValue(obj, value, null);
        }
    }
    #endregion
}
