// The base of the function tokens (FunctionFixedToken, FunctionVariableToken) and the table of the
// built-in worksheet functions they look up. Written from their callers (the two token classes,
// BiffFormula, XLNamedRange): no part of the library declared them. The function numbers, argument
// counts and operand classes are those of the binary file format's function table.
using System;
using System.Collections.Generic;
using System.Text;

#if WINDOWS_UWP
namespace C1.Xaml.Excel.Tokens
#else
namespace C1.ZenraFen.Tokens
#endif
{
    /// <summary>
    /// Numbers of the built-in functions. IF doubles as SPECIAL (the optimized IF the parser
    /// writes, printed as SPECIAL until its IF attribute names it IF); EXTERNAL calls a function by
    /// name (add-ins, user functions).
    /// </summary>
    internal enum FuncItemType : short
    {
        UNKNOWN = -1,
        COUNT = 0, IF = 1, SPECIAL = 1, ISNA = 2, ISERROR = 3, SUM = 4, AVERAGE = 5, MIN = 6, MAX = 7,
        ROW = 8, COLUMN = 9, NA = 10, NPV = 11, STDEV = 12, DOLLAR = 13, FIXED = 14, SIN = 15, COS = 16,
        TAN = 17, ATAN = 18, PI = 19, SQRT = 20, EXP = 21, LN = 22, LOG10 = 23, ABS = 24, INT = 25,
        SIGN = 26, ROUND = 27, LOOKUP = 28, INDEX = 29, REPT = 30, MID = 31, LEN = 32, VALUE = 33,
        TRUE = 34, FALSE = 35, AND = 36, OR = 37, NOT = 38, MOD = 39, DCOUNT = 40, DSUM = 41,
        DAVERAGE = 42, DMIN = 43, DMAX = 44, DSTDEV = 45, VAR = 46, DVAR = 47, TEXT = 48, LINEST = 49,
        TREND = 50, LOGEST = 51, GROWTH = 52, PV = 56, FV = 57, NPER = 58, PMT = 59, RATE = 60,
        MIRR = 61, IRR = 62, RAND = 63, MATCH = 64, DATE = 65, TIME = 66, DAY = 67, MONTH = 68,
        YEAR = 69, WEEKDAY = 70, HOUR = 71, MINUTE = 72, SECOND = 73, NOW = 74, AREAS = 75, ROWS = 76,
        COLUMNS = 77, OFFSET = 78, SEARCH = 82, TRANSPOSE = 83, TYPE = 86, ATAN2 = 97, ASIN = 98,
        ACOS = 99, CHOOSE = 100, HLOOKUP = 101, VLOOKUP = 102, ISREF = 105, LOG = 109, CHAR = 111,
        LOWER = 112, UPPER = 113, PROPER = 114, LEFT = 115, RIGHT = 116, EXACT = 117, TRIM = 118,
        REPLACE = 119, SUBSTITUTE = 120, CODE = 121, FIND = 124, CELL = 125, ISERR = 126, ISTEXT = 127,
        ISNUMBER = 128, ISBLANK = 129, T = 130, N = 131, DATEVALUE = 140, TIMEVALUE = 141, SLN = 142,
        SYD = 143, DDB = 144, INDIRECT = 148, CLEAN = 162, MDETERM = 163, MINVERSE = 164, MMULT = 165,
        IPMT = 167, PPMT = 168, COUNTA = 169, PRODUCT = 183, FACT = 184, DPRODUCT = 189,
        ISNONTEXT = 190, STDEVP = 193, VARP = 194, DSTDEVP = 195, DVARP = 196, TRUNC = 197,
        ISLOGICAL = 198, DCOUNTA = 199, USDOLLAR = 204, FINDB = 205, SEARCHB = 206, REPLACEB = 207,
        LEFTB = 208, RIGHTB = 209, MIDB = 210, LENB = 211, ROUNDUP = 212, ROUNDDOWN = 213, ASC = 214,
        DBCS = 215, RANK = 216, ADDRESS = 219, DAYS360 = 220, TODAY = 221, VDB = 222, MEDIAN = 227,
        SUMPRODUCT = 228, SINH = 229, COSH = 230, TANH = 231, ASINH = 232, ACOSH = 233, ATANH = 234,
        DGET = 235, INFO = 244, DB = 247, FREQUENCY = 252, EXTERNAL = 255, ERROR_TYPE = 261,
        AVEDEV = 269, BETADIST = 270, GAMMALN = 271, BETAINV = 272, BINOMDIST = 273, CHIDIST = 274,
        CHIINV = 275, COMBIN = 276, CONFIDENCE = 277, CRITBINOM = 278, EVEN = 279, EXPONDIST = 280,
        FDIST = 281, FINV = 282, FISHER = 283, FISHERINV = 284, FLOOR = 285, GAMMADIST = 286,
        GAMMAINV = 287, CEILING = 288, HYPGEOMDIST = 289, LOGNORMDIST = 290, LOGINV = 291,
        NEGBINOMDIST = 292, NORMDIST = 293, NORMSDIST = 294, NORMINV = 295, NORMSINV = 296,
        STANDARDIZE = 297, ODD = 298, PERMUT = 299, POISSON = 300, TDIST = 301, WEIBULL = 302,
        SUMXMY2 = 303, SUMX2MY2 = 304, SUMX2PY2 = 305, CHITEST = 306, CORREL = 307, COVAR = 308,
        FORECAST = 309, FTEST = 310, INTERCEPT = 311, PEARSON = 312, RSQ = 313, STEYX = 314,
        SLOPE = 315, TTEST = 316, PROB = 317, DEVSQ = 318, GEOMEAN = 319, HARMEAN = 320, SUMSQ = 321,
        KURT = 322, SKEW = 323, ZTEST = 324, LARGE = 325, SMALL = 326, QUARTILE = 327,
        PERCENTILE = 328, PERCENTRANK = 329, MODE = 330, TRIMMEAN = 331, TINV = 332,
        CONCATENATE = 336, POWER = 337, RADIANS = 342, DEGREES = 343, SUBTOTAL = 344, SUMIF = 345,
        COUNTIF = 346, COUNTBLANK = 347, ISPMT = 350, DATEDIF = 351, DATESTRING = 352,
        NUMBERSTRING = 353, ROMAN = 354, GETPIVOTDATA = 358, HYPERLINK = 359, PHONETIC = 360,
        AVERAGEA = 361, MAXA = 362, MINA = 363, STDEVPA = 364, VARPA = 365, STDEVA = 366, VARA = 367,
    }

    /// <summary>
    /// A function call in a formula: the function's number, its name and its table entry.
    /// </summary>
    internal abstract class FunctionToken : OperationToken
    {
        // One entry a function: number, name, fixed (true) or variable argument count, return
        // class and, per argument, the operand class: V value, R reference, A array. A variable
        // function gives its largest argument count as a negative number; the last class given
        // stands for the remaining arguments.
        static readonly string[] _table = new string[]
        {
            "0 COUNT V -30 V R", "1 IF V -3 R V R", "2 ISNA F 1 V V", "3 ISERROR F 1 V V", "4 SUM V -30 V R",
            "5 AVERAGE V -30 V R", "6 MIN V -30 V R", "7 MAX V -30 V R", "8 ROW V -1 V R", "9 COLUMN V -1 V R",
            "10 NA F 0 V", "11 NPV V -30 V V R", "12 STDEV V -30 V R", "13 DOLLAR V -2 V V", "14 FIXED V -3 V V",
            "15 SIN F 1 V V", "16 COS F 1 V V", "17 TAN F 1 V V", "18 ATAN F 1 V V", "19 PI F 0 V",
            "20 SQRT F 1 V V", "21 EXP F 1 V V", "22 LN F 1 V V", "23 LOG10 F 1 V V", "24 ABS F 1 V V",
            "25 INT F 1 V V", "26 SIGN F 1 V V", "27 ROUND F 2 V V", "28 LOOKUP V -3 V V R", "29 INDEX V -4 R R V",
            "30 REPT F 2 V V", "31 MID F 3 V V", "32 LEN F 1 V V", "33 VALUE F 1 V V", "34 TRUE F 0 V",
            "35 FALSE F 0 V", "36 AND V -30 V R", "37 OR V -30 V R", "38 NOT F 1 V V", "39 MOD F 2 V V",
            "40 DCOUNT F 3 V R", "41 DSUM F 3 V R", "42 DAVERAGE F 3 V R", "43 DMIN F 3 V R", "44 DMAX F 3 V R",
            "45 DSTDEV F 3 V R", "46 VAR V -30 V R", "47 DVAR F 3 V R", "48 TEXT F 2 V V", "49 LINEST V -4 A R R V",
            "50 TREND V -4 A R R R V", "51 LOGEST V -4 A R R V", "52 GROWTH V -4 A R R R V", "56 PV V -5 V V",
            "57 FV V -5 V V", "58 NPER V -5 V V", "59 PMT V -5 V V", "60 RATE V -6 V V", "61 MIRR F 3 V R V",
            "62 IRR V -2 V R V", "63 RAND F 0 V", "64 MATCH V -3 V V R R", "65 DATE F 3 V V", "66 TIME F 3 V V",
            "67 DAY F 1 V V", "68 MONTH F 1 V V", "69 YEAR F 1 V V", "70 WEEKDAY V -2 V V", "71 HOUR F 1 V V",
            "72 MINUTE F 1 V V", "73 SECOND F 1 V V", "74 NOW F 0 V", "75 AREAS F 1 V R", "76 ROWS F 1 V R",
            "77 COLUMNS F 1 V R", "78 OFFSET V -5 R R V", "82 SEARCH V -3 V V", "83 TRANSPOSE F 1 A A",
            "86 TYPE F 1 V V", "97 ATAN2 F 2 V V", "98 ASIN F 1 V V", "99 ACOS F 1 V V", "100 CHOOSE V -30 R V R",
            "101 HLOOKUP V -4 V V R R V", "102 VLOOKUP V -4 V V R R V", "105 ISREF F 1 V R", "109 LOG V -2 V V",
            "111 CHAR F 1 V V", "112 LOWER F 1 V V", "113 UPPER F 1 V V", "114 PROPER F 1 V V", "115 LEFT V -2 V V",
            "116 RIGHT V -2 V V", "117 EXACT F 2 V V", "118 TRIM F 1 V V", "119 REPLACE F 4 V V",
            "120 SUBSTITUTE V -4 V V", "121 CODE F 1 V V", "124 FIND V -3 V V", "125 CELL V -2 V V R",
            "126 ISERR F 1 V V", "127 ISTEXT F 1 V V", "128 ISNUMBER F 1 V V", "129 ISBLANK F 1 V V",
            "130 T F 1 V R", "131 N F 1 V R", "140 DATEVALUE F 1 V V", "141 TIMEVALUE F 1 V V", "142 SLN F 3 V V",
            "143 SYD F 4 V V", "144 DDB V -5 V V", "148 INDIRECT V -2 R V", "162 CLEAN F 1 V V",
            "163 MDETERM F 1 V A", "164 MINVERSE F 1 A A", "165 MMULT F 2 A A", "167 IPMT V -6 V V",
            "168 PPMT V -6 V V", "169 COUNTA V -30 V R", "183 PRODUCT V -30 V R", "184 FACT F 1 V V",
            "189 DPRODUCT F 3 V R", "190 ISNONTEXT F 1 V V", "193 STDEVP V -30 V R", "194 VARP V -30 V R",
            "195 DSTDEVP F 3 V R", "196 DVARP F 3 V R", "197 TRUNC V -2 V V", "198 ISLOGICAL F 1 V V",
            "199 DCOUNTA F 3 V R", "204 USDOLLAR V -2 V V", "205 FINDB V -3 V V", "206 SEARCHB V -3 V V",
            "207 REPLACEB F 4 V V", "208 LEFTB V -2 V V", "209 RIGHTB V -2 V V", "210 MIDB F 3 V V",
            "211 LENB F 1 V V", "212 ROUNDUP F 2 V V", "213 ROUNDDOWN F 2 V V", "214 ASC F 1 V V",
            "215 DBCS F 1 V V", "216 RANK V -3 V V R V", "219 ADDRESS V -5 V V", "220 DAYS360 V -3 V V",
            "221 TODAY F 0 V", "222 VDB V -7 V V", "227 MEDIAN V -30 V R", "228 SUMPRODUCT V -30 V A",
            "229 SINH F 1 V V", "230 COSH F 1 V V", "231 TANH F 1 V V", "232 ASINH F 1 V V", "233 ACOSH F 1 V V",
            "234 ATANH F 1 V V", "235 DGET F 3 V R", "244 INFO F 1 V V", "247 DB V -5 V V",
            "252 FREQUENCY F 2 A R", "255 EXTERNAL V -30 R R", "261 ERROR.TYPE F 1 V V", "269 AVEDEV V -30 V R",
            "270 BETADIST V -5 V V", "271 GAMMALN F 1 V V", "272 BETAINV V -5 V V", "273 BINOMDIST F 4 V V",
            "274 CHIDIST F 2 V V", "275 CHIINV F 2 V V", "276 COMBIN F 2 V V", "277 CONFIDENCE F 3 V V",
            "278 CRITBINOM F 3 V V", "279 EVEN F 1 V V", "280 EXPONDIST F 3 V V", "281 FDIST F 3 V V",
            "282 FINV F 3 V V", "283 FISHER F 1 V V", "284 FISHERINV F 1 V V", "285 FLOOR F 2 V V",
            "286 GAMMADIST F 4 V V", "287 GAMMAINV F 3 V V", "288 CEILING F 2 V V", "289 HYPGEOMDIST F 4 V V",
            "290 LOGNORMDIST F 3 V V", "291 LOGINV F 3 V V", "292 NEGBINOMDIST F 3 V V", "293 NORMDIST F 4 V V",
            "294 NORMSDIST F 1 V V", "295 NORMINV F 3 V V", "296 NORMSINV F 1 V V", "297 STANDARDIZE F 3 V V",
            "298 ODD F 1 V V", "299 PERMUT F 2 V V", "300 POISSON F 3 V V", "301 TDIST F 3 V V",
            "302 WEIBULL F 4 V V", "303 SUMXMY2 F 2 V A", "304 SUMX2MY2 F 2 V A", "305 SUMX2PY2 F 2 V A",
            "306 CHITEST F 2 V A", "307 CORREL F 2 V A", "308 COVAR F 2 V A", "309 FORECAST F 3 V V A",
            "310 FTEST F 2 V A", "311 INTERCEPT F 2 V A", "312 PEARSON F 2 V A", "313 RSQ F 2 V A",
            "314 STEYX F 2 V A", "315 SLOPE F 2 V A", "316 TTEST F 4 V A A V", "317 PROB V -4 V A A V",
            "318 DEVSQ V -30 V R", "319 GEOMEAN V -30 V R", "320 HARMEAN V -30 V R", "321 SUMSQ V -30 V R",
            "322 KURT V -30 V R", "323 SKEW V -30 V R", "324 ZTEST V -3 V R V", "325 LARGE F 2 V R V",
            "326 SMALL F 2 V R V", "327 QUARTILE F 2 V R V", "328 PERCENTILE F 2 V R V",
            "329 PERCENTRANK V -3 V R V", "330 MODE V -30 V A", "331 TRIMMEAN F 2 V R V", "332 TINV F 2 V V",
            "336 CONCATENATE V -30 V V", "337 POWER F 2 V V", "342 RADIANS F 1 V V", "343 DEGREES F 1 V V",
            "344 SUBTOTAL V -30 V V R", "345 SUMIF V -3 V R V R", "346 COUNTIF F 2 V R V",
            "347 COUNTBLANK F 1 V R", "350 ISPMT F 4 V V", "351 DATEDIF F 3 V V", "352 DATESTRING F 1 V V",
            "353 NUMBERSTRING F 2 V V", "354 ROMAN V -2 V V", "358 GETPIVOTDATA V -30 V V R V",
            "359 HYPERLINK V -2 V V", "360 PHONETIC F 1 V R", "361 AVERAGEA V -30 V R", "362 MAXA V -30 V R",
            "363 MINA V -30 V R", "364 STDEVPA V -30 V R", "365 VARPA V -30 V R", "366 STDEVA V -30 V R",
            "367 VARA V -30 V R",
        };

        static Dictionary<string, FuncItemType> _indexes;
        static Dictionary<FuncItemType, string> _names;
        static Dictionary<FuncItemType, FuncItem> _items;

        static FunctionToken()
        {
            _indexes = new Dictionary<string, FuncItemType>(StringComparer.OrdinalIgnoreCase);
            _names = new Dictionary<FuncItemType, string>();
            _items = new Dictionary<FuncItemType, FuncItem>();
            foreach (string entry in _table)
            {
                string[] parts = entry.Split(' ');
                FuncItemType index = (FuncItemType)short.Parse(parts[0]);
                string name = parts[1];
                bool fixedFunc = parts[2] == "F";
                int args = int.Parse(parts[3]);
                ParamClassType ret = ToClass(parts[4]);
                ParamClassType[] classes = null;
                int count = Math.Abs(args);
                if (count > 0)
                {
                    classes = new ParamClassType[count];
                    for (int i = 0; i < count; i++)
                    {
                        classes[i] = ToClass(parts[Math.Min(5 + i, parts.Length - 1)]);
                    }
                }
                _indexes[name] = index;
                _names[index] = name;
                _items[index] = new FuncItem(index, name, fixedFunc, ret, args, classes);
            }
            _indexes["SPECIAL"] = FuncItemType.SPECIAL;
            _names[FuncItemType.SPECIAL] = "SPECIAL";
        }

        static ParamClassType ToClass(string letter)
        {
            switch (letter)
            {
                case "R": return ParamClassType.Ref;
                case "A": return ParamClassType.Array;
                default: return ParamClassType.Value;
            }
        }

        /// <summary>Gets the number of a function by name, or UNKNOWN.</summary>
        internal static FuncItemType LookupIndex(string name)
        {
            FuncItemType index;
            if (name != null && _indexes.TryGetValue(name.Trim(), out index))
                return index;
            return FuncItemType.UNKNOWN;
        }

        /// <summary>Gets the table entry of a function, or an empty entry.</summary>
        internal static FuncItem GetItem(FuncItemType index)
        {
            FuncItem item;
            if (_items.TryGetValue(index, out item))
                return item;
            return FuncItem.Empty;
        }

        FuncItemType _index = FuncItemType.UNKNOWN;

        public FunctionToken(C1XLBook book)
            : base(book)
        {
        }

        internal FuncItemType Index
        {
            get { return _index; }
            set { _index = value; }
        }

        internal FuncItem Item
        {
            get { return GetItem(_index); }
        }

        /// <summary>Gets the name of the function.</summary>
        internal string Name
        {
            get
            {
                string name;
                return _names.TryGetValue(_index, out name) ? name : string.Empty;
            }
        }

        internal bool IsSpecial
        {
            get { return _index == FuncItemType.SPECIAL; }
        }

        internal bool IsExternal
        {
            get { return _index == FuncItemType.EXTERNAL; }
        }

        internal bool IsIndirect
        {
            get { return _index == FuncItemType.INDIRECT; }
        }

        internal bool IsOffset
        {
            get { return _index == FuncItemType.OFFSET; }
        }

        /// <summary>Gets the number of arguments a variable function is given.</summary>
        public virtual int NumArguments
        {
            get { return Math.Max(0, Item.ArgumentCount); }
        }

        public override int OperandCount
        {
            get { return NumArguments; }
        }

        public override int OperandSpace
        {
            get { return NumArguments; }
        }

        public override string ToString()
        {
            return Name;
        }

        // The call as text: the name and the arguments in parentheses; an external function takes
        // its name from its first operand.
        public override string ToFormula(string[] operands)
        {
            StringBuilder sb = new StringBuilder();
            int first = 0;
            if (IsExternal && operands.Length > 0)
            {
                sb.Append(operands[0]);
                first = 1;
            }
            else
            {
                sb.Append(Name);
            }
            sb.Append('(');
            for (int i = first; i < operands.Length; i++)
            {
                if (i > first) sb.Append(',');
                sb.Append(operands[i]);
            }
            sb.Append(')');
            return sb.ToString();
        }
    }
}
