using System.Text;
using System.Windows.Forms;
using C1.Util.Localization;
using C1.C1PrintDocument.Util;

namespace C1.C1PrintDocument.Export
{
	/// <summary>
	/// Implementation of IExportProvider for C1DExporter.
	/// </summary>
	public class C1dExportProvider : ExportProvider
	{
		/// <summary>
		/// Initializes the ExportProvider instance.
		/// </summary>
		public C1dExportProvider() : base()
		{
		}

		/// <summary>
		/// Implementation of the ExportProvider's NewExporter method.
		/// </summary>
		/// <returns>New instance of the C1dExporter class.</returns>
		public override IExporter NewExporter()
		{
			return new C1dExporter();
		}

		/// <summary>
		/// C1dExportProvider can export objects of C1DocEngine and C1PrintDocument classes.
		/// </summary>
		public override bool CanExportDocumentObject(object o)
		{
			if (o is C1DocEngine)
				return true;

			if (o is C1PrintDocument)
				return true;

			return false;
		}

		/// <summary>
		/// Provider can export only one object - file in Beldator format.
		/// </summary>
		public override FormatEnum Format
		{
			get
			{
				return FormatEnum.C1D;
			}
		}

		/// <summary>
		/// "C1PrintDocument documents" string.
		/// </summary>
		public override string FormatName
		{
			get
			{
				return Localizer.GetString("C1PrintDocument documents");
			}
		}

		/// <summary>
		/// "c1d" string.
		/// </summary>
		public override string DefaultExtension
		{
			get
			{
				return "c1d";
			}
		}

		/// <summary>
		/// Returns true.
		/// </summary>
		public override bool CanExportOutline
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Returns false: the exporter saves the whole document's engine.
		/// </summary>
		public override bool CanExportSomePages
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Returns false.
		/// </summary>
		public override bool CanShowOptions
		{
			get
			{
				return false;
			}
		}
}
}
