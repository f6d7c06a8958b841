/*
 * Narrows the inherited file path editor so that its open-file dialog filters by the localized
 * icon pattern.
 */
using System.Windows.Forms;

namespace C1.Win.C1Win7Pack.Design
{
	public class IconPathEditor : FilePathEditor
	{
		public IconPathEditor()
			: base()
		{
		}

		protected override void ApplyFilters(OpenFileDialog fileDialog)
		{
			fileDialog.Filter = C1.Win.C1Win7Pack.Localization.DesignStrings.Misc.IconPattern;
		}
	}
}
