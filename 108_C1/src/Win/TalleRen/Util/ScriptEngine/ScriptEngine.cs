using System;
using System.Text.RegularExpressions;
using System.Collections;
using System.Globalization;
using System.Drawing;
using Microsoft.VisualBasic;

namespace C1.Win.TalleRen.Util.ScriptEngine
{
    /// <summary>
    /// A basic expression evalutor. It can parse and evaluate numeric and logical expressions, 
    /// including variables and a set of built-in functions.
    /// </summary>
    /// <remarks>
    /// Numeric values are implemened as 64-bit floating points (<see cref="System.Double"/> in 
    /// .Net). Logical values are just numbers, with zero considered false and anything else 
    /// considered true. If a logical experssion evalutates to true, the result is -1.
    /// </remarks>
    internal class ScriptEngine
    {
        #region ** static storage

        /// <summary>
        /// This pattern matches a single-line If, where statement text follows Then on the same
        /// line. The comment tail is dropped, and the "stmt" group is kept so PreProcess can append
        /// EndIf.
        /// </summary>
        static Regex _rxIf = new Regex(@"(?<stmt>if[ \t]+.*[ \t]+then[ \t]+[^'\n\r]+)[^\n\r]" + 
            @"*[\n\r]+", RegexOptions.IgnoreCase);
        static Regex _rxEndIf = new Regex(@"end if", RegexOptions.IgnoreCase | RegexOptions.Singleline);

        /// <summary>
        /// The symbol and keyword tables are shared by every engine. GetTokenBase assigns table
        /// entries directly to _token and then writes fields such as _type and _literal on _token,
        /// so those writes can change the shared table entries.
        /// </summary>
        static Hashtable _symbolTbl = Token.GetSymbolTable();
        static Hashtable _keywordTbl = Token.GetKeywordTable();
        static CultureInfo _cinfo = System.Globalization.CultureInfo.InvariantCulture;
        #endregion

        #region ** fields

        private string _expr;       // the expression being parsed
        private int _len;           // length of the expression being parserd
        private int _ptr;           // pointer to the next char in the expression to be parsed
        private Token _token;       // the last token extracted from the expression being parsed
        private string _lastLiteral;// the last literal in the expression (displayed in error msgs)
        private Hashtable _objects = new Hashtable();
        #endregion

        /// <summary>
        /// Optionally overridden in descendant classes to provide access to external objects to be used by the parser. 
        /// Called when a string that's not recognized as a function or keyword can't be mapped to an existing object 
        /// name in the parser's internal list of objects.
        /// </summary>
        public virtual object GetObjectByName(string name)
        {
            return null;
        }

        /// <summary>
        /// Overridden in descendant classes to provide custom processing for <see cref="GetObjectValue"/> property access.
        /// </summary>
        /// <param name="expr">UserExpression object to retrieve.</param>
        /// <returns>A string containing the value of the object.</returns>
        /// <remarks>
        /// If a user expression (i.e. <c>var.property.subproperty.subsubproperty</c>) is retrieved, 
        /// the <paramref name="expr"/> object represents it's last element (i.e. subsubproperty).
        /// </remarks>
        public virtual object GetObjectValue(UserExpression expr)
        {
            return expr.GetObjectValue();
        }

        /// <summary>
        /// Overridden in descendant classes to provide custom processing for <see cref="SetObjectValue"/> property setter.
        /// </summary>
        /// <param name="expr">UserExpression object to set.</param>
        /// <param name="val">Value to assign to the object.</param>
        /// <remarks>
        /// If a user expression (i.e. <c>var.property.subproperty.subsubproperty</c>) is set, 
        /// the <paramref name="expr"/> object represents it's last element (i.e. subsubproperty).
        /// </remarks>
        public virtual void SetObjectValue(UserExpression expr, object val)
        {
            expr.SetObjectValue(val);
        }

        /// <summary>
        /// Initializes the list of identifiers that are recognized by this engine.
        /// </summary>
        public void Reset()
        {
            _objects.Clear();
            AddScriptObject("vbCr", "\r");
            AddScriptObject("vbCrLf", "\r\n");
            AddScriptObject("vbLf", "\n");
            AddScriptObject("vbFormFeed", "\f");
            AddScriptObject("vbNewLine", "\r\n");
            AddScriptObject("vbNullChar", "\0");
            AddScriptObject("vbTab", "\t");
            AddScriptObject("vbVerticalTab", "\v");
            AddScriptObject("vbBlack", 0);
            AddScriptObject("vbRed", 255);
            AddScriptObject("vbGreen", 65280);
            AddScriptObject("vbYellow", 65535);
            AddScriptObject("vbBlue", 16711680);
            AddScriptObject("vbMagenta", 16711935);
            AddScriptObject("vbCyan", 16776960);
            AddScriptObject("vbWhite", 16777215);

        }

        /// <summary>
        /// Adds a variable name to the list of known variables, but does not assign a value to it.
        /// </summary>
        /// <param name="name">Name of the variable.</param>
        public void AddScriptObject(string name)
        {
            // Names are stored in lower case with the invariant culture, which makes variable
            // lookup case-insensitive.
            _objects[name.ToLower(_cinfo)] = new ScriptValueWrapper(name);
        }

        /// <summary>
        /// Adds a variable name to the list of known variables, and assigns a value to it.
        /// </summary>
        /// <param name="name">Name of the variable.</param>
        public void AddScriptObject(string name, Object value)
        {
            // Values, strings and null are boxed in a ScriptValueWrapper so they can be reassigned
            // or marked constant. Reference objects are stored as they are.
            if (value == null || value is string || value.GetType().IsValueType)
            {
                value = new ScriptValueWrapper(name, value);
            }
            _objects[name.ToLower(_cinfo)] = value;
        }

