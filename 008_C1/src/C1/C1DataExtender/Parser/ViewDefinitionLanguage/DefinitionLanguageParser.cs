/*
 * Parses a small SQL-like view definition language into antlr AST trees: a full "select ... from
 * ... [where ...]" statement, a lone expression, or a lone column reference. Each rule method
 * reads tokens with one or two tokens of lookahead (LA/LT), matches them, and leaves its finished
 * tree in the inherited returnAST field, which the calling rule picks up straight after the call.
 * Where two tokens cannot tell alternatives apart, a rule marks the stream, raises
 * inputState.guessing, trial-parses, and rewinds. Every tree-building step is guarded by guessing
 * being zero, so trial parses build nothing. Imaginary node types such as COLUMN_DEF, EXPRESSION
 * and FUNCTION_CALL give the resulting trees their shape.
 */
namespace C1.C1DataExtender.Parser.ViewDefinitionLanguage {
	using System;

	using TokenBuffer              = antlr.TokenBuffer;
	using TokenStreamException     = antlr.TokenStreamException;
	using TokenStreamIOException   = antlr.TokenStreamIOException;
	using ANTLRException           = antlr.ANTLRException;
	using LLkParser          = antlr.LLkParser;
	using Token              = antlr.Token;
	using IToken             = antlr.IToken;
	using TokenStream        = antlr.TokenStream;
	using RecognitionException     = antlr.RecognitionException;
	using NoViableAltException     = antlr.NoViableAltException;
	using MismatchedTokenException = antlr.MismatchedTokenException;
	using SemanticException        = antlr.SemanticException;
	using ParserSharedInputState   = antlr.ParserSharedInputState;
	using BitSet             = antlr.collections.impl.BitSet;
	using ASTPair            = antlr.ASTPair;
	using ASTFactory         = antlr.ASTFactory;
	using ASTArray           = antlr.collections.impl.ASTArray;
	
	/// <summary>
	/// Recursive-descent parser over an antlr token stream. The public constructors fix the
	/// lookahead depth at 2, and the rules only ever test LA(1) and LA(2). The integer constants
	/// are token and node types, and tokenNames_ holds one name per constant at the same index.
	/// </summary>
	public 	class DefinitionLanguageParser : antlr.LLkParser {
		/// <summary>
		/// Value 1 is what selectStatement's "case 1" tests, so both mean end of input.
		/// </summary>
		public const int EOF = 1;
		public const int NULL_TREE_LOOKAHEAD = 3;
		/// <summary>
		/// Types 4 to 17 are never matched from the input. They only label tree nodes, which are
		/// either created with astFactory.create(type, text) or relabelled with setType.
		/// </summary>
		public const int ALIAS_NAME = 4;
		public const int SELECT_STATEMENT = 5;
		public const int COLUMN_DEF = 6;
		public const int TABLE_DEF = 7;
		public const int RELATION_NAME = 8;
		public const int JOIN_DEF = 9;
		public const int COLUMN_NAME = 10;
		public const int TABLE_NAME = 11;
		public const int CONST = 12;
		public const int OPERATION = 13;
		public const int FUNCTION_CALL = 14;
		public const int EXPRESSION = 15;
		public const int IS_NULL_CHECK = 16;
		public const int IS_NOT_NULL_CHECK = 17;
		/// <summary>
		/// From here on the types are matched from the input. Their order matters: several rules
		/// test ranges instead of single values.
		/// </summary>
		public const int SELECT = 18;
		public const int FROM = 19;
		public const int WHERE = 20;
		public const int COMMA = 21;
		public const int STAR = 22;
		public const int DOT = 23;
		/// <summary>
		/// AS, QUOTED_IDENTIFIER and IDENTIFIER must stay consecutive (24 to 26): tableDefinition
		/// tests LA(2) &gt;= AS &amp;&amp; LA(2) &lt;= IDENTIFIER, and operand_core tests the
		/// QUOTED_IDENTIFIER..IDENTIFIER range.
		/// </summary>
		public const int AS = 24;
		public const int QUOTED_IDENTIFIER = 25;
		public const int IDENTIFIER = 26;
		/// <summary>
		/// JOIN, INNER and OUTER must stay consecutive (27 to 29), because joinedTableList decides
		/// whether another join clause follows with LA(1) &gt;= JOIN &amp;&amp; LA(1) &lt;= OUTER.
		/// </summary>
		public const int JOIN = 27;
		public const int INNER = 28;
		public const int OUTER = 29;
		public const int ON = 30;
		public const int NOT = 31;
		public const int LIKE = 32;
		public const int ESCAPE = 33;
		public const int LPAREN = 34;
		public const int RPAREN = 35;
		public const int IS = 36;
		public const int NULL = 37;
		public const int STRING = 38;
		public const int DATE_STRING = 39;
		public const int REAL = 40;
		public const int INTEGER = 41;
		public const int TRUE = 42;
		public const int FALSE = 43;
		public const int DIVIDE = 44;
		public const int PLUS = 45;
		public const int MINUS = 46;
		public const int EQU = 47;
		public const int NOTEQU = 48;
		public const int LESSOREQU = 49;
		public const int LESS = 50;
		public const int GREATEROREQU = 51;
		public const int GREATER = 52;
		public const int OR = 53;
		public const int AND = 54;
		public const int RELATION = 55;
		public const int WS = 56;
		public const int LETTER = 57;
		public const int DIGIT = 58;
		public const int IDENTIFIER_PROTECTED = 59;
		public const int QI_SYMBOL = 60;
		public const int INT_PROTECTED = 61;
		public const int STRING_PROTECTED = 62;
		/// <summary>
		/// 63 is the highest type number, and initializeASTFactory passes that same value to
		/// setMaxNodeType.
		/// </summary>
		public const int INTEGER_OR_REAL_OR_DOT = 63;
		
		
		/// <summary>
		/// Every constructor ends up here, so tokenNames and astFactory are set before any rule
		/// method runs. Rules call astFactory on almost every step.
		/// </summary>
		protected void initialize() {
			tokenNames = tokenNames_;
			initializeFactory();
		}
		
		
		/// <summary>
		/// k is the lookahead depth handed to LLkParser. The public overloads always pass 2.
		/// </summary>
		protected DefinitionLanguageParser(TokenBuffer tokenBuf, int k) : base(tokenBuf, k) {
			initialize();
		}
		
		public DefinitionLanguageParser(TokenBuffer tokenBuf) : this(tokenBuf,2) {
		}
		
		protected DefinitionLanguageParser(TokenStream lexer, int k) : base(lexer,k) {
			initialize();
		}
		
		public DefinitionLanguageParser(TokenStream lexer) : this(lexer,2) {
		}
		
		/// <summary>
		/// Builds on an existing shared input state, which carries the token source and the
		/// guessing counter, and also uses depth 2.
		/// </summary>
		public DefinitionLanguageParser(ParserSharedInputState state) : base(state,2) {
			initialize();
		}
		
	/// <summary>
	/// Entry point for a whole statement. It parses one selectStatement and then insists on end of
	/// input, so "select a from t x y" fails at the trailing token. The statement tree is left in
	/// returnAST.
	/// </summary>
	public void statement() //throws RecognitionException, TokenStreamException
{
		
		// Each rule clears returnAST first, so a caller never picks up a tree left behind by an
		// earlier rule.
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST statement_AST = null;
		
		// selectStatement reports its tree through returnAST. Adding it to the empty currentAST
		// makes it the root that statement returns.
		selectStatement();
		if (0 == inputState.guessing)
		{
			astFactory.addASTChild(currentAST, returnAST);
		}
		// Trailing tokens after a complete statement raise a mismatch here instead of being
		// silently ignored.
		match(Token.EOF_TYPE);
		statement_AST = (antlr.collections.AST)currentAST.root;
		returnAST = statement_AST;
	}
	
	/// <summary>
	/// Parses "select &lt;columns&gt; from &lt;tables&gt; [where &lt;expr&gt;]" and rebuilds it as
	/// SELECT_STATEMENT with up to three children. These are the select keyword node holding the
	/// column trees, the from keyword node holding the table trees, and an optional WHERE node
	/// holding the EXPRESSION tree. For example, "select a from t where a = 1" becomes
	/// SELECT_STATEMENT[select[COLUMN_DEF...], from[TABLE_DEF...], WHERE[EXPRESSION...]].
	/// </summary>
	public void selectStatement() //throws RecognitionException, TokenStreamException
{
		
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST selectStatement_AST = null;
		antlr.collections.AST columnDef_AST = null;
		antlr.collections.AST joinedTableList_AST = null;
		antlr.collections.AST whereExpression_AST = null;
		
		antlr.collections.AST tmp1_AST = null;
		// The node is made from LT(1) before match consumes that token. The keyword node then
		// serves as the root of the column subtree built below.
		tmp1_AST = astFactory.create(LT(1));
		match(SELECT);
		columnList();
		if (0 == inputState.guessing)
		{
			// The child rule's result has to be copied out of returnAST at once, because the next
			// rule call resets that field.
			columnDef_AST = (antlr.collections.AST)returnAST;
		}
		antlr.collections.AST tmp2_AST = null;
		tmp2_AST = astFactory.create(LT(1));
		match(FROM);
		joinedTableList();
		if (0 == inputState.guessing)
		{
			joinedTableList_AST = (antlr.collections.AST)returnAST;
		}
		{
		// After the table list only end of input (case 1) or WHERE may follow. Anything else, such
		// as a stray comma, throws NoViableAltException.
		switch ( LA(1) )
		{
		case 1:
		{
			break;
		}
		case WHERE:
		{
			antlr.collections.AST tmp3_AST = null;
			tmp3_AST = astFactory.create(LT(1));
			match(WHERE);
			expression_root();
			if (0 == inputState.guessing)
			{
				whereExpression_AST = (antlr.collections.AST)returnAST;
			}
			break;
		}
		default:
		{
			throw new NoViableAltException(LT(1), getFilename());
		}
		}
		}
		if ( 0==inputState.guessing )
		{
			selectStatement_AST = (antlr.collections.AST)currentAST.root;
			// ast stays null when there is no WHERE clause, and that null goes into the last slot
			// of the SELECT_STATEMENT array.
			antlr.collections.AST ast = whereExpression_AST != null ? (antlr.collections.AST)astFactory.make( (new ASTArray(2)).add((astFactory.create(WHERE,"WHERE"))).add(whereExpression_AST)) : null;
			
			selectStatement_AST = (antlr.collections.AST)astFactory.make( (new ASTArray(4)).add((astFactory.create(SELECT_STATEMENT,"SELECT_STATEMENT"))).add((antlr.collections.AST)astFactory.make( (new ASTArray(2)).add(tmp1_AST).add(columnDef_AST)))
				.add((antlr.collections.AST)astFactory.make( (new ASTArray(2)).add(tmp2_AST).add(joinedTableList_AST)))
				.add(ast));
			// Same hand-off step as in the other tree-rewriting rules: the rebuilt tree becomes
			// currentAST.root, and currentAST.child is moved to its last child so that anything
			// added later follows the existing children.
			currentAST.root = selectStatement_AST;
			if ( (null != selectStatement_AST) && (null != selectStatement_AST.getFirstChild()) )
				currentAST.child = selectStatement_AST.getFirstChild();
			else
				currentAST.child = selectStatement_AST;
			currentAST.advanceChildToEnd();
		}
		// Callers read the result only through returnAST. While guessing it stays null, because
		// the rebuild block above is skipped.
		returnAST = selectStatement_AST;
	}
	
