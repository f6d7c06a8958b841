/*
 * Named char constants for spaces, backslash, caret, tab and line breaks.
 */
#region Charcter Maps

class CharConstants
{
	public const char IdeographicSpace = '\u3000';
	public const char Space = ' ';
	public const char Backslash = '\\';
	public const char Caret = '^';
	public const char Tab = '\t';
	public const char LineFeed = '\n';
	public const char CarriageReturn = '\r';
}

#endregion
