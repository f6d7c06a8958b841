/*
 * Localizes a Windows Forms control and its same-assembly children from an XML resource embedded
 * next to each control's type. ApplyLocalization picks a culture name, from the provider's
 * language when a provider is given or else from the current UI culture. Localize then finds that
 * culture's element through SearchNode and FindResource. For each entry it locates the named
 * component with Search and writes text or list items through a LocalizationTarget wrapper. No
 * state is shared between calls, and the resource is loaded and parsed again on every SearchNode
 * call.
 */
#region Using directives.

using System;
using System.Windows.Forms;
using System.Xml;
using System.Reflection;
using System.IO;
using System.Collections.Generic;
using System.Globalization;

#endregion

#region NameSpace.

namespace C1.Util.Localization {
#endregion

	///------------------------------
    ///@L<' Summary.
    /// <summary>
    /// Provides the controls with the Text property of strings specified in language resource 
    /// XML file corresponding to the specified or current language resource.
    /// </summary>
    ///------------------------------
    internal class
	LocalizationHelper
	{
		#region Static Methods
        public static bool ApplyLocalization(ILocalizableGrid provider,Control control)
        {
            // Hong Kong and Macao are folded into "zh-TW" so that one Traditional Chinese entry
            // serves all three regions; other culture names pass through unchanged.
            string cultureName = CultureInfo.CurrentUICulture.Name;
            switch (cultureName)
            {
                case "zh-TW":
                case "zh-HK":
                case "zh-MO":
                    cultureName = "zh-TW";
                    break;
            }
            if (provider != null)
            {
                // A language value that matches no case leaves the UI culture name in place, so
                // the provider overrides it only for the listed languages.
                switch (provider.GetLanguage())
                {
                    case Language.Arabic: cultureName = "ar"; break;
                    case Language.Czech: cultureName = "cs"; break;
                    case Language.Danish: cultureName = "da"; break;
                    case Language.Dutch: cultureName = "nl"; break;
                    case Language.English: cultureName = "en"; break;
                    case Language.Finnish: cultureName = "fi"; break;
                    case Language.French: cultureName = "fr"; break;
                    case Language.German: cultureName = "de"; break;
                    case Language.Greek: cultureName = "el"; break;
                    case Language.Hebrew: cultureName = "he"; break;
                    case Language.Italian: cultureName = "it"; break;
                    case Language.Japanese: cultureName = "ja"; break;
                    case Language.Norwegian: cultureName = "no"; break;
                    case Language.Polish: cultureName = "pl"; break;
                    case Language.Portuguese: cultureName = "pt"; break;
                    case Language.Russian: cultureName = "ru"; break;
                    case Language.Slovak: cultureName = "sk"; break;
                    case Language.Spanish: cultureName = "es"; break;
                    case Language.Swedish: cultureName = "sv"; break;
                    case Language.Chinese: cultureName = "zh"; break;
                    case Language.ChineseTraditional: cultureName = "zh-TW"; break;
                    case Language.Turkish: cultureName = "tr"; break;
                    case Language.Persian: cultureName = "fa"; break;
                    case Language.Korean: cultureName = "ko"; break;
                    case Language.Hungarian: cultureName = "hu"; break;
                }
            }
            // A null provider still localizes, using the current UI culture and the raw XML text
            // without passing it through GetLocalizedString.
            return LocalizationHelper.Localize(provider, control, cultureName);
        }

        private static bool Localize(ILocalizableGrid provider,Control control, string cultureName)
		{
            //Find 
            XmlNode node = LocalizationHelper.SearchNode(control, cultureName);

            // Falls back from a specific culture to its neutral two-letter name, so "fr-CA"
            // retries as "fr"; the shortened name is also what the children receive.
            if (node == null && cultureName.Length > 2)
            {
                cultureName = cultureName.Substring(0, 2);

                node = SearchNode(control, cultureName);
            }
            // Norwegian Bokmål reaches here as "nb" after trimming "nb-NO", then is looked up
            // under the "no" entry that Language.Norwegian produces.
            if (node == null && cultureName == "nb")
            {
                node = SearchNode(control, "no");
            }

            // Returning here also skips the child-control recursion, so children of an unlocalized
            // control are not visited.
            if (node == null)
            {
                return false;
            }
            //Apply
            foreach (XmlNode childNode in node.ChildNodes)
            {
                // Each child element names its target by its "name" attribute; its "text" and
                // "items" attributes are each optional and applied independently.
                string name = childNode.Attributes["name"].Value;
                // Entries whose name matches no component are ignored rather than treated as
                // errors.
                LocalizationTarget wrapper = LocalizationHelper.Search(control, name);

                if (wrapper != null)
                {

                    XmlAttribute textAttribute = childNode.Attributes["text"];

                    if (textAttribute != null)
                    {
                        string text = provider != null ? provider.GetLocalizedString(textAttribute.Value, name, control, wrapper.Target) : textAttribute.Value;
                        wrapper.Text = text;
                    }

                    textAttribute = childNode.Attributes["items"];
                    if (textAttribute != null)
                    {
                        string text = provider != null ? provider.GetLocalizedString(textAttribute.Value, name, control, wrapper.Target) : textAttribute.Value;
                        wrapper.SetItems(text);

                    }

                }
            }

            // Add support for child controls
            Assembly assembly = control.GetType().Assembly;
            // Each child looks up its own "<TypeName>.Localize.xml" in its own type's assembly,
            // and the result of the recursive call is ignored.
            foreach (Control childControl in control.Controls)
            {
                // Children whose type comes from another assembly, such as the framework's own
                // controls, are skipped and not descended into.
                if (childControl.GetType().Assembly != assembly) continue;
                LocalizationHelper.Localize(provider,childControl, cultureName);
            }
            return true;
        }

        /// <summary>
        /// Search of component regardless of hierarchy.
        /// </summary>
        /// <param name="control">Component.</param>
        /// <param name="name">Name.</param>
        /// <returns>Instance of control wrapper.</returns>
        private static LocalizationTarget Search(System.Windows.Forms.Control control, string name)
        {
            Control[] controls;

            // Find searches all descendants by Name, so a match at any depth wins and only the
            // first match is used.
            controls = control.Controls.Find(name, true);
            if (controls.Length > 0)
            {
                return new LocalizationTarget(controls[0]);
            }

            // Tool strip items are not controls, so they need this separate pass; only tool strips
            // that are direct children are examined.
            foreach (Control cur in control.Controls)
            {
                if (cur is ToolStrip)
                {
                    ToolStrip strip = (ToolStrip)cur;
                    ToolStripItem item = strip.Items[name];
                    if (item != null)
                    {
                        return new LocalizationTarget(item);
                    }
                    else
                    {
                        // Drop-down items are checked only one level deep, so items nested inside
                        // a submenu's own submenu are not found.
                        foreach (ToolStripItem tsi in strip.Items)
                        {
                            if (tsi is ToolStripDropDownItem)
                            {
                                ToolStripDropDownItem dd = tsi as ToolStripDropDownItem;

                                ToolStripItem subItem = dd.DropDownItems[name];
                                if(subItem!=null)
                                     return new LocalizationTarget(subItem);
                            }
                        }
                    }
                }
            }
            return null;
        }

        private static System.Xml.XmlNode SearchNode(object obj,string culture)
        {
            XmlDocument document = LocalizationHelper.FindResource(obj);
            if (document != null)
            {
                // Selects a "culture" child of the root element whose "id" equals the culture,
                // e.g. culture[@id="de"] for German.
                string xpath = String.Format("culture[@id=\"{0}\"]", culture);
                XmlNode cultureNode = document.DocumentElement.SelectSingleNode(xpath);
                if (cultureNode != null) return cultureNode;
                
            }
            return null;
        }

        private static XmlDocument FindResource(object obj)
        {
            // For a control of type Foo the resource must end with "Foo.Localize.xml", for example
            // "Some.Namespace.Foo.Localize.xml"; the first manifest name that matches is used.
            string filename = String.Format("{0}.Localize.xml", obj.GetType().Name);
            Assembly assembly = obj.GetType().Assembly;
            foreach (string name in assembly.GetManifestResourceNames())
            {
                if (name.EndsWith(filename))
                {
                    System.IO.Stream stream = assembly.GetManifestResourceStream(name);
                    try
                    {
                        XmlDocument doc = new XmlDocument();
                        // With no resolver, external DTDs or entities referenced by the resource
                        // are not fetched while loading.
                        doc.XmlResolver = null;
                        doc.Load(stream);
                        return doc;
                    }
                    finally
                    {
                        // The finally block runs after the return as well, so the stream is
                        // released whether Load succeeds or throws.
                        if(stream!=null) stream.Dispose();
                    }
                }
            }
            return null;
        }

        #endregion

        /// <summary>
        /// Wraps a control or a tool strip item whose text is localized.
        /// </summary>
        private class LocalizationTarget
        {
            /// <summary>
            /// Exactly one of these two fields is set, by whichever constructor was used.
            /// </summary>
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

            /// <summary>Gets the wrapped component.</summary>
            public System.ComponentModel.Component Target
            {
                // Returns whichever component was wrapped, which is passed to GetLocalizedString
                // so the provider can tell what is being localized.
                get
                {
                    if (this.control == null)
                    {
                        return this.item;
                    }
                    return this.control;
                }
            }

            /// <summary>Sets the text of the wrapped component.</summary>
            public string Text
            {
                // Writes the control's text when a control was wrapped, and otherwise the tool
                // strip item's text.
                set
                {
                    if (this.control != null)
                    {
                        this.control.Text = value;
                        return;
                    }
                    this.item.Text = value;
                }
            }

            /// <summary>
            /// Replaces the entries of a combo box or list box with the '|' separated items,
            /// provided the number of entries matches.
            /// </summary>
            /// <param name="items">Items separated by '|'.</param>
            public void SetItems(string items)
            {
                // "Yes|No" gives two parts, and an empty string gives one empty part.
                string[] parts = items.Split('|');

                ComboBox comboBox = this.control as ComboBox;
                if (comboBox != null)
                {
                    // A combo box holding two entries takes "Yes|No"; one holding three entries
                    // keeps its items unchanged, so the item count acts as a check that the
                    // translation fits.
                    if (comboBox.Items.Count == parts.Length)
                    {
                        comboBox.Items.Clear();
                        comboBox.Items.AddRange(parts);
                    }
                    return;
                }

                ListBox listBox = this.control as ListBox;
                // Any other control type, or a list box whose count differs, is left unchanged.
                if (listBox != null && listBox.Items.Count == parts.Length)
                {
                    listBox.Items.Clear();
                    listBox.Items.AddRange(parts);
                }
            }
        }

    }
}
