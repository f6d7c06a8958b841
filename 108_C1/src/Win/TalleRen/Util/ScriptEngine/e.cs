using System;
using System.Globalization;
using System.Collections;
using System.Text;
using System.Text.RegularExpressions;
using System.Drawing;
using Microsoft.VisualBasic;

namespace C1.Win.TalleRen.Util.ScriptEngine
{
	/// <summary>
	/// Implements a simple interpreter for a subset of VBScript.
	/// </summary>
    internal class ExpressionEvaluator
    {
        #region fields

        /// <summary>
        /// Shared by every instance so lookups, number parsing and date parsing behave the same on
        /// every machine, whatever the user's regional settings.
        /// </summary>
        static CultureInfo invariantCulture = CultureInfo.InvariantCulture;

        /// <summary>
        /// Finds a single-line "If ... Then stmt" and captures it up to any trailing comment. The
        /// text after Then must be non-empty, so a multi-line If with nothing after Then does not
        /// match.
        /// </summary>
        static Regex reIf = new Regex(
            @"(?<stmt>if[ \t]+.*[ \t]+then[ \t]+[^'\n\r]+)[^\n\r]*[\n\r]+",
            RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Compiled);

        /// <summary>
        /// Rewrites "end if" to the single EndIf keyword, so the tokenizer sees one token and needs
        /// no look-ahead.
        /// </summary>
        static Regex reEndIf = new Regex(
            @"end if",
            RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Compiled);

        /// <summary>
        /// Operator table keyed by a single char or a two-char string, as ReadToken looks them up.
        /// </summary>
        static Hashtable symbols = Token.GetOperators();
        /// <summary>
        /// Keyword and function table keyed by lower-case name, so keyword matching ignores case.
        /// </summary>
        static Hashtable keywords = Token.GetFunctions();

        // parsing data
        string input;
        /// <summary>
        /// Parser state is held per instance. One evaluator must not parse two inputs at the same
        /// time, because each entry point resets these fields.
        /// </summary>
        int cchInputMax;
        int cchInputPos;
        Token token;
        /// <summary>
        /// Last literal or identifier text read, quoted in syntax-error messages. An empty string
        /// makes the message give the position only.
        /// </summary>
        string lastToken;

        // built-ins table
        Hashtable _values = new Hashtable();

        #endregion

        #region ctor

        public ExpressionEvaluator()
        {
        }

        #endregion

        #region built-ins

        /// <summary>
        /// Gets a named value from wherever it lives.
        /// 
        /// Derived classes may override this method to add named variables.
        /// </summary>
        /// <param name="name">Name of the value to get.</param>
        /// <returns>The value with the given name, or null if the value was not found.</returns>
        public virtual object LookupVariable(string name)
        {
            return _values[name];
        }

        /// <summary>
        /// Gets the value of a variable or member.
        /// 
        /// Derived classes may override this method to customize reading values.
        /// </summary>
        /// <param name="variable">Variable or member to read.</param>
        /// <returns>The value of the variable.</returns>
        public virtual object ReadVariable(MemberAccess variable)
        {
            return variable.ReadValue();
        }

        /// <summary>
        /// Assigns a value to an L-value.
        /// 
        /// Derived classes may override this method to handle read-only L-values.
        /// </summary>
        /// <param name="variable">L-value to assign.</param>
        /// <param name="value">Value to assign to the L-value.</param>
        public virtual void WriteVariable(MemberAccess variable, object value)
        {
            variable.ToDouble(value);
        }

		/// <summary>
		/// Resolves an identifier in three stages: the cached built-ins, then the derived-class
		/// lookup (cached once found), and finally a new undefined variable. Keys are always
		/// lower-case, so names ignore case.
		/// </summary>
		object GetValueInternal(string name)
		{
			name = name.ToLower(invariantCulture);

			// search predefined values
			object value = _values[name];
			if (value != null)
			{
				return value;
			}

			// search values added by derived class
			value = LookupVariable(name);
			if (value != null)
			{
				// Caches the derived-class value so later reads of the same name skip
				// LookupVariable.
				_values.Add(name, value);
				return value;
			}

			// never been here before
			DeclareVariable(name);
			// The recursion ends on the next call, because the name is now in _values.
			return GetValueInternal(name);
		}

        /// <summary>
        /// Adds a predefined constant to the list of built-in values.
        /// </summary>
        /// <param name="key">Constant name.</param>
        /// <param name="value">Value to assign to the predefined constant.</param>
        public void SetVariable(string key, object value)
        {
            // Plain values are boxed in a wrapper so scripts can assign to them in place.
            // Reference-type objects are stored as they are, so members can be read from them.
            if (value == null || value is string || value.GetType().IsValueType)
            {
                value = new ScriptValueWrapper(key, value);
            }
            // Keys are stored lower-case to match the case-insensitive lookups in
            // GetValueInternal.
            _values[key.ToLower(invariantCulture)] = value;
        }

        /// <summary>
        /// Adds a placeholder for a predefined constant.
        /// </summary>
        /// <param name="key">Constant name.</param>
        public void DeclareVariable(string key)
        {
            _values[key.ToLower(invariantCulture)] = new ScriptValueWrapper(key);
        }

