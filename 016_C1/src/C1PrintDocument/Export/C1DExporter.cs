using System.Windows.Forms;
using C1.C1PrintDocument.Util;

namespace C1.C1PrintDocument.Export
{
	/// <summary>
	/// C1D(C1PrintDocument document) exporter. 
	/// </summary>
	public class C1dExporter : Exporter
	{
		C1DocEngine docEngine = null;

		/// <summary>
		/// Initializes the Exporter instance.
		/// </summary>
		public C1dExporter()
		{
		}

		/// <summary>
		/// C1dExporter doesn't show options dialog. Always returns true.
		/// </summary>
		/// <returns>True.</returns>
		public override bool ShowOptionsDialog()
		{
			return true;
		}

		/// <summary>
		/// Saves exporting document.
		/// </summary>
		public override void Export()
		{
			docEngine.Save(OutputFileName);
		}

		/// <summary>
		/// Returns C1dExportProvider of this Exporter.
		/// </summary>
		public override IExportProvider ExportProvider
		{
			get
			{
				return ExportProviders.AvailableProviders[typeof(C1dExportProvider)];
			}
		}

		/// <summary>
		/// Exporting document. Can be C1DocEngine or C1PrintDocument 
		/// (its DocEngine is saved).
		/// </summary>
		public override object Document
		{
			get
			{
				return docEngine;
			}
			set
			{
				if (value is C1DocEngine)
					docEngine = value as C1DocEngine;
				else if (value is C1PrintDocument)
					docEngine = (value as C1PrintDocument).DocEngine;
				else
					docEngine = null;
			}
		}
	}
}
