/*
 * Records a log entry for a dictionary entry whose value was rejected, keeping its key with the
 * value and error text of the base entry; equality and the message both include the key.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

using GrapeCity.Documents.Pdf.Localization;
using GrapeCity.Documents.Pdf.Util;

namespace GrapeCity.Documents.Pdf.Log
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal class LogEntryInvalidDictValue : LogEntryInvalidValueCommon
	{
		[XmlAttribute("Key")]
		private string _key;

		internal LogEntryInvalidDictValue()
		{
		}

		public LogEntryInvalidDictValue(string key, Object value, string errorDesc)
			: base(value, errorDesc)
		{
			_key = key;
		}

		public override bool IsSame(LogEntryBase other)
		{
			if (base.IsSame(other))
			{
				var _other = other as LogEntryInvalidDictValue;
				if (_other != null)
				{
					// Keys compare by string equality, so two null keys also count as equal.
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
				return String.Format(Strings.Parser_InvalidDictValue, _key, PdfUtil.FormatValue(Value), ErrorDesc);
			}
		}
	}
}
