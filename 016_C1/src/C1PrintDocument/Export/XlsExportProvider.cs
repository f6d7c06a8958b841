using System;
using C1.C1PrintDocument.Export;
using System.Drawing.Imaging;
using C1.ZenraFen;
using System.Windows.Forms;
using System.Drawing.Printing;

namespace C1.C1PrintDocument.Export
{
	/// <summary>
	/// Exporter provider for xls format.
	/// </summary>
	public class XlsExportProvider : MetafileExportProvider
	{
		/// <summary>
		/// Constructs a new exporter provider.
		/// </summary>
		public XlsExportProvider()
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
			return new XlsExporter();
		}

		/// <summary>
		/// Returns Unknown: the formats have no value for xls files.
		/// </summary>
		public override C1.C1PrintDocument.Export.FormatEnum Format
		{
			get { return C1.C1PrintDocument.Export.FormatEnum.Unknown; }
		}

		/// <summary>
		/// Returns name of the file type.
		/// </summary>
		public override string FormatName
		{
			get { return C1.Util.Localization.Localizer.Get("Microsoft Excel"); }
		}

		/// <summary>
		/// Returns default extension for this format.
		/// </summary>
		public override string DefaultExtension
		{
			get { return "xls"; }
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
			get { return typeof(XlsOptionsForm); }
		}
		#endregion
	}
}