	/// <summary>
	/// Parses the select list. It is either a single "*" or one or more columnDefinition entries
	/// separated by commas. "*" cannot be mixed with other columns: in "select *, a" this rule
	/// returns after the star, and selectStatement then fails expecting FROM at the comma.
	/// </summary>
	public void columnList() //throws RecognitionException, TokenStreamException
{
		
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST columnList_AST = null;
		
		switch ( LA(1) )
		{
		// A leading STAR always means "all columns". A table-qualified "t.*" starts with an
		// identifier instead and is handled in columnDefinition.
		case STAR:
		{
			allColumnsClause();
			if (0 == inputState.guessing)
			{
				astFactory.addASTChild(currentAST, returnAST);
			}
			columnList_AST = (antlr.collections.AST)currentAST.root;
			break;
		}
		// Tokens that can begin a column definition, whether a column name, a constant, a
		// parenthesised or prefixed expression, or a function call.
		case QUOTED_IDENTIFIER:
		case IDENTIFIER:
		case NOT:
		case LPAREN:
		case STRING:
		case DATE_STRING:
		case REAL:
		case INTEGER:
		case TRUE:
		case FALSE:
		case PLUS:
		case MINUS:
		{
			columnDefinition();
			if (0 == inputState.guessing)
			{
				astFactory.addASTChild(currentAST, returnAST);
			}
			{ // ( ... )*
				// Each comma must be followed by another definition, so a trailing comma before
				// FROM fails inside columnDefinition. Every column tree is appended through
				// addASTChild, and the first one stays at currentAST.root.
				for (;;)
				{
					if ((LA(1) == COMMA))
					{
						match(COMMA);
						columnDefinition();
						if (0 == inputState.guessing)
						{
							astFactory.addASTChild(currentAST, returnAST);
						}
					}
					else
					{
						break;
					}
					
				}
			} // ( ... )*
			// The list is returned as the tree at currentAST.root, with the later columns attached
			// after it by addASTChild.
			columnList_AST = (antlr.collections.AST)currentAST.root;
			break;
		}
		default:
		{
			throw new NoViableAltException(LT(1), getFilename());
		}
		}
		returnAST = columnList_AST;
	}
	
	/// <summary>
	/// Parses the first table and then any number of join clauses. Each clause's tree is appended
	/// after the first table's TABLE_DEF.
	/// </summary>
	public void joinedTableList() //throws RecognitionException, TokenStreamException
{
		
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST joinedTableList_AST = null;
		
		tableDefinition();
		if (0 == inputState.guessing)
		{
			astFactory.addASTChild(currentAST, returnAST);
		}
		{ // ( ... )*
			for (;;)
			{
				// Relies on JOIN, INNER and OUTER being consecutive type numbers. Any other token
				// ends the loop, and the caller decides whether it is allowed.
				if (((LA(1) >= JOIN && LA(1) <= OUTER)))
				{
					joinedTableDefinition();
					if (0 == inputState.guessing)
					{
						astFactory.addASTChild(currentAST, returnAST);
					}
				}
				else
				{
					break;
				}
				
			}
		} // ( ... )*
		joinedTableList_AST = (antlr.collections.AST)currentAST.root;
		returnAST = joinedTableList_AST;
	}
	
	/// <summary>
	/// Wraps one expression in an EXPRESSION node whose text is "start;end", built from the column
	/// positions of the first token and the token that follows it. For example, if the expression
	/// starts at column 8 and the next token is at column 12, the text is "7;10". Every WHERE
	/// clause, ON condition, column expression and function parameter goes through here, so they
	/// all carry this position text.
	/// </summary>
	public void expression_root() //throws RecognitionException, TokenStreamException
{
		
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST expression_root_AST = null;
		antlr.collections.AST expr_AST = null;
		
		// The start is read before expression() consumes anything, while LT(1) is still the
		// expression's first token.
		int e1 = LT(1).getColumn() - 1;
		expression();
		if (0 == inputState.guessing)
		{
			expr_AST = (antlr.collections.AST)returnAST;
		}
		if ( 0==inputState.guessing )
		{
			expression_root_AST = (antlr.collections.AST)currentAST.root;
			
			// The end is read after parsing, when LT(1) is already the token after the expression,
			// such as AS, FROM or end of input. The offset of 2 is counted from that following
			// token's column.
			string txt = e1.ToString() + ";" + (LT(1).getColumn() - 2).ToString();
			expression_root_AST = (antlr.collections.AST)astFactory.make( (new ASTArray(2)).add((astFactory.create(EXPRESSION, txt))).add(expr_AST));
			
			currentAST.root = expression_root_AST;
			if ( (null != expression_root_AST) && (null != expression_root_AST.getFirstChild()) )
				currentAST.child = expression_root_AST.getFirstChild();
			else
				currentAST.child = expression_root_AST;
			currentAST.advanceChildToEnd();
		}
		returnAST = expression_root_AST;
	}
	
	/// <summary>
	/// Turns a bare "*" into COLUMN_DEF[TABLE_NAME "*", COLUMN_NAME "*"], the same shape as "t.*"
	/// but with "*" in place of the table name.
	/// </summary>
	public void allColumnsClause() //throws RecognitionException, TokenStreamException
{
		
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST allColumnsClause_AST = null;
		
		// The star token's own node is created but never kept. Only the synthetic nodes below make
		// it into the tree.
		astFactory.create(LT(1));
		match(STAR);
		if ( 0==inputState.guessing )
		{
			allColumnsClause_AST = (antlr.collections.AST)currentAST.root;
			allColumnsClause_AST = (antlr.collections.AST)astFactory.make( (new ASTArray(3)).add((astFactory.create(COLUMN_DEF,"COLUMN_DEF"))).add((astFactory.create(TABLE_NAME,"*"))).add((astFactory.create(COLUMN_NAME,"*"))));
			
			currentAST.root = allColumnsClause_AST;
			if ( (null != allColumnsClause_AST) && (null != allColumnsClause_AST.getFirstChild()) )
				currentAST.child = allColumnsClause_AST.getFirstChild();
			else
				currentAST.child = allColumnsClause_AST;
			currentAST.advanceChildToEnd();
		}
		returnAST = allColumnsClause_AST;
	}
	
