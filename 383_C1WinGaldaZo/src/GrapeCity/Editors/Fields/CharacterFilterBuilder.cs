/*
 * Compiles a mask pattern string into a CharacterFilter. A two-character escape of a backslash and
 * a known keyword maps straight to a predefined filter. Anything else is lexed as a character
 * subset whose tokens are fed, in order, to CharSubsetParsingHelper between BeginParsing and
 * EndParing; the helper gathers single characters, hyphen ranges and nested filters. One separator
 * splits the subset into an include part and an exclude part, and the two unions are combined with
 * IntersectFilter. Malformed input throws FormatException.
 */
using System;
using System.Text;
using C1.Framework;
using C1.Framework.Text.Lexicons;
using C1.Win.GaldaZo.GrapeCity.Text.Filters;
using C1.Win.GaldaZo.GrapeCity.Resources;

namespace C1.Win.GaldaZo.GrapeCity.Editors.Fields
{
	internal abstract class CharacterFilterBuilder
	{
		/// <summary>
		/// State machine for one part of a subset: a character is held back until the next token
		/// shows whether it starts a range.
		/// </summary>
		private class CharSubsetParsingHelper
		{
			private System.Collections.ArrayList _filters;
			private StringBuilder _includes;
			private bool _isWorking;

			char _character;
			bool _hasCachedCharacter;
			bool _hasHyphen;


			public void BeginParsing()
			{
				if (_isWorking)
					return;
				_filters = new System.Collections.ArrayList();
				_includes = new StringBuilder();
				_hasCachedCharacter = false;
				_hasHyphen = false;
				_isWorking = true;
			}

			public void FeedHyphen()
			{
				if (_isWorking == false)
					return;
				// A hyphen must follow a held character and can't be doubled, so a leading hyphen
				// or a-- throws.
				if (_hasCachedCharacter == false)
					throw new FormatException("CharSubsetParsingHelper.FeedHyphen");
				if (_hasHyphen == false)
				{
					_hasHyphen = true;
					return;
				}
				throw new FormatException("CharSubsetParsingHelper.FeedHyphen");
			}

			public void FeedCharacter(char character)
			{
				if (_isWorking == false)
					return;
				// Example: feeding a, -, c yields RangeFilter(a, c); feeding c, -, a yields the
				// same range because the bounds are ordered. Feeding a, b adds a to the include
				// list and holds b.
				if (_hasCachedCharacter == false)
				{
					_character = character;
					_hasCachedCharacter = true;
				}
				else if (_hasHyphen == false)
				{
					ProcessCharacterCache();
					_character = character;
					_hasCachedCharacter = true;
				}
				else
				{
					this._filters.Add((_character < character) ? new RangeFilter(_character, character) : new RangeFilter(character, _character));
					this._hasHyphen = false;
					this._hasCachedCharacter = false;
				}
			}

			private void ProcessCharacterCache()
			{
				if (_hasCachedCharacter == false)
					return;
				this.AddIncludeCharacter(_character);
				_hasCachedCharacter = false;
				// Rejects a pending hyphen with nothing after it, as in a- followed by a nested
				// filter or the end of the part.
				if (_hasHyphen == true)
					throw new FormatException("CharSubsetParsingHelper.ProcessCharacterCache");
			}

			private void AddIncludeCharacter(char character)
			{
				// The linear scan keeps the include list free of duplicates.
				for (int i = 0; i < _includes.Length; ++i)
				{
					if (_includes[i] == character)
						return;
				}
				_includes.Append(character);
			}

			public void FeedFilter(CharacterFilter filter)
			{
				if (_isWorking == false)
					return;
				ProcessCharacterCache();
				this._filters.Add(filter);
			}

			public CharacterFilter[] EndParing()
			{
				if (_isWorking == false)
					return null;
				this._isWorking = false;
				ProcessCharacterCache();
				if (this._includes.Length != 0)
					this._filters.Add(new LimitedFilter(this._includes.ToString(), string.Empty));
				CharacterFilter[] filters = (CharacterFilter[])this._filters.ToArray(typeof(CharacterFilter));
				this._filters = null;
				this._includes = null;
				_isWorking = false;
				_character = '\0';
				_hasCachedCharacter = false;
				_hasHyphen = false;
				// Returns null rather than an empty array when the part had no tokens; the caller
				// treats null as an empty side.
				if (filters.Length != 0)
					return filters;
				return null;
			}
		}

