/*
 * A spell checker built on LandeRoChecker that, at construction, adds a fixed set of
 * file-extension and technical terms to its IgnoreList.
 */
using System.Windows.Forms;
using C1.Win.LandeRoChecker;

namespace C1.MellaTro
{
	class VSSpellChecker : LandeRoChecker
	{
		public VSSpellChecker()
			: base("YOUR_LICENSE_KEY")
		{
			foreach (string s in new string[] { "ico", "pdf", "htm", "html", "xhtml", "mdb", "ppt", "png", "emf", "wmf", "xls", "xlsx", "docx", "aspx", "xaml", "wpf", "sql", "dll", "tif", "xsd", "guid", "typelib", "javascript", }) IgnoreList.Add(s);
		}
	}
}
