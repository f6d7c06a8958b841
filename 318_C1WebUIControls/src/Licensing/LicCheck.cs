// LicCheck: stands in no part; written here from its callers. Every control asks it at PreRender whether its
// licence check passed (a licence, or a page put off on the local host), and writes its comment before its markup.
using System;
using System.ComponentModel;
using System.Reflection;
using System.Web.UI;

namespace C1.Web.UI.Controls.Licensing
{
	internal static class LicCheck
	{
		/// <summary>
		/// Refuses to render an unlicensed control on a served page; the design surface shows it as it is.
		/// </summary>
		internal static void OnPreRenderCheckLicense(bool productLicensed, Page page, Control control)
		{
			if (productLicensed || page == null || Utils.Common.IsDesignMode)
			{
				return;
			}
			throw new LicenseException(control.GetType(), control,
				"No valid licence was found for " + control.GetType().FullName + ".");
		}

		/// <summary>
		/// Writes the comment that names the assembly and its version before a control's markup.
		/// </summary>
		internal static void RenderLicenseWebComment(HtmlTextWriter writer, bool isDesignMode)
		{
			if (isDesignMode)
			{
				return;
			}
			AssemblyName name = typeof(LicCheck).Assembly.GetName();
			writer.Write("<!-- " + name.Name + " " + name.Version + " -->");
		}
	}
}
