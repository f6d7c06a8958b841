// Written from its caller, NumberEntityEncoderFallback (in no part): the buffer that puts a numeric character
// reference ("&#1234;") in place of a character the target code page cannot encode.
using System.Text;

namespace C1.Win.Xhtml
{
	internal class NumberEntityEncoderFallbackBuffer : EncoderFallbackBuffer
	{
		private string _replacement = string.Empty;
		private int _index;

		public override bool Fallback(char charUnknown, int index)
		{
			return SetReplacement((int)charUnknown);
		}

		public override bool Fallback(char charUnknownHigh, char charUnknownLow, int index)
		{
			return SetReplacement(char.ConvertToUtf32(charUnknownHigh, charUnknownLow));
		}

		private bool SetReplacement(int codePoint)
		{
			_replacement = "&#" + codePoint.ToString(System.Globalization.CultureInfo.InvariantCulture) + ";";
			_index = 0;
			return true;
		}

		public override char GetNextChar()
		{
			return _index < _replacement.Length ? _replacement[_index++] : '\0';
		}

		public override bool MovePrevious()
		{
			if (_index == 0)
				return false;
			_index--;
			return true;
		}

		public override int Remaining
		{
			get { return _replacement.Length - _index; }
		}

		public override void Reset()
		{
			_replacement = string.Empty;
			_index = 0;
		}
	}
}
