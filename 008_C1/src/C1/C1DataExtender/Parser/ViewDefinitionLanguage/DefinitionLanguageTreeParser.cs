using antlr;
using antlr.collections;

#pragma warning disable 1591

namespace C1.C1DataExtender.Parser.ViewDefinitionLanguage
{
	/// <summary>
	/// Inherits match, reportError, tokenNames and retTree_ from the ANTLR TreeParser base.
	/// statement is the only rule, and it works on a single node rather than on that node's
	/// children.
	/// </summary>
	public class DefinitionLanguageTreeParser : TreeParser
	{
		public DefinitionLanguageTreeParser()
		{
			// Points the base class's name table at the shared static array, so error reports can
			// turn a token type such as 5 into the text SELECT_STATEMENT.
			tokenNames = tokenNames_;
		}

		/// <summary>
		/// Consumes one node of type SELECT_STATEMENT without descending into its children, so a
		/// call only checks the type of _t and records where the walk resumes.
		/// </summary>
		public void statement(AST _t) 
		{
			try 
			{      // for error handling
				// match compares the node's type with 5 and throws a RecognitionException subtype
				// when they differ or when _t is null, which sends control straight to the catch
				// block and skips the advance below.
				match(_t, SELECT_STATEMENT);
				// Moves to the next sibling, which becomes the returned position; it is null when
				// the statement node is the last one at its level.
				_t = _t.getNextSibling();


				
			}
			catch (RecognitionException ex) 
			{
				// The error is only reported, not rethrown, so a caller cannot tell a failed match
				// from a successful one by the control flow alone.
				reportError(ex);
				// Skips the offending node so the walk can still move forward; when _t is null
				// there is nothing to skip and it stays null.
				if (_t != null) {_t = _t.getNextSibling();}
			}
			// Runs on both paths, storing the node after the statement in the base class's
			// retTree_, which is where a caller reads the position to continue from.
			retTree_ = _t;
			

			

		}

		/// <summary>
		/// These are the same values as in DefinitionLanguageParserTokenTypes. match above compares
		/// against SELECT_STATEMENT from this copy, so node types built with a different numbering
		/// would no longer match.
		/// </summary>
		public const int EOF = 1;
		public const int NULL_TREE_LOOKAHEAD = 3;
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
		public const int SELECT = 18;
		public const int FROM = 19;
		public const int WHERE = 20;
		public const int COMMA = 21;
		public const int STAR = 22;
		public const int DOT = 23;
		public const int AS = 24;
		public const int QUOTED_IDENTIFIER = 25;
		public const int IDENTIFIER = 26;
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
		public const int INTEGER_OR_REAL_OR_DOT = 63;

		/// <summary>
		/// Indexed directly by token type, so position n holds the name for value n: 64 entries
		/// from 0 to 63, with placeholders at 0 and 2 where no token is defined. Keywords such as
		/// select, from and join appear as lowercase literals, while other tokens show their
		/// constant names. A constant added above needs a matching entry here in the same position.
		/// </summary>
		public static readonly string[] tokenNames_ = new string[] {
		                                                                    @"""<0>""",
		                                                                    @"""EOF""",
		                                                                    @"""<2>""",
		                                                                    @"""NULL_TREE_LOOKAHEAD""",
		                                                                    @"""ALIAS_NAME""",
		                                                                    @"""SELECT_STATEMENT""",
		                                                                    @"""COLUMN_DEF""",
		                                                                    @"""TABLE_DEF""",
		                                                                    @"""RELATION_NAME""",
		                                                                    @"""JOIN_DEF""",
		                                                                    @"""COLUMN_NAME""",
		                                                                    @"""TABLE_NAME""",
		                                                                    @"""CONST""",
		                                                                    @"""OPERATION""",
		                                                                    @"""FUNCTION_CALL""",
		                                                                    @"""EXPRESSION""",
		                                                                    @"""IS_NULL_CHECK""",
		                                                                    @"""IS_NOT_NULL_CHECK""",
		                                                                    @"""select""",
		                                                                    @"""from""",
		                                                                    @"""where""",
		                                                                    @"""COMMA""",
		                                                                    @"""STAR""",
		                                                                    @"""DOT""",
		                                                                    @"""as""",
		                                                                    @"""QUOTED_IDENTIFIER""",
		                                                                    @"""IDENTIFIER""",
		                                                                    @"""join""",
		                                                                    @"""inner""",
		                                                                    @"""outer""",
		                                                                    @"""on""",
		                                                                    @"""not""",
		                                                                    @"""like""",
		                                                                    @"""escape""",
		                                                                    @"""LPAREN""",
		                                                                    @"""RPAREN""",
		                                                                    @"""is""",
		                                                                    @"""null""",
		                                                                    @"""STRING""",
		                                                                    @"""DATE_STRING""",
		                                                                    @"""REAL""",
		                                                                    @"""INTEGER""",
		                                                                    @"""true""",
		                                                                    @"""false""",
		                                                                    @"""DIVIDE""",
		                                                                    @"""PLUS""",
		                                                                    @"""MINUS""",
		                                                                    @"""EQU""",
		                                                                    @"""NOTEQU""",
		                                                                    @"""LESSOREQU""",
		                                                                    @"""LESS""",
		                                                                    @"""GREATEROREQU""",
		                                                                    @"""GREATER""",
		                                                                    @"""or""",
		                                                                    @"""and""",
		                                                                    @"""relation""",
		                                                                    @"""WS""",
		                                                                    @"""LETTER""",
		                                                                    @"""DIGIT""",
		                                                                    @"""IDENTIFIER_PROTECTED""",
		                                                                    @"""QI_SYMBOL""",
		                                                                    @"""INT_PROTECTED""",
		                                                                    @"""STRING_PROTECTED""",
		                                                                    @"""INTEGER_OR_REAL_OR_DOT"""
		};
	}
}