	/// <summary>
	/// Chooses between three kinds of select-list entry. The first is "t.*", giving
	/// COLUMN_DEF[TABLE_NAME, COLUMN_NAME "*"]. The second is a plain or qualified column with an
	/// optional alias that is directly followed by a comma or FROM, and reuses
	/// qualifiedColumnName's COLUMN_DEF. The third is any other expression, which must carry an
	/// alias and gives COLUMN_DEF[EXPRESSION, ALIAS_NAME]. The first two are confirmed by trial
	/// parses, because two tokens of lookahead cannot separate them.
	/// </summary>
	public void columnDefinition() //throws RecognitionException, TokenStreamException
{
		
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST columnDefinition_AST = null;
		antlr.collections.AST tbl_AST = null;
		antlr.collections.AST qt1_AST = null;
		antlr.collections.AST expr_AST = null;
		antlr.collections.AST alias_AST = null;
		
		// "t.*" and "t.a" both begin with a name followed by DOT, so only a trial parse up to the
		// STAR can tell them apart.
		bool synPredMatched63 = false;
		if (((LA(1) == QUOTED_IDENTIFIER || LA(1) == IDENTIFIER) && (LA(2) == DOT)))
		{
			int _m63 = mark();
			synPredMatched63 = true;
			// While guessing is above zero, nested rules skip all tree building, and a failed
			// match surfaces as RecognitionException. That exception is caught here and only
			// clears the flag.
			inputState.guessing++;
			try {
				{
				{
				if ((LA(1) == QUOTED_IDENTIFIER || LA(1) == IDENTIFIER))
				{
					tableName();
				}
				else
				{
					throw new NoViableAltException(LT(1), getFilename());
				}
				
				}
				match(DOT);
				match(STAR);
				}
			}
			catch (RecognitionException)
			{
				synPredMatched63 = false;
			}
			// The rewind and the decrement must run whether or not the trial succeeded. Without
			// them the real parse would start after the trial tokens, or would keep skipping tree
			// building.
			rewind(_m63);
			inputState.guessing--;
		}
		if ( synPredMatched63 )
		{
			tableName();
			if (0 == inputState.guessing)
			{
				tbl_AST = (antlr.collections.AST)returnAST;
			}
			antlr.collections.AST tmp7_AST = null;
			tmp7_AST = astFactory.create(LT(1));
			match(DOT);
			antlr.collections.AST tmp8_AST = null;
			tmp8_AST = astFactory.create(LT(1));
			match(STAR);
			if ( 0==inputState.guessing )
			{
				columnDefinition_AST = (antlr.collections.AST)currentAST.root;
				// Here the table node comes first and the column second, the reverse of the order
				// qualifiedColumnName produces for "t.a".
				columnDefinition_AST = (antlr.collections.AST)astFactory.make( (new ASTArray(3)).add((astFactory.create(COLUMN_DEF,"COLUMN_DEF"))).add(tbl_AST).add((astFactory.create(COLUMN_NAME,"*"))));
				
				currentAST.root = columnDefinition_AST;
				if ( (null != columnDefinition_AST) && (null != columnDefinition_AST.getFirstChild()) )
					currentAST.child = columnDefinition_AST.getFirstChild();
				else
					currentAST.child = columnDefinition_AST;
				currentAST.advanceChildToEnd();
			}
		}
		else
		{
			// The trial succeeds only if the column name, an optional "[as] alias", and then a
			// COMMA or FROM all match. Something like "a + b c" fails at "+" and drops through to
			// the expression branch. The trial consumes the COMMA or FROM, but the real parse
			// below leaves those tokens for columnList and selectStatement.
			bool synPredMatched66 = false;
			if (((LA(1) == QUOTED_IDENTIFIER || LA(1) == IDENTIFIER) && (tokenSet_0_.member(LA(2)))))
			{
				int _m66 = mark();
				synPredMatched66 = true;
				inputState.guessing++;
				try {
					{
					qualifiedColumnName();
					switch ( LA(1) )
					{
					case AS:
					case QUOTED_IDENTIFIER:
					case IDENTIFIER:
					{
						{
						switch ( LA(1) )
						{
						case AS:
						{
							match(AS);
							break;
						}
						case QUOTED_IDENTIFIER:
						case IDENTIFIER:
						{
							break;
						}
						default:
						{
							throw new NoViableAltException(LT(1), getFilename());
						}
						}
						}
						aliasName();
						break;
					}
					case FROM:
					case COMMA:
					{
						break;
					}
					default:
					{
						throw new NoViableAltException(LT(1), getFilename());
					}
					}
					switch ( LA(1) )
					{
					case COMMA:
					{
						match(COMMA);
						break;
					}
					case FROM:
					{
						match(FROM);
						break;
					}
					default:
					{
						throw new NoViableAltException(LT(1), getFilename());
					}
					}
					}
				}
				catch (RecognitionException)
				{
					synPredMatched66 = false;
				}
				rewind(_m66);
				inputState.guessing--;
			}
			// Unlike the expression branch, this branch does not require an alias: "select a, b
			// from t" takes it for both columns.
			if ( synPredMatched66 )
			{
				qualifiedColumnName();
				if (0 == inputState.guessing)
				{
					qt1_AST = (antlr.collections.AST)returnAST;
				}
				{
				switch ( LA(1) )
				{
				case AS:
				case QUOTED_IDENTIFIER:
				case IDENTIFIER:
				{
					{
					switch ( LA(1) )
					{
					case QUOTED_IDENTIFIER:
					case IDENTIFIER:
					{
						break;
					}
					case AS:
					{
						// The AS keyword is matched but its node is discarded. Only the alias name
						// is kept.
						antlr.collections.AST tmp9_AST = null;
						tmp9_AST = astFactory.create(LT(1));
						match(AS);
						break;
					}
					default:
					{
						throw new NoViableAltException(LT(1), getFilename());
					}
					}
					}
					aliasName();
					if (0 == inputState.guessing)
					{
						alias_AST = (antlr.collections.AST)returnAST;
					}
					break;
				}
				case FROM:
				case COMMA:
				{
					break;
				}
				default:
				{
					throw new NoViableAltException(LT(1), getFilename());
				}
				}
				}
				if ( 0==inputState.guessing )
				{
					columnDefinition_AST = (antlr.collections.AST)currentAST.root;
					
					// No new node is made here. The COLUMN_DEF from qualifiedColumnName is
					// returned, with the alias appended as its last child, giving
					// COLUMN_DEF[COLUMN_NAME, TABLE_NAME, ALIAS_NAME] for "t.a as x".
					columnDefinition_AST = qt1_AST;
					antlr.collections.AST node = qt1_AST; node.addChild(alias_AST); 
					
					currentAST.root = columnDefinition_AST;
					if ( (null != columnDefinition_AST) && (null != columnDefinition_AST.getFirstChild()) )
						currentAST.child = columnDefinition_AST.getFirstChild();
					else
						currentAST.child = columnDefinition_AST;
					currentAST.advanceChildToEnd();
				}
			}
			else if ((tokenSet_1_.member(LA(1))) && (tokenSet_2_.member(LA(2))))
			{
				expression_root();
				if (0 == inputState.guessing)
				{
					expr_AST = (antlr.collections.AST)returnAST;
				}
				{
				switch ( LA(1) )
				{
				case AS:
				{
					antlr.collections.AST tmp10_AST = null;
					tmp10_AST = astFactory.create(LT(1));
					match(AS);
					break;
				}
				case QUOTED_IDENTIFIER:
				case IDENTIFIER:
				{
					break;
				}
				default:
				{
					throw new NoViableAltException(LT(1), getFilename());
				}
				}
				}
				aliasName();
				if (0 == inputState.guessing)
				{
					alias_AST = (antlr.collections.AST)returnAST;
				}
				if ( 0==inputState.guessing )
				{
					columnDefinition_AST = (antlr.collections.AST)currentAST.root;
					// The alias comes after the EXPRESSION node, so consumers can read the
					// expression from the first child in every case.
					columnDefinition_AST = (antlr.collections.AST)astFactory.make( (new ASTArray(3)).add((astFactory.create(COLUMN_DEF,"COLUMN_DEF"))).add(expr_AST).add(alias_AST));
					currentAST.root = columnDefinition_AST;
					if ( (null != columnDefinition_AST) && (null != columnDefinition_AST.getFirstChild()) )
						currentAST.child = columnDefinition_AST.getFirstChild();
					else
						currentAST.child = columnDefinition_AST;
					currentAST.advanceChildToEnd();
				}
			}
			else
			{
				// Reached when the lookahead fits none of the three alternatives, for example a
				// name followed by a token outside every tested set.
				throw new NoViableAltException(LT(1), getFilename());
			}
			}
			returnAST = columnDefinition_AST;
		}
		
	/// <summary>
	/// Accepts a plain or quoted identifier and relabels its node as TABLE_NAME while keeping the
	/// token's text. The relabel is skipped while guessing, since no tree is kept then.
	/// </summary>
	public void tableName() //throws RecognitionException, TokenStreamException
{
		
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST tableName_AST = null;
		antlr.collections.AST id1_AST = null;
		antlr.collections.AST qid1_AST = null;
		
		switch ( LA(1) )
		{
		case QUOTED_IDENTIFIER:
		{
			IToken tmp11_AST = null;
			tmp11_AST = LT(1);
			qid1_AST = astFactory.create(tmp11_AST);
			astFactory.addASTChild(currentAST, qid1_AST);
			match(QUOTED_IDENTIFIER);
			if ( 0==inputState.guessing )
			{
				qid1_AST.setType(TABLE_NAME );
			}
			tableName_AST = (antlr.collections.AST)currentAST.root;
			break;
		}
		case IDENTIFIER:
		{
			IToken tmp12_AST = null;
			tmp12_AST = LT(1);
			id1_AST = astFactory.create(tmp12_AST);
			astFactory.addASTChild(currentAST, id1_AST);
			match(IDENTIFIER);
			if ( 0==inputState.guessing )
			{
				id1_AST.setType(TABLE_NAME );
			}
			tableName_AST = (antlr.collections.AST)currentAST.root;
			break;
		}
		default:
		{
			throw new NoViableAltException(LT(1), getFilename());
		}
		}
		returnAST = tableName_AST;
	}
	
	/// <summary>
	/// Parses "t.c" into COLUMN_DEF[COLUMN_NAME c, TABLE_NAME t], or "c" into
	/// COLUMN_DEF[COLUMN_NAME c]. The column is always the first child and the table, when present,
	/// the second. The DOT is matched without keeping a node.
	/// </summary>
	public void qualifiedColumnName() //throws RecognitionException, TokenStreamException
{
		
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST qualifiedColumnName_AST = null;
		antlr.collections.AST tbl_AST = null;
		antlr.collections.AST cn_AST = null;
		antlr.collections.AST cn1_AST = null;
		
		bool synPredMatched71 = false;
		if (((LA(1) == QUOTED_IDENTIFIER || LA(1) == IDENTIFIER) && (LA(2) == DOT)))
		{
			int _m71 = mark();
			synPredMatched71 = true;
			inputState.guessing++;
			try {
				{
				{
				if ((LA(1) == QUOTED_IDENTIFIER || LA(1) == IDENTIFIER))
				{
					tableName();
				}
				else
				{
					throw new NoViableAltException(LT(1), getFilename());
				}
				
				}
				match(DOT);
				}
			}
			catch (RecognitionException)
			{
				synPredMatched71 = false;
			}
			rewind(_m71);
			inputState.guessing--;
		}
		if ( synPredMatched71 )
		{
			tableName();
			if (0 == inputState.guessing)
			{
				tbl_AST = (antlr.collections.AST)returnAST;
			}
			match(DOT);
			columnName();
			if (0 == inputState.guessing)
			{
				cn_AST = (antlr.collections.AST)returnAST;
			}
			if ( 0==inputState.guessing )
			{
				qualifiedColumnName_AST = (antlr.collections.AST)currentAST.root;
				qualifiedColumnName_AST = (antlr.collections.AST)astFactory.make( (new ASTArray(3)).add((astFactory.create(COLUMN_DEF,"COLUMN_DEF"))).add(cn_AST).add(tbl_AST));
				
				currentAST.root = qualifiedColumnName_AST;
				if ( (null != qualifiedColumnName_AST) && (null != qualifiedColumnName_AST.getFirstChild()) )
					currentAST.child = qualifiedColumnName_AST.getFirstChild();
				else
					currentAST.child = qualifiedColumnName_AST;
				currentAST.advanceChildToEnd();
			}
		}
		else if (((LA(1) == QUOTED_IDENTIFIER || LA(1) == IDENTIFIER)) && (tokenSet_3_.member(LA(2))))
		{
			columnName();
			if (0 == inputState.guessing)
			{
				cn1_AST = (antlr.collections.AST)returnAST;
			}
			if ( 0==inputState.guessing )
			{
				qualifiedColumnName_AST = (antlr.collections.AST)currentAST.root;
				qualifiedColumnName_AST = (antlr.collections.AST)astFactory.make( (new ASTArray(2)).add((astFactory.create(COLUMN_DEF,"COLUMN_DEF"))).add(cn1_AST));
				currentAST.root = qualifiedColumnName_AST;
				if ( (null != qualifiedColumnName_AST) && (null != qualifiedColumnName_AST.getFirstChild()) )
					currentAST.child = qualifiedColumnName_AST.getFirstChild();
				else
					currentAST.child = qualifiedColumnName_AST;
				currentAST.advanceChildToEnd();
			}
		}
		else
		{
			throw new NoViableAltException(LT(1), getFilename());
		}
		
		returnAST = qualifiedColumnName_AST;
	}
	
