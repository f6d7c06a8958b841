/*
 * Filters input one text element at a time. FilterAt asks the virtual IsMatch whether the element
 * at the cursor matches and keeps it when the result agrees with Include. Otherwise it may convert
 * the element, and in either case it moves the cursor past what it consumed. Conversion first
 * tries the virtual ConvertText, then walks the case, width and kana variants from a CharacterSet
 * enumerator. SingleTextElementFilter limits matching to one-char text elements, and EmojiDetector
 * recognizes emoji by code point.
 */
using System;
using System.Text;
using System.Globalization;
using System.Collections.Generic;
using C1.Framework;

namespace C1.Win.GaldaZo.GrapeCity.Text.Filters
{
	#region BaseCharacterFilter

	/// <summary>
	/// Base filter that matches nothing. Subclasses override IsMatch and optionally ConvertText,
	/// and Include chooses whether matching elements are kept (true) or rejected (false).
	/// </summary>
	[Serializable]
	class CharacterFilter
	{
		public CharacterFilter()
		{
		}

		private bool _include = true;
		private bool _autoConvert = true;

		public bool Include
		{
			get
			{
				return _include;
			}
			set
			{
				_include = value;
			}
		}

		public bool AutoConvert
		{
			get { return _autoConvert; }
			set { _autoConvert = value; }
		}

		public bool MatchesChar(char c)
		{
			int size;
			return IsMatch(c.ToString(), 0, out size);
		}

		public virtual bool IsMatch(string s, int i, out int size)
		{
			size = 1;
			return false;
		}

		public string Filter(string inputString, ref int startIndex)
		{
			int size = 1;
			int si = startIndex;
			// Unlike FilterAt, Filter leaves startIndex where it was when nothing is produced, so
			// the caller can retry at the same position.
			string result = FilterAt(inputString, ref startIndex, out size);
			if (result == string.Empty)
				startIndex = si;
			return result;
		}

		public string FilterAt(string inputString, ref int startIndex, out int size)
		{
			// 入力なし
			// 範囲外
			if (inputString == null || inputString.Length == 0 ||
				startIndex < 0 || startIndex >= inputString.Length)
			{
				// Empty or out-of-range input still moves the cursor by one, so a loop driven by
				// startIndex cannot stall.
				size = 1;
				// カーソル位置をずらす
				startIndex = startIndex + 1;
				return string.Empty;
			}

			string resultString = string.Empty;

			size = 1;
			bool isAllow = this.IsMatch(inputString, startIndex, out size);

			// Keep the input when the match agrees with Include: a match with Include true, or a
			// non-match with Include false.
			if ((isAllow && this.Include) || (!isAllow && !this.Include))
			{
				// そのまま
				resultString = inputString.Substring(startIndex, size);
			}
			else if (this.AutoConvert)
			{
				resultString = AutoConvertString(inputString, startIndex, ref size);
			}

			// Forces progress even if an override reports a size of zero.
			if (size == 0)
			{
				size = 1;
			}

			// カーソル位置をずらす
			startIndex = startIndex + size;

			return resultString;
		}

		private string AutoConvertString(string inputString, int startIndex, ref int size)
		{
			bool isAllow = false;
			// 単体変換
			bool validOnly;
			// ConvertText gets the first chance. Its result is accepted only if every element in
			// it passes, stepping by each element's matched size.
			string singleString = ConvertText(inputString, startIndex, ref size, out validOnly);
			if (!string.IsNullOrEmpty(singleString))
			{
				for (int i = 0; i < singleString.Length; i++)
				{
					int sub = 1;
					isAllow = this.Include ? this.IsMatch(singleString, i, out sub) : !this.IsMatch(singleString, i, out sub);
					if (!isAllow)
						break;
					i += sub - 1;
				}

				if (isAllow)
				{
					return singleString;
				}
			}

			// validOnly means the element may not be replaced by any variant, so the character-set
			// fallback is skipped.
			if (validOnly)
			{
				return string.Empty;
			}

			// 変換リストの作成
			CharacterSet charSet = CharacterSet.CreateAt(inputString, startIndex);
			ITextFilter2 enumerator = charSet.GetEnumerator();

			while (enumerator.IsAllowed())
			{
				// 変換後の確認
				string s = new string(enumerator.InvalidChars);
				for (int i = 0; i < s.Length; i++)
				{
					int sub = 1;
					isAllow = this.Include ? this.IsMatch(s, i, out sub) : !this.IsMatch(s, i, out sub);
					if (!isAllow)
						break;
					i += sub - 1;
				}

				if (isAllow)
				{
					size = charSet.Chars.Length;
					return s;
				}
			}

			return string.Empty;
		}

		public virtual string ConvertText(string s, int i, ref int size, out bool validOnly)
		{
			validOnly = false;
			return string.Empty;
		}