        /// <summary>
        /// Retrieves a variable value from the list of those known to this engine. If the variable doesn't exist, 
        /// GetObjectByName() is asked for it, and failing that it is added without a value.
        /// </summary>
        /// <param name="name">Name of the variable.</param>
        object GetScriptObject(string name)
        {
            //is this a known object?
            name = name.ToLower(_cinfo);
            if (_objects.Contains(name))
            {
                return _objects[name];
            }

            //not known. ask external parser if it knows it
            object obj = GetObjectByName(name);
            // An object resolved by GetObjectByName is cached. Later lookups do not call the
            // override again until Reset clears the table.
            if (obj != null)
            {
                _objects.Add(name, obj);
                return obj;
            }

            //still not known. create a "local" ScriptValueWrapper without a value
            this.AddScriptObject(name);
            // This recursion ends after one level, because the name was just added under its
            // lower-case key.
            return GetScriptObject(name);
        }
        
        /// <summary>
        /// First step in parsing an expression, creating an <see cref="Expression"/> object that can later be evaluated.
        /// </summary>
        /// <param name="strExpression">The arithmetic or string expression to evaluate.</param>
        /// <returns>An <see cref="Expression"/> object that can be evaluated several times or stored for evaluation later.</returns>
        public Expression ParseExpression(string strExpression)
        {
            // initialiaze
            _expr = strExpression;
            // A null expression throws a NullReferenceException here.
            _len = _expr.Length;
            _ptr = 0;
            _lastLiteral = string.Empty;

            // go parse
            Expression e = ParseExpression();

            // check for errors
            if (_token._id != TKID.END)
            {
                ThrowSyntax();
            }

            // return results
            return e;
        }

        /// <summary>
        /// Parses and evaluates a string expression using the objects known to this engine.
        /// 
        /// If the expression is invalid, throws an exception.
        /// </summary>
        /// <param name="strExpression">Expression to evaluate.</param>
        /// <returns>The result of evaluating the expression.</returns>
        ///<remarks>
        /// Throws an <see cref="ArgumentException"/> if the expression is invalid.
        /// </remarks>
        public virtual object Evaluate(string strExpression)
        {
            // parse the expression
            Expression e = ParseExpression(strExpression);

            // evaluate the expression and return the result
            return e.Evaluate();
        }

        /// <summary>
        /// First step in parsing an expression, creating a <see cref="Statement"/> object that can later be evaluated.
        /// </summary>
        /// <param name="strStatement">The VB-style statement to parse/execute.</param>
        /// <returns>A <see cref="Statement"/> object that can be evaluated several times or stored for evaluation later.</returns>
        /// <remarks>
        /// Undefined variables are registered automatically.
        /// </remarks>
        public Statement ParseStatement(string strStatement)
        {
            // initialize
            _expr = PreProcess(strStatement);
            _len = _expr.Length;
            _ptr = 0;
            _lastLiteral = string.Empty;
            // ParseStatement dispatches on the current token, so the first token must be read
            // first. ParseExpression instead reads its own first token.
            GetToken();

            // go parse
            Statement s = ParseStatement();

            // return results
            return s;
        }

        /// <summary>
        /// Preprocesses VB-style statements, (i.e. breaking on ':' chars, and quoting everything that's in the body of the "if" statement.)
        /// </summary>
        /// <param name="str">The VB statement or block to be processed.</param>
        /// <returns>Processed statement.</returns>
        private string PreProcess(string str)
        {
            //break on colons (not inside quotes)
            if (str.IndexOf(':') > -1)
            {
                string msg = string.Empty;
                bool inQuote = false;
                for (int i = 0; i < str.Length; i++)
                {
                    if ('"' == str[i])
                    {
                        inQuote = !inQuote;
                    }
                    if (!inQuote && (str[i] == ':'))
                    {
                        msg += "\r\n";
                    }
                    else
                    {
                        msg += str[i];
                    }
                }
                str = msg;
            }

            // convert single-line If statements to multiline if/then
            str = _rxIf.Replace(str + "\r\n", "${stmt} EndIf\r\n");
            str = _rxEndIf.Replace(str, "EndIf");

            // return processed script
            return str;
        }

        /// <summary>
        /// Parses and executes a VB-style statment using the objects known to this engine.
        /// 
        /// If the statement is invalid, throws an exception.
        /// </summary>
        /// <param name="strStatement">Statement to execute.</param>
        /// <remarks>
        /// Variables assigned as a result of executing the script are stored in
        /// the engine's list of script objects.
        /// </remarks>
        public virtual void Execute(string strStatement)
        {
            // compile the statement(s)
            Statement s = ParseStatement(strStatement);

            // execute the statement and return the result
            s.Execute();
        }