		/// <summary>
		/// Clears every value, including any added by callers, before reloading the constants. Call
		/// this before SetVariable, or earlier entries are lost.
		/// </summary>
		public void InitializeConstants()
		{
			_values.Clear();

			// predefined values
			SetVariable("vbCr", "\r");
			SetVariable("vbCrLf", "\r\n");
			SetVariable("vbLf", "\n");
			SetVariable("vbFormFeed", "\f");
			SetVariable("vbNewLine", "\r\n");
			SetVariable("vbNullChar", "\0");
			SetVariable("vbTab", "\t");
			SetVariable("vbVerticalTab", "\v");

			// Colour constants use 0xBBGGRR order, so red is the low byte.
			SetVariable("vbBlack", 0x000000);
			SetVariable("vbRed", 0x0000FF);
			SetVariable("vbGreen", 0x00FF00);
			SetVariable("vbYellow", 0x00FFFF);
			SetVariable("vbBlue", 0xFF0000);
			SetVariable("vbMagenta", 0xFF00FF);
			SetVariable("vbCyan", 0xFFFF00);
			SetVariable("vbWhite", 0xFFFFFF);
		}

        #endregion

        #region entry

        /// <summary>
        /// Parses single expression and returns a tree that can be used to compute it.
        /// </summary>
        /// <param name="expression">Expression to parse.</param>
        /// <returns>Result of parsing the expression.</returns>		
        public ScriptExpression ParseExpression(string expression)
        {
            // start
            input = expression;
            // Unlike ParseProgram, no GetToken happens here, because ParseExpression() reads the
            // first token itself.
            cchInputMax = input.Length;
            cchInputPos = 0;
            lastToken = string.Empty;

            // get term
            ScriptExpression et = ParseExpression();

            // make sure we consumed all tokens
            if (token.kind != ScriptToken.End)
            {
                // Catches trailing input, such as "1 2", that the expression grammar stopped
                // before.
                SyntaxError();
            }

            // done
            return et;
        }

        /// <summary>
        /// Parses expression, computes it and returns its value.
        /// </summary>
        /// <param name="expression">String containing the expression to evaluate.</param>
        public virtual object Evaluate(string expression)
        {
            ScriptExpression term = ParseExpression(expression);
            return term.Evaluate();
        }

        /// <summary>
        /// Parses and returns a block of statements.
        /// </summary>
        /// <param name="code">Block of code to parse.</param>
        public Statement ParseProgram(string code)
        {
            // add support for single-lined IfThen statements (VB6 does not require 'end if')
            // The language supports multiple lines and single-lined statements.
            // This makes the parsing harder (need one token look-ahead), so we pre-process
            // the string to make parsing easier, by making the block always be a multi-line
            // statement:
            // 1) if single-lined statement is found, add EndIf at the end
            // 2) find 'end if' statements and replace them with 'EndIf'
            input = AdjustMultiLineIf(code);
            // The input is the preprocessed text, so error line and column numbers refer to it,
            // not to the caller's code.
            cchInputMax = input.Length;
            cchInputPos = 0;
            lastToken = string.Empty;

            // add first token
            GetToken();

            // parse statements while we have them
            Statement sl = ParseStatements();

            // make sure we consumed all tokens
            if (token.kind != ScriptToken.End)
            {
                SyntaxError("Unexpected end of expression.");
            }

            // done
            return sl;
        }

        /// <summary>
        /// Splits ":" statement separators into lines, ignoring colons inside quotes or after a '
        /// comment. Comment text is dropped from the output. It then gives every single-line If an
        /// EndIf and turns "end if" into EndIf.
        /// </summary>
        private string AdjustMultiLineIf(string code)
        {
            // add vbnewline if we have a colon marking end-of-statement
            if (code.IndexOf(':') > -1)
            {
                StringBuilder sb = new StringBuilder();
                bool quoted = false;
                bool comment = false;
                for (int i = 0; i < code.Length; i++)
                {
                    char ch = code[i];
                    if (ch == '\'' && !quoted)
                        comment = true;

                    // Quote toggling also handles the "" escape, because two quotes toggle twice.
                    if (ch == '\"')
                        quoted = !quoted;

                    // A line break ends both a comment and an unclosed string, so one bad line
                    // cannot swallow the rest.
                    if (ch == '\r' || ch == '\n')
                        comment = quoted = false;

                    if (!comment)
                        if (ch == ':' && !quoted)
                            sb.Append("\r\n");
                        else
                            sb.Append(ch);
                }
                code = sb.ToString();
            }

            // add explicit EndIf statement
            code = reIf.Replace(code + "\r\n", "${stmt} EndIf\r\n");
            code = reEndIf.Replace(code, "EndIf");

            // done
            return code;
        }

        /// <summary>
        /// Parses and executes block of statements.
        /// </summary>
        /// <param name="code">Block of code to execute.</param>
        public virtual void Execute(string code)
        {
            Statement sl = ParseProgram(code);
            sl.Execute();
        }

        #endregion

        #region parsing

        /// <summary>
        /// The leading Statement is an empty head node. Real statements start at its nextStatement.
        /// </summary>
        private Statement ParseStatements()
        {
            return ParseStatementList(new Statement());
        }

