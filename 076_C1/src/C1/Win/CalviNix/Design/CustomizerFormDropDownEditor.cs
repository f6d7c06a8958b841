/*
 * Supplies C1CustomizerForm's full type name as the base form class name for the inherited
 * drop-down form class name editor.
 */
using System.Windows.Forms;
using App.Util.Win.Design;


namespace C1.Win.CalviNix.Design
{
	internal class CustomizerFormDropDownEditor : DropDownFormClassNameEditor
	{
		protected override string BaseFormClassName
		{
			get
			{
				return typeof(C1CustomizerForm).FullName;
			}
		}
	}
}
