/*
 * Turns a document request into the result handled by the Processor base class. The document comes
 * from the subclass's GetDocument and is cached. Export options are then derived from it and the
 * request's options, and the export stream and file extension come from those. Requests that are
 * not export commands are answered as object results, serialized with default values included.
 */
using System.Collections.Generic;
using System.IO;
using SmartAssembly.Attributes;
using C1.Web.Api.Document.Models;

namespace C1.Web.Api.Document
{
	[DoNotObfuscateType]
	internal abstract class DocumentProcessor<TDocument> : Processor where TDocument : Models.Document
	{
		private const string DEFAULT_FILE_NAME = "result";
		private readonly DocumentRequest _request;

		private TDocument _document;
		private ExportFilterOptions _exportFilterOptions;

		public DocumentProcessor(DocumentRequest request)
		{
			_request = request;
		}

		protected abstract TDocument GetDocument();

		protected virtual TDocument Document
		{
			// The document is cached after the first call, but a null from GetDocument means every
			// later access calls it again.
			get { return _document ?? (_document = GetDocument()); }
		}

		protected ExportFilterOptions ExportFilterOptions
		{
			get { return _exportFilterOptions ?? (_exportFilterOptions = Document.GetExportFilterOptions(_request.ExportOptions)); }
		}

		protected override string FileExtension
		{
			get { return ExportFilterOptions.Extension; }
		}

		protected override string FileName
		{
			get
			{
				// Name precedence: the requested export name, then the document's own name, then
				// "result".
				if (!string.IsNullOrEmpty(_request.ExportFileName))
				{
					return _request.ExportFileName;
				}
				var documentName = Document.Name;
				if (!string.IsNullOrEmpty(documentName))
				{
					return documentName;
				}
				return DEFAULT_FILE_NAME;
			}
		}

		protected override bool IsRequestObjectResult
		{
			get { return !_request.IsExportCommand; }
		}

		protected override Stream GetFileStream()
        {
            return Document.Export(ExportFilterOptions);
        }

		protected IEnumerable<ExportDescription> GetSupportedFormats()
		{
			return Document.GetSupportedFormats();
		}

		protected override IObjectFormatter ObjectFormatter
		{
			get { return JsonFormatter.IncludeDefaultValueInstance; }
		}
	}
}
