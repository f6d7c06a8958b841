using System;
using System.Text;
using C1.ZenraFen;
using System.Drawing.Imaging;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Drawing.Printing;
using C1.C1PrintDocument.DocEngine;
using C1.C1PrintDocument;

namespace C1.C1PrintDocument.Export
{
	/// <summary>
	/// Exporter that converts a <see cref="C1.C1PrintDocument.RenderDocument"/> to an <b>Excel</b> file.
	/// <para>This class does not perform the actual conversion and is used by
	/// the <see cref="C1.C1PrintDocument.Export.XlsExportProvider"/> class.</para>
	/// </summary>
	public class XlsExporter : MetafileExporter
	{
		private BookRenderer m_Rtf2Xls = null;
		private bool m_bPreview = false;
		private float m_fFontDegree = -1;
		private bool m_bAutoConvert = true;
		private int m_nTolerance = 4;
		private BookContentEnum m_eBookContent = BookContentEnum.Auto;
		private bool m_bOnePagePerSheet = true;
		private C1Hyperlink m_Hyperlink = null;

		/// <summary>
		/// Constructs a new exporter.
		/// </summary>
		public XlsExporter() : base()
		{
		}

		#region MetafileExporter implementation
		/// <summary>
		/// Returns set of supported document info fields.
		/// </summary>
		/// <returns></returns>
		protected override C1.C1PrintDocument.DocumentInfoFields GetSupportedDocumentInfoFields()
		{
			return DocumentInfoFields.None;
		}

		/// <summary>
		/// Copies properties specidic for the exporter to options dialog.
		/// </summary>
		protected override void CopyPropertiesToOptionsDialog(C1BaseExportDialog dialog)
		{
			base.CopyPropertiesToOptionsDialog(dialog);
			XlsOptionsDialog settingsDialog = (XlsOptionsDialog)dialog;
			settingsDialog.Preview = Preview;
			settingsDialog.BookContent = BookContent;
			settingsDialog.AutoConvert = AutoConvert;
			settingsDialog.FontDegree = FontDegree;
			settingsDialog.Tolerance = Tolerance;
			settingsDialog.OnePagePerSheet = OnePagePerSheet;
		}

		/// <summary>
		/// Copies properties specidic for the exporter from options dialog.
		/// </summary>
		protected override void CopyPropertiesFromOptionsDialog(C1BaseExportDialog dialog)
		{
			base.CopyPropertiesFromOptionsDialog(dialog);
			XlsOptionsDialog settingsDialog = (XlsOptionsDialog)dialog;
			this.Preview = settingsDialog.Preview;
			this.BookContent = settingsDialog.BookContent;
			this.AutoConvert = settingsDialog.AutoConvert;
			this.FontDegree = settingsDialog.FontDegree;
			this.Tolerance = settingsDialog.Tolerance;
			this.OnePagePerSheet = settingsDialog.OnePagePerSheet;
		}

		/// <summary>
		/// Creates instance of specific options dialog.
		/// </summary>
		/// <returns></returns>
		protected override C1BaseExportDialog CreateOptionsDialog()
		{
			return new XlsOptionsDialog(OptionsFormClassName);
		}

		/// <summary>
		/// Adds a page to the exported file.
		/// </summary>
		/// <param name="metafile">Page metafile.</param>
		/// <param name="size">Real page size, not taking into account resolution.</param>
		/// <param name="pageIdx">Page index (0-based).</param>
		/// <param name="pageCount">Total number of pages.</param>
		/// <param name="pageSettings">Specifies the size and orientation of the page.</param>
		protected override void InternalAddPage(Metafile metafile, SizeF size, int pageIdx, int pageCount, PageSettings pageSettings)
		{
			// Pages after the first commit the previous page before drawing the next one.
			if( pageIdx > 0 )
				m_Rtf2Xls.CommitPage();
			if( pageSettings != null )
				m_Rtf2Xls.ApplyPageSettings(pageSettings);

			if( m_MetafileInfo == null )
			{
				m_Rtf2Xls.recordCallback = null;
				// Without metafile info the page is drawn fitted. With it, the page is drawn at
				// the info's point size with the hyperlink hook attached.
				m_Rtf2Xls.DrawMetafileFitted(metafile);
			}
			else
			{
				m_Rtf2Xls.recordCallback = new BookRenderer.RecordCallback(OnOutEMFPlusData);
				m_Rtf2Xls.DrawMetafile(metafile,
					new RectangleF(0, 0, m_MetafileInfo.WidthPoints, m_MetafileInfo.HeightPoints));
			}

			// In one-page-per-sheet mode each page builds its own sheet; otherwise a single sheet
			// is built after all pages are added.
			if (OnePagePerSheet)
				m_Rtf2Xls.BuildSheet();
		}