        /// <summary>
        /// Recursive parsing function that handles VB-style statements.
        /// </summary>
        /// <returns>A <see cref="Statement"/> object that represents the parsed expression.</returns>
        private Statement ParseStatement()
        {
            return ParseStatement(new Statement());
        }
        /// <summary>
        /// The statements of a block form a singly linked list through _next. Each branch attaches
        /// the remaining statements to its own node, then links that node after stmt, and returns
        /// stmt.
        /// </summary>
        private Statement ParseStatement(Statement stmt)
        {
            //--------------------------------------------------
            // assignment
            if (_token._id == TKID.USER)
            {
                AssignStatement asg = new AssignStatement();
                asg._lValue = ParseAtom() as UserExpression;
                if (asg._lValue == null)
                {
                    Throw("Invalid assignment: 'lvalue' expected");
                }
                if (_token._id == TKID.EQ)
                {
                    // ParseExpression reads the token after '=', so the '=' token itself is
                    // skipped.
                    asg._expr = ParseExpression();//fails for '=' as terminating chars
                }
                else if (asg._lValue.ParmCnt > 1 && asg._lValue.Parm(asg._lValue.ParmCnt - 1) is ArrayList)
                {
                    asg._expr = asg._lValue;
                    asg._lValue = null;
                }
                else
                {
                    Throw("Invalid assignment: '=' expected");
                }
                if (ContinueStatement())
                {
                    ParseStatement(asg);
                }
                stmt._next = asg;
                return stmt;
            }

            //--------------------------------------------------
            // constant declaration
            if (_token._id == TKID.CONST)
            {
                GetToken();
                AssignStatement asg = new AssignStatement();
                asg._lValue = ParseAtom() as UserExpression;
                if (asg._lValue == null || _token._id != TKID.EQ)
                {
                    Throw("Invalid constant declaration: expected <name> = <value>");
                }
                // Only wrapped script values can be constants, so external objects cannot be
                // declared with Const.
                ScriptValueWrapper svw = asg._lValue.UserObject as ScriptValueWrapper;
                if (svw == null)
                {
                    Throw("Invalid constant declaration: expected <name> = <value>");
                }
                svw.IsConstant = true;
                asg._expr = ParseExpression();//fails for '=' as terminating chars
                if (ContinueStatement()) ParseStatement(asg);
                stmt._next = asg;
                return stmt;
            }

            //--------------------------------------------------
            // ignore "Dim" statements
            if (_token._id == TKID.DIM)
            {
                // A Dim line is skipped completely, and its names are registered lazily when they
                // are first used.
                AdvanceEOL();
                return ParseStatement(stmt);
            }

            //--------------------------------------------------
            // display message box
            if (_token._id == TKID.MSGBOX)
            {
                AssignStatement asg = new AssignStatement();
                asg._expr = ParseAtom();
                if (ContinueStatement()) ParseStatement(asg);
                stmt._next = asg;
                return stmt;
            }

            //--------------------------------------------------
            // if-then
            if (_token._id == TKID.IF)
            {
                IfStatement ifs = new IfStatement();
                ifs._tests.Add(ParseExpression());
                if (_token._id != TKID.THEN) 
                {
                    Throw("Invalid statement: 'Then' expected");
                }
                GetToken();
                ifs._blocks.Add(ParseStatement());
                while (_token._id == TKID.ELSEIF)
                {
                    ifs._tests.Add(ParseExpression());
                    GetToken();
                    ifs._blocks.Add(ParseStatement());
                }
                if (_token._id == TKID.ELSE)
                {
                    // Else is stored as one more branch whose test is the keyword "true". Branch
                    // tests are checked in order, so Else applies only after every previous test
                    // fails.
                    ifs._tests.Add(new Expression((Token)_keywordTbl["true"]));
                    GetToken();
                    ifs._blocks.Add(ParseStatement());
                }
                if (_token._id != TKID.ENDIF) 
                {
                    Throw("Invalid statement: 'EndIf' expected");
                }
                GetToken();
                if (ContinueStatement()) ParseStatement(ifs);
                stmt._next = ifs;
                return stmt;
            }

            //--------------------------------------------------
            // while loop
            if (_token._id == TKID.WHILE)
            {
                WhileStatement wst = new WhileStatement();
                wst._expr = ParseExpression();
                wst._body = ParseStatement();
                if (_token._id != TKID.WEND) 
                {
                    Throw("Invalid statement: 'Wend' expected");
                }
                GetToken();
                if (ContinueStatement()) ParseStatement(wst);
                stmt._next = wst;
                return stmt;
            }

            //--------------------------------------------------
            // for loop
            if (_token._id == TKID.FOR)
            {
                ForStatement forst = new ForStatement();
                GetToken();
                Statement s = ParseStatement();//assignment
                // The loop variable must come from exactly one assignment statement. A chained
                // statement or an expression call is rejected.
                if (s._next as AssignStatement != null && s._next._next == null) forst._for = (AssignStatement)s._next;
                if (forst._for == null) 
                {
                    Throw("Invalid statement: assignment expected after 'For'");
                }
                if (_token._id != TKID.TO) 
                {
                    Throw("Invalid statement: 'To' expected");
                }
                forst._to = ParseExpression();
                if (_token._id == TKID.STEP) 
                {
                    forst._step = ParseExpression();
                }
                forst._body = ParseStatement();
                if (_token._id != TKID.NEXT) 
                {
                    Throw("Invalid statement: 'Next' expected");
                }
                // Any text after Next on the same line, such as the loop variable name, is
                // skipped.
                AdvanceEOL();
                if (ContinueStatement()) ParseStatement(forst);
                stmt._next = forst;
                return stmt;
            }

            // reached the end: must be end-of-script
            return stmt;
        }

        // error callback, shows syntax error
        private void ThrowSyntax()
        {
            Throw("Syntax Error");
        }

        // show message and exit
        private void Throw(string msg)
        {
            Point errPos = GetErrorPosition();
            // The variable _lastLiteral is passed in both cases, so the format indexes stay
            // aligned. The second format simply does not use {1}.
            string lit = (_lastLiteral.Length > 0)
                ? string.Format("{0} (near '{1}' at line {2}, column {3}).", msg, _lastLiteral, errPos.Y, errPos.X)
                : string.Format("{0} (near line {2}, column {3}).", msg, _lastLiteral, errPos.Y, errPos.X);
            throw new ArgumentException(lit);
        }

        // gets line/column equivalent of the current error condition
        private Point GetErrorPosition()
        {
            Point errPos = new Point(1, 1);
            // The loop counts up to _ptr - 1, because _ptr has usually moved past the token that
            // caused the error. The column is 1-based.
            for (int i = 0; i < _ptr - 1; i++)
            {
                char c = _expr[i];
                if (c == '\n')
                {
                    errPos.Y++;
                    errPos.X = 1;
                }
                else
                {
                    errPos.X++;
                }
            }
            return errPos;
        }

