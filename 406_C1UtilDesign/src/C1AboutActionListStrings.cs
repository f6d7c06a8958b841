/*
 * Supplies two localizable captions for an About action, each fetched from StringsManager by
 * passing the current property getter together with an English fallback text.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Reflection;
using System.Security.Policy;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using C1.Win.Localization;

namespace C1.Util.Design
{
	public static class C1AboutActionListStrings
	{
		public static string About
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "About..."); }
		}

		public static string Description
		{
			// The fallback holds a {0} format item, which must be filled in before display.
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "About {0}..."); }
		}
	}

}
