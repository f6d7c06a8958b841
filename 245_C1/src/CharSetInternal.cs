/*
 * Implements three CharacterSet kinds: letters, hiragana or katakana (with an optional following
 * mark), and any other char. Each set exposes the input chars it covers and a full-width
 * representative used for equality. Each also has a private enumerator that yields replacement
 * candidates. An enumerator starts before its first candidate, and InvalidChars stays null until
 * IsAllowed has returned true. Auto-conversion calls IsAllowed and reads InvalidChars until
 * IsAllowed returns false.
 */
using System;
using System.Collections;
using System.Globalization;
using C1.Framework;
using C1.Win.GaldaZo;
using C1.Win.GaldaZo.GrapeCity.Resources;

/// <summary>
/// アルファベットの大文字、小文字を変換した文字セットを表現するクラスです。
/// </summary>
class AlphabetCharacterSet : CharacterSet
{
	private char _char;

	/// <summary>
	/// アルファベットの大文字、小文字を変換した文字セットを表現する新しいインスタンスを初期化します。
	/// </summary>
	/// <param name="c">
	/// アルファベットを指定します。
	/// </param>
	/// <exception cref="System.ArgumentException">
	/// c は英字がありません。
	/// </exception>
	public AlphabetCharacterSet(char c)
	{
		// Only letters are accepted; any other char throws ArgumentException.
		if( !CharHelper.IsAlphabet(c) )
		{
			throw new ArgumentException(SR<Strings>.GetString("AlphabetConvertedCharSetEnumerator.AlphabetConvertedCharSet"));
		}
		this._char = c;
	}

	public override char[] Chars
	{
		get
		{
			return (new char[]{_char});
		}
	}

	public override char FullWidthCode
	{
		get
		{
			// Lower-case letters are upper-cased before widening, so every case and width form of
			// one letter shares a representative and compares equal.
			char result = CharHelper.IsLower(_char) ? Char.ToUpper(_char, CultureInfo.InvariantCulture) : _char;
			if( !CharHelper.IsFullWidth(result) )
			{
				return CharHelper.ToFullWidth(result);
			}
			else
			{
				return result;
			}
		}
	}

	/// <summary>
	/// 文字セットに対してその文字列のすべての変換先文字列を列挙するためのメソッドを提供します。
	/// </summary>
	/// <returns>
	/// 文字セット上の文字を列挙するための列挙子です。
	/// </returns>
	public override ITextFilter2 GetEnumerator()
	{
		return new AlphabetEnumerator(this);
	}

	/// <summary>
	/// アルファベットの大文字、小文字を変換した文字セットを処理する列挙子です。
	/// </summary>
	private class AlphabetEnumerator : ITextFilter2
	{
		AlphabetCharacterSet _owner;
		AlphabetStep _step;

		/// <summary>
		/// AlphabetEnumerator の新しいインスタンスを初期化します。
		/// </summary>
		/// <param name="owner">
		/// 列挙を行う文字セットです。
		/// </param>
		/// <exception cref="System.ArgumentNullException">
		/// owner が null です。
		/// </exception>
		public AlphabetEnumerator(AlphabetCharacterSet owner)
		{
			if( owner == null )
			{
				throw new ArgumentNullException("owner");
			}
			_owner = owner;
			_step = AlphabetStep.Initial;
		}

		/// <summary>
		/// 文字セットの現在の要素 (文字配列) を取得します。
		/// </summary>
		/// <value>現在の文字セットの文字列配列です。</value>
		public char[] InvalidChars
		{
			get
			{
				switch ( _step )
				{
					case AlphabetStep.Initial:
					case AlphabetStep.Finished:
						return null;
					case AlphabetStep.ToggleCase:
						return new char[]
						{CharHelper.IsLower(_owner._char) ? Char.ToUpper(_owner._char, CultureInfo.InvariantCulture) : Char.ToLower(_owner._char, CultureInfo.InvariantCulture)};
					case AlphabetStep.ToggleWidth:
						return new char[]
						{CharHelper.IsFullWidth(_owner._char) ? CharHelper.ToHalfWidth(_owner._char) : CharHelper.ToFullWidth(_owner._char)};
					case AlphabetStep.ToggleCaseAndWidth:
						// Toggles case first, then toggles the width of that result.
						char lc = CharHelper.IsLower(_owner._char) ? Char.ToUpper(_owner._char, CultureInfo.InvariantCulture) : Char.ToLower(_owner._char, CultureInfo.InvariantCulture);
						return new char[]{CharHelper.IsFullWidth(lc) ? CharHelper.ToHalfWidth(lc) : CharHelper.ToFullWidth(lc)};
					default:
						return null;
				}
			}
		}

