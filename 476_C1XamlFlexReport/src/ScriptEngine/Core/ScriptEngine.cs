// The report script engine's parser and its value conversions (a VBScript-like language: expressions, If, For, While,
// Sub and Function). No file of 476 holds it; the parser is taken from the older report engine's script engine
// (155_C1, C1.TalleRen.Util.ScriptEngine.ScriptEngine), whose tokens and expression nodes this engine's files share.
// What this engine's callers add is written from them: the evaluation context (Context, Culture, EvaluateTags), the
// culture-aware conversions its expressions call (ToDbl, TryToDbl, ToInt, ToDateTime, ValueToString, Compare) and the
// identifier comparison and value display used in messages. Names the script does not declare are resolved by the
// context, which keeps its own cache.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

#if WINFORMS
namespace C1.Win.FlexReport.ScriptEngine
#else
namespace C1.Xaml.FlexReport.ScriptEngine
#endif
{
	internal class ScriptEngine
	{
		#region object model
		private string _expr;
		private int _len;
		private int _ptr;
		private Token _token;
		private string _lastLiteral;
		private string _moduleName;
		private bool _isGlobal;
		private bool _addedProcedure;

		/// <summary>
		/// The context the engine evaluates in: it resolves the names the script does not declare and gives the culture.
		/// The engine is shared by a report and its subreports, so each context sets itself here around its calls.
		/// </summary>
		public ScriptEngineContext Context { get; set; }

		/// <summary>
		/// While set, the objects that know their value only in the second pass (page numbers and counts) give their
		/// tag instead of a value.
		/// </summary>
		public bool EvaluateTags { get; set; }

		/// <summary>The culture values are converted with: the context's, else the current one.</summary>
		public CultureInfo Culture
		{
			get { return Context != null ? Context.Culture : CultureInfo.CurrentCulture; }
		}

		public virtual object GetObjectByName(string name)
		{
			return Context != null ? Context.GetObjectByName(name) : null;
		}

		public virtual object GetObjectValue(UserExpression expr)
		{
			return expr.GetObjectValue();
		}

		public virtual void SetObjectValue(UserExpression expr, object val)
		{
			expr.SetObjectValue(val);
		}

		/// <summary>
		/// The contexts keep their own caches (a data field's value changes with the current record), so the objects
		/// they give are not kept by the engine.
		/// </summary>
		public virtual bool CacheUserObjects { get { return false; } }


		public virtual bool IgnoreCachedObject(string name) { return false; }
		#endregion

		#region script objects

		// reset script engine to its default state
		public void Reset()
		{
			_objects.Clear();
			AddScriptObject("vbCr", "\x0d");
			AddScriptObject("vbCrLf", "\x0d\x0a");
			AddScriptObject("vbLf", "\x0a");
			AddScriptObject("vbFormFeed", "\x0c");
			AddScriptObject("vbNewLine", "\x0d\x0a");
			AddScriptObject("vbNullChar", "\x00");
			AddScriptObject("vbTab", "\x09");
			AddScriptObject("vbVerticalTab", "\x0b");
			AddScriptObject("vbBlack", 0x000000); // &H00000000&
			AddScriptObject("vbRed", 0x0000ff); // &H000000FF&
			AddScriptObject("vbGreen", 0x00ff00); // &H0000FF00&
			AddScriptObject("vbYellow", 0x00ffff); // &H0000FFFF&
			AddScriptObject("vbBlue", 0xff0000); // &H00FF0000&
			AddScriptObject("vbMagenta", 0xff00ff); // &H00FF00FF&
			AddScriptObject("vbCyan", 0xffff00); // &H00FFFF00&
			AddScriptObject("vbWhite", 0xffffff); // &H00FFFFFF&
			AddScriptObject("vbEmpty", 0);
			AddScriptObject("vbNull", 1);
			AddScriptObject("vbInteger", 2);
			AddScriptObject("vbLong", 3);
			AddScriptObject("vbSingle", 4);
			AddScriptObject("vbDouble", 5);
			AddScriptObject("vbCurrency", 6);
			AddScriptObject("vbDate", 7);
			AddScriptObject("vbString", 8);
			AddScriptObject("vbObject", 9);
			AddScriptObject("vbError", 10);
			AddScriptObject("vbBoolean", 11);
			AddScriptObject("vbVariant", 12);
			AddScriptObject("vbDataObject", 13);
			AddScriptObject("vbDecimal", 14);
			AddScriptObject("vbByte", 17);
			AddScriptObject("vbArray", 0x2000);

			AddScriptObject("vbOKOnly", 0);
			AddScriptObject("vbOKCancel", 1);
			AddScriptObject("vbAbortRetryIgnore", 2);
			AddScriptObject("vbYesNoCancel", 3);
			AddScriptObject("vbYesNo", 4);
			AddScriptObject("vbRetryCancel", 5);
			AddScriptObject("vbCritical", 16);
			AddScriptObject("vbQuestion", 32);
			AddScriptObject("vbExclamation", 48);
			AddScriptObject("vbInformation", 64);
			AddScriptObject("vbDefaultButton1", 0);
			AddScriptObject("vbDefaultButton2", 256);
			AddScriptObject("vbDefaultButton3", 512);
			AddScriptObject("vbDefaultButton4", 768);
			AddScriptObject("vbApplicationModal", 0);
			AddScriptObject("vbSystemModal", 4096);
		}

		// Add a named object to this script. The object won't have a value until you set it.
		public void AddScriptObject(string name)
		{
			_objects[name.ToLower(_cinfo)] = new ScriptValueWrapper(name);
		}
		// Add a named object to this script, with a given value.
		public void AddScriptObject(string name, object value)
		{
			// wrap value types as objects
			if (value == null || value is string || value.GetType().IsValueType)
			{
				value = new ScriptValueWrapper(name, value);
			}

			// add object to collection
			_objects[name.ToLower(_cinfo)] = value;
		}

		private object GetScriptObject(string name)
		{
			name = name.ToLower(_cinfo);

			// check procedure table
			ProcedureWrapper pw = FindProcedure(name);
			if (pw != null)
			{
				return pw;
			}

			// check table of registered objects
			object v;
			// Objects cached in _objects can be bypassed per name. Unresolved names fall back to
			// GetObjectByName, and if that also fails a new empty ScriptValueWrapper is created,
			// so an unknown identifier never resolves to null.
			if (!IgnoreCachedObject(name))
			{
				v = _objects[name];
				if (v != null)
				{
					return v;
				}
			}

			// if not found, try GetObjectByName
			v = GetObjectByName(name);
			if (v != null)
			{
				if (CacheUserObjects)
				{
					// Add, unlike the indexer, throws if the key already exists. That happens when
					// IgnoreCachedObject is true for a name that is already cached and
					// CacheUserObjects is also true.
					_objects.Add(name, v);
				}
				return v;
			}

			// create the object?
			v = _objects[name];
			if (v == null)
			{
				v = new ScriptValueWrapper(name);
				_objects[name] = v;
			}

			// and return it
			return v;
		}
		#endregion

		#region procedures
		void AddProcedure(ProcedureWrapper procedure)
		{
			// Module procedures are keyed as "module.name" and globals as bare "name".
			// FindProcedure tries the module key first, so a module procedure hides a global one
			// with the same name.
			string name = (_isGlobal ? "" : _moduleName + ".") + procedure.Statement.Name;
			_procedureTbl[name] = procedure;
			_addedProcedure = true;
		}

		ProcedureWrapper FindProcedure(string name)
		{
			// special treatment for procedures because we need to know
			// whether they belong to the global module or to the current one.
			// we need to store procedures using a 'modulename.procname' key (global procedures don't require the initial qualification).
			// here, when searching for a procedure, we check the module-specific key first
			string key = _moduleName + "." + name;
			ProcedureWrapper procedure = _procedureTbl[key] as ProcedureWrapper; // look for 'modulename.procname'
			if (procedure != null)
			{
				return procedure;
			}
			return _procedureTbl[name] as ProcedureWrapper; // or, just 'procname'
		}

		public string[] GetSubs()
		{
			return GetSubs(false);
		}
		public string[] GetSubs(bool globalsOnly)
		{
			return GetProcedures(GetProcedureMode.Subs, globalsOnly);
		}
		public string[] GetFunctions()
		{
			return GetFunctions(false);
		}
		public string[] GetFunctions(bool globalsOnly)
		{
			return GetProcedures(GetProcedureMode.Functions, globalsOnly);
		}
		public enum GetProcedureMode
		{
			All,
			Subs,
			Functions
		}
		public string[] GetProcedures(GetProcedureMode mode, bool globalsOnly)
		{
			// procedures are stored in _procedureTbl using keys that look
			// like this 'modulname.procname' (or just 'procname' for globals)
			// get procedures from this module (global procedures don't have the modulename prefix)
			List<string> list = new List<string>();
			foreach (DictionaryEntry de in _procedureTbl)
			{
				// filter by mode
				if (mode == GetProcedureMode.All || (mode == GetProcedureMode.Functions) == ((de.Value as ProcedureWrapper).CanReturnValue))
				{
					// get procedure name (stripping module name if necessary)
					string key = null;
					string procName = de.Key as string;
					if (!procName.Contains("."))
					{
						key = procName; // global
					}
					else if (!globalsOnly)
					{
						int dot = procName.LastIndexOf('.');
						if (procName.Substring(0, dot) == _moduleName)
						{
							key = procName.Substring(dot + 1);
						}
					}
					if (key != null)
					{
						// filter
						ProcedureStatement ps = (de.Value as ProcedureWrapper).Statement;
						int parms = ps.Params != null ? ps.Params.Count : 0;
						string param = key + "(";
						// Each entry shows one comma per extra parameter: three parameters give
						// "name(,,)" and zero or one give "name()".
						for (int i = 0; i < parms - 1; i++)
						{
							param += ",";
						}
						param += ")";
						list.Add(param);
					}
				}
			}
			return list.ToArray();
		}
		#endregion
		#region parsing


		public Expression ParseExpression(Script script)
		{
			// initialize
			_moduleName = script.ModuleName;
			_isGlobal = script.IsGlobal;
			_expr = script.Expression;
			_len = _expr.Length;
			_ptr = 0;
			_lastLiteral = string.Empty;

			// parse
			Expression expr = ParseExpression();

			// make sure that the expression is complete (no extra characters at the end)
			if (_token._id != TKID.END)
			{
				Throw();
			}
			return expr;
		}

		public virtual object Evaluate(string strExpression)
		{
			return ParseExpression(new Script(strExpression)).Evaluate();
		}
		public Statement ParseStatement(Script script, bool checkSyntaxOnly)
		{
			// initialize
			_moduleName = script.ModuleName;
			_isGlobal = script.IsGlobal;
			_expr = PreProcess(script.Expression ?? string.Empty); // a report with no global scripts parses them as empty
			_len = _expr.Length;
			_ptr = 0;
			_lastLiteral = string.Empty;
			_addedProcedure = false;

			// saveProcedCollection (for checkSyntaxOnly)
			Hashtable savedPrcTbl = new Hashtable();
			// Global scripts start a fresh procedure table, so parsing a global script drops every
			// procedure registered by earlier scripts, module ones included.
			if (_isGlobal)
			{
				if (checkSyntaxOnly)
				{
					savedPrcTbl = _procedureTbl;
				}
				_procedureTbl = new Hashtable();
			}
			else if (checkSyntaxOnly)
			{
				// For a syntax-only check of a module script, procedures registered while parsing
				// are discarded in the finally block. savedPrcTbl holds a copy of the table, and
				// that copy is restored even when parsing throws.
				savedPrcTbl = (Hashtable)_procedureTbl.Clone();
			}

			Statement root = null;
			try
			{
				// parse
				GetToken();
				root = ParseStatement();

				// make a second pass if procedures were declared
				// this is so we can reference procedures before they're declared
				if (_addedProcedure)
				{
					// The second pass re-reads from the start so calls to a Sub or Function
					// declared further down resolve to its ProcedureWrapper; on the first pass
					// such names become plain script objects and their argument counts are not
					// checked.
					_ptr = 0;
					_lastLiteral = string.Empty;
					GetToken();
					root = ParseStatement();
				}

				// make sure that the statement is valid (no extra characters at the end)
				if (_token._id != TKID.END)
				{
					Throw(Strings.ScriptEngineUnexpectedEndOfExpression);
				}
			}
			finally
			{
				if (checkSyntaxOnly)
				{
					_procedureTbl = savedPrcTbl;
				}
			}
			// done
			return root;
		}

		// Get rid of colons and line-continuation markers
		private string PreProcess(string str)
		{
			// replace ':' with '\n', except in strings and comments
			if (str.IndexOf(':') > -1)
			{
				StringBuilder s = new StringBuilder();
				bool fQuote = false;
				bool fComment = false;
				for (int i = 0; i < str.Length; i++)
				{
					char c = str[i];
					// A quote character starts a comment only outside a string. Both flags reset
					// at each line break, so an unclosed string or a comment never spans lines.
					if (c == '\'' && !fQuote)
					{
						fComment = true;
					}
					if (c == '"')
					{
						fQuote = !fQuote;
					}
					if (c == '\r' || c == '\n')
					{
						fQuote = fComment = false;
					}
					if (!fComment)
					{
						// Colons outside strings split statements onto separate lines; comment
						// text is dropped entirely, so a colon inside a comment cannot split a
						// line.
						if (c == ':' && !fQuote)
						{
							s.Append("\r\n");
						}
						else
						{
							s.Append(c);
						}
					}
				}
				str = s.ToString();
			}

			// add 'EndIf' to any single-line if...then...else statements
			str = _rxIf.Replace(str + "\r\n", "${stmt} EndIf\r\n");
			str = _rxEndIf.Replace(str, "EndIf");

			// done
			return str;
		}

		public virtual void Execute(string strStatement)
		{
			Execute(new Script(strStatement));
		}
		public virtual void Execute(Script script)
		{
			ParseStatement(script, false).Execute(this);
		}

		Statement ParseStatement()
		{
			return ParseStatement(new Statement());
		}
		Statement ParseStatement(Statement stmt)
		{
			if (_token._id == TKID.USER)
			{
				AssignStatement stmtT = new AssignStatement();
				stmtT._lValue = ParseAtom(false) as UserExpression;
				if (stmtT._lValue == null)
				{
					Throw(Strings.ScriptEnginelvalueExpected);
				}
				//*** [_user_] = [_expr_]
				if (_token._id == TKID.EQ)
				{
					stmtT._expr = ParseExpression();
				}
				//*** [CALL] [_user_]
				else
				{
					stmtT._expr = stmtT._lValue;
					stmtT._lValue = null;
				}
				if (ContinueStatement())
				{
					ParseStatement(stmtT);
				}
				stmt._next = stmtT;
				return stmt;
			}
			//*** CONST [_user_] = [_expr_]
			else if (_token._id == TKID.CONST)
			{
				GetToken();
				AssignStatement stmtT = new AssignStatement();
				stmtT._lValue = ParseAtom() as UserExpression;
				if (stmtT._lValue == null || _token._id != TKID.EQ)
				{
					Throw(Strings.ScriptEngineInvalidConstantDeclaration);
				}
				ScriptValueWrapper w = stmtT._lValue.UserObject as ScriptValueWrapper;
				if (w == null)
				{
					Throw(Strings.ScriptEngineInvalidConstantDeclaration);
				}
				w.IsConstant = true;
				stmtT._expr = ParseExpression();
				if (ContinueStatement())
				{
					ParseStatement(stmtT);
				}
				stmt._next = stmtT;
				return stmt;
			}
			//*** DIM [...]
			else if (_token._id == TKID.DIM)
			{
				AdvanceEOL();
				return ParseStatement(stmt);
			}
			//*** MSGBOX
			else if (_token._id == TKID.MSGBOX)
			{
				AssignStatement stmtMsgBox = new AssignStatement();
				stmtMsgBox._expr = ParseAtom();
				if (ContinueStatement())
				{
					ParseStatement(stmtMsgBox);
				}
				stmt._next = stmtMsgBox;
				return stmt;
			}
			//*** IF [_expr_] Then ...
			else if (_token._id == TKID.IF)
			{
				IfStatement stmtIf = new IfStatement();

				// if...[Then]...
				stmtIf._tests.Add(ParseExpression());
				if (_token._id != TKID.THEN)
				{
					Throw(Strings.ScriptEngineThenExpected);
				}
				GetToken();
				stmtIf._blocks.Add(ParseStatement());

				// elseif...[Then]...
				while (_token._id == TKID.ELSEIF)
				{
					stmtIf._tests.Add(ParseExpression());
					GetToken();
					stmtIf._blocks.Add(ParseStatement());
				}

				// else....
				if (_token._id == TKID.ELSE)
				{
					// Else is stored as one more test that is always true, so evaluation simply
					// takes the first block whose test passes.
					stmtIf._tests.Add(new Expression(this, (Token)_keywordTbl["true"]));
					GetToken();
					stmtIf._blocks.Add(ParseStatement());
				}

				// endif
				if (_token._id != TKID.ENDIF)
				{
					Throw(Strings.ScriptEngineEndIfExpected);
				}
				GetToken();

				// continue
				if (ContinueStatement())
				{
					ParseStatement(stmtIf);
				}

				stmt._next = stmtIf;
				return stmt;
			}
			//***	WHILE [_expr_] ...
			else if (_token._id == TKID.WHILE)
			{
				WhileStatement stmtWhile = new WhileStatement();

				// while...
				stmtWhile._expr = ParseExpression();
				stmtWhile._body = ParseStatement();

				// wend
				if (_token._id != TKID.WEND)
				{
					Throw(Strings.ScriptEngineWendExpected);
				}
				GetToken();

				// continue
				if (ContinueStatement())
				{
					ParseStatement(stmtWhile);
				}

				stmt._next = stmtWhile;
				return stmt;
			}
			//***	FOR [_assign_] TO [_expr_] ...
			else if (_token._id == TKID.FOR)
			{
				ForStatement stmtFor = new ForStatement();

				// for...
				GetToken();
				Statement sT = ParseStatement();
				// The loop header must parse to exactly one assignment; Dim, If or chained
				// statements in that position are rejected.
				if (sT._next is AssignStatement && sT._next._next == null)
				{
					stmtFor._for = (AssignStatement)sT._next;
				}
				if (stmtFor._for == null)
				{
					Throw(Strings.ScriptEngineAssignmentAfterForExpected);
				}
				if (_token._id != TKID.TO)
				{
					Throw(Strings.ScriptEngineToExpected);
				}
				stmtFor._to = ParseExpression();
				if (_token._id == TKID.STEP)
				{
					stmtFor._step = ParseExpression();
				}
				stmtFor._body = ParseStatement();

				// Next
				if (_token._id != TKID.NEXT)
				{
					Throw(Strings.ScriptEngineNextExpected);
				}
				AdvanceEOL();

				// continue
				if (ContinueStatement())
				{
					ParseStatement(stmtFor);
				}

				stmt._next = stmtFor;
				return stmt;
			}
			//*** CALL [_user_]
			else if (_token._id == TKID.CALL)
			{
				AssignStatement stmtCall = new AssignStatement();
				GetToken();
				stmtCall._lValue = ParseAtom() as UserExpression;
				if (stmtCall._lValue == null)
				{
					Throw(Strings.ScriptEnginelvalueExpected);
				}
				stmtCall._expr = stmtCall._lValue;
				stmtCall._lValue = null;

				// continue
				if (ContinueStatement())
				{
					ParseStatement(stmtCall);
				}

				stmt._next = stmtCall;
				return stmt;
			}
			//*** SUB [_name_] ... END SUB
			else if (_token._id == TKID.SUB)
			{
				ProcedureStatement stmtSub = new ProcedureStatement();

				// SUB...[TokenName]...(...)
				GetToken();
				if (_token._id != TKID.USER)
				{
					Throw(Strings.ScriptEngineNameOfSubExpected);
				}
				stmtSub.Name = _lastLiteral;
				stmtSub.Params = GetParameters(true);
				AddProcedure(new ProcedureWrapper(stmtSub, false));
				GetToken();

				// body...
				stmtSub.Body = ParseStatement();

				// done
				if (_token._id != TKID.ENDSUB)
				{
					Throw(Strings.ScriptEngineEndSubExpected);
				}
				GetToken();

				// continue
				if (ContinueStatement())
				{
					ParseStatement(stmtSub);
				}

				stmt._next = stmtSub;
				return stmt;
			}
			//*** FUNCTION [_name_] ... END FUNCTION
			else if (_token._id == TKID.FUNCTION)
			{
				ProcedureStatement stmtFunction = new ProcedureStatement();

				// FUNCTION...[TokenName]...(...)
				GetToken();
				if (_token._id != TKID.USER)
				{
					Throw(Strings.ScriptEngineNameOfFunctionExpected);
				}
				stmtFunction.Name = _lastLiteral;
				stmtFunction.Params = GetParameters(true);
				AddProcedure(new ProcedureWrapper(stmtFunction, true));
				GetToken();

				// body...
				stmtFunction.Body = ParseStatement();

				// done
				if (_token._id != TKID.ENDFUNCTION)
				{
					Throw(Strings.ScriptEngineEndFunctionExpected);
				}
				GetToken();

				// continue
				if (ContinueStatement())
				{
					ParseStatement(stmtFunction);
				}

				stmt._next = stmtFunction;
				return stmt;
			}

			// nothing
			return stmt;
		}

		private void Throw()
		{
			Throw(Strings.ScriptEngineSyntaxError);
		}
		private void Throw(string msg)
		{
			Throw(msg, null);
		}
		private void Throw(string fmt, object param)
		{
			// The position is reported one character back, skipping trailing whitespace, as a
			// 1-based line and column. Lines are counted by '\n' only.
			int line, column;
			GetErrorPosition(_ptr - 1, out line, out column);
			string msg = string.Format(fmt, param);
			throw new ScriptException(msg, _lastLiteral, line, column);
		}

		void GetErrorPosition(int pos, out int line, out int column)
		{
			// step back to the non-whitespace
			while (pos > 0 && char.IsWhiteSpace(_expr, pos))
			{
				pos--;
			}

			// now scan expression until pos, updating row and column count
			line = 1;
			column = 1;
			for (int i = 0; i < pos; i++)
			{
				if (_expr[i] == '\n')
				{
					line++;
					column = 1;
				}
				else
				{
					column++;
				}
			}

		}
		/// <summary>
		/// These tokens end a statement list and hand control back to the enclosing If, For or
		/// While, or end the script.
		/// </summary>
		bool ContinueStatement()
		{
			switch (_token._id)
			{
				case TKID.ELSE:
				case TKID.ENDIF:
				case TKID.NEXT:
				case TKID.WEND:
				case TKID.END:
					return false;
			}
			return true;
		}

		// <expresion> ::= <logicalterm> | <logicalterm> And <logicalterm> | <logicalterm> Or <logicalterm> | <logicalterm> XOr <logicalterm>
		Expression ParseExpression()
		{
			GetToken();
			return ParseLogical();
		}

		// parse logical terms (AND and OR)
		// <logicalterm> ::= <compareterm> And <compareterm> | <compareterm> Or <compareterm> | <compareterm> XOr <compareterm>
		Expression ParseLogical()
		{
			Expression x = ParseCompare(); // get term on the left side
			while (_token._type == TKTYPE.LOGICAL)
			{
				// get operator token
				Token token = _token;

				// get Right term
				GetToken();
				Expression right = ParseCompare();

				// build left-associative node
				x = new BinaryExpression(this, token, x, right);
			}
			return x;
		}
		// parse comparison expression (< <= > >= = <>)
		Expression ParseCompare()
		{
			Expression x = ParseAddSub();
			while (_token._type == TKTYPE.COMPARE)
			{
				Token t = _token;
				GetToken();
				Expression rExpr = ParseAddSub();
				x = new BinaryExpression(this, t, x, rExpr);
			}
			return x;
		}
		// parse Add/Subtract
		Expression ParseAddSub()
		{
			Expression x = ParseMulDiv();
			while (_token._type == TKTYPE.ADDSUB)
			{
				Token t = _token;
				GetToken();
				Expression rExpr = ParseMulDiv();
				x = new BinaryExpression(this, t, x, rExpr);
			}
			return x;
		}
		// parse Multiply/Divide
		Expression ParseMulDiv()
		{
			Expression x = ParsePower();
			while (_token._type == TKTYPE.MULDIV)
			{
				Token t = _token;
				GetToken();
				Expression rExpr = ParsePower();
				x = new BinaryExpression(this, t, x, rExpr);
			}
			return x;
		}
		// parse Power
		Expression ParsePower()
		{
			Expression x = ParseUnary();
			while (_token._type == TKTYPE.POWER)
			{
				Token t = _token;
				GetToken();
				Expression rExpr = ParseUnary();
				x = new BinaryExpression(this, t, x, rExpr);
			}
			return x;
		}
		// parse unary +,-
		Expression ParseUnary()
		{
			if (_token._id == TKID.ADD || _token._id == TKID.SUBTRACT || _token._id == TKID.NOT)
			{
				Token t = _token;
				GetToken();
				return new UnaryExpression(this, t, ParseAtom());
			}
			return ParseAtom();
		}
		Expression ParseAtom()
		{
			return ParseAtom(true);
		}
		Expression ParseAtom(bool checkParameters)
		{
			// initialize
			Expression x;

			// get one token
			switch (_token._type)
			{

				// parse (<term>)
				case TKTYPE.GROUP:
					if (_token._id == TKID.CLOSE)
						Throw(Strings.ScriptEngineUnbalancedParenthesis);
					if (_token._id != TKID.OPEN)
						Throw(Strings.ScriptEngineExpressionExpected);
					GetToken();
					x = ParseLogical();
					if (_token._id != TKID.CLOSE) Throw(Strings.ScriptEngineUnbalancedParenthesis);
					break;

				// parse literal
				case TKTYPE.LIT:
					x = new Expression(this, _token);
					break;

				// parse built-in function
				case TKTYPE.BUILTIN:
					{
						Token t = _token;
						ArrayList p = GetParameters();
						if (checkParameters)
						{
							int c = (p == null) ? 0 : p.Count;
							if (t._parmMin != -1 && c < t._parmMin)
							{
								Throw(Strings.ScriptEngineExceptionMissingParameters, t._literal);
							}
							if (t._parmMax != -1 && c > t._parmMax)
							{
								Throw(Strings.ScriptEngineExceptionTooManyParameters, t._literal);
							}
						}
						x = new ParmExpression(this, t, p);
					}
					break;

				// parse user token
				case TKTYPE.USER:
					{
						Token t = _token;
						ArrayList m = GetMembers();
						if (m == null)
						{
							ArrayList p = GetParameters();
							// Argument counts are checked only for script procedures and must
							// match the declaration exactly; other user objects accept any number
							// of arguments.
							if (checkParameters && t._literal is ProcedureWrapper)
							{
								ProcedureStatement procedure = (t._literal as ProcedureWrapper).Statement;
								int c = p == null ? 0 : p.Count;
								int cP = procedure.Params == null ? 0 : procedure.Params.Count;
								if (cP > c)
								{
									Throw(Strings.ScriptEngineExceptionMissingParameters, t._literal);
								}
								else if (cP < c)
								{
									Throw(Strings.ScriptEngineExceptionTooManyParameters, t._literal);
								}
							}

							// convert parameters expression into a member expression
							// this is so an expression like 'Floor(x)' is converted into a member expression '[Floor(x)]'
							if (p != null)
							{
								m = new ArrayList();
								m.Add(p);
							}
						}
						x = new UserExpression(this, t, m);
					}
					break;

				// parse unknown token
				default:
					Throw();
					return null;
			}

			// advance to next token and return value
			GetToken();
			return x;
		}
		void GetToken()
		{
			// get next raw token
			GetTokenBase();

			// literal tokens translate the literal value (for error messages)
			if (_token._type == TKTYPE.LIT || _token._type == TKTYPE.USER)
			{
				if (_token._literal != null)
				{
					_lastLiteral = _token._literal.ToString();
				}
			}

			// special case:
			// line-continuation (ignore token and get the next one instead)
			if (_token._id == TKID.LINECONT)
			{
				GetToken();
				return;
			}
		}

		bool IsHexChar(char c)
		{
			return
				(c >= '0' && c <= '9') ||
				(c >= 'a' && c <= 'f') ||
				(c >= 'A' && c <= 'F');
		}
		void GetTokenBase()
		{
			// skip white space
			while (_ptr < _len && _expr[_ptr] <= ' ')
			{
				_ptr++;
			}

			// comments get special treatment
			if (_ptr < _len && _expr[_ptr] == '\'')
			{
				AdvanceEOL();
				return;
			}

			// end?
			if (_ptr >= _len)
			{
				_token._type = TKTYPE.GROUP;
				_token._id = TKID.END;
				_token._literal = null;
				return;
			}

			// hex numbers
			int i;
			string s;
			char c = _expr[_ptr];
			// An "&H" prefix is read as a hex Int32, and an optional trailing '&' is consumed.
			if (c == '&' && _ptr + 1 < _len)
			{
				if (_expr[_ptr + 1] == 'H' || _expr[_ptr + 1] == 'h')
				{
					_ptr += 2;
					i = _ptr;
					while (_ptr < _len)
					{
						if (!IsHexChar(_expr[_ptr]))
						{
							break;
						}
						_ptr++;
					}
					if (_ptr == i)
					{
						Throw(Strings.ScriptEngineExceptionInvalidHEXNumber);
					}
					s = _expr.Substring(i, _ptr - i);
					if (_ptr < _len && _expr[_ptr] == '&')
					{
						_ptr++;
					}
					_token._type = TKTYPE.LIT;
					_token._id = TKID.NUMBER;
					_token._literal = Int32.Parse(s, NumberStyles.HexNumber, _cinfo);
					return;
				}
			}

			// symbol?
			if (char.IsLetterOrDigit(c) == false && (c != '.' || _ptr + 1 >= _len || char.IsDigit(_expr[_ptr + 1]) == false))
			{
				object entry = _symbolTbl[c];
				if (entry != null)
				{
					_token = (Token)entry;
					_ptr++;
					if (_ptr < _len)
					{
						// Two-character operators are tried only after a one-character match on
						// '<' or '>'. For example, "<=" first matches '<' and is then replaced by
						// the "<=" entry.
						if (c == '>' || c == '<')
						{
							// could be '<>' or '>=' or '<='
							entry = _symbolTbl[_expr.Substring(_ptr - 1, 2)];
							if (entry != null)
							{
								_token = (Token)entry;
								_ptr++;
							}
						}
					}
					return;
				}
			}

			// number?
			if (char.IsDigit(c) || (c == '+' || c == '-' || c == '.'))
			{
				bool fDecimal = false;
				bool fExponent = false;
				for (i = 0; _ptr + i < _len; i++)
				{
					c = _expr[_ptr + i];
					if (!char.IsDigit(c))
					{
						if (c == '.')
						{
							if (fDecimal)
							{
								break;
							}
							fDecimal = true;
							continue;
						}
						if (c == 'E' || c == 'e')
						{
							if (fExponent)
							{
								break;
							}
							fExponent = fDecimal = true;
							c = (_ptr + i + 1 < _len) ? _expr[_ptr + i + 1] : ' ';
							if (c == '+' || c == '-')
							{
								i++;
							}
							continue;
						}
						break;
					}
				}
				s = _expr.Substring(_ptr, i);
				_ptr += i;
				_token._type = TKTYPE.LIT;
				_token._id = TKID.NUMBER;
				double d;
				if (!double.TryParse(s, NumberStyles.Any, _cinfo, out d))
				{
					Throw();
				}
				_token._literal = d;
				return;
			}

			// string?
			if (c == '"')
			{
				for (i = 1; _ptr + i < _len; i++)
				{
					c = _expr[_ptr + i];
					if (c == '\"')
					{
						int next;
						if (_ptr + i >= _len - 1)
						{
							// A closing quote at the very end of the text has no following
							// character; a blank is used in its place so the string simply ends
							// there.
							next = 32;
						}
						else
						{
							next = _expr[_ptr + i + 1];
						}
						// A doubled quote ("") is an escaped quote: it is skipped here and
						// collapsed into a single quote when the literal is built.
						if (next != '\"')
						{
							break;
						}
						i++;
						continue;
					}
				}
				if (c != '\"')
				{
					Throw(Strings.ScriptEngineExceptionMatchQuote);
				}
				s = _expr.Substring(_ptr + 1, i - 1);
				_ptr += i + 1;
				_token._type = TKTYPE.LIT;
				_token._id = TKID.STRING;
				_token._literal = s.Replace("\"\"", "\"");
				return;
			}

			// date literal
			if (c == '#')
			{
				for (i = 1; _ptr + i < _len; i++)
				{
					c = _expr[_ptr + i];
					if (c == '#')
					{
						break;
					}
				}
				if (c != '#')
				{
					Throw(Strings.ScriptEngineExceptionMatchDateDelimiter);
				}
				s = _expr.Substring(_ptr + 1, i - 1);
				_ptr += i + 1;
				_token._type = TKTYPE.LIT;
				_token._id = TKID.DATE;
				_token._literal = DateTime.Parse(s, _cinfo);
				return;
			}

			// identifier?
			string token = GetIdentifier();

			// empty token?
			if (token == null)
			{
				Throw();
			}

			// keyword?
			if (_keywordTbl.Contains(token.ToLower(_cinfo)))
			{
				_token = (Token)_keywordTbl[token.ToLower(_cinfo)];
				return;
			}

			// user token
			_token._type = TKTYPE.USER;
			_token._id = TKID.USER;
			_token._literal = GetScriptObject(token);

			// unknown token
			if (_token._literal == null)
			{
				Throw();
			}
		}


		/// <summary>
		/// Matches "if ... then &lt;stmt&gt;" with text after Then on the same line. The trailing
		/// comment, if any, is dropped and " EndIf" is appended so the single-line form parses like
		/// a block If. Because the ".*" is greedy, the last " then " on the line is the one used.
		/// </summary>
		static Regex _rxIf = new Regex(@"(?<stmt>if[ \t]+.*[ \t]+then[ \t]+[^'\n\r]+)[^\n\r]*[\n\r]+", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Compiled);
		static Regex _rxEndIf = new Regex(@"end if", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Compiled);

		void AdvanceEOL()
		{
			while (_ptr < _len && _expr[_ptr] != '\r' && _expr[_ptr] != '\n')
			{
				_ptr++;
			}
			GetToken();
		}
		string GetIdentifier()
		{
			string token;
			char c = _expr[_ptr];

			// special case [bracketed identifiers]
			if (c == '[')
			{
				// A bracketed identifier ends at the first ']'. It fails (null) on a control
				// character or when no ']' is found.
				for (int i = 1; _ptr + i < _len; i++)
				{
					c = _expr[_ptr + i];
					if (c < ' ')
					{
						return null;
					}
					if (c == ']')
					{
						token = _expr.Substring(_ptr + 1, i - 1);
						_ptr += i + 1;
						return token;
					}
				}
				return null;
			}

			// get identifier
			if (!char.IsLetter(c) && c != '_')
			{
				return null;
			}
			int len;
			for (len = 1; _ptr + len < _len; len++)
			{
				c = _expr[_ptr + len];
				if (!char.IsLetterOrDigit(c) && c != '_')
				{
					break;
				}
			}
			token = _expr.Substring(_ptr, len);
			_ptr += len;

			// special case: recompose 'End Sub' and 'End Function'
			if (token.ToLower() == "end" && _expr[_ptr] == ' ')
			{
				int ptr = _ptr;
				_ptr++;
				string next = GetIdentifier();
				var nextLower = (next ?? "").ToLower();
				if (nextLower == "sub" || nextLower == "function")
				{
					token = token + " " + next;
				}
				else
				{
					_ptr = ptr;
				}
			}

			// done
			return token;
		}
		ArrayList GetParameters()
		{
			return GetParameters(false);
		}
		ArrayList GetParameters(bool useArgTypes)
		{
			// This is a lookahead: if no '(' follows, the pointer and token are restored and null
			// is returned, meaning "no argument list". An empty "()" also returns null, so callers
			// cannot tell "f" from "f()".
			int ptr = _ptr;
			Token t = _token;

			// check for '('
			GetToken();
			if (_token._id != TKID.OPEN)
			{
				_ptr = ptr;
				_token = t;
				return null;
			}

			// check for null parameter ()
			ptr = _ptr;
			GetToken();
			if (_token._id == TKID.CLOSE)
			{
				return null;
			}
			_ptr = ptr;

			// parse parameter list
			ArrayList p = new ArrayList();
			int pt = GetArgPassType(useArgTypes);
			Expression expr = ParseExpression();
			expr._argPassType = pt;
			p.Add(expr);
			while (_token._id == TKID.COMMA)
			{
				pt = GetArgPassType(useArgTypes);
				expr = ParseExpression();
				expr._argPassType = pt;
				p.Add(expr);
			}
			if (_token._id != TKID.CLOSE)
			{
				Throw();
			}

			// done
			return p;
		}

		int GetArgPassType(bool useArgTypes)
		{
			int argPassType = 0;
			if (useArgTypes)
			{
				// check for ByRef/ByVal
				int ptr = _ptr;
				Token t = _token;
				GetToken();
				if (_token._id == TKID.BYREF || _token._id == TKID.BYVAL)
				{
					// The pass type is 1 for ByRef, 2 for ByVal and 0 when neither is given. It is
					// read only for Sub and Function declarations (useArgTypes).
					argPassType = _token._id == TKID.BYREF ? 1 : 2;
				}
				else
				{
					_ptr = ptr;
					_token = t;
				}
			}
			return argPassType;
		}

		/// <summary>
		/// Reads a chain such as ".a.b(x)" into a list of member names, each followed by its
		/// argument list when one is present. Returns null and restores the parser state if no '.'
		/// follows.
		/// </summary>
		ArrayList GetMembers()
		{
			int ptr = _ptr;
			Token t = _token;

			// check for '.'
			GetToken();
			if (_token._id != TKID.MEMBER)
			{
				_ptr = ptr;
				_token = t;
				return null;
			}

			ArrayList m = new ArrayList();
			while (_token._id == TKID.MEMBER)
			{
				string id = GetIdentifier();
				if (id == null)
				{
					Throw();
				}
				m.Add(id);
				ArrayList p = GetParameters();
				if (p != null)
				{
					m.Add(p);
				}
				ptr = _ptr;
				GetToken();
			}
			// The pointer is rewound to just before the token that ended the member chain. The
			// caller's GetToken then reads that token again.
			_ptr = ptr;
			return m;
		}
		internal int Compare(TKID id, object o1, object o2)
		{
			int c = Compare(o1, o2);
			switch (id)
			{
				// Comparisons follow the Basic convention: true is -1 and false is 0. For example,
				// 3 > 2 gives -1.
				case TKID.GT: return c > 0 ? -1 : 0;
				case TKID.LT: return c < 0 ? -1 : 0;
				case TKID.GE: return c >= 0 ? -1 : 0;
				case TKID.LE: return c <= 0 ? -1 : 0;
				case TKID.EQ: return c == 0 ? -1 : 0;
				case TKID.NE: return c != 0 ? -1 : 0;
				default: return 0;
			}
		}
		/// <summary>
		/// Null and DBNull compare equal to each other and sort before every other value. Mixed
		/// types are coerced before comparing: DateTime wins if the other side parses as a date,
		/// and otherwise both become strings. A string forces the other side to a string, and an
		/// enum becomes a double. Any other mix, such as int against double, reaches
		/// IComparable.CompareTo with unlike types, which throws ArgumentException for the built-in
		/// numeric types.
		/// </summary>
		internal int Compare(object o1, object o2)
		{
			// handle null and DBNull values
			if (o1 == null) o1 = DBNull.Value;
			if (o2 == null) o2 = DBNull.Value;
			if (o1 == DBNull.Value)
			{
				return o2 == DBNull.Value ? 0 : -1;
			}
			else if (o2 == DBNull.Value)
			{
				return o1 == DBNull.Value ? 0 : +1;
			}

			// same type? just compare values
			Type t1 = o1.GetType();
			Type t2 = o2.GetType();
			if (t1 != t2)
			{
				if (t1 == typeof(DateTime))
				{
					try
					{
						o2 = DateTime.Parse(o2.ToString(), Culture);
					}
					catch
					{
						o1 = o1.ToString();
						o2 = o2.ToString();
					}
				}
				else if (t2 == typeof(DateTime))
				{
					try
					{
						o1 = DateTime.Parse(o1.ToString(), Culture);
					}
					catch
					{
						o1 = o1.ToString();
						o2 = o2.ToString();
					}
				}
				else if (t1 == typeof(string))
				{
					o2 = o2.ToString();
				}
				else if (t2 == typeof(string))
				{
					o1 = o1.ToString();
				}
				else if (t1.IsEnum)
				{
					o1 = Convert.ToDouble(o1);
				}
				else if (t2.IsEnum)
				{
					o2 = Convert.ToDouble(o2);
				}
			}

			// compare as icomparables
			return ((IComparable)o1).CompareTo(o2);
		}


		#endregion

		#region conversions
		/// <summary>Script identifiers are compared without regard to case.</summary>
		public static int CompareIdent(string ident1, string ident2)
		{
			return string.Compare(ident1, ident2, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>A value as error messages show it: text in quotes, Null for a missing value.</summary>
		public static string FormatValue(object value)
		{
			if (value == null || value == DBNull.Value)
			{
				return "Null";
			}
			if (value is string)
			{
				return "\"" + value + "\"";
			}
			return ScriptEngineContext.ValueToString(value, _cinfo);
		}

		/// <summary>
		/// Converts a value to a double: numbers, enums, booleans (True is -1, as in Basic) and text that parses as a
		/// number in the given culture. A missing value (null or DBNull) converts to 0 only when nullAsZero is set.
		/// </summary>
		public static bool TryToDbl(object value, CultureInfo culture, bool nullAsZero, out double result)
		{
			result = 0;
			if (value == null || value == DBNull.Value)
			{
				return nullAsZero;
			}
			if (value is bool)
			{
				result = (bool)value ? -1 : 0;
				return true;
			}
			if (value is string)
			{
				return double.TryParse((string)value, NumberStyles.Any, culture, out result);
			}
			if (value is char)
			{
				result = (char)value;
				return true;
			}
			if (value is Enum || value is IConvertible && !(value is DateTime))
			{
				try
				{
					result = Convert.ToDouble(value, culture);
					return true;
				}
				catch (Exception)
				{
					return false;
				}
			}
			return false;
		}

		public bool TryToDbl(object value, bool nullAsZero, out double result)
		{
			return TryToDbl(value, Culture, nullAsZero, out result);
		}

		public double ToDbl(object value)
		{
			double result;
			if (!TryToDbl(value, true, out result))
			{
				throw new ScriptException(Strings.ScriptEngineInvalidValueNotNumber, FormatValue(value));
			}
			return result;
		}

		/// <summary>Rounds as Basic's CInt does (halves to even).</summary>
		public int ToInt(object value)
		{
			return Convert.ToInt32(Math.Round(ToDbl(value), MidpointRounding.ToEven));
		}

		public bool TryToDateTime(object value, out DateTime result)
		{
			return ScriptEngineContext.TryToDateTime(value, Culture, out result);
		}

		public DateTime ToDateTime(object value)
		{
			DateTime result;
			if (!TryToDateTime(value, out result))
			{
				throw new ScriptException(Strings.ScriptEngineInvalidValueNotDateTime, FormatValue(value));
			}
			return result;
		}

		public string ValueToString(object value)
		{
			return ScriptEngineContext.ValueToString(value, Culture);
		}
		#endregion

		Hashtable _objects = new Hashtable();
		static CultureInfo _cinfo = CultureInfo.InvariantCulture;
		static Hashtable _symbolTbl = Token.GetSymbolTable();
		static Hashtable _keywordTbl = Token.GetKeywordTable();
		static Hashtable _procedureTbl = new Hashtable();
	}
}
