/*
 * Holds literal text, which Write passes to RtfWriter.Write(string) for escaping; Read does
 * nothing. The static helpers classify text: ContainsWideChar looks for any character above 0xFF,
 * and ContainsEastAsianText for any character in the three listed ranges.
 */
using C1.C1Rtf;
namespace C1.C1Rtf.Objects
{
	internal class TextRun : RtfElement
	{
		public TextRun(string value)
			:base(null, value)
		{ }

		public override void Read(RtfReader br)
		{}

		public override void Write(RtfWriter bw)
		{
			bw.Write((string)Value);
		}

		#region ToString
		public override string ToString()
		{
			return base.ToString();
		}
		#endregion

		public static implicit operator string(TextRun str)
		{
			return str.ToString();
		}

		public static bool ContainsWideChar(string s)
		{
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] > 0xFF)
					return true;
			}
			return false;
		}
		public static bool ContainsEastAsianText(string s)
		{
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if ((c >= 0x2E80 && c <= 0x9FFF))
					return true;
				else if (c >= 0xF900 && c <= 0xFAFF)
					return true;
				else if (c >= 0xFE30 && c <= 0xFE4F)
					return true;
			}
			return false;
		}
		/// <summary>
		/// Returns true once two characters of the same script appear with no character outside
		/// both script ranges between them. Any other character resets both counts, so "aבב" is
		/// true and "בaב" is false.
		/// </summary>
		public static bool ContainsRightToLeftText(string str)
		{
			int arabic = 0;
			int hebrew = 0;
			foreach (char c in str)
			{
				if (c >= 0x0590 && c <= 0x05ff)
				{
					hebrew++;
					if (hebrew > 1)
						return true;
				}
				else if ((c >= 0x0600 && c <= 0x06FF) || (c >= 0xfb50 && c <= 0xfdff) || (c >= 0xfe70 && c <= 0xfefe))
				{
					arabic++;
					if (arabic > 1)
						return true;
				}
				else
					arabic = hebrew = 0;
			}
			return false;
		}
	}
}
