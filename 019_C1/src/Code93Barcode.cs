/*
 * Turns the Text property into a string of bar and space letters that LinearBarcode measures and
 * draws. A static constructor fills two shared tables: one gives each directly encodable character
 * a ten-letter narrow/wide pattern, the other gives other characters a two-character shift
 * sequence. GetText wraps the data between '*' start and stop patterns and switches to shift
 * sequences when the text needs them. It can also add a modulo 43 check symbol when the
 * ChecksumSettings flag is set. Element widths come from RatioBarcode and heights from
 * SizedBarcode.
 */
using System;
using System.Collections.Generic;
using System.Text;


internal class Code93Barcode : RatioBarcode
{
	#region ** static implementation
	/// <summary>
	/// Maps 44 characters, '*' among them, to ten letters of 'n' (narrow) and 'w' (wide);
	/// ToBarPattern makes even positions bars and odd ones spaces.
	/// </summary>
	static readonly Dictionary<char, string> chars;
	/// <summary>
	/// Gives characters without a pattern of their own, and also '*', '$', '%', '+' and '/', a
	/// two-character sequence built only from characters found in chars.
	/// </summary>
	static readonly Dictionary<char, string> extensionChars;
	/// <summary>
	/// Characters with a direct pattern that also appear in extensionChars; apart from '*', finding
	/// one does not by itself turn on shift mode.
	/// </summary>
	static readonly string mustBeEncoded;
	/// <summary>
	/// The 43 check symbols in value order: '0' is 0, 'A' is 10, '%' is 42.
	/// </summary>
	static readonly string symbolChar;