        // used during parsing of statements to identify that a statement has ended
        bool ContinueStatement()
        {
            // These tokens end a block, so a nested ParseStatement returns to the caller that
            // expects them.
            return (_token._id != TKID.ELSE) &&
                (_token._id != TKID.ENDIF) &&
                (_token._id != TKID.NEXT) &&
                (_token._id != TKID.WEND) &&
                (_token._id != TKID.END);
        }

        //---------------------------------------------------------
        // grammar implementation

        // expression ::= logical 
        Expression ParseExpression()
        {
            // expressions are generally bounded by parentheses,
            // commas, or the end of the string
            GetToken();

            // parse the expression
            return ParseLogical(); 
        }

        // logical ::= compare { LOGICAL compare }
        // and, or
        Expression ParseLogical()
        {
            Expression expr = ParseCompare();
            while (_token._type == TKTYPE.LOGICAL)
            {
                Token tk = _token;
                GetToken();
                Expression rhs = ParseCompare();
                expr = new BinaryExpression(tk, expr, rhs);
            }
            return expr;
        }

        // compare ::= addsub { COMPARE addsub }
        Expression ParseCompare()
        {
            Expression expr = ParseAddSub();
            while (_token._type == TKTYPE.COMPARE)
            {
                Token tk = _token;
                GetToken();
                Expression rhs = ParseAddSub();
                expr = new BinaryExpression(tk, expr, rhs);
            }
            return expr;
        }

        // addsub ::= muldiv { ADDSUB muldiv }
        // +, -
        Expression ParseAddSub()
        {
            Expression expr = ParseMulDiv();
            while (_token._type == TKTYPE.ADDSUB) 
            {
                Token tk = _token;
                GetToken();
                Expression rhs = ParseMulDiv();
                expr = new BinaryExpression(tk, expr, rhs);
            }
            return expr;
        }

        // muldiv ::= power { MULDIV power }
        // *, /
        Expression ParseMulDiv()
        {
            Expression expr = ParsePower();
            while (_token._type == TKTYPE.MULDIV) 
            {
                Token tk = _token;
                GetToken();
                Expression rhs = ParsePower();
                expr = new BinaryExpression(tk, expr, rhs);
            }
            return expr;
        }

        // power ::= unary { POWER unary }
        // ^
        Expression ParsePower()
        {
            Expression expr = ParseUnary();
            while (_token._type == TKTYPE.POWER)
            {
                Token tk = _token;
                GetToken();
                Expression rhs = ParseUnary();
                expr = new BinaryExpression(tk, expr, rhs);
            }
            return expr;
        }

        // unary ::= { ADDSUB } atom
        // +, -, not
        Expression ParseUnary()
        {
            // A unary operator applies only to one atom, not to a power expression. For example,
            // -2^2 parses as (-2)^2, which is 4.
            if (_token._id == TKID.ADD || _token._id == TKID.SUB
                || _token._id == TKID.NOT)
            {
                Token tk = _token;
                GetToken();
                // Operators cannot be repeated: after the operator an atom is required, so "--1"
                // reaches ParseAtom with a SUB token and throws.
                return new UnaryExpression(tk, ParseAtom());
            }
            return ParseAtom();
        }

        // atom ::= { literal | built-in | user_obj | group }
        // 123.34, "hello", sin, x, (2 + 3)
        Expression ParseAtom()
        {
            Expression expr;
            switch (_token._type)
            {
                // parse literal atoms
                case TKTYPE.LIT:
                    expr = new Expression(_token);
                    break;

                // parse built-in functions
                case TKTYPE.BUILTIN:
                    Token tkFn = _token;
                    ArrayList fnParms = GetParameters();
                    int fnParmCnt = fnParms == null ? 0 : fnParms.Count;
                    if (tkFn._parmMin != -1 && fnParmCnt < tkFn._parmMin)
                    {
                        Throw(string.Format("Missing parameters in call to '{0}'.", tkFn._literal));
                    }
                    if (tkFn._parmMax != -1 && fnParmCnt > tkFn._parmMax)
                    {
                        Throw(string.Format("Too many parameters in call to '{0}'.", tkFn._literal));
                    }
                    expr = new ParmExpression(tkFn, fnParms);
                    break;

                // parse user objects
                case TKTYPE.USER:
                    Token tkObj = _token;

                    // look for members (i.e. color.r)
                    ArrayList fnOrMembers = GetMembers();

                    // check for parameters (i.e. color.invert(color.r))
                    if (fnOrMembers == null)
                    {
                        ArrayList parms = GetParameters();
                        if (parms != null)
                        {
                            fnOrMembers = new ArrayList();
                            fnOrMembers.Add(parms);
                        }
                    }

                    // done 
                    expr = new UserExpression(this, tkObj, fnOrMembers);
                    break;

                // handle sub-expressions in parenthesis
                // recursive call to ParseExpression takes us to the top of the precedence ladder...
                case TKTYPE.GROUP:
                    if (_token._id != TKID.OPEN)
                    {
                        Throw("Unbalanced parenthesis.");
                    }
                    GetToken();
                    // The group calls ParseLogical directly, because ParseExpression would consume
                    // the current token a second time.
                    expr = ParseLogical();
                    if (_token._id != TKID.CLOSE)
                    {
                        Throw("Unbalanced parenthesis.");
                    }
                    break;

                // don't know any other kinds of expressions...
                default:
                    ThrowSyntax();
                    return null;
            }
            // Every atom branch leaves _token on its last token, so the token after the atom is
            // read here in one place.
            GetToken();
            return expr;
        }
        // Token parsing