	/// <summary>
	/// Accepts a plain or quoted identifier and relabels it ALIAS_NAME, keeping its text. Both
	/// table aliases and column aliases use this rule.
	/// </summary>
	public void aliasName() //throws RecognitionException, TokenStreamException
{
		
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST aliasName_AST = null;
		antlr.collections.AST aliasName_id1_AST = null;
		antlr.collections.AST aliasName_qid1_AST = null;
		
		switch ( LA(1) )
		{
		case QUOTED_IDENTIFIER:
		{
			IToken tmp13_AST = null;
			tmp13_AST = LT(1);
			aliasName_qid1_AST = astFactory.create(tmp13_AST);
			astFactory.addASTChild(currentAST, aliasName_qid1_AST);
			match(QUOTED_IDENTIFIER);
			if ( 0==inputState.guessing )
			{
				aliasName_qid1_AST.setType(ALIAS_NAME );
			}
			aliasName_AST = (antlr.collections.AST)currentAST.root;
			break;
		}
		case IDENTIFIER:
		{
			IToken tmp14_AST = null;
			tmp14_AST = LT(1);
			aliasName_id1_AST = astFactory.create(tmp14_AST);
			astFactory.addASTChild(currentAST, aliasName_id1_AST);
			match(IDENTIFIER);
			if ( 0==inputState.guessing )
			{
				aliasName_id1_AST.setType(ALIAS_NAME );
			}
			aliasName_AST = (antlr.collections.AST)currentAST.root;
			break;
		}
		default:
		{
			throw new NoViableAltException(LT(1), getFilename());
		}
		}
		returnAST = aliasName_AST;
	}
	
	/// <summary>
	/// Entry point for a lone column reference that must make up the entire input: "t.*" gives the
	/// same tree as a "t.*" select entry, and "t.c" or "c" gives qualifiedColumnName's COLUMN_DEF.
	/// </summary>
	public void columnRef_standalone() //throws RecognitionException, TokenStreamException
{
		
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST columnRef_standalone_AST = null;
		antlr.collections.AST tbl_AST = null;
		antlr.collections.AST qcol_AST = null;
		
		bool synPredMatched74 = false;
		if (((LA(1) == QUOTED_IDENTIFIER || LA(1) == IDENTIFIER) && (LA(2) == DOT)))
		{
			int _m74 = mark();
			synPredMatched74 = true;
			inputState.guessing++;
			try {
				{
				{
				if ((LA(1) == QUOTED_IDENTIFIER || LA(1) == IDENTIFIER))
				{
					tableName();
				}
				else
				{
					throw new NoViableAltException(LT(1), getFilename());
				}
				
				}
				match(DOT);
				match(STAR);
				}
			}
			catch (RecognitionException)
			{
				synPredMatched74 = false;
			}
			rewind(_m74);
			inputState.guessing--;
		}
		if ( synPredMatched74 )
		{
			tableName();
			if (0 == inputState.guessing)
			{
				tbl_AST = (antlr.collections.AST)returnAST;
			}
			antlr.collections.AST tmp15_AST = null;
			tmp15_AST = astFactory.create(LT(1));
			match(DOT);
			antlr.collections.AST tmp16_AST = null;
			tmp16_AST = astFactory.create(LT(1));
			match(STAR);
			if ( 0==inputState.guessing )
			{
				columnRef_standalone_AST = (antlr.collections.AST)currentAST.root;
				columnRef_standalone_AST = (antlr.collections.AST)astFactory.make( (new ASTArray(3)).add((astFactory.create(COLUMN_DEF,"COLUMN_DEF"))).add(tbl_AST).add((astFactory.create(COLUMN_NAME,"*"))));
				
				currentAST.root = columnRef_standalone_AST;
				if ( (null != columnRef_standalone_AST) && (null != columnRef_standalone_AST.getFirstChild()) )
					currentAST.child = columnRef_standalone_AST.getFirstChild();
				else
					currentAST.child = columnRef_standalone_AST;
				currentAST.advanceChildToEnd();
			}
		}
		else if (((LA(1) == QUOTED_IDENTIFIER || LA(1) == IDENTIFIER)) && (LA(2) == EOF || LA(2) == DOT))
		{
			qualifiedColumnName();
			if (0 == inputState.guessing)
			{
				qcol_AST = (antlr.collections.AST)returnAST;
			}
			if ( 0==inputState.guessing )
			{
				columnRef_standalone_AST = (antlr.collections.AST)currentAST.root;
				columnRef_standalone_AST = qcol_AST;
				currentAST.root = columnRef_standalone_AST;
				if ( (null != columnRef_standalone_AST) && (null != columnRef_standalone_AST.getFirstChild()) )
					currentAST.child = columnRef_standalone_AST.getFirstChild();
				else
					currentAST.child = columnRef_standalone_AST;
				currentAST.advanceChildToEnd();
			}
		}
		else
		{
			throw new NoViableAltException(LT(1), getFilename());
		}
		
		// Anything left after the reference, such as "t.c x", fails here.
		match(Token.EOF_TYPE);
		returnAST = columnRef_standalone_AST;
	}
	
	/// <summary>
	/// Accepts a plain or quoted identifier as a column name. Both the tree node and the underlying
	/// token object are relabelled COLUMN_NAME, so code that reads the token directly also sees the
	/// new type.
	/// </summary>
	public void columnName() //throws RecognitionException, TokenStreamException
{
		
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST columnName_AST = null;
		antlr.collections.AST id_AST = null;
		antlr.collections.AST qid_AST = null;
		
		switch ( LA(1) )
		{
		case QUOTED_IDENTIFIER:
		{
			IToken tmp17_AST = null;
			tmp17_AST = LT(1);
			qid_AST = astFactory.create(tmp17_AST);
			astFactory.addASTChild(currentAST, qid_AST);
			match(QUOTED_IDENTIFIER);
			if ( 0==inputState.guessing )
			{
				qid_AST.setType(COLUMN_NAME);
				tmp17_AST.setType(COLUMN_NAME);
			}
			columnName_AST = (antlr.collections.AST)currentAST.root;
			break;
		}
		case IDENTIFIER:
		{
			IToken tmp18_AST = null;
			tmp18_AST = LT(1);
			id_AST = astFactory.create(tmp18_AST);
			astFactory.addASTChild(currentAST, id_AST);
			match(IDENTIFIER);
			if ( 0==inputState.guessing )
			{
				id_AST.setType(COLUMN_NAME);
				tmp18_AST.setType(COLUMN_NAME);
			}
			columnName_AST = (antlr.collections.AST)currentAST.root;
			break;
		}
		default:
		{
			throw new NoViableAltException(LT(1), getFilename());
		}
		}
		returnAST = columnName_AST;
	}
	
	/// <summary>
	/// Parses one table with an optional alias. If the second token is AS or an identifier, the
	/// result is TABLE_DEF[TABLE_NAME, ALIAS_NAME]: "orders o" and "orders as o" both give
	/// TABLE_DEF[orders, o]. Otherwise, when the second token is in tokenSet_4_, the result is
	/// TABLE_DEF[TABLE_NAME].
	/// </summary>
	public void tableDefinition() //throws RecognitionException, TokenStreamException
{
		
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST tableDefinition_AST = null;
		antlr.collections.AST tableName_ast = null;
		antlr.collections.AST tableAlias_ast = null;
		antlr.collections.AST tableName_ast1 = null;
		
		// The range check relies on AS, QUOTED_IDENTIFIER and IDENTIFIER being consecutive type
		// numbers.
		if ((LA(1) == QUOTED_IDENTIFIER || LA(1) == IDENTIFIER) && (LA(2) >= AS && LA(2) <= IDENTIFIER))
		{
			tableName();
			if (0 == inputState.guessing)
			{
				tableName_ast = (antlr.collections.AST)returnAST;
			}
			{
			switch ( LA(1) )
			{
			case AS:
			{
				antlr.collections.AST tmp19_AST = null;
				tmp19_AST = astFactory.create(LT(1));
				match(AS);
				break;
			}
			case QUOTED_IDENTIFIER:
			case IDENTIFIER:
			{
				break;
			}
			default:
			{
				throw new NoViableAltException(LT(1), getFilename());
			}
			}
			}
			aliasName();
			if (0 == inputState.guessing)
			{
				tableAlias_ast = (antlr.collections.AST)returnAST;
			}
			if ( 0==inputState.guessing )
			{
				tableDefinition_AST = (antlr.collections.AST)currentAST.root;
				tableDefinition_AST = (antlr.collections.AST)astFactory.make( (new ASTArray(3)).add((astFactory.create(TABLE_DEF,"TABLE_DEF"))).add(tableName_ast).add(tableAlias_ast));
				currentAST.root = tableDefinition_AST;
				if ( (null != tableDefinition_AST) && (null != tableDefinition_AST.getFirstChild()) )
					currentAST.child = tableDefinition_AST.getFirstChild();
				else
					currentAST.child = tableDefinition_AST;
				currentAST.advanceChildToEnd();
			}
		}
		else if (((LA(1) == QUOTED_IDENTIFIER || LA(1) == IDENTIFIER)) && (tokenSet_4_.member(LA(2))))
		{
			tableName();
			if (0 == inputState.guessing)
			{
				tableName_ast1 = (antlr.collections.AST)returnAST;
			}
			if ( 0==inputState.guessing )
			{
				tableDefinition_AST = (antlr.collections.AST)currentAST.root;
				tableDefinition_AST = (antlr.collections.AST)astFactory.make( (new ASTArray(2)).add((astFactory.create(TABLE_DEF,"TABLE_DEF"))).add(tableName_ast1));
				currentAST.root = tableDefinition_AST;
				if ( (null != tableDefinition_AST) && (null != tableDefinition_AST.getFirstChild()) )
					currentAST.child = tableDefinition_AST.getFirstChild();
				else
					currentAST.child = tableDefinition_AST;
				currentAST.advanceChildToEnd();
			}
		}
		else
		{
			throw new NoViableAltException(LT(1), getFilename());
		}
		
		returnAST = tableDefinition_AST;
	}
	
