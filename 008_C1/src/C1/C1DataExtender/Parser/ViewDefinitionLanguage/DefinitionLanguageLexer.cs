// The lexer of the view definition language, which the part's callers (SelectStatement,
// ExpressionBuilder) create over a TextReader and hand to DefinitionLanguageParser. It stands in no
// part: written from the token types and names that the parser declares. Columns count from 1.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using antlr;

namespace C1.C1DataExtender.Parser.ViewDefinitionLanguage
{
	public class DefinitionLanguageLexer : TokenStream
	{
		static readonly Dictionary<string, int> literals = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);

		static DefinitionLanguageLexer()
		{
			// the lower-case names in the parser's tokenNames_ are its keywords
			string[] names = DefinitionLanguageParser.tokenNames_;
			for (int i = 0; i < names.Length; i++)
			{
				string n = names[i].Trim('"');
				if (n.Length > 0 && char.IsLower(n[0]))
					literals[n] = i;
			}
		}

		readonly string text;
		int pos;

		public DefinitionLanguageLexer(TextReader input)
		{
			text = input.ReadToEnd();
		}

		char Peek(int i)
		{
			return pos + i < text.Length ? text[pos + i] : '\0';
		}

		public Token nextToken()
		{
			while (pos < text.Length && char.IsWhiteSpace(text[pos]))
				pos++;
			int start = pos;
			if (pos >= text.Length)
				return Make(Token.EOF_TYPE, "<EOF>", start);
			char c = text[pos];
			if (char.IsLetter(c) || c == '_')
			{
				while (char.IsLetterOrDigit(Peek(0)) || Peek(0) == '_')
					pos++;
				string word = text.Substring(start, pos - start);
				int type;
				return Make(literals.TryGetValue(word, out type) ? type : DefinitionLanguageParserTokenTypes.IDENTIFIER, word, start);
			}
			if (char.IsDigit(c) || (c == '.' && char.IsDigit(Peek(1))))
			{
				bool real = false;
				while (char.IsDigit(Peek(0)) || (Peek(0) == '.' && !real && char.IsDigit(Peek(1))))
				{
					real |= Peek(0) == '.';
					pos++;
				}
				if (char.ToLowerInvariant(Peek(0)) == 'e' && (char.IsDigit(Peek(1)) || ((Peek(1) == '+' || Peek(1) == '-') && char.IsDigit(Peek(2)))))
				{
					real = true;
					pos += 2;
					while (char.IsDigit(Peek(0)))
						pos++;
				}
				return Make(real ? DefinitionLanguageParserTokenTypes.REAL : DefinitionLanguageParserTokenTypes.INTEGER, text.Substring(start, pos - start), start);
			}
			switch (c)
			{
				case '[':
					return Delimited(']', DefinitionLanguageParserTokenTypes.QUOTED_IDENTIFIER, false);
				case '\'':
					return Delimited('\'', DefinitionLanguageParserTokenTypes.STRING, false);
				case '#':
					return Delimited('#', DefinitionLanguageParserTokenTypes.DATE_STRING, false);
				case ',': pos++; return Make(DefinitionLanguageParserTokenTypes.COMMA, ",", start);
				case '*': pos++; return Make(DefinitionLanguageParserTokenTypes.STAR, "*", start);
				case '.': pos++; return Make(DefinitionLanguageParserTokenTypes.DOT, ".", start);
				case '(': pos++; return Make(DefinitionLanguageParserTokenTypes.LPAREN, "(", start);
				case ')': pos++; return Make(DefinitionLanguageParserTokenTypes.RPAREN, ")", start);
				case '/': pos++; return Make(DefinitionLanguageParserTokenTypes.DIVIDE, "/", start);
				case '+': pos++; return Make(DefinitionLanguageParserTokenTypes.PLUS, "+", start);
				case '-': pos++; return Make(DefinitionLanguageParserTokenTypes.MINUS, "-", start);
				case '=': pos++; return Make(DefinitionLanguageParserTokenTypes.EQU, "=", start);
				case '!':
					if (Peek(1) == '=') { pos += 2; return Make(DefinitionLanguageParserTokenTypes.NOTEQU, "!=", start); }
					break;
				case '<':
					if (Peek(1) == '>') { pos += 2; return Make(DefinitionLanguageParserTokenTypes.NOTEQU, "<>", start); }
					if (Peek(1) == '=') { pos += 2; return Make(DefinitionLanguageParserTokenTypes.LESSOREQU, "<=", start); }
					pos++;
					return Make(DefinitionLanguageParserTokenTypes.LESS, "<", start);
				case '>':
					if (Peek(1) == '=') { pos += 2; return Make(DefinitionLanguageParserTokenTypes.GREATEROREQU, ">=", start); }
					pos++;
					return Make(DefinitionLanguageParserTokenTypes.GREATER, ">", start);
			}
			throw new TokenStreamRecognitionException(new RecognitionException("unexpected char: '" + c + "'", null, 1, start + 1));
		}

		// [name] gives the name alone; a doubled closing character stands for one inside
		Token Delimited(char close, int type, bool keepDelimiters)
		{
			int start = pos++;
			StringBuilder sb = new StringBuilder();
			while (true)
			{
				if (pos >= text.Length)
					throw new TokenStreamRecognitionException(new RecognitionException("unterminated " + text.Substring(start), null, 1, start + 1));
				char c = text[pos++];
				if (c == close)
				{
					if (Peek(0) != close)
						break;
					pos++;
					if (keepDelimiters)
						sb.Append(c);
				}
				sb.Append(c);
			}
			return Make(type, keepDelimiters ? text.Substring(start, pos - start) : sb.ToString(), start);
		}

		static Token Make(int type, string txt, int start)
		{
			Token t = new CommonToken(type, txt);
			t.setLine(1);
			t.setColumn(start + 1);
			return t;
		}
	}
}