	static Code93Barcode()
	{
		chars = new Dictionary<char, string>();
		extensionChars = new Dictionary<char, string>();
		mustBeEncoded = "*$/+%";
		symbolChar = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ-. $/+%";
		chars.Add('1', "wnnwnnnnwn");
		chars.Add('2', "nnwwnnnnwn");
		chars.Add('3', "wnwwnnnnnn");
		chars.Add('4', "nnnwwnnnwn");
		chars.Add('5', "wnnwwnnnnn");
		chars.Add('6', "nnwwwnnnnn");
		chars.Add('7', "nnnwnnwnwn");
		chars.Add('8', "wnnwnnwnnn");
		chars.Add('9', "nnwwnnwnnn");
		chars.Add('0', "nnnwwnwnnn");
		chars.Add('A', "wnnnnwnnwn");
		chars.Add('B', "nnwnnwnnwn");
		chars.Add('C', "wnwnnwnnnn");
		chars.Add('D', "nnnnwwnnwn");
		chars.Add('E', "wnnnwwnnnn");
		chars.Add('F', "nnwnwwnnnn");
		chars.Add('G', "nnnnnwwnwn");
		chars.Add('H', "wnnnnwwnnn");
		chars.Add('I', "nnwnnwwnnn");
		chars.Add('J', "nnnnwwwnnn");
		chars.Add('K', "wnnnnnnwwn");
		chars.Add('L', "nnwnnnnwwn");
		chars.Add('M', "wnwnnnnwnn");
		chars.Add('N', "nnnnwnnwwn");
		chars.Add('O', "wnnnwnnwnn");
		chars.Add('P', "nnwnwnnwnn");
		chars.Add('Q', "nnnnnnwwwn");
		chars.Add('R', "wnnnnnwwnn");
		chars.Add('S', "nnwnnnwwnn");
		chars.Add('T', "nnnnwnwwnn");
		chars.Add('U', "wwnnnnnnwn");
		chars.Add('V', "nwwnnnnnwn");
		chars.Add('W', "wwwnnnnnnn");
		chars.Add('X', "nwnnwnnnwn");
		chars.Add('Y', "wwnnwnnnnn");
		chars.Add('Z', "nwwnwnnnnn");
		chars.Add('-', "nwnnnnwnwn");
		chars.Add('.', "wwnnnnwnnn");
		chars.Add(' ', "nwwnnnwnnn");
		chars.Add('*', "nwnnwnwnnn");
		chars.Add('$', "nwnwnwnnnn");
		chars.Add('/', "nwnwnnnwnn");
		chars.Add('+', "nwnnnwnwnn");
		chars.Add('%', "nnnwnwnwnn");
		Code93Barcode.extensionChars['\0'] = "%U";
		Code93Barcode.extensionChars['\u0001'] = "$A";
		Code93Barcode.extensionChars['\u0002'] = "$B";
		Code93Barcode.extensionChars['\u0003'] = "$C";
		Code93Barcode.extensionChars['\u0004'] = "$D";
		Code93Barcode.extensionChars['\u0005'] = "$E";
		Code93Barcode.extensionChars['\u0006'] = "$F";
		Code93Barcode.extensionChars['\a'] = "$G";
		Code93Barcode.extensionChars['\b'] = "$H";
		Code93Barcode.extensionChars['\t'] = "$I";
		Code93Barcode.extensionChars['\n'] = "$J";
		Code93Barcode.extensionChars['\v'] = "$K";
		Code93Barcode.extensionChars['\f'] = "$L";
		Code93Barcode.extensionChars['\r'] = "$M";
		Code93Barcode.extensionChars['\u000e'] = "$N";
		Code93Barcode.extensionChars['\u000f'] = "$O";
		Code93Barcode.extensionChars['\u0010'] = "$P";
		Code93Barcode.extensionChars['\u0011'] = "$Q";
		Code93Barcode.extensionChars['\u0012'] = "$R";
		Code93Barcode.extensionChars['\u0013'] = "$S";
		Code93Barcode.extensionChars['\u0014'] = "$T";
		Code93Barcode.extensionChars['\u0015'] = "$U";
		Code93Barcode.extensionChars['\u0016'] = "$V";
		Code93Barcode.extensionChars['\u0017'] = "$W";
		Code93Barcode.extensionChars['\u0018'] = "$X";
		Code93Barcode.extensionChars['\u0019'] = "$Y";
		Code93Barcode.extensionChars['\u001a'] = "$Z";
		Code93Barcode.extensionChars['\u001b'] = "%A";
		Code93Barcode.extensionChars['\u001c'] = "%B";
		Code93Barcode.extensionChars['\u001d'] = "%C";
		Code93Barcode.extensionChars['\u001e'] = "%D";
		Code93Barcode.extensionChars['\u001f'] = "%E";
		Code93Barcode.extensionChars['!'] = "/A";
		Code93Barcode.extensionChars['"'] = "/B";
		Code93Barcode.extensionChars['#'] = "/C";
		Code93Barcode.extensionChars['$'] = "/D";
		Code93Barcode.extensionChars['%'] = "/E";
		Code93Barcode.extensionChars['&'] = "/F";
		Code93Barcode.extensionChars['\''] = "/G";
		Code93Barcode.extensionChars['('] = "/H";
		Code93Barcode.extensionChars[')'] = "/I";
		Code93Barcode.extensionChars['*'] = "/J";
		Code93Barcode.extensionChars['+'] = "/K";
		Code93Barcode.extensionChars[','] = "/L";
		Code93Barcode.extensionChars['/'] = "/O";
		Code93Barcode.extensionChars[':'] = "/Z";
		Code93Barcode.extensionChars[';'] = "%F";
		Code93Barcode.extensionChars['<'] = "%G";
		Code93Barcode.extensionChars['='] = "%H";
		Code93Barcode.extensionChars['>'] = "%I";
		Code93Barcode.extensionChars['?'] = "%J";
		Code93Barcode.extensionChars['@'] = "%V";
		Code93Barcode.extensionChars['['] = "%K";
		Code93Barcode.extensionChars['\\'] = "%L";
		Code93Barcode.extensionChars[']'] = "%M";
		Code93Barcode.extensionChars['^'] = "%N";
		Code93Barcode.extensionChars['_'] = "%O";
		Code93Barcode.extensionChars['`'] = "%W";
		Code93Barcode.extensionChars['a'] = "+A";
		Code93Barcode.extensionChars['b'] = "+B";
		Code93Barcode.extensionChars['c'] = "+C";
		Code93Barcode.extensionChars['d'] = "+D";
		Code93Barcode.extensionChars['e'] = "+E";
		Code93Barcode.extensionChars['f'] = "+F";
		Code93Barcode.extensionChars['g'] = "+G";
		Code93Barcode.extensionChars['h'] = "+H";
		Code93Barcode.extensionChars['i'] = "+I";
		Code93Barcode.extensionChars['j'] = "+J";
		Code93Barcode.extensionChars['k'] = "+K";
		Code93Barcode.extensionChars['l'] = "+L";
		Code93Barcode.extensionChars['m'] = "+M";
		Code93Barcode.extensionChars['n'] = "+N";
		Code93Barcode.extensionChars['o'] = "+O";
		Code93Barcode.extensionChars['p'] = "+P";
		Code93Barcode.extensionChars['q'] = "+Q";
		Code93Barcode.extensionChars['r'] = "+R";
		Code93Barcode.extensionChars['s'] = "+S";
		Code93Barcode.extensionChars['t'] = "+T";
		Code93Barcode.extensionChars['u'] = "+U";
		Code93Barcode.extensionChars['v'] = "+V";
		Code93Barcode.extensionChars['w'] = "+W";
		Code93Barcode.extensionChars['x'] = "+X";
		Code93Barcode.extensionChars['y'] = "+Y";
		Code93Barcode.extensionChars['z'] = "+Z";
		Code93Barcode.extensionChars['{'] = "%P";
		Code93Barcode.extensionChars['|'] = "%Q";
		Code93Barcode.extensionChars['}'] = "%R";
		Code93Barcode.extensionChars['~'] = "%S";
		Code93Barcode.extensionChars['\u007f'] = "%T";
	}
	#endregion