        // parse statement list:
        //		statement := assignment | call | constant | comment | if | while | for | <empty>
        //
        //		assignment := lvalue '=' expression |
        //					  lvalue '(' parameters ')'
        //
        //		constant := 'const' lvalue '=' expression
        //
        //		if := 'if' ... 'then' ... 'else' ... 'endif' |
        //			  'if' ... 'then' ... 'elseif' ... 'endif'
        //			  etc...
        //
        //		while := 'while' ... 'wend'
        //
        //		for := 'for' assignment 'to' ... 'step' ... 'next'
        private Statement ParseStatementList(Statement list)
        {
            // lvalue : function or assignment
            if (token.kind == ScriptToken.Identifier)
            {
                Assignment assign = new Assignment();
                assign.assignTarget = ParsePrimary() as MemberAccess;
                if (assign.assignTarget == null)
                {
                    SyntaxError("Invalid assignment: 'lvalue' expected.");
                }

                // assignment: lvalue '=' Expression ...
                if (token.kind == ScriptToken.Equal)
                {
                    assign.valueExpression = ParseExpression();
                }
                else
                {
                    MemberAccess pt = assign.assignTarget;
                    // An identifier with no '=' counts as a call only when its last member took a
                    // parameter list (an ArrayList), for example "obj.Method(1)". A bare name is
                    // an error.
                    if (pt.ArgumentCount() > 1 &&
                        pt.GetValue(pt.ArgumentCount() - 1) is ArrayList)
                    {
                        // function call...
                        assign.valueExpression = assign.assignTarget;
                        // A null target marks a value expression that is evaluated only for its
                        // side effects.
                        assign.assignTarget = null;
                    }
                    else
                    {
                        SyntaxError("Invalid assignment: '=' expected.");
                    }
                }

                // add next statement to list, if any
                if (StatementFollows())
                {
                    ParseStatementList(assign);
                }

                // done
                list.nextStatement = assign;
                return list;
            }

            // constant declaration: 'const' lvalue '=' Expression
            if (token.kind == ScriptToken.Const)
            {
                GetToken();
                Assignment assign = new Assignment();
                assign.assignTarget = ParsePrimary() as MemberAccess;

                // make sure we have an assignment
                if (assign.assignTarget == null || token.kind != ScriptToken.Equal)
                {
                    SyntaxError("Invalid constant declaration: expected <name> = <value>.");
                }

                // mark the variable as a constant
                ScriptValueWrapper vk = assign.assignTarget.GetRawValue() as ScriptValueWrapper;
                if (vk == null)
                {
                    SyntaxError("Invalid constant declaration: expected <name> = <value>.");
                }
                vk.IsConstant = true;
                assign.valueExpression = ParseExpression();

                // add next statement to list, if any
                if (StatementFollows())
                {
                    ParseStatementList(assign);
                }

                list.nextStatement = assign;
                return list;
            }

            // comment
            if (token.kind == ScriptToken.Rem)
            {
                SkipToEndOfLine();
                return ParseStatementList(list);
            }

            // function call used as a statement
            if (token.kind == ScriptToken.CallStatement)
            {
                Assignment call = new Assignment();
                call.valueExpression = ParsePrimary();

                // add next statement to list, if any
                if (StatementFollows())
                {
                    ParseStatementList(call);
                }

                list.nextStatement = call;
                return list;
            }

            // if := 'if' ... 'elseif' ... 'else' ... 'endif'
            if (token.kind == ScriptToken.If)
            {
                ConditionalBlock ift = new ConditionalBlock();
                // Conditions and bodies are parallel lists. Else adds a literal true condition, so
                // evaluation can take the first true branch.
                ift.conditions.Add(ParseExpression());

                // expected: Then keyword
                if (token.kind != ScriptToken.Then)
                {
                    SyntaxError("Invalid statement: 'Then' expected.");
                }

                GetToken();
                ift.bodies.Add(ParseStatements());

                // 'elseif' terms
                while (token.kind == ScriptToken.ElseIf)
                {
                    // Then after ElseIf is skipped without being checked, so any token in that
                    // place is consumed.
                    ift.conditions.Add(ParseExpression());
                    GetToken();
                    ift.bodies.Add(ParseStatements());
                }

                // 'else' term
                if (token.kind == ScriptToken.Else)
                {
                    ift.conditions.Add(new ScriptExpression((Token)keywords["true"]));
                    GetToken();
                    ift.bodies.Add(ParseStatements());
                }

                // expected: end if
                if (token.kind != ScriptToken.EndIf)
                {
                    SyntaxError("Invalid statement: 'EndIf' expected.");
                }

                GetToken();

                // add next statement to list, if any
                if (StatementFollows())
                {
                    ParseStatementList(ift);
                }

                list.nextStatement = ift;
                return list;
            }

            // while := 'while' ... 'wend'
            if (token.kind == ScriptToken.While)
            {
                WhileLoop whileLoop = new WhileLoop();
                whileLoop.condition = ParseExpression();
                // The first body token is whatever ParseExpression left in token. No GetToken is
                // needed here.
                whileLoop.body = ParseStatements();
                if (token.kind != ScriptToken.Wend)
                {
                    SyntaxError("Invalid statement: 'Wend' expected.");
                }
                GetToken();

                // add next statement to list, if any
                if (StatementFollows())
                {
                    ParseStatementList(whileLoop);
                }

                list.nextStatement = whileLoop;
                return list;
            }

            // for := 'for' ... 'next' ...
            if (token.kind == ScriptToken.For)
            {
                ForLoop forTerm = new ForLoop();
                GetToken();
                // The header "i = start" is parsed as a statement list and must come out as
                // exactly one assignment. The 'To' keyword ends that list, because
                // ParseStatementList finds nothing to match it.
                Statement temp = ParseStatements();
                if (temp.nextStatement is Assignment && temp.nextStatement.nextStatement == null)
                {
                    forTerm.init = (Assignment)temp.nextStatement;
                }
                if (forTerm.init == null)
                {
                    SyntaxError("Invalid statement: assignment expected after 'For'.");
                }
                if (token.kind != ScriptToken.To)
                {
                    SyntaxError("Invalid statement: 'To' expected.");
                }
                forTerm.limit = ParseExpression();
                if (token.kind == ScriptToken.Step)
                {
                    forTerm.step = ParseExpression();
                }
                forTerm.body = ParseStatements();
                if (token.kind != ScriptToken.Next)
                {
                    SyntaxError("Invalid statement: 'Next' expected.");
                }

                // skip the rest of the 'Next' line
                SkipToEndOfLine();

                // add next statement to list, if any
                if (StatementFollows())
                {
                    ParseStatementList(forTerm);
                }

                list.nextStatement = forTerm;
                return list;
            }
            return list;
        }

