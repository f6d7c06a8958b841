/*
 * Applies translated text from an XML resource embedded in a control's assembly to that control
 * and its descendants. Localize picks a two-letter language code. LocalizeControl loads a resource
 * named after the control's type and selects the matching culture element. For each entry in that
 * element it finds the named control or tool-strip item and sets its Text or list items, first
 * passing the strings through the Localizer when there is one. It then repeats the walk for child
 * controls whose types come from the same assembly, and each of those loads its own resource.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using System.Reflection;
using System.Globalization;
using System.Resources;
using System.Security.Permissions;

namespace C1.Win.RenvaLin
{
	/// <summary>
	/// Has no fields and every member is static, so each call loads the resource XML again.
	/// </summary>
	internal class ControlLocalizer
	{
		public static bool Localize(Localizer localizer, Control control)
		{
			// Defaults to the current UI culture. That code stays in effect when localizer is null
			// or its Language matches no case below; for example, a German UI culture with no
			// localizer gives "de".
			string text = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
			if (localizer != null)
			{
				switch (localizer.Language)
				{
					case LanguageId.Arabic: 
						text = "ar"; break;
					case LanguageId.Czech: 
						text = "cs"; break;
					case LanguageId.Danish: 
						text = "da"; break;
					case LanguageId.Dutch: 
						text = "nl"; break;
					case LanguageId.English: 
						text = "en"; break;
					case LanguageId.Finnish: 
						text = "fi"; break;
					case LanguageId.French: 
						text = "fr"; break;
					case LanguageId.German: 
						text = "de"; break;
					case LanguageId.Greek: 
						text = "el"; break;
					case LanguageId.Hebrew: 
						text = "he"; break;
					case LanguageId.Italian: 
						text = "it"; break;
					case LanguageId.Japanese: 
						text = "ja"; break;
					case LanguageId.Norwegian: 
						text = "no"; break;
					case LanguageId.Polish: 
						text = "pl"; break;
					case LanguageId.Portuguese: 
						text = "pt"; break;
					case LanguageId.Russian: 
						text = "ru"; break;
					case LanguageId.Slovak: 
						text = "sk"; break;
					case LanguageId.Spanish: 
						text = "es"; break;
					case LanguageId.Swedish: 
						text = "sv"; break;
					case LanguageId.Chinese: 
						text = "zh"; break;
					case LanguageId.Turkish: 
						text = "tr"; break;
					case LanguageId.Farsi: 
						text = "fa"; break;
					case LanguageId.Korean: 
						text = "ko"; break;
				}
			}
			return LocalizeControl(localizer, control, text);
		}

	    private static bool LocalizeControl(Localizer localizer, Control control, string language)
	    {
	        // A null node means there is no resource or no culture element for this language. The
	        // method then returns before the recursion below, so the children are not visited
	        // either.
	        var node = FindCultureNode(control, language);
	        if (node == null)
	        {
	            return false;
	        }
	        foreach (XmlNode node2 in node.ChildNodes)
	        {
	            // Each entry's name attribute is the control or item name to search for; entries
	            // whose name matches nothing are skipped.
	            var value = node2.Attributes["name"].Value;
	            var target = FindTarget(control, value);
	            if (target != null)
	            {
	                var attribute = node2.Attributes["text"];
	                if (attribute != null)
	                {
	                    // The Localizer may replace the resource text. It receives the raw string,
	                    // the entry name, the root control and the target component.
	                    var str2 = (localizer != null) ? localizer.Translate(attribute.Value, value, control, target.GetComponent()) : attribute.Value;
	                    target.SetText(str2);
	                }
	                attribute = node2.Attributes["items"];
	                if (attribute != null)
	                {
	                    var str3 = (localizer != null) ? localizer.Translate(attribute.Value, value, control, target.GetComponent()) : attribute.Value;
	                    target.SetItems(str3);
	                }
	            }
	        }
	        // The walk descends only into children whose types live in the same assembly, because
	        // only that assembly's resources are searched for them. The recursive result is
	        // ignored, so a child with no resource keeps its texts as they are.
	        var assembly = control.GetType().Assembly;
	        foreach (Control child in control.Controls)
	        {
	            if (child.GetType().Assembly == assembly)
	            {
	                LocalizeControl(localizer, child, language);
	            }
	        }
	        return true;
	    }

	    /// <summary>
	    /// Searches the whole control tree first, then items held directly by parent's top-level
	    /// ToolStrips, then one level of drop-down items under those strips. The first match wins,
	    /// and null comes back when nothing matches.
	    /// </summary>
	    private static LocalizationTarget FindTarget(Control parent, string name)
		{
			Control[] arr = parent.Controls.Find(name, true); 
			if (arr.Length != 0)
			{
				return new LocalizationTarget(arr[0]);
			}
			foreach (object obj in parent.Controls)
			{
				ToolStrip strip = obj as ToolStrip;
				if (strip != null)
				{
					ToolStripItem item = strip.Items[name];
					if (item != null)
					{
						return new LocalizationTarget(item);
					}
					foreach (object obj2 in strip.Items)
					{
						ToolStripDropDownItem item2 = obj2 as ToolStripDropDownItem;
						if (item2 != null)
						{
							ToolStripItem item3 = item2.DropDownItems[name];
							if (item3 != null)
							{
								return new LocalizationTarget(item3);
							}
						}
					}
				}
			}
			return null;
		}

		private static XmlNode FindCultureNode(object owner, string language)
		{
			XmlDocument document = LoadLocalizationDocument(owner);
			if (document != null)
			{
				// Example: language "fr" gives culture[@id="fr"], which is evaluated against the
				// children of the root element.
				string xpath = string.Format("culture[@id=\"{0}\"]", language);
				XmlNode node = document.DocumentElement.SelectSingleNode(xpath);
				if (node != null)
				{
					return node;
				}
			}
			return null;
		}

		private static XmlDocument LoadLocalizationDocument(object owner)
		{
			// Matches by suffix, so for a type named MyForm any resource whose name ends in
			// "MyForm.Localize.xml" is found, whatever namespace prefix it has. The first matching
			// name in the manifest list is the one used.
			string str = string.Format("{0}.Localize.xml", owner.GetType().Name);
			Assembly assembly = owner.GetType().Assembly;
			string[] manifestResourceNames = assembly.GetManifestResourceNames(); 
			foreach (string str2 in manifestResourceNames)
			{
				if (str2.EndsWith(str))
				{
					using (Stream stream = assembly.GetManifestResourceStream(str2))
					{
						XmlDocument document = new XmlDocument();
						// With a null resolver, no external entities or DTDs are fetched while
						// parsing.
						document.XmlResolver = null;
						document.Load(stream);
						return document;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Wraps either a Control or a ToolStripItem; the constructor used decides which of the two
		/// fields is set.
		/// </summary>
		private class LocalizationTarget
		{
			private Control control;
			private ToolStripItem item;

			public LocalizationTarget(Control control)
			{
				this.control = control;
			}

			public LocalizationTarget(ToolStripItem item)
			{
				this.item = item;
			}

			public Component GetComponent()
			{
				if (this.control == null)
				{
					return this.item;
				}
				return this.control;
			}

			public void SetText(string text)
			{
				if (this.control != null)
				{
					this.control.Text = text;
				}
				else
				{
					this.item.Text = text;
				}
			}

			public void SetItems(string text)
			{
				// Only ComboBox and ListBox targets are touched, and only when the '|'-separated
				// list has as many entries as the box already holds. For example, "Low|High"
				// replaces the items of a two-item box but leaves a three-item box unchanged.
				// Tool-strip items are left alone.
				string[] items = text.Split(new char[] { '|' });
				ComboBox box = this.control as ComboBox;
				if (box != null)
				{
					if (box.Items.Count == items.Length)
					{
						box.Items.Clear();
						box.Items.AddRange(items);
					}
				}
				else
				{
					ListBox box2 = this.control as ListBox;
					if (box2 != null)
					{
						if (box2.Items.Count == items.Length)
						{
							box2.Items.Clear();
							box2.Items.AddRange(items);
						}
					}
				}
			}
		}
	}
}