		/// <summary>
		/// Returns this filter when it is a T; composite filters add their children's results.
		/// </summary>
		public virtual System.Collections.Generic.List<T> GetFilters<T>() where T : CharacterFilter
		{
			System.Collections.Generic.List<T> list = new System.Collections.Generic.List<T>();

			T filter = this as T;
			if (filter != null)
				list.Add(filter);

			return list;
		}

	}
	#endregion
}

#region TextCharacterFilter

/// <summary>
/// Rejects text elements longer than one char, such as surrogate pairs, before deferring to base
/// matching. It also sets validOnly for them so that no conversion is attempted.
/// </summary>
class SingleTextElementFilter : TextFilter2
{
	public override bool IsMatch(string s, int i, out int size)
	{
		size = StringInfo.GetNextTextElement(s, i).Length;
		if (size != 1)
			return false;
		else
			return base.IsMatch(s, i, out size);
	}

	public override string ConvertText(string s, int i, ref int size, out bool validOnly)
	{
		size = StringInfo.GetNextTextElement(s, i).Length;
		if (size != 1)
		{
			validOnly = true;
			return string.Empty;
		}

		return base.ConvertText(s, i, ref size, out validOnly);
	}

	protected override void ValidateText(string format)
	{
		if (format != null)
		{
			// A format containing the full-width letters Ｔ or Ｖ is refused with ArgumentException
			// before base validation runs.
			if (format.IndexOf('Ｔ') != -1 ||
				format.IndexOf('Ｖ') != -1)
			{
				throw new ArgumentException(SR<C1.Win.GaldaZo.GrapeCity.Resources.Strings>.GetString("Exception.TextFilter.Format.Invalid"));
			}
		}

		base.ValidateText(format);
	}

}
#endregion

#region EmojiDetector

/// <summary>
/// 絵文字を判定します。
/// </summary>
class EmojiDetector
{
	/// <summary>
	/// A keycap is one of _keycapBases directly followed by this code point. _emojiRanges stores
	/// inclusive lower and upper bounds as consecutive pairs.
	/// </summary>
	private static int _keycapMark = 0x20E3;
	private static List<int> _keycapBases = new List<int>(new int[] { '#', '0', '1', '2', '3', '4', '5', '6', '7', '8', '9' });
	private static int[] _emojiRanges = new int[]
	{
		9728, 9983, 9984, 10175, 10240, 10495, 11008, 11263, 19904, 19967,
		65936, 65999, 118784, 119039, 119040, 119295, 119296, 119375, 119552, 119647,
		126976, 127023, 127024, 127135, 127136, 127231, 127232, 127487, 127488, 127743,
		127744, 128511, 128512, 128591, 128640, 128767, 128768, 128895
	};
	private static List<int> _emojiSymbols = new List<int>(new int[]
	{
		169, 174, 8194, 8195, 8197, 8252, 8265, 8482, 8505, 8596,
		8597, 8598, 8599, 8600, 8601, 8617, 8618, 8986, 8987, 9193,
		9194, 9195, 9196, 9200, 9203, 9410, 9642, 9643, 9654, 9664,
		9723, 9724, 9725, 9726, 10548, 10549, 12336, 12349, 12951, 12953
	});

	/// <summary>
	/// 指定位置に絵文字が存在するかどうかを判定します。
	/// </summary>
	/// <param name="s">指定文字列</param>
	/// <param name="i">指定位置を表す文字のインデックス</param>
	/// <param name="size">絵文字の文字サイズを返します。</param>
	/// <returns>指定位置に絵文字が存在していたら true 、存在していなかったら false 。存在が判定できない場合にもfalse。</returns>
	public static bool IsEmoji(string s, int i, out int size)
	{
		// size stays 0 when the result is false. Exceptions from indexing, or from ConvertToUtf32
		// on an unpaired surrogate, are swallowed and reported as no emoji.
		size = 0;
		try
		{
			if (IsKeycap(s, i))
			{
				size = 2;
				return true;
			}

			if (IsInEmojiRange(s, i) || IsEmojiSymbol(s, i))
			{
				// A range or symbol hit spans two chars only when i starts a surrogate pair.
				size = char.IsHighSurrogate(s, i) ? 2 : 1;
				return true;
			}
		}
		catch
		{
		}
		return false;
	}

	private static bool IsKeycap(string s, int i)
	{
		// A following char must exist to hold the mark, and the base at i must be a single UTF-16
		// unit.
		if (i >= s.Length - 1)
			return false;
		if (char.IsHighSurrogate(s, i))
			return false;

		return _keycapBases.Contains(char.ConvertToUtf32(s, i)) && _keycapMark == char.ConvertToUtf32(s, i + 1);
	}

	private static bool IsInEmojiRange(string s, int i)
	{
		int code = char.ConvertToUtf32(s, i);
		int count = _emojiRanges.Length / 2;
		for (int k = 0; k < count; k++)
		{
			if (_emojiRanges[k * 2] <= code && code <= _emojiRanges[k * 2 + 1])
				return true;
		}
		return false;
	}

	private static bool IsEmojiSymbol(string s, int i)
	{
		return _emojiSymbols.Contains(char.ConvertToUtf32(s, i));
	}
}
#endregion