        // extracts the next token from the expression
        void GetToken()
        {
            // get a token to play with and check for line continuation
            GetTokenBase();
            // A line-continuation token is dropped, and the next real token is read in its place.
            if (_token._id == TKID.LINECONT)
            {
                GetToken();
                return;
            }
        }

        // get the next token from the string
        void GetTokenBase()
        {
            // eat white space
            while (_ptr < _len && _expr[_ptr] <= ' ')
            {
                _ptr++;
            }

            // check for end of expression
            if (_ptr < _len && _expr[_ptr] == '\'')
            {
                AdvanceEOL();
                return;
            }
            if (_ptr >= _len)
            {
                _token._type = TKTYPE.GROUP;
                _token._id = TKID.END;
                _token._literal = null;
                return;
            }

            // look for symbols
            char c = _expr[_ptr];
            // A '.' followed by a digit is the start of a number such as ".5", not a member
            // access. Any other non-alphanumeric character is looked up in the symbol table.
            if (!char.IsLetterOrDigit(c) && 
                (c != '.' || _ptr + 1 >= _len || !char.IsDigit(_expr[_ptr + 1])))
            {
                object o = _symbolTbl[c];
                if (o != null)
                {
                    _token = (Token)o;
                    _ptr++;
                    // The first character is looked up first. The code then tries to extend '<' or
                    // '>' into a two-character operator such as "<=" or "<>".
                    if (_ptr < _len && (c == '>' || c == '<'))
                    {
                        o = _symbolTbl[_expr.Substring(_ptr - 1, 2)];
                        if (o != null)
                        {
                            _token = (Token)o;
                            _ptr++;
                        }
                    }
                    return;
                }
            }

            // look for numbers
            if (char.IsDigit(c) || c == '+' || c == '-' || c == '.')
            {
                // get number
                bool period = false;
                bool exp = false;
                int i;
                for (i = 0; (i + _ptr) < _len; i++)
                {
                    c = _expr[_ptr + i];
                    if (char.IsDigit(c))
                    {
                        continue;
                    }
                    if (c == '.' && !period)
                    {
                        period = true;
                        continue;
                    }
                    if ((c == 'E' || c == 'e') && !exp)
                    {
                        exp = period = true;

                        // skip the sign of the exponent (a blank stands in past the end)
                        c = (_ptr + i + 1 < _len) ? _expr[_ptr + i + 1] : ' ';
                        if (c == '+' || c == '-')
                        {
                            i++;
                        }
                        continue;
                    }
                    break;
                }

                // return number
                string n = _expr.Substring(_ptr, i);
                _ptr += i;
                _token._type = TKTYPE.LIT;
                _token._id = TKID.NUMBER;
                // Numbers are parsed with the invariant culture, so '.' is always the decimal
                // separator.
                double d;
                _lastLiteral = n; // for error msgs...
                if (!double.TryParse(n, NumberStyles.Any, _cinfo, out d))
                {
                    ThrowSyntax();
                }
                _token._literal = d;

                // done
                return;
            }

            // look for strings
            if (c == '"')
            {
                // look for closing mark (ignore double-quote)
                int i;
                for (i = 1; i + _ptr < _len; i++)
                {
                    c = _expr[_ptr + i];
                    // A doubled quote "" inside a string is an escaped quote. It is skipped here
                    // and collapsed to a single quote below.
                    if (c == '"')
                    {
                        char cNext = i + _ptr < _len - 1 ? _expr[_ptr + i + 1] : ' ';
                        if (cNext != '\"')
                        {
                            break;
                        }
                        i++;
                    }
                }
                // This check only catches an unterminated string whose last character is not a
                // quote. For input ending in a single '"', c is still the quote after the loop.
                if (c != '"')
                {
                    Throw("Can't find matching quote.");
                }

                // return string
                string s = _expr.Substring(_ptr + 1, i - 1);
                _ptr += i + 1;
                _token._type = TKTYPE.LIT;
                _token._id = TKID.STRING;
                _token._literal = s.Replace("\"\"", "\"");
                _lastLiteral = s; // for error msgs...
                return;
            }

            // look for dates
            if (c == '#')
            {
                // look for closing mark
                int i;
                for (i = 1; i + _ptr < _len; i++)
                {
                    c = _expr[_ptr + i];
                    if (c == '#')
                    {
                        break;
                    }
                }
                if (c != '#')
                {
                    Throw("Missing pound sign ('#').");
                }

                // return date
                string dt = _expr.Substring(_ptr + 1, i - 1);
                _ptr += i + 1;
                _token._type = TKTYPE.LIT;
                _token._id = TKID.DATE;
                _token._literal = DateTime.Parse(dt, _cinfo);
                _lastLiteral = dt; // for error msgs...
                return;
            }

            // look for identifiers
            string id = GetIdentifier();
            if (id == null)
            {
                ThrowSyntax();
            }
            _lastLiteral = id;

            // check table of known identifiers
            if (_keywordTbl.Contains(id.ToLower(_cinfo)))
            {
                _token = (Token)_keywordTbl[id.ToLower(_cinfo)];
                return;
            }

            // must be something else...
            _token._type = TKTYPE.USER;
            _token._id = TKID.USER;
            // The resolved object is stored in the token itself. Unknown names are
            // auto-registered, so the object is created at parse time.
            _token._literal = this.GetScriptObject(id);

            if (_token._literal == null)
            {
                ThrowSyntax();
            }
        }

        // advances current position until we find CR or LF
        void AdvanceEOL()
        {
            while (_ptr < _len && (_expr[_ptr] != '\r' && _expr[_ptr] != '\n'))
            {
                _ptr++;
            }
            GetToken();
        }

