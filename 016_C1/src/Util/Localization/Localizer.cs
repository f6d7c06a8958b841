// The print document's localizer, which no part declares: written from its callers (the export providers and their
// option forms, the style context, the workbook writer). The part ships no translation tables, so a text is its own
// translation and a form keeps the texts its designer gave it. The callers name one operation under several names
// (GetString, Get, eok, Localize(string); Localize, LocalizeForm, Load, Translate, UpdateControlContents for a form).
using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Util.Localization
{
	internal static class Localizer
	{
		// a constant text: the key itself, for the part holds no table
		internal static string GetString(string key)
		{
			return key;
		}

		internal static string Get(string key)
		{
			return GetString(key);
		}

		internal static string eok(string key)
		{
			return GetString(key);
		}

		internal static string Localize(string key)
		{
			return GetString(key);
		}

		// a form and its controls: each text through GetString
		internal static void Localize(Control ctl, IContainer components)
		{
			ctl.Text = GetString(ctl.Text);
			foreach (Control c in ctl.Controls)
				Localize(c, components);
		}

		internal static void LocalizeForm(Control ctl, IContainer components)
		{
			Localize(ctl, components);
		}

		internal static void Load(Control ctl, IContainer components)
		{
			Localize(ctl, components);
		}

		internal static void Translate(Control ctl, IContainer components)
		{
			Localize(ctl, components);
		}

		internal static void UpdateControlContents(Control ctl, IContainer components)
		{
			Localize(ctl, components);
		}
	}
}