	/// <summary>
	/// Parses "[inner|outer] join &lt;table&gt; [on &lt;expr&gt;]". The joined table's TABLE_DEF
	/// becomes the root again, with its first child and a JOIN_DEF[joinType, condition] subtree
	/// attached. A missing join type or ON clause leaves that slot null, so "join t" with no ON is
	/// accepted.
	/// </summary>
	public void joinedTableDefinition() //throws RecognitionException, TokenStreamException
{
		
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST joinedTableDefinition_AST = null;
		antlr.collections.AST type_ast = null;
		antlr.collections.AST joinTable_ast = null;
		antlr.collections.AST joinCondition_ast = null;
		
		{
		switch ( LA(1) )
		{
		case INNER:
		case OUTER:
		{
			joinType();
			if (0 == inputState.guessing)
			{
				type_ast = (antlr.collections.AST)returnAST;
			}
			break;
		}
		case JOIN:
		{
			// A bare JOIN is allowed: type_ast then stays null, and the JOIN_DEF has no type
			// child.
			break;
		}
		default:
		{
			throw new NoViableAltException(LT(1), getFilename());
		}
		}
		}
		antlr.collections.AST tmp20_AST = null;
		tmp20_AST = astFactory.create(LT(1));
		// Every join clause needs the JOIN keyword, so "inner t" fails here. The keyword's node is
		// not kept.
		match(JOIN);
		tableDefinition();
		if (0 == inputState.guessing)
		{
			joinTable_ast = (antlr.collections.AST)returnAST;
		}
		{
		// Without ON, the next token must be end of input, WHERE or the start of another join.
		// Anything else, such as a comma, throws.
		switch ( LA(1) )
		{
		case ON:
		{
			joinCondition();
			if (0 == inputState.guessing)
			{
				joinCondition_ast = (antlr.collections.AST)returnAST;
			}
			break;
		}
		case EOF:
		case WHERE:
		case JOIN:
		case INNER:
		case OUTER:
		{
			break;
		}
		default:
		{
			throw new NoViableAltException(LT(1), getFilename());
		}
		}
		}
		if ( 0==inputState.guessing )
		{
			joinedTableDefinition_AST = (antlr.collections.AST)currentAST.root;
			
			// joinTable_ast is the TABLE_DEF that tableDefinition always builds, so
			// getFirstChild() gives its TABLE_NAME node.
			antlr.collections.AST node = joinTable_ast;
			joinedTableDefinition_AST = (antlr.collections.AST)astFactory.make( (new ASTArray(3)).add(joinTable_ast).add(node.getFirstChild()).add((antlr.collections.AST)astFactory.make( (new ASTArray(3)).add((astFactory.create(JOIN_DEF,"JOIN_DEF"))).add(type_ast).add(joinCondition_ast))));
			
			currentAST.root = joinedTableDefinition_AST;
			if ( (null != joinedTableDefinition_AST) && (null != joinedTableDefinition_AST.getFirstChild()) )
				currentAST.child = joinedTableDefinition_AST.getFirstChild();
			else
				currentAST.child = joinedTableDefinition_AST;
			currentAST.advanceChildToEnd();
		}
		returnAST = joinedTableDefinition_AST;
	}
	
	/// <summary>
	/// Returns the INNER or OUTER token itself as a node, keeping its token type, so consumers tell
	/// the join kind apart by node type.
	/// </summary>
	public void joinType() //throws RecognitionException, TokenStreamException
{
		
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST joinType_AST = null;
		
		switch ( LA(1) )
		{
		case INNER:
		{
			antlr.collections.AST tmp21_AST = null;
			tmp21_AST = astFactory.create(LT(1));
			astFactory.addASTChild(currentAST, tmp21_AST);
			match(INNER);
			joinType_AST = (antlr.collections.AST)currentAST.root;
			break;
		}
		case OUTER:
		{
			antlr.collections.AST tmp22_AST = null;
			tmp22_AST = astFactory.create(LT(1));
			astFactory.addASTChild(currentAST, tmp22_AST);
			match(OUTER);
			joinType_AST = (antlr.collections.AST)currentAST.root;
			break;
		}
		default:
		{
			throw new NoViableAltException(LT(1), getFilename());
		}
		}
		returnAST = joinType_AST;
	}
	
	/// <summary>
	/// Consumes ON without keeping it and returns the condition's EXPRESSION tree, which carries
	/// the position text from expression_root.
	/// </summary>
	public void joinCondition() //throws RecognitionException, TokenStreamException
{
		
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST joinCondition_AST = null;
		
		match(ON);
		expression_root();
		if (0 == inputState.guessing)
		{
			astFactory.addASTChild(currentAST, returnAST);
		}
		joinCondition_AST = (antlr.collections.AST)currentAST.root;
		returnAST = joinCondition_AST;
	}
	
	/// <summary>
	/// Same as tableName, except that the identifier is relabelled RELATION_NAME.
	/// </summary>
	public void relationName() //throws RecognitionException, TokenStreamException
{
		
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST relationName_AST = null;
		antlr.collections.AST id1_AST = null;
		antlr.collections.AST qid1_AST = null;
		
		switch ( LA(1) )
		{
		case QUOTED_IDENTIFIER:
		{
			IToken tmp23_AST = null;
			tmp23_AST = LT(1);
			qid1_AST = astFactory.create(tmp23_AST);
			astFactory.addASTChild(currentAST, qid1_AST);
			match(QUOTED_IDENTIFIER);
			if ( 0==inputState.guessing )
			{
				qid1_AST.setType(RELATION_NAME );
			}
			relationName_AST = (antlr.collections.AST)currentAST.root;
			break;
		}
		case IDENTIFIER:
		{
			IToken tmp24_AST = null;
			tmp24_AST = LT(1);
			id1_AST = astFactory.create(tmp24_AST);
			astFactory.addASTChild(currentAST, id1_AST);
			match(IDENTIFIER);
			if ( 0==inputState.guessing )
			{
				id1_AST.setType(RELATION_NAME );
			}
			relationName_AST = (antlr.collections.AST)currentAST.root;
			break;
		}
		default:
		{
			throw new NoViableAltException(LT(1), getFilename());
		}
		}
		returnAST = relationName_AST;
	}
	
	/// <summary>
	/// Parses operand (operator operand)* as a flat sequence with no precedence. "a + b * c" gives
	/// the siblings operand, OPERATION[+], operand, OPERATION[*], operand, and grouping is left to
	/// whoever reads the tree. Parentheses, handled in operand_core, are the only way to nest.
	/// </summary>
	public void expression() //throws RecognitionException, TokenStreamException
{
		
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST expression_AST = null;
		
		operand();
		if (0 == inputState.guessing)
		{
			astFactory.addASTChild(currentAST, returnAST);
		}
		{ // ( ... )*
			for (;;)
			{
				// The loop continues while the next token is in tokenSet_5_. Each such token has
				// to be one that binary_operation_impl accepts, or that rule throws.
				if ((tokenSet_5_.member(LA(1))))
				{
					binary_operation();
					if (0 == inputState.guessing)
					{
						astFactory.addASTChild(currentAST, returnAST);
					}
					operand();
					if (0 == inputState.guessing)
					{
						astFactory.addASTChild(currentAST, returnAST);
					}
				}
				else
				{
					break;
				}
				
			}
		} // ( ... )*
		expression_AST = (antlr.collections.AST)currentAST.root;
		returnAST = expression_AST;
	}
	
	/// <summary>
	/// Entry point for a lone expression that must make up the entire input. Its tree is an
	/// EXPRESSION node with position text, as built by expression_root.
	/// </summary>
	public void expression_root_standalone() //throws RecognitionException, TokenStreamException
{
		
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST expression_root_standalone_AST = null;
		
		expression_root();
		if (0 == inputState.guessing)
		{
			astFactory.addASTChild(currentAST, returnAST);
		}
		match(Token.EOF_TYPE);
		expression_root_standalone_AST = (antlr.collections.AST)currentAST.root;
		returnAST = expression_root_standalone_AST;
	}
	
