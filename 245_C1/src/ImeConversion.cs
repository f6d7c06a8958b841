/*
 * Turns Japanese text and IME results into TextSegments, which are lists of text pieces that each
 * carry an optional reading. The ImeConversion helpers ask an ImeService for candidate
 * compositions and pick one by matching its reading against a given string. They then map each
 * clause to a segment whose reading is left empty when it equals the clause output. BuildImeResult
 * captures a committed Japanese IME result as an ImeComposition, with readings converted to
 * hiragana through ConvertKana, and ExpandSegments splits such a composition into direct segments
 * via FindSegments.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using C1.Win.GaldaZo.GrapeCity.Editors;
using C1.Win.GaldaZo.GrapeCity.Framework.Input;
using System;

internal static class ImeConversion
{
	/// <summary>
	/// These are the two characters IsSpace accepts, and ConvertKana writes one or the other in
	/// place of any space depending on the mode.
	/// </summary>
	public const char Space = ' ';
	public const char IdeographicSpace = '\u3000';

	/// <summary>
	/// Returns null when the service gives no first candidate for input; otherwise returns one
	/// segment per clause of that candidate, in clause order.
	/// </summary>
	public static TextSegments GetReadingSegments(string input)
	{
		var service = new ImeService();

		ImeComposition composition = service.GetFirstCandidate(input);
		if (composition == null)
		{
			return null;
		}

		var segments = new TextSegments();
		foreach (ImeClause clause in composition.Clauses)
		{
			// A clause whose output equals its reading gets an empty reading, so DisplayText falls
			// back to the text; for example output "かな" with reading "かな" yields reading "".
			segments.Add(new TextSegment(clause.InputString, clause.OutputString == clause.ReadingString ? string.Empty : clause.ReadingString));
		}
		return segments;
	}

	/// <summary>
	/// Tries two routes. If any reading composition of kanji outputs exactly key, the pair becomes
	/// one direct segment with key as text and kanji as reading. Otherwise the candidates for key
	/// are searched for one whose reading equals kanji. Returns null when key has no candidates.
	/// </summary>
	public static TextSegments FindSegments(string key, string kanji)
	{
		var service = new ImeService();

		IList<ImeComposition> readingCompositions = service.GetReadings(kanji);
		if (readingCompositions != null)
		{
			foreach (ImeComposition composition in readingCompositions)
			{
				if (composition.OutputString == key)
				{
					return new TextSegments() { new TextSegment(key, kanji, true) };
				}
			}
		}

		IList<ImeComposition> compositions = service.GetCandidates(key);
		if (compositions != null && compositions.Count > 0)
		{
			// The first candidate is kept as the fallback when no candidate's reading matches
			// kanji.
			ImeComposition mostPossiblyComposition = compositions[0];

			foreach (ImeComposition composition in compositions)
			{
				if (composition.ReadingString == kanji)
				{
					mostPossiblyComposition = composition;
					break;
				}
			}

			var segments = new TextSegments();
			foreach (ImeClause clause in mostPossiblyComposition.Clauses)
			{
				segments.Add(new TextSegment(clause.InputString, clause.OutputString == clause.ReadingString ? string.Empty : clause.ReadingString));
			}
			return segments;
		}

		return null;
	}

	/// <summary>
	/// Works like the second route of FindSegments, but takes the first candidate whose reading is
	/// a prefix of kanji. An empty candidate reading matches any kanji.
	/// </summary>
	public static TextSegments GetSegmentsByPrefix(string reading, string kanji)
	{
		var service = new ImeService();

		IList<ImeComposition> compositions = service.GetCandidates(reading);
		if (compositions != null && compositions.Count > 0)
		{
			ImeComposition mostPossiblyComposition = compositions[0];

			foreach (ImeComposition composition in compositions)
			{
				if (kanji.StartsWith(composition.ReadingString))
				{
					mostPossiblyComposition = composition;
					break;
				}
			}

			TextSegments segments = new TextSegments();
			foreach (ImeClause clause in mostPossiblyComposition.Clauses)
			{
				segments.Add(new TextSegment(clause.InputString, clause.OutputString == clause.ReadingString ? string.Empty : clause.ReadingString));
			}
			return segments;
		}
		return null;
	}

	/// <summary>
	/// Mirrors GetSegmentsByPrefix, but matches the first candidate whose reading ends kanji.
	/// </summary>
	public static TextSegments GetSegmentsBySuffix(string reading, string kanji)
	{
		var service = new ImeService();

		IList<ImeComposition> compositions = service.GetCandidates(reading);
		if (compositions != null && compositions.Count > 0)
		{
			ImeComposition mostPossiblyComposition = compositions[0];

			foreach (ImeComposition composition in compositions)
			{
				if (kanji.EndsWith(composition.ReadingString))
				{
					mostPossiblyComposition = composition;
					break;
				}
			}

			TextSegments segments = new TextSegments();
			foreach (ImeClause clause in mostPossiblyComposition.Clauses)
			{
				segments.Add(new TextSegment(clause.InputString, clause.OutputString == clause.ReadingString ? string.Empty : clause.ReadingString));
			}
			return segments;
		}
		return null;
	}

	/// <summary>
	/// Returns null unless the IME is enabled, active and Japanese, and it reports at least one
	/// result clause with exactly as many reading clauses. Result clause i is paired with reading
	/// clause i, which is why the counts must agree.
	/// </summary>
	public static ImeComposition BuildImeResult(Ime ime)
	{
		if (ime == null
			|| !ime.Enable
			|| !ime.IsActive
			|| !(ime.Language.Culture.LCID == 0x0411)) // 1041 = Japanese
		{
			return null;
		}

		int clauseCount		= ime.CompositionWindow.ResultClauses.Length;
		int readingCount	= ime.CompositionWindow.ResultReadingClauses.Length;
		if (clauseCount <= 0 || clauseCount != readingCount)
		{
			return null;
		}

		string resultString	= ime.CompositionWindow.ResultString;
		string resultReading = ime.CompositionWindow.ResultReadingString;
		var composition = new ImeComposition();
		// The committed string serves as both input and output, so every clause built below has
		// equal input and output strings.
		composition.InputString		= resultString;
		composition.OutputString	= resultString;
		composition.ReadingString	= resultReading;

		for (int i = 0; i < clauseCount; ++i)
		{
			Ime.ImeCompositionClause clause = ime.CompositionWindow.ResultClauses[i];
			// Result clauses index into the result string, while reading clauses index separately
			// into the reading string.
			string input = resultString.Substring(clause.Start, clause.Length);

			Ime.ImeCompositionClause readingClause = ime.CompositionWindow.ResultReadingClauses[i];
			string reading = resultReading.Substring(readingClause.Start, readingClause.Length);

			// Readings are stored in hiragana whatever kana form the IME reported.
			reading = ConvertKana(reading, KanaMode.Hiragana);

			ImeClause imeClause = new ImeClause();
			imeClause.InputString	= input;
			imeClause.OutputString	= input;
			imeClause.ReadingString	= reading;
			composition.Clauses.Add(imeClause);
		}

		return composition;
	}

	/// <summary>
	/// Looks up each clause with FindSegments, using the output as key and the reading as kanji,
	/// and marks every resulting segment direct. A clause with no lookup result becomes a single
	/// direct segment. A null composition throws on Clauses.
	/// </summary>
	public static TextSegments ExpandSegments(ImeComposition composition)
	{
		var segments = new TextSegments();
		foreach (ImeClause item in composition.Clauses)
		{
			TextSegments sublist = FindSegments(item.OutputString, item.ReadingString);
			if (sublist != null)
			{
				foreach (TextSegment elem in sublist)
				{
					segments.Add(new TextSegment(elem.Text, elem.Reading, true));
				}
			}
			else
			{
				segments.Add(new TextSegment(item.InputString, item.OutputString == item.ReadingString ? string.Empty : item.ReadingString, true));
			}
		}

		return segments;
	}

	public static string ConvertKana(string inputString, KanaMode mode)
	{
		if (string.IsNullOrEmpty(inputString))
		{
			return inputString;
		}

		var formatter = new KanaStringFormatter();

		if (mode == KanaMode.Katakana)
		{
			formatter.Format = "^KH" + KatakanaSpecifier.ToString();
		}
		else if (mode == KanaMode.Hiragana)
		{
			formatter.Format = "^KH" + HiraganaSpecifier.ToString();
		}
		else if (mode == KanaMode.NoConversion)
		{
			formatter.Format = "^" + KatakanaSpecifier.ToString() + HiraganaSpecifier.ToString();
		}

		var builder = new StringBuilder();

		for (int i = 0; i < inputString.Length; i++)
		{
			if (IsSpace(inputString[i]))
			{
				switch (mode)
				{
					case KanaMode.NoConversion:
						builder.Append(Space);
						break;

					case KanaMode.Katakana:
					case KanaMode.Hiragana:
						builder.Append(IdeographicSpace);
						break;

					default:
						builder.Append(inputString[i]);
						break;
				}
				continue;
			}
			else
			{
				int skipLength;
				// i is passed by reference, and decrementing it afterwards makes the loop's i++
				// resume at exactly the index ConvertCharacter left. A null or empty result
				// appends nothing.
				string converted = formatter.ConvertCharacter(inputString, ref i, out skipLength);
				if (!string.IsNullOrEmpty(converted))
				{
					builder.Append(converted);
				}
				--i;
			}
		}
		return builder.ToString();
	}

	public static bool IsSpace(char c)
	{
		return c == Space || c == IdeographicSpace;
	}

	/// <summary>
	/// These fullwidth letters are only combined into the Format strings built in ConvertKana.
	/// </summary>
	private static char KatakanaSpecifier = 'Ｊ';
	private static char HiraganaSpecifier = 'Ｋ';
}

/// <summary>
/// Pairs a non-empty piece of text with an optional reading. Here IsDirect is set by ExpandSegments
/// and by the single-segment match in FindSegments.
/// </summary>
internal class TextSegment
{
	private string _Text;
	private string _Reading;
	private bool _IsDirect;

	public TextSegment(string text, string reading) : this(text, reading, false) { }

	public TextSegment(string text, string reading, bool isDirect)
	{
		// Null or empty text is rejected with ArgumentNullException, so DisplayText always has
		// text to fall back on.
		if (string.IsNullOrEmpty(text))
		{
			throw new ArgumentNullException("text");
		}

		_Text		= text;
		_Reading	= reading;
		_IsDirect	= isDirect;
	}

	public string Text		=> _Text;
	public string Reading	=> _Reading;
	public string DisplayText
	{
		get
		{
			if (!string.IsNullOrEmpty(Reading))
			{
				return Reading;
			}
			return Text;
		}
	}
	public bool IsDirect	=> _IsDirect;
}

internal class TextSegments : List<TextSegment>
{
	/// <summary>
	/// Concatenates each segment's DisplayText in list order, and an empty list gives an empty
	/// string.
	/// </summary>
	public string DisplayText
	{
		get
		{
			StringBuilder builder = new StringBuilder();
			foreach (TextSegment segment in this)
			{
				builder.Append(segment.DisplayText);
			}
			return builder.ToString();
		}
	}

	/// <summary>
	/// Joins only the texts, so readings are dropped; this is the string the segments were split
	/// from when the clauses cover it in order.
	/// </summary>
	public string Text
	{
		get
		{
			StringBuilder builder = new StringBuilder();
			foreach (TextSegment segment in this)
			{
				builder.Append(segment.Text);
			}
			return builder.ToString();
		}
	}
}

[DebuggerDisplay("Input={InputString}, Output={OutputString}, Reading={ReadingString}")]
internal class ImeComposition
{
	public string InputString;
	public string OutputString;
	public string ReadingString;

	public List<ImeClause> Clauses = new List<ImeClause>();
}

[DebuggerDisplay("Input={InputString}, Output={OutputString}, Reading={ReadingString}")]
internal class ImeClause
{
	public string InputString;
	public string OutputString;
	public string ReadingString;
}

/// <summary>
/// Treats the long-vowel mark 'ー' as a one-character unit and returns the formatter's Include
/// setting for it instead of deferring to the base class.
/// </summary>
internal class KanaStringFormatter : KanaConverterBase
{
	public override bool TryConvertAt(string input, int index, out int skipLength)
	{
		if (input[index] == 'ー')
		{
			skipLength = 1;
			return this.Include;
		}
		else
		{
			return base.TryConvertAt(input, index, out skipLength);
		}
	}
}

/// <summary>
/// Plain settable holder for composition values, with no validation or derived properties.
/// </summary>
internal class CompositionEventArgs : EventArgs
{
	private string _Input;
	private string _Output;
	private int _StartIndex;
	private int _Length;
	private string _Reading;
	private string _Candidate;

	public string Input
	{
		get { return _Input;  }
		set { _Input = value; }
	}

	public string Output
	{
		get { return _Output;  }
		set { _Output = value; }
	}

	public int StartIndex
	{
		get { return _StartIndex;  }
		set { _StartIndex = value; }
	}

	public int Length
	{
		get { return _Length;  }
		set { _Length = value; }
	}

	public string Reading
	{
		get { return _Reading;  }
		set { _Reading = value; }
	}

	public string Candidate
	{
		get { return _Candidate;  }
		set { _Candidate = value; }
	}
}
