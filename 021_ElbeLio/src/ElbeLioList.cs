/*
 * Defines the tokens an RTF stream is split into: line breaks, semicolons, plain and starred group
 * opens and closes, text, keywords, and keywords with a numeric parameter. Each token reports its
 * RtfTokenType through Kind and rebuilds its RTF text through ToString. Each also carries an Index
 * that stays -1 until something assigns it.
 */
using System;

internal abstract class RtfToken
{
	private int r_index;

	public RtfToken()
	{
		r_index = -1;
	}

	internal int Index
	{
		get { return r_index; }
		set { r_index = value; }
	}

	public abstract RtfTokenType Kind
	{
		get;
	}
}

// Line break
internal class LineBreakToken : RtfToken
{
	public LineBreakToken()
	{
	}

	public override RtfTokenType Kind
	{
		get { return RtfTokenType.LineBreak; }
	}

	public override string ToString()
	{
		return Environment.NewLine;
	}
}

// ;
internal class SemicolonToken : RtfToken
{
	public SemicolonToken()
	{
	}

	public override RtfTokenType Kind
	{
		get { return RtfTokenType.Semicolon; }
	}

	public override string ToString()
	{
		return ";";
	}
}

// { Group start, } when closing
internal class GroupToken : RtfToken
{
	/// <summary>
	/// r_pos is fixed at construction. r_close starts false and can be changed through IsClosing,
	/// which switches ToString from "{" to "}".
	/// </summary>
	long r_pos;
	bool r_close;

	public GroupToken(long pos)
	{
		r_pos = pos;
		r_close = false;
	}

	internal long Offset
	{
		get { return r_pos; }
	}

	internal bool IsClosing
	{
		get { return r_close; }
		set { r_close = value; }
	}

	public override RtfTokenType Kind
	{
		get { return RtfTokenType.Group; }
	}

	public override string ToString()
	{
		if (!r_close)
			return "{";
		else
			return "}";
	}
}

// {\* Group start
internal class StarGroupToken : GroupToken
{
	public StarGroupToken(long pos)
		: base(pos)
	{
	}

	public override RtfTokenType Kind
	{
		get { return RtfTokenType.StarGroup; }
	}

	public override string ToString()
	{
		// The open form is {\*\ including the trailing backslash; a closing token prints a plain
		// }.
		if (!IsClosing)
			return "{\\*\\";
		else
			return "}";
	}
}

// Token carrying a value
internal abstract class ValueToken : RtfToken
{
	public ValueToken()
	{
	}

	public object Value
	{
		get
		{
			// Dispatches on the runtime type, so through a ValueToken reference a
			// NumberedKeywordToken gives its boxed int and a TextToken its string. A plain
			// KeywordToken gives null here, even though its own hiding Value returns the keyword.
			NumberedKeywordToken n = this as NumberedKeywordToken;
			if (n != null)
				return n.Value;

			TextToken t = this as TextToken;
			if (t != null)
				return t.Value;

			return null;
		}
	}
}

// Plain text
internal class TextToken : ValueToken
{
	private string r_s;

	public TextToken(string fsi)
	{
		r_s = fsi;
	}

	public new string Value
	{
		get { return r_s; }
	}

	public override RtfTokenType Kind
	{
		get { return RtfTokenType.Text; }
	}

	public override string ToString()
	{
		return r_s;
	}
}

// Keyword
internal class KeywordToken : ValueToken
{
	string keyword;

	public KeywordToken(string fsi)
	{
		keyword = fsi;
	}

	public new string Value
	{
		get { return keyword; }
	}

	public override RtfTokenType Kind
	{
		get { return RtfTokenType.Keyword; }
	}

	public override string ToString()
	{
		return keyword;
	}
}

// Keyword with a numeric parameter, corresponds to \tokenNNN
internal class NumberedKeywordToken : KeywordToken
{
	private int r_n;

	public NumberedKeywordToken(string fsi, int val)
		: base(fsi)
	{
		r_n = val;
	}

	public new int Value
	{
		get { return r_n; }
	}

	public override RtfTokenType Kind
	{
		get { return RtfTokenType.NumberedKeyword; }
	}

	public override string ToString()
	{
		// Keyword followed by the number in default formatting, e.g. keyword "fs" with 24 gives
		// "fs24" and "li" with -360 gives "li-360".
		return base.Value + r_n.ToString();
	}
}
