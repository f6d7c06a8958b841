/*
 * Reports failures that arise while a content stream is processed, either by throwing or by
 * logging. PdfOperatorException wraps the exception that an operator raised and keeps that
 * operator's OperatorInfo. The log entries carry a severity and a message, and some also carry an
 * ExceptionInfo or an operator. Entries that hold extra data override IsSame so that two entries
 * match only when the base check passes and the added fields also agree.
 */
using System;
using GrapeCity.Documents.Pdf.Localization;
using System.Xml.Serialization;
using GrapeCity.Documents.Pdf.Log;
using GrapeCity.Documents.Common;
using System.ComponentModel;
using GrapeCity.Documents.Pdf.Util;

namespace GrapeCity.Documents.Pdf.Parser
{
	internal class PdfContentStreamProcessorException : PdfException
	{
		public PdfContentStreamProcessorException(string message) : base(message)
		{
		}

		public PdfContentStreamProcessorException(string message, Exception innerException) : base(message, innerException)
		{
		}
	}

	internal class PdfOperatorException : PdfContentStreamProcessorException
	{
		public OperatorInfo Operator;

		/// <summary>
		/// The message is built from the inner exception's type name and the operator's ToString
		/// text. innerException must not be null, because GetType is called on it before the base
		/// constructor runs.
		/// </summary>
		internal PdfOperatorException(OperatorInfo op, Exception innerException) :
			base(string.Format(Strings.Parser_OperatorException, innerException.GetType().Name, op), innerException)
		{
			Operator = op;
		}
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	internal class LogEntryContentStreamProcessor : LogEntry
	{
		internal LogEntryContentStreamProcessor()
		{
		}

		public LogEntryContentStreamProcessor(LogEntrySeverity severity, string message) : base(severity, message)
		{
		}
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	internal class LogEntryContentStreamEnumerateException : LogEntryContentStreamProcessor
	{
		[XmlElement("Exception")]
		public readonly ExceptionInfo Exception;

		internal LogEntryContentStreamEnumerateException()
		{
		}

		internal LogEntryContentStreamEnumerateException(Exception exception)
			: base(
				LogEntrySeverity.Critical,
				Strings.Parser_ContentStreamEnumerateError
			)
		{
			Exception = new ExceptionInfo(exception);
		}

		public override bool IsSame(LogEntryBase other)
		{
			// An entry of any other type gives false even when the base check passes. Matching
			// entries are then compared through ExceptionInfo.IsSame.
			if (base.IsSame(other))
			{
				var otherEntry = other as LogEntryContentStreamEnumerateException;
				if (otherEntry != null)
				{
					return ExceptionInfo.IsSame(Exception, otherEntry.Exception);
				}
			}
			return false;
		}
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	internal class LogEntryInvalidObjectContent : LogEntryContentStreamProcessor
	{
		internal LogEntryInvalidObjectContent()
		{
		}

		/// <summary>
		/// The message is the object's description, then ". ", then the caller's message.
		/// </summary>
		public LogEntryInvalidObjectContent(object value, string message) :
			base(
				LogEntrySeverity.Warning,
				$"{PdfUtil.GetObjectDescription(value)}. {message}"
			)
		{
		}
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	internal class LogEntryObjectNotImplemented : LogEntryContentStreamProcessor
	{
		internal LogEntryObjectNotImplemented()
		{
		}

		public LogEntryObjectNotImplemented(object value) :
			base(
				LogEntrySeverity.Warning,
				$"{PdfUtil.GetObjectDescription(value)}. Not implemented."
			)
		{
		}
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	internal class LogEntryOperatorException : LogEntryContentStreamProcessor
	{
		[XmlAttribute("Operator")]
		public readonly OperatorInfo Operator;

		[XmlElement("Exception")]
		public readonly ExceptionInfo Exception;

		internal LogEntryOperatorException()
		{
		}

		/// <summary>
		/// Uses the same format string as PdfOperatorException, so a logged operator failure reads
		/// the same as a thrown one. exception must not be null.
		/// </summary>
		internal LogEntryOperatorException(LogEntrySeverity severity, OperatorInfo op, Exception exception)
			: base(
				severity,
				string.Format(Strings.Parser_OperatorException, exception.GetType().Name, op)
			)
		{
			Operator = op;
			Exception = new ExceptionInfo(exception);
		}

		public override bool IsSame(LogEntryBase other)
		{
			if (base.IsSame(other))
			{
				var otherOp = other as LogEntryOperatorException;
				if (otherOp != null)
				{
					// OperatorInfo is a struct, so this call is IEquatable.Equals and compares the
					// name, index and operand count field by field.
					return Operator.Equals(otherOp.Operator) && ExceptionInfo.IsSame(Exception, otherOp.Exception);
				}
			}
			return false;
		}
	}
}