        private void SyntaxError()
        {
            SyntaxError("Syntax Error.");
        }

        private void SyntaxError(string message)
        {
            SyntaxError(message, null);
        }

        /// <summary>
        /// Message may hold {0}, filled from p. Braces in other messages would make string.Format
        /// throw.
        /// </summary>
        private void SyntaxError(string message, object p)
        {
            // Uses cchInputPos - 1 because the position has already moved past the offending
            // token.
            Point pt = LineAndColumn(cchInputPos - 1);
            string s = string.Format(message, p);
            throw new ScriptException(s, lastToken, pt.Y, pt.X);
        }

        // get line and column numbers for error reporting
        private Point LineAndColumn(int ich)
        {
            // Steps back over trailing whitespace so the error points at the last real character.
            for (; ich > 0; ich--)
            {
                if (Char.IsWhiteSpace(input, ich))
                    continue;
                break;
            }

            Point pt = new Point(1, 1);
            for (int ichLim = 0; ichLim < ich; ichLim++)
            {
                char ch = input[ichLim];
                if (ch == '\n')
                {
                    pt.Y++;
                    pt.X = 1;
                }
                else
                {
                    pt.X++;
                }
            }

            return pt;
        }

        /// <summary>
        /// These tokens end the current block without being consumed. The enclosing construct
        /// checks and consumes them.
        /// </summary>
        private bool StatementFollows()
        {
            switch (token.kind)
            {
                // program ended or end of a composite statement
                case ScriptToken.Else:
                case ScriptToken.EndIf:
                case ScriptToken.Next:
                case ScriptToken.Wend:
                case ScriptToken.End:
                    return false;
            }

            // otherwise, there's another statement in the composite
            return true;
        }

        /// <summary>
        /// Parses an expression, i.e. generates an expression tree that can
        /// be used to compute the expression value.
        /// </summary>		
        ScriptExpression ParseExpression()
        {
            // Every ParseExpression first moves past the current token, which is the keyword or
            // operator before the expression (If, '=', ',', To, Step).
            GetToken();
            return ParseLogical();
        }

        /// <summary>
        /// The precedence ladder runs logical &lt; comparison &lt; additive &lt; multiplicative
        /// &lt; power &lt; unary, all left-associative. For example, 2^3^2 evaluates as (2^3)^2 =
        /// 64.
        /// </summary>
        ScriptExpression ParseLogical()
        {
            ScriptExpression a = ParseComparison();
            for (; ; )
            {
                // get operator token
                Token tok = token;

                // break out if not operator
                if (tok.category != TokenCategory.Logical)
                    break;

                // get next token
                GetToken();

                // parse expression at 'precedence+1'
                ScriptExpression b = ParseComparison();

                // combine terms
                a = new BinaryExpression(tok, a, b);
            }
            return a;
        }

        ScriptExpression ParseComparison()
        {
            ScriptExpression a = ParseAdditive();
            for (; ; )
            {
                // get operator token
                Token tok = token;

                // break out if not operator
                if (tok.category != TokenCategory.Comparison)
                    break;

                // get next token
                GetToken();

                // parse expression at 'precedence+1'
                ScriptExpression b = ParseAdditive();

                // combine terms
                a = new BinaryExpression(tok, a, b);
            }
            return a;
        }

        ScriptExpression ParseAdditive()
        {
            ScriptExpression a = ParseMultiplicative();
            for (; ; )
            {
                // get operator token
                Token tok = token;

                // break out if not operator
                if (tok.category != TokenCategory.Additive)
                    break;

                // get next token
                GetToken();

                // parse expression at 'precedence+1'
                ScriptExpression b = ParseMultiplicative();

                // combine terms
                a = new BinaryExpression(tok, a, b);
            }
            return a;
        }

        ScriptExpression ParseMultiplicative()
        {
            ScriptExpression a = ParsePower();
            for (; ; )
            {
                // get operator token
                Token tok = token;

                // break out if not operator
                if (tok.category != TokenCategory.Multiplicative)
                    break;

                // get next token
                GetToken();

                // parse expression at 'precedence+1'
                ScriptExpression b = ParsePower();

                // combine terms
                a = new BinaryExpression(tok, a, b);
            }
            return a;
        }

