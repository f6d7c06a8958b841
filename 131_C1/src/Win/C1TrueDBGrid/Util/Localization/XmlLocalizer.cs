using System;
using System.Xml;
using System.Reflection;
using System.IO;
using System.Windows.Forms;
using System.Globalization;

namespace C1.Win.C1TrueDBGrid.Util.Localization
{
	/// <summary>
	/// Localizes controls and strings using XML resources embedded in the assembly.
	/// </summary>
	internal class XmlLocalizer
	{
		#region ** Fields
		/// <summary>
		/// Holds the "strings" element of the embedded document; stays null until SetResource finds
		/// one, and GetString then returns its input unchanged.
		/// </summary>
		private static XmlNode s_localizationNode = null;
		/// <summary>
		/// Defaults to English, so GetString passes text through untouched until SetResource picks
		/// another language.
		/// </summary>
		private static string s_culture = "en";
		#endregion

		#region ** Static Methods
		/// <summary>
		/// Setting the resource class type and UI language.
		/// </summary>
		/// <param name="resourceType">Resources type.</param>
		/// <param name="language">Instances language.</param>
		public static void SetResource(Type resourceType, Language language)
		{
			s_culture = GetCulture(language);
			s_localizationNode = GetLocalizationResources( resourceType);
		}

		/// <summary>
		/// get localized string in string resources  
		/// </summary>
		/// <param name="index">Specify a string index.</param>
		/// <returns>Returns a local string that corresponds to the given index.</returns>
		public static string GetString( string index)
		{
			// English is the lookup key itself, so for "en" or with no resources the given text is
			// already the answer.
			if( s_culture == "en" || s_localizationNode == null)
				return index;
			// search English text
			XmlNode node = null;
			// The match is by the exact English text, not by a key, so any change to a caption in
			// code must be mirrored in the "en" element of the XML or the translation is lost.
			foreach (XmlNode candidate in s_localizationNode.SelectNodes("string"))
			{
				XmlNode en = candidate.SelectSingleNode("en");
				if (en != null && en.InnerText == index)
				{
					node = candidate;
					break;
				}
			}
			if( node == null)
				return index;
			// search localization text
			node = node.SelectSingleNode( s_culture);
			// An empty translation falls back to the English text rather than blanking the
			// caption.
			if( node == null || string.IsNullOrEmpty( node.InnerText))
				return index;
			return node.InnerText;
		}

		static string GetCulture( Language language)
		{
			// Any Language value without a case below keeps the current UI culture's two-letter
			// code.
			string culture = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
			switch( language)
			{
				case Language.Arabic:		culture = "ar"; break;
				case Language.Czech:		culture = "cs"; break;
				case Language.Danish:		culture = "da"; break;
				case Language.Dutch:		culture = "nl"; break;
				case Language.English:		culture = "en"; break;
				case Language.Finnish:		culture = "fi"; break;
				case Language.French:		culture = "fr"; break;
				case Language.German:		culture = "de"; break;
				case Language.Greek:		culture = "el"; break;
				case Language.Hebrew:		culture = "he"; break;
				case Language.Italian:		culture = "it"; break;
				case Language.Japanese:		culture = "ja"; break;
				case Language.Norwegian:	culture = "no"; break;
				case Language.Polish:		culture = "pl"; break;
				case Language.Portuguese:	culture = "pt"; break;
				case Language.Russian:		culture = "ru"; break;
				case Language.Slovak:		culture = "sk"; break;
				case Language.Spanish:		culture = "es"; break;
				case Language.Swedish:		culture = "sv"; break;
				case Language.Chinese:		culture = "zh"; break;
				case Language.Turkish:		culture = "tr"; break;
			}
			return culture;
		}

		/// <summary>
		/// Getting the culture info.
		/// </summary>
		/// <param name="language">Instances language.</param>
		/// <returns>Returns a culture info that corresponds to the given language.</returns>
		public static CultureInfo GetCultureInfo(Language language)
		{
			return CultureInfo.GetCultureInfo( GetCulture(language));
		}

		/// <summary>
		/// Specified controls are localized on the basis of the language resource, it is possible to specify the language.
		/// </summary>
		/// <param name="control">Specifies the control to localize.</param>
		/// <param name="language">Instances language.</param>
		/// <returns>Returns true if the control is localized successfully; otherwise, false.</returns>
		public static bool LocalizeControl(Control control, Language language)
		{
			string culture = GetCulture( language);
			return LocalizeControl(control, culture);
		}

		/// <summary>
		/// Applies the "culture" element whose id matches, then recurses into child controls;
		/// returns false only when this control's own type has no matching element.
		/// </summary>
		static bool LocalizeControl(Control control, string culture)
		{
			XmlNode data = GetLocalizationResources(control, culture);
			if (data == null) return false;

			foreach (XmlNode node in data.ChildNodes)
			{
				// Every child of the culture element must carry a name attribute; one without it
				// throws here.
				string name = node.Attributes["name"].Value;
				ControlItem c = FindControl(control, name);
				// Names that match nothing are skipped, so one XML file can serve layouts that
				// differ slightly.
				if (c == null) continue;				

				XmlAttribute text = node.Attributes["text"];
				if (text != null) c.Text = text.Value;

				XmlAttribute items = node.Attributes["items"];
				if (items != null) c.SetItems(items.Value);
			}

			// Only children built from the same assembly are visited, since each looks up its own
			// "<TypeName>.Localize.xml" resource.
			Assembly mainAssembly = control.GetType().Assembly;
			foreach (Control child in control.Controls)
			{
				if (child.GetType().Assembly == mainAssembly)
					LocalizeControl(child, culture);
			}

			return true;
		}

