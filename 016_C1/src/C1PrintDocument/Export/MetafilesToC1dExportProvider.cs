using System.Drawing.Printing;

namespace C1.C1PrintDocument.Export
{
	/// <summary>
	/// Provides C1D representation of given document.
	/// </summary>
	public class MetafilesToC1dExportProvider : ExportProvider {
		public MetafilesToC1dExportProvider() : base() {}

		#region Overrides
		public override IExporter NewExporter() {
			return new MetafilesToC1dExporter();
		}

		/// <summary>
		/// Determines whether the given object (a print document or a list of metafiles) can be exported.
		/// </summary>
		public override bool CanExportDocumentObject(object o)	{
			// Accepts either a PrintDocument or an object that ObjectIsMetafilesList recognises;
			// anything else is rejected.
			return o is System.Drawing.Printing.PrintDocument || ObjectIsMetafilesList(o);
		}

		public override string FormatName {
			// The name is localized on each call, so it follows the current UI language.
			get { return C1.Util.Localization.Localizer.GetString("C1PrintDocument documents"); }
		}
		public override string DefaultExtension { get { return "c1d"; }	}
		public override bool CanExportOutline { get { return true;}	}
		public override bool CanExportSomePages { get { return true;} }
		/// <summary>
		/// False because this format has no options dialog.
		/// </summary>
		public override bool CanShowOptions	{ get { return false;} }
		#endregion
	}
}