        ScriptExpression ParsePower()
        {
            ScriptExpression a = ParseUnary();
            for (; ; )
            {
                // get operator token
                Token tok = token;

                // break out if not operator
                if (tok.category != TokenCategory.Power)
                    break;

                // get next token
                GetToken();

                // parse right part
                ScriptExpression b = ParseUnary();

                // combine terms
                a = new BinaryExpression(tok, a, b);
            }
            return a;
        }

        // unary +, - and not
        ScriptExpression ParseUnary()
        {
            // The operand is a primary, so a unary operator binds tighter than ^. For example,
            // -2^2 is (-2)^2 = 4, and "not a = b" negates a alone.
            if (token.kind == ScriptToken.Plus ||
                token.kind == ScriptToken.Minus ||
                token.kind == ScriptToken.Not)
            {
                // get operator token
                Token tok = token;
                // get next token
                GetToken();
                // return unary expression
                return new UnaryExpression(tok, ParsePrimary());
            }
            return ParsePrimary();
        }

        // parse primary expression:
        //		number | string | date | function '(' parmlist ')' | lvalue | '(' expression ')'
        ScriptExpression ParsePrimary()
        {
            ScriptExpression term;
            Token tok;
            ArrayList list;

            // check token type
            switch (token.category)
            {
                // number | string | date
                case TokenCategory.Literal:
                    term = new ScriptExpression(token);
                    break;

                // function '(' parmlist ')'
                case TokenCategory.Function:
                    tok = token;
                    list = ParseParamList();
                    int cp = list == null ? 0 : list.Count;
                    if (tok.minArgCount != -1 && cp < tok.minArgCount)
                    {
                        SyntaxError("Missing parameters in call to '{0}'.", tok.value);
                    }
                    if (tok.maxArgCount != -1 && cp > tok.maxArgCount)
                    {
                        SyntaxError("Too many parameters in call to '{0}'.", tok.value);
                    }
                    term = new FunctionExpression(tok, list);
                    break;

                // field | variable
                case TokenCategory.Identifier:
                    tok = token;
                    list = ParseLValueList();
                    if (list == null)
                    {
                        ArrayList pl = ParseParamList();
                        if (pl != null)
                        {
                            list = new ArrayList();
                            list.Add(pl);
                        }
                    }
                    term = new MemberAccess(this, tok, list);
                    break;

                // '(' expression ')'
                case TokenCategory.Group:
                    // For a group, the token must be '('. A ')' here means a close paren with
                    // nothing opened.
                    if (token.kind == ScriptToken.CloseParen)
                    {
                        SyntaxError("Unbalanced parenthesis.");
                    }
                    if (token.kind != ScriptToken.OpenParen)
                    {
                        SyntaxError("Expression expected.");
                    }

                    GetToken();
                    term = ParseLogical();

                    if (token.kind != ScriptToken.CloseParen)
                    {
                        SyntaxError("Unbalanced parenthesis.");
                    }

                    break;

                default:
                    SyntaxError();
                    return null;
            }

            // get next token
            GetToken();

            // done
            return term;
        }

        void GetToken()
        {
            ReadToken();

            // remember the last literal or identifier for error messages
            if (token.category == TokenCategory.Literal || token.category == TokenCategory.Identifier)
            {
                if (token.value != null)
                {
                    lastToken = token.value.ToString();
                }
            }

            // Dim is dropped, so "Dim x" parses as a bare reference to x and declares it on first
            // use.
            if (token.kind == ScriptToken.Dim)
            {
                GetToken();
                return;
            }
        }