	/// <summary>
	/// Parses one operand_core and then an optional suffix. "x is null" and "x is not null" become
	/// FUNCTION_CALL "IsNull" or "IsNotNull" [EXPRESSION[x]]. "x [not] like p [escape e]" becomes
	/// FUNCTION_CALL "Like" or "NotLike" [EXPRESSION[x], EXPRESSION[p], EXPRESSION[e]]. With no
	/// suffix, the operand_core tree is returned as is. These inner EXPRESSION nodes have the
	/// literal text "EXPRESSION", not expression_root's position text.
	/// </summary>
	public void operand() //throws RecognitionException, TokenStreamException
{
		
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST operand_AST = null;
		antlr.collections.AST oparand_core_ast = null;
		antlr.collections.AST rest_ast = null;
		antlr.collections.AST not_ast = null;
		antlr.collections.AST like_ast = null;
		antlr.collections.AST escape_ast = null;
		
		operand_core();
		if (0 == inputState.guessing)
		{
			// The core is both saved and added to currentAST: the rewrite cases wrap the saved
			// copy, and the no-suffix case returns what currentAST holds.
			oparand_core_ast = (antlr.collections.AST)returnAST;
			astFactory.addASTChild(currentAST, returnAST);
		}
		{
		switch ( LA(1) )
		{
		case IS:
		{
			null_check();
			if (0 == inputState.guessing)
			{
				rest_ast = (antlr.collections.AST)returnAST;
			}
			if ( 0==inputState.guessing )
			{
				operand_AST = (antlr.collections.AST)currentAST.root;
				if (rest_ast != null) {
				// null_check returns only IS_NULL_CHECK or IS_NOT_NULL_CHECK, so any other type
				// would also map to "IsNotNull".
				string op = rest_ast.Type == IS_NULL_CHECK ? "IsNull" : "IsNotNull";
				operand_AST = (antlr.collections.AST)astFactory.make( (new ASTArray(2)).add((astFactory.create(FUNCTION_CALL,op))).add((antlr.collections.AST)astFactory.make( (new ASTArray(2)).add((astFactory.create(EXPRESSION,"EXPRESSION"))).add(oparand_core_ast))));
				}
				
				currentAST.root = operand_AST;
				if ( (null != operand_AST) && (null != operand_AST.getFirstChild()) )
					currentAST.child = operand_AST.getFirstChild();
				else
					currentAST.child = operand_AST;
				currentAST.advanceChildToEnd();
			}
			break;
		}
		case NOT:
		case LIKE:
		{
			{
			switch ( LA(1) )
			{
			case NOT:
			{
				// This NOT belongs to "not like". A NOT that is not followed by LIKE fails at
				// match(LIKE) below, because a unary NOT can only appear at the start of an
				// operand.
				not_ast = astFactory.create(LT(1));
				match(NOT);
				break;
			}
			case LIKE:
			{
				break;
			}
			default:
			{
				throw new NoViableAltException(LT(1), getFilename());
			}
			}
			}
			match(LIKE);
			operand_core();
			if (0 == inputState.guessing)
			{
				like_ast = (antlr.collections.AST)returnAST;
			}
			{
			switch ( LA(1) )
			{
			case ESCAPE:
			{
				match(ESCAPE);
				operand_core();
				if (0 == inputState.guessing)
				{
					escape_ast = (antlr.collections.AST)returnAST;
				}
				break;
			}
			// These are the tokens allowed to follow a LIKE pattern. Any other token throws
			// instead of silently ending the operand.
			case EOF:
			case WHERE:
			case COMMA:
			case STAR:
			case AS:
			case QUOTED_IDENTIFIER:
			case IDENTIFIER:
			case JOIN:
			case INNER:
			case OUTER:
			case RPAREN:
			case DIVIDE:
			case PLUS:
			case MINUS:
			case EQU:
			case NOTEQU:
			case LESSOREQU:
			case LESS:
			case GREATEROREQU:
			case GREATER:
			case OR:
			case AND:
			{
				break;
			}
			default:
			{
				throw new NoViableAltException(LT(1), getFilename());
			}
			}
			}
			if ( 0==inputState.guessing )
			{
				operand_AST = (antlr.collections.AST)currentAST.root;
				if (like_ast != null) {
					string op = not_ast != null ? "NotLike" : "Like";
					// The escape slot holds null when no ESCAPE clause was given, so the call has
					// two arguments instead of three.
					antlr.collections.AST ast = escape_ast != null ? (antlr.collections.AST)astFactory.make( (new ASTArray(2)).add((astFactory.create(EXPRESSION,"EXPRESSION"))).add(escape_ast)) : null;
			
					operand_AST = (antlr.collections.AST)astFactory.make( (new ASTArray(4)).add((astFactory.create(FUNCTION_CALL,op))).add((antlr.collections.AST)astFactory.make( (new ASTArray(2)).add((astFactory.create(EXPRESSION,"EXPRESSION"))).add(oparand_core_ast))).add((antlr.collections.AST)astFactory.make( (new ASTArray(2)).add((astFactory.create(EXPRESSION,"EXPRESSION"))).add(like_ast))).add(ast));
				}
				
				currentAST.root = operand_AST;
				if ( (null != operand_AST) && (null != operand_AST.getFirstChild()) )
					currentAST.child = operand_AST.getFirstChild();
				else
					currentAST.child = operand_AST;
				currentAST.advanceChildToEnd();
			}
			break;
		}
		// These tokens end an operand that has no suffix, for example a closing parenthesis, an
		// operator, a comma, an alias or a clause keyword.
		case EOF:
		case WHERE:
		case COMMA:
		case STAR:
		case AS:
		case QUOTED_IDENTIFIER:
		case IDENTIFIER:
		case JOIN:
		case INNER:
		case OUTER:
		case RPAREN:
		case DIVIDE:
		case PLUS:
		case MINUS:
		case EQU:
		case NOTEQU:
		case LESSOREQU:
		case LESS:
		case GREATEROREQU:
		case GREATER:
		case OR:
		case AND:
		{
			break;
		}
		default:
		{
			throw new NoViableAltException(LT(1), getFilename());
		}
		}
		}
		// Read again after the switch, so the result is the rewritten FUNCTION_CALL tree when a
		// suffix was present, or the plain operand_core tree otherwise.
		operand_AST = (antlr.collections.AST)currentAST.root;
		returnAST = operand_AST;
	}
	
	/// <summary>
	/// Wraps a single operator token in OPERATION. For example, "+" becomes OPERATION[PLUS "+"],
	/// and the operator keeps its own token type.
	/// </summary>
	public void binary_operation() //throws RecognitionException, TokenStreamException
{
		
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST binary_operation_AST = null;
		antlr.collections.AST bo_ast = null;
		
		binary_operation_impl();
		if (0 == inputState.guessing)
		{
			bo_ast = (antlr.collections.AST)returnAST;
		}
		if ( 0==inputState.guessing )
		{
			binary_operation_AST = (antlr.collections.AST)currentAST.root;
			binary_operation_AST = (antlr.collections.AST)astFactory.make( (new ASTArray(2)).add((astFactory.create(OPERATION,"OPERATION"))).add(bo_ast));
			currentAST.root = binary_operation_AST;
			if ( (null != binary_operation_AST) && (null != binary_operation_AST.getFirstChild()) )
				currentAST.child = binary_operation_AST.getFirstChild();
			else
				currentAST.child = binary_operation_AST;
			currentAST.advanceChildToEnd();
		}
		returnAST = binary_operation_AST;
	}
	
	/// <summary>
	/// Parses an optional single prefix (NOT, + or -) followed by a constant, a parenthesised
	/// expression, a function call or a column name. Only one prefix is allowed: after "-" in "-
	/// -1", the second "-" falls to the default branch and throws. The prefix's OPERATION node and
	/// the value's tree are appended one after the other in currentAST.
	/// </summary>
	public void operand_core() //throws RecognitionException, TokenStreamException
{
		
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST operand_core_AST = null;
		antlr.collections.AST c_ast = null;
		antlr.collections.AST l_ast = null;
		antlr.collections.AST r_ast = null;
		
		switch ( LA(1) )
		{
		case NOT:
		case PLUS:
		case MINUS:
		case QUOTED_IDENTIFIER:
		case IDENTIFIER:
		case LPAREN:
		case STRING:
		case DATE_STRING:
		case REAL:
		case INTEGER:
		case TRUE:
		case FALSE:
		{
			if ((LA(1) == NOT) || (LA(1) == PLUS) || (LA(1) == MINUS))
			{
				unary_operation();
				if (0 == inputState.guessing)
				{
					astFactory.addASTChild(currentAST, returnAST);
				}
			}
			{
			switch ( LA(1) )
			{
			case STRING:
			case DATE_STRING:
			case REAL:
			case INTEGER:
			case TRUE:
			case FALSE:
			{
				constant();
				if (0 == inputState.guessing)
				{
					astFactory.addASTChild(currentAST, returnAST);
				}
				break;
			}
			// The LPAREN and RPAREN nodes are kept on either side of the inner expression's trees,
			// so consumers see the brackets as tree nodes.
			case LPAREN:
			{
				antlr.collections.AST tmp25_AST = null;
				tmp25_AST = astFactory.create(LT(1));
				astFactory.addASTChild(currentAST, tmp25_AST);
				match(LPAREN);
				expression();
				if (0 == inputState.guessing)
				{
					astFactory.addASTChild(currentAST, returnAST);
				}
				antlr.collections.AST tmp26_AST = null;
				tmp26_AST = astFactory.create(LT(1));
				astFactory.addASTChild(currentAST, tmp26_AST);
				match(RPAREN);
				break;
			}
			default:
				// A function call needs a plain IDENTIFIER directly followed by "(". A quoted
				// identifier before "(" is not treated as a function call.
				if ((LA(1) == IDENTIFIER) && (LA(2) == LPAREN))
				{
					function_call();
					if (0 == inputState.guessing)
					{
						astFactory.addASTChild(currentAST, returnAST);
					}
				}
				else if (((LA(1) >= QUOTED_IDENTIFIER && LA(1) <= IDENTIFIER)) && (tokenSet_6_.member(LA(2))))
				{
					qualifiedColumnName();
					if (0 == inputState.guessing)
					{
						astFactory.addASTChild(currentAST, returnAST);
					}
				}
				else
				{
					throw new NoViableAltException(LT(1), getFilename());
				}
				break;
			}
			}
			operand_core_AST = (antlr.collections.AST)currentAST.root;
			break;
		}
		default:
		{
			throw new NoViableAltException(LT(1), getFilename());
		}
		}
		returnAST = operand_core_AST;
	}
	
	/// <summary>
	/// Matches "is null" or "is not null" and returns a single IS_NULL_CHECK or IS_NOT_NULL_CHECK
	/// node. The keyword nodes are made but not kept. IS followed by any other token throws.
	/// </summary>
	public void null_check() //throws RecognitionException, TokenStreamException
{
		
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST null_check_AST = null;
		
		if ((LA(1) == IS) && (LA(2) == NULL))
		{
			antlr.collections.AST tmp27_AST = null;
			tmp27_AST = astFactory.create(LT(1));
			match(IS);
			antlr.collections.AST tmp28_AST = null;
			tmp28_AST = astFactory.create(LT(1));
			match(NULL);
			if ( 0==inputState.guessing )
			{
				null_check_AST = (antlr.collections.AST)currentAST.root;
				null_check_AST = (antlr.collections.AST)astFactory.make( (new ASTArray(1)).add((astFactory.create(IS_NULL_CHECK,"IS_NULL_CHECK"))));
				currentAST.root = null_check_AST;
				if ( (null != null_check_AST) && (null != null_check_AST.getFirstChild()) )
					currentAST.child = null_check_AST.getFirstChild();
				else
					currentAST.child = null_check_AST;
				currentAST.advanceChildToEnd();
			}
		}
		else if ((LA(1) == IS) && (LA(2) == NOT))
		{
			antlr.collections.AST tmp29_AST = null;
			tmp29_AST = astFactory.create(LT(1));
			match(IS);
			antlr.collections.AST tmp30_AST = null;
			tmp30_AST = astFactory.create(LT(1));
			match(NOT);
			antlr.collections.AST tmp31_AST = null;
			tmp31_AST = astFactory.create(LT(1));
			match(NULL);
			if ( 0==inputState.guessing )
			{
				null_check_AST = (antlr.collections.AST)currentAST.root;
				null_check_AST = (antlr.collections.AST)astFactory.make( (new ASTArray(1)).add((astFactory.create(IS_NOT_NULL_CHECK,"IS_NOT_NULL_CHECK"))));
				currentAST.root = null_check_AST;
				if ( (null != null_check_AST) && (null != null_check_AST.getFirstChild()) )
					currentAST.child = null_check_AST.getFirstChild();
				else
					currentAST.child = null_check_AST;
				currentAST.advanceChildToEnd();
			}
		}
		else
		{
			throw new NoViableAltException(LT(1), getFilename());
		}
		
		returnAST = null_check_AST;
	}
	
