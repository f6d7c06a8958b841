/*
 * Records one validation error with an ID taken from a static counter, a message stripped of any
 * trailing "Line n, position m" text when a line is given, and a column corrected for the DTD
 * offset.
 */
using System;
using System.Text.RegularExpressions;

namespace C1.Win.Xhtml
{
	internal class ValidateError
	{
		#region Private static fields
		private static readonly Regex correctedMessageRegex = new Regex(@"(?<message>.*)\s+Line\s+\d+\s*,\s*position\s+\d+", RegexOptions.Compiled);
		private static int intID = 1;
		private const string IDPrefix = "C1ValidateError_";
		#endregion

		public readonly ValidateErrorType ErrorType;
		public readonly string Message;
		public readonly int Line;
		public readonly int Column;
		public readonly string ID;
		public object Tag { get; set; }

		public ValidateError(ValidateErrorType errorType, string message, int line, int column, int dtdOffset)
		{
			ID = IDPrefix + intID.ToString();
			intID++;
			ErrorType = errorType;
			message = C1.Win.Xhtml.Sgml.Entity.GetValidString(message);
			string correctedMessage = message;
			if (line > 0)
			{
				Match m = correctedMessageRegex.Match(message);
				if (m.Success)
					correctedMessage = m.Groups["message"].Value.Trim();
			}
			Message = correctedMessage;
			Line = line;
			int col = (line == 1 ? column - dtdOffset : column);
			if (col < 0)
				col = column;
			Column = col;
		}
	}
}
