/*
 * Defines the integer token types of the view definition language as named constants, so code that
 * builds or reads its syntax trees can compare token and node types by name. The values are plain
 * ints with no behaviour of their own, and they only carry meaning while every producer and
 * consumer of the tokens uses this same numbering.
 */
namespace C1.C1DataExtender.Parser.ViewDefinitionLanguage
{
	public class DefinitionLanguageParserTokenTypes
	{
		/// <summary>
		/// Numbering starts at 1, skips 2 and runs up to 63. DefinitionLanguageTreeParser declares
		/// the very same values and indexes its tokenNames_ array by them, so any value added or
		/// renumbered here must change there too.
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
	}
}
