// Written for the build from its one caller, C1DataCollectionBindingList.FromFilterString (the
// IBindingListView.Filter setter), which walks the node tree this parser builds: the filter-string
// parser of the binding list. It reads the row-filter syntax of data views: column names (plain,
// [bracketed] or `quoted`), 'text', numbers, #dates#, TRUE, FALSE, NULL, parentheses, unary minus,
// NOT, AND, OR, the comparisons = == <> < > <= >=, LIKE, IN (list) and function calls such as
// Convert(value, 'System.Int32'). The token names are the ones the caller switches on: Like stands
// for <>, Like2 for LIKE, Eq2 for ==.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace C1.DataCollection.BindingList
{
    internal enum C1FilterExpressionTokens
    {
        Parens,
        Not,
        Minus,
        And,
        Or,
        Eq,
        Eq2,
        Like,
        Like2,
        Gt,
        Lt,
        Ge,
        Le,
        In,
        Null,
        True,
        False,
    }

    internal abstract class ExpressionNode
    {
    }

    internal class UnaryNode : ExpressionNode
    {
        public UnaryNode(C1FilterExpressionTokens op, ExpressionNode right)
        {
            Op = op;
            Right = right;
        }

        public C1FilterExpressionTokens Op { get; }

        public ExpressionNode Right { get; }
    }

    internal class BinaryNode : ExpressionNode
    {
        public BinaryNode(C1FilterExpressionTokens op, ExpressionNode left, ExpressionNode right)
        {
            Op = op;
            Left = left;
            Right = right;
        }

        public C1FilterExpressionTokens Op { get; }

        public ExpressionNode Left { get; }

        public ExpressionNode Right { get; }
    }

    internal class ZeroOpNode : ExpressionNode
    {
        public ZeroOpNode(C1FilterExpressionTokens op)
        {
            Op = op;
        }

        public C1FilterExpressionTokens Op { get; }
    }

    internal class NameNode : ExpressionNode
    {
        public NameNode(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    internal class ConstNode : ExpressionNode
    {
        public ConstNode(object val)
        {
            Val = val;
        }

        public object Val { get; }
    }

    /// <summary>
    /// A function call, or the value list of IN (with an empty name).
    /// </summary>
    internal class FunctionNode : ExpressionNode
    {
        public FunctionNode(string name, List<ExpressionNode> arguments)
        {
            Name = name;
            Arguments = arguments;
        }

        public string Name { get; }

        public List<ExpressionNode> Arguments { get; }
    }

    internal class ExpressionParser
    {
        private string _text = "";
        private int _pos;

        public void LoadExpression(string expression)
        {
            _text = expression ?? "";
            _pos = 0;
        }

        /// <summary>
        /// Parses the loaded text; an empty text gives null. Throws <see cref="FormatException"/> on a syntax error.
        /// </summary>
        public ExpressionNode Parse()
        {
            SkipSpaces();
            if (_pos >= _text.Length)
                return null;
            var node = ParseOr();
            SkipSpaces();
            if (_pos < _text.Length)
                throw Error();
            return node;
        }

        private ExpressionNode ParseOr()
        {
            var node = ParseAnd();
            while (TryKeyword("OR"))
                node = new BinaryNode(C1FilterExpressionTokens.Or, node, ParseAnd());
            return node;
        }

        private ExpressionNode ParseAnd()
        {
            var node = ParseNot();
            while (TryKeyword("AND"))
                node = new BinaryNode(C1FilterExpressionTokens.And, node, ParseNot());
            return node;
        }

        private ExpressionNode ParseNot()
        {
            if (TryKeyword("NOT"))
                return new UnaryNode(C1FilterExpressionTokens.Not, ParseNot());
            return ParseComparison();
        }

        private ExpressionNode ParseComparison()
        {
            var left = ParseUnary();
            SkipSpaces();
            C1FilterExpressionTokens op;
            if (TrySymbol("==")) op = C1FilterExpressionTokens.Eq2;
            else if (TrySymbol("<>") || TrySymbol("!=")) op = C1FilterExpressionTokens.Like;
            else if (TrySymbol("<=")) op = C1FilterExpressionTokens.Le;
            else if (TrySymbol(">=")) op = C1FilterExpressionTokens.Ge;
            else if (TrySymbol("=")) op = C1FilterExpressionTokens.Eq;
            else if (TrySymbol("<")) op = C1FilterExpressionTokens.Lt;
            else if (TrySymbol(">")) op = C1FilterExpressionTokens.Gt;
            else if (TryKeyword("LIKE")) op = C1FilterExpressionTokens.Like2;
            else if (TryKeyword("IN"))
            {
                SkipSpaces();
                if (!TrySymbol("("))
                    throw Error();
                return new BinaryNode(C1FilterExpressionTokens.In, left, new FunctionNode("", ParseArguments()));
            }
            else return left;
            return new BinaryNode(op, left, ParseUnary());
        }

        private ExpressionNode ParseUnary()
        {
            SkipSpaces();
            if (TrySymbol("-"))
                return new UnaryNode(C1FilterExpressionTokens.Minus, ParseUnary());
            return ParsePrimary();
        }

        private ExpressionNode ParsePrimary()
        {
            SkipSpaces();
            if (_pos >= _text.Length)
                throw Error();
            char c = _text[_pos];
            if (c == '(')
            {
                _pos++;
                var inner = ParseOr();
                SkipSpaces();
                if (!TrySymbol(")"))
                    throw Error();
                return new UnaryNode(C1FilterExpressionTokens.Parens, inner);
            }
            if (c == '\'')
                return new ConstNode(ReadQuoted('\''));
            if (c == '#')
                return new ConstNode(DateTime.Parse(ReadQuoted('#'), CultureInfo.InvariantCulture));
            if (c == '[')
                return new NameNode(ReadQuoted(']', '['));
            if (c == '`')
                return new NameNode(ReadQuoted('`'));
            if (char.IsDigit(c) || c == '.')
                return new ConstNode(ReadNumber());
            if (char.IsLetter(c) || c == '_')
            {
                var name = ReadName();
                switch (name.ToUpperInvariant())
                {
                    case "NULL": return new ZeroOpNode(C1FilterExpressionTokens.Null);
                    case "TRUE": return new ZeroOpNode(C1FilterExpressionTokens.True);
                    case "FALSE": return new ZeroOpNode(C1FilterExpressionTokens.False);
                }
                SkipSpaces();
                if (TrySymbol("("))
                    return new FunctionNode(name, ParseArguments());
                return new NameNode(name);
            }
            throw Error();
        }

        /// <summary>
        /// Reads comma-separated arguments up to the closing parenthesis (the opening one is read).
        /// </summary>
        private List<ExpressionNode> ParseArguments()
        {
            var arguments = new List<ExpressionNode>();
            SkipSpaces();
            if (TrySymbol(")"))
                return arguments;
            do
            {
                arguments.Add(ParseOr());
                SkipSpaces();
            }
            while (TrySymbol(","));
            if (!TrySymbol(")"))
                throw Error();
            return arguments;
        }

        private string ReadQuoted(char close, char open = '\0')
        {
            _pos++;
            var builder = new StringBuilder();
            while (_pos < _text.Length)
            {
                char c = _text[_pos++];
                if (c == close)
                {
                    // a doubled quote stands for the quote itself
                    if (close == '\'' && _pos < _text.Length && _text[_pos] == '\'')
                    {
                        builder.Append(c);
                        _pos++;
                        continue;
                    }
                    return builder.ToString();
                }
                if (c == '\\' && close != '\'' && _pos < _text.Length)
                    c = _text[_pos++];
                builder.Append(c);
            }
            throw Error();
        }

        private object ReadNumber()
        {
            int start = _pos;
            while (_pos < _text.Length && (char.IsDigit(_text[_pos]) || _text[_pos] == '.'))
                _pos++;
            if (_pos < _text.Length && (_text[_pos] == 'e' || _text[_pos] == 'E'))
            {
                _pos++;
                if (_pos < _text.Length && (_text[_pos] == '+' || _text[_pos] == '-'))
                    _pos++;
                while (_pos < _text.Length && char.IsDigit(_text[_pos]))
                    _pos++;
            }
            var text = _text.Substring(start, _pos - start);
            if (int.TryParse(text, NumberStyles.None, CultureInfo.InvariantCulture, out var i))
                return i;
            if (long.TryParse(text, NumberStyles.None, CultureInfo.InvariantCulture, out var l))
                return l;
            if (text.IndexOfAny(new[] { 'e', 'E' }) < 0 && decimal.TryParse(text, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out var m))
                return m;
            return double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        private string ReadName()
        {
            int start = _pos;
            while (_pos < _text.Length && (char.IsLetterOrDigit(_text[_pos]) || _text[_pos] == '_' || _text[_pos] == '.'))
                _pos++;
            return _text.Substring(start, _pos - start);
        }

        private bool TryKeyword(string keyword)
        {
            SkipSpaces();
            int end = _pos + keyword.Length;
            if (end <= _text.Length && string.Compare(_text, _pos, keyword, 0, keyword.Length, StringComparison.OrdinalIgnoreCase) == 0
                && (end == _text.Length || !(char.IsLetterOrDigit(_text[end]) || _text[end] == '_')))
            {
                _pos = end;
                return true;
            }
            return false;
        }

        private bool TrySymbol(string symbol)
        {
            if (string.CompareOrdinal(_text, _pos, symbol, 0, symbol.Length) == 0)
            {
                _pos += symbol.Length;
                return true;
            }
            return false;
        }

        private void SkipSpaces()
        {
            while (_pos < _text.Length && char.IsWhiteSpace(_text[_pos]))
                _pos++;
        }

        private FormatException Error()
        {
            return new FormatException($"Syntax error in the filter expression at position {_pos}: '{_text}'.");
        }
    }
}
