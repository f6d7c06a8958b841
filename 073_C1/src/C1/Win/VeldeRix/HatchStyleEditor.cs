/*
 * Hatch-style property editor that takes all of its swatch painting from HatchStyleEditorBase.
 */
namespace C1.Win.VeldeRix 
{
	using System.Drawing.Design;
	using System.Windows.Forms;
	using C1.Util;

	internal class HatchStyleEditor : HatchStyleEditorBase
	{
		#region Constructors        
		public HatchStyleEditor()
		{
		}
        #endregion
	}
}
