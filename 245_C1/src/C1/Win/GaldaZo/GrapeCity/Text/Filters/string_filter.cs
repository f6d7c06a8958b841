/*
 * Defines concrete CharacterFilter subclasses. The single-class filters test one char with
 * CharHelper and report size 1 on a match; otherwise they fall back to the base non-match.
 * IntersectFilter matches only when every child, judged against its own Include, agrees. It hands
 * conversion to a FormatFilter built from the FormatFilter instances found among its children.
 */
using System;
using System.Collections.Generic;

namespace C1.Win.GaldaZo.GrapeCity.Text.Filters
{
	#region Filters

	#region IntersectFilter

	/// <summary>
	/// Composite of child filters. Its own Include is applied on top of the combined result in
	/// FilterAt.
	/// </summary>
	[Serializable]
	class IntersectFilter : CharacterFilter
	{
		#region ** Fields

		private CharacterFilter[] _filters;

		#endregion

		#region ** ctor

		/// <summary>
		/// 新しいインスタンスを初期化します。
		/// </summary>
		/// <param name="filters">
		/// フィルタの配列です。
		/// </param>
		public IntersectFilter(CharacterFilter[] filters)
		{
			this._filters = filters;
		}
		#endregion

		#region ** overrides

		public override bool IsMatch(string s, int i, out int size)
		{
			size = 1;
			// With no children, nothing matches.
			if (this._filters == null || this._filters.Length == 0)
				return base.IsMatch(s, i, out size);

			for (int loopIndex = 0; loopIndex < this._filters.Length; loopIndex++)
			{
				int length;
				bool allow = this._filters[loopIndex].IsMatch(s, i, out length);

				// The reported size is the largest any child consumed up to the first rejecting
				// child; for example, children reporting 1 and 2 give 2.
				size = Math.Max(size, length);
				// A child whose Include is false must not match for the intersection to hold.
				if (allow != this._filters[loopIndex].Include)
					return false;
			}

			return true;
		}

		/// <summary>
		/// Walks the tree depth-first, so nested composites add their own descendants.
		/// </summary>
		public override List<T> GetFilters<T>()
		{
			List<T> list = base.GetFilters<T>();

			if (_filters != null && _filters.Length != 0)
			{
				for (int i = 0; i < _filters.Length; i++)
				{
					list.AddRange(_filters[i].GetFilters<T>());
				}
			}

			return list;
		}

		public override string ConvertText(string inputString, int startIndex, ref int size, out bool validOnly)
		{
			// Merges every FormatFilter in the tree through FormatFilter.CalcFormat, and a fresh
			// FormatFilter with that format does the conversion.
			string format = FormatFilter.CalcFormat(this.GetFilters<FormatFilter>().ToArray());
			FormatFilter filter = new FormatFilter() { Format = format };
			return filter.ConvertText(inputString, startIndex, ref size, out validOnly);
		}

		#endregion
	}
	#endregion

	#region FullWidthFilter

	[Serializable]
	class FullWidthFilter : CharacterFilter
	{
		public FullWidthFilter()
		{
		}

		public override bool IsMatch(string s, int i, out int size)
		{
			if (CharHelper.IsFullWidth(s[i]))
			{
				size = 1;
				return true;
			}
			return base.IsMatch(s, i, out size);
		}
	}

	#endregion

	#region FullWidthKatakanaFilter

	[Serializable]
	class FullWidthKatakanaFilter : CharacterFilter
	{
		public FullWidthKatakanaFilter()
		{
		}

		public override bool IsMatch(string s, int i, out int size)
		{
			if (CharHelper.IsFullWidth(s[i]) && CharHelper.IsKatakana(s[i]))
			{
				size = 1;
				return true;
			}
			return base.IsMatch(s, i, out size);
		}
	}

	#endregion

	#region FullWidthSymbolsFilter

	[Serializable]
	class FullWidthSymbolsFilter : CharacterFilter
	{
		public FullWidthSymbolsFilter()
		{
		}

		public override bool IsMatch(string s, int i, out int size)
		{
			if (CharHelper.IsFullWidth(s[i]) && CharHelper.IsSymbol(s[i]))
			{
				size = 1;
				return true;
			}
			return base.IsMatch(s, i, out size);
		}
	}
	#endregion

	#region HalfWidthFilter

	/// <summary>
	/// Matches every char that CharHelper does not report as full width, the complement of
	/// FullWidthFilter.
	/// </summary>
	[Serializable]
	class HalfWidthFilter : CharacterFilter
	{
		public HalfWidthFilter()
		{
		}

		public override bool IsMatch(string s, int i, out int size)
		{
			if (!CharHelper.IsFullWidth(s[i]))
			{
				size = 1;
				return true;
			}
			return base.IsMatch(s, i, out size);
		}
	}
	#endregion

	#region HalfWidthKatakanaFilter

	[Serializable]
	class HalfWidthKatakanaFilter : CharacterFilter
	{
		public HalfWidthKatakanaFilter()
		{
		}

		public override bool IsMatch(string s, int i, out int size)
		{
			if (!CharHelper.IsFullWidth(s[i]) && CharHelper.IsKatakana(s[i]))
			{
				size = 1;
				return true;
			}
			return base.IsMatch(s, i, out size);
		}
	}

	#endregion

	#region HalfWidthSymbolsFilter

	[Serializable]
	class HalfWidthSymbolsFilter : CharacterFilter
	{
		public HalfWidthSymbolsFilter()
		{
		}

		public override bool IsMatch(string s, int i, out int size)
		{
			if (!CharHelper.IsFullWidth(s[i]) && CharHelper.IsSymbol(s[i]))
			{
				size = 1;
				return true;
			}
			return base.IsMatch(s, i, out size);
		}
	}
	#endregion

	#region HiraganaFilter

	[Serializable]
	class HiraganaFilter : CharacterFilter
	{
		public HiraganaFilter()
		{
		}

		public override bool IsMatch(string s, int i, out int size)
		{
			if (CharHelper.IsHiragana(s[i]))
			{
				size = 1;
				return true;
			}
			return base.IsMatch(s, i, out size);
		}
	}

	#endregion
	#endregion
}