        void ReadToken()
        {
            // skip blanks
            while (cchInputPos < cchInputMax && input[cchInputPos] <= ' ')
                cchInputPos++;

            // comments
            if (cchInputPos < cchInputMax && input[cchInputPos] == '\'')
            {
                // skip to end of line
                SkipToEndOfLine();
                return;
            }

            // check end-of-string
            if (cchInputPos >= cchInputMax)
            {
                token.category = TokenCategory.Group;
                token.kind = ScriptToken.End;
                token.value = null;
                return;
            }

            // isolate next potential token
            int iNext;
            string s;
            char ch = input[cchInputPos];

            // separators
            if (!Char.IsLetterOrDigit(ch))
            {
                // A '.' followed by a digit is read as the start of a number, such as .5, and not
                // as the member operator.
                if (ch != '.' || cchInputPos + 1 >= cchInputMax || !Char.IsDigit(input[cchInputPos + 1]))
                {
                    object symbol;
                    if ((symbol = symbols[ch]) != null)
                    {
                        token = (Token)symbol;

                        // advance input
                        cchInputPos++;

                        // see if this is a two-character operator
                        if (cchInputPos < cchInputMax)
                        {
                            // Only '<' and '>' can start two-character operators ("<=", ">=",
                            // "<>"). Any other symbol stays one character.
                            if (ch == '>' || ch == '<')
                            {
                                symbol = symbols[input.Substring(cchInputPos - 1, 2)];
                                if (symbol != null)
                                {
                                    token = (Token)symbol;

                                    // advance input
                                    cchInputPos++;
                                }
                            }
                        }
                        return;
                    }
                }
            }

            //
            // we are at the start of something (that isn't a separator)
            //		numbers, ie, [0-9.]+
            //		string constants, ie, '"' ... '"'
            //		dates, ie, '#' ... '#'
            //		names, ie, identifier | keyword
            //

            // number: digits with an optional decimal point and exponent
            if (Char.IsDigit(ch) || ch == '+' || ch == '-' || ch == '.')
            {
                // initial state
                bool dot_found = false, exp_found = false;

                // accept 0 or 1 '.' characters and 0 or 1 'e' or 'E' characters
                for (iNext = 0; iNext + cchInputPos < cchInputMax; iNext++)
                {
                    ch = input[cchInputPos + iNext];
                    if (!Char.IsDigit(ch))
                    {
                        if (ch == '.' && !dot_found)
                        {
                            dot_found = true;
                        }
                        else if ((ch == 'E' || ch == 'e') && !exp_found)
                        {
                            // After an exponent a '.' is no longer allowed. For example, in
                            // "1e5.2" the number stops at "1e5".
                            exp_found = dot_found = true;
                            // Looks one character ahead. At the end of the input a space stands in
                            // for the next character.
                            ch = (cchInputPos + iNext + 1 < cchInputMax) ? input[cchInputPos + iNext + 1] : ' ';
                            if (ch == '+' || ch == '-')
                            {
                                iNext++;
                            }
                        }
                        else
                        {
                            break;
                        }
                    }
                }

                // separate number from rest of expression
                s = input.Substring(cchInputPos, iNext);
                cchInputPos += iNext;

                // build token
                token.category = TokenCategory.Literal;
                token.kind = ScriptToken.Number;
                double number;
                if (!Double.TryParse(s, NumberStyles.Any, invariantCulture, out number))
                {
                    SyntaxError();
                }
                token.value = number;
                return;
            }

            // "double quoted string" with "" as escape sequences
            if (ch == '\"')
            {
                // skip until non-escaped closing ", allowing "" as an escape sequence
                for (iNext = 1; iNext + cchInputPos < cchInputMax; iNext++)
                {
                    ch = input[cchInputPos + iNext];
                    if (ch == '\"')
                    {
                        // At the end of the input, a space stands in for the next character, so a
                        // final quote counts as a closing quote.
                        char chNext = (iNext + cchInputPos < cchInputMax - 1) ? input[cchInputPos + iNext + 1] : (char)32;
                        if (chNext != '\"')
                            break;
                        else
                            iNext++;
                    }
                }

                // check that we found it
                if (ch != '\"')
                {
                    SyntaxError("Can't find matching quote.");
                }

                // separate string from rest of expression
                s = input.Substring(cchInputPos + 1, iNext - 1);
                cchInputPos += iNext + 1;

                // build token
                token.category = TokenCategory.Literal;
                token.kind = ScriptToken.String;
                // Turns each doubled quote back into one. For example, "a""b" yields a"b.
                token.value = s.Replace("\"\"", "\"");
                return;
            }

            // date constants
            if (ch == '#')
            {
                // up to the next date marker...
                for (iNext = 1; iNext + cchInputPos < cchInputMax; iNext++)
                {
                    ch = input[cchInputPos + iNext];
                    if (ch == '#')
                        break;
                }
                // check that we found it
                if (ch != '#')
                {
                    SyntaxError("Can't find matching date delimiter ('#').");
                }

                // separate date constant from rest of expression
                s = input.Substring(cchInputPos + 1, iNext - 1);
                cchInputPos += iNext + 1;

                // build token
                token.category = TokenCategory.Literal;
                token.kind = ScriptToken.Date;
                // Date literals are parsed with the invariant culture, so #01/02/2000# is
                // month/day order.
                token.value = DateTime.Parse(s, invariantCulture);
                return;
            }

            // get string of letters and digits and underscore
            s = GetLValueElement();
            if (s == null)
            {
                SyntaxError();
            }

            // see whether we have a keyword
            if (keywords.Contains(s.ToLower(invariantCulture)))
            {
                token = (Token)keywords[s.ToLower(invariantCulture)];
                return;
            }

            // identifier
            token.category = TokenCategory.Identifier;
            token.kind = ScriptToken.Identifier;
            // Each identifier token carries its resolved value object, a wrapper or a host object,
            // at parse time and not at run time.
            token.value = GetValueInternal(s);
            if (token.value == null)
            {
                SyntaxError();
            }
        }

        void SkipToEndOfLine()
        {
            while (cchInputPos < cchInputMax && input[cchInputPos] != '\r' && input[cchInputPos] != '\n')
            {
                cchInputPos++;
            }

            // get next token (after the rest of the line has been swallowed)
            GetToken();
        }

        /// <summary>
        /// Returns a name made of letters, digits and '_', or the text inside [...] with spaces
        /// allowed. It returns null for no name, an unclosed bracket, or a control character inside
        /// brackets.
        /// </summary>
        string GetLValueElement()
        {
            // get character at starting position
            char ch = input[cchInputPos];

            // try bracketed names: '[' ... ']'
            if (ch == '[')
            {
                for (int i = 1; i + cchInputPos < cchInputMax; i++)
                {
                    ch = input[cchInputPos + i];
                    if (ch < ' ')
                        return null;
                    if (ch == ']')
                    {
                        string s = input.Substring(cchInputPos + 1, i - 1);
                        cchInputPos += i + 1;
                        return s;
                    }
                }
                return null;
            }

            // make sure it's a letter or '_'
            if (!Char.IsLetter(ch) && ch != '_')
                return null;

            // scan until not letter or digit or '_'
            int cch;
            for (cch = 1; cch + cchInputPos < cchInputMax; cch++)
            {
                ch = input[cchInputPos + cch];
                if (!Char.IsLetterOrDigit(ch) && ch != '_')
                    break;
            }

            // extract identifier and return
            string ss = input.Substring(cchInputPos, cch);
            cchInputPos += cch;
            return ss;
        }

