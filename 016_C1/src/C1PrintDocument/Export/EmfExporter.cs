/*
 * Writes each exported page to its own EMF file and can convert EMF+ metafiles to plain EMF first.
 * The inherited export loop calls InternalAddPage once per page. The EmfPlusToEmfOnly flag is
 * copied into the options dialog and back out through the two Copy overrides.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Windows.Forms;

using C1.C1PrintDocument;
using C1.C1PrintDocument.Util;
using C1.C1PrintDocument.DocEngine.Render;

namespace C1.C1PrintDocument.Export
{
	///<summary>Provides a class for exporting documents</summary>
	public class EmfExporter : MetafileExporter
	{
		// EMF-specific properties
		private bool		m_EmfPlusToEmfOnly = false;

		/// <summary>
		/// Initializes a new instance of the <b>EmfExporter</b> class
		/// </summary>
		public EmfExporter()
			: base()
		{
		}

		protected override void CopyPropertiesToOptionsDialog(C1BaseExportDialog dialog)
		{
			base.CopyPropertiesToOptionsDialog(dialog);
			// The cast assumes the dialog was made by CreateOptionsDialog, which always returns an
			// EmfOptionsDialog.
			EmfOptionsDialog dlg = (EmfOptionsDialog)dialog;
			dlg.EmfPlusToEmfOnly = EmfPlusToEmfOnly;
		}

		protected override void CopyPropertiesFromOptionsDialog(C1BaseExportDialog dialog)
		{
			base.CopyPropertiesFromOptionsDialog(dialog);
			EmfOptionsDialog dlg = (EmfOptionsDialog)dialog;
			EmfPlusToEmfOnly = dlg.EmfPlusToEmfOnly;
		}

		protected override C1BaseExportDialog CreateOptionsDialog()
		{
			return new EmfOptionsDialog(this.OptionsFormClassName);
		}

		protected override void InternalExport()
		{
			DoExport();
		}

		protected override void InternalAddPage(Metafile metafile, SizeF size, int pageIdx, int pageCount, PageSettings pageSettings)
		{
			String fileName;
			MetafileType type;

			// A single page keeps the output name; otherwise the 1-based page number goes before
			// the extension, so "report.emf" with pageIdx 0 of 3 becomes "report1.emf".
			if (pageCount == 1)
				fileName = Path.Combine(Path.GetDirectoryName(OutputFileName), String.Format("{0}{1}", Path.GetFileNameWithoutExtension(OutputFileName), Path.GetExtension(OutputFileName)));
			else
				fileName = Path.Combine(Path.GetDirectoryName(OutputFileName), String.Format("{0}{1}{2}", Path.GetFileNameWithoutExtension(OutputFileName), pageIdx +1, Path.GetExtension(OutputFileName)));

			type = metafile.GetMetafileHeader().Type;
			// Only EmfPlusDual and EmfPlusOnly metafiles are converted, and only when the flag is
			// set; plain EMF is written unchanged.
			if ((type == MetafileType.EmfPlusDual || type == MetafileType.EmfPlusOnly) && EmfPlusToEmfOnly)
			{
				Metafile stpmf = GraphicsUtil.ConvertToEmf(metafile);
				try
				{
					ImageUtils.WriteMetafileToFile(stpmf, fileName);
				}
				finally
				{
					// Only the converted copy is disposed here; the metafile passed in stays with
					// the caller.
					if (stpmf != null)
						stpmf.Dispose();
				}

				// Returning here keeps the unconverted metafile from being written over the
				// converted file.
				return;
			}

			// Write file
			ImageUtils.WriteMetafileToFile(metafile, fileName);
		}
		
		#region Export properties

		public override IExportProvider ExportProvider
		{
			get { return ExportProviders.AvailableProviders[typeof(EmfExportProvider)]; }
		}
		
		/// <summary>
		/// Gets or sets the value indicating whether convert to EmfOnly regardless of EmfPlus or EmfOnly EMFs are.
		/// </summary>
		public bool EmfPlusToEmfOnly
		{
			get
			{
				return m_EmfPlusToEmfOnly;
			}
			set
			{
				m_EmfPlusToEmfOnly = value;
			}
		}

		#endregion
	}
}