        // extracts an identifier from the given string starting at the given position
        string GetIdentifier()
        {
            string id;
            char c = _expr[_ptr];

            // check for bracketed identifiers
            if (c == '[')
            {
                // Bracketed names such as [My Field] may contain spaces. A control character
                // before ']' fails the identifier.
                for (int i = 1; i + _ptr < _len; i++)
                {
                    c = _expr[_ptr + i];
                    if (c < ' ') //CR is \r = 0xD
                    {
                        return null;
                    }
                    if (c == ']')
                    {
                        id = _expr.Substring(_ptr + 1, i - 1);
                        _ptr += i + 1;
                        return id;
                    }
                }
                return null;
            }

            // look for regular identifiers
            if (!char.IsLetter(c) && c != '_') 
            {
                return null;
            }
            int i2;
            for (i2 = 1; i2 + _ptr < _len; i2++)
            {
                c = _expr[_ptr + i2];
                if (!char.IsLetterOrDigit(c) && c != '_')
                {
                    break;
                }
            }
            id = _expr.Substring(_ptr, i2);
            _ptr += i2;
            return id;
        }

        // gets a list of parameters
        ArrayList GetParameters()
        {
            // check whether we have a parameter list
            int ptrSave = _ptr;
            // The position and token are saved first. If no '(' follows, the lookahead is undone
            // and the name is not treated as a call.
            Token tkSave = _token;
            GetToken();
            if (_token._id != TKID.OPEN)
            {
                _ptr = ptrSave;
                _token = tkSave;
                return null;
            }

            // yes: check for empty one
            ptrSave = _ptr;
            GetToken();
            // An empty list "()" returns null, the same result as having no parentheses at all.
            if (_token._id == TKID.CLOSE)
            {
                return null;
            }
            _ptr = ptrSave;

            // get parameters separated by commas 
            ArrayList parms = new ArrayList();
            // Each argument is a full expression. ParseExpression reads its first token after the
            // '(' or ','.
            Expression expr = ParseExpression();
            parms.Add(expr);
            while (_token._id == TKID.COMMA)
            {
                expr = ParseExpression();
                parms.Add(expr);
            }

            // make sure the list ends with CP
            if (_token._id != TKID.CLOSE)
            {
                ThrowSyntax();
            }

            // return the list
            return parms;
        }

        // gets a (possibly empty) list of members
        ArrayList GetMembers()
        {
            int ptrSave = _ptr;
            Token tkSave = _token;
            GetToken();
            if (_token._id != TKID.MEMBER)
            {
                _ptr = ptrSave;
                _token = tkSave;
                return null;
            }

            // get members separated by periods 
            ArrayList members = new ArrayList();
            while (_token._id == TKID.MEMBER)
            {
                // check token ids
                string id = GetIdentifier();
                if (id == null)
                {
                    ThrowSyntax();
                }
                members.Add(id);

                // get member parameters
                ArrayList parms = GetParameters();
                // The argument list of a member is stored right after its name in the same list.
                // Consumers can tell calls from names by the type of each element.
                if (parms != null)
                {
                    members.Add(parms);
                }

                // next
                ptrSave = _ptr;
                GetToken();
            }
            // This undoes the final lookahead, which read one token past the last member.
            _ptr = ptrSave; // get rid of the last GetToken call...

            // return the list
            return members;
        }

        //---------------------------------------------------------
        // static (shared) methods

        // generic comparison: compares dynamically-typed objects
        internal static int Compare(TKID id, object o1, object o2)
        {
            int cmp = Compare(o1, o2);
            switch (id)
            {
                // Comparison results follow the VB convention for logical values: -1 means true
                // and 0 means false. For example, 5 > 3 gives cmp > 0, so the result is -1.
                case TKID.GT: return (cmp <= 0) ? 0 : -1;
                case TKID.LT: return (cmp >= 0) ? 0 : -1;
                case TKID.GE: return (cmp < 0) ? 0 : -1;
                case TKID.LE: return (cmp > 0) ? 0 : -1;
                case TKID.EQ: return (cmp != 0) ? 0 : -1;
                case TKID.NE: return (cmp == 0) ? 0 : -1;
            }
            return 0;
        }
        /// <summary>
        /// Null and DBNull count as equal to each other and sort before any other value. When the
        /// types differ, the operands are converted before IComparable.CompareTo is called. Operand
        /// pairs that no branch converts, such as double against int, reach CompareTo with mixed
        /// types.
        /// </summary>
        internal static int Compare(object o1, object o2)
        {
            // handle nulls and DBNulls
            if (o1 == null) o1 = DBNull.Value;
            if (o2 == null) o2 = DBNull.Value;
            // A null compared to a non-null value gives -1, so nulls always sort first.
            if (o1 == DBNull.Value)
            {
                return (o2 == DBNull.Value) ? 0 : -1;
            }
            if (o2 == DBNull.Value)
            {
                return (o1 == DBNull.Value) ? 0 : 1;
            }

            // if the types are different, try to convert them
            if (o1.GetType() != o2.GetType())
            {
                // convert between Date and String
                if (o1.GetType() == typeof(DateTime))
                {
                    try
                    {
                        o2 = DateTime.Parse(o2.ToString(), _cinfo);
                    }
                    catch
                    {
                        o1 = o1.ToString();
                        o2 = o2.ToString();
                    }
                }
                else if (o2.GetType() == typeof(DateTime))
                {
                    try
                    {
                        o1 = DateTime.Parse(o1.ToString(), _cinfo);
                    }
                    catch
                    {
                        o1 = o1.ToString();
                        o2 = o2.ToString();
                    }
                }

                // convert between strings and numbers
                else if (o1.GetType() == typeof(string))
                {
                    o2 = o2.ToString();
                }
                else if (o2.GetType() == typeof(string))
                {
                    o1 = o1.ToString();
                }
            }

            // ok, compare homogenous objects
            return ((IComparable)o1).CompareTo(o2);
        }