		/// <summary>
		/// 位置を文字セットの最初の要素の前に列挙子を設定します。
		/// </summary>
		public void Reset()
		{
			_step = AlphabetStep.Initial;
		}

		/// <summary>
		/// 文字セットの次の要素に列挙子を移動します。
		/// </summary>
		/// <returns>
		/// 次の状態に移動できた場合 <c>true</c> 、次の状態に移動できなかった場合 <c>false</c> があらわれます。
		/// </returns>
		public bool IsAllowed()
		{
			// The step advances before InvalidChars is read, giving three candidates: case
			// toggled, width toggled, then both. After the last one, the step stays Finished and
			// each later call returns false.
			_step = _step + 1;
			if( _step >= AlphabetStep.Finished )
			{
				_step = AlphabetStep.Finished;
				return false;
			}
			return true;
		}

		private enum AlphabetStep
		{
			Initial = 0,
			ToggleCase = 1,
			ToggleWidth = 2,
			ToggleCaseAndWidth = 3,
			Finished = 4,
		}
	}
}

/// <summary>
/// かな文字を基底とした文字セットです
/// </summary>
class KanaCharacterSet : CharacterSet
{
	/// <summary>
	/// Holds one kana, or a half-width katakana plus the following mark when the two combine into
	/// one full-width char.
	/// </summary>
	char[] _kanas;

	/// <summary>
	/// KanaCharacterSet の新しいインスタンスを初期化します。
	/// </summary>
	/// <param name="kana">
	/// かな文字を指定します。
	/// </param>
	/// <exception cref="System.ArgumentException">
	/// kana がカナ文字ではありません。
	/// </exception>
	public KanaCharacterSet(char kana)
	{
		if( !CharHelper.IsHiragana(kana) && !CharHelper.IsKatakana(kana) )
		{
			throw new ArgumentException(SR<Strings>.GetString("KanaConvertedCharSetEnumerator.KanaConvertedCharSet"));
		}
		GetCharSet(new char[]{kana});
	}

	/// <summary>
	/// KanaCharacterSet の新しいインスタンスを初期化します。
	/// </summary>
	/// <param name="kana">
	/// かな文字を指定します。
	/// </param>
	/// <param name="last">次の文字（濁点・半濁点）です。</param>
	/// <exception cref="System.ArgumentException">
	/// kana がカナ文字ではありません。
	/// </exception>
	public KanaCharacterSet(char kana, char last)
	{
		if( !CharHelper.IsHiragana(kana) && !CharHelper.IsKatakana(kana) )
		{
			throw new ArgumentException(SR<Strings>.GetString("KanaConvertedCharSetEnumerator.KanaConvertedCharSet"));
		}
		GetCharSet(new char[]{kana, last});
	}

	void GetCharSet(char[] chars)
	{
		// ひらがな	⇔全角カナ	⇔半角カナ の順番で変換される
		// 変換を行うには２文字必要（カナ＋゛゜）
		// 全角・半角が有効かどうかだけ判別できればいいので

		bool valid = false;
		// Only a half-width katakana pair is tried. CharHelper.ToFullWidth reports through valid
		// whether the pair combines, and only then are both chars kept, so the set consumes two
		// input chars.
		if( chars.Length == 2 &&
			CharHelper.IsKatakana(chars[0]) && !CharHelper.IsFullWidth(chars[0]) )
		{
			CharHelper.ToFullWidth(out valid , chars);
		}
		
		if( valid )
		{
			this._kanas = chars;
			return;
		}

		this._kanas = new char[]{chars[0]};
	}

	public override char[] Chars
	{
		get
		{
			// Returns a copy so callers cannot change the set's chars.
			return (char[])_kanas.Clone();
		}
	}