	/// <summary>
	/// Wraps the NOT, + or - token in OPERATION, as binary_operation does. The result is read back
	/// from currentAST.root, which holds the OPERATION tree once the rebuild has run.
	/// </summary>
	public void unary_operation() //throws RecognitionException, TokenStreamException
{
		
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST unary_operation_AST = null;
		antlr.collections.AST uo_ast = null;
		
		unary_operation_impl();
		if (0 == inputState.guessing)
		{
			uo_ast = (antlr.collections.AST)returnAST;
			astFactory.addASTChild(currentAST, returnAST);
		}
		if ( 0==inputState.guessing )
		{
			unary_operation_AST = (antlr.collections.AST)currentAST.root;
			unary_operation_AST = (antlr.collections.AST)astFactory.make( (new ASTArray(2)).add((astFactory.create(OPERATION,"OPERATION"))).add(uo_ast));
			
			currentAST.root = unary_operation_AST;
			if ( (null != unary_operation_AST) && (null != unary_operation_AST.getFirstChild()) )
				currentAST.child = unary_operation_AST.getFirstChild();
			else
				currentAST.child = unary_operation_AST;
			currentAST.advanceChildToEnd();
		}
		unary_operation_AST = (antlr.collections.AST)currentAST.root;
		returnAST = unary_operation_AST;
	}
	
	/// <summary>
	/// Parses "name(args)" into a FUNCTION_CALL node whose text is the function name, with one
	/// EXPRESSION child per argument. For example, "len(a, 'x')" becomes FUNCTION_CALL
	/// "len"[EXPRESSION..., EXPRESSION...]. The parentheses are matched but not kept, and an empty
	/// argument list gives a FUNCTION_CALL with no children.
	/// </summary>
	public void function_call() //throws RecognitionException, TokenStreamException
{
		
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST function_call_AST = null;
		antlr.collections.AST fname_ast = null;
		antlr.collections.AST param_list_ast = null;
		
		function_call_name();
		if (0 == inputState.guessing)
		{
			fname_ast = (antlr.collections.AST)returnAST;
		}
		antlr.collections.AST tmp32_AST = null;
		tmp32_AST = astFactory.create(LT(1));
		match(LPAREN);
		function_call_param_list();
		if (0 == inputState.guessing)
		{
			param_list_ast = (antlr.collections.AST)returnAST;
		}
		antlr.collections.AST tmp33_AST = null;
		tmp33_AST = astFactory.create(LT(1));
		match(RPAREN);
		if ( 0==inputState.guessing )
		{
			function_call_AST = (antlr.collections.AST)currentAST.root;
			function_call_AST = (antlr.collections.AST)astFactory.make( (new ASTArray(2)).add(fname_ast).add(param_list_ast));
			
			currentAST.root = function_call_AST;
			if ( (null != function_call_AST) && (null != function_call_AST.getFirstChild()) )
				currentAST.child = function_call_AST.getFirstChild();
			else
				currentAST.child = function_call_AST;
			currentAST.advanceChildToEnd();
		}
		returnAST = function_call_AST;
	}
	
	/// <summary>
	/// Wraps a literal in CONST. Exactly one of the four slots (number, string, boolean, date
	/// string) is filled, and that child keeps its own token type (REAL, INTEGER, STRING, TRUE,
	/// FALSE or DATE_STRING), so consumers tell the kind apart by the child's type.
	/// </summary>
	public void constant() //throws RecognitionException, TokenStreamException
{
		
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST constant_AST = null;
		antlr.collections.AST num_ast = null;
		IToken  ts1 = null;
		antlr.collections.AST ts1_AST = null;
		antlr.collections.AST b_ast = null;
		IToken  ds1 = null;
		antlr.collections.AST ds1_AST = null;
		
		switch ( LA(1) )
		{
		case REAL:
		case INTEGER:
		{
			numberConst();
			if (0 == inputState.guessing)
			{
				num_ast = (antlr.collections.AST)returnAST;
			}
			break;
		}
		case STRING:
		{
			{
			ts1 = LT(1);
			ts1_AST = astFactory.create(ts1);
			match(STRING);
			}
			break;
		}
		case TRUE:
		case FALSE:
		{
			booleanConst();
			if (0 == inputState.guessing)
			{
				b_ast = (antlr.collections.AST)returnAST;
			}
			break;
		}
		case DATE_STRING:
		{
			{
			ds1 = LT(1);
			ds1_AST = astFactory.create(ds1);
			match(DATE_STRING);
			}
			break;
		}
		default:
		{
			throw new NoViableAltException(LT(1), getFilename());
		}
		}
		if ( 0==inputState.guessing )
		{
			constant_AST = (antlr.collections.AST)currentAST.root;
			constant_AST = (antlr.collections.AST)astFactory.make( (new ASTArray(5)).add((astFactory.create(CONST,"CONST"))).add(num_ast).add(ts1_AST).add(b_ast).add(ds1_AST));
			currentAST.root = constant_AST;
			if ( (null != constant_AST) && (null != constant_AST.getFirstChild()) )
				currentAST.child = constant_AST.getFirstChild();
			else
				currentAST.child = constant_AST;
			currentAST.advanceChildToEnd();
		}
		returnAST = constant_AST;
	}
	
	/// <summary>
	/// Keeps the REAL or INTEGER token as a node with its original type and text.
	/// </summary>
	public void numberConst() //throws RecognitionException, TokenStreamException
{
		
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST numberConst_AST = null;
		
		switch ( LA(1) )
		{
		case REAL:
		{
			antlr.collections.AST tmp36_AST = null;
			tmp36_AST = astFactory.create(LT(1));
			astFactory.addASTChild(currentAST, tmp36_AST);
			match(REAL);
			numberConst_AST = (antlr.collections.AST)currentAST.root;
			break;
		}
		case INTEGER:
		{
			antlr.collections.AST tmp37_AST = null;
			tmp37_AST = astFactory.create(LT(1));
			astFactory.addASTChild(currentAST, tmp37_AST);
			match(INTEGER);
			numberConst_AST = (antlr.collections.AST)currentAST.root;
			break;
		}
		default:
		{
			throw new NoViableAltException(LT(1), getFilename());
		}
		}
		returnAST = numberConst_AST;
	}
	
	/// <summary>
	/// Keeps the TRUE or FALSE token as a node with its original type.
	/// </summary>
	public void booleanConst() //throws RecognitionException, TokenStreamException
{
		
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST booleanConst_AST = null;
		
		switch ( LA(1) )
		{
		case TRUE:
		{
			antlr.collections.AST tmp38_AST = null;
			tmp38_AST = astFactory.create(LT(1));
			astFactory.addASTChild(currentAST, tmp38_AST);
			match(TRUE);
			booleanConst_AST = (antlr.collections.AST)currentAST.root;
			break;
		}
		case FALSE:
		{
			antlr.collections.AST tmp39_AST = null;
			tmp39_AST = astFactory.create(LT(1));
			astFactory.addASTChild(currentAST, tmp39_AST);
			match(FALSE);
			booleanConst_AST = (antlr.collections.AST)currentAST.root;
			break;
		}
		default:
		{
			throw new NoViableAltException(LT(1), getFilename());
		}
		}
		returnAST = booleanConst_AST;
	}
	
	/// <summary>
	/// Accepts one of twelve operators (*, /, +, -, comparisons, OR, AND) and returns that token as
	/// a node with its own type. STAR is the same token as the select-list star, so "a*b x" in a
	/// column list is parsed as a multiplication.
	/// </summary>
	public void binary_operation_impl() //throws RecognitionException, TokenStreamException
{
		
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST binary_operation_impl_AST = null;
		
		switch ( LA(1) )
		{
		case STAR:
		{
			antlr.collections.AST tmp40_AST = null;
			tmp40_AST = astFactory.create(LT(1));
			astFactory.addASTChild(currentAST, tmp40_AST);
			match(STAR);
			binary_operation_impl_AST = (antlr.collections.AST)currentAST.root;
			break;
		}
		case DIVIDE:
		{
			antlr.collections.AST tmp41_AST = null;
			tmp41_AST = astFactory.create(LT(1));
			astFactory.addASTChild(currentAST, tmp41_AST);
			match(DIVIDE);
			binary_operation_impl_AST = (antlr.collections.AST)currentAST.root;
			break;
		}
		case PLUS:
		{
			antlr.collections.AST tmp42_AST = null;
			tmp42_AST = astFactory.create(LT(1));
			astFactory.addASTChild(currentAST, tmp42_AST);
			match(PLUS);
			binary_operation_impl_AST = (antlr.collections.AST)currentAST.root;
			break;
		}
		case MINUS:
		{
			antlr.collections.AST tmp43_AST = null;
			tmp43_AST = astFactory.create(LT(1));
			astFactory.addASTChild(currentAST, tmp43_AST);
			match(MINUS);
			binary_operation_impl_AST = (antlr.collections.AST)currentAST.root;
			break;
		}
		case EQU:
		{
			antlr.collections.AST tmp44_AST = null;
			tmp44_AST = astFactory.create(LT(1));
			astFactory.addASTChild(currentAST, tmp44_AST);
			match(EQU);
			binary_operation_impl_AST = (antlr.collections.AST)currentAST.root;
			break;
		}
		case NOTEQU:
		{
			antlr.collections.AST tmp45_AST = null;
			tmp45_AST = astFactory.create(LT(1));
			astFactory.addASTChild(currentAST, tmp45_AST);
			match(NOTEQU);
			binary_operation_impl_AST = (antlr.collections.AST)currentAST.root;
			break;
		}
		case LESSOREQU:
		{
			antlr.collections.AST tmp46_AST = null;
			tmp46_AST = astFactory.create(LT(1));
			astFactory.addASTChild(currentAST, tmp46_AST);
			match(LESSOREQU);
			binary_operation_impl_AST = (antlr.collections.AST)currentAST.root;
			break;
		}
		case LESS:
		{
			antlr.collections.AST tmp47_AST = null;
			tmp47_AST = astFactory.create(LT(1));
			astFactory.addASTChild(currentAST, tmp47_AST);
			match(LESS);
			binary_operation_impl_AST = (antlr.collections.AST)currentAST.root;
			break;
		}
		case GREATEROREQU:
		{
			antlr.collections.AST tmp48_AST = null;
			tmp48_AST = astFactory.create(LT(1));
			astFactory.addASTChild(currentAST, tmp48_AST);
			match(GREATEROREQU);
			binary_operation_impl_AST = (antlr.collections.AST)currentAST.root;
			break;
		}
		case GREATER:
		{
			antlr.collections.AST tmp49_AST = null;
			tmp49_AST = astFactory.create(LT(1));
			astFactory.addASTChild(currentAST, tmp49_AST);
			match(GREATER);
			binary_operation_impl_AST = (antlr.collections.AST)currentAST.root;
			break;
		}
		case OR:
		{
			antlr.collections.AST tmp50_AST = null;
			tmp50_AST = astFactory.create(LT(1));
			astFactory.addASTChild(currentAST, tmp50_AST);
			match(OR);
			binary_operation_impl_AST = (antlr.collections.AST)currentAST.root;
			break;
		}
		case AND:
		{
			antlr.collections.AST tmp51_AST = null;
			tmp51_AST = astFactory.create(LT(1));
			astFactory.addASTChild(currentAST, tmp51_AST);
			match(AND);
			binary_operation_impl_AST = (antlr.collections.AST)currentAST.root;
			break;
		}
		default:
		{
			throw new NoViableAltException(LT(1), getFilename());
		}
		}
		returnAST = binary_operation_impl_AST;
	}
	