        // cast a value as a number
        internal static object CastNumber(object o)
        {
            // Null and DBNull become null, not 0, so callers must expect a null result.
            if (o == DBNull.Value || o == null)
            {
                return null;
            }
            if (o is int)
            {
                return ((double)(int)o);
            }
            if (o is short)
            {
                return ((double)(short)o);
            }
            if (o is decimal)
            {
                return ((double)(decimal)o);
            }
            if (o is double)
            {
                return ((double)o);
            }
            if (o is float)
            {
                return ((double)(float)o);
            }
            if (o is byte)
            {
                return ((double)(byte)o);
            }
            if (o is char)
            {
                return ((double)(char)o);
            }
            // VB truth values: True becomes -1 and False becomes 0.
            if (o is bool)
            {
                return (double)((bool)o ? -1 : 0);
            }
            // Any other value is tried as an invariant-culture number string. If that fails, the
            // original object is returned unchanged, so the result is not always a double.
            double v;
            string s = o.ToString();
            if (double.TryParse(s, NumberStyles.Any, _cinfo, out v))
            {
                return v;
            }
            return o;
        }

        // format the given object using the given format
        internal static string Format(object val, string fmt)
        {
            return Format(val, fmt, 1, 1);
        }

        // format the given object using the given format
        static Hashtable dn;
        /// <summary>
        /// The parameters fdw and fwy are not read. DatePart below always uses Sunday as the first
        /// day of the week and January 1 as the first week of the year.
        /// </summary>
        internal static string Format(object val, string fmt, int fdw, int fwy)
        {
            // This static table is built lazily and is published to dn only after it is complete.
            if (dn == null)
            {
                Hashtable _dn = new Hashtable(20, 0.5f);
                _dn.Add("d", 0);
                _dn.Add("y", 1);
                _dn.Add("h", 2);
                _dn.Add("n", 3);
                _dn.Add("m", 4);
                _dn.Add("q", 5);
                _dn.Add("s", 6);
                _dn.Add("w", 7);
                _dn.Add("ww", 8);
                _dn.Add("yyyy", 9);
                dn = _dn;
            }

            // special handling for null
            if (val == null)
            {
                if (fmt == null || fmt.IndexOf(';') < 0)
                {
                    return string.Empty;
                }
                else
                {
                    val = string.Empty;
                }
            }

            // now make sure we have a format
            if (fmt == null || fmt.Length == 0)
            {
                return (val is DateTime)
                    ? ((DateTime)val).ToShortDateString()
                    : val.ToString();
            }

            // date parts
            if (val is DateTime)
            {
                switch (fmt)
                {
                    case "d":
                    case "y":
                    case "h":
                    case "n":
                    case "m":
                    case "q":
                    case "s":
                    case "w":
                    case "ww":
                    case "yyyy":
                        return ((int)Microsoft.VisualBasic.DateAndTime.DatePart(
                            fmt, val, Microsoft.VisualBasic.FirstDayOfWeek.Sunday,
                            Microsoft.VisualBasic.FirstWeekOfYear.Jan1
                                )).ToString(_cinfo);
                }
            }

            // if we have a sub-format for strings, honor it
            int iScore = fmt.IndexOf(';');
            if (val is string && iScore > -1)
            {
                if (((string)val).Length == 0)
                {
                    return fmt.Substring(iScore + 1);
                }
                else
                {
                    fmt = fmt.Substring(0, iScore);
                }
            }

            // if we have string cast, apply it
            if (val is string)
            {
                if (fmt.IndexOf('>') > -1)
                {
                    return val.ToString().ToUpper(_cinfo);
                }
                if (fmt.IndexOf('<') > -1)
                {
                    return val.ToString().ToLower(_cinfo);
                }
            }

            // check whether we are padding a string value
            string ret = string.Empty;
            // Each '@' is replaced by the next character of the value, and other format characters
            // are copied as they are. Output stops when either the format or the value runs out.
            // For example, "(@@@) @@@" applied to "555123" gives "(555) 123".
            if (fmt.IndexOf('@') > -1)
            {
                int ph = 0;
                string sItem = val.ToString();
                for (int fh = 0; fh < fmt.Length && ph < sItem.Length; fh++)
                {
                    char c = fmt[fh];
                    if (c == '@')
                    {
                        c = sItem[ph++];
                    }
                    ret += c;
                }
                return ret;
            }

            // adjust format for named formats
            if (string.Compare(fmt, "Date", true, _cinfo) == 0)
            {
                fmt = "Short Date";
            }
            if (string.Compare(fmt, "Time", true, _cinfo) == 0)
            {
                fmt = "H:mm";
            }
            if (string.Compare(fmt, "Medium Date", true, _cinfo) == 0)
            {
                fmt = "dd-MMM-yy";
            }
            if (string.Compare(fmt, "$", true, _cinfo) == 0)
            {
                fmt = "Currency";
            }
            if (string.Compare(fmt, "Percentage", true, _cinfo) == 0)
            {
                fmt = "Percent";
            }
            if (string.Compare(fmt, "Yes/No", true, _cinfo) == 0)
            {
                fmt = "True;False";
            }

            // handle True;False format 
            if (fmt.IndexOf(';') > 0 && val is bool)
            {
                val = CastNumber(val);
                val = ((val != null) && ((double)val) != 0) ? 1 : -1;
            }

            // let the darn thing format the value
            try
            {
                // VB Format throws on values it cannot handle. The fallback returns the format
                // text itself, so a bad format shows up in the output instead of throwing.
                ret = Strings.Format(val, fmt);
            }
            catch
            {
                // return the format itself (sort of a last resort...)
                ret = fmt;
            }
            return ret;
        }
    }