	public override char FullWidthCode
	{
		get
		{
			// Normalizes to a large full-width hiragana. Half-width input is first combined to
			// full width, then converted to hiragana, and a small kana is enlarged. As a result,
			// the hiragana, katakana, half-width and small forms of one kana compare equal.
			char hira; 
			if( !CharHelper.IsFullWidth(_kanas[0]) )
			{
				// 半角カナ
				bool valid;
				char l;
				l = CharHelper.ToFullWidth(out valid , _kanas);
				hira = CharHelper.ToHiragana( l );
			}
			else
			{
				hira = CharHelper.ToHiragana(_kanas[0]);
			}

			if( CharHelper.IsLowerKana(hira) )
			{
				return CharHelper.ToUpperKana(hira);
			}
			else
			{
				return hira;
			}
		}
	}

	public override ITextFilter2 GetEnumerator()
	{
		return new KanaEnumerator(this);
	}

	/// <summary>
	/// かな文字変換文字セットの列挙子です。
	/// </summary>
	private class KanaEnumerator : ITextFilter2
	{
		/// <summary>
		/// All candidates are built once in the constructor. _index starts at -1 so that the first
		/// IsAllowed selects the first candidate.
		/// </summary>
		char[][] _list;
		int _index;

		/// <summary>
		/// KanaEnumerator の新しいインスタンスを初期化します。
		/// </summary>
		/// <param name="owner">
		/// 列挙を行う文字セットです。
		/// </param>
		/// <exception cref="System.ArgumentNullException">
		/// owner が null です。
		/// </exception>
		public KanaEnumerator(KanaCharacterSet owner)
		{
			if( owner == null )
			{
				throw new ArgumentNullException("owner");
			}

			ArrayList result = new ArrayList();
			// Hiragana input yields itself, its katakana and the half-width form of that katakana.
			if( CharHelper.IsHiragana(owner.Chars[0]) )
			{
				char hira = owner.Chars[0];
				AddList(hira, result);
				hira = CharHelper.ToKatakana(hira);
				AddList(hira, result);
				AddList(
					CharHelper.ToHalfWidthEx(hira), result);
			}
			else
			{
				// Half-width input yields the original chars, their full-width form, and then a
				// hiragana form.
				if( !CharHelper.IsFullWidth(owner.Chars[0]) )
				{
					// 半角カナ
					AddList(owner.Chars, result);

					bool valid;
					char l;
					l = CharHelper.ToFullWidth(out valid , owner.Chars);
					AddList(l, result);

					// For this one pair, the hiragana candidate is the two-char sequence 'う','゛'
					// instead of a single converted char.
					if( owner.Chars.Length == 2 &&
						owner.Chars[0] == '\uFF73' && owner.Chars[1] == '\uFF9E' )
					{
						result.Add( new char[]{'う', '゛'} );
					}
					else
					{
						l = CharHelper.ToHiragana( l );
						AddList(l, result);
					}
				}
				else
				{
					// 全角カナ
					char kana = owner.Chars[0];
					// Full-width katakana yields itself, its half-width form and its hiragana.
					AddList(kana, result);
					AddList(
						CharHelper.ToHalfWidthEx(kana), result);

					char hira = CharHelper.ToHiragana(kana);
					AddList(hira, result);
				}
			}

			_list = (char[][])result.ToArray(typeof(char[]));
			_index = -1;
		}

		/// <summary>
		/// Adds the char, then its small or large counterpart when one exists, so each form
		/// contributes up to two candidates.
		/// </summary>
		void AddList( char c, ArrayList result )
		{
			result.Add( new char[]{c} );

			if( CharHelper.IsLowerKana(c) )
			{
				result.Add( new char[]{ CharHelper.ToUpperKana(c) } );
			}
			else if( CharHelper.HasLowerKana(c) )
			{
				result.Add( new char[]{ CharHelper.ToLowerKana(c) } );
			}
		}

		void AddList( char[] cs, ArrayList result )
		{
			// The first clone protects the caller's array. The second keeps the stored entry from
			// changing when cs[0] is rewritten for the counterpart.
			cs = (char[])cs.Clone();

			result.Add(cs.Clone());

			if( CharHelper.IsLowerKana(cs[0]) )
			{
				cs[0] = CharHelper.ToUpperKana( cs[0] );
				result.Add( cs );
			}
			else if( CharHelper.HasLowerKana(cs[0]) )
			{
				cs[0] = CharHelper.ToLowerKana( cs[0] );
				result.Add( cs );
			}
		}