	#region ** constructor

	public Code93Barcode(BarcodeRenderer renderer)
		: base(renderer)
	{
	}
	#endregion

	#region ** public methods
	/// <summary>
	/// Barcode descriptor
	/// </summary>
	public new ChecksumSettings Context
	{
		// CreateLayout returns a ChecksumSettings, the type this cast needs; any other layout
		// object would throw InvalidCastException.
		get
		{
			return (ChecksumSettings)base.Context;
		}
	}
	#endregion

	#region ** overrides
	/// <summary>
	/// Adds the symbolChar position of each character without weights and takes the sum modulo 43;
	/// characters missing from symbolChar add nothing. For "AB", 10 + 11 = 21, which selects 'L'.
	/// </summary>
	private int Code(StringBuilder text)
	{
		int num = 0;
		int i = 0;
		while (i < text.Length)
		{
			if (Code93Barcode.symbolChar.IndexOf(text[i]) >= 0)
			{
				num += Code93Barcode.symbolChar.IndexOf(text[i]);
			}
			i++;
		}
		return num % 43;
	}

	protected internal override BarcodeModel CreateLayout()
	{
		return new ChecksumSettings();
	}

	/// <summary>
	/// Returns the element string, an empty string for null or empty Text, or null after reporting
	/// an invalid character; LinearBarcode treats null as a failed measure or draw.
	/// </summary>
	protected override string GetText()
	{
		if (string.IsNullOrEmpty(base.Text))
		{
			return string.Empty;
		}
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.Append(base.ToBarPattern(Code93Barcode.chars['*']));
		// Set by '*' or by any character in extensionChars but not in mustBeEncoded, such as 'a'
		// or '!'; "A$B" leaves it false.
		bool flag = false;
		foreach (char key in base.Text)
		{
			if (key == '*' || (Code93Barcode.extensionChars.ContainsKey(key) && Code93Barcode.mustBeEncoded.IndexOf(key) == -1))
			{
				flag = true;
				break;
			}
		}
		StringBuilder stringBuilder2 = new StringBuilder();
		if (flag)
		{
			// In shift mode every character with an entry is replaced, '$' and '%' included, so
			// "a$" becomes "+A/D".
			for (int i = 0; i < base.Text.Length; i++)
			{
				string value;
				if (Code93Barcode.extensionChars.TryGetValue(base.Text[i], out value))
				{
					stringBuilder2.Append(value);
				}
				else
				{
					stringBuilder2.Append(base.Text[i]);
				}
			}
		}
		else
		{
			// Here characters such as '$' keep their own patterns.
			stringBuilder2.Append(base.Text);
		}
		for (int j = 0; j < stringBuilder2.Length; j++)
		{
			string value2;
			if (!Code93Barcode.chars.TryGetValue(stringBuilder2[j], out value2))
			{
				// The index is a position in the expanded string, which can differ from the
				// position in Text after shift sequences.
				this.ReportError(BarcodeError.InvalidCharacter, j);
				return null;
			}
			stringBuilder.Append(base.ToBarPattern(value2));
		}
		// Height here is the boolean checksum flag of ChecksumSettings.
		if (this.Context.Height)
		{
			// Computed over the expanded string, so shift characters count toward the check value.
			int index = this.Code(stringBuilder2);
			stringBuilder.Append(base.ToBarPattern(Code93Barcode.chars[Code93Barcode.symbolChar[index]]));
		}
		// The result holds only 'n', 'w', 's' and 'd', the letters LinearBarcode measures and
		// draws.
		stringBuilder.Append(base.ToBarPattern(Code93Barcode.chars['*']));
		return stringBuilder.ToString();
	}
	#endregion
}
