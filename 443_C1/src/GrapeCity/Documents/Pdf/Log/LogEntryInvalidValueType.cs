/*
 * Records a log entry for a value whose type did not match what was expected, storing the expected
 * type as a name string; the array and dictionary variants derive from it and add an index or key
 * to the comparison and message.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

using GrapeCity.Documents.Pdf.Localization;
using GrapeCity.Documents.Pdf.Util;

namespace GrapeCity.Documents.Pdf.Log
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal class LogEntryInvalidValueType : LogEntryInvalidValueBase
	{
		[XmlAttribute("ExpectedType")]
		private string _expectedType;

		internal LogEntryInvalidValueType()
		{
		}

		public LogEntryInvalidValueType(Object value, string expectedType)
			: base(value)
		{
			_expectedType = expectedType;
		}

		public LogEntryInvalidValueType(Object value, System.Type expectedType)
			: base(value)
		{
			_expectedType = expectedType.FullName;
		}

		public override bool IsSame(LogEntryBase other)
		{
			if (base.IsSame(other))
			{
				var _other = other as LogEntryInvalidValueType;
				if (_other != null)
				{
					// Expected types compare as plain strings, so a name passed as text matches a
					// Type whose FullName is the same text.
					return _expectedType == _other._expectedType;
				}
			}
			return false;
		}

		public string ExpectedType
		{
			get { return _expectedType; }
		}

		public override string Message
		{
			get
			{
				return String.Format(Strings.Parser_InvalidValue, PdfUtil.FormatValue(Value), ExpectedType);
			}
		}
	}
}