        /// <summary>
        /// Looks ahead one token and restores the position if it is not '('. Returns null both for
        /// no list and for "()", so callers treat an empty call like no call.
        /// </summary>
        ArrayList ParseParamList()
        {
            // save current state
            int ie = cchInputPos;
            Token te = token;

            // look for '(', return null otherwise
            GetToken();
            if (token.kind != ScriptToken.OpenParen)
            {
                cchInputPos = ie;
                token = te;
                return null;
            }

            // look for ')', return null if we find it right away
            ie = cchInputPos;
            GetToken();
            if (token.kind == ScriptToken.CloseParen)
            {
                // token stays at ')', which the caller's GetToken then moves past.
                return null;
            }

            // not empty, get list
            cchInputPos = ie;
            ArrayList pt = new ArrayList();
            ScriptExpression et = ParseExpression();
            pt.Add(et);

            // add params while we have them
            while (token.kind == ScriptToken.Comma)
            {
                et = ParseExpression();
                pt.Add(et);
            }

            // check closing
            if (token.kind != ScriptToken.CloseParen)
            {
                SyntaxError();
            }

            // done
            return pt;
        }

        /// <summary>
        /// Collects ".name" and ".name(args)" parts in order, as string or ArrayList items. The
        /// position is rewound before the first non-dot token so the caller reads it again.
        /// </summary>
        ArrayList ParseLValueList()
        {
            // save current state
            int ie = cchInputPos;
            Token te = token;

            // look for '.', return null if not found
            GetToken();
            if (token.kind != ScriptToken.Dot)
            {
                cchInputPos = ie;
                token = te;
                return null;
            }

            // not empty, get list
            ArrayList pt = new ArrayList();
            while (token.kind == ScriptToken.Dot)
            {
                // check and add field name
                string id = GetLValueElement();
                if (id == null)
                {
                    SyntaxError();
                }
                pt.Add(id);

                // look for parameters
                ArrayList pl = ParseParamList();
                if (pl != null)
                {
                    pt.Add(pl);
                }

                // check next token; we're done if it's not a field separator
                ie = cchInputPos;
                GetToken();
            }

            cchInputPos = ie;
            return pt;
        }

        #endregion

        #region helpers

        // compare values (returns -1 for true, 0 for false)
        internal static int CompareWithOperator(ScriptToken op, object x, object y)
        {
            int result = CompareValues(x, y);
            switch (op)
            {
                case ScriptToken.GreaterThan:
                    return (result > 0 ? -1 : 0);
                case ScriptToken.LessThan:
                    return (result < 0 ? -1 : 0);
                case ScriptToken.GreaterThanOrEqual:
                    return (result >= 0 ? -1 : 0);
                case ScriptToken.LessThanOrEqual:
                    return (result <= 0 ? -1 : 0);
                case ScriptToken.Equal:
                    return (result == 0 ? -1 : 0);
                case ScriptToken.NotEqual:
                    return (result != 0 ? -1 : 0);
            }
            return 0;
        }

        /// <summary>
        /// Null and DBNull sort before every other value. Mixed types are made alike first: date
        /// wins if the other side parses as a date; otherwise both become strings, or an enum
        /// becomes a double. Any other mismatch, such as int against double, goes to CompareTo and
        /// can throw.
        /// </summary>
        internal static int CompareValues(object x, object y)
        {
            // handle DBNulls and null references
            if (x == null) x = DBNull.Value;
            if (y == null) y = DBNull.Value;
            if (x == DBNull.Value)
                return (y == DBNull.Value) ? 0 : -1;
            if (y == DBNull.Value)
                return (x == DBNull.Value) ? 0 : +1;

            // make both values the same type if possible
            Type tx = x.GetType();
            Type ty = y.GetType();
            if (tx != ty)
            {
                // special case for DateTime: check for valid date first, and don't convert to double
                if (tx == typeof(DateTime))
                {
                    try
                    {
                        // If y does not parse, x becomes a string. For example, a date against
                        // "abc" is compared as text.
                        y = DateTime.Parse(y.ToString(), invariantCulture);
                    }
                    catch
                    {
                        // y is not a date, try comparing as a string
                        x = x.ToString();
                    }
                }
                else if (ty == typeof(DateTime))
                {
                    try
                    {
                        x = DateTime.Parse(x.ToString(), invariantCulture);
                    }
                    catch
                    {
                        // x is not a date, try comparing as a string
                        y = y.ToString();
                    }
                }
                else if (tx == typeof(string))
                {
                    y = y.ToString();
                }
                else if (ty == typeof(string))
                {
                    x = x.ToString();
                }
                else if (tx.IsEnum)
                {
                    x = Convert.ToDouble(x);
                }
                else if (ty.IsEnum)
                {
                    y = Convert.ToDouble(y);
                }
            }
            return ((IComparable)x).CompareTo(y);
        }

        // convert value to number without throwing
        internal static object ToNumber(object x)
        {
            // check for useless values
            if (x == DBNull.Value || x == null)
                return null;