    // expression description
    internal class Expression
    {
        internal Token _token;

        // constructors
        internal Expression()
        {
        }
        internal Expression(Token tk)
        {
            _token = tk;
        }

        // abstract Evaluate
        public virtual object Evaluate()
        {
            // The base Expression only evaluates literals. Every other kind of node must override
            // Evaluate.
            if (_token._type != TKTYPE.LIT)
            {
                throw new ArgumentException("Bad expression.");
            }
            return _token._literal;
        }

        // return the string version of the object
        public override string ToString()
        {
            return _token._literal.ToString();
        }

        // casts an object as double
        internal static double CDbl(object o)
        {
            // check for string values
            if (o is string)
            {
                string s = (string)o;
                // The strings "true" and "false" are matched ignoring case under the current
                // culture, and map to the VB values -1 and 0.
                if (string.Compare(s, "true", true, CultureInfo.CurrentCulture) == 0)
                {
                    return -1;
                }
                if (string.Compare(s, "false", true, CultureInfo.CurrentCulture) == 0)
                {
                    return 0;
                }
            }

            // check for numeric values
            if (o is double)
            {
                return (double)o;
            }
            if (o is int)
            {
                return ((int)o);
            }
            if (o is bool)
            {
                return (bool)o ? -1 : 0;
            }

            // check for null values
            if (o == null || o == DBNull.Value)
            {
                return 0.0;
            }

            // must be a string representation of a number...
            return double.Parse(o.ToString(), NumberStyles.Any, CultureInfo.InvariantCulture);
        }
    }

    // unary operators (+, -, not)
    internal class UnaryExpression : Expression
    {
        internal Expression _expr;

        // constructors
        internal UnaryExpression(
            Token tk, Expression expr)
            : base()
        {
            _token = tk;
            _expr = expr;
        }

        // evaluate operator
        public override object Evaluate()
        {
            object val = _expr.Evaluate();
            switch (_token._id)
            {
                case TKID.ADD:
                    // The operand is converted to a double with CDbl, so any numeric or logical
                    // value is accepted.
                    return (CDbl(val));
                case TKID.SUB:
                    return (-CDbl(val));
                case TKID.NOT:
                    // Not is a bitwise complement on the value truncated to int. This keeps VB logic
                    // consistent: ~0 is -1 and ~-1 is 0.
                    return (~(int)CDbl(val));
            }
            throw new ArgumentException("Bad expression.");
        }
    }

    // binary expressions (+, -, *, /, %, <, >, +, -, !, &, ...)
    internal class BinaryExpression : Expression
    {
        internal Expression _left;   // left parameter
        internal Expression _right;  // right parameter

        // constructors
        internal BinaryExpression(Token tk, Expression exprLeft, Expression exprRight)
            : base()
        {
            _token = tk;
            _left = exprLeft;
            _right = exprRight;
        }

        // evaluate operator
        public override object Evaluate()
        {
            object b1 = _left.Evaluate();
            object b2 = _right.Evaluate();
            // Concatenation keeps the original operand types. Every other operator first converts
            // numeric-looking values with CastNumber, so "2" + 3 gives 5.
            if (_token._id != TKID.CONCAT)
            {
                b1 = ScriptEngine.CastNumber(b1);
                b2 = ScriptEngine.CastNumber(b2);
            }
            switch (_token._id)
            {
                case TKID.AND:
                    // And/Or are bitwise on values truncated to int, which matches VB logic when
                    // the operands are -1 and 0. A null operand makes the (double) unboxing cast
                    // throw.
                    return (int)(double)b1 & (int)(double)b2;
                case TKID.OR:
                    return (int)(double)b1 | (int)(double)b2;
                case TKID.GT:
                case TKID.LT:
                case TKID.GE:
                case TKID.LE:
                case TKID.EQ:
                case TKID.NE:
                    return ScriptEngine.Compare(_token._id, b1, b2);
                case TKID.ADD:
                    // '+' switches to concatenation when either side is still a string after
                    // CastNumber, meaning the string did not parse as a number.
                    if (b1 is string || b2 is string)
                    {
                        if (b1 == null) b1 = string.Empty;
                        if (b2 == null) b2 = string.Empty;
                        return ConcatString(b1) + ConcatString(b2);
                    }
                    return CDbl(b1) + CDbl(b2);
                case TKID.SUB:
                    return CDbl(b1) - CDbl(b2);
                case TKID.CONCAT:
                    if (b1 == null) b1 = string.Empty;
                    if (b2 == null) b2 = string.Empty;
                    return ConcatString(b1) + ConcatString(b2);
                case TKID.MUL:
                    return CDbl(b1) * CDbl(b2);
                case TKID.DIV:
                    return CDbl(b1) / CDbl(b2);
                case TKID.DIVINT:
                    // The quotient is truncated toward zero. For example, -7 \ 2 gives -3.
                    return ((double)(int)(CDbl(b1) / CDbl(b2)));
                case TKID.MOD:
                    // The remainder follows the sign of the dividend and is truncated to an
                    // integer. For example, -7 Mod 2 gives -1.
                    return ((double)(int)(CDbl(b1) % CDbl(b2)));
                case TKID.POW:
                    return Math.Pow(CDbl(b1), CDbl(b2));
            }
            throw new System.ArgumentException("Bad expression.");
        }
        string ConcatString(object o)
        {
            // Dates are concatenated using the "Short Date" format, not DateTime.ToString.
            return (o is DateTime)
                ? ScriptEngine.Format(o, "Short Date")
                : o.ToString();
        }
        public override string ToString()
        {
            return "(" + _left.ToString() + _token._literal.ToString() + _right.ToString() + ")";
        }
    }
}
