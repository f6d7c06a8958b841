/*
 * Abstract base for the character sets used in auto-conversion. The factory methods choose the
 * subclass from the first char. Sets compare equal, and hash, by their full-width representative,
 * so different widths, cases or kana forms of one letter or kana count as the same set.
 * GetEnumerator yields the replacement candidates.
 */
using C1.Win.GaldaZo;

#region CharSet
/// <summary>
/// 「かな・英数半角全角変換」を行う文字セットの基本クラスです。
/// </summary>
abstract class CharacterSet
{
	/// <summary>
	/// 指定された文字の文字セットを作成します。
	/// </summary>
	/// <returns>作成された文字セットです。</returns>
	public static CharacterSet CreateForChar(char c)
	{
		if (CharHelper.IsAlphabet(c))
		{
			return new AlphabetCharacterSet(c);
		}
		else if (CharHelper.IsKatakana(c) || CharHelper.IsHiragana(c))
		{
			return new KanaCharacterSet(c);
		}
		else
		{
			return new SymbolCharacterSet(c);
		}
	}

	/// <summary>
	/// 指定された文字とその次の文字から文字セットを作成します。
	/// </summary>
	/// <param name="c1">
	/// 文字セットの基になる文字です。
	/// </param>
	/// <param name="c2">
	/// 次の文字です。
	/// </param>
	/// <returns>作成された文字セットです。</returns>
	public static CharacterSet CreateForCharPair(char c1, char c2)
	{
		if (CharHelper.IsAlphabet(c1))
		{
			return new AlphabetCharacterSet(c1);
		}
		else if (CharHelper.IsKatakana(c1) || CharHelper.IsHiragana(c1))
		{
			// Only kana use the second char, and KanaCharacterSet keeps it only when it combines
			// with the first.
			return new KanaCharacterSet(c1, c2);
		}
		else
		{
			return new SymbolCharacterSet(c1);
		}
	}

	public static CharacterSet CreateAt(string s, int start)
	{
		// Requires start < s.Length. The pair form is used whenever a char follows: for s = "ab",
		// start 0 gives a pair and start 1 a single char.
		if (s.Length <= start+1)
		{
			return CharacterSet.CreateForChar(s[start]);
		}
		else
		{
			return CharacterSet.CreateForCharPair(s[start], s[start+1]);
		}
	}

	/// <summary>
	/// 文字セットの文字を取得します。
	/// </summary>
	/// <value>文字セットのデータです。</value>
	public abstract char[] Chars {get;}

	/// <summary>
	/// 文字セットを比較するための全角の代表文字を取得します。
	/// </summary>
	public abstract char FullWidthCode {get;}


	public override bool Equals( object obj )
	{
		// Objects of different subclasses compare equal when their FullWidthCode matches, which is
		// consistent with GetHashCode.
		return (obj is CharacterSet) 
			&& this.FullWidthCode == ((CharacterSet)obj).FullWidthCode;
	}

	public override int GetHashCode()
	{
		return FullWidthCode.GetHashCode ();
	}

	public static bool operator == (CharacterSet left, CharacterSet right)
	{
		if (ReferenceEquals (left, right))
		{
			return true;
		}
		// Two nulls were already caught by ReferenceEquals; a single null is unequal.
		if (((object)left == null) || ((object)right == null))
		{
			return false;
		}
		return left.FullWidthCode == right.FullWidthCode;
	}

	public static bool operator != (CharacterSet left, CharacterSet right)
	{
		return !(left == right);
	}
	/// <summary>
	/// 文字セット上の文字を列挙する新しい列挙子を返します。
	/// </summary>
	/// <returns>
	/// 文字セット上の文字を列挙するための列挙子です。
	/// </returns>
	public abstract ITextFilter2 GetEnumerator();
}
#endregion