		/// <summary>
		/// 文字セットの現在の要素 (文字配列) を取得します。
		/// </summary>
		/// <value>現在の文字セットの文字列配列です。</value>
		public char[] InvalidChars
		{
			get
			{
				// Null before the first IsAllowed and once the index has run past the list.
				if( _index >= 0 && _index < _list.Length )
				{
					return _list[_index];
				}
				return null;
			}
		}

		/// <summary>
		/// 位置を文字セットの最初の要素の前に列挙子を設定します。
		/// </summary>
		public void Reset()
		{
			_index = -1;
		}

		/// <summary>
		/// 文字セットの次の要素に列挙子を移動します。
		/// </summary>
		/// <returns>
		/// 次の状態に移動できた場合 <c>true</c> があらわれます。次の要素が文字セットの終わりを過ぎて
		/// いる場合、 <c>false</c> があらわれます。
		/// </returns>
		public bool IsAllowed()
		{
			// On calls past the end the index keeps growing; InvalidChars checks the range.
			_index = (_index + 1);
			if( _index >= _list.Length )
			{
				return false;
			}
			return true;
		}
	}
}

/// <summary>
/// 単一文字を基底とした文字セットです。
/// </summary>
class SymbolCharacterSet : CharacterSet
{
	/// <summary>
	/// Symbol sets accept any char, and their only candidate is the width-toggled char.
	/// </summary>
	private char _char;

	/// <summary>
	/// SymbolCharacterSet の新しいインスタンスを初期化します。
	/// </summary>
	/// <param name="c">
	/// 文字。
	/// </param>
	public SymbolCharacterSet(char c)
	{
		this._char = c;
	}

	public override char[] Chars
	{
		get
		{
			return (new char[]{_char});
		}
	}

	public override char FullWidthCode
	{
		get
		{
			// Non-full-width chars are widened, so both widths of a symbol share one
			// representative.
			if( !CharHelper.IsFullWidth(_char) )
			{
				return CharHelper.ToFullWidth(_char);
			}
			else
			{
				return _char;
			}
		}
	}

	public override ITextFilter2 GetEnumerator()
	{
		return new SymbolEnumerator(this);
	}

	/// <summary>
	/// 単一文字を処理する列挙子です。
	/// </summary>
	private class SymbolEnumerator : ITextFilter2
	{
		SymbolCharacterSet _owner;
		SymbolStep _step;

		/// <summary>
		/// SymbolEnumerator の新しいインスタンスを初期化します。
		/// </summary>
		/// <param name="owner">
		/// 文字セットです。
		/// </param>
		/// <exception cref="System.ArgumentNullException">
		/// owner が null です。
		/// </exception>
		public SymbolEnumerator(SymbolCharacterSet owner)
		{
			if( owner == null )
			{
				throw new ArgumentNullException("owner");
			}
			_owner = owner;
			_step = SymbolStep.Initial;
		}

		/// <summary>
		/// 文字セットの現在の要素 (文字配列) を取得します。
		/// </summary>
		/// <value>現在の文字セットの文字列配列です。</value>
		public char[] InvalidChars
		{
			get
			{
				switch ( _step )
				{
					case SymbolStep.Initial:
					case SymbolStep.Finished:
						return null;
					case SymbolStep.ToggleWidth:
						return new char[]
						{CharHelper.IsFullWidth(_owner._char) ? CharHelper.ToHalfWidth(_owner._char) : CharHelper.ToFullWidth(_owner._char)};
					default:
						return null;
				}
			}
		}

		/// <summary>
		/// 位置を文字セットの最初の要素の前に列挙子を設定します。
		/// </summary>
		public void Reset()
		{
			_step = SymbolStep.Initial;
		}

		/// <summary>
		/// 文字セットの次の要素に列挙子を移動します。
		/// </summary>
		/// <returns>
		/// 次の状態に移動できた場合 <c>true</c> 、次の状態に移動できなかった場合 <c>false</c> があらわれます。
		/// </returns>
		public bool IsAllowed()
		{
			// There is one candidate: the first call selects ToggleWidth and the second returns
			// false.
			_step = _step + 1;
			if( _step >= SymbolStep.Finished )
			{
				_step = SymbolStep.Finished;
				return false;
			}
			return true;
		}

		private enum SymbolStep
		{
			Initial = 0,
			ToggleWidth = 1,
			Finished = 2,
		}
	}
}
