using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using C1.C1PrintDocument.Util;
using C1.C1Rtf;
using C1.Util;

namespace C1.C1PrintDocument.Export
{
	/// <summary>
	/// Exporter provider for rtf format.
	/// </summary>
	public class RtfExportProvider : MetafileExportProvider
	{
		/// <summary>
		/// Constructs a new exporter provider.
		/// </summary>
		public RtfExportProvider()
		{
		}

		#region IExportProvider implementation
		/// <summary>
		/// Creates instance of exporter with default settings.
		/// <para>This exporter does not support document info.</para>
		/// </summary>
		/// <returns>Exporter.</returns>
		public override IExporter NewExporter()
		{
			return new RtfExporter();
		}

		/// <summary>
		/// Returns RtfFormat value.
		/// </summary>
		public override C1.C1PrintDocument.Export.FormatEnum Format
		{
			get { return C1.C1PrintDocument.Export.FormatEnum.RTF; }
		}

		/// <summary>
		/// Returns name of the file type.
		/// </summary>
		public override string FormatName
		{
			get { return C1.Util.Localization.Localizer.Get("Rich Text Format"); }
		}

		/// <summary>
		/// Returns default extension for this format.
		/// </summary>
		public override string DefaultExtension
		{
			get { return "rtf"; }
		}

		/// <summary>
		/// Returns false since outline is not supported.
		/// </summary>
		public override bool CanExportOutline
		{
			get { return false; }
		}

		/// <summary>
		/// Returns settings dialog class.
		/// </summary>
		public override Type OptionsFormClass
		{
			get { return typeof(RtfOptionsForm); }
		}
		#endregion
	}

	/// <summary>
	/// Exporter that converts a <see cref="C1.C1PrintDocument.RenderDocument"/> to a <b>Rich Text Format</b> file.
	/// <para>This class does not perform the actual conversion and is used by
	/// the <see cref="C1.C1PrintDocument.Export.RtfExportProvider"/> class.</para>
	/// </summary>
	public class RtfExporter : MetafileExporter
	{
		private RtfDocument m_RtfWriter = null;
		private bool m_bPreview = false;
		private C1Hyperlink m_Hyperlink = null;

		/// <summary>
		/// Constructs a new exporter.
		/// </summary>
		public RtfExporter() : base()
		{
		}

		#region MetafileExporter implementation
		/// <summary>
		/// Returns set of supported document info fields.
		/// </summary>
		/// <returns></returns>
		protected override C1.C1PrintDocument.DocumentInfoFields GetSupportedDocumentInfoFields()
		{
			return DocumentInfoFields.Title |
				DocumentInfoFields.Author |
				DocumentInfoFields.Operator |
				DocumentInfoFields.Manager |
				DocumentInfoFields.Company |
				DocumentInfoFields.Subject |
				DocumentInfoFields.Comment |
				DocumentInfoFields.CreationTime |
				DocumentInfoFields.RevisionTime |
				DocumentInfoFields.Creator |
				DocumentInfoFields.Keywords;
		}

		/// <summary>
		/// Copies properties specidic for the exporter to options dialog.
		/// </summary>
		protected override void CopyPropertiesToOptionsDialog(C1BaseExportDialog dialog)
		{
			base.CopyPropertiesToOptionsDialog(dialog);
			RtfOptionsDialog settingsDialog = (RtfOptionsDialog)dialog;
			settingsDialog.Preview = Preview;
		}

		/// <summary>
		/// Copies properties specidic for the exporter from options dialog.
		/// </summary>
		protected override void CopyPropertiesFromOptionsDialog(C1BaseExportDialog dialog)
		{
			base.CopyPropertiesFromOptionsDialog(dialog);
			RtfOptionsDialog settingsDialog = (RtfOptionsDialog)dialog;
			this.Preview = settingsDialog.Preview;
		}

		/// <summary>
		/// Creates instance of specific options dialog.
		/// </summary>
		/// <returns></returns>
		protected override C1BaseExportDialog CreateOptionsDialog()
		{
			return new RtfOptionsDialog(OptionsFormClassName);
		}

		/// <summary>
		/// Adds a page to the exproted file.
		/// </summary>
		/// <param name="metafile">Page metafile.</param>
		/// <param name="size">Real page size, not taking into account resolution.</param>
		/// <param name="pageIdx">Page index (0-based).</param>
		/// <param name="pageCount">Total number of pages.</param>
		/// <param name="pageSettings">Specifies the size and orientation of the page.</param>
		protected override void InternalAddPage(Metafile metafile, SizeF size, int pageIdx, int pageCount, PageSettings pageSettings)
		{
			// Every page but the first starts with a page break, so no empty leading page is
			// written.
			if( pageIdx > 0 )
				m_RtfWriter.StartNewPage();

			m_RtfWriter.PageSize = size;
			// Without metafile info the page is drawn with no record hook; with it, EMF+ records
			// pass through the hyperlink handler and are drawn at the info's point size.
			if( m_MetafileInfo == null )
			{
				m_RtfWriter.RecordCallback = null;
				m_RtfWriter.DrawMetafile(metafile);
			}
			else
			{
				m_RtfWriter.RecordCallback = new RtfDocument.MetafileRecordHandler(OnOutEMFPlusData);
				m_RtfWriter.DrawMetafile(metafile, 
					new RectangleF(0, 0, m_MetafileInfo.WidthPoints, m_MetafileInfo.HeightPoints));
			}
		}