	/// <summary>
	/// Accepts NOT, + or - as a prefix and returns that token as a node.
	/// </summary>
	public void unary_operation_impl() //throws RecognitionException, TokenStreamException
{
		
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST unary_operation_impl_AST = null;
		
		switch ( LA(1) )
		{
		case NOT:
		{
			antlr.collections.AST tmp52_AST = null;
			tmp52_AST = astFactory.create(LT(1));
			astFactory.addASTChild(currentAST, tmp52_AST);
			match(NOT);
			unary_operation_impl_AST = (antlr.collections.AST)currentAST.root;
			break;
		}
		case PLUS:
		{
			antlr.collections.AST tmp53_AST = null;
			tmp53_AST = astFactory.create(LT(1));
			astFactory.addASTChild(currentAST, tmp53_AST);
			match(PLUS);
			unary_operation_impl_AST = (antlr.collections.AST)currentAST.root;
			break;
		}
		case MINUS:
		{
			antlr.collections.AST tmp54_AST = null;
			tmp54_AST = astFactory.create(LT(1));
			astFactory.addASTChild(currentAST, tmp54_AST);
			match(MINUS);
			unary_operation_impl_AST = (antlr.collections.AST)currentAST.root;
			break;
		}
		default:
		{
			throw new NoViableAltException(LT(1), getFilename());
		}
		}
		returnAST = unary_operation_impl_AST;
	}
	
	/// <summary>
	/// Only a plain IDENTIFIER can name a function. The node is relabelled FUNCTION_CALL and keeps
	/// the name as its text.
	/// </summary>
	public void function_call_name() //throws RecognitionException, TokenStreamException
{
		
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST function_call_name_AST = null;
		antlr.collections.AST id1_AST = null;
		
		IToken tmp55_AST = null;
		tmp55_AST = LT(1);
		id1_AST = astFactory.create(tmp55_AST);
		astFactory.addASTChild(currentAST, id1_AST);
		match(IDENTIFIER);
		if ( 0==inputState.guessing )
		{
			id1_AST.setType(FUNCTION_CALL );
		}
		function_call_name_AST = (antlr.collections.AST)currentAST.root;
		returnAST = function_call_name_AST;
	}
	
	/// <summary>
	/// Parses zero or more comma-separated arguments. An immediate ")" gives an empty list and a
	/// null result. Each argument goes through expression_root, so it carries its own "start;end"
	/// position text.
	/// </summary>
	public void function_call_param_list() //throws RecognitionException, TokenStreamException
{
		
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST function_call_param_list_AST = null;
		
		switch ( LA(1) )
		{
		case QUOTED_IDENTIFIER:
		case IDENTIFIER:
		case NOT:
		case LPAREN:
		case STRING:
		case DATE_STRING:
		case REAL:
		case INTEGER:
		case TRUE:
		case FALSE:
		case PLUS:
		case MINUS:
		{
			expression_root();
			if (0 == inputState.guessing)
			{
				astFactory.addASTChild(currentAST, returnAST);
			}
			{ // ( ... )*
				for (;;)
				{
					if ((LA(1) == COMMA))
					{
						match(COMMA);
						expression_root();
						if (0 == inputState.guessing)
						{
							astFactory.addASTChild(currentAST, returnAST);
						}
					}
					else
					{
						break;
					}
					
				}
			} // ( ... )*
			break;
		}
		case RPAREN:
		{
			break;
		}
		default:
		{
			throw new NoViableAltException(LT(1), getFilename());
		}
		}
		function_call_param_list_AST = (antlr.collections.AST)currentAST.root;
		returnAST = function_call_param_list_AST;
	}
	
	/// <summary>
	/// An existing astFactory is kept. A default factory is created only when none is set, and it
	/// is configured either way.
	/// </summary>
	private void initializeFactory()
	{
		if (astFactory == null)
		{
			astFactory = new antlr.ASTFactory();
		}
		initializeASTFactory( astFactory );
	}
	/// <summary>
	/// 63 is INTEGER_OR_REAL_OR_DOT, the highest type constant.
	/// </summary>
	public static void initializeASTFactory( antlr.ASTFactory factory )
	{
		factory.setMaxNodeType(63);
	}
	
	/// <summary>
	/// Indexed by token type, so entry n names the constant whose value is n. For example, entry 18
	/// is "select" for SELECT. Slots 0 and 2 are placeholders for unused values, and keywords
	/// appear in lower case, as written in the input.
	/// </summary>
	public static readonly string[] tokenNames_ = new string[] {
		"\"<0>\"",
		"\"EOF\"",
		"\"<2>\"",
		"\"NULL_TREE_LOOKAHEAD\"",
		"\"ALIAS_NAME\"",
		"\"SELECT_STATEMENT\"",
		"\"COLUMN_DEF\"",
		"\"TABLE_DEF\"",
		"\"RELATION_NAME\"",
		"\"JOIN_DEF\"",
		"\"COLUMN_NAME\"",
		"\"TABLE_NAME\"",
		"\"CONST\"",
		"\"OPERATION\"",
		"\"FUNCTION_CALL\"",
		"\"EXPRESSION\"",
		"\"IS_NULL_CHECK\"",
		"\"IS_NOT_NULL_CHECK\"",
		"\"select\"",
		"\"from\"",
		"\"where\"",
		"\"COMMA\"",
		"\"STAR\"",
		"\"DOT\"",
		"\"as\"",
		"\"QUOTED_IDENTIFIER\"",
		"\"IDENTIFIER\"",
		"\"join\"",
		"\"inner\"",
		"\"outer\"",
		"\"on\"",
		"\"not\"",
		"\"like\"",
		"\"escape\"",
		"\"LPAREN\"",
		"\"RPAREN\"",
		"\"is\"",
		"\"null\"",
		"\"STRING\"",
		"\"DATE_STRING\"",
		"\"REAL\"",
		"\"INTEGER\"",
		"\"true\"",
		"\"false\"",
		"\"DIVIDE\"",
		"\"PLUS\"",
		"\"MINUS\"",
		"\"EQU\"",
		"\"NOTEQU\"",
		"\"LESSOREQU\"",
		"\"LESS\"",
		"\"GREATEROREQU\"",
		"\"GREATER\"",
		"\"or\"",
		"\"and\"",
		"\"relation\"",
		"\"WS\"",
		"\"LETTER\"",
		"\"DIGIT\"",
		"\"IDENTIFIER_PROTECTED\"",
		"\"QI_SYMBOL\"",
		"\"INT_PROTECTED\"",
		"\"STRING_PROTECTED\"",
		"\"INTEGER_OR_REAL_OR_DOT\""
	};
	    
	/// <summary>
	/// The token sets are antlr BitSets built from these masks and are only queried through
	/// member() with LA(1) or LA(2). Each one is tied to the type numbers above, so renumbering a
	/// token changes what the sets contain.
	/// </summary>
	private static long[] mk_tokenSet_0_() {
		long[] data = { 128450560L, 0L};
		return data;
	}
	/// <summary>
	/// Used by columnDefinition to decide whether the column-name trial parse is attempted at all.
	/// </summary>
	public static readonly BitSet tokenSet_0_ = new BitSet(mk_tokenSet_0_());
	private static long[] mk_tokenSet_1_() {
		long[] data = { 122889852420096L, 0L};
		return data;
	}
	/// <summary>
	/// Used with tokenSet_2_ by columnDefinition to check the first two tokens before falling back
	/// to the aliased-expression branch.
	/// </summary>
	public static readonly BitSet tokenSet_1_ = new BitSet(mk_tokenSet_1_());
	private static long[] mk_tokenSet_2_() {
		long[] data = { 36028614612877312L, 0L};
		return data;
	}
	/// <summary>
	/// The second-token check of columnDefinition's expression branch.
	/// </summary>
	public static readonly BitSet tokenSet_2_ = new BitSet(mk_tokenSet_2_());
	private static long[] mk_tokenSet_3_() {
		long[] data = { 36011324009349122L, 0L};
		return data;
	}
	/// <summary>
	/// The second-token check for qualifiedColumnName's unqualified branch.
	/// </summary>
	public static readonly BitSet tokenSet_3_ = new BitSet(mk_tokenSet_3_());
	private static long[] mk_tokenSet_4_() {
		long[] data = { 2014314498L, 0L};
		return data;
	}
	/// <summary>
	/// The second-token check for tableDefinition's branch without an alias.
	/// </summary>
	public static readonly BitSet tokenSet_4_ = new BitSet(mk_tokenSet_4_());
	private static long[] mk_tokenSet_5_() {
		long[] data = { 36011204837113856L, 0L};
		return data;
	}
	/// <summary>
	/// Decides whether expression's loop reads another operator and operand.
	/// </summary>
	public static readonly BitSet tokenSet_5_ = new BitSet(mk_tokenSet_5_());
	private static long[] mk_tokenSet_6_() {
		long[] data = { 36011324017213442L, 0L};
		return data;
	}
	/// <summary>
	/// The second-token check for operand_core's column-name branch.
	/// </summary>
	public static readonly BitSet tokenSet_6_ = new BitSet(mk_tokenSet_6_());
	}
}
