using System;
using System.Text.RegularExpressions;
using C1.Win.Util.Sgml;

namespace C1.Win.NormeRel.Internal
{
	internal class ValidateError
	{
		private const string ID_PREFIKS = "C1ValidateError_";
		/// <summary>
		/// Shared by all instances, so the first error gets ID C1ValidateError_1 and the next
		/// C1ValidateError_2.
		/// </summary>
		private static int s_IdSuffik = 1;

		private static readonly Regex _mssgRegex = new Regex(
			@"(?<message>.*)\s+Line\s+\d+\s*,\s*position\s+\d+",
			RegexOptions.Compiled);
		public readonly ValidateErrorType ErrorType;
		public readonly string Message;
		public readonly int Line;
		public readonly int Column;
		public readonly string ID;

		private object _tag;
		public object Tag
		{
			get { return _tag; }
			set { _tag = value; }
		}

		public ValidateError(ValidateErrorType errorType, string message,
			int line, int column, int dtdOffset)
		{
			ID = ID_PREFIKS + s_IdSuffik;
			s_IdSuffik++;

			ErrorType = errorType;

			message = Entity.GetValidString(message);

			string mssg = message;
			Match mssgMatch;
			if (line > 0)
			{
				mssgMatch = _mssgRegex.Match(message);
				if (mssgMatch.Success)
					mssg = mssgMatch.Groups["message"].Value.Trim();
			}

			Message = mssg;
			Line = line;
			int col;
			// Example: column 50 with offset 30 gives 20, but column 10 with offset 30 gives -20,
			// so the column stays 10.
			if (line == 1)
				col = column - dtdOffset;
			else
				col = column;

			if (col < 0)
				col = column;

			Column = col;
		}

	} // class ValidateError
} // namespace C1.Win.NormeRel.Internal
