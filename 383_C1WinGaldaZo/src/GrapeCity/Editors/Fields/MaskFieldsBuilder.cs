/*
 * Splits a mask format string into an ordered array of fields. Runs of literal tokens are merged
 * into one MaskLiteralField. Each character-subset or defined-set token becomes a
 * MaskPatternField, whose length range comes from an immediately following quantifier parsed by
 * FetchMaxMinValue. Formats with no fields, only literals or any other token are rejected, and
 * every failure inside is rethrown as ArgumentException carrying the original as the inner
 * exception.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Globalization;

namespace C1.Win.GaldaZo.GrapeCity.Editors.Fields
{
	internal abstract class MaskFieldsBuilder
	{
		public static MaskField[] BuildFields(string format)
		{
			// A null or empty format yields no fields rather than an error.
			if (string.IsNullOrEmpty(format))
				return new MaskField[0];
			try
			{
				List<MaskField> fieldsList = new List<MaskField>();
				StringBuilder literialBuilder = new StringBuilder();
				C1.Framework.Text.Lexicons.Lexicon.MatchCollection lexys = MaskFormatLexicons.Lexicon.BuildMatches(format);
				for (int i = 0; i < lexys.Count; ++i)
				{
					if (lexys[i].ID == MaskFormatLexicons.Keywords.Literials)
						literialBuilder.Append(lexys[i].Text);
					else
					{
						// Pending literal text is flushed before each non-literal token so the
						// field order follows the format.
						if (literialBuilder.Length != 0)
						{
							MaskLiteralField literialField = new MaskLiteralField(literialBuilder.ToString());
							literialBuilder.Remove(0, literialBuilder.Length);
							fieldsList.Add(literialField);
						}
						if (lexys[i].ID == MaskFormatLexicons.Keywords.CharSubset
							||
							lexys[i].ID == MaskFormatLexicons.Keywords.DefinedCharacterSet)
						{
							// Without a quantifier, a pattern field matches exactly one character.
							int patternMin = 1;
							int patternMax = 1;
							string patternFilter = lexys[i].Text;

							if (i + 1 < lexys.Count && lexys[i + 1].ID == MaskFormatLexicons.Keywords.Quantifier)
							{
								// The quantifier token is consumed here so the outer loop skips
								// it.
								i += 1;
								FetchMaxMinValue(lexys[i].Text, out patternMin, out patternMax);
							}

							MaskPatternField patternField = new MaskPatternField(patternFilter, patternMin, patternMax);
							fieldsList.Add(patternField);
						}
						else
						{
							throw new FormatException(string.Format("Format is not valid. {0}", format));
						}
					}
				}
				if (literialBuilder.Length != 0)
				{
					MaskLiteralField literialField = new MaskLiteralField(literialBuilder.ToString());
					literialBuilder.Remove(0, literialBuilder.Length);
					fieldsList.Add(literialField);
				}

				if (fieldsList.Count == 0)
					throw new FormatException(string.Format("Format is not valid. {0}", format));

				bool flag = false;
				for (int i = 0; i < fieldsList.Count; ++i)
				{
					if (!(fieldsList[i] is MaskLiteralField))
					{
						flag = true;
						break;
					}
				}
				if (flag == false)
					throw new FormatException(string.Format("Format is not valid. {0}", format));

				return fieldsList.ToArray();
			}
			catch (Exception ex)
			{
				throw new ArgumentException(ex.Message, ex);
			}
		}
		private static void FetchMaxMinValue(string pattern, out int min, out int max)
		{
			min = 0;
			// These defaults stand only for an empty quantifier; 64 is also the maximum used when
			// a separator is given without an upper number.
			max = 64;
			if (string.IsNullOrEmpty(pattern))
				return;

			bool hasMinValue = false;
			bool hasSepareted = false;
			bool hasMaxValue = false;
			C1.Framework.Text.Lexicons.Lexicon.MatchCollection lexys = MaskFormatLexicons.QuantifierLexicon.BuildMatches(pattern);
			for (int i = 0; i < lexys.Count; ++i)
			{
				if (lexys[i].ID == MaskFormatLexicons.Keywords.Literials)
				{
					if (hasSepareted == false)
					{
						if (hasMinValue == true)
							throw new FormatException(string.Format("Pattern is not valid. {0}", pattern));
						try
						{
							min = Convert.ToInt32(lexys[i].Text, CultureInfo.CurrentCulture);
							hasMinValue = true;
							// A lone number fixes both bounds, so 3 gives 3..3. The number 3
							// followed by a separator gives 3..64; 3, separator, 5 gives 3..5; and
							// separator, 5 gives 0..5.
							max = min;
						}
						catch
						{
							throw new FormatException(string.Format("Pattern is not valid. {0}", pattern));
						}
					}
					else
					{
						if (hasMaxValue == true)
							throw new FormatException(string.Format("Pattern is not valid. {0}", pattern));
						try
						{
							max = Convert.ToInt32(lexys[i].Text, CultureInfo.CurrentCulture);
						}
						catch
						{
							throw new FormatException(string.Format("Pattern is not valid. {0}", pattern));
						}
					}
				}
				else if (lexys[i].ID == MaskFormatLexicons.Keywords.Separator)
				{
					if (hasSepareted == true)
						throw new FormatException(string.Format("Pattern is not valid. {0}", pattern));
					hasSepareted = true;
					max = 64;
				}
				else
					throw new FormatException(string.Format("Pattern is not valid. {0}", pattern));
			}

			// Rejects inverted or negative ranges and a zero maximum, so a quantifier of 0 fails.
			if (max < min || min < 0 || max <= 0)
				throw new FormatException(string.Format("Pattern is not valid. {0}", pattern));
		}
	}
}
