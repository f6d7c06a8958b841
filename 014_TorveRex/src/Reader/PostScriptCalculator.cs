// Written for this build from its caller, PdfPostScriptFunction (_Functions_.cs: a type 4 function's program): the
// PostScript calculator of PDF functions (PDF 1.7, 7.10.5), which stood in no part. Its members keep the caller's names:
// the parser's program (bq_) and the executor's h, which runs the program once on the domain's lower bounds when the
// function is loaded, so that a program the calculator cannot run (an unknown operator, too few operands, a count of
// results other than the range's) is refused there. Also global::a.b, the table allocation of the sampled function.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

internal static class PostScriptCalculator
{
    /// <summary>
    /// The characters of a program.
    /// </summary>
    internal class CharacterSource
    {
        readonly char[] _chars;
        int _pos;

        public CharacterSource(char[] chars)
        {
            _chars = chars;
        }

        // the next token: '{', '}' or a run of other characters; null at the end
        internal string Next()
        {
            while (_pos < _chars.Length && (char.IsWhiteSpace(_chars[_pos]) || _chars[_pos] == '\0'))
                _pos++;
            if (_pos >= _chars.Length)
                return null;
            char c = _chars[_pos];
            if (c == '{' || c == '}')
            {
                _pos++;
                return c.ToString();
            }
            StringBuilder token = new StringBuilder();
            while (_pos < _chars.Length && !char.IsWhiteSpace(_chars[_pos]) && _chars[_pos] != '{' && _chars[_pos] != '}')
                token.Append(_chars[_pos++]);
            return token.ToString();
        }
    }

    /// <summary>
    /// Parses a program: a number becomes a double, an operator its name, a procedure { … } a nested list.
    /// </summary>
    internal class PostScriptParser
    {
        readonly List<object> _program;

        public PostScriptParser(CharacterSource source)
        {
            string token = source.Next();
            if (token != "{")
                throw new AppException("A PostScript function must start with '{'.");
            _program = ParseProcedure(source);
        }

