// The preview's localizer, which no part declares: written from its callers (C1FindTextForm, FindDialog; the history
// options' C1Description) in the form
// of the suite's other localizers (C1.Util.Localization.C1Localizer). Its tables are filled on first use by
// JapaneseResources for the current UI culture; a text with no entry stays as it is.
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;

namespace PrintPreview.Util.Localization
{
	internal static class C1Localizer
	{
		private static Hashtable _htDesc;
		private static Hashtable _htCat;
		private static Hashtable _htGetStr;
		private static Hashtable _htForms;

		// the UI culture the tables were filled for: they are filled again when it changes
		private static string _cultureName;

		private static void InitTables()
		{
			_cultureName = CultureInfo.CurrentUICulture.Name;
			_htDesc = new Hashtable();
			_htCat = new Hashtable();
			_htGetStr = new Hashtable();
			_htForms = new Hashtable();
			JapaneseResources.AddJapaneseTranslations(_htDesc, _htCat, _htGetStr, _htForms, CultureInfo.CurrentUICulture.Name);
		}

		// a constant string: the key itself where the table has none
		internal static string GetString(string key)
		{
			if (_htGetStr == null || _cultureName != CultureInfo.CurrentUICulture.Name)
				InitTables();
			string s = (string)_htGetStr[key];
			return s != null ? s : key;
		}

		// a property's description: its translation where the table has one, else the text itself
		internal static string GetDescription(string key)
		{
			if (_htDesc == null || _cultureName != CultureInfo.CurrentUICulture.Name)
				InitTables();
			string s = (string)_htDesc[key];
			return s != null ? s : key;
		}

		// localizes a form (its text and its controls') with the table kept under the form's name
		internal static void LocalizeControl(Control ctl, IContainer components)
		{
			if (_htForms == null || _cultureName != CultureInfo.CurrentUICulture.Name)
				InitTables();
			Hashtable ht = (Hashtable)_htForms[ctl.Name];
			if (ht != null)
				LocalizeControl(ctl, ht);
		}

		private static void LocalizeControl(Control ctl, Hashtable ht)
		{
			string s = (string)ht[ctl.Text];
			if (s != null)
				ctl.Text = s;
			foreach (Control child in ctl.Controls)
				LocalizeControl(child, ht);
		}
	}

	/// <summary>
	/// A property's description (written from its callers, the history options' properties), shown in the current
	/// UI culture's translation when the localizer has one.
	/// </summary>
	[System.AttributeUsage(System.AttributeTargets.All)]
	internal sealed class C1DescriptionAttribute : DescriptionAttribute
	{
		private bool _localized;

		public C1DescriptionAttribute(string description) : base(description)
		{
		}

		public override string Description
		{
			get
			{
				if (!_localized)
				{
					_localized = true;
					DescriptionValue = C1Localizer.GetDescription(base.Description);
				}
				return base.Description;
			}
		}
	}
}
