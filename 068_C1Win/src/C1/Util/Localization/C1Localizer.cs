// Written from its callers (no part of this chart holds it): the string lookup of the chart's designer buttons and
// forms (285, 070, 071). It hands the lookup to the chart's localization manager (234's LocalizationManager), which
// answers the translation for the current UI culture or the text itself, and localizes a form's controls through it.
using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Util.Localization
{
	internal static class C1Localizer
	{
		internal static string GetString(string key)
		{
			return LocalizationManager.GetString(key);
		}

		internal static void LocalizeForm(Control form, IContainer components)
		{
			LocalizationManager.ApplyLocalization(form, components);
		}
	}
}
