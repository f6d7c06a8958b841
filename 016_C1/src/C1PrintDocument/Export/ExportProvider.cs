using System;
using System.Collections.Generic;
using C1.Util.Localization;
using C1.C1PrintDocument.Util;

namespace C1.C1PrintDocument.Export
{
	/// <summary>
	/// Base of all IExportProviders.
	/// </summary>
	public abstract class ExportProvider : IExportProvider
	{
		/// <summary>
		/// Shows that the obj is 
		/// IEnumerable collection of metafiles.
		/// </summary>
		protected static bool ObjectIsMetafilesList(object obj)
		{
			System.Collections.IEnumerable l = obj as System.Collections.IEnumerable;

			if (l == null)
				return false;

			foreach(object o in l)
			{
				if (!(o is System.Drawing.Imaging.Metafile))
					return false;
			}

			return true; 
		}

		/// <summary>
		/// Returns true, if ExportProvider can create Exporter.
		/// </summary>
		/// <returns>True, if ExportProvider can create Exporter.</returns>
		public virtual IExporter NewExporter()
		{
			return null;
		}
		
		/// <summary>
		/// Returns true, if ExportProvider can export object o.
		/// </summary>
		/// <param name="o">Object to export.</param>
		/// <returns>True, if ExportProvider can export object o.</returns>
		public virtual bool CanExportDocumentObject(object o)
		{
			return false;
		}
		
		/// <summary>
		/// Returns FormatName, used in OutputFileName property in PrintDialog class.
		/// For example: "PDF document", "Text document", "MS Excel document".
		/// </summary>
		public virtual string FormatName
		{
			get
			{
				return string.Empty;
			}
		}

		/// <summary>
		/// Returns file extension for OutputFileName in PrintDialog class.
		/// For example: "pdf", "html", "rtf".
		/// </summary>
		public virtual string DefaultExtension
		{
			get
			{
				return string.Empty;
			}
		}
		
		/// <summary>
		/// Returns the exports format, that is supported by the ExportProvider.
		/// </summary>
		public virtual FormatEnum Format
		{
			get
			{
				return FormatEnum.Unknown;
			}
		}

		/// <summary>
		/// Shows whether or not ExportProvider whether exporting document to pdf under
		/// autobookmark mode.
		/// </summary>
		public virtual bool CanExportOutline
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Shows ableness to export not whole document, but only some part of it.
		/// </summary>
		public virtual bool CanExportSomePages
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Shows ableness to set special options for export.
		/// </summary>
		public virtual bool CanShowOptions
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Class of options dialog. This dialog is used in printpreview.
		/// </summary>
		public virtual Type OptionsFormClass
		{
			get
			{
				return null;
			}
		}

		/// <summary>
		/// Returns unique FormatKey of the ExportProvider, which is used for
		/// saving and loading settings.
		/// </summary>
		public virtual string FormatKey
		{
			get
			{
				return GetType().Name;
			}
		}
	}
}