		/// <summary>
		/// Localizes the fully initialized control automatically to the UI culture.
		/// </summary>
		/// <param name="control">Specifies the fully initialized control.</param>
		/// <returns>Returns true if the control is localized successfully; otherwise, false.</returns>
		private static bool LocalizeControl(Control control)
		{
			string culture = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
			// Norwegian Bokmal and Nynorsk both map to the single "no" entry used in the
			// resources.
			if( culture == "nb" || culture == "nn") culture = "no";

			if(culture == "en")	// English does not need localization
				return false;
			return LocalizeControl(control, culture);
		}

		private static ControlItem FindControl(Control control, string name)
		{
			// The recursive search finds nested controls, but ToolStrip items are not controls and
			// need the search below.
			Control[] find = control.Controls.Find(name, true);
			if (find.Length != 0) return new ControlItem(find[0]);

			foreach (Control child in control.Controls)
			{
				ToolStrip ts = child as ToolStrip;
				if (ts != null)
				{

					ToolStripItem tsi = ts.Items[name];
					if (tsi != null)
						return new ControlItem(tsi);

					// Only one level of drop-down items is searched; deeper submenu items are not
					// found by name.
					foreach (ToolStripItem item in ts.Items)
					{
						ToolStripDropDownItem d = item as ToolStripDropDownItem;
						if (d != null)
						{
							ToolStripItem di = d.DropDownItems[name];
							if (di != null)
								return new ControlItem(di);
						}
					}

				}
			}

			return null;
		}

		static XmlNode GetLocalizationResources(object instance, string culture)
		{
			return GetLocalizationResources(instance.GetType(), culture);
		}

		static XmlNode GetLocalizationResources(Type instanceType, string culture)
		{
			XmlDocument xmlDoc = GetLocalizationDocument(instanceType);
			if (xmlDoc != null)
			{
				// For culture "fr" this selects culture[@id="fr"] under the document element.
				string path = string.Format("culture[@id=\"{0}\"]", culture);
				XmlNode node = xmlDoc.DocumentElement.SelectSingleNode(path);
				if (node != null)
					return node;

			}
			return null;
		}

		private static XmlNode GetLocalizationResources(Type instanceType)
		{
			XmlDocument xmlDoc = GetLocalizationDocument(instanceType);
			if (xmlDoc != null)
			{
				XmlNode node = xmlDoc.DocumentElement.SelectSingleNode("strings");
				if (node != null)
					return node;

			}
			return null;
		}

		static XmlDocument GetLocalizationDocument(object instance)
		{
			return GetLocalizationDocument(instance.GetType());
		}
		
		static XmlDocument GetLocalizationDocument(Type instanceType)
		{
			// Matched by suffix, so the resource namespace prefix does not matter; the first name
			// that ends with it wins, and a type with the same name in another namespace would
			// share it.
			string name = string.Format( "{0}.Localize.xml", instanceType.Name);
			Assembly asm = instanceType.Assembly;
			foreach (string res in asm.GetManifestResourceNames())
			{
				if (res.EndsWith(name))
				{
					using (Stream stream = asm.GetManifestResourceStream(res))
					{
						XmlDocument xmlDoc = new XmlDocument();
						// With no resolver, a DTD or external entity in the XML is never fetched
						// while loading.
						xmlDoc.XmlResolver = null;
						xmlDoc.Load(stream);

						return xmlDoc;
					}
				}
			}
			return null;
		}
		#endregion

		#region ** Private class
		/// <summary>
		/// Wraps either a Control or a ToolStripItem so both can take text and items from the same
		/// XML node.
		/// </summary>
		private class ControlItem
		{
			Control _ctl;
			ToolStripItem _tsi;

			public ControlItem(Control ctl)
			{
				_ctl = ctl;
			}

			public ControlItem(ToolStripItem tsi)
			{
				_tsi = tsi;
			}

			public string Text
			{
				set
				{
					if (_ctl != null) _ctl.Text = value;
					else _tsi.Text = value;
				}
			}

			/// <summary>
			/// Items are separated by '|'; for other control types the value is ignored.
			/// </summary>
			public void SetItems(string items)
			{
				ComboBox cmb = _ctl as ComboBox;
				if (cmb != null)
				{
					cmb.Items.Clear();
					string[] texts = items.Split('|');
					foreach (string text in texts) cmb.Items.Add(text);
					return;
				}

				ListBox lst = _ctl as ListBox;
				if (lst != null)
				{
					lst.Items.Clear();
					string[] texts = items.Split('|');
					foreach (string text in texts) lst.Items.Add(text);
					return;
				}
			}
		}
		#endregion
	}
}
