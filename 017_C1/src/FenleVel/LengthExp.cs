using System;
using System.Collections;
using System.Collections.Generic;

using Strings = C1.FenleVel.Localization.Strings;

namespace C1.FenleVel
{
    /// <summary>
    /// A length whose value is computed from an element list in postfix order. Operands (numbers,
    /// Ident, Unit or other LengthBase values) come before the Operation or OpFunction that
    /// consumes them. OpBracket entries only record parentheses for printing. The list is stored as
    /// given, so lists passed to the constructor and lists produced by Compiler.Compile must use
    /// the same format.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class LengthExp : LengthBase
    {
        /// <summary>
        /// A named function used in expressions as Name(arg, ...). The compiler finds it by a
        /// case-insensitive match of Ident against Functions. Execute calls Do with the evaluated
        /// arguments. If Do returns null, Execute fails with an ErrorInFunction message.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public abstract class FunctionAlg
        {
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public abstract string Ident { get; }

            /// <summary>
            /// args holds the evaluated arguments in source order. An omitted argument arrives as
            /// the EmptyArg marker, and numbers arrive as numbers rather than Coords.
            /// </summary>
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public abstract object Do(object[] args, IExecuteContext context, object callbackData);
        }

        /// <summary>
        /// Returns the largest argument. When every argument is a number, the result is a plain
        /// number. Otherwise all arguments are compared as Coord values, ordered first by page,
        /// then by column, then by Value.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public class MaxFunction : FunctionAlg
        {
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public override string Ident
            {
                get
                {
                    return "Max";
                }
            }

            /// <summary>
            /// Reports whether every argument is a number, and accumulates their maximum in v while
            /// scanning. It returns false at the first non-number, leaving v partly filled; Do then
            /// ignores v. An empty list passes the check and leaves v at double.MinValue.
            /// </summary>
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            private bool GetMaxNumber(object[] args, out double v)
            {
                v = double.MinValue;
                for (int i = 0; i < args.Length; i ++)
                    if (Utils.IsNumber(args[i]))
                        v = Math.Max(v, Utils.AsNumber(args[i]));
                    else
                        return false;
                return true;
            }

            /// <summary>
            /// Tries the all-numeric path first; for example, (3, 7.5, 2) returns 7.5. Otherwise
            /// the loop keeps the running maximum in maxCoord. On a tie the earlier argument is
            /// kept, because every comparison below is strict.
            /// </summary>
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public override object Do(object[] args, IExecuteContext context, object callbackData)
            {
                double d;
                if (GetMaxNumber(args, out d))
                    return d;

                Coord maxCoord = null;
                for (int i = 0; i < args.Length; i ++)
                {
                    Coord coord;
                    // Numbers are converted one argument at a time. So in a mix like (10, x), the
                    // Coord that context.NumberToCoord gives for 10 is compared against the Coord
                    // that x evaluated to.
                    if (Utils.IsNumber(args[i]))
                        coord = context.NumberToCoord(Utils.AsNumber(args[i]), callbackData);
                    else
                        coord = args[i] as Coord;

                    // Ordering rules: a Coord with a page area outranks one without. Between two
                    // with page areas, the higher page index wins. On the same page, two
                    // PageColumn areas are ranked by column index before Value, while other areas
                    // fall back to Value alone. A candidate without a page area never replaces a
                    // maximum that has one.
                    if (maxCoord == null)
                        maxCoord = coord;
                    else if (coord.PageArea != null && maxCoord.PageArea != null)
                    {
                        if (coord.PageArea.Page.Index > maxCoord.PageArea.Page.Index)
                            maxCoord = coord;
                        else if (coord.PageArea.Page.Index == maxCoord.PageArea.Page.Index)
                        {
                            // Example: on the same page, column 1 at Value 10 beats column 0 at
                            // Value 500, because column index is checked before Value.
                            PageColumn column1 = coord.PageArea as PageColumn;
                            PageColumn column2 = maxCoord.PageArea as PageColumn;
                            if (column1 != null && column2 != null)
                            {
                                if (column1.Index > column2.Index)
                                    maxCoord = coord;
                                else if (column1.Index == column2.Index && coord.Value > maxCoord.Value)
                                    maxCoord = coord;
                            }
                            else if (coord.Value > maxCoord.Value)
                                maxCoord = coord;
                        }
                    }
                    else if (coord.PageArea != null && maxCoord.PageArea == null)
                        maxCoord = coord;
                    else if (coord.PageArea == null && maxCoord.PageArea == null)
                    {
                        if (coord.Value > maxCoord.Value)
                            maxCoord = coord;
                    }
                }

                return maxCoord;
            }
        }

        /// <summary>
        /// Mirror of MaxFunction. It returns the smallest number when all arguments are numbers;
        /// otherwise it returns the earliest Coord by page, then column, then Value.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public class MinFunction : FunctionAlg
        {
            public override string Ident
            {
                get
                {
                    return "Min";
                }
            }

            /// <summary>
            /// Same scan as GetMaxNumber, but for the minimum. An empty list yields
            /// double.MaxValue.
            /// </summary>
            private bool GetMinNumber(object[] args, out double v)
            {
                v = double.MaxValue;
                for (int i = 0; i < args.Length; i ++)
                    if (Utils.IsNumber(args[i]))
                        v = Math.Min(v, Utils.AsNumber(args[i]));
                    else
                        return false;
                return true;
            }

            /// <summary>
            /// Example: (4, -1) returns -1. For mixed input the comparisons are reversed, but the
            /// page-area rule is not: a Coord with a page area still outranks one without. So a
            /// page-bound Coord on a late page replaces a page-less Coord of any Value.
            /// </summary>
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public override object Do(object[] args, IExecuteContext context, object callbackData)
            {
                double d;
                if (GetMinNumber(args, out d))
                    return d;

                Coord minCoord = null;
                for (int i = 0; i < args.Length; i ++)
                {
                    Coord coord;
                    if (Utils.IsNumber(args[i]))
                        coord = context.NumberToCoord(Utils.AsNumber(args[i]), callbackData);
                    else
                        coord = args[i] as Coord;

                    if (minCoord == null)
                        minCoord = coord;
                    else if (coord.PageArea != null && minCoord.PageArea != null)
                    {
                        if (coord.PageArea.Page.Index < minCoord.PageArea.Page.Index)
                            minCoord = coord;
                        else if (coord.PageArea.Page.Index == minCoord.PageArea.Page.Index)
                        {
                            PageColumn column1 = coord.PageArea as PageColumn;
                            PageColumn column2 = minCoord.PageArea as PageColumn;
                            if (column1 != null && column2 != null)
                            {
                                if (column1.Index < column2.Index)
                                    minCoord = coord;
                                else if (column1.Index == column2.Index && coord.Value < minCoord.Value)
                                    minCoord = coord;
                            }
                            else if (coord.Value < minCoord.Value)
                                minCoord = coord;
                        }
                    }
                    else if (coord.PageArea != null && minCoord.PageArea == null)
                        minCoord = coord;
                    else if (coord.PageArea == null && minCoord.PageArea == null)
                    {
                        if (coord.Value < minCoord.Value)
                            minCoord = coord;
                    }
                }

                return minCoord;
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public class Ident
        {
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public string Name;

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public override string ToString()
            {
                return Name;
            }

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public Ident(string name)
            {
                Name = name;
            }

        }

        /// <summary>
        /// Static helpers that convert between infix text and the postfix element list, and that
        /// evaluate the list. Compile keeps pending operators on an OperationStack and uses
        /// priorities to decide when each one moves to the output. The priorities are: unary 8, %
        /// 7, * and / 5, + and - 4, closing bracket 1, opening bracket 0, and functions
        /// int.MaxValue.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public class Compiler
        {
            /// <summary>
            /// Characters with a fixed meaning in the parser. Every character with a code at or
            /// below c_SpaceChar is treated as whitespace, so tabs and line breaks are skipped too.
            /// </summary>
            internal const char c_StartBracketChar = '(';
            internal const char c_EndBracketChar = ')';
            internal const char c_UnaryMinusChar = '-';
            internal const char c_UnaryPlusChar = '+';
            internal const char c_SpaceChar = ' ';
            internal const char c_FunctionParamsDelimChar = ',';

            static string s_OperatorChars = string.Empty;
            static string s_NumberChars;
            static string s_UnaryOperatorChars = string.Empty;

            /// <summary>
            /// Runs on first use of Compiler and reads the outer static tables. So adding an
            /// Operation to s_Operations is enough for Compile to recognize its characters.
            /// Characters shared by several operations, such as the '-' of OpSub and OpUnMinus, are
            /// added only once.
            /// </summary>
            static Compiler()
            {
                foreach (Operation op in s_Operations)
                {
                    string s = op.Ident;
                    for (int i = 0; i < s.Length; i ++)
                    {
                        char ch = s.Substring(i, 1).ToCharArray()[0];
                        if (s_OperatorChars.IndexOf(ch) == -1)
                            s_OperatorChars += ch;
                    }
                }

                foreach (Operation op in s_UnaryOperations)
                {
                    string s = op.Ident;
                    for (int i = 0; i < s.Length; i ++)
                    {
                        char ch = s.Substring(i, 1).ToCharArray()[0];
                        if (s_UnaryOperatorChars.IndexOf(ch) == -1)
                            s_UnaryOperatorChars += ch;
                    }
                }

                // Digits and the decimal point, exposed through NumberChars. Compile does not
                // consult this set; it leaves number parsing to Utils.
                s_NumberChars = "0123456789.";
            }

            /// <summary>
            /// Case-insensitive lookup that returns the first operation whose Ident equals the
            /// text. Array order matters: in Operations, OpSub precedes OpUnMinus and OpAdd
            /// precedes OpUnPlus. So a lone '-' or '+' looked up here resolves to the binary
            /// operator.
            /// </summary>
            private static IOperation GetOperation(Operation[] operations, string ident)
            {
                foreach (Operation op in operations)
                {
                    if (string.Compare(ident, op.Ident, true) == 0)
                        return op;
                }

                return null;
            }

            /// <summary>
            /// Matches only single-character idents against one character, case-sensitively.
            /// Compile uses it on UnaryOperations to pick the unary form of '-' or '+'.
            /// </summary>
            private static IOperation GetOperation(Operation[] operations, char ident)
            {
                foreach (Operation op in operations)
                {
                    if (op.Ident.Length == 1 && op.Ident[0] == ident)
                        return op;
                }

                return null;
            }

            /// <summary>
            /// Case-insensitive search of Functions, so max(...) and MAX(...) both find
            /// MaxFunction. Null means the name is unknown, and Compile then reports
            /// UnknownFunction.
            /// </summary>
            private static FunctionAlg GetFunctionAlg(string ident)
            {
                foreach (FunctionAlg func in Functions)
                {
                    if (string.Compare(ident, func.Ident, true) == 0)
                        return func;
                }

                return null;
            }

            /// <summary>
            /// Shunting-yard step for one operator. If op has a non-zero priority that is not above
            /// the stack top's, stacked operators of equal or higher priority move to the output,
            /// stopping at an opening bracket (priority 0). Equal priority also moves, so a - b - c
            /// becomes a b - c -, evaluated left to right.
            /// </summary>
            private static bool ProcessOperation(ArrayList expr, OperationStack stack, IOperation op, ref string errorMessage)
            {
                IOperation top = stack.Last;
                if (top != null && op.Priority != 0 && op.Priority <= top.Priority)
                    for (; top != null && top.Priority >= op.Priority; top = stack.Pop())
                        expr.Add(top);

                // A closing bracket is never pushed. After the loop above, top is the opening
                // bracket when the brackets balance; null means a ')' came without its '('.
                if (op != EndBracket.Instance)
                    stack.Push(op);
                else
                {
                    if (top == null)
                    {
                        errorMessage = Strings.LengthExpCompiler.Errors.InvalidBrackets;
                        return false;
                    }

                    top = stack.Pop();
                    if (top != null)
                    {
                        Function func = top as Function;
                        if (func == null)
                            expr.Add(Bracket);
                        else
                        {
                            // The Function stays on the stack with priority int.MaxValue, so the
                            // next operator, ',' or the end of input moves it to the output after
                            // its arguments. The last argument is counted here. Max(a,b) ends with
                            // 2. Max(a,) has no operand after the comma, so EmptyArg fills it and
                            // the count becomes 2. Max() adds nothing and stays at 0.
                            if (func.OperandExists)
                                func.OperandCount ++;
                            else if (func.OperandCount > 0)
                            {
                                expr.Add(EmptyArg);
                                func.OperandCount ++;
                            }
                        }
                    }
                    else
                        expr.Add(Bracket);
                }

                return true;
            }

            /// <summary>
            /// Simulates the depth of the evaluation stack, without values, to reject malformed
            /// lists. Each operand adds one. A unary operation needs one and leaves the depth
            /// unchanged. A binary one needs two and removes one. A function with n operands needs
            /// n and removes n-1. Bracket changes nothing. Example: a b + c * runs 1, 2, 1, 2, 1. A
            /// final depth other than one is left for Execute to reject.
            /// </summary>
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public static bool CheckCompiledExpression(object[] elements)
            {
                int operandCount = 0;
                foreach (object o in elements)
                {
                    Operation op = o as Operation;
                    if (op != null)
                    {
                        if (op.OperandCount == 1)
                        {
                            if (operandCount < 1)
                                return false;
                        }
                        else
                        {
                            if (operandCount < 2)
                                return false;
                            else
                                operandCount --;
                        }
                    }
                    else
                    {
                        OpFunction func = o as OpFunction;
                        if (func != null)
                        {
                            if (operandCount < func.OperandCount)
                                return false;
                            else
                                operandCount -= func.OperandCount - 1;
                        }
                        else if (!object.ReferenceEquals(o, Bracket))
                            operandCount ++;
                    }
                }

                return true;
            }

            /// <summary>
            /// Parses s left to right in a single pass with no separate tokenizer. Operands are
            /// appended to expr as they appear, and operators are routed through ProcessOperation.
            /// On success, elements holds the postfix list with every Function replaced by an
            /// OpFunction. On failure the method returns false, and errorMessage usually holds a
            /// localized message with the position. Example: (a + b) * c compiles to a, b, +,
            /// Bracket, c, *.
            /// </summary>
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public static bool Compile(string s, out object[] elements, out string errorMessage)
            {
                errorMessage = null;
                elements = null;

                OperationStack stack = new OperationStack();
                ArrayList expr = new ArrayList();

                IOperation op;
                for (int i = 0; i < s.Length; )
                {
                    // A comma ends one function argument. An empty argument, as in Max(,b),
                    // becomes EmptyArg. Then the argument's pending operators move to the output
                    // until the function's opening bracket is reached. That bracket stays on the
                    // stack for the next argument or the closing ')'.
                    if (s[i] == c_FunctionParamsDelimChar)
                    {
                        if (stack.LastFunction == null)
                        {
                            errorMessage = string.Format(Strings.LengthExpCompiler.Errors.ParameterWithoutFunction, i);
                            return false;
                        }

                        if (!stack.LastFunction.OperandExists)
                            expr.Add(EmptyArg);

                        op = stack.Last;
                        while (op != null && op != StartBracket.Instance)
                        {
                            expr.Add(op);
                            op = stack.Pop();
                        }

                        if (op == null)
                        {
                            errorMessage = string.Format(Strings.LengthExpCompiler.Errors.ParameterWithoutFunction, i);
                            return false;
                        }

                        // LastFunction is read again here because the pops above recompute it, and
                        // a nested function that closed inside this argument has just left the
                        // stack. The flag is reset for the next argument, and the finished
                        // argument is counted.
                        stack.LastFunction.OperandExists = false;
                        stack.LastFunction.OperandCount ++;
                        i ++;
                    }
                    else if (s[i] == c_StartBracketChar)
                    {
                        // An opening bracket is pushed without popping anything, whether it starts
                        // a plain group or a function's argument list.
                        if (!ProcessOperation(expr, stack, StartBracket.Instance, ref errorMessage))
                            return false;
                        i ++;
                    }
                    else if (s[i] == c_EndBracketChar)
                    {
                        if (!ProcessOperation(expr, stack, EndBracket.Instance, ref errorMessage))
                            return false;
                        i ++;
                    }
                    else if (s_OperatorChars.IndexOf(s[i]) != -1)
                    {
                        // A run of operator characters is read as a whole, for example '*-' in
                        // a*-b, and is split below into a binary and a unary operator.
                        IOperation op1;

                        int j = i;
                        while (j < s.Length && s_OperatorChars.IndexOf(s[j]) != -1)
                            j ++;

                        string s1 = s.Substring(i, j - i);

                        // A lone '+' or '-' is unary when, skipping whitespace backwards, it is at
                        // the start, after ',' or '(', or after another operator character. So -5,
                        // (-a) and Max(1,-2) use OpUnMinus, while (a)-b and a - b stay binary.
                        // Because '%' is an operator character, the minus in 50% - 10 is also read
                        // as unary.
                        if (s1.Length == 1 && s_UnaryOperatorChars.IndexOf(s1[0]) != -1)
                        {
                            // i moves back only for this look-behind. Both ways out of this block
                            // set it to j afterwards.
                            i --;
                            while (i >= 0 && s[i] <= c_SpaceChar)
                                i --;

                            if (i < 0 || s[i] == c_FunctionParamsDelimChar || s[i] == c_StartBracketChar ||
                                s_OperatorChars.IndexOf(s[i]) != -1)
                            {
                                op1 = GetOperation(UnaryOperations, s1[0]);
                                if (op1 == null)
                                {
                                    errorMessage = string.Format(Strings.LengthExpCompiler.Errors.UnknownUnaryOperation, s[i], i);
                                    return false;
                                }

                                if (!ProcessOperation(expr, stack, op1, ref errorMessage))
                                    return false;

                                i = j;
                                continue;
                            }
                        }
                    
                        // Lookup of the whole run. A single '-' or '+' that reaches this point
                        // resolves to the binary operator because of the array order used by
                        // GetOperation.
                        op1 = GetOperation(Operations, s1);
                        if (op1 != null)
                        {
                            // When '%' has nothing after it, or is followed by ')', the ident
                            // "parent" is emitted before the operator as its base. For example,
                            // "50%" compiles to 50, parent, %.
                            if (op1 is OpPercent)
                            {
                                // j is advanced only over whitespace here, so the later i = j
                                // skips nothing that still needs parsing.
                                while (j < s.Length && s[j] <= c_SpaceChar)
                                    j ++;

                                if (j >= s.Length || s[j] == c_EndBracketChar)
                                    expr.Add(new Ident("parent"));
                            }

                            if (!ProcessOperation(expr, stack, op1, ref errorMessage))
                                return false;
                        }
                        else
                        {
                            // A run that is not known as one operator is tried as a binary
                            // operator followed by a unary one. '*-' becomes OpMul then OpUnMinus,
                            // so a*-b compiles to a b - * with a unary minus. Runs of three or
                            // more characters are rejected as UnknownOperation, as are runs whose
                            // last character is not unary.
                            op1 = GetOperation(Operations, s1.Substring(0, s1.Length - 1));
                            IOperation op2 = GetOperation(UnaryOperations, s1[s1.Length - 1]);

                            if (op1 == null || op2 == null)
                            {
                                errorMessage = string.Format(Strings.LengthExpCompiler.Errors.UnknownOperation, s1, i);
                                return false;
                            }

                            if (!ProcessOperation(expr, stack, op1, ref errorMessage))
                                return false;

                            if (!ProcessOperation(expr, stack, op2, ref errorMessage))
                                return false;
                        }

                        i = j;
                    }
                    else if (s[i] <= c_SpaceChar)
                        i ++;
                    else
                    {
                        // Any other character starts an operand token. Marking the innermost open
                        // function as having an operand lets ',' and ')' tell a real argument from
                        // an empty one.
                        if (stack.LastFunction != null)
                            stack.LastFunction.OperandExists = true;
                        // The token ends at whitespace, ',', either bracket or an operator
                        // character. '.' does not end it, so 1.5 is read as one token.
                        int j = i;
                        while (j < s.Length &&
                            s[j] > c_SpaceChar &&
                            s[j] != c_FunctionParamsDelimChar &&
                            s[j] != c_StartBracketChar &&
                            s[j] != c_EndBracketChar &&
                            s_OperatorChars.IndexOf(s[j]) == -1)
                            j ++;

                        string s1 = s.Substring(i, j - i);

                        // Whitespace is skipped before deciding, so Max (a) is still a function
                        // call. The '(' itself is left for the main loop, which pushes it after
                        // the Function.
                        while (j < s.Length && s[j] <= c_SpaceChar)
                            j ++;

                        if (j < s.Length && s[j] == c_StartBracketChar)
                        {
                            FunctionAlg func = GetFunctionAlg(s1);
                            if (func == null)
                            {
                                errorMessage = string.Format(Strings.LengthExpCompiler.Errors.UnknownFunction, s1, i);
                                return false;
                            }

                            if (!ProcessOperation(expr, stack, new Function(func), ref errorMessage))
                                return false;
                        }
                        else
                        {
                            int l;
                            // A token is kept as an int when Utils.TryParseInt accepts it,
                            // otherwise as a double when Utils.TryParseDouble accepts it.
                            // Everything else becomes an Ident, resolved by TranslateIdent at run
                            // time.
                            if (Utils.TryParseInt(s1, out l))
                                expr.Add(l);
                            else
                            {
                                double d;
                                if (Utils.TryParseDouble(s1, out d))
                                    expr.Add(d);
                                else
                                    expr.Add(new Ident(s1));
                            }
                        }

                        i = j;
                    }
                }

                // Moves the remaining operators to the output. If an unmatched '(' is still on the
                // stack, Compile returns false and errorMessage stays null.
                op = stack.Last;
                while (op != null)
                {
                    if (op == StartBracket.Instance)
                        return false;

                    expr.Add(op);
                    op = stack.Pop();
                }

                elements = (object[])expr.ToArray();
                for (int i = 0; i < elements.Length; i ++)
                {
                    Function func = elements[i] as Function;
                    if (func != null)
                        elements[i] = new OpFunction(func.FunctionAlg, func.OperandCount);
                }

                if (!CheckCompiledExpression(elements))
                {
                    errorMessage = Strings.LengthExpCompiler.Errors.InvalidExpression;
                    return false;
                }

                return true;
            }

            /// <summary>
            /// Rebuilds infix text by running the postfix list on a stack of strings and raw
            /// operands. No priorities are consulted, so parentheses appear only where a Bracket
            /// element is present. Unary operators are printed without a space. Binary ones are
            /// printed as left, space, operator, space, right. Numbers are formatted through
            /// Utils.FloatFormatInfo. Example: a, b, +, Bracket, c, * gives (a + b) * c.
            /// </summary>
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public static string Decompile(object[] elements)
            {
                System.Collections.Stack stack = new System.Collections.Stack();
                foreach (object o in elements)
                {
                    Operation op = o as Operation;
                    if (op != null)
                    {
                        if (op.OperandCount == 1)
                            stack.Push(string.Format(Utils.FloatFormatInfo, "{0}{1}", op.Ident, stack.Pop()));
                        else
                        {
                            // The right operand is on top of the stack, so it is popped first.
                            object op2 = stack.Pop();
                            object op1 = stack.Pop();
                            
                            stack.Push(string.Format(
                                Utils.FloatFormatInfo, "{0} {1} {2}", 
                                op1, 
                                op.Ident, 
                                op2));
                        }
                    }
                    else
                    {
                        OpFunction func = o as OpFunction;
                        if (func != null)
                        {
                            // Arguments are popped last-first, and each is inserted at the front
                            // followed by ','. For a, b, Max/2 the builder holds b, then a,b, and
                            // the trailing comma is removed, giving Max(a,b). A call with no
                            // arguments prints Max().
                            System.Text.StringBuilder args = new System.Text.StringBuilder();
                            for (int i = 0; i < func.OperandCount; i ++)
                            {
                                args.Insert(0, c_FunctionParamsDelimChar);
                                args.Insert(0, string.Format(Utils.FloatFormatInfo, "{0}", stack.Pop()));
                            }
                            if (args.Length > 0)
                                args.Remove(args.Length - 1, 1);

                            stack.Push(
                                func.FunctionAlg.Ident + 
                                c_StartBracketChar + 
                                args.ToString() +
                                c_EndBracketChar);
                        }
                        else if (object.ReferenceEquals(o, Bracket))
                            stack.Push(
                                c_StartBracketChar +
                                string.Format(Utils.FloatFormatInfo, "{0}", stack.Pop()) +
                                c_EndBracketChar);
                        else
                            stack.Push(o);
                    }
                }

                // For a list that passed CheckCompiledExpression with one value left, the single
                // remaining entry is the whole text.
                return string.Format(Utils.FloatFormatInfo, "{0}", stack.Pop());
            }

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public static string UnaryOperatorChars
            {
                get
                {
                    return s_UnaryOperatorChars;
                }
            }

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public static string OperatorChars
            {
                get
                {
                    return s_OperatorChars;
                }
            }

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public static string NumberChars
			{
                get
                {
                    return s_NumberChars;
                }
			}

            /// <summary>
            /// Evaluates a postfix list on an object stack. Numbers are pushed as they are;
            /// identifiers and lengths are pushed as whatever the context returns for them.
            /// Operations and functions pop their inputs and push their result. Any null result
            /// stops evaluation with a localized errorMessage. Success requires exactly one value
            /// left, which must be a Coord or a number. A number is first turned into a Coord
            /// through context.NumberToCoord, and the Coord's page area and value are returned.
            /// </summary>
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public static bool Execute(
                IExecuteContext context,
                object[] elements,
                object callbackData,
                out PageAreaBase pageArea,
                out double value,
                out string errorMessage)
            {
                errorMessage = null;
                pageArea = null;
                value = 0;

                Stack stack = new Stack();
                foreach (object o in elements)
                {
                    // Bracket entries only affect printing and are ignored during evaluation.
                    if (o is OpBracket)
                        continue;

                    Operation op = o as Operation;
                    if (op != null)
                    {
                        // Stops before popping more values than the stack holds. Lists passed
                        // straight to the constructor have not been through
                        // CheckCompiledExpression.
                        if (op.OperandCount > stack.Count)
                        {
                            errorMessage = string.Format(Strings.LengthExpCompiler.Errors.InvalidNumberOfOperationOperands, op, stack.Count, op.OperandCount);
                            return false;
                        }

                        object res;
                        if (op.OperandCount == 1)
                        {
                            object arg = stack.Pop();
                            res = op.Do(arg);

                            if (res == null)
                            {
                                errorMessage = string.Format(Strings.LengthExpCompiler.Errors.InvalidUnaryOperationOperandType, op, arg.ToString(), arg.GetType().ToString());
                                return false;
                            }
                        }
                        else
                        {
                            // arg1 is the right operand because it was pushed last, and Do
                            // receives the operands in source order, left then right. For 10 4 -
                            // this computes 10 - 4 = 6.
                            object arg1 = stack.Pop();
                            object arg2 = stack.Pop();
                            res = op.Do(arg2, arg1, context, callbackData);

                            if (res == null)
                            {
                                errorMessage = string.Format(
                                    Strings.LengthExpCompiler.Errors.InvalidOperationOperandType,
                                    op,
                                    arg2.ToString(),
                                    arg2.GetType().ToString(),
                                    arg1.ToString(),
                                    arg1.GetType().ToString());
                                return false;
                            }
                        }

                        stack.Push(res);
                    }
                    else
                    {
                        OpFunction func = o as OpFunction;
                        if (func != null)
                        {
                            // Arguments are filled from the end so that args keeps source order.
                            // For a b Max/2, b is popped into args[1] and a into args[0].
                            object[] args = new object[func.OperandCount];
                            for (int i = args.Length - 1; i >= 0; i --)
                                args[i] = stack.Pop();

                            object obj = func.FunctionAlg.Do(args, context, callbackData);
                            if (obj == null)
                            {
                                errorMessage = string.Format(Strings.LengthExpCompiler.Errors.ErrorInFunction, func.FunctionAlg.Ident, func.OperandCount);
                                return false;
                            }

                            stack.Push(obj);
                        }
                        else
                        {
                            Ident ident = o as Ident;
                            if (ident != null)
                            {
                                // Without a context no identifier can be resolved, so the
                                // identifier is reported as InvalidIdent.
                                object obj = context == null ? null : context.TranslateIdent(ident.Name, callbackData);
                                if (obj == null)
                                {
                                    errorMessage = string.Format(Strings.LengthExpCompiler.Errors.InvalidIdent, ident.Name);
                                    return false;
                                }
                                stack.Push(obj);
                            }
                            else if (Utils.IsNumber(o))
                                stack.Push(o);
                            else if (o is OpEmptyArg)
                                stack.Push(o);
                            else
                            {
                                // A Unit is evaluated through its AsUnit length. Any LengthBase,
                                // including a nested LengthExp, is left to
                                // context.TranslateLength.
                                LengthBase length;
                                if (o is Unit)
                                    length = ((Unit)o).AsUnit;
                                else
                                    length = o as LengthBase;

                                if (length != null)
                                {
                                    object obj = context.TranslateLength(length, callbackData);
                                    if (obj == null)
                                    {
                                        errorMessage = string.Format(Strings.LengthExpCompiler.Errors.InvalidLength, length.ToString());
                                        return false;
                                    }

                                    stack.Push(obj);
                                }
                                else
                                {
                                    errorMessage = string.Format(Strings.LengthExpCompiler.Errors.UnknownObjectInExpression, o.GetType().Name);
                                    return false;
                                }
                            }
                        }
                    }
                }

                // Leftover values, as in the list 1 2 with no operator, fail here as
                // InvalidExpression. So does a final result that is neither a Coord nor a number.
                if (stack.Count == 1)
                {
                    object obj = stack.Pop();

                    Coord coord = obj as Coord;
                    if (coord != null)
                    {
                        pageArea = coord.PageArea;
                        value = coord.Value;
                        return true;
                    }
                    else if (Utils.IsNumber(obj))
                    {
                        coord = context.NumberToCoord(Utils.AsNumber(obj), callbackData);
                        pageArea = coord.PageArea;
                        value = coord.Value;
                        return true;
                    }
                }

                errorMessage = Strings.LengthExpCompiler.Errors.InvalidExpression;
                return false;
            }

            /// <summary>
            /// Singleton marker for '(' on the operator stack. Its priority of 0 means it never
            /// pops anything and it stops every pop loop, which keeps operators inside their
            /// brackets.
            /// </summary>
            internal class StartBracket : IOperation
            {
                private static StartBracket s_Instance = new StartBracket();

                private StartBracket() { }

                public int Priority
                {
                    get
                    {
                        return 0;
                    }
                }

                public static StartBracket Instance
                {
                    get
                    {
                        return s_Instance;
                    }
                }
            }

            /// <summary>
            /// Singleton for ')'. It is passed to ProcessOperation but never pushed. Its priority
            /// of 1 makes it move every stacked operator to the output down to the nearest '('.
            /// </summary>
            internal class EndBracket : IOperation
            {
                private static EndBracket s_Instance = new EndBracket();

                private EndBracket() { }

                public int Priority
                {
                    get
                    {
                        return 1;
                    }
                }

                public static EndBracket Instance
                {
                    get
                    {
                        return s_Instance;
                    }
                }
            }

            /// <summary>
            /// Compile-time record of a function call while its arguments are parsed. OperandCount
            /// counts finished arguments. OperandExists tells whether an operand token has been
            /// seen since the last '(' or ','. Priority int.MaxValue makes any later operator move
            /// the function to the output first.
            /// </summary>
            internal class Function : IOperation
            {
                public FunctionAlg FunctionAlg;
                public int OperandCount;
                public bool OperandExists;

                public Function(FunctionAlg functionAlg)
                {
                    FunctionAlg = functionAlg;
                }

                public int Priority
                {
                    get
                    {
                        return int.MaxValue;
                    }
                }
            }

            /// <summary>
            /// Operator stack that also tracks the innermost Function it contains. Compile uses
            /// that Function to handle commas and count arguments.
            /// </summary>
            internal class OperationStack : CollectionBase
            {
                /// <summary>
                /// Innermost Function on the stack, or null. Push and Pop keep it up to date.
                /// </summary>
                Function _lastFunction;

                public void Push(IOperation item)
                {
                    InnerList.Add(item);

                    if (item is Function)
                        _lastFunction = (Function)item;
                }

                /// <summary>
                /// Removes the top item and returns the item below it, which is the new top, or
                /// null when the stack is now empty. Callers rely on this to step down the stack
                /// one item at a time. The nearest Function is then found again by scanning down,
                /// because the removed item may have been it. Popping an empty stack returns null
                /// and changes nothing.
                /// </summary>
                public IOperation Pop()
                {
                    if (Count == 0)
                        return null;

                    RemoveAt(Count - 1);
                    IOperation res = Last;

                    int i = Count - 1;
                    for (; i >= 0 && !(this[i] is Function); i --);

                    if (i < 0)
                        _lastFunction = null;
                    else
                        _lastFunction = (Function)this[i];

                    return res;
                }

                public IOperation this[int index]
                {
                    get 
                    {
                        return (IOperation)InnerList[index];
                    }
                }

                public Function LastFunction
                {
                    get
                    {
                        return _lastFunction;
                    }
                }

                public IOperation Last
                {
                    get
                    {
                        if (Count > 0)
                            return (IOperation)InnerList[Count - 1];

                        return null;
                    }
                }
            }

            /// <summary>
            /// Common type for everything on the operator stack: Operation subclasses, Function and
            /// the two bracket markers. They are ordered by Priority alone.
            /// </summary>
            internal interface IOperation
            {
                int Priority
                {
                    get;
                }
            }
        }

        /// <summary>
        /// Base of the arithmetic operators. They are used both as stack entries during Compile and
        /// as elements of compiled lists. OperandCount is 2 unless a subclass overrides it. Unary
        /// subclasses override it together with the one-argument Do; binary ones override the
        /// four-argument Do. The Do that is not overridden throws NotImplementedException.
        /// Returning null from Do signals an operand type the operator does not accept.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public abstract class Operation : Compiler.IOperation
        {
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public abstract string Ident { get; }

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public abstract int Priority { get; }

            /// <summary>
            /// Returning the Ident means error messages that format the operation show its symbol.
            /// </summary>
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public override string ToString()
            {
                return Ident;
            }

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public virtual int OperandCount
            {
                get
                {
                    return 2;
                }
            }

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public virtual object Do(object op1)
            {
                throw new NotImplementedException();
            }

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public virtual object Do(object op1, object op2, IExecuteContext context, object callbackData)
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Binary '+', priority 4. Two numbers give a number. Otherwise numbers are converted with
        /// context.NumberToCoord, and two Coords give a Coord with the left page area, or the right
        /// one when the left has none. Example: for Coord(area, 10) + 5, if the context maps 5 to a
        /// Coord without a page area, the result is Coord(area, 15).
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public class OpAdd : Operation
        {
            internal OpAdd() { }

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public override string Ident
            {
                get
                {
                    return "+";
                }
            }

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public override int Priority
            {
                get
                {
                    return 4;
                }
            }

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public override object Do(object op1, object op2, IExecuteContext context, object callbackData)
            {
                if (Utils.IsNumber(op1) && Utils.IsNumber(op2))
                    return (Utils.AsNumber(op1) + Utils.AsNumber(op2));
                if (Utils.IsNumber(op1))
                    op1 = context.NumberToCoord(Utils.AsNumber(op1), callbackData);
                if (Utils.IsNumber(op2))
                    op2 = context.NumberToCoord(Utils.AsNumber(op2), callbackData);

                Coord c1 = op1 as Coord;
                Coord c2 = op2 as Coord;
                if (c1 != null && c2 != null)
                    return new Coord(c1.PageArea == null ? c2.PageArea : c1.PageArea, c1.Value + c2.Value);

                return null;
            }
        }

        /// <summary>
        /// Binary '-', priority 4. It uses the same conversions and page-area rule as OpAdd, and
        /// subtracts right from left.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public class OpSub : Operation
        {
            internal OpSub() { }

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public override string Ident
            {
                get
                {
                    return "-";
                }
            }

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public override int Priority
            {
                get
                {
                    return 4;
                }
            }

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public override object Do(object op1, object op2, IExecuteContext context, object callbackData)
            {
                if (Utils.IsNumber(op1) && Utils.IsNumber(op2))
                    return (Utils.AsNumber(op1) - Utils.AsNumber(op2));
                if (Utils.IsNumber(op1))
                    op1 = context.NumberToCoord(Utils.AsNumber(op1), callbackData);
                if (Utils.IsNumber(op2))
                    op2 = context.NumberToCoord(Utils.AsNumber(op2), callbackData);

                Coord c1 = op1 as Coord;
                Coord c2 = op2 as Coord;
                if (c1 != null && c2 != null)
                    return new Coord(c1.PageArea == null ? c2.PageArea : c1.PageArea, c1.Value - c2.Value);

                return null;
            }
        }

        /// <summary>
        /// Binary '*', priority 5. When a Coord is involved, only the left operand may be a Coord
        /// (a number on the left is converted to one), and the right operand must be a number. So x
        /// * 2 scales a Coord, while 2 * x and Coord * Coord return null, and Execute reports an
        /// operand type error.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public class OpMul : Operation
        {
            internal OpMul() { }

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public override string Ident
            {
                get
                {
                    return "*";
                }
            }

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public override int Priority
            {
                get
                {
                    return 5;
                }
            }

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public override object Do(object op1, object op2, IExecuteContext context, object callbackData)
            {
                if (Utils.IsNumber(op1) && Utils.IsNumber(op2))
                    return (Utils.AsNumber(op1) * Utils.AsNumber(op2));
                if (Utils.IsNumber(op1))
                    op1 = context.NumberToCoord(Utils.AsNumber(op1), callbackData);

                Coord c1 = op1 as Coord;
                if (c1 != null && Utils.IsNumber(op2))
                    return new Coord(c1.PageArea, c1.Value * Utils.AsNumber(op2));

                return null;
            }
        }

        /// <summary>
        /// Binary '/', priority 5, with the same operand rule as OpMul. A Coord may only be divided
        /// by a number and keeps its page area; for example, Coord(area, 30) / 2 gives Coord(area,
        /// 15).
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public class OpDiv : Operation
        {
            internal OpDiv() { }

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public override string Ident
            {
                get
                {
                    return "/";
                }
            }

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public override int Priority
            {
                get
                {
                    return 5;
                }
            }

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public override object Do(object op1, object op2, IExecuteContext context, object callbackData)
            {
                if (Utils.IsNumber(op1) && Utils.IsNumber(op2))
                    return (Utils.AsNumber(op1) / Utils.AsNumber(op2));
                if (Utils.IsNumber(op1))
                    op1 = context.NumberToCoord(Utils.AsNumber(op1), callbackData);

                Coord c1 = op1 as Coord;
                if (c1 != null && Utils.IsNumber(op2))
                    return new Coord(c1.PageArea, c1.Value / Utils.AsNumber(op2));

                return null;
            }
        }

        /// <summary>
        /// Binary '%', priority 7. The left operand is the percentage and the right one is the
        /// base. With 50 and a base Coord of Value 200, the result is a Coord with the same area
        /// and Value 100. With two numbers, 50 and 8, the result is 4. An EmptyArg base is replaced
        /// by context.GetDefaultPercentCoord, and a percentage that is not a number returns null.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public class OpPercent : Operation
        {
            internal OpPercent() { }

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public override string Ident
            {
                get
                {
                    return "%";
                }
            }

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public override int Priority
            {
                get
                {
                    return 7;
                }
            }

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public override object Do(object op1, object op2, IExecuteContext context, object callbackData)
            {
                if (!Utils.IsNumber(op1))
                    return null;

                if (Utils.IsNumber(op2))
                    return Utils.AsNumber(op2) * Utils.AsNumber(op1) / 100;
                if (op2 is OpEmptyArg)
                    op2 = context.GetDefaultPercentCoord(callbackData);

                Coord c2 = op2 as Coord;
                if (c2 != null)
                    return new Coord(c2.PageArea, c2.Value * Utils.AsNumber(op1) / 100);

                return null;
            }
        }

        /// <summary>
        /// Unary '-', priority 8, so it binds tighter than every binary operator: -a*b is evaluated
        /// as (-a)*b. It negates a number, or negates a Coord's value while keeping its page area.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public class OpUnMinus : Operation
        {
            internal OpUnMinus() { }

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public override int OperandCount
            {
                get
                {
                    return 1;
                }
            }

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public override string Ident
            {
                get
                {
                    return "-";
                }
            }

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public override int Priority
            {
                get
                {
                    return 8;
                }
            }

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public override object Do(object op1)
            {
                Coord coord = op1 as Coord;
                if (coord != null)
                    return new Coord(coord.PageArea, -coord.Value);
                else if (Utils.IsNumber(op1))
                    return -Utils.AsNumber(op1);

                return null;
            }
        }

        /// <summary>
        /// Unary '+', priority 8. It returns a number or Coord unchanged and null for anything
        /// else, so it still checks its operand type.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public class OpUnPlus : Operation
        {
            internal OpUnPlus() { }

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public override int OperandCount
            {
                get
                {
                    return 1;
                }
            }

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public override string Ident
            {
                get
                {
                    return "+";
                }
            }

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public override int Priority
            {
                get
                {
                    return 8;
                }
            }

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public override object Do(object op1)
            {
                if (op1 is Coord || Utils.IsNumber(op1))
                    return op1;

                return null;
            }
        }

        /// <summary>
        /// A compiled function call in a postfix list: the function plus the fixed number of stack
        /// values it consumes. The count comes from the Function counters at the end of Compile.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public class OpFunction
        {
            private FunctionAlg _functionAlg;
            private int _operandCount;

            internal OpFunction(FunctionAlg functionAlg, int operandCount)
            {
                _functionAlg = functionAlg;
                _operandCount = operandCount;
            }

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public FunctionAlg FunctionAlg
            {
                get
                {
                    return _functionAlg;
                }
            }

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public int OperandCount
            {
                get
                {
                    return _operandCount;
                }
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public class OpBracket
        {
        }

        /// <summary>
        /// Marker for a missing function argument, as in Max(,b). CheckCompiledExpression counts it
        /// as an operand. Execute pushes it as a value and leaves its meaning to the consumer;
        /// OpPercent, for example, replaces it with a default base.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public class OpEmptyArg
        {
        }

        /// <summary>
        /// The postfix list as passed to the constructor. Elements returns this same array.
        /// </summary>
        private object[] _elements;

        /// <summary>
        /// Shared operator instances that every compiled list refers to. The operator classes shown
        /// do not override Equals, so element-wise Equals on two lists matches operators by
        /// identity.
        /// </summary>
        static OpAdd s_Add = new OpAdd();
        static OpSub s_Sub = new OpSub();
        static OpMul s_Mul = new OpMul();
        static OpDiv s_Div = new OpDiv();
        static OpPercent s_Percent = new OpPercent();
        static OpUnMinus s_UnMinus = new OpUnMinus();
        static OpUnPlus s_UnPlus = new OpUnPlus();

        /// <summary>
        /// Order matters for the string lookup in GetOperation: binary + and - come before their
        /// unary forms, so a textual lookup finds the binary ones first. The unary entries are
        /// listed here as well so that their characters enter s_OperatorChars.
        /// </summary>
        private static Operation[] s_Operations =
            new Operation[] { s_Add, s_Sub, s_Mul, s_Div, s_Percent, s_UnMinus, s_UnPlus };

        private static Operation[] s_UnaryOperations =
            new Operation[] { s_UnMinus, s_UnPlus };

        /// <summary>
        /// Functions that can be called by name. GetFunctionAlg searches s_Functions in this order.
        /// </summary>
        static MinFunction s_MinFunction = new MinFunction();
        static MaxFunction s_MaxFunction = new MaxFunction();
        private static FunctionAlg[] s_Functions =
            new FunctionAlg[] { s_MinFunction, s_MaxFunction };

        /// <summary>
        /// Singleton markers. Compile emits these exact instances, and the Compiler compares
        /// against Bracket with ReferenceEquals.
        /// </summary>
        static OpBracket s_Bracket = new OpBracket();
        static OpEmptyArg s_EmptyArg = new OpEmptyArg();

        /// <summary>
        /// Takes an element list that is already in postfix order; for example, new LengthExp(a, b,
        /// Sub) means a - b. Nothing is checked until evaluation.
        /// </summary>
        public LengthExp(params object[] elements)
        {
            this._elements = elements;
        }

        /// <summary>
        /// Compares elements position by position using each element's Equals. Lists of different
        /// lengths are never equal.
        /// </summary>
        public bool Equals(object[] elements)
        {
            if (_elements.Length != elements.Length)
                return false;

            for (int i = 0; i < _elements.Length; i ++)
                if (!_elements[i].Equals(elements[i]))
                    return false;

            return true;
        }

        /// <summary>
        /// True when any element may resolve to an automatic size: an Ident named auto in any
        /// letter case, a LengthBase whose IsAuto is set, or a Unit whose IsAuto is set. An Ident
        /// with another name skips the remaining checks for that element.
        /// </summary>
        internal override bool DependsOnAuto
        {
            get
            {
                foreach (object o in _elements)
                {
                    Ident ident = o as Ident;
                    if (ident != null)
                    {
                        if (string.Compare(ident.Name, "auto", true) == 0)
                            return true;
                        continue;
                    }

                    LengthBase length = o as LengthBase;
                    if (length != null && length.IsAuto)
                        return true;

                    if (o is Unit && ((Unit)o).IsAuto)
                        return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Another LengthExp is compared by its element list. Any other object is left to
        /// LengthBase.Equals.
        /// </summary>
        public override bool Equals(object obj)
        {
            LengthExp exp = obj as LengthExp;
            if (exp == null)
                return base.Equals(obj);

            return Equals(exp._elements);
        }

        /// <summary>
        /// XOR of the element hashes. Element order does not affect it, and equal elements cancel
        /// in pairs: the elements 2, 2 hash to 0.
        /// </summary>
        public override int GetHashCode()
        {
            int hashCode = 0;
            foreach (object o in _elements)
                hashCode ^= o.GetHashCode();
            return hashCode;
        }

        public override string ToString()
        {
            if (_elements != null && _elements.Length > 0)
                return LengthExp.Compiler.Decompile(_elements);
            else
                return string.Empty;
        }

        public object[] Elements
        {
            get
            {
                return _elements;
            }
        }

        /// <summary>
        /// Returns the shared array itself, not a copy. Compile searches it on every lookup, but
        /// the Compiler character sets were built from it only once.
        /// </summary>
        public static Operation[] Operations
        {
            get
            {
                return s_Operations;
            }
        }

        public static Operation[] UnaryOperations
        {
            get
            {
                return s_UnaryOperations;
            }
        }

        public static FunctionAlg[] Functions
        {
            get
            {
                return s_Functions;
            }
        }

        public static OpAdd Add
        {
            get
            {
                return s_Add;
            }
        }

        public static OpSub Sub
        {
            get
            {
                return s_Sub;
            }
        }

        public static OpMul Mul
        {
            get
            {
                return s_Mul;
            }
        }

        public static OpDiv Div
        {
            get
            {
                return s_Div;
            }
        }

        public static OpPercent Percent
        {
            get
            {
                return s_Percent;
            }
        }

        public static OpUnMinus UnMinus
        {
            get
            {
                return s_UnMinus;
            }
        }

        public static OpUnPlus UnPlus
        {
            get
            {
                return s_UnPlus;
            }
        }

        public static OpBracket Bracket
        {
            get
            {
                return s_Bracket;
            }
        }

        public static OpEmptyArg EmptyArg
        {
            get
            {
                return s_EmptyArg;
            }
        }

        public static MaxFunction Max
        {
            get
            {
                return s_MaxFunction;
            }
        }

        public static MinFunction Min
        {
            get
            {
                return s_MinFunction;
            }
        }

        /// <summary>
        /// Ready-made expressions written directly in postfix form over LengthRef.Predefined
        /// references. RightAlign is ParentRight - SelfWidth, and BottomAlign is ParentBottom -
        /// SelfHeight. The two center-align values compute (ParentWidth - SelfWidth) / 2 and
        /// (ParentHeight - SelfHeight) / 2. HorzCenter and VertCenter are half of the element's own
        /// width or height.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public class Predefined
        {
            private static LengthExp s_RightAlign;
            private static LengthExp s_BottomAlign;
            private static LengthExp s_HorzCenterAlign;
            private static LengthExp s_VertCenterAlign;
            private static LengthExp s_VertCenter;
            private static LengthExp s_HorzCenter;

            private static LengthExp[] s_Values;

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public static LengthExp RightAlign
            {
                get
                {
                    return s_RightAlign;
                }
            }

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public static LengthExp BottomAlign
            {
                get
                {
                    return s_BottomAlign;
                }
            }

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public static LengthExp HorzCenterAlign
            {
                get
                {
                    return s_HorzCenterAlign;
                }
            }

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public static LengthExp VertCenterAlign
            {
                get
                {
                    return s_VertCenterAlign;
                }
            }

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public static LengthExp HorzCenter
            {
                get
                {
                    return s_HorzCenter;
                }
            }

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public static LengthExp VertCenter
            {
                get
                {
                    return s_VertCenter;
                }
            }

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public static LengthExp[] Values
            {
                get
                {
                    return s_Values;
                }
            }

            /// <summary>
            /// Each array is in postfix order. For HorzCenterAlign, Sub subtracts SelfWidth from
            /// ParentWidth, then Div divides that result by 2. Values gathers all six expressions
            /// for callers that enumerate them.
            /// </summary>
            static Predefined()
            {
                s_RightAlign = new LengthExp(
                    LengthRef.Predefined.ParentRight,
                    LengthRef.Predefined.SelfWidth, Sub);

                s_BottomAlign = new LengthExp(
                    LengthRef.Predefined.ParentBottom,
                    LengthRef.Predefined.SelfHeight, Sub);

                s_HorzCenterAlign = new LengthExp(
                    LengthRef.Predefined.ParentWidth, 
                    LengthRef.Predefined.SelfWidth, Sub, 2, Div);

                s_VertCenterAlign = new LengthExp(
                    LengthRef.Predefined.ParentHeight, 
                    LengthRef.Predefined.SelfHeight, Sub, 2, Div);

                s_VertCenter = new LengthExp(
                    LengthRef.Predefined.SelfHeight, 2, Div);

                s_HorzCenter = new LengthExp(
                    LengthRef.Predefined.SelfWidth, 2, Div);

                s_Values = new LengthExp[] {
                    s_RightAlign,
                    s_BottomAlign,
                    s_HorzCenterAlign,
                    s_VertCenterAlign,
                    s_VertCenter,
                    s_HorzCenter};
            }
        }

        /// <summary>
        /// A position value, optionally tied to a page area. A null PageArea means the value is not
        /// bound to a page. Add and Sub then take the other operand's area, and Min and Max both
        /// prefer any page-bound Coord over it.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public class Coord
        {
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public PageAreaBase PageArea;
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public double Value;

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public Coord(PageAreaBase pageArea, double value)
            {
                this.PageArea = pageArea;
                this.Value = value;
            }
        }

        /// <summary>
        /// Callbacks through which Execute and the operators turn symbolic parts into values.
        /// callbackData is passed through unchanged on every call. Whatever TranslateIdent and
        /// TranslateLength return is pushed as a value, and a null return makes Execute fail.
        /// NumberToCoord converts bare numbers when they meet Coords or are the final result.
        /// GetDefaultPercentCoord supplies the base for a percentage whose base argument is empty.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public interface IExecuteContext
        {
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            object TranslateIdent(string ident, object callbackData);

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            object TranslateLength(LengthBase length, object callbackData);

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            Coord NumberToCoord(double number, object callbackData);

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            Coord GetDefaultPercentCoord(object callbackData);
        }
    }
}
