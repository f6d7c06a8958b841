/*
 * Applies translations stored in an embedded XML resource whose root holds culture elements with
 * an id attribute. Each child of the matching culture element names a control or tool strip item
 * and gives its new text. Both public methods return false and change nothing when the resource or
 * the culture element is missing.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;

namespace C1.Util.Localization
{
    class XmlLocalizer
    {
        public static bool LocalizeForm(Form f, string resName, string culture)
        {
            XmlNode resNode = GetXMLResNode(resName, culture);
            if (resNode == null)
            {
                return false;
            }

            foreach (XmlNode node in resNode.ChildNodes)
            {
                string controlName = node.Attributes["name"].Value;
                // Find also searches nested controls. A name matching nothing makes Find return an
                // empty array, and indexing it throws.
                Control target = (f.Name == controlName) ? f : f.Controls.Find(controlName, true)[0];
                target.Text = node.Attributes["text"].Value;
            }
            return true;
        }

        public static bool LocalizeToolStripItems(ToolStripItemCollection items, string resName, string culture)
        {
            XmlNode resNode = GetXMLResNode(resName, culture);
            if (resNode == null)
            {
                return false;
            }

            foreach (XmlNode node in resNode.ChildNodes)
            {
                string itemName = node.Attributes["name"].Value;
                // The string indexer matches an item's Name among top-level items only and returns
                // null when absent, so unknown names are skipped.
                ToolStripItem target = items[itemName];
                if (target != null)
                {
                    target.Text = node.Attributes["text"].Value;
                }
            }
            return true;
        }

        private static XmlNode GetXMLResNode(string resName, string culture)
        {
            XmlDocument doc = GetXMLResDocument(resName);
            if (doc != null)
            {
                string xpath = string.Format("culture[@id=\"{0}\"]", culture);
                XmlNode resNode = doc.DocumentElement.SelectSingleNode(xpath);
                if (resNode != null)
                {
                    return resNode;
                }
            }
            return null;
        }

        private static XmlDocument GetXMLResDocument(string resName)
        {
            // Takes the first manifest resource of this assembly whose name ends with resName.
            // Setting XmlResolver to null keeps external references from being resolved while
            // loading.
            Assembly currentAssembly = Assembly.GetExecutingAssembly();
            foreach (string resource in currentAssembly.GetManifestResourceNames())
            {
                if (resource.EndsWith(resName))
                {
                    using (var stream = currentAssembly.GetManifestResourceStream(resource))
                    {
                        XmlDocument doc = new XmlDocument();
                        doc.XmlResolver = null;
                        doc.Load(stream);
                        return doc;
                    }
                }
            }
            return null;
        }
    }
}