		/// <summary>
		/// Сonverts each added page to the metafile.
		/// </summary>
		/// <remarks>Called by the <see cref="MetafileExporter.Export()"/>.</remarks>
		protected override void InternalExport()
		{
			m_RtfWriter = new RtfDocument();

			try
			{
				DoExport();

				// copy existing document info to rtf:
				string strValue;
				strValue = this.DocumentInfo.Creator;
				// Creator goes to the writer's Title property, not to DocumentInfo. Empty or null
				// values are skipped so the writer keeps its own defaults.
				if( strValue != null && strValue.Length>0 )
					m_RtfWriter.Title = strValue;

				strValue = this.DocumentInfo.Title;
				if( strValue != null && strValue.Length>0 )
					m_RtfWriter.DocumentInfo.Title = strValue;

				strValue = this.DocumentInfo.Author;
				if( strValue != null && strValue.Length > 0 )
					m_RtfWriter.DocumentInfo.Author = strValue;

				strValue = this.DocumentInfo.Operator;
				if( strValue != null && strValue.Length > 0 )
					m_RtfWriter.DocumentInfo.Operator = strValue;

				// Dates are copied unconditionally, even when unset.
				DateTime dateTime = this.DocumentInfo.CreationTime;
				m_RtfWriter.DocumentInfo.CreationTime = dateTime;

				dateTime = this.DocumentInfo.RevisionTime;
				m_RtfWriter.DocumentInfo.RevisionTime = dateTime;

				strValue = this.DocumentInfo.Subject;
				if( strValue != null && strValue.Length > 0 )
					m_RtfWriter.DocumentInfo.Subject = strValue;

				string[] arrStrValue = this.DocumentInfo.Keywords;
				if( arrStrValue != null && arrStrValue.Length > 0 )
					m_RtfWriter.DocumentInfo.Keywords = arrStrValue;

				strValue = this.DocumentInfo.Company;
				if( strValue != null && strValue.Length > 0 )
					m_RtfWriter.DocumentInfo.Company = strValue;

				strValue = this.DocumentInfo.Manager;
				if( strValue != null && strValue.Length > 0 )
					m_RtfWriter.DocumentInfo.Manager = strValue;

				strValue = this.DocumentInfo.Comment;
				if( strValue != null && strValue.Length > 0 )
					m_RtfWriter.DocumentInfo.Comment = strValue;

				m_RtfWriter.WriteFile(OutputFileName);
				// Preview opens the written file with its associated application.
				if( m_bPreview )
					System.Diagnostics.Process.Start(OutputFileName);
			}
			finally
			{
				// The writer is dropped even when export fails, so each InternalExport starts
				// fresh.
				m_RtfWriter = null;
			}
		}
		/// <summary>
		/// Gets a corresponding provider for the exporter.
		/// </summary>
		public override IExportProvider ExportProvider
		{
			get { return ExportProviders.AvailableProviders[typeof(RtfExportProvider)]; }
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
		/// Processes EMF+ records in RTF generation
		/// </summary>
		private bool OnOutEMFPlusData(RtfDocument converter, RtfMetafileRenderer renderer, EmfPlusRecordType emfPlusRecordType, int nFlags, System.IO.BinaryReader br)
		{
			bool bHandle = false;
			switch( emfPlusRecordType )
			{
				case EmfPlusRecordType.EmfGdiComment:
					{
						// Comment layout is a byte size, then a 32-bit signature, then
						// signature-specific data.
						br.ReadInt32();	// size of the comment data in bytes
						uint uiSignature = br.ReadUInt32();

						switch( uiSignature )
						{
							// This signature starts a hyperlink. A scaled rectangle comes first,
							// then a character count and that many UTF-16 characters, hence 2
							// bytes each.
							case 0x88880002:
								{
									renderer.ReadScaledRectangle(br);

									int nAnsiStringSize = br.ReadInt32();
									byte[] arrByte = br.ReadBytes(2 * nAnsiStringSize);
									String strAnsiString = Encoding.Unicode.GetString(arrByte);
									// A marker that cannot be parsed clears the current hyperlink,
									// so the later end marker changes nothing.
									try
									{
										m_Hyperlink = C1Hyperlink.Parse(strAnsiString);
										converter.ShapeName = m_Hyperlink.PdfURL;
									}
									catch
									{
										m_Hyperlink = null;
									}
								}
								bHandle = true;
								break;
							// This signature ends a hyperlink. The shape name is cleared only if a
							// link was successfully started.
							case 0x88880003:
								{
									if( m_Hyperlink != null )
									{
										converter.ShapeName = null;
									}
								}
								bHandle = true;
								break;
						}
					}
					break;
			}
			// Returns true only for the two hyperlink signatures; every other record is reported
			// as not handled.
			return bHandle;
		}
		#endregion
	}
}
