/*
 * Submit-form action. The target comes from F, and the Flags bitmask is decoded into a submit
 * format, format-specific option flags, two general options and the field list. The four
 * format-specific properties are independent fields, and Read sets only the one that matches the
 * chosen format.
 */
using System;
using GrapeCity.Documents.Pdf.Spec;

namespace GrapeCity.Documents.Pdf.Actions
{
	internal class ActionSubmitForm : ActionFieldsBase
	{
		#region fields

		public ActionSubmitForm() { }

		public ActionSubmitForm(string uri)
		{
			_URI = FileSpecification.FromURI(uri);
		}

		/// <summary>
		/// Each nested flag enum reuses bit values from ActionFieldsBase.Flags, so casting masked
		/// bits keeps their meaning.
		/// </summary>
		[Flags]
		public enum FDFFormatFlags
		{
			IncludeAppendSaves = (int)ActionFieldsBase.Flags.IncludeAppendSaves,
			IncludeAnnotations = (int)ActionFieldsBase.Flags.IncludeAnnotations,
			ExclNonUserAnnots = (int)ActionFieldsBase.Flags.ExclNonUserAnnots,
			ExclFKey = (int)ActionFieldsBase.Flags.ExclFKey,
			EmbedForm = (int)ActionFieldsBase.Flags.EmbedForm,
		}
		[Flags]
		public enum HtmlFormFormatFlags
		{
			GetMethod = (int)ActionFieldsBase.Flags.GetMethod,
			SubmitCoordinates = (int)ActionFieldsBase.Flags.SubmitCoordinates,
		}
		[Flags]
		public enum PDFFormatFlags
		{
			GetMethod = (int)ActionFieldsBase.Flags.GetMethod,
		}
		public enum SubmitFormatType
		{
			HtmlForm,
			FDF,
			XFDF,
			PDF
		}

		#endregion

		private protected override void Read(GcPdfDocument doc, IPdfDictHolder pdh)
		{
			base.Read(doc, pdh);
			_URI = pdh.GetObject(doc, "F", FileSpecification.Parser.Instance);
			var format = (Flags)pdh.GetInt("Flags");
			_includeFieldsWithNoValue = (format & Flags.IncludeNoValueFields) != 0;
			_canonicalDateFormat = (format & Flags.CanonicalFormat) != 0;

			// Precedence is ExportFormat, then SubmitPDF, then XFDF, and FDF otherwise. For
			// example, Flags 12 (4|8) gives HtmlForm with GetMethod, and 288 (256|32) gives PDF
			// because SubmitPDF is checked before XFDF.
			if ((format & Flags.ExportFormat) != 0)
			{
				_submitFormat = SubmitFormatType.HtmlForm;
				// Only the GetMethod and SubmitCoordinates bits are kept.
				_htmlFormFormat = (HtmlFormFormatFlags)(format & ActionFieldsBase.Flags.HtmlFormFormatFlags);
			}
			else if ((format & Flags.SubmitPDF) != 0)
			{
				_submitFormat = SubmitFormatType.PDF;
				_pdfFormat = (PDFFormatFlags)(format & ActionFieldsBase.Flags.PDFFormatFlags); ;
			}
			else if ((format & Flags.XFDF) != 0)
			{
				_submitFormat = SubmitFormatType.XFDF;
			}
			else
			{
				_submitFormat = SubmitFormatType.FDF;
				// Only bits 6, 7, 10, 11 and 13 are kept. For example, Flags 66 (64|2) gives
				// IncludeAppendSaves, while bit 1 was already read as IncludeFieldsWithNoValue.
				_fdfFormat = (FDFFormatFlags)(format & ActionFieldsBase.Flags.FDFFormatFlags);
			}

			// The field list is read last; bit 0 decides whether it is an include or an exclude
			// list.
			ReadProcessedFields(pdh, (format & Flags.IncludeExclude) != 0);
		}
		#region properties

		public FileSpecification URI
		{
			get { return _URI; }
			set
			{
				// Each setter below ignores an assignment equal to the current value.
				if (_URI == value) return;
				_URI = value;
			}
		}

		public bool IncludeFieldsWithNoValue
		{
			get { return _includeFieldsWithNoValue; }
			set
			{
				if (_includeFieldsWithNoValue == value) return;
				_includeFieldsWithNoValue = value;
			}
		}

		public bool CanonicalDateFormat
		{
			get { return _canonicalDateFormat; }
			set
			{
				if (_canonicalDateFormat == value) return;
				_canonicalDateFormat = value;
			}
		}

		public SubmitFormatType SubmitFormat
		{
			get { return _submitFormat; }
			set
			{
				if (_submitFormat == value) return;
				_submitFormat = value;
			}
		}

		public HtmlFormFormatFlags HtmlFormFormat
		{
			get { return _htmlFormFormat; }
			set
			{
				if (_htmlFormFormat == value) return;
				_htmlFormFormat = value;
			}
		}

		public FDFFormatFlags FDFFormat
		{
			get { return _fdfFormat; }
			set
			{
				if (_fdfFormat == value) return;
				_fdfFormat = value;
			}
		}

		public PDFFormatFlags PDFFormat
		{
			get { return _pdfFormat; }
			set
			{
				if (_pdfFormat == value) return;
				_pdfFormat = value;
			}
		}
		#endregion

		#region ---------------------------------------backing fields------------------------------------------

		FileSpecification _URI;
		bool _includeFieldsWithNoValue;
		bool _canonicalDateFormat;

		SubmitFormatType _submitFormat;
		HtmlFormFormatFlags _htmlFormFormat;
		FDFFormatFlags _fdfFormat;
		PDFFormatFlags _pdfFormat;

		#endregion
	}
}
