/*
 * Converts Excel formulas between text, a stack of BIFF parse tokens and the byte form stored in
 * records, and tracks shared, array and table formula state for a cell or named range. The nested
 * Parser reads the text by recursive descent and pushes tokens in postfix order, so the stack top
 * is the last token and the root of the expression. Operators adopt the tokens pushed since a
 * level mark as their children, and a final Transform pass assigns operand classes from the root
 * down. The static Parse overloads rebuild a stack from bytes, ToArray writes it back bottom first
 * with a length prefix and trailing array-constant values, and ToString replays the same order to
 * rebuild infix text. Shared formulas keep a relative body that is resolved against SharedRow and
 * SharedColumn before it is rendered or written, and several getters parse lazily from the stored
 * text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using C1.Xaml.Excel.Tokens;

namespace C1.Xaml.Excel
{
	/// <summary> Represents the formula in a cell or a named range. </summary>
	internal class BiffFormula
	{
		#region Parsing
		/// <summary>
		/// Recursive-descent parser for one formula string: construct it with the owner, text and
		/// formula type, then call Parse. Parse resets the token stack but not the cursor, so each
		/// instance parses its text one time. All parsing state lives in the fields below and is
		/// shared by the mutually recursive methods, so the order in which they push and pop
		/// levels, argument marks and pending tokens matters.
		/// </summary>
		class Parser
		{
			#region Fields

			/// <summary>
			/// Either an XLSheet or a C1XLBook; the Book and Sheet properties derive from it.
			/// </summary>
			object _owner;
			/// <summary>
			/// Output in postfix order: each operator or function token is pushed after its
			/// operands, so the top of the stack is the expression root.
			/// </summary>
			Stack<Token> _tokens;
			/// <summary>
			/// Unary plus and minus tokens waiting for their operand to finish; OutsideTokens moves
			/// them onto _tokens after it. Function swaps in a fresh stack while its arguments are
			/// parsed, so signs pending outside the call stay apart from those inside.
			/// </summary>
			private Stack<Token> _outsides;
			/// <summary>
			/// One list per open function call, holding the _tokens count at the start of each
			/// argument; IF and CHOOSE use these marks to find argument boundaries.
			/// </summary>
			Stack<List<int>> _args;
			/// <summary>
			/// First parameter class of each open function call, pushed and popped in step with
			/// _args.
			/// </summary>
			Stack<ParamClassType> _params;	// Parameter Class
			/// <summary>
			/// Start marks (token counts) of the sub-expressions being parsed; operators created by
			/// PushWithChildren adopt every token above the top mark.
			/// </summary>
			Stack<int> _levels;

			private string _text;
			/// <summary>
			/// Index of the current character in _text.
			/// </summary>
			private int _position;

			/// <summary>
			/// Space attribute waiting to be written before the next token; 0xff means none is
			/// pending.
			/// </summary>
			private SpacesType _space;
			/// <summary>
			/// Compared with the top NameToken in GetFunction and cleared in GetOptimizedIf.
			/// </summary>
			private NameToken _arrayToken;
			/// <summary>
			/// Decides the root operand class in Transform and the class given to names in
			/// GetParamClass; NamedRange also makes IsUnion true.
			/// </summary>
			private FormulaType _type;
			/// <summary>
			/// True while a parenthesized group is parsed, which lets Term treat a comma as the
			/// union operator there.
			/// </summary>
			private bool _expression;
			#endregion

			#region Constructor
			/// <summary> Initializes the parser of Excel formula. </summary>
			/// <param name="owner">Where the formula is located in.</param>
			/// <param name="formula">Excel formula.</param>
			public Parser(object owner, string formula, FormulaType type)
			{
				_params = new Stack<ParamClassType>();
				_args = new Stack<List<int>>();
				_outsides = new Stack<Token>();
				_tokens = new Stack<Token>();
				_levels = new Stack<int>();

				// Leading and trailing spaces and equal signs are removed, so "=A1+1" is parsed as
				// "A1+1".
				_text = formula.Trim(' ', '=');
				// No space is pending at the start.
				_space = (SpacesType)0xff;
				_owner = owner;
				_type = type;
			}
			#endregion

			#region Properties
			/// <summary>
			/// Current character, or '\0' past the end; the scanning loops rely on '\0' matching no
			/// character class so they stop at the end of the text.
			/// </summary>
			private char Char
			{
				get
				{
					return (_position < _text.Length) ? _text[_position] : '\0';
				}
			}

			/// <summary>
			/// Character after the current one, or '\0'; used to tell &lt;= and &lt;&gt; from &lt;
			/// and to detect doubled quotes.
			/// </summary>
			private char NextChar
			{
				get
				{
					return ((_position + 1) < _text.Length) ? _text[_position + 1] : '\0';
				}
			}

			/// <summary>
			/// Character before the cursor, or '\0' at the start; used to see whether a '-'
			/// directly precedes a number or a space precedes '&amp;'.
			/// </summary>
			private char PreviousChar
			{
				get
				{
					return (_position > 0 && _position <= _text.Length) ? _text[_position - 1] : '\0';
				}
			}
			#endregion

			#region Properties - Parse 관련
			/// <summary>
			/// Tells whether a comma at this point acts as the union operator rather than
			/// separating arguments: true when a unary minus is pending with no tokens yet or above
			/// an intersection, when the top token is a unary minus or a union, and always for
			/// named-range formulas.
			/// </summary>
			private bool IsUnion
			{
				get
				{
					if (_tokens.Count == 0 &&
						_outsides.Count > 0 &&
						(_outsides.Peek() as UnaryMinusToken) != null)
						return true;

					if (_tokens.Count > 0 &&
						(_tokens.Peek() as IntersectionToken) != null &&
						_outsides.Count > 0 &&
						(_outsides.Peek() as UnaryMinusToken) != null)
						return true;

					if (_tokens.Count > 0 &&
						(_tokens.Peek() as UnaryMinusToken) != null)
						return true;

					if (_tokens.Count > 0 &&
						(_tokens.Peek() as UnionToken) != null)
						return true;

					if (_type == FormulaType.NamedRange)
						return true;

					return false;
				}
			}
			#endregion

			#region Properties - COV
			public string Text
			{
				get { return _text; }
			}

			public C1XLBook Book
			{
				// Resolved through the sheet when the owner is a sheet; null when the owner is
				// neither a sheet nor a book.
				get { return (_owner is XLSheet) ? Sheet.Book : _owner as C1XLBook; }
			}

			public XLSheet Sheet
			{
				get { return _owner as XLSheet; }
			}
			#endregion

			#region Methods - Parsing
			/// <summary>
			/// Runs the whole pipeline: Expression builds the tokens, then Transform fixes operand
			/// classes starting at the root. The returned stack is the parser's own _tokens field.
			/// </summary>
			public Stack<Token> Parse()
			{
				_tokens.Clear();

				SkipWhite();
				Expression();
				Transform();

				return _tokens;
			}
			#endregion

			#region Methods - Token 생성
			#region Special Case - SUM(Area), ABS(Area), IF, CHOOSE
			/// <summary>
			/// True for attribute tokens that carry the Sum flag.
			/// </summary>
			private static bool IsSingleSum(Token token)
			{
				return (token as AttributeToken) != null &&
						((AttributeToken)token).Options.HasFlag(TokenAttributes.Sum);
			}

			/// <summary>
			/// A function qualifies when it returns a Value and each of its first Math.Max(1,
			/// ArgumentCount) parameter classes is Value; a null ParamClasses array passes the
			/// loop.
			/// </summary>
			private static bool IsSimpleValueFunction(Token token)
			{
				var ftkn = token as FunctionToken;
				if (ftkn != null)
				{
					FuncItem item = ftkn.Item;

					if (item.ReturnClass != ParamClassType.Value)
						return false;

					int paramCount = Math.Max(1, item.ArgumentCount);
					for (int i = 0; i < paramCount; ++i)
					{
						if (item.ParamClasses != null && item.ParamClasses[i] != ParamClassType.Value)
							return false;
					}

					return true;
				}

				return false;
			}

			/// <summary>
			/// Maps an operand's current class to the class it gets where desiredOperandClass is
			/// wanted. Example: a Value operand under a forced-array caller becomes Array, a Ref
			/// request with the force flag keeps the current class, and any other desired class
			/// leaves it unchanged.
			/// </summary>
			private ParamClassType Transform(ParamClassType currentOperandClass, ParamClassType desiredOperandClass, bool callerForceArrayFlag)
			{
				switch (desiredOperandClass)
				{
					case ParamClassType.Value:
						return (callerForceArrayFlag) ? ParamClassType.Array : currentOperandClass;
					case ParamClassType.Array:
						return ParamClassType.Array;
					case ParamClassType.Ref:
						if (callerForceArrayFlag)
							return currentOperandClass;
						return ParamClassType.Ref;
					default:
						return currentOperandClass;
				}
			}

			/// <summary>
			/// Picks the class the whole formula must yield from its type (Value for cell, shared
			/// and table formulas; Array for array formulas; Ref for names and data validation) and
			/// pushes it down from the root, which is the top token of the postfix stack.
			/// </summary>
			private void Transform()
			{
				ParamClassType desiredOperandClass = ParamClassType.None;

				switch (_type)
				{
					case FormulaType.Cell:
					case FormulaType.Shared:
					case FormulaType.Table:
						desiredOperandClass = ParamClassType.Value;
						break;
					case FormulaType.Array:
					case FormulaType.ReArray:
						desiredOperandClass = ParamClassType.Array;
						break;
					case FormulaType.NamedRange:
					case FormulaType.DataValidation:
						desiredOperandClass = ParamClassType.Ref;
						break;
				}

				if (_tokens.Count > 0)
				{
					var token = _tokens.Peek();
					Transform(token, desiredOperandClass, false);

					// ReArray formulas end with the root and its direct reference children set
					// back to Value after the array pass.
					if (_type == FormulaType.ReArray)
					{
						token.ParamClass = ParamClassType.Value;

						for (int i = 0; i < token.Children.Count; ++i)
							if (token.Children[i] as ReferenceToken != null)
								token.Children[i].ParamClass = ParamClassType.Value;
					}
				}
			}

			/// <summary>
			/// Recursive class assignment for one token and its children; callerForceArrayFlag
			/// carries the fact that an enclosing operand already produces an array.
			/// </summary>
			private void Transform(Token token, ParamClassType desiredOperandClass, bool callerForceArrayFlag)
			{
				var children = token.Children;

				// 최적화 작업
				if (IsSimpleValueFunction(token))
				{
					// Children are visited with the force flag when an Array is wanted, and the
					// function itself becomes Array in that case or when forced, otherwise Value.
					var nextCFA = desiredOperandClass == ParamClassType.Array;

					for (int i = 0; i < children.Count; ++i)
						Transform(children[i], desiredOperandClass, nextCFA);

					if (callerForceArrayFlag || desiredOperandClass == ParamClassType.Array)
						token.ParamClass = ParamClassType.Array;
					else
						token.ParamClass = ParamClassType.Value;
				}
				else if (token as BinaryToken != null ||
						token as ControlToken != null ||
						token as MemoryFunctionToken != null ||
						token as MemoryAreaToken != null)
				{
					// Operators never pass Ref down: a Ref context becomes Value for their
					// operands. Once one child ends up Array, the force flag is set for the later
					// siblings in this loop.
					var pct = (desiredOperandClass == ParamClassType.Ref) ? ParamClassType.Value : desiredOperandClass;
					for (int i = 0; i < children.Count; ++i)
					{
						Transform(children[i], pct, callerForceArrayFlag);
						if(children[i].ParamClass == ParamClassType.Array)
							callerForceArrayFlag = true;
					}
				}
				else if (token as FunctionToken != null &&
						!((FunctionToken)token).IsExternal &&
						!((FunctionToken)token).IsIndirect)
				{
					// OFFSET whose last argument is INDIRECT keeps the classes it already has, and
					// so do all of its children.
					if (((FunctionToken)token).IsOffset &&
						children.Count > 0 &&
						children[children.Count - 1] is FunctionToken &&
						((FunctionToken)children[children.Count - 1]).IsIndirect)
						return;	// 모든 OFFSET 지원하지 않음

					Transform((FunctionToken)token, children, desiredOperandClass, callerForceArrayFlag);
				}
				else if (!token.IsBaseToken)
				{
					// Plain operand tokens get their class from the mapping table; tokens flagged
					// IsBaseToken keep theirs.
					token.ParamClass = Transform(token.ParamClass, desiredOperandClass, callerForceArrayFlag);
				}
			}

			/// <summary>
			/// Sets the function token's class from its return class, the desired class and the
			/// force flag, and computes nextCFA, the force flag passed on to its arguments.
			/// Example: a Value-returning function under a forced caller becomes Array and forces
			/// its arguments too; one returning Ref in an Array context keeps Ref and forces its
			/// arguments only when it is special, INDIRECT or OFFSET.
			/// </summary>
			private void Transform(FunctionToken afp, List<Token> children, ParamClassType desiredOperandClass, bool callerForceArrayFlag)
			{
				bool nextCFA = false;
				var funcReturnType = afp.Item.ReturnClass;

				if (callerForceArrayFlag)
				{
					switch (funcReturnType)
					{
						case ParamClassType.Ref:
							if (desiredOperandClass == ParamClassType.Ref)
							{
								afp.ParamClass = ParamClassType.Ref;
							}
							else if (!(afp.IsSpecial || afp.IsIndirect || afp.IsOffset))
							{
								afp.ParamClass = ParamClassType.Array;
							}
							nextCFA = afp.IsSpecial || afp.IsIndirect || afp.IsOffset;
							break;
						case ParamClassType.Value:
						case ParamClassType.Array:
							afp.ParamClass = ParamClassType.Array;
							nextCFA = true;
							break;
					}
				}
				else
				{
					if (funcReturnType == desiredOperandClass)
					{
						nextCFA = false;
						afp.ParamClass = funcReturnType;
					}
					else
					{
						switch (desiredOperandClass)
						{
							case ParamClassType.Value:
								afp.ParamClass = ParamClassType.Value;
								nextCFA = false;
								break;
							case ParamClassType.Array:
								if (funcReturnType == ParamClassType.Ref)
									afp.ParamClass = ParamClassType.Ref;
								else if (funcReturnType == ParamClassType.Value)
									afp.ParamClass = ParamClassType.Array;

								nextCFA = (afp.IsSpecial || afp.IsIndirect || afp.IsOffset || funcReturnType == ParamClassType.Value);
								break;
							case ParamClassType.Ref:
								if (funcReturnType == ParamClassType.Value ||
									funcReturnType == ParamClassType.Array)
								{
									afp.ParamClass = funcReturnType;
								}
								nextCFA = false;
								break;
						}
					}
				}

				for (int i = 0; i < children.Count; ++i)
				{
					var child = children[i];
					ParamClassType[] pcs = afp.Item.ParamClasses;
					// Arguments beyond the declared parameter list reuse the class of the first
					// parameter.
					ParamClassType pc = (i < pcs.Length) ? pcs[i] : pcs[0];

					Transform(child, pc, nextCFA);
				}
			}
			#endregion

			/// <summary>
			/// Searches the whole child tree, not just the top level of list.
			/// </summary>
			private static bool ContainsChild(List<Token> list, Token child)
			{
				if (list.Contains(child))
					return true;

				foreach (var token in list)
					if (ContainsChild(token.Children, child))
						return true;

				return false;
			}

			/// <summary>
			/// Refuses a token already reachable anywhere under list, so a token adopted by an
			/// inner operator is not adopted again by an outer one.
			/// </summary>
			private static bool AddChild(List<Token> list, Token child)
			{
				if (ContainsChild(list, child))
					return false;

				list.Add(child);
				return true;
			}

			private void PushWithChildren(Token token)
			{
				var level = _levels.Peek();
				PushWithChildren(token, level);
			}

			/// <summary>
			/// The operator adopts every token pushed since level, taking them from the top down;
			/// tokens already owned by one of those children are skipped. Example: with A1, B1, +
			/// and then C1 above level, pushing * adds C1 and +, while B1 and A1 are skipped
			/// because + already holds them.
			/// </summary>
			private void PushWithChildren(Token token, int level)
			{
				List<Token> tokens = new List<Token>(_tokens.ToArray());

				int count = tokens.Count - level;
				for (int i = 0; i < count; ++i)
					AddChild(token.Children, tokens[i]);

				_tokens.Push(token);
			}
			#endregion

			#region Methods - Outside/Space
			/// <summary>
			/// Flushes a pending space as an attribute token and clears the pending state.
			/// </summary>
			private void PushSpaceIfNeed()
			{
				if (_space != (SpacesType)0xff)
				{
					PushSpace(_space);
					_space = (SpacesType)0xff;
				}
			}

			private void PushSpace(SpacesType spacesType)
			{
				PushSpace(spacesType, 1);
			}

			/// <summary>
			/// Consecutive space attributes of the same type merge: two separate single spaces
			/// before one operand become one token with Spaces equal to 2.
			/// </summary>
			private void PushSpace(SpacesType spacesType, int count)
			{
				var prev = (_tokens.Count > 0) ? _tokens.Peek() as AttributeToken : null;
				if (prev != null && prev.Options == TokenAttributes.Space && prev.SpacesType == spacesType)
				{
					prev.Spaces += count;
				}
				else
					_tokens.Push(new AttributeToken(Book, spacesType, count));
			}
			#endregion

			#region Methods - Parsing 관련
			#region Methods - 문자열 처리
			/// <summary>
			/// Skips spaces and tabs only; newlines are left for Factor, which records them as a
			/// newline space.
			/// </summary>
			private void SkipWhite()
			{
				while (Char == ' ' || Char == '\t')
					++_position;
			}

			private void Next()
			{
				++_position;
			}

			private void Next(bool skipWhite)
			{
				++_position;
				if (skipWhite)
					SkipWhite();
			}

			/// <summary>
			/// The characters passed in are not examined; this form advances one character and then
			/// skips whitespace.
			/// </summary>
			private void Next(params char[] chs)
			{
				Next(true, chs);
			}

			/// <summary>
			/// Advances one character, skipping whitespace after it when skipWhite is set; chs is
			/// not examined.
			/// </summary>
			private void Next(bool skipWhite, params char[] chs)
			{
				Next(skipWhite);
			}

			private string GetName()
			{
				return GetName(true);
			}

			/// <summary>
			/// Collects a run of name characters, which here include digits and '.', so "Sheet1" or
			/// "A1" come back whole.
			/// </summary>
			private string GetName(bool skipWhite)
			{
				var sb = new StringBuilder();

				while (IsExNameChar(Char))
				{
					sb.Append(Char);
					Next();
				}

				if (skipWhite)
					SkipWhite();

				return sb.ToString();
			}

			/// <summary>
			/// Characters that may start a name: letters, any code point above 127, '$' and '_'.
			/// </summary>
			private static bool IsNameChar(char ch)
			{
				if (char.IsLetter(ch))
					return true;
				else if (ch > 127)	// japanese, ① in Win7
					return true;
				else if (ch == '$')
					return true;
				else if (ch == '_')
					return true;

				return false;
			}

			/// <summary>
			/// Characters allowed inside a name: the starting set plus digits and '.'.
			/// </summary>
			private static bool IsExNameChar(char ch)
			{
				if (IsNameChar(ch))
					return true;
				else if (char.IsDigit(ch))
					return true;
				else if (ch > 255)
					return true;
				else if (ch == '.')
					return true;
				else if (ch == '_')
					return true;

				return false;
			}

			/// <summary>
			/// Characters kept by GetText(): the name-start set plus comma, colon, semicolon,
			/// space, slash and backslash; digits end the run.
			/// </summary>
			private static bool IsTextChar(char ch)
			{
				if (IsNameChar(ch))
					return true;
				else if (ch == ',')
					return true;
				else if (ch == ':')
					return true;
				else if (ch == ';')
					return true;
				else if (ch == ' ')
					return true;
				else if (ch == '/')
					return true;
				else if (ch == '\\')
					return true;

				return false;
			}

			/// <summary>
			/// Reads a run of IsTextChar characters for error literals: for "#NULL!" the caller has
			/// consumed '#', this returns NULL and stops on the '!'.
			/// </summary>
			private string GetText()		// A1:B2
			{
				var sb = new StringBuilder();

				while (IsTextChar(Char))
				{
					sb.Append(Char);
					Next();
				}

				SkipWhite();
				return sb.ToString();
			}

			/// <summary>
			/// Reads up to the first end character that lies outside quotes and is not doubled.
			/// Quote characters that are also end characters are counted, and a doubled quote
			/// collapses to one: reading ab""c" with end '"' returns ab"c and stops on the final
			/// quote, which the caller then consumes.
			/// </summary>
			private string GetText(params char[] ends)
			{
				int quotes = 0;
				var sb = new StringBuilder();

				while (Char != '\0')
				{
					bool checkEnd = false;
					bool isDoubleQuote = false;

					foreach (char end in ends)
					{
						isDoubleQuote = Char == end && (Char == '\'' || Char == '"');
						if (quotes % 2 == 0 && Char == end && end != NextChar)
						{
							checkEnd = true;
							break;
						}

						if (isDoubleQuote)
							++quotes;
					}

					if (checkEnd)
						break;

					if (!isDoubleQuote || (quotes % 2 != 0))
						sb.Append(Char);

					Next();
				}

				SkipWhite();
				return sb.ToString();
			}
			#endregion

			/// <summary>
			/// Reads digits only; a decimal point or sign is left for the caller.
			/// </summary>
			private string GetNumber(bool skipWhite)
			{
				var sb = new StringBuilder();

				while (char.IsDigit(Char))
				{
					sb.Append(Char);
					Next();
				}

				if (skipWhite)
					SkipWhite();

				return sb.ToString();
			}

			/// <summary>
			/// Parses the argument list after '(' and returns how many arguments it found,
			/// recording the token count at the start of each one in _args. Arguments are parsed
			/// with union off so a comma ends an argument; an empty slot as in (1,,3) becomes a
			/// MissingArgumentToken and still counts, giving 3. An empty list gives 0.
			/// </summary>
			private int GetArguments()
			{
				int count = 0;

				_levels.Push(_tokens.Count);

				if (Char != ')')
				{
					_args.Peek().Add(_tokens.Count);
					Expression(false);
					++count;
				}

				while (Char == ',' || Char == ';')
				{
					_args.Peek().Add(_tokens.Count);
					Next();

					if (Char == ' ')
					{
						Next(' ');
						// A space right after the separator is kept as a space attribute in front
						// of the next argument.
						_tokens.Push(new AttributeToken(Book, (SpacesType)0, 1));
					}

					_levels.Push(_tokens.Count);

					if (Char == ',' || Char == ';' || Char == ')')
					{
						_tokens.Push(new MissingArgumentToken(Book));
						_levels.Pop();
						++count;
					}
					else
					{
						Expression(false);
						_levels.Pop();
						++count;
					}
				}

				_levels.Pop();
				return count;
			}

			/// <summary>
			/// Parses a call whose name was already read. The caller's pending space is pulled out
			/// so it is written just before the function token rather than inside the arguments,
			/// and the pending unary signs are set aside for the duration of the call and put back
			/// at the end.
			/// </summary>
			private void Function(string name)
			{
				ParamClassType startPC = ParamClassType.None;
				FuncItemType type = FunctionToken.LookupIndex(name);
				if (type != FuncItemType.UNKNOWN)
				{
					FuncItem item = FunctionToken.GetItem(type);
					if (item.ParamClasses != null && item.ParamClasses.Length > 0)
						startPC = item.ParamClasses[0];
				}

				SpacesType outsideSpace = (SpacesType)0xff;
				if (_space != (SpacesType)0xff)
				{
					// outside
					outsideSpace = _space;
					_space = (SpacesType)0xff;
				}

				Stack<Token> outsides = _outsides;
				_outsides = new Stack<Token>();

				_args.Push(new List<int>());
				_params.Push(startPC);

				int start = _tokens.Count;

				Next('(');
				int argCount;
				// NotSupportedException, raised for '[' references, is passed on; any other
				// failure inside the arguments is swallowed and the call is treated as having one
				// argument.
				try
				{
					argCount = GetArguments();
				}
				catch (NotSupportedException)		// Cell(cell number or address, range) not supported.
				{
					throw;
				}
				catch (Exception)
				{
					argCount = 1;
				}
				Next(false, ')');

				// start is the token count before the arguments, so GetFunction sees exactly the
				// tokens the arguments produced.
				Token token = GetFunction(name, argCount, start);

				if (outsideSpace != (SpacesType)0xff)
				{
					PushSpace(outsideSpace);
				}

				// The function token goes after its arguments, keeping postfix order.
				_tokens.Push(token);

				_params.Pop();
				_args.Pop();
				_outsides = outsides;
			}

			/// <summary>
			/// Builds the token for a call once its arguments are on the stack; level is the token
			/// count before them. IF and CHOOSE are rebuilt with jump attributes, GOTO and a blank
			/// name become attributes, and all other names become fixed or variable function
			/// tokens.
			/// </summary>
			private Token GetFunction(string name, int count, int level)
			{
				int levelFromParen = _tokens.Count - level;
				int parenExists = 0;

				switch (name.ToUpper())
				{
					case "IF":
						return GetOptimizedIf(count);
					case "CHOOSE":
						return GetOptimizedChoose(count);
					case "GOTO":
						return new AttributeToken(Book, TokenAttributes.Goto, 0);
					case " ":
						return new AttributeToken(Book, (SpacesType)0, 1);
					case "SUM":
						// SUM(A1) -> A1
						if (count <= 2)
						{
							// Walks the argument tokens from the top, jumping over each token's
							// descendants; when the walk stops after its first step, the arguments
							// form one operand tree and SUM is emitted as a Sum attribute over it
							// instead of a function call.
							Token[] array = _tokens.ToArray();
							AttributeToken att = new AttributeToken(Book, TokenAttributes.Sum, 0);

							for (int i = 0; i < levelFromParen; )
							{
								AddChild(att.Children, array[i]);
								i += array[i].ChildCount;

								++parenExists;
								if (array[i] as ParenthesesToken != null)
									break;

								++i;
							}

							if (parenExists == 1)
							{
								return att;
							}
						}
						break;
				}

				FuncItemType index = FunctionToken.LookupIndex(name);
				FunctionToken fvt;
				FuncItem item;

				if (index != FuncItemType.UNKNOWN)
				{
					item = FunctionToken.GetItem(index);
					fvt = (item.Fixed) ?
						(FunctionToken)new FunctionFixedToken(Book, name) :
						new FunctionVariableToken(Book, name, count);
				}
				else
				{
					// Unknown names become calls to the EXTERNAL entry with one extra argument for
					// the name itself. The name is looked up among the book's external names whose
					// formula is "#REF!" and added when missing, and an ExternalNameToken for it
					// is inserted below the arguments; its sheet index is 0 when the owner is a
					// book.
					index = FuncItemType.EXTERNAL;
					item = FunctionToken.GetItem(index);
					fvt = new FunctionVariableToken(Book, "EXTERNAL", count + 1);

					int idx = -1;
					
					for (int i=0; i < Book._extNames.Count; ++i)
					{
						if (Book._extNames[i].Name.Equals(name) && Book._extNames[i].Formula.Equals("#REF!"))
						{
							idx = i;
							break;
						}
					}

					if (idx == -1)
					{
						idx = Book._extNames.Count;
						Book._extNames.Add(new BiffExtName(Book, name, "#REF!"));	// external name
					}
					
					int supIdx = (Sheet != null) ? Book.Sheets.IndexOf(Sheet) : 0;
					InsertToken(level, new ExternalNameToken(Book, supIdx, idx)); // supiref
				}

				// levelFromParen was counted before any external-name insertion, so only argument
				// tokens become children; the loop takes each top-level argument tree and skips
				// its ChildCount descendants.
				Token[] tokens = _tokens.ToArray();
				ParamClassType returnType = item.ReturnClass;
				int areaExists = 0;

				for (int i = 0; i < levelFromParen; ++i)
				{
					fvt.Children.Add(tokens[i]);
					if (tokens[i] as AreaToken != null)
						++areaExists;

					i += tokens[i].ChildCount;
					++parenExists;
				}

				fvt.ParamClass = returnType;

				// With two or more area arguments under a Value-returning function, those areas
				// are switched to Ref.
				if (areaExists > 1 && fvt.ParamClass == ParamClassType.Value)
				{
					foreach (var child in fvt.Children)
					{
						if (child as AreaToken != null)
							child.ParamClass = ParamClassType.Ref;
					}
				}

				if (_tokens.Count > 0 &&
					_arrayToken != null &&
					(_tokens.Peek() as NameToken) != null &&
					_arrayToken.Index == ((NameToken)_tokens.Peek()).Index)
				{
					fvt.ParamClass = ParamClassType.Array;
				}

				return fvt;
			}

			/// <summary>
			/// Rewrites the CHOOSE arguments already on the stack into the jump form: index, one
			/// skip attribute, each choice followed by a goto, then the CHOOSE token the caller
			/// pushes. Tokens are popped from the top into a temporary stack and the jump tokens
			/// are slipped in as they pass, so the original order returns when the temporary stack
			/// is emptied.
			/// </summary>
			private Token GetOptimizedChoose(int count)
			{
				var args = _args.Peek();

				Stack<Token> stack = new Stack<Token>();

				// onTokenCount covers all arguments; onStackCount leaves out the index argument
				// (args[1] - args[0] tokens), so it counts only the tokens of the choices.
				int onTokenCount = _tokens.Count - args[0];
				int onStackCount = onTokenCount - args[1] + args[0];

				int memErrAddress = 0;

				List<int> addresses = new List<int>();
				var fvt = new FunctionVariableToken(Book, "CHOOSE", count);
				var skip = new AttributeToken(Book, TokenAttributes.Goto, count - 1);

				for (int i = 0; i < onTokenCount; ++i)
				{
					// Only the last token of an argument gets the goto (or the skip): the tokens
					// of a choice such as 1+2 stay together before it.
					bool argEnd = i == 0 || args.IndexOf(_tokens.Count) > 0;
					var token = _tokens.Pop();
					AddChild(fvt.Children, token);
					if (argEnd)
					{
						// A token ending a choice gets a goto after it; the last token of the
						// index argument gets the single skip attribute instead. memErrAddress
						// sums the lengths of everything already moved aside, counting 4 for each
						// goto.
						if (i < onStackCount)
						{
							stack.Push(new AttributeToken(Book, TokenAttributes.Goto, memErrAddress + 3));
							memErrAddress += 4;
						}
						else
						{
							stack.Push(skip);
							memErrAddress += skip.Length;
						}

						addresses.Add(memErrAddress);
					}

					memErrAddress += token.Length;
					stack.Push(token);
				}

				// The skip's offset table is filled from the recorded running lengths: first len *
				// 2, then the last recorded position minus each earlier one, walking back.
				if (addresses.Count > 0)
				{
					int len = addresses.Count;
					int last = addresses[len - 1];

					skip.Offsets.Add(len * 2);
					for (int i = len - 1; i > 0; --i)
					{
						skip.Offsets.Add(last - addresses[i - 1]);
					}
				}

				while (stack.Count > 0)
				{
					var t = stack.Pop();
					_tokens.Push(t);
				}
				return fvt;
			}

			/// <summary>
			/// Rewrites IF(condition, then, else) into the jump form: condition, an OptimizedIf
			/// attribute, the then tokens, a goto, the else tokens, a final goto, then the SPECIAL
			/// function token the caller pushes. Example for IF(A1,1,2) with marks 0, 1, 2: the
			/// first loop moves 1 and 2 aside with lengths L1 + L2, the attribute starts at L1 + L2
			/// + 4 and drops to L1 + 4 once 1 is restored, the middle goto gets L2 + 7 and the last
			/// goto gets 3.
			/// </summary>
			private Token GetOptimizedIf(int count)
			{
				var args = _args.Peek();
				List<Token> list = new List<Token>();
				Stack<Token> stack = new Stack<Token>();

				int onTokenCount = _tokens.Count - args[0];
				int memErrAddress = 0;

				var fvt = new FunctionVariableToken(Book, "SPECIAL", count);

				int i = 0;
				// With two or more arguments the bound is the number of tokens after the
				// condition, so the condition stays on _tokens.
				for (; i < onTokenCount - ((args.Count - 1 > 0) ? args[1] : 0) + args[0]; ++i)
				{
					var token = _tokens.Pop();
					AddChild(fvt.Children, token);
					memErrAddress += token.Length;
					stack.Push(token);
				}

				var elseSkip = new AttributeToken(Book, TokenAttributes.OptimizedIf, memErrAddress + 4);
				// The attribute records the condition's last token as its child.
				if (_tokens.Count > 0)
					elseSkip.Children.Add(_tokens.Peek());
				AddChild(fvt.Children, elseSkip);
				_tokens.Push(elseSkip);
				list.Add(elseSkip);

				if (args.Count > 2)
				{
					// Restores the then branch; memErrAddress is left holding the length of the
					// else branch.
					for (i = 0; i < args[2] - args[1]; ++i)
					{
						var token = stack.Pop();
						AddChild(fvt.Children, token);

						memErrAddress -= token.Length;
						_tokens.Push(token);
					}

					elseSkip.Value -= memErrAddress;

					_tokens.Push(new AttributeToken(Book, TokenAttributes.Goto, memErrAddress + 7));
					AddChild(fvt.Children, _tokens.Peek());
					list.Add(_tokens.Peek());
				}

				// Restores whatever remains on the temporary stack: the else branch, or the then
				// branch when there is no else.
				for (i = 0; i < onTokenCount - ((args.Count > 2) ? args[2] : ((args.Count > 1) ? args[1] : 0)) + args[0]; ++i)
				{
					var token = stack.Pop();
					AddChild(fvt.Children, token);

					memErrAddress -= token.Length;
					_tokens.Push(token);
				}

				// The final goto is pushed whether or not an else branch exists.
				_tokens.Push(new AttributeToken(Book, TokenAttributes.Goto, 3));
				AddChild(fvt.Children, _tokens.Peek());
				list.Add(_tokens.Peek());

				// In array contexts the IF token is given the Ref class.
				if (_arrayToken != null
					|| _type == FormulaType.Array
					|| _type == FormulaType.ReArray)
				{
					fvt.ParamClass = ParamClassType.Ref;
					_arrayToken = null;
				}
				return fvt;
			}

			/// <summary>
			/// Builds a reference token when name looks like A1 or R1C1 text, switching the book's
			/// reference mode while the token is constructed and restoring it afterwards. With
			/// always set, other text is passed through in the current mode; otherwise null comes
			/// back.
			/// </summary>
			private ReferenceToken CreateRefToken(string name, bool always = false)
			{
				ReferenceToken res = null;

				if (IsA1Reference(name))
				{
					XLReferenceMode oldMode = Book.ReferenceMode;
					Book.ReferenceMode = XLReferenceMode.A1;
					res = new ReferenceToken(Book, name);
					Book.ReferenceMode = oldMode;
				}
				else if (IsR1C1Reference(name))
				{
					XLReferenceMode oldMode = Book.ReferenceMode;
					Book.ReferenceMode = XLReferenceMode.R1C1;
					res = new ReferenceToken(Book, name);
					Book.ReferenceMode = oldMode;
				}
				else if (always)
				{
					res = new ReferenceToken(Book, name);
				}

				return res;
			}

			/// <summary>
			/// Parses a name-like item: a quoted or plain name followed by '(' (a call), ':' (a
			/// range), '!' (a sheet-qualified item) or nothing (a defined name, TRUE or FALSE, a
			/// cell reference, or a new name).
			/// </summary>
			private void Identifier(bool union)
			{
				string name;

				if (Char == '\'')
				{
					Next(false, '\'');
					name = GetText('\'');
					Next('\'');
				}
				else
				{
					name = GetName(false);
				}

				// Nothing readable as a name, so the rest is parsed as an expression instead.
				if (name == string.Empty)
				{
					Expression();
					return;
				}

				if (Char == '(')
				{
					Function(name.ToUpper());
					return;
				}

				if (Char == ':')
				{
					Next(':');
					string name2 = GetName();

					// If either side names a defined range, both sides are pushed as separate
					// operands joined by a RangeToken and wrapped in a Ref-class memory token;
					// name tokens use the 1-based range index.
					int index1 = Book.NamedRanges.IndexOf(name);
					int index2 = Book.NamedRanges.IndexOf(name2);
					if (index1 >= 0 || index2 >= 0)
					{
						_levels.Push(_tokens.Count);

						if (index1 >= 0)
						{
							_tokens.Push(new NameToken(Book, index1 + 1, GetParamClass(Book.NamedRanges[index1])));
						}
						else
						{
							_tokens.Push(CreateRefToken(name.ToUpper(), true));
						}

						if (index2 >= 0)
						{
							_tokens.Push(new NameToken(Book, index2 + 1, GetParamClass(Book.NamedRanges[index2])));
						}
						else
						{
							_tokens.Push(CreateRefToken(name2.ToUpper(), true));
						}

						_tokens.Push(new RangeToken(Book));

						ToMemoryToken(_levels.Peek(), ParamClassType.Ref);
						_levels.Pop();
					}
					else if(name2.Equals("INDIRECT") || name2.Equals("OFFSET"))
					{
						_tokens.Push(CreateRefToken(name.ToUpper(), true));
						Function(name2);
						_tokens.Push(new RangeToken(Book));
					}
					else
					{
						// Two plain references such as a1:b2 become one AreaToken "A1:B2".
						_tokens.Push(new AreaToken(Book, name.ToUpper() + ":" + name2.ToUpper()));
					}

					return;
				}

				if (Char == '!')
				{
					Next('!');

					string sheetName = name;
					// An error right after the sheet name, as in Sheet1!#REF!, turns the whole
					// item into an error token.
					if (Char == '#')
					{
						Next(false, '#');
						string errorString = GetText();
						Next(false, '!');

						byte code = XLCell.GetErrorCode(new Exception(errorString));
						_tokens.Push(new ErrorToken(Book, code));
						return;
					}

					string refStr = GetName(false);		// Internal, P3 cases.

					// A sheet range such as Sheet1!A1:B2: the second endpoint is parsed alone into
					// a scratch stack and must yield exactly one operand token, otherwise
					// FormatException carries the whole text.
					if (Char == ':')
					{
						Next(':');

						var oldList = _tokens;
						_tokens = new Stack<Token>();

						Identifier(false);
						var token = (_tokens.Count == 1) ? _tokens.Peek() as OperandToken : null;
						if (token == null)
							throw new FormatException(_text);

						_tokens = oldList;

						// The area text is rebuilt from the sheet name, the first endpoint and the
						// second token's text.
						_tokens.Push(new Area3DToken(Book, string.Format("{0}!{1}:{2}", sheetName, refStr, token)));
					}
					else if (CellReference.Detect(refStr, (XLReferenceMode)0xFF) == Book.ReferenceMode)
					{
						// A reference written in the book's current reference mode becomes a 3-D
						// reference.
						_tokens.Push(new Reference3DToken(Book, sheetName, refStr.ToUpper()));
					}
					else
					{
						// Anything else after '!' is kept as an external name, reused when one
						// with the same sheet name and text exists; it takes its class from a
						// defined range of the same name when there is one.
						int index = -1;
						int sheetIndex = Book.Sheets.IndexOf(sheetName);
						for (int i = 0; i < Book._extNames.Count; i++)
						{
							if (Book._extNames[i].Name.Equals(sheetName) && Book._extNames[i].Formula.Equals(refStr))
							{
								index = i;
								break;
							}
						}

						if (index == -1)
						{
							index = Book._extNames.Count;
							Book._extNames.Add(new BiffExtName(Book, sheetName, refStr));	// external name
						}
						var ent = new ExternalNameToken(Book, sheetIndex, index);

						index = Book.NamedRanges.IndexOf(refStr);
						if (index >= 0)
							ent.ParamClass = GetParamClass(Book.NamedRanges[index]);

						_tokens.Push(ent);
					}
					return;
				}

				// Order matters here: a defined name wins over TRUE, FALSE and cell-reference
				// text.
				int nrIndex = Book.NamedRanges.IndexOf(name);
				if (nrIndex != -1)
				{
					var pc = GetParamClass(Book.NamedRanges[nrIndex]);
					_tokens.Push(new NameToken(Book, nrIndex + 1, pc));
				}
				else if (name.ToUpper().Equals("TRUE"))
				{
					_tokens.Push(new BooleanToken(Book, true));
				}
				else if (name.ToUpper().Equals("FALSE"))
				{
					_tokens.Push(new BooleanToken(Book, false));
				}
				else
				{
					ReferenceToken rtk = CreateRefToken(name);
					if (rtk != null)
						_tokens.Push(rtk);
					else
					{
						// An unknown bare name is registered as a new empty named range and
						// referenced by its 1-based index, which equals the new count.
						Book.NamedRanges.Add(name, new XLCellRange());
						_tokens.Push(new NameToken(Book, Book.NamedRanges.Count));
					}
				}
			}

			/// <summary>
			/// The class for a name depends on the range shape and the formula type; empty or zero
			/// ranges stay Ref. Example for a 1x5 range: Shared gives Value, Array gives Array, and
			/// Cell or NamedRange give Ref; a single cell gives Value in each case.
			/// </summary>
			internal ParamClassType GetParamClass(XLNamedRange range)
			{
				ParamClassType pc = ParamClassType.Ref;
				XLCellRange cr = range.CellRange;
				if (cr != null && !cr.IsZero)
				{
					switch (_type)
					{
						case FormulaType.Shared:
							if (cr.RowCount <= 1 || cr.ColumnCount <= 1)
								pc = ParamClassType.Value;
							break;
						case FormulaType.Array:
							if (cr.RowCount > 1 || cr.ColumnCount > 1)
							{
								pc = ParamClassType.Array;
							}
							else
								pc = ParamClassType.Value;
							break;
						default:		// FormulaType.Cell, FormulaType.NamedRange:
							if (cr.RowCount <= 1 && cr.ColumnCount <= 1)
								pc = ParamClassType.Value;
							break;
					}
				}
				return pc;
			}

			/// <summary>
			/// Accepts upper-case column letters followed by a row number without a leading zero:
			/// "A1" and "AB12" pass, while "a1", "A01", "1A" and "AB" fail. After a leading '$', a
			/// letter is accepted at any point and also counts in place of a digit.
			/// </summary>
			internal static bool IsA1Reference(string text)
			{
				bool hasNumber = false;
				bool isColumnAbsolute = text.StartsWith("$");

				foreach (char ch in text)
				{
					if (char.IsDigit(ch))
					{
						if (!hasNumber && ch == '0')	// 045
							return false;

						hasNumber = true;
					}
					else if (char.IsLower(ch) ||
							char.IsPunctuation(ch) ||
							char.IsWhiteSpace(ch))
						return false;
					else if (char.IsLetter(ch))
					{
						if (isColumnAbsolute)
							hasNumber = true;
						else if (hasNumber)
							return false;
					}
				}

				return hasNumber;
			}

			/// <summary>
			/// Accepts only R, C, '$' and digits, with at least one digit and no leading zero:
			/// "R1C1" passes, "RC" and "R0C1" fail.
			/// </summary>
			internal static bool IsR1C1Reference(string text)
			{
				bool hasNumber = false;

				foreach (char ch in text)
				{
					if (char.IsDigit(ch))
					{
						if (!hasNumber && ch == '0')	// 045
							return false;

						hasNumber = true;
					}
					else if (ch != 'R' && ch != 'C' && ch != '$')
						return false;
				}

				return hasNumber;
			}

			/// <summary>
			/// Binary operators share this shape: consume the operator, parse a single factor (a
			/// leading sign allowed) as the right operand, flush a pending space, then push the
			/// operator, which adopts the tokens since the current level.
			/// </summary>
			private void Multiply()
			{
				Next(false, '*');
				Factor(false, true);
				PushSpaceIfNeed();
				PushWithChildren(new MultiplicationToken(Book));
			}

			private void Divide()
			{
				Next(false, '/');
				Factor(false, true);
				PushSpaceIfNeed();
				PushWithChildren(new DivisionToken(Book));
			}

			/// <summary>
			/// Parses one operand. A leading space or newline becomes the pending space; with unary
			/// set, a leading sign is deferred in _outsides so it is emitted after its operand. The
			/// operand itself is then chosen by the next character.
			/// </summary>
			private void Factor(bool union, bool unary = false)
			{
				char ch = Char;

				if (ch == ' ')
				{
					Next(' ');
					if (unary)
						PushSpaceIfNeed();
					_space = SpacesType.Before;
				}
				else if (ch == '\n')
				{
					Next('\n');
					_space = SpacesType.CrBefore;
				}
				else if (unary)
				{
					if (ch == '+')
					{
						Next(false, '+');
						_outsides.Push(new UnaryPlusToken(Book));
					}
					else if (ch == '-')
					{
						Next(false, '-');
						_outsides.Push(new UnaryMinusToken(Book));
					}
				}

				if (Char == '(')
				{
					// The group is parsed with the outer pending space saved and _expression on;
					// after ')' it is wrapped in a Ref-class memory token when needed and a
					// ParenthesesToken is pushed after it.
					_levels.Push(_tokens.Count);

					Next('(');
					SpacesType preSpace = _space;
					_space = (SpacesType)0xff;
					_expression = true;

					Expression();

					_expression = false;
					_space = preSpace;

					Next(false, ')');

					ToMemoryToken(_levels.Peek(), ParamClassType.Ref);
					_levels.Pop();

					_tokens.Push(new ParenthesesToken(Book));
				}
				else if (Char == ')')
				{
					// Error, but ignore it.
				}
				else if (Char == '\'' || IsNameChar(Char))
				{
					Identifier(union);
				}
				else if (Char == '"')
				{
					Next(false, '"');
					string str = GetText('"');
					Next('"');

					PushSpaceIfNeed();
					_tokens.Push(new StringToken(Book, str));
				}
				else if (Char == '+')
				{
					// A sign met when unary is off: the sign is deferred, an expression is parsed
					// without the Term loop, and OutsideTokens then emits the sign after it.
					_outsides.Push(new UnaryPlusToken(Book));

					_levels.Push(_tokens.Count);

					Next(false, '+');
					Expression(true, false);
					OutsideTokens();

					_levels.Pop();
				}
				else if (Char == '-')
				{
					_outsides.Push(new UnaryMinusToken(Book));

					_levels.Push(_tokens.Count);

					Next(false, '-');
					Expression(true, false);
					OutsideTokens();

					_levels.Pop();
				}
				else if (Char == '#')
				{
					Next(false, '#');
					string errorString = GetText();
					Next(false, '!');

					// #REF! followed by '=' starts a comparison with a reference error on its
					// left.
					if (errorString.Equals("REF") && Char == '=')
					{
						_levels.Push(_tokens.Count);
						_tokens.Push(new ReferenceErrorToken(Book));
						Term(true, IsUnion);
						NextExpression();
						_levels.Pop();
					}
					else
					{
						byte code = XLCell.GetErrorCode(new Exception(errorString));
						_tokens.Push(new ErrorToken(Book, code));
					}
				}
				else if (Char == '.')
				{
					// ".5" becomes 0.5; a '.' not followed by a digit pushes nothing.
					Next('.');
					if (char.IsDigit(Char))
					{
						string text = string.Format("0.{0}", GetNumber(!unary));
						_tokens.Push(new NumberToken(Book, Convert.ToDouble(text, CultureInfo.InvariantCulture)));
					}
				}
				else if (char.IsDigit(Char))
				{
					char prev = PreviousChar;
					string ds = GetNumber(!unary);

					if (Char == '.')
					{
						Next('.');
						if (char.IsDigit(Char))
						{
							ds = ds + "." + GetNumber(!unary);
						}
						_tokens.Push(new NumberToken(Book, Convert.ToDouble(ds, CultureInfo.InvariantCulture)));
					}
					else if (Char == '_' || Char == '\'' || IsNameChar(Char))
					{
						// Digits followed by a name character, as in a name like 12ABC, are
						// rewound and read as an identifier.
						_position -= ds.Length;
						Identifier(false);
					}
					else
					{
						// Example: with a deferred unary minus and '-' right before the digits,
						// "-5" becomes NumberToken(-5); "- 5" keeps the sign separate. Whole
						// values up to short.MaxValue (32767) use the integer token, so 40000
						// becomes a NumberToken.
						double d = Convert.ToDouble(ds);
						bool outside = (_outsides.Count > 0 && _outsides.Peek() as UnaryMinusToken != null);
						bool cond = (d == (int)d && Math.Abs(d) <= short.MaxValue);		// 가장 큰 양수 정수
						// A minus directly before the digits is folded into a negative number instead
						// of a separate unary minus.
						if (outside && prev == '-')
						{
							_outsides.Pop();
							_tokens.Push(new NumberToken(Book, -d));
						}
						else if (cond)
						{
							_tokens.Push(new IntergerToken(Book, (int)d));
						}
						else
						{
							_tokens.Push(new NumberToken(Book, d));
						}
					}
				}
				else if (Char == '{')
				{
					// Array constants: elements are read as raw text up to a comma, semicolon or
					// '}', and Columns and Rows grow once per comma and per semicolon across the
					// whole constant, so {1,2;3,4} adds 2 to Columns and 1 to Rows.
					Next('{');

					var array = new ArrayToken(Book);
					while (true)
					{
						array.Add(GetText(',', ';', '}'));
						if (Char == ',')
						{
							Next(',');
							array.Columns++;
						}
						else if (Char == ';')
						{
							Next(';');
							array.Rows++;
						}
						else
						{
							break;
						}
					}
					Next('}');

					_tokens.Push(array);
				}
				else if (Char == '[')
				{
					// row level reference
					throw new NotSupportedException();
				}

				// Signs taken in unary mode and not folded into a number are emitted now that the
				// operand is complete.
				if (unary)
				{
					if (ch == '+' || ch == '-')
					{
						if (_outsides.Count > 0)
							OutsideTokens();
					}
				}
			}

			/// <summary>
			/// Inserts a token so that exactly level tokens lie beneath it: with four tokens and
			/// level 2 the result is t0, t1, X, t2, t3.
			/// </summary>
			private void InsertToken(int level, Token insertedToken)
			{
				Stack<Token> stack = new Stack<Token>();

				while (_tokens.Count > level)
				{
					var token = _tokens.Pop();
					stack.Push(token);
				}

				_tokens.Push(insertedToken);
				while (stack.Count > 0)
				{
					_tokens.Push(stack.Pop());
				}
			}

			/// <summary>
			/// Closes the current operand: wraps the tokens since the current level in a memory
			/// token when they are not one tree, flushes the pending space, then pushes the
			/// deferred signs after them, most recent first.
			/// </summary>
			private void OutsideTokens()
			{
				ToMemoryToken(_levels.Peek());
				PushSpaceIfNeed();

				while (_outsides.Count > 0)
				{
					_tokens.Push(_outsides.Pop());
				}
			}

			private int ToMemoryToken(int level)
			{
				return ToMemoryToken(level, ParamClassType.Value);
			}

			private int ToMemoryToken(int level, ParamClassType pct)
			{
				return BiffFormula.ToMemoryToken(Book, _tokens, level, pct);
			}

			private void Add()
			{
				Next(false, '+');
				Factor(false, true);
				PushSpaceIfNeed();
				PushWithChildren(new AdditionToken(Book));
			}

			private void Subtract()
			{
				Next(false, '-');
				Factor(false, true);
				PushSpaceIfNeed();
				PushWithChildren(new SubtractionToken(Book));
			}

			/// <summary>
			/// Concatenation takes everything to its right: the left side is first closed into one
			/// operand (unless it already ends in a concatenation), the right side is parsed with
			/// FactorWithTerm and NextExpression, and the ConcatenationToken adopts all tokens
			/// since the outer level.
			/// </summary>
			private void Concat()
			{
				char prevChar = PreviousChar;
				Next(false, '&');

				if (!(_tokens.Peek() as ConcatenationToken != null))
				{
					ToMemoryToken(_levels.Peek());
					if (prevChar == ' ')
					{
						// 구문분석에서 [space], [op] 처리하지 않기때문에 분류새 의한 연산자 우선순위 처리가 수행되지 않음.
						_space = (SpacesType)0xff;
					}
					OutsideTokens();
				}

				_levels.Push(_tokens.Count);

				bool union = IsUnion;
				if (union && Char == ' ')
				{
					Next(' ');
					PushSpace((SpacesType)0);
				}

				FactorWithTerm(union);
				NextExpression();

				_levels.Pop();

				var token = _tokens.Peek();
				// A space before '&' is written as a space attribute unless one is already on top.
				if (prevChar == ' ')
				{
					if (!(token as AttributeToken != null) ||
						((AttributeToken)token).Options != TokenAttributes.Space)
					{
						PushSpace((SpacesType)0);
					}
				}

				PushWithChildren(new ConcatenationToken(Book));
			}

			/// <summary>
			/// '^' takes a plain factor, with no leading sign allowed on its right operand.
			/// </summary>
			private void Power()
			{
				Next('^');
				Factor(false);
				PushWithChildren(new ExponentiationToken(Book));
			}

			private void Equal()
			{
				Next(false, '=');
				Factor(false, true);
				PushSpaceIfNeed();
				PushWithChildren(new EqualToken(Book));
			}

			/// <summary>
			/// Inserts a PercentToken directly above the nearest constant token from the top,
			/// lifting and restoring the tokens above it; if no constant is found before one token
			/// remains, the stack is put back unchanged.
			/// </summary>
			private void Percent()
			{
				Next('%');

				List<Token> stack = new List<Token>();
				while (!(_tokens.Peek() as ConstantToken != null))
				{
					if (_tokens.Count <= 1)
					{
						// The tokens taken off are put back as they were.
						for (int i = stack.Count - 1; i >= 0; i--)
							_tokens.Push(stack[i]);
						return;
					}
					stack.Add(_tokens.Pop());
				}

				_tokens.Push(new PercentToken(Book));
				for (int i = stack.Count - 1; i >= 0; i--)
					_tokens.Push(stack[i]);
			}

			private void Less()
			{
				Next(false, '<');
				Factor(false, true);
				PushSpaceIfNeed();
				PushWithChildren(new LessToken(Book));
			}

			private void LessEqual()
			{
				Next(false, '<');
				Next(false, '=');
				Factor(false, true);
				PushSpaceIfNeed();
				PushWithChildren(new LessEqualToken(Book));
			}

			private void Greater()
			{
				Next(false, '>');
				Factor(false, true);
				PushSpaceIfNeed();
				PushWithChildren(new GreaterToken(Book));
			}

			private void GreaterEqual()
			{
				Next(false, '>');
				Next(false, '=');
				Factor(false, true);
				PushSpaceIfNeed();
				PushWithChildren(new GreaterEqualToken(Book));
			}

			/// <summary>
			/// Handles both &lt;&gt; and != by skipping two characters.
			/// </summary>
			private void NotEqual()
			{
				Next(false, '!', '<');
				Next(false, '=', '>');
				Factor(false, true);
				PushSpaceIfNeed();
				PushWithChildren(new NotEqualToken(Book));
			}

			private void FactorWithTerm(bool run)
			{
				FactorWithTerm(run, IsUnion);
			}

			private void FactorWithTerm(bool run, bool union, bool unary = false)
			{
				Factor(union, unary);
				if (run)
					Term(true, (union || _expression));
			}

			/// <summary>
			/// Operator loop after an operand. Arithmetic operators first emit the deferred signs
			/// of the left operand and switch union off; a comma acts as union only while union is
			/// true and otherwise ends the loop for the argument parser; any unhandled character
			/// ends the loop. With run false the switch runs once.
			/// </summary>
			private void Term(bool run, bool union)
			{
				while (true)
				{
					switch (Char)
					{
						case '*':
							OutsideTokens();
							Multiply();
							union = false;
							break;
						case '/':
							OutsideTokens();
							Divide();
							union = false;
							break;
						case '+':
							OutsideTokens();
							Add();
							union = false;
							break;
						case '-':
							OutsideTokens();
							Subtract();
							union = false;
							break;
						case '^':
							OutsideTokens();
							Power();
							union = false;
							break;
						case '&':
							Concat();
							break;
						case '=':
							Equal();
							break;
						case '%':
							Percent();
							break;
						case '<':
							if (NextChar == '=')
								LessEqual();
							else if (NextChar == '>')
								NotEqual();
							else
								Less();
							break;
						case '>':
							if (NextChar == '=')
								GreaterEqual();
							else
								Greater();
							break;
						case '!':
							if (NextChar == '=')
								NotEqual();
							else
								run = false;        // Inversion outside of parentheses()
							break;
						case ',':
							if (!union)
							{
								run = false;        // Union operator used inside parentheses()
								break;
							}

							if (Char == ',')
							{
								Next(false, ',');
								if (Char == ' ')
								{
									Next(' ');
									PushSpace(0);
								}

								// The union's right side is one factor plus at most one following
								// operator; the UnionToken adopts the tokens since the comma.
								int level = _tokens.Count;
								Factor(true, false);

								Term(false, false);

								PushWithChildren(new UnionToken(Book), level);
							}
							break;
						case ' ':
							// [space][func][space][op][space] case process
							Next(false, ' ');
							// Spaces between operands: before an operator they become space
							// attributes or an intersection depending on the last token, before
							// '(' or another operand they can form an intersection, and before
							// ')', a comma, '+' or '-' they stay as a pending space of the
							// matching type.
							var lastToken = (_tokens.Count > 0) ? _tokens.Peek() : null;
							if (Char == ' ')
							{
								Next(' ');
								if (lastToken as AttributeToken != null &&
									((AttributeToken)lastToken).Options == TokenAttributes.Space)
								{
									PushSpace(0);
								}
								else
								{
									if (_space != (SpacesType)0xff)
									{
										// outside
										PushSpace(_space);
									}
									_space = SpacesType.Before;
								}
							}

							if (Char == '*' || Char == '/' || Char == '^' || Char == '&' ||
								Char == '=' || Char == '%' || Char == '<' || Char == '>')
							{
								if (lastToken as AttributeToken != null &&
									((AttributeToken)lastToken).Options == TokenAttributes.Space)
								{
									PushSpace(0);
									_space = (SpacesType)0xff;
								}
								else if (lastToken as NameToken != null)
								{
									PushSpace(0);
									_tokens.Push(new IntersectionToken(Book));
								}
								else if (lastToken as IntersectionToken != null)
								{
									var token = _tokens.Pop();
									PushSpace(0);
									_tokens.Push(token);
								}
								else if (lastToken as FunctionToken != null ||
										lastToken as AttributeToken != null ||
										lastToken as ConstantToken != null)
								{
									_space = SpacesType.Before;
								}
							}
							else if (Char == '(')
							{
								if (_tokens.Count == 0)
								{
									_space = SpacesType.BeforeOpenParen;
									Factor(union);
								}
								else
								{
									Factor(union);
									_tokens.Push(new IntersectionToken(Book));
								}
								// continue skips the run check so the loop keeps reading operators
								// after the group.
								continue;
							}
							else if (Char == ')')
							{
								_space = SpacesType.BeforeCloseParen;
							}
							else if (Char == ',' || Char == '+' || Char == '-')
							{
								_space = SpacesType.Before;
							}
							else
							{
								if (_tokens.Count == 0)
								{
									PushSpace((SpacesType)0);
								}
								else if (_space != (SpacesType)0xff && _tokens.Count == 1)
								{
									InsertToken(0, new AttributeToken(Book, _space, 1));
									_space = (SpacesType)0xff;
								}

								// An intersection is pushed only when the left side was a name, an
								// intersection or a parenthesized group.
								bool range = (lastToken as NameToken != null ||
											lastToken as IntersectionToken != null ||
											lastToken as ParenthesesToken != null);
								Factor(true);
								if (range)
									_tokens.Push(new IntersectionToken(Book));
							}
							break;
						// A ':' between operands pushes a plain RangeToken after the second
						// factor.
						case ':':
							Next(':');
							Factor(false);
							_tokens.Push(new RangeToken(Book));
							break;
						default:
							run = false;
							break;
					}
					if (!run)
						break;
				}
			}

			/// <summary>
			/// Marks a level, parses an operand with unary signs allowed plus its operators, then
			/// NextExpression. With union off, _expression is cleared for the duration so a comma
			/// inside a function argument ends the argument even within parentheses, and it is
			/// restored afterwards.
			/// </summary>
			private void Expression(bool union = true, bool run = true)
			{
				_levels.Push(_tokens.Count);

				if (union)
					FactorWithTerm(run, IsUnion, true);
				else
				{
					bool expression = _expression;

					_expression = false;
					FactorWithTerm(run, false, true);
					_expression = expression;
				}

				NextExpression();
				_levels.Pop();
			}

			/// <summary>
			/// Picks up + - * / left after Term stopped, applying each to everything since the
			/// current level.
			/// </summary>
			private void NextExpression()
			{
				PushSpaceIfNeed();

				while (Char == '+' || Char == '-' || Char == '*' || Char == '/')
				{
					if (Char == '+')
						Add();
					if (Char == '-')
						Subtract();
					if (Char == '*')
						Multiply();
					if (Char == '/')
						Divide();
				}
			}
			#endregion
		}
		#endregion

		#region Parsing
		/// <summary>
		/// Raw formula bytes; Data returns them only while no tokens exist.
		/// </summary>
		byte[] _data;
		/// <summary>
		/// Raw shared-formula record bytes, cleared whenever the text or shared text is replaced.
		/// </summary>
		byte[] _sharedData;
		internal object _owner;

		FormulaFlags _options;
		/// <summary>
		/// Parsed tokens with the root on top; null until parsed from bytes or text.
		/// </summary>
		Stack<Token> _tokens;
		/// <summary>
		/// Shared formula body in the relative form produced by RealToShared.
		/// </summary>
		Stack<Token> _sharedTokens;
		AreaReference _sharedArea;

		/// <summary>
		/// Raw formula text or another value; Text falls back to it when there are no tokens.
		/// </summary>
		object _value;

		/// <summary>
		/// Formula bound to a sheet or book; tokens, bytes or text are set afterwards.
		/// </summary>
		internal BiffFormula(object owner)
		{
			_owner = owner;
		}

		/// <summary>
		/// Formula holding only raw text, with no owner until one is assigned.
		/// </summary>
		internal BiffFormula(string formula)
		{
			_value = formula;
		}

		/// <summary>
		/// Serialized tokens when parsed, otherwise the stored bytes; the setter replaces only the
		/// stored bytes.
		/// </summary>
		internal byte[] Data
		{
			get
			{
				byte[] result;
				if (_tokens == null)
					result = _data;
				else
					result = ToArray(_tokens);
				return result;
			}
			set
			{
				_data = value;
			}
		}

		internal byte[] SharedData
		{
			get
			{
				byte[] result = null;
				if (_sharedTokens == null)
					result = _sharedData;
				else
					result = GetSharedData();
				return result;
			}
			set
			{
				_sharedData = value;
			}
		}

		internal FormulaFlags Options
		{
			get { return _options; }
			set { _options = value; }
		}

		public object Value
		{
			get { return (_value); }
			set { _value = value; }
		}

		/// <summary>
		/// Builds the shared-formula record body: the covered rows as two UInt16 values, the
		/// columns as two bytes, then either the low two option bits and the anchor cell or a
		/// reserved zero, then the length-prefixed token bytes. A single-cell area repeats its row
		/// and column.
		/// </summary>
		private byte[] GetSharedData()
		{
			byte[] data;

			// Array-shared bodies are written with real references, others in relative form.
			if (_options.HasFlag(FormulaFlags.ArrayShared))
				data = ToArray(SharedToReal(_sharedTokens));
			else
				data = ToArray(_sharedTokens);

			// shared formula
			var areas = _sharedArea.CellReferences;
			using (MemoryStream ms = new MemoryStream())
			{
				using (BinaryWriter bw = new BinaryWriter(ms))
				{
					bw.Write((UInt16)areas[0].Row);
					bw.Write((UInt16)((areas.Length > 1) ? areas[1].Row : areas[0].Row));

					bw.Write((byte)areas[0].Column);
					bw.Write((byte)((areas.Length > 1) ? areas[1].Column : areas[0].Column));

					if (IsArray)
					{
						bw.Write((UInt16)((int)_options & 0x03));
						bw.Write((UInt16)areas[0].Row);
						bw.Write((byte)areas[0].Column);
						bw.Write((byte)0xff);
					}
					else
					{
						bw.Write((UInt16)0);		// reserved for shared formula
					}

					bw.Write(data);           // no extra formula data

					bw.Flush();
					return ms.ToArray();
				}
			}
		}

		/// <summary>
		/// Looks for another formula on the sheet pointing at the same anchor and reports whether
		/// it is an array formula; the first match decides.
		/// </summary>
		internal bool IsSharedArray
		{
			get
			{
				bool result = false;
				if (IsShared && Sheet != null)
					foreach (var formula in Sheet._sharedFormulas)
					{
						if (!ReferenceEquals(formula, this) && IsSharedFormula(formula))
							return formula.IsArray;
					}

				return result;
			}
		}
		#endregion

		#region Properties 2
		/// <summary>
		/// Rendering order: own shared body, then the anchor's shared body, then table forms, then
		/// plain tokens; without a book or tokens the stored string. Any exception while rendering
		/// gives an empty string.
		/// </summary>
		public string Text
		{
			get
			{
				if (Book != null && _tokens != null)
				{
					try
					{
						if (_sharedTokens != null)
							return ToString(SharedToReal(_sharedTokens));

						if (IsShared && Sheet != null)
						{
							// The anchor's relative body is resolved with this formula's SharedRow
							// and SharedColumn, so each cell shows references relative to itself.
							foreach (var formula in Sheet._sharedFormulas)
							{
								if (IsSharedFormula(formula))
									return ToString(SharedToReal(formula._sharedTokens));
							}
							return string.Empty;
						}
						else if (IsTable)
						{
							if (IsMainTable)
							{
								// Main table formulas show as TABLE(input1;input2); the second
								// input comes from SharedRow and SharedColumn only with DT2D set,
								// and otherwise repeats the first.
								var input1 = new CellReference(InputRow, InputColumn).ToString();
								var input2 = input1;

								if ((Options & FormulaFlags.DT2D) != 0)
									input2 = new CellReference(SharedRow, SharedColumn).ToString();
								return string.Format("TABLE({0};{1})", input1, input2);
							}
							else
							{
								// Other cells of a table look up the main table formula by the row
								// and column in their TableToken.
								var table = (TableToken)_tokens.Peek();
								var index = Sheet._tableFormulas.IndexOf(table.Row, table.Column);
								return (index >= 0) ? Sheet._tableFormulas[index].Text : string.Empty;
							}
						}
						else
						{
							return ToString(_tokens);
						}
					}
					catch (Exception)
					{
						return string.Empty;
					}
				}
				else
				{
					return GetText();
				}
			}
			set
			{
				// Assigning text reparses it as a cell formula and drops cached shared bytes.
				_tokens = ToStack(_owner, value, FormulaType.Cell);
				_sharedData = null;
			}
		}

		private string GetText()
		{
			if (!(_value is string))
				return string.Empty;
			return (string)_value;
		}

		/// <summary>
		/// Text beginning with "shared" in any case is parsed on first access, so this getter can
		/// set _tokens. A shared cell holds exactly one ExpressionToken.
		/// </summary>
		internal bool IsShared
		{
			get
			{
				if (Book != null && _tokens == null && GetText().ToLower().StartsWith("shared"))	// old excel
				{
					_tokens = ToStack(_owner, GetText(), FormulaType.Shared);
				}

				if (_tokens != null &&
					_tokens.Count == 1 &&
					_tokens.Peek() as ExpressionToken != null)
					return true;
				return false;
			}
		}

		/// <summary>
		/// True only when a shared body exists, ArrayShared is set and PartShared is not.
		/// </summary>
		internal bool IsArray
		{
			get
			{
				if (_sharedTokens != null && !_options.HasFlag(FormulaFlags.PartShared) && _options.HasFlag(FormulaFlags.ArrayShared))
					return true;
				return false;
			}
		}

		/// <summary>
		/// Like IsShared, parses text beginning with "table" on first access; a table cell holds
		/// exactly one TableToken.
		/// </summary>
		internal bool IsTable
		{
			get
			{
				if (Book != null && _tokens == null && GetText().ToLower().StartsWith("table"))	// old excel
				{
					_tokens = ToStack(_owner, GetText(), FormulaType.Table);
				}

				if (_tokens != null &&
					_tokens.Count == 1 &&
					_tokens.Peek() as TableToken != null)
					return true;
				return false;
			}
		}

		/// <summary>
		/// A table formula carrying a SharedArea counts as the main one.
		/// </summary>
		internal bool IsMainTable
		{
			get
			{
				return (IsTable && SharedArea != null);
			}
		}

		/// <summary>
		/// The anchor of a shared group is a shared cell that also holds a nonempty shared body.
		/// </summary>
		internal bool IsParentShared
		{
			get
			{
				if (IsShared && _sharedTokens != null && _sharedTokens.Count > 0)
					return true;
				return false;
			}
		}
		#endregion

		#region Properties
		/// <summary>
		/// Setting Book replaces the owner, so Sheet returns null afterwards.
		/// </summary>
		internal C1XLBook Book
		{
			get
			{
				if (_owner is C1XLBook)
					return (C1XLBook)_owner;
				if (_owner is XLSheet)
					return ((XLSheet)_owner).Book;

				return null;
			}
			set { _owner = value; }
		}

		internal XLSheet Sheet
		{
			get { return (_owner is XLSheet) ? (XLSheet)_owner : null; }
			set { _owner = value; }
		}

		/// <summary>
		/// True when tokens exist and an owner is set; reading it does not trigger parsing.
		/// </summary>
		internal bool HasTokens
		{
			get { return (_owner != null && _tokens != null); }
		}
		#endregion

		#region Properties - Token
		/// <summary>
		/// Parses the stored text on first access when there is an owner. The array is top first,
		/// the reverse of push order; the setter pushes the array in its own order, so its last
		/// element becomes the top.
		/// </summary>
		internal Token[] Tokens
		{
			get
			{
				if (_owner != null && _tokens == null && GetText().Length > 0)
					Text = GetText();

				return (_tokens == null) ? new Token[0] : _tokens.ToArray();
			}
			set
			{
				_tokens = (value == null) ? null : new Stack<Token>(value);
			}
		}

		internal Token[] SharedTokens
		{
			// Returned in relative form, top first; empty when there is no shared body.
			get { return (_sharedTokens == null) ? new Token[0] : RealToShared(_sharedTokens); }
			set { _sharedTokens = (value == null) ? null : new Stack<Token>(value); }
		}

		internal AreaReference SharedArea
		{
			get { return _sharedArea; }
			set { _sharedArea = value; }
		}

		internal int InputRow { get; set; }
		internal int InputColumn { get; set; }

		internal int SharedRow { get; set; }
		internal int SharedColumn { get; set; }

		internal BiffFormula Parent { get; set; }
		/// <summary>
		/// Index of this formula's anchor in the sheet's shared list: by Parent when set, else by
		/// SharedRow and SharedColumn, else -1.
		/// </summary>
		internal int SharedIndex
		{
			get
			{
				if (Sheet != null && Parent != null)
					return Sheet._sharedFormulas.IndexOf(Parent);
				else if (Sheet != null)
					return Sheet._sharedFormulas.IndexOf(SharedRow, SharedColumn);
				return -1;
			}
		}

		/// <summary>
		/// Renders the own shared body resolved at SharedRow and SharedColumn; empty without a book
		/// or body.
		/// </summary>
		internal string SharedText
		{
			get
			{
				if (Book != null && _sharedTokens != null)
					return ToString(SharedToReal(_sharedTokens));

				return string.Empty;
			}
		}

		/// <summary>
		/// Parses the text as the given type, converts references to relative form against
		/// SharedRow and SharedColumn, and pushes the top-first array from its end so the stack
		/// keeps its original order. Array and ReArray types mark the formula ArrayShared.
		/// </summary>
		internal void SetSharedText(string formula, FormulaType type)
		{
			Token[] tokens = RealToShared(ToStack(_owner, formula, type));
			_sharedTokens = new Stack<Token>(tokens.Length);

			if (type == FormulaType.Array || type == FormulaType.ReArray)
				_options |= FormulaFlags.ArrayShared;

			for (int i = tokens.Length - 1; i >= 0; --i)
			{
				_sharedTokens.Push(tokens[i]);
			}

			_sharedData = null;
		}
		#endregion

		#region Properties - COV
		/// <summary>
		/// Two formulas belong to one shared group when they share a book and each consists of a
		/// single ExpressionToken with the same row and column. Reading bf.Tokens may parse bf's
		/// text.
		/// </summary>
		internal bool IsSharedFormula(BiffFormula bf)
		{
			if (bf.Book != Book)
				return false;

			if (_tokens == null || _tokens.Count != 1)
				return false;
			var otherTokens = bf.Tokens;
			if (otherTokens == null || otherTokens.Length != 1)
				return false;

			var expressionToken = _tokens.Peek() as ExpressionToken;
			if (expressionToken != null && otherTokens[0] as ExpressionToken != null)
			{
				var otherExpression = otherTokens[0] as ExpressionToken;
				return ((expressionToken.Row == otherExpression.Row) &&
						(expressionToken.Column == otherExpression.Column));
			}
			return false;
		}
		#endregion

		#region Methods - Conversion, Shared
		private Token[] SharedToReal(Stack<Token> tokens)
		{
			return SharedToReal(tokens.ToArray());
		}

		/// <summary>
		/// Turns relative area and reference tokens into real ones at SharedRow and SharedColumn;
		/// other tokens are reused as the same instances and the order is kept.
		/// </summary>
		private Token[] SharedToReal(Token[] tkns)
		{
			Token[] newTokens = new Token[tkns.Length];
			for (int i = 0; i < newTokens.Length; ++i)
			{
				if (tkns[i] as AreaNToken != null)
					newTokens[i] = ((AreaNToken)tkns[i]).GetRealArea(SharedRow, SharedColumn);
				else if (tkns[i] as ReferenceNToken != null)
					newTokens[i] = ((ReferenceNToken)tkns[i]).GetRealReference(SharedRow, SharedColumn);
				else
					newTokens[i] = tkns[i];
			}

			return newTokens;
		}

		private Token[] RealToShared(Stack<Token> tokens)
		{
			return RealToShared(tokens.ToArray());
		}

		/// <summary>
		/// Inverse of SharedToReal: real areas and references become relative to SharedRow and
		/// SharedColumn.
		/// </summary>
		private Token[] RealToShared(Token[] tkns)
		{
			Token[] newTokens = new Token[tkns.Length];
			for (int i = 0; i < newTokens.Length; ++i)
			{
				if (tkns[i] as AreaToken != null)
					newTokens[i] = ((AreaToken)tkns[i]).GetSharedArea(SharedRow, SharedColumn);
				else if (tkns[i] as ReferenceToken != null)
					newTokens[i] = ((ReferenceToken)tkns[i]).GetSharedReference(SharedRow, SharedColumn);
				else
					newTokens[i] = tkns[i];
			}
			return newTokens;
		}
		#endregion

		#region Methods - Stack
		/// <summary>
		/// The owner must be a sheet or a book, otherwise ArgumentException. The memberwise clone
		/// shares every reference field with the source; shared formulas are then rebuilt from
		/// their rendered text, which keeps only the text and owner, while other formulas get a
		/// deep copy of their tokens.
		/// </summary>
		public BiffFormula Clone(object owner)
		{
			C1XLBook book = null;
			if (owner is XLSheet)
				book = ((XLSheet)owner).Book;
			else if (owner is C1XLBook)
				book = (C1XLBook)owner;

			if (book == null)
				throw new ArgumentException("owner");

			var newBf = (BiffFormula)MemberwiseClone();
			newBf._owner = owner;

			if (IsShared)	// Text 강제 실행 (for Shared)
			{
				newBf = new BiffFormula(newBf.Text);
				newBf._owner = owner;
			}
			else if (_tokens != null)
			{
				newBf._tokens = new Stack<Token>();
				Copy(book, _tokens, newBf._tokens);
			}
			return newBf;
		}
		#endregion

		#region static
		/// <summary>
		/// Reads tokens from the stream until parseLength bytes of token data are consumed. An
		/// attribute with an offset table opens a jump table: later tokens whose distance from the
		/// table start (position + 4) equals the next offset are added to its Cases until Value
		/// entries are taken. Bytes past parseLength hold array-constant values, read for each
		/// array token in stream order.
		/// </summary>
		internal static Stack<Token> Parse(BinaryReader br, C1XLBook book, int parseLength)
		{
			int position = 0;
			int count = -1;
			int oldElementPos = -1;

			AttributeToken current = null;
			var result = new Stack<Token>();

			// 메모리상 파싱 전까지의 남은 영역
			int remain = (int)(br.BaseStream.Length - parseLength);
			while (position < parseLength)
			{
				var token = Token.Create(br, book);
				if (token != null)
				{
					if (token as AttributeToken != null && ((AttributeToken)token).Offsets != null)
					{
						current = token as AttributeToken;
						oldElementPos = position + 4;
						count = 0;
					}
					else if (count >= 0 && position - oldElementPos == current.Offsets[count])
					{
						current.Cases.Add(token);
						if (count < current.Value)
							++count;
						else
							count = -1;
					}

					position += token.Length;
					result.Push(token);
				}
			}

			// result.ToArray is top first; inserting at 0 turns it back into stream order.
			if (remain > 0)
			{
				List<ArrayToken> arrays = new List<ArrayToken>();
				foreach (var token in result.ToArray())
				{
					if (token as ArrayToken != null)
						arrays.Insert(0, (ArrayToken)token);
				}

				// arg order
				foreach (var array in arrays)
				{
					array.ReadValues(br);
				}
			}

			return result;
		}

		internal static Stack<Token> Parse(byte[] buffer, C1XLBook book)
		{
			return Parse(buffer, book, buffer.Length);
		}
		#endregion

		#region methods
		/// <summary>
		/// parseLength may be shorter than the buffer, leaving the trailing bytes for
		/// array-constant values.
		/// </summary>
		internal static Stack<Token> Parse(byte[] buffer, C1XLBook book, int parseLength)
		{
			using (MemoryStream ms = new MemoryStream(buffer, 0, buffer.Length))
			{
				using (BinaryReader br = new BinaryReader(ms))
				{
					return Parse(br, book, parseLength);
				}
			}
		}

		/// <summary>
		/// Wraps the tokens since level in a MemoryFunctionToken carrying their total byte length,
		/// unless they already form one tree (at most one token, or the top's ChildCount covers the
		/// rest) or end in parentheses. Value-class references inside take the requested class.
		/// Example: A1, B1 and an intersection whose ChildCount is 0 become memory(len A1 + len B1
		/// + len intersection), A1, B1, intersection.
		/// </summary>
		internal static int ToMemoryToken(C1XLBook book, Stack<Token> tokens, int level, ParamClassType paramClass)
		{
			if ((tokens.Count - level) <= 1 ||
				tokens.Peek().ChildCount >= (tokens.Count - level - 1))
			{
				return tokens.Count;
			}

			// OPTIMIZE BY PARENTHESIS
			if (tokens.Peek() as ParenthesesToken != null)
				return tokens.Count;

			int length = 0;
			Stack<Token> defers = new Stack<Token>();
			while (tokens.Count > level)
			{
				var token = tokens.Pop();

				if (token as ReferenceToken != null &&
					token.ParamClass != paramClass &&
					token.ParamClass == ParamClassType.Value)
				{
					token.ParamClass = paramClass;
				}

				length += token.Length;
				defers.Push(token);
			}

			tokens.Push(new MemoryFunctionToken(book, length));
			tokens.Peek().ParamClass = paramClass;
			
			while(defers.Count > 0)
			{
				tokens.Push(defers.Pop());
			}

			return tokens.Count;
		}

		/// <summary>
		/// Enumerating a stack goes top first, so the list is rebuilt bottom first and clones are
		/// pushed in the original order.
		/// </summary>
		internal static void Copy(C1XLBook book, Stack<Token> from, Stack<Token> to)
		{
			List<Token> list = new List<Token>();
			foreach (var token in from)
			{
				list.Insert(0, token);
			}

			foreach (var token in list)
			{
				to.Push(token.Clone(book));
			}
		}

		internal static byte[] ToArray(Stack<Token> tokens)
		{
			return ToArray(tokens.ToArray());
		}

		/// <summary>
		/// Writes a UInt16 placeholder, the tokens bottom first, then patches the placeholder with
		/// the token byte count; array-constant values follow the counted bytes, in stream order.
		/// Example: tokens of 7 bytes give 7 in the first two bytes, then those 7 bytes, then any
		/// array data.
		/// </summary>
		internal static byte[] ToArray(Token[] tokens)
		{
			using (MemoryStream ms = new MemoryStream())
			{
				using (BinaryWriter bw = new BinaryWriter(ms))
				{
					bw.Write((UInt16)0);
					Write(bw, tokens);
					bw.Flush();

					bw.Seek(0, SeekOrigin.Begin);
					bw.Write((UInt16)(ms.Length - 2));

					List<ArrayToken> arrays = new List<ArrayToken>();
					foreach (var token in tokens)
					{
						if (token as ArrayToken != null)
							arrays.Insert(0, (ArrayToken)token);
					}

					if (arrays.Count > 0)
					{
						bw.Seek(0, SeekOrigin.End);
						foreach (var array in arrays)
						{
							array.WriteValues(bw);
						}
					}

					bw.Flush();
					return ms.ToArray();
				}
			}
		}

		internal static void Write(BinaryWriter bw, Stack<Token> tokens)
		{
			if (tokens != null)
				Write(bw, tokens.ToArray());
		}

		/// <summary>
		/// Writes from the last array element to the first, which is push order for a top-first
		/// array.
		/// </summary>
		internal static void Write(BinaryWriter bw, Token[] tokens)
		{
			if (tokens != null)
				for (int i = tokens.Length; i > 0; --i)
				{
					tokens[i - 1].Write(bw);
				}
		}

		/// <summary>
		/// Each call uses a fresh parser over the given text.
		/// </summary>
		internal static Stack<Token> ToStack(object owner, string formula, FormulaType type)
		{
			return new Parser(owner, formula, type).Parse();
		}

		/// <summary>
		/// Total encoded length of all tokens; 0 for null.
		/// </summary>
		internal static int GetLength(Stack<Token> tokens)
		{
			int count = 0;

			if (tokens != null)
			{
				var items = tokens.ToArray();
				for (int i = 0; i < items.Length; i++)
				{
					count += items[i].Length;
				}
			}
			return count;
		}

		/// <summary>
		/// Drops double-quoted sections along with their quotes: A1="x=y" becomes A1=.
		/// </summary>
		internal static string ExcludeQuoted(string text)
		{
			bool isQuoted = false;
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < text.Length; i++)
			{
				if (text[i] == '"')
					isQuoted = !isQuoted;
				else if (!isQuoted)
				{
					sb.Append(text[i]);
				}
			}

			return sb.ToString();
		}

		/// <summary>
		/// Empty or null token lists render as #NAME.
		/// </summary>
		internal static string ToString(Stack<Token> tokens)
		{
			if (tokens == null || tokens.Count == 0)
				return "#NAME";
			return ToString(tokens.ToArray());
		}

		/// <summary>
		/// Rebuilds infix text by replaying tokens in push order on a string stack: operands push
		/// their text, operators pop their operands and push the combined text, space attributes
		/// set a pending space for the next item, and OptimizedIf and goto attributes track where
		/// the IF arguments begin on the stack.
		/// </summary>
		internal static string ToString(Token[] tkns)
		{
			if (tkns == null || tkns.Length == 0)
				return "#NAME";

			int space = 0;
			var type = SpacesType.Before;
			Stack<string> stack = new Stack<string>();
			Stack<AttributeToken> optimizedIfTokens = new Stack<AttributeToken>();
			for (int i = tkns.Length; i > 0; --i)
			{
				string formula = null;
				Token token = tkns[i - 1];
				if (token as OperationToken != null && i > 0)
				{
					if (token as AttributeToken != null
						&& ((AttributeToken)token).Options == TokenAttributes.OptimizedIf)
					{
						optimizedIfTokens.Push((AttributeToken)token);
						// Level records the stack depth when the IF jump appears, just after the
						// condition.
						optimizedIfTokens.Peek().Level = stack.Count;
					}
					else if (token as AttributeToken != null &&
							((AttributeToken)token).Options == TokenAttributes.Goto)
					{
						// A goto that comes after exactly one more item, the then branch, moves
						// the level up by one.
						if (optimizedIfTokens.Count > 0 &&
							optimizedIfTokens.Peek().Level + 1 == stack.Count)
						{
							optimizedIfTokens.Peek().Level += 1;
						}
					}
					else if (token as AttributeToken != null &&
							((AttributeToken)token).Options == TokenAttributes.Space)
					{
						type = ((AttributeToken)token).SpacesType;
						space = ((AttributeToken)token).Spaces;
					}
					else
					{
						// 연산자 Token의 Operand Count에 따라서 값을 꺼낸다
						int operandCount = ((OperationToken)token).OperandCount;
						// A negative OperandCount takes the whole stack.
						int count = (operandCount < 0) ? stack.Count : Math.Min(operandCount, stack.Count);

						// For OperandCount 9 or more the argument count is narrowed: to the items
						// above a pending IF's level, or by one when the next token is a binary
						// operator, and then to the items above the first one, counted from the
						// top, whose unquoted text contains '='.
						if (operandCount >= 9 && count > 0)
						{
							var stackItems = stack.ToArray();

							if (optimizedIfTokens.Count > 0)
							{
								count = Math.Max(1, Math.Min(count, stackItems.Length - optimizedIfTokens.Peek().Level));
							}
							else if (i - 1 > 0 && tkns[i - 2] as BinaryToken != null)
							{
								--count;
							}

							for (int j = 0; j < count; ++j)
							{
								if (ExcludeQuoted(stackItems[j]).IndexOf('=') >= 0)
								{
									count = Math.Max(1, j);
									break;
								}
							}

							// External name: IF(A1=1), No check required.
							if (token as AttributeToken != null && tkns[i] as AreaToken != null)
								count = 1;
						}

						string[] args = new string[count];
						var operandSpace = ((OperationToken)token).OperandSpace;

						// Arguments are popped last first. A pending space goes in front of later
						// arguments and after the first one, only for positions up to
						// OperandSpace.
						for (int j = count - 1; j >= 0; --j)
						{
							string arg = stack.Pop();
							if (space > 0 && j <= operandSpace)
							{
								if (j > 0 && !arg.StartsWith(" "))
								{
									arg =
										new string((type == SpacesType.CrBefore) ? '\n' : ' ', space) +
										arg;
								}
								else if (j == 0 && !arg.EndsWith(" "))
								{
									arg = arg + new string((type == SpacesType.CrBefore) ? '\n' : ' ', space);
								}
							}
							args[j] = arg;
						}
						space = 0;

						// A special function with a pending IF jump is rendered through that jump
						// attribute, and the jump is then dropped.
						if (token as FunctionToken != null &&
							((FunctionToken)token).IsSpecial &&
							optimizedIfTokens.Count > 0)
						{
							formula = optimizedIfTokens.Peek().ToFormula(
								new string[] { ((OperationToken)token).ToFormula(args) });

							optimizedIfTokens.Pop();
						}
						else if ((token as ParenthesesToken != null) && space > 0)
						{
							switch (type)
							{
								case SpacesType.BeforeCloseParen:
									if (args.Length > 0)
										args[0] = args[0] + new string(' ', space);
									formula = ((ParenthesesToken)token).ToFormula(args);
									break;
								case SpacesType.BeforeOpenParen:
									formula = new string(' ', space) + ((ParenthesesToken)token).ToFormula(args);
									break;
								case SpacesType.CrBeforeCloseParen:
									if (args.Length > 0)
										args[0] = args[0] + Environment.NewLine;
									formula = ((ParenthesesToken)token).ToFormula(args);
									break;
								case SpacesType.CrBeforeOpenParen:
									formula = Environment.NewLine + ((ParenthesesToken)token).ToFormula(args);
									break;
							}
							space = 0;
						}
						else
						{
							formula = ((OperationToken)token).ToFormula(args);
						}

						if (!string.IsNullOrEmpty(formula))
						{
							stack.Push(formula);
						}
					}
				}
				else
				{
					string other;
					if (token as MemoryFunctionToken != null)
					{
						// A memory token swallows the following tokens whose lengths add up to its
						// ExpressionLength, renders them as one operand, and moves i past them.
						int length = ((MemoryFunctionToken)token).ExpressionLength;
						List<Token> toks = new List<Token>();
						while (length > 0)
						{
							--i;
							if (i <= 0)
								break;

							length -= tkns[i - 1].Length;
							toks.Insert(0, tkns[i - 1]);
						}
						other = ToString(toks.ToArray());
					}
					else
					{
						other = token.ToString();
					}

					// A pending space is applied by its type: before the operand, a newline before
					// it, or after it for AfterEquality.
					if (space > 0)
					{
						switch (type)
						{
							case SpacesType.Before:
								other = new string(' ', space) + other;
								break;
							case SpacesType.CrBefore:
								other = Environment.NewLine + other;
								break;
							case SpacesType.AfterEquality:
								other += new string(' ', space);
								break;
							default:
								other = new string(' ', space) + other;
								break;
						}
						space = 0;
					}
					// An empty first operand is not pushed.
					if (stack.Count > 0 || other != string.Empty)
						stack.Push(other);
				}
			}

			if (stack.Count > 0)
				return stack.Pop();
			return string.Empty;
		}
		#endregion
	}
}
