/*
 * Records a log entry for an array element whose value was rejected, keeping the element's index
 * beside the value and error text held by the base entry; IsSame and Message both take the index
 * into account.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

using GrapeCity.Documents.Pdf.Localization;
using GrapeCity.Documents.Pdf.Util;

namespace GrapeCity.Documents.Pdf.Log
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal class LogEntryInvalidArrayValue : LogEntryInvalidValueCommon
	{
		[XmlAttribute("Index")]
		private int _index;

		internal LogEntryInvalidArrayValue()
		{
		}

		public LogEntryInvalidArrayValue(int index, Object value, string errorDesc)
			: base(value, errorDesc)
		{
			_index = index;
		}

		public override bool IsSame(LogEntryBase other)
		{
			// Entries match only when the base part matches and the other entry is of this class
			// with an equal index.
			if (base.IsSame(other))
			{
				var _other = other as LogEntryInvalidArrayValue;
				if (_other != null)
				{
					return _index == _other._index;
				}
			}
			return false;
		}

		public int Index
		{
			get { return _index; }
		}

		public override string Message
		{
			get
			{
				return String.Format(Strings.Parser_InvalidArrayValue, _index, PdfUtil.FormatValue(Value), ErrorDesc);
			}
		}
	}
}
