/*
 * Turns a format string into an array of FieldBase elements using the main lexicon from
 * LexiconRegistry. ParseTokens walks the token matches in order. It gathers consecutive text
 * tokens into one LabelField and turns each group keyword into a PatternField, whose repeat limits
 * come from an optional quantifier token right after it. GetQuantifier reads that quantifier text
 * through the quantifier lexicon into a minimum and maximum. Any failure inside ParseTokens leaves
 * as an ArgumentException that wraps the first exception.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Globalization;
using C1.Framework.Text.Lexicons;

internal abstract class FormatParser
{
	protected FormatParser(){}

	/// <summary>
	/// Returns an empty array for null or empty input. Otherwise the result holds at least one
	/// non-label element; for example, text, a group keyword, then more text yields LabelField,
	/// PatternField, LabelField.
	/// </summary>
	public static FieldBase[] ParseTokens(string format)
	{
		if(string.IsNullOrEmpty(format))
			return new FieldBase[0];

		try
		{
			List<FieldBase> elementList = new List<FieldBase>();  
			StringBuilder text = new StringBuilder();
			Lexicon.MatchCollection matches = LexiconRegistry.MainLexicon.BuildMatches(format);
			for(int i = 0; i < matches.Count; i++)
			{

				if(matches[i].ID == LexiconRegistry.LexiconTokens.TextToken)
				{
					text.Append(matches[i].Text);
				}
				else
				{
					// Flushing here keeps the text before a group and the text after it as
					// separate labels, and the builder is cleared for the next run.
					if(text.Length != 0)
					{
						LabelField element = new LabelField(text.ToString());
						text.Remove(0, text.Length);
						elementList.Add(element);
					}
					
					if(matches[i].ID == LexiconRegistry.LexiconTokens.GroupOpenToken || matches[i].ID == LexiconRegistry.LexiconTokens.OptionalGroupToken)
					{
						// A group with no quantifier after it repeats exactly once.
						int minLimits = 1;
						int maxLimits = 1;
						string keyword = matches[i].Text;

						// Captures the quantifier pattern.
						if(i + 1 < matches.Count && matches[i + 1].ID == LexiconRegistry.LexiconTokens.QuantifierToken)
						{
							// The index moves past the quantifier so the loop does not meet it
							// again as a lone token, which would hit the invalid-format branch.
							GetQuantifier(matches[++i].Text, out minLimits, out maxLimits);
						}

						PatternField rElement = new PatternField(keyword, minLimits, maxLimits);
						elementList.Add(rElement);
					}
					else
					{
						// Any other token, such as a quantifier with no group before it or a
						// parenthesized quotation, makes the format invalid.
						throw new System.FormatException(string.Format("Format is not valid. {0}", format)); 
					}
				}
			}
			if(text.Length != 0)
			{
				LabelField element = new LabelField(text.ToString());
				text.Remove(0, text.Length);
				elementList.Add(element);
			}

			if(elementList.Count == 0)
				throw new System.FormatException(string.Format("Format is not valid. {0}", format)); 

			// A format made only of literal text is rejected.
			bool hasRepeatElement = false;
			for(int i = 0; i < elementList.Count; i++)
			{
				if(!(elementList[i] is LabelField))
				{
					hasRepeatElement = true;
					break;
				}
			}
			if(!hasRepeatElement)
				throw new System.FormatException(string.Format("Format is not valid. {0}", format)); 

			return elementList.ToArray();
		}
		catch(System.Exception ex)
		{
			throw new System.ArgumentException(ex.Message, ex);
		}
	}

	/// <summary>
	/// Empty text keeps the defaults 0..64. With digits arriving as text tokens: 2,3 gives 2..3; 0,
	/// gives 0..64; ,3 gives 0..3; 5 gives 5..5.
	/// </summary>
	private static void GetQuantifier(string text, out int minLimits, out int maxLimits)
	{
		minLimits = 0;
		maxLimits = 64;
		if(string.IsNullOrEmpty(text))
			return;

		bool hasFirstNumber = false;
		bool hasSplitter = false;
		bool hasLastNumber = false;

		Lexicon.MatchCollection matches = LexiconRegistry.QuantifierLexicon.BuildMatches(text);
		for(int i = 0; i < matches.Count; i++)
		{
			if(matches[i].ID == LexiconRegistry.LexiconTokens.TextToken)
			{
				if(!hasSplitter)
				{
					if(hasFirstNumber)
						throw new System.FormatException(string.Format("Pattern is not valid. {0}", text)); 
					
					try
					{
						// A number that is not numeric or that overflows becomes a
						// FormatException. Setting the maximum to the minimum makes a bare count
						// exact.
						minLimits = Convert.ToInt32(matches[i].Text, CultureInfo.CurrentCulture.NumberFormat);
					}
					catch
					{
						throw new System.FormatException(string.Format("Pattern is not valid. {0}", text)); 
					}

					hasFirstNumber = true;
					maxLimits = minLimits;
				}
				else
				{
					if(hasLastNumber)
						throw new System.FormatException(string.Format("Pattern is not valid. {0}", text)); 
					try
					{
						maxLimits = Convert.ToInt32(matches[i].Text, CultureInfo.CurrentCulture.NumberFormat);  
					}
					catch
					{
						throw new System.FormatException(string.Format("Pattern is not valid. {0}", text)); 
					}
				}
			}
			else if(matches[i].ID == LexiconRegistry.LexiconTokens.UnboundedToken)
			{
				// A second comma is rejected, as is any other token such as the excluded
				// backslash.
				if(hasSplitter)
					throw new System.FormatException(string.Format("Pattern is not valid. {0}", text)); 
				hasSplitter = true;
				maxLimits = 64;
			}
			else
			{
				throw new System.FormatException(string.Format("Pattern is not valid. {0}", text)); 
			}
		}

		// This rejects 0 (maximum 0) and a reversed range such as 5,2.
		if(maxLimits < minLimits || minLimits < 0 || maxLimits <= 0)
			throw new System.FormatException(string.Format("Pattern is not valid. {0}", text)); 
	}
}
