using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Collections;
using C1.C1PrintDocument;
using System.IO;
using C1.C1PrintDocument.DocEngine.Src;
using C1.C1PrintDocument.Util;
using C1.Util;
using System.Drawing.Printing;

namespace C1.C1PrintDocument.Export
{
	/// <summary>
	/// Exporter that converts a set of metafiles into a <b>C1D</b> file.
	/// <para>The exporter does not perform the actual conversion and is used by the <see cref="MetafilesToC1dExportProvider"/>.</para>
	/// </summary>
	public class MetafilesToC1dExporter : Exporter
	{
		private IEnumerable m_Document = null;
		private String m_strDocName = null;

		/// <summary>
		/// Constructs a new MetafilesToC1dExporter using the default setting.
		/// </summary>
		public MetafilesToC1dExporter()
		{
		}

		private void LongOpInProgress(Object sender, LongOpInProgressArgs e)
		{
			if( OnLongOpInProgressProvider != null )
			{
				bool bCancel;
				OnLongOpInProgressProvider.OnLongOpInProgress(out bCancel);
				// Passes the provider's cancel request back to the engine; with no provider the
				// engine is never asked to cancel.
				e.CancelIfPossible = bCancel;
			}
		}

		#region Exporter implementation

		/// <summary>
		/// Do not show settings dialog and always return true.
		/// </summary>
		/// <returns></returns>
		public override bool ShowOptionsDialog()
		{
			return true;
		}

		/// <summary>
		/// Calls to the <see cref="ExportToC1d"/> method. 
		/// </summary>
		public override void Export()
		{
			ExportToC1d();
		}

		/// <summary>
		/// Export metafiles to C1d document.
		/// </summary>
		public bool ExportToC1d()
		{
			C1.C1PrintDocument.C1DocEngine engine = new C1.C1PrintDocument.C1DocEngine();
			engine.LongOpInProgress += new C1.Util.LongOpInProgressHandler(LongOpInProgress);
			DrawelRoot root = new DrawelRoot("root");
			root.Reflowable = false;

			// An empty or missing name falls back to the output file name without its extension;
			// otherwise the DocumentName value is used.
			if( m_strDocName == null || m_strDocName.Length == 0 )
				engine.Name = System.IO.Path.GetFileNameWithoutExtension(this.OutputFileName);
			else
				engine.Name = this.DocumentName;
			engine.SourceTree = root;

			SizeF sizeOld = SizeF.Empty;
			string strWidth = String.Empty, strHeight = String.Empty;
			int nCurrentPage = 0;
			foreach( Object o in m_Document )
			{
				// Items that are not metafiles are skipped and do not advance the page counter.
				System.Drawing.Imaging.Metafile itemMetafile = o as System.Drawing.Imaging.Metafile;
				if( itemMetafile != null )
				{
					SizeF sizeNew = ImageUtils.GetImageSizeMm(itemMetafile);
					// New page settings are emitted only when the size differs from the previous
					// metafile, so a run of same-size pages shares one settings block.
					if( sizeOld != sizeNew )
					{
						sizeOld = sizeNew;

						PageSettings settings = new PageSettings();
						settings.Landscape = false;
						settings.Margins = new Margins(0, 0, 0, 0);
						// Page size in millimetres becomes hundredths of an inch, rounded up. For
						// example, 210 mm / 25.4 * 100 = 826.77, which gives 827.
						settings.PaperSize = new PaperSize("Custom", (int)Math.Ceiling(sizeNew.Width / 25.4f * 100), (int)Math.Ceiling(sizeNew.Height / 25.4f * 100));

						// The first size goes on the root itself; later size changes insert a
						// new-page drawel carrying the new settings before the page area.
						if( nCurrentPage == 0 )
						{
							root.PageSettings = settings;
						}
						else
						{
							DrawelNewPage pageItem = new DrawelNewPage(String.Format("new_page_{0}", nCurrentPage));
							pageItem.PageSettings = settings;
							root.AppendChild(pageItem);
						}

						// Width and height strings are kept across iterations, so pages that do
						// not change size reuse the last values.
						strWidth = String.Format("{0}mm", sizeNew.Width);
						strHeight = String.Format("{0}mm", sizeNew.Height);
					}

					DrawelArea pageArea = new DrawelArea(String.Format("page_area_{0}", nCurrentPage));
					pageArea.Width = (RelLength)strWidth;
					pageArea.Height = (RelLength)strHeight;

					DrawelImage pageImage = new DrawelImage(String.Format("page_image_{0}", nCurrentPage));
					pageImage.Image = itemMetafile;
					pageImage.Width = (RelLength)strWidth;
					pageImage.Height = (RelLength)strHeight;

					pageArea.AppendChild(pageImage);
					root.AppendChild(pageArea);
					nCurrentPage++;
				}
			}

			// With no metafiles nothing is rendered or saved, and the method returns false.
			bool bRes = nCurrentPage>0;

			if( bRes )
			{
				engine.Render();
				bRes = engine.Save(this.OutputFileName);
			}
			// Removing with a new delegate instance works because delegate equality compares
			// target and method.
			engine.LongOpInProgress -= new C1.Util.LongOpInProgressHandler(LongOpInProgress);
			return bRes;
		}

		/// <summary>
		/// Gets a corresponding provider for the exporter.
		/// </summary>
		public override IExportProvider ExportProvider
		{
			get { return ExportProviders.AvailableProviders[typeof(MetafilesToC1dExportProvider)]; }
		}

		/// <summary>
		/// Gets or sets the Document to export.
		/// <para>The document to export is an IEnumerable containing any number of Metafile objects.</para>
		/// </summary>
		public override object Document
		{
			get { return m_Document; }
			set { m_Document = value as IEnumerable; }
		}

		/// <summary>
		/// Gets or sets the document's name.
		/// </summary>
		public String DocumentName
		{
			get { return m_strDocName; }
			set { m_strDocName = value; }
		}
		#endregion
	}
}