		/// <summary>
		/// Сonverts each added page to the metafile.
		/// </summary>
		/// <remarks>Called by the <see cref="MetafileExporter.Export()"/>.</remarks>
		protected override void InternalExport()
		{
			m_Rtf2Xls = new BookRenderer();
			// All options are pushed to the renderer before pages are added, because
			// InternalAddPage relies on them.
			m_Rtf2Xls.FontSizeOffset = m_fFontDegree;
			m_Rtf2Xls.DetectValueTypes = m_bAutoConvert;
			m_Rtf2Xls.ContentType = m_eBookContent;
			m_Rtf2Xls.Tolerance = m_nTolerance;
			m_Rtf2Xls.IsLayoutEnabled = m_bOnePagePerSheet;

			string strValue;
			// The author, if present, is used as the renderer's FileName.
			strValue = this.DocumentInfo.Author;
			if( strValue != null && strValue.Length > 0 )
				m_Rtf2Xls.FileName = strValue;


			try
			{
				DoExport();

				if (!OnePagePerSheet)
					m_Rtf2Xls.BuildSheet();

				m_Rtf2Xls.SaveWorkbook(OutputFileName);
				if (m_bPreview)
					System.Diagnostics.Process.Start(OutputFileName);
			}
			finally
			{
				m_Rtf2Xls = null;
			}
		}
		/// <summary>
		/// Gets a corresponding provider for the exporter.
		/// </summary>
		public override IExportProvider ExportProvider
		{
			get { return ExportProviders.AvailableProviders[typeof(XlsExportProvider)]; }
		}

		/// <summary>
		/// Gets or sets whether the document should be opened for viewing after it is exported.
		/// </summary>
		public bool Preview
		{
			get { return m_bPreview; }
			set { m_bPreview = value; }
		}

		/// <summary>
		/// Gets or sets the strategy for processing book content.
		/// </summary>
		public BookContentEnum BookContent
		{
			get { return m_eBookContent; }
			set { m_eBookContent = value; }
		}

		/// <summary>
		/// Gets or sets the amount by which the font size of exported text is increased or decreased.
		/// <para>Range: -3.5 to 2.5. The default value is -1.</para>
		/// </summary>
		/// <exception cref="ArgumentException">Value must be from [-3.5] to [2.5]</exception>
		public float FontDegree
		{
			get { return m_fFontDegree; }
			set
			{
				// Values outside -3.5 to 2.5 are rejected and the previous value is kept.
				if (value < -3.5f || value > 2.5f)
					throw new System.ArgumentException("Value must be from [-3.5] to [2.5]", "FontDegree");

				m_fFontDegree = value;
			}
		}

		/// <summary>
		/// Specifies whether to use auto convert. The default is "true".
		/// </summary>
		public bool AutoConvert
		{
			get { return m_bAutoConvert; }
			set { m_bAutoConvert = value; }
		}

		/// <summary>
		/// Gets or sets the tolerance used when laying out the content.
		/// <para>Range: 0 to 10. The default value is 4.</para>
		/// </summary>
		/// <exception cref="ArgumentException">Value must be from [0] to [10]</exception>
		public int Tolerance
		{
			get { return m_nTolerance; }
			set
			{
				// Values outside 0 to 10 are rejected.
				if (value < 0 || value > 10)
					throw new System.ArgumentException("Value must be from [0] to [10]", "Tolerance");
				m_nTolerance = value;
			}
		}

		/// <summary>
		/// Gets or sets whether use one page per sheet strategy.
		/// </summary>
		public bool OnePagePerSheet
		{
			get { return m_bOnePagePerSheet; }
			set { m_bOnePagePerSheet = value; }
		}

		/// <summary>
		/// Processes EMF+ records in XLS generation
		/// </summary>
		private bool OnOutEMFPlusData(BookRenderer converter, FieldPainter renderer, EmfPlusRecordType emfPlusRecordType, int nFlags, System.IO.BinaryReader br)
		{
			bool bHandle = false;
			switch (emfPlusRecordType)
			{
				case EmfPlusRecordType.EmfGdiComment:
					{
						br.ReadInt32();	// size of the comment data in bytes
						uint uiSignature = br.ReadUInt32();

						switch (uiSignature)
						{
							// A hyperlink start sets the link URL as the renderer's Title until
							// the matching end marker clears it.
							case 0x88880002:
								{
									renderer.ReadScaledRectangle(br);

									int nAnsiStringSize = br.ReadInt32();
									byte[] arrByte = br.ReadBytes(2 * nAnsiStringSize);
									String strAnsiString = Encoding.Unicode.GetString(arrByte);
									try
									{
										m_Hyperlink = C1Hyperlink.Parse(strAnsiString);
										converter.Title = m_Hyperlink.PdfURL;
									}
									catch
									{
										m_Hyperlink = null;
									}
								}
								bHandle = true;
								break;
							case 0x88880003:
								{
									if (m_Hyperlink != null)
									{
										converter.Title = null;
									}
								}
								bHandle = true;
								break;
						}
					}
					break;
			}
			return bHandle;
		}
		#endregion
	}
}