            // check valid numeric types 
            if (x is int) return (double)(int)(x);
            if (x is short) return (double)(short)(x);
            if (x is decimal) return (double)(decimal)(x);
            if (x is double) return (double)(x);
            if (x is float) return (double)(float)(x);
            if (x is byte) return (double)(byte)(x);
            if (x is char) return (double)(char)(x);
            // The VB convention maps true to -1.
            if (x is bool) return (double)((bool)x ? -1 : 0);
            string s = x.ToString();
            double v;
            if (Double.TryParse(s, NumberStyles.Any, invariantCulture, out v))
            {
                return v;
            }
            // Text that does not parse is returned unchanged, so callers can get a non-numeric
            // object back.
            return x;
        }

		internal static string FormatValue(object value, string format)
		{
			return FormatValueWithOptions(value, format, 1, 1);
		}

		internal static string FormatValueWithOptions(object value, string format, int firstDayOfWeek, int firstWeekOfYear)
		{
			// The date-part table is built on first use and stored on a shared static. The keys
			// are DatePart interval codes.
			if (global::ObjectKind.DatePartIntervals == null)
			{
				Hashtable h1 = new Hashtable(20, 0.5f);
				h1.Add("d", 0);
				h1.Add("y", 1);
				h1.Add("h", 2);
				h1.Add("n", 3);
				h1.Add("m", 4);
				h1.Add("q", 5);
				h1.Add("s", 6);
				h1.Add("w", 7);
				h1.Add("ww", 8);
				h1.Add("yyyy", 9);
				global::ObjectKind.DatePartIntervals = h1;
			}
			if (value == null)
			{
				// if no format string or invalid formatting string, return empty result
				if (format == null || format.IndexOf(';') < 0)
					return String.Empty;

				// null with valid formatting string: use zero (default decimal value)
				value = 0;
			}

			// no formatting string: use default formatting
			if (format == null || format.Length == 0)
			{
				if (value is DateTime)
				{
					DateTime dt = ((DateTime)value);
					if (dt.TimeOfDay != TimeSpan.Zero)
						return dt.ToString();
					else
						return dt.ToShortDateString();
				}
				return value.ToString();
			}

			// date part intervals
			object df = format;
			// A bare interval code such as "q" or "yyyy" returns that date part as a number, not
			// formatted text.
			if (value is DateTime && df != null &&
				global::ObjectKind.DatePartIntervals[df] != null)
			{
				switch ((int)global::ObjectKind.DatePartIntervals[df])
				{
					case 9:
					case 8:
					case 7:
					case 6:
					case 5:
					case 4:
					case 3:
					case 2:
					case 1:
					case 0: return DateAndTime.DatePart(format, value, (FirstDayOfWeek)firstDayOfWeek, (FirstWeekOfYear)firstWeekOfYear).ToString(invariantCulture);
					default: break;
				}
			}

			// see if we have multiple formats (non-empty;empty)
			// pick the correct format string
			int i = format.IndexOf(';');
			// For text, "a;b" means: use a for non-empty text, and return b literally for empty
			// text.
			if (value is string && i > -1)
			{
				if (((string)value).Length == 0)
				{
					return format.Substring(i + 1);
				}
				format = format.Substring(0, i);
			}

			// text only supports '>' (upper-case) and '<' (lower-case)
			if (value is string)
			{
				if (format.IndexOf('>') > -1) return value.ToString().ToUpper(invariantCulture);
				if (format.IndexOf('<') > -1) return value.ToString().ToLower(invariantCulture);
			}

			// text supports '@' (mask)
			if (format.IndexOf('@') > -1)
			{
				StringBuilder sb = new StringBuilder();
				string tx = value.ToString();
				int tx_pos = 0;
				for (int i1 = 0; i1 < format.Length; i1++)
				{
					char ch = format[i1];
					if (ch == '@')
					{
						ch = tx_pos < tx.Length ? tx[tx_pos++] : ' ';
					}
					sb.Append(ch);
				}
				if (tx_pos < tx.Length)
				{
					sb.Append(tx.Substring(tx_pos));
				}
				return sb.ToString();
			}

			// convert format names
			if (String.Compare(format, "Date", true, invariantCulture) == 0) format = "Short Date";
			if (String.Compare(format, "Time", true, invariantCulture) == 0) format = "H:mm";
			if (String.Compare(format, "Medium Date", true, invariantCulture) == 0) format = "dd-MMM-yy";
			if (String.Compare(format, "$", true, invariantCulture) == 0) format = "Currency";
			if (String.Compare(format, "Percentage", true, invariantCulture) == 0) format = "Percent";

			// convert boolean "yes;no" format
			if (String.Compare(format, "Yes/No", true, invariantCulture) == 0) format = "True;False";
			if (format.IndexOf(';') > 0 && value is bool)
			{
				value = ToNumber(value);
				// The boolean comes out as 1 or -1.
				value = ((value is double && (double)value != 0) ? 1 : -1);
			}
			// Text bound for a numeric pattern is first converted to a number so the pattern
			// applies.
			if (format.IndexOf("#") > -1 && value is string)
			{
				value = ToNumber(value);
			}

			// format value
			string result = string.Empty;
			try
			{
				result = Strings.Format(value, format);
			}
			catch
			{
				// If formatting throws, the format string itself is returned as the result.
				result = (string)format;
			}
			return result;
		}

        #endregion
    }

}