		public static CharacterFilter BuildCharacterFilter(string pattern)
		{
			if (pattern == null)
				throw new FormatException(SR<GrapeCity.Resources.Strings>.GetString("FormatException.ValueIsNotValid", "Pattern", pattern));
			CharacterFilter filter = null;
			// An escape whose keyword is unknown falls through to subset parsing instead of
			// failing.
			if (pattern.Length == 2 && pattern[0] == '\\')
			{
				filter = CreateFilterByDefinedChar(pattern[1]);
				if (filter != null)
					return filter;
			}
			filter = CreateFilterByCharSubset(pattern);
			if (filter != null)
				return filter;
			throw new FormatException(SR<GrapeCity.Resources.Strings>.GetString("FormatException.ValueIsNotValid", "Pattern", pattern));
		}
		private static CharacterFilter CreateFilterByCharSubset(string charSubset)
		{
			CharacterFilter[] includeFilters = null;
			CharacterFilter[] excludeFilters = null;
			bool hasSeparated = false;
			CharSubsetParsingHelper helper = new CharSubsetParsingHelper();
			C1.Framework.Text.Lexicons.Lexicon.MatchCollection lexys = MaskFormatLexicons.CharSubsetLexicon.BuildMatches(charSubset);
			helper.BeginParsing();
			for (int i = 0; i < lexys.Count; ++i)
			{
				if (lexys[i].ID == MaskFormatLexicons.Keywords.Separator)
				{
					// Only one separator is allowed; the first one closes the include part and
					// restarts the helper for the exclude part.
					if (hasSeparated == true)
						throw new FormatException(SR<GrapeCity.Resources.Strings>.GetString("FormatException.ValueIsNotValid", "CharSubSet", charSubset));
					hasSeparated = true;
					includeFilters = helper.EndParing();
					helper.BeginParsing();
				}
				else if (lexys[i].ID == MaskFormatLexicons.Keywords.Hyphen)
				{
					helper.FeedHyphen();
				}
				else if (lexys[i].ID == MaskFormatLexicons.Keywords.Literials)
				{
					for (int j = 0; j < lexys[i].Text.Length; ++j)
						helper.FeedCharacter(lexys[i].Text[j]);
				}
				else if (lexys[i].ID == MaskFormatLexicons.Keywords.CharSubset)
				{
					// Nested subsets are compiled recursively and then fed as whole filters.
					CharacterFilter filter = CreateFilterByCharSubset(lexys[i].Text);
					if (filter == null)
						throw new FormatException(SR<GrapeCity.Resources.Strings>.GetString("FormatException.ValueIsNotValid", "CharSubSet", charSubset));
					helper.FeedFilter(filter);
				}
				else if (lexys[i].ID == MaskFormatLexicons.Keywords.DefinedCharacterSet)
				{
					CharacterFilter filter = CreateFilterByDefinedChar(lexys[i].Text[0]);
					helper.FeedFilter(filter);
				}
				else
					throw new FormatException(SR<GrapeCity.Resources.Strings>.GetString("FormatException.ValueIsNotValid", "CharSubSet", charSubset));
			}
			if (hasSeparated == false)
			{
				includeFilters = helper.EndParing();
				// Without a separator, the result is an IntersectFilter over the include union
				// alone. An empty include part means the union of the full-width and half-width
				// filters.
				return new IntersectFilter(includeFilters != null ?
					new UnionFilter(includeFilters) :
					new UnionFilter(new FullWidthFilter(), new HalfWidthFilter()));
			}

			excludeFilters = helper.EndParing();
			CharacterFilter includeFilter = includeFilters != null ?
					new UnionFilter(includeFilters) :
					new UnionFilter(new FullWidthFilter(), new HalfWidthFilter());
			CharacterFilter excludeFilter = excludeFilters != null ?
					new UnionFilter(excludeFilters) :
					new UnionFilter(new FullWidthFilter(), new HalfWidthFilter());
			// The exclude union is flagged Include = false before being intersected with the
			// include side. An empty exclude part also falls back to the full-width plus
			// half-width union.
			excludeFilter.Include = false;
			return new IntersectFilter(includeFilter, excludeFilter);
		}
		private static CharacterFilter CreateFilterByDefinedChar(char definedChar)
		{
			// Maps each defined-set keyword to its filter. UNICODE_N, DBCS_N and DBCS_G narrow a
			// kana set with UpperKanaFilter, and DBCS_M, DBCS_I and DBCS_V build text filters
			// whose Format is the keyword itself. Any other character returns null.
			if (definedChar == MaskFormatLexicons.Keywords.UNICODE_K)
				return new HalfWidthKatakanaFilter();
			if (definedChar == MaskFormatLexicons.Keywords.UNICODE_H)
				return new HalfWidthFilter();
			if (definedChar == MaskFormatLexicons.Keywords.DBCS_K)
				return new FullWidthKatakanaFilter();
			if (definedChar == MaskFormatLexicons.Keywords.DBCS_J)
				return new HiraganaFilter();
			if (definedChar == MaskFormatLexicons.Keywords.DBCS_T)
				return new SurrogateCharFilter();
			if (definedChar == MaskFormatLexicons.Keywords.DBCS_Z)
				return new FullWidthFilter();
			if (definedChar == MaskFormatLexicons.Keywords.UNICODE_N)
				return new IntersectFilter(new HalfWidthKatakanaFilter(), new UpperKanaFilter());
			if (definedChar == MaskFormatLexicons.Keywords.DBCS_N)
				return new IntersectFilter(new FullWidthKatakanaFilter(), new UpperKanaFilter());
			if (definedChar == MaskFormatLexicons.Keywords.DBCS_G)
				return new IntersectFilter(new HiraganaFilter(), new UpperKanaFilter());
			if (definedChar == MaskFormatLexicons.Keywords.DBCS_M)
				return new TextFilterEx2012() { Format = MaskFormatLexicons.Keywords.DBCS_M.ToString() };
			if (definedChar == MaskFormatLexicons.Keywords.DBCS_I)
				return new TextFilterEx2012() { Format = MaskFormatLexicons.Keywords.DBCS_I.ToString() };
			if (definedChar == MaskFormatLexicons.Keywords.DBCS_V)
				return new TextFilterForUnicode6_0() { Format = MaskFormatLexicons.Keywords.DBCS_V.ToString() };
			return null;
		}
	}
}
