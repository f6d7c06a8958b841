// The expression engine behind C1.ExpressionEditor.Model.ExpressionEditorModel: ScriptEngine (IEngine) parses
// an expression into a tree of Expression nodes and evaluates it over the item context or the data source,
// ScriptLexer (IExpressionLexer) lists the fields, operators, constants and functions an expression may use and
// holds the functions added by AddFunction. No part holds these classes; they are written from their callers
// (ExpressionEditorModel, EngineModel, the ErrorType and ItemType lists, ExpressionItem.ToExpressionString).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace C1.ExpressionEditor.Engine.Lexer
{
    /// <summary>A node of the parse tree.</summary>
    internal abstract class Expression
    {
        public abstract object Evaluate();
    }

    internal class ConstExpression : Expression
    {
        private readonly object _value;
        public ConstExpression(object value) { _value = value; }
        public override object Evaluate() { return _value; }
    }

    internal class FieldExpression : Expression, IValueObject
    {
        private readonly ScriptEngine _engine;
        private readonly string _name;
        public FieldExpression(ScriptEngine engine, string name) { _engine = engine; _name = name; }
        public object GetValue() { return _engine.GetFieldValue(_name); }
        public override object Evaluate() { return GetValue(); }
    }

    internal class UnaryExpression : Expression
    {
        private readonly TKID _op;
        private readonly Expression _operand;
        public UnaryExpression(TKID op, Expression operand) { _op = op; _operand = operand; }
        public override object Evaluate()
        {
            var v = _operand.Evaluate();
            if (_op == TKID.NOT) return !ScriptEngine.ToBool(v);
            return _op == TKID.SUB ? -ScriptEngine.ToDouble(v) : ScriptEngine.ToDouble(v);
        }
    }

    internal class BinaryExpression : Expression
    {
        private readonly TKID _op;
        private readonly Expression _left, _right;
        private readonly ScriptEngine _engine;
        public BinaryExpression(ScriptEngine engine, TKID op, Expression left, Expression right) { _engine = engine; _op = op; _left = left; _right = right; }
        public override object Evaluate()
        {
            if (_op == TKID.AND) return ScriptEngine.ToBool(_left.Evaluate()) && ScriptEngine.ToBool(_right.Evaluate());
            if (_op == TKID.OR) return ScriptEngine.ToBool(_left.Evaluate()) || ScriptEngine.ToBool(_right.Evaluate());
            object l = _left.Evaluate(), r = _right.Evaluate();
            switch (_op)
            {
                case TKID.CONCAT: return Convert.ToString(l, _engine.CultureInfo) + Convert.ToString(r, _engine.CultureInfo);
                case TKID.ADD:
                    if (l is string || r is string) return Convert.ToString(l, _engine.CultureInfo) + Convert.ToString(r, _engine.CultureInfo);
                    if (l is DateTime && !(r is DateTime)) return ((DateTime)l).AddDays(ScriptEngine.ToDouble(r));
                    return ScriptEngine.ToDouble(l) + ScriptEngine.ToDouble(r);
                case TKID.SUB:
                    if (l is DateTime && r is DateTime) return ((DateTime)l - (DateTime)r).TotalDays;
                    return ScriptEngine.ToDouble(l) - ScriptEngine.ToDouble(r);
                case TKID.MUL: return ScriptEngine.ToDouble(l) * ScriptEngine.ToDouble(r);
                case TKID.DIV: return ScriptEngine.ToDouble(l) / ScriptEngine.ToDouble(r);
                case TKID.DIVINT: return Math.Floor(ScriptEngine.ToDouble(l) / ScriptEngine.ToDouble(r));
                case TKID.MOD: return ScriptEngine.ToDouble(l) % ScriptEngine.ToDouble(r);
                case TKID.LIKE: return ScriptEngine.Like(Convert.ToString(l, _engine.CultureInfo), Convert.ToString(r, _engine.CultureInfo));
            }
            int c = _engine.Compare(l, r);
            switch (_op)
            {
                case TKID.GT: return c > 0;
                case TKID.LT: return c < 0;
                case TKID.GE: return c >= 0;
                case TKID.LE: return c <= 0;
                case TKID.EQ: return c == 0;
                default: return c != 0;
            }
        }
    }

    internal class InExpression : Expression
    {
        private readonly ScriptEngine _engine;
        private readonly Expression _value;
        private readonly List<Expression> _list;
        public InExpression(ScriptEngine engine, Expression value, List<Expression> list) { _engine = engine; _value = value; _list = list; }
        public override object Evaluate()
        {
            var v = _value.Evaluate();
            return _list.Any(e => _engine.Compare(v, e.Evaluate()) == 0);
        }
    }

    internal class FunctionExpression : Expression
    {
        private readonly ScriptEngineFunction _function;
        private readonly List<Expression> _parms;
        public FunctionExpression(ScriptEngineFunction function, List<Expression> parms) { _function = function; _parms = parms; }
        public override object Evaluate() { return _function(_parms); }
    }

    /// <summary>A function the engine knows: its callback and the number of arguments it takes.</summary>
    internal class FunctionDefinition
    {
        public ScriptEngineFunction Function;
        public int MinArgs, MaxArgs;
    }

    internal class ParseException : Exception
    {
        public readonly ScriptErrorInfo Error;
        public ParseException(int position, int length, ErrorType type) { Error = new ScriptErrorInfo(position, length, type); }
    }

    /// <summary>
    /// Parses an expression ([Field] names, "text", #date# and number literals, the operators of TKID, function calls)
    /// and evaluates it for the item context, or the current item of the data source when no context is set;
    /// aggregate functions run over every item of the data source.
    /// </summary>
    internal class ScriptEngine : IEngine
    {
        private string _expression;
        private Expression _root;
        private List<ErrorInfo> _errors = new List<ErrorInfo>();
        private object _dataSource, _itemContext, _current;
        private readonly Dictionary<string, string> _aliases = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        internal readonly Dictionary<string, FunctionDefinition> Functions = new Dictionary<string, FunctionDefinition>(StringComparer.OrdinalIgnoreCase);

        public ScriptEngine()
        {
            CultureInfo = CultureInfo.InvariantCulture;
        }

        public CultureInfo CultureInfo { get; set; }

        public object DataSource
        {
            get { return _dataSource; }
            set { _dataSource = value; Parse(); }
        }

        public object ItemContext
        {
            get { return _itemContext; }
            set { _itemContext = value; Parse(); }
        }

        public string Expression
        {
            get { return _expression; }
            set { _expression = value; Parse(); }
        }

        public bool IsValid => _errors.Count == 0;

        public List<ErrorInfo> GetErrors() { return new List<ErrorInfo>(_errors); }

        public void AddAlias(string field, string alias)
        {
            _aliases[alias] = field;
            Parse();
        }

        public object Evaluate()
        {
            if (!IsValid) throw new InvalidOperationException(_errors[0].FullMessage);
            return _root == null ? null : _root.Evaluate();
        }

        public bool TryEvaluate(out object result)
        {
            result = null;
            if (!IsValid || _root == null) return false;
            try
            {
                result = _root.Evaluate();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        #region data

        /// <summary>The items of the data source: a list, an enumerable, or the one object it is.</summary>
        internal IList GetItems()
        {
            var ds = _dataSource is IListSource ? ((IListSource)_dataSource).GetList() : _dataSource;
            if (ds is IList) return (IList)ds;
            if (ds is IEnumerable && !(ds is string)) return ((IEnumerable)ds).Cast<object>().ToList();
            return ds == null ? new List<object>() : new List<object> { ds };
        }

        /// <summary>The fields an expression may name: the properties of the data source's items, or of the item context.</summary>
        internal PropertyDescriptorCollection GetFieldProperties()
        {
            var ds = _dataSource is IListSource ? ((IListSource)_dataSource).GetList() : _dataSource;
            if (ds is ITypedList) return ((ITypedList)ds).GetItemProperties(null);
            if (ds != null)
            {
                var items = GetItems();
                if (items.Count > 0 && items[0] != null) return TypeDescriptor.GetProperties(items[0]);
                var itemType = ds.GetType().GetInterfaces().Where(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>))
                    .Select(i => i.GetGenericArguments()[0]).FirstOrDefault();
                if (itemType != null) return TypeDescriptor.GetProperties(itemType);
            }
            return _itemContext != null ? TypeDescriptor.GetProperties(_itemContext) : null;
        }

        internal object GetFieldValue(string name)
        {
            string field;
            if (_aliases.TryGetValue(name, out field)) name = field;
            var item = _current ?? _itemContext;
            if (item == null)
            {
                var items = GetItems();
                item = items.Count > 0 ? items[0] : null;
            }
            if (item == null) return null;
            var prop = TypeDescriptor.GetProperties(item).Find(name, true);
            if (prop == null) throw new ArgumentException(name);
            var value = prop.GetValue(item);
            return value == DBNull.Value ? null : value;
        }

        /// <summary>Evaluates an argument once for each item of the data source.</summary>
        internal IEnumerable<object> EvaluateOverItems(Expression e)
        {
            var saved = _current;
            try
            {
                foreach (var item in GetItems())
                {
                    _current = item;
                    yield return e.Evaluate();
                }
            }
            finally
            {
                _current = saved;
            }
        }

        #endregion

        #region conversions

        internal static double ToDouble(object v)
        {
            if (v == null) return 0;
            if (v is bool) return (bool)v ? 1 : 0;
            return Convert.ToDouble(v, CultureInfo.InvariantCulture);
        }

        internal static bool ToBool(object v)
        {
            if (v == null) return false;
            if (v is bool) return (bool)v;
            if (v is string) return bool.Parse((string)v);
            return ToDouble(v) != 0;
        }

        internal static bool IsNumber(object v)
        {
            return v is byte || v is sbyte || v is short || v is ushort || v is int || v is uint || v is long || v is ulong
                || v is float || v is double || v is decimal;
        }

        internal int Compare(object l, object r)
        {
            if (l == null || r == null) return l == null ? (r == null ? 0 : -1) : 1;
            if (IsNumber(l) && IsNumber(r)) return ToDouble(l).CompareTo(ToDouble(r));
            if (l is DateTime && r is DateTime) return ((DateTime)l).CompareTo((DateTime)r);
            if (l is bool && r is bool) return ((bool)l).CompareTo((bool)r);
            return string.Compare(Convert.ToString(l, CultureInfo), Convert.ToString(r, CultureInfo), false, CultureInfo);
        }

        /// <summary>Text against a pattern: * or % stand for any run of characters, ? or _ for one.</summary>
        internal static bool Like(string text, string pattern)
        {
            var rx = new StringBuilder("^");
            foreach (char ch in pattern ?? "")
            {
                if (ch == '*' || ch == '%') rx.Append(".*");
                else if (ch == '?' || ch == '_') rx.Append('.');
                else rx.Append(Regex.Escape(ch.ToString()));
            }
            return Regex.IsMatch(text ?? "", rx.Append('$').ToString(), RegexOptions.IgnoreCase | RegexOptions.Singleline);
        }

        #endregion

        #region parser

        private class Lexeme
        {
            public Token Token;
            public int Position, Length;
        }

        private List<Lexeme> _tokens;
        private int _index;

        private void Parse()
        {
            _errors = new List<ErrorInfo>();
            _root = null;
            if (string.IsNullOrWhiteSpace(_expression)) return;
            try
            {
                _tokens = Tokenize(_expression);
                _index = 0;
                _root = ParseOr();
                var t = Peek();
                if (t.Token.ID == TKID.CLOSE) throw new ParseException(t.Position, 1, ErrorType.UnbalancedParenthesis);
                if (t.Token.ID != TKID.END) throw new ParseException(t.Position, t.Length, ErrorType.SyntaxError);
            }
            catch (ParseException e)
            {
                _errors.Add(e.Error);
                _root = null;
            }
        }

        private static readonly Dictionary<string, TKID> _words = new Dictionary<string, TKID>(StringComparer.OrdinalIgnoreCase)
        {
            { "and", TKID.AND }, { "or", TKID.OR }, { "not", TKID.NOT }, { "like", TKID.LIKE }, { "in", TKID.IN }, { "mod", TKID.MOD },
        };

        private List<Lexeme> Tokenize(string s)
        {
            var list = new List<Lexeme>();
            int i = 0;
            while (true)
            {
                while (i < s.Length && char.IsWhiteSpace(s[i])) i++;
                int start = i;
                if (i >= s.Length)
                {
                    list.Add(new Lexeme { Token = new Token(null, TKID.END, TKTYPE.GROUP), Position = i });
                    return list;
                }
                char c = s[i];
                object value = null;
                TKID id = TKID.ATOM;
                TKTYPE type = TKTYPE.LITERAL;
                if (char.IsDigit(c) || (c == '.' && i + 1 < s.Length && char.IsDigit(s[i + 1])))
                {
                    while (i < s.Length && (char.IsDigit(s[i]) || s[i] == '.')) i++;
                    if (i < s.Length && (s[i] == 'e' || s[i] == 'E'))
                    {
                        i++;
                        if (i < s.Length && (s[i] == '+' || s[i] == '-')) i++;
                        while (i < s.Length && char.IsDigit(s[i])) i++;
                    }
                    double d;
                    if (!double.TryParse(s.Substring(start, i - start), NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                        throw new ParseException(start, i - start, ErrorType.SyntaxError);
                    value = d;
                }
                else if (c == '"' || c == '\'')
                {
                    var sb = new StringBuilder();
                    i++;
                    while (true)
                    {
                        if (i >= s.Length) throw new ParseException(start, i - start, ErrorType.CanNotFindFinalQuote);
                        if (s[i] == c)
                        {
                            if (i + 1 < s.Length && s[i + 1] == c) { sb.Append(c); i += 2; continue; }
                            i++;
                            break;
                        }
                        sb.Append(s[i++]);
                    }
                    value = sb.ToString();
                }
                else if (c == '#')
                {
                    int end = s.IndexOf('#', i + 1);
                    if (end < 0) throw new ParseException(start, s.Length - start, ErrorType.CanNotFindFinalDateDelimiter);
                    DateTime date;
                    if (!DateTime.TryParse(s.Substring(i + 1, end - i - 1), CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
                        throw new ParseException(start, end + 1 - start, ErrorType.IncorrectDateFormat);
                    value = date;
                    i = end + 1;
                }
                else if (c == '[')
                {
                    int end = s.IndexOf(']', i + 1);
                    if (end < 0) throw new ParseException(start, s.Length - start, ErrorType.CanNotFindFinalSquareBracket);
                    value = s.Substring(i + 1, end - i - 1);
                    type = TKTYPE.IDENTIFIER;
                    i = end + 1;
                }
                else if (char.IsLetter(c) || c == '_')
                {
                    while (i < s.Length && (char.IsLetterOrDigit(s[i]) || s[i] == '_')) i++;
                    string word = s.Substring(start, i - start);
                    if (_words.TryGetValue(word, out id))
                        type = id == TKID.MOD ? TKTYPE.MULDIV : TKTYPE.LOGIC;
                    else
                    {
                        id = TKID.ATOM;
                        // a bare word: a function name, a constant or a field
                        value = word;
                        type = TKTYPE.IDENTIFIER;
                        if (string.Equals(word, "true", StringComparison.OrdinalIgnoreCase)) { value = true; type = TKTYPE.LITERAL; }
                        else if (string.Equals(word, "false", StringComparison.OrdinalIgnoreCase)) { value = false; type = TKTYPE.LITERAL; }
                        else if (string.Equals(word, "null", StringComparison.OrdinalIgnoreCase)) { value = null; type = TKTYPE.LITERAL; }
                        else value = "\u0001" + word;
                    }
                }
                else
                {
                    string two = i + 1 < s.Length ? s.Substring(i, 2) : null;
                    i++;
                    switch (two)
                    {
                        case ">=": id = TKID.GE; type = TKTYPE.COMPARE; i++; break;
                        case "<=": id = TKID.LE; type = TKTYPE.COMPARE; i++; break;
                        case "<>": case "!=": id = TKID.NE; type = TKTYPE.COMPARE; i++; break;
                        case "==": id = TKID.EQ; type = TKTYPE.COMPARE; i++; break;
                        default:
                            switch (c)
                            {
                                case '>': id = TKID.GT; type = TKTYPE.COMPARE; break;
                                case '<': id = TKID.LT; type = TKTYPE.COMPARE; break;
                                case '=': id = TKID.EQ; type = TKTYPE.COMPARE; break;
                                case '+': id = TKID.ADD; type = TKTYPE.ADDSUB; break;
                                case '-': id = TKID.SUB; type = TKTYPE.ADDSUB; break;
                                case '&': id = TKID.CONCAT; type = TKTYPE.ADDSUB; break;
                                case '*': id = TKID.MUL; type = TKTYPE.MULDIV; break;
                                case '/': id = TKID.DIV; type = TKTYPE.MULDIV; break;
                                case '\\': id = TKID.DIVINT; type = TKTYPE.MULDIV; break;
                                case '%': id = TKID.MOD; type = TKTYPE.MULDIV; break;
                                case '(': id = TKID.OPEN; type = TKTYPE.GROUP; break;
                                case ')': id = TKID.CLOSE; type = TKTYPE.GROUP; break;
                                case ',': id = TKID.COMMA; type = TKTYPE.GROUP; break;
                                case '.': id = TKID.PERIOD; type = TKTYPE.GROUP; break;
                                default: throw new ParseException(start, 1, ErrorType.UnexpectedIdentifier);
                            }
                            break;
                    }
                }
                list.Add(new Lexeme { Token = new Token(value, id, type), Position = start, Length = i - start });
            }
        }

        private Lexeme Peek() { return _tokens[_index]; }
        private Lexeme Next() { return _tokens[_index++]; }

        private Expression ParseOr()
        {
            var e = ParseAnd();
            while (Peek().Token.ID == TKID.OR) { Next(); e = new BinaryExpression(this, TKID.OR, e, ParseAnd()); }
            return e;
        }

        private Expression ParseAnd()
        {
            var e = ParseNot();
            while (Peek().Token.ID == TKID.AND) { Next(); e = new BinaryExpression(this, TKID.AND, e, ParseNot()); }
            return e;
        }

        private Expression ParseNot()
        {
            if (Peek().Token.ID == TKID.NOT) { Next(); return new UnaryExpression(TKID.NOT, ParseNot()); }
            return ParseCompare();
        }

        private Expression ParseCompare()
        {
            var e = ParseAddSub();
            var t = Peek().Token;
            if (t.Type == TKTYPE.COMPARE || t.ID == TKID.LIKE)
            {
                Next();
                return new BinaryExpression(this, t.ID, e, ParseAddSub());
            }
            if (t.ID == TKID.IN)
            {
                Next();
                Expect(TKID.OPEN);
                return new InExpression(this, e, ParseArguments());
            }
            return e;
        }

        private Expression ParseAddSub()
        {
            var e = ParseMulDiv();
            while (Peek().Token.Type == TKTYPE.ADDSUB) { var op = Next().Token.ID; e = new BinaryExpression(this, op, e, ParseMulDiv()); }
            return e;
        }

        private Expression ParseMulDiv()
        {
            var e = ParseUnary();
            while (Peek().Token.Type == TKTYPE.MULDIV) { var op = Next().Token.ID; e = new BinaryExpression(this, op, e, ParseUnary()); }
            return e;
        }

        private Expression ParseUnary()
        {
            var id = Peek().Token.ID;
            if (id == TKID.SUB || id == TKID.ADD) { Next(); return new UnaryExpression(id, ParseUnary()); }
            return ParseAtom();
        }

        private void Expect(TKID id)
        {
            var t = Peek();
            if (t.Token.ID != id)
                throw new ParseException(t.Position, t.Length, id == TKID.CLOSE ? ErrorType.UnbalancedParenthesis : ErrorType.SyntaxError);
            Next();
        }

        /// <summary>The arguments after an opening parenthesis, up to and with the closing one.</summary>
        private List<Expression> ParseArguments()
        {
            var args = new List<Expression>();
            if (Peek().Token.ID == TKID.CLOSE) { Next(); return args; }
            while (true)
            {
                args.Add(ParseOr());
                if (Peek().Token.ID == TKID.COMMA) { Next(); continue; }
                if (Peek().Token.ID == TKID.END) throw new ParseException(Peek().Position, 0, ErrorType.CanNotFindFinalBracket);
                Expect(TKID.CLOSE);
                return args;
            }
        }

        private Expression ParseAtom()
        {
            var t = Next();
            switch (t.Token.ID)
            {
                case TKID.OPEN:
                    var e = ParseOr();
                    if (Peek().Token.ID == TKID.END) throw new ParseException(t.Position, 1, ErrorType.UnbalancedParenthesis);
                    Expect(TKID.CLOSE);
                    return e;
                case TKID.END:
                    throw new ParseException(t.Position, 0, ErrorType.ExpressionExpected);
                case TKID.ATOM:
                    break;
                default:
                    throw new ParseException(t.Position, t.Length, ErrorType.ExpressionExpected);
            }
            if (t.Token.Type == TKTYPE.LITERAL) return new ConstExpression(t.Token.Value);

            var name = (string)t.Token.Value;
            bool bare = name.Length > 0 && name[0] == '\u0001';
            if (bare) name = name.Substring(1);
            FunctionDefinition f;
            if (bare && Peek().Token.ID == TKID.OPEN)
            {
                if (!Functions.TryGetValue(name, out f)) throw new ParseException(t.Position, t.Length, ErrorType.UnexpectedIdentifier);
                Next();
                var args = ParseArguments();
                int length = _tokens[_index - 1].Position + 1 - t.Position;
                if (args.Count < f.MinArgs) throw new ParseException(t.Position, length, ErrorType.TooFewParameters);
                if (f.MaxArgs >= 0 && args.Count > f.MaxArgs) throw new ParseException(t.Position, length, ErrorType.TooManyParameters);
                return new FunctionExpression(f.Function, args);
            }
            // a field: it must be one of the data source's (or context's) fields or an alias, when there are fields to check
            var props = GetFieldProperties();
            if (props != null && !_aliases.ContainsKey(name) && props.Find(name, true) == null)
                throw new ParseException(t.Position, t.Length, ErrorType.FieldOrVariableDidNotFound);
            return new FieldExpression(this, name);
        }

        #endregion
    }

    /// <summary>
    /// Lists what an expression may use - the fields of the engine's data source, the operators, the constants and
    /// the functions - and registers the built-in and the added functions with the engine.
    /// </summary>
    internal class ScriptLexer : IExpressionLexer
    {
        private readonly ScriptEngine _engine;
        private readonly List<ExpressionItem> _functionItems = new List<ExpressionItem>();

        public ScriptLexer(ScriptEngine engine)
        {
            _engine = engine;
            var c = CultureInfo.InvariantCulture;
            Func<object, string> str = o => Convert.ToString(o, _engine.CultureInfo);
            // aggregates run over every item of the data source
            Add("Sum", ItemType.AggregateFuncs, 1, 1, p => _engine.EvaluateOverItems(p[0]).Sum(v => ScriptEngine.ToDouble(v)));
            Add("Avg", ItemType.AggregateFuncs, 1, 1, p => { var l = _engine.EvaluateOverItems(p[0]).ToList(); return l.Count == 0 ? (object)null : l.Average(v => ScriptEngine.ToDouble(v)); });
            Add("Count", ItemType.AggregateFuncs, 1, 1, p => (double)_engine.EvaluateOverItems(p[0]).Count(v => v != null));
            Add("Min", ItemType.AggregateFuncs, 1, 1, p => _engine.EvaluateOverItems(p[0]).Where(v => v != null).OrderBy(v => v, Comparer<object>.Create(_engine.Compare)).FirstOrDefault());
            Add("Max", ItemType.AggregateFuncs, 1, 1, p => _engine.EvaluateOverItems(p[0]).Where(v => v != null).OrderByDescending(v => v, Comparer<object>.Create(_engine.Compare)).FirstOrDefault());
            Add("Len", ItemType.TextFuncs, 1, 1, p => (double)(str(p[0].Evaluate()) ?? "").Length);
            Add("Upper", ItemType.TextFuncs, 1, 1, p => str(p[0].Evaluate()).ToUpper(_engine.CultureInfo));
            Add("Lower", ItemType.TextFuncs, 1, 1, p => str(p[0].Evaluate()).ToLower(_engine.CultureInfo));
            Add("Trim", ItemType.TextFuncs, 1, 1, p => str(p[0].Evaluate()).Trim());
            Add("Left", ItemType.TextFuncs, 2, 2, p => { var s = str(p[0].Evaluate()); return s.Substring(0, Math.Min(s.Length, (int)ScriptEngine.ToDouble(p[1].Evaluate()))); });
            Add("Right", ItemType.TextFuncs, 2, 2, p => { var s = str(p[0].Evaluate()); int n = Math.Min(s.Length, (int)ScriptEngine.ToDouble(p[1].Evaluate())); return s.Substring(s.Length - n); });
            Add("Year", ItemType.DateTimeFuncs, 1, 1, p => (double)Convert.ToDateTime(p[0].Evaluate(), c).Year);
            Add("Month", ItemType.DateTimeFuncs, 1, 1, p => (double)Convert.ToDateTime(p[0].Evaluate(), c).Month);
            Add("Day", ItemType.DateTimeFuncs, 1, 1, p => (double)Convert.ToDateTime(p[0].Evaluate(), c).Day);
            Add("Now", ItemType.DateTimeFuncs, 0, 0, p => DateTime.Now);
            Add("Iif", ItemType.LogicalFuncs, 3, 3, p => ScriptEngine.ToBool(p[0].Evaluate()) ? p[1].Evaluate() : p[2].Evaluate());
            Add("IsNull", ItemType.LogicalFuncs, 1, 1, p => p[0].Evaluate() == null);
            Add("Abs", ItemType.MathFuncs, 1, 1, p => Math.Abs(ScriptEngine.ToDouble(p[0].Evaluate())));
            Add("Round", ItemType.MathFuncs, 1, 2, p => Math.Round(ScriptEngine.ToDouble(p[0].Evaluate()), p.Count > 1 ? (int)ScriptEngine.ToDouble(p[1].Evaluate()) : 0, MidpointRounding.AwayFromZero));
            Add("Sqrt", ItemType.MathFuncs, 1, 1, p => Math.Sqrt(ScriptEngine.ToDouble(p[0].Evaluate())));
            Add("CStr", ItemType.ConvertFuncs, 1, 1, p => str(p[0].Evaluate()));
            Add("CDbl", ItemType.ConvertFuncs, 1, 1, p => ScriptEngine.ToDouble(p[0].Evaluate()));
            Add("CDate", ItemType.ConvertFuncs, 1, 1, p => Convert.ToDateTime(p[0].Evaluate(), _engine.CultureInfo));
        }

        private void Add(string name, ItemType type, int min, int max, ScriptEngineFunction function)
        {
            _engine.Functions[name] = new FunctionDefinition { Function = function, MinArgs = min, MaxArgs = max };
            var args = string.Join(", ", Enumerable.Range(1, Math.Max(min, max)).Select(i => "x" + i));
            var item = new ExpressionItem(name, name + "(" + args + ")", type);
            for (int i = 1; i <= Math.Max(min, max); i++) item.Arguments.Add(new Argument(name + ".x" + i, typeof(object)));
            _functionItems.Add(item);
        }

        private static readonly string[] _operators = { "+", "-", "*", "/", "\\", "Mod", "&", "=", "<>", "<", ">", "<=", ">=", "And", "Or", "Not", "Like", "In" };
        private static readonly string[] _constants = { "True", "False", "Null" };

        public List<ExpressionItem> GetExpressionItems()
        {
            var items = new List<ExpressionItem>();
            var props = _engine.GetFieldProperties();
            if (props != null)
                foreach (PropertyDescriptor p in props)
                    items.Add(new ExpressionItem(p.Name, p.Name, p.DisplayName, ItemType.Field));
            items.AddRange(_operators.Select(o => new ExpressionItem(o, o, ItemType.Operator)));
            items.AddRange(_constants.Select(o => new ExpressionItem(o, o, ItemType.Constant)));
            items.AddRange(_functionItems);
            return items;
        }

        /// <summary>Registers a function under each item's name; its callback gets the evaluated arguments.</summary>
        public void AddFunction(List<ExpressionItem> items, Func<List<object>, object> function, int minArgsCount, int maxArgsCount)
        {
            foreach (var item in items)
            {
                _engine.Functions[item.Name] = new FunctionDefinition
                {
                    Function = p => function(p.Select(e => e.Evaluate()).ToList()),
                    MinArgs = minArgsCount,
                    MaxArgs = maxArgsCount,
                };
                _functionItems.RemoveAll(i => string.Equals(i.Name, item.Name, StringComparison.OrdinalIgnoreCase));
                _functionItems.Add(item);
            }
        }
    }
}
