// LicCheck: stands in no part; written here from its callers (the extenders ask it at PreRender whether their
// licence check passed, and write its comment before their markup), as 318_C1WebUIControls' LicCheck does.
using System.ComponentModel;
using System.Reflection;
using System.Web.UI;

namespace C1.Web.Wijmo.Extenders.Licensing
{
	internal static class LicCheck
	{
		/// <summary>Refuses an unlicensed extender on a served page; the design surface shows it as it is.</summary>
		internal static void OnPreRenderCheckLicense(bool productLicensed, Page page, Control control)
		{
			if (productLicensed || page == null || control.Site != null && control.Site.DesignMode)
			{
				return;
			}
			throw new LicenseException(control.GetType(), control,
				"No valid licence was found for " + control.GetType().FullName + ".");
		}

		/// <summary>Writes the comment that names the assembly and its version.</summary>
		internal static void RenderLicenseWebComment(HtmlTextWriter writer)
		{
			AssemblyName name = typeof(LicCheck).Assembly.GetName();
			writer.Write("<!-- " + name.Name + " " + name.Version + " -->");
		}
	}
}