        static List<object> ParseProcedure(CharacterSource source)
        {
            List<object> procedure = new List<object>();
            while (true)
            {
                string token = source.Next();
                if (token == null)
                    throw new AppException("A PostScript procedure is not closed.");
                if (token == "}")
                    return procedure;
                if (token == "{")
                {
                    procedure.Add(ParseProcedure(source));
                    continue;
                }
                double number;
                if (double.TryParse(token, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                    procedure.Add(number);
                else
                    procedure.Add(token);
            }
        }

        /// <summary>
        /// The program (the outer procedure's contents).
        /// </summary>
        public List<object> bq_
        {
            get { return _program; }
        }
    }

    /// <summary>
    /// Runs programs on a stack of numbers (booleans are 1 and 0).
    /// </summary>
    internal class PostScriptExecutor
    {
        /// <summary>
        /// Runs the program on the domain's lower bounds and checks that it leaves one value for each output range.
        /// </summary>
        public void h(List<object> program, float[] domain, float[] range)
        {
            Stack<double> stack = new Stack<double>();
            for (int i = 0; domain != null && i + 1 < domain.Length; i += 2)
                stack.Push(domain[i]);
            Execute(program, stack);
            if (range != null && stack.Count != range.Length / 2)
                throw new AppException("The PostScript function gives " + stack.Count + " values for " + range.Length / 2 + " outputs.");
        }

        /// <summary>
        /// Runs the program on the stack.
        /// </summary>
        public void Execute(List<object> program, Stack<double> stack)
        {
            for (int i = 0; i < program.Count; i++)
            {
                object item = program[i];
                if (item is double)
                {
                    stack.Push((double)item);
                    continue;
                }
                if (item is List<object>)
                {
                    // a procedure is the operand of the 'if' or 'ifelse' after it
                    List<object> first = (List<object>)item;
                    List<object> second = i + 1 < program.Count ? program[i + 1] as List<object> : null;
                    if (second != null && i + 2 < program.Count && (program[i + 2] as string) == "ifelse")
                    {
                        Execute(Pop(stack) != 0 ? first : second, stack);
                        i += 2;
                    }
                    else if (i + 1 < program.Count && (program[i + 1] as string) == "if")
                    {
                        if (Pop(stack) != 0)
                            Execute(first, stack);
                        i += 1;
                    }
                    else
                        throw new AppException("A PostScript procedure must be followed by 'if' or 'ifelse'.");
                    continue;
                }
                Operator((string)item, stack);
            }
        }

        static double Pop(Stack<double> stack)
        {
            if (stack.Count == 0)
                throw new AppException("The PostScript function's stack is empty.");
            return stack.Pop();
        }

        static double Bool(bool value)
        {
            return value ? 1 : 0;
        }

        static void Operator(string name, Stack<double> stack)
        {
            double a, b;
            switch (name)
            {
                case "abs": stack.Push(Math.Abs(Pop(stack))); break;
                case "add": b = Pop(stack); a = Pop(stack); stack.Push(a + b); break;
                case "sub": b = Pop(stack); a = Pop(stack); stack.Push(a - b); break;
                case "mul": b = Pop(stack); a = Pop(stack); stack.Push(a * b); break;
                case "div": b = Pop(stack); a = Pop(stack); stack.Push(a / b); break;
                case "idiv": b = Pop(stack); a = Pop(stack); stack.Push(Math.Truncate(a / b)); break;
                case "mod": b = Pop(stack); a = Pop(stack); stack.Push(a % b); break;
                case "neg": stack.Push(-Pop(stack)); break;
                case "ceiling": stack.Push(Math.Ceiling(Pop(stack))); break;
                case "floor": stack.Push(Math.Floor(Pop(stack))); break;
                case "round": stack.Push(Math.Floor(Pop(stack) + 0.5)); break;
                case "truncate": case "cvi": stack.Push(Math.Truncate(Pop(stack))); break;
                case "cvr": break;
                case "sqrt": stack.Push(Math.Sqrt(Pop(stack))); break;
                case "sin": stack.Push(Math.Sin(Pop(stack) * Math.PI / 180)); break;
                case "cos": stack.Push(Math.Cos(Pop(stack) * Math.PI / 180)); break;
                case "atan":
                    b = Pop(stack); a = Pop(stack);
                    double angle = Math.Atan2(a, b) * 180 / Math.PI;
                    stack.Push(angle < 0 ? angle + 360 : angle);
                    break;
                case "exp": b = Pop(stack); a = Pop(stack); stack.Push(Math.Pow(a, b)); break;
                case "ln": stack.Push(Math.Log(Pop(stack))); break;
                case "log": stack.Push(Math.Log10(Pop(stack))); break;
                case "eq": b = Pop(stack); a = Pop(stack); stack.Push(Bool(a == b)); break;
                case "ne": b = Pop(stack); a = Pop(stack); stack.Push(Bool(a != b)); break;
                case "gt": b = Pop(stack); a = Pop(stack); stack.Push(Bool(a > b)); break;
                case "ge": b = Pop(stack); a = Pop(stack); stack.Push(Bool(a >= b)); break;
                case "lt": b = Pop(stack); a = Pop(stack); stack.Push(Bool(a < b)); break;
                case "le": b = Pop(stack); a = Pop(stack); stack.Push(Bool(a <= b)); break;
                case "and": b = Pop(stack); a = Pop(stack); stack.Push((long)a & (long)b); break;
                case "or": b = Pop(stack); a = Pop(stack); stack.Push((long)a | (long)b); break;
                case "xor": b = Pop(stack); a = Pop(stack); stack.Push((long)a ^ (long)b); break;
                case "not": a = Pop(stack); stack.Push(a == 0 ? 1 : a == 1 ? 0 : ~(long)a); break;
                case "bitshift":
                    b = Pop(stack); a = Pop(stack);
                    stack.Push(b >= 0 ? (long)a << (int)b : (long)a >> (int)-b);
                    break;
                case "true": stack.Push(1); break;
                case "false": stack.Push(0); break;
                case "pop": Pop(stack); break;
                case "dup": a = Pop(stack); stack.Push(a); stack.Push(a); break;
                case "exch": b = Pop(stack); a = Pop(stack); stack.Push(b); stack.Push(a); break;
                case "copy":
                case "index":
                case "roll":
                    StackOperator(name, stack);
                    break;
                default:
                    throw new AppException("Unknown PostScript operator '" + name + "'.");
            }
        }

        // copy, index and roll work on the stack as a list (the top last)
        static void StackOperator(string name, Stack<double> stack)
        {
            int n = (int)Pop(stack);
            int shift = name == "roll" ? n : 0;
            if (name == "roll")
                n = (int)Pop(stack);
            List<double> items = new List<double>(stack);
            items.Reverse();
            if (n < 0 || n > items.Count || (name == "index" && n >= items.Count))
                throw new AppException("The PostScript function's stack is too short for '" + name + "'.");
            if (name == "copy")
                items.AddRange(items.GetRange(items.Count - n, n));
            else if (name == "index")
                items.Add(items[items.Count - 1 - n]);
            else if (n > 0)
            {
                List<double> top = items.GetRange(items.Count - n, n);
                items.RemoveRange(items.Count - n, n);
                int j = ((shift % n) + n) % n;
                for (int i = 0; i < n; i++)
                    items.Add(top[(i - j + n) % n]);
            }
            stack.Clear();
            foreach (double item in items)
                stack.Push(item);
        }
    }
}

/// <summary>
/// The sampled function's table: rows of the given length.
/// </summary>
internal static class a
{
    public static int[][] b(int rows, int columns)
    {
        int[][] table = new int[rows][];
        for (int i = 0; i < rows; i++)
            table[i] = new int[columns];
        return table;
    }
}
