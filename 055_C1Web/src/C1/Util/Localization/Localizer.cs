// The grid's localizer, which no part declares: written from its callers (the grid, its columns, its data binder
// and its designer forms). The part ships no translation tables, so a text is its own translation, a category or
// description keeps the text its attribute gives, and a form keeps the texts its designer gave it. The callers name
// one operation under several names (GetString, Text, jh; Localize, Translate, ji for a form).
using System;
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

		internal static string Text(string key)
		{
			return GetString(key);
		}

		internal static string jh(string key)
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

		internal static void Translate(Control ctl, IContainer components)
		{
			Localize(ctl, components);
		}

		internal static void ji(Control ctl, IContainer components)
		{
			Localize(ctl, components);
		}
	}

	/// <summary>
	/// The lookup behind the localized category and description attributes (linked from 101_C1Win): no table ships,
	/// so nothing is found and each attribute keeps its own text.
	/// </summary>
	internal static class LocalizationLookup
	{
		internal static string GetCategory(string key)
		{
			return null;
		}

		internal static string GetDescription(string key)
		{
			return null;
		}
	}

	/// <summary>
	/// The English text of a member, for the localization tables that would translate it (none ship here).
	/// </summary>
	[AttributeUsage(AttributeTargets.All)]
	internal class TextAttribute : Attribute
	{
		public TextAttribute(string text)
		{
			Text = text;
		}

		public string Text { get; private set; }
	}
}
