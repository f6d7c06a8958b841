using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Windows.Forms;


using C1.C1PrintDocument;
using C1.C1PrintDocument.Util;
using C1.C1PrintDocument.DocEngine.Render;

namespace C1.C1PrintDocument.Export
{
	/// <summary>
	/// A base abstract class for metafile exporters. This class provides a fields and methods,
	/// specific for exports to metafile formats.
	/// </summary>
	public abstract class MetafileExporter : Exporter
	{
		private C1DocEngine						m_DocEngine = null;
		private IEnumerable						m_PageImagesDocument = null;
		private bool								m_ShowOptions = true;
		protected C1MetafileInfo					m_MetafileInfo = null;
		
		/// <summary>
		/// Initializes a new instance of the <b>MetafileExporter</b> class
		/// </summary>
		public MetafileExporter()
		{
		}

		/// <summary>
		/// Lets the host report progress and cancel. A cancel request is raised as
		/// CancelledException, which unwinds the page loops. The finally blocks in those loops
		/// still dispose the metafile being rendered.
		/// </summary>
		protected virtual void LongOp()
		{
			if(OnLongOpInProgressProvider != null)
			{
				bool bCancel;
				OnLongOpInProgressProvider.OnLongOpInProgress(out bCancel);
				if (bCancel) throw new CancelledException();
			}
		}

		/// <summary>
		/// Performs the actual export process.
		/// </summary>
		protected void DoExport()
		{
			if (m_DocEngine != null)
			{
				ExportDocEnginePages();
			}
			else // m_PageImagesDocument
			{
				ExportPageImages();
			}
		}
 
		protected virtual void ExportDocEnginePages()
		{
			int pageIdx = 0;
			DocEngine.Render.Page docPage;
			Metafile metafile;
			string printerName;
			foreach(DocEngine.Render.Page page in m_DocEngine.RenderTree.Pages)
			{
				LongOp();

				docPage = page;

				// finding best printer for drawing
				if (C1PrintDocument.UsePrinterDC)
					printerName = GraphicsUtil.FindOptimalPrinter();
				else
					printerName = null;

				metafile = FileUtil.MakePageMetafile(docPage, null, null, DocumentDrawMode.ShowControls | DocumentDrawMode.Export, printerName);
				try
				{
					// LongOp runs a second time after the page is rendered, so a cancel can land
					// between rendering and writing. The finally below disposes the rendered
					// metafile in either case.
					LongOp();
					AddPage(metafile, page.PageSizeInPoints, pageIdx++, m_DocEngine.RenderTree.Pages.Count, docPage.PageSettings);
				}
				finally
				{
					if (metafile!= null)
						metafile.Dispose();
				}
			}
		}

		protected virtual void ExportPageImages()
		{
			int pageIdx = 0;

			// Calculate total page count
			int totalPageCount = 0;
			// The sequence is enumerated twice, once to count and once to export, because the file
			// naming needs the total page count. It must yield the same pages on both passes.
			foreach(Metafile img in m_PageImagesDocument)
			{
				totalPageCount++;
			}

			pageIdx = 0;
			foreach(Metafile img in m_PageImagesDocument)
			{
				LongOp();

				// These images belong to the enumerable and are not disposed here, unlike the
				// rendered pages above.
				AddPage(img, GraphicsUtil.CalcImageSizeInPoints(img), pageIdx++, totalPageCount, null);
			}
		}

		protected virtual void AddPage(Metafile metafile, SizeF size, int pageIdx, int pageCount, PageSettings pageSettings)
		{
			// Get metafile info
			C1MetafileInfoReader r = new C1MetafileInfoReader();
			try
			{
				// This is replaced for every page before InternalAddPage, so subclasses always see
				// the info for the current page.
				m_MetafileInfo = r.ReadMetafileInfo(metafile);
			}
			finally
			{
				r.Dispose();
			}

			InternalAddPage(metafile, size, pageIdx, pageCount, pageSettings);
		}

		protected abstract void InternalAddPage(Metafile metafile, SizeF size, int pageIdx, int pageCount, PageSettings pageSettings);

		public override void Export()
		{
			// When the options dialog is cancelled, nothing is exported.
			if (m_ShowOptions && !ShowOptionsDialog()) return;
			InternalExport();
			m_MetafileInfo = null;
		}

		protected abstract void InternalExport();

		#region Export properties
		
		public override object Document
		{
			get
			{
				if (m_DocEngine != null)
					return m_DocEngine;
				else // m_PageImagesDocument
					return m_PageImagesDocument;
			}
			set
			{
				// Null clears both sources, and each recognized type clears the other source. An
				// enumerable the provider rejects, or any other type, leaves both unchanged.
				if (value == null)
				{
					m_DocEngine = null;
					m_PageImagesDocument = null;
				}
				else if (value is C1DocEngine)
				{
					m_DocEngine = value as C1DocEngine;
					m_PageImagesDocument = null;
				}
				else if (value is C1PrintDocument)
				{
					m_DocEngine = ((C1PrintDocument)value).DocEngine;
					m_PageImagesDocument = null;
				}
				else if (value is PrintDocument)
				{
					// The print document is converted to metafiles here, on assignment, not when
					// Export runs.
					m_PageImagesDocument = PrintDocumentToMetafiles(value as PrintDocument);
					m_DocEngine = null;
				}
				else if (value is IEnumerable)
				{
					if (ExportProvider.CanExportDocumentObject(value))
					{
						m_PageImagesDocument = value as IEnumerable;
						m_DocEngine = null;
					}
				}
			}
		}

		
		/// <summary>
		/// A boolean property which determines whether to show export options dialog.
		/// </summary>
		public override bool ShowOptions
		{
			get { return m_ShowOptions; }
			set { m_ShowOptions = value; }
		}
		
		/// <summary>
		/// Gets the text of an exception raised during last export as a <see cref="System.String"/>
		/// </summary>
		/// <value>
		/// If successful export is performed (<see cref="System.Exception"/> is not raised),
		/// gets <see cref="System.String.Empty"/> (<B>String.Empty</B> in Visual Basic). Otherwize
		/// text of raised exception.
		/// </value>
		public override String LastErrorText
		{
			get { return String.Empty; }
		}

		#endregion
	}
}
