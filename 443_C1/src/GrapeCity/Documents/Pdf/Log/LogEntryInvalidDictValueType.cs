/*
 * Records a log entry for a dictionary value of the wrong type, pairing the entry's key with the
 * value and expected type name kept by LogEntryInvalidValueType; the message lists key, formatted
 * value and expected type in that order.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

using GrapeCity.Documents.Pdf.Localization;
using GrapeCity.Documents.Pdf.Util;

namespace GrapeCity.Documents.Pdf.Log
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal class LogEntryInvalidDictValueType : LogEntryInvalidValueType
		{
		[XmlAttribute("Key")]
		private string _key;

		internal LogEntryInvalidDictValueType()
		{
		}

		public LogEntryInvalidDictValueType(string key, Object value, string expectedType)
			: base(value, expectedType)
		{
			_key = key;
		}

		public LogEntryInvalidDictValueType(string key, Object value, Type expectedType)
			: base(value, expectedType.FullName)
		{
			_key = key;
		}

		public override bool IsSame(LogEntryBase other)
		{
			// base.IsSame already compares the expected type names, so this step only adds the
			// key; an entry of another class with equal base fields yields false because the cast
			// gives null.
			if (base.IsSame(other))
			{
				var _other = other as LogEntryInvalidDictValueType;
				if (_other != null)
				{
					return _key == _other._key;
				}
			}
			return false;
		}

		public string Key
		{
			get { return _key; }
		}

		public override string Message
		{
			get
			{
				return String.Format(Strings.Parser_InvalidDictValueType, _key, PdfUtil.FormatValue(Value), ExpectedType);
			}
		}
	}
}
