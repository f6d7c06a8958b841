/*
 * Holds one validation problem with its severity, a plain-text message, a line, a column and an Id
 * whose number comes from a static counter that each construction advances.
 */
using System;
using System.Text.RegularExpressions;

internal class ValidateError
{
	public readonly Severity Level;
	public readonly string Message;
	public readonly int Line;
	public readonly int Column;
	public readonly string Id;
	static readonly Regex messageRegExp = new Regex(@"(?<message>.*)\s+Line\s+\d+\s*,\s*position\s+\d+", RegexOptions.Compiled);
	private static int linkCount = 1;


	private const string LinkPrefix = "C1ValidateError_";

	public ValidateError(Severity level, string text, int lineNumber, int linePosition, int headerSize)
	{
		Id = LinkPrefix + linkCount.ToString();
		linkCount++;
		Level = level;
		text = TextNormalizer.HtmlToString(text);
		string newText = text;
		if (lineNumber > 0)
		{
			// When a line is known, the regex keeps only the text before a trailing Line N,
			// position M.
			Match match = messageRegExp.Match(text);
			if (match.Success)
				newText = match.Groups["message"].Value.Trim();
		}
		Message = newText;
		Line = lineNumber;
		int position = lineNumber == 1 ? (linePosition - headerSize) : linePosition;
		if (position < 0)
			position = linePosition;
		Column = position;

	}

	public object Tag
	{
		get
		{
			return element;
		}
		set
		{
			element = value;
		}
	}
	private  object element = null;
}
