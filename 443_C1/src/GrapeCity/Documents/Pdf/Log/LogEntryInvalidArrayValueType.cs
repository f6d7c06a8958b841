/*
 * Records a log entry for an array element of the wrong type, pairing its index with the value and
 * expected type name held by LogEntryInvalidValueType. The constructors accept the expected type
 * either as text or as a Type, and a Type is stored by its full name.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

using GrapeCity.Documents.Pdf.Localization;
using GrapeCity.Documents.Pdf.Util;

namespace GrapeCity.Documents.Pdf.Log
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal class LogEntryInvalidArrayValueType : LogEntryInvalidValueType
		{
		[XmlAttribute("Index")]
		private int _index;

		internal LogEntryInvalidArrayValueType()
		{
		}

		public LogEntryInvalidArrayValueType(int index, Object value, string expectedType)
			: base(value, expectedType)
		{
			_index = index;
		}

		/// <summary>
		/// A Type is reduced to FullName, so typeof(int) is stored as "System.Int32" and compares
		/// equal to that string passed to the other constructor.
		/// </summary>
		public LogEntryInvalidArrayValueType(int index, Object value, Type expectedType)
			: base(value, expectedType.FullName)
		{
			_index = index;
		}

		public override bool IsSame(LogEntryBase other)
		{
			if (base.IsSame(other))
			{
				var _other = other as LogEntryInvalidArrayValueType;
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
				return String.Format(Strings.Parser_InvalidArrayValueType, _index, PdfUtil.FormatValue(Value), ExpectedType);
			}
		}
	}
}
