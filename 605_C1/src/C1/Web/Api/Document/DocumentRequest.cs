using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using SmartAssembly.Attributes;

namespace C1.Web.Api.Document
{
	/// <summary>
	/// Contains information passed to a <see cref="DocumentController{TDocument}"/>.
	/// </summary>
	public abstract class DocumentRequest
	{
		private Lazy<NameValueCollection> _requestParams;

		[DoNotObfuscate]
		internal abstract bool IsExportCommand { [DoNotObfuscate] get; }

		/// <summary>
		/// A list with the export options: format, page range, etc.
		/// Used only for exporting documents.
		/// </summary>
		public virtual IDictionary<string, string> ExportOptions { get; set; }

		/// <summary>
		/// The name of the exported file. Used only for exporting documents.
		/// </summary>
		public string ExportFileName { get; set; }

		[DoNotObfuscate]
		internal NameValueCollection RequestParams
		{
			[DoNotObfuscate]
			get { return _requestParams != null ? _requestParams.Value : null; }
		}

		[DoNotObfuscate]
		internal void SetRequestParamsGetter(Func<NameValueCollection> getter)
		{
			_requestParams = new Lazy<NameValueCollection>(getter);
		}
	}
}
