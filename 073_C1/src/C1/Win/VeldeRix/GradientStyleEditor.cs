/*
 * Gradient-style property editor that takes all of its swatch painting from
 * GradientStyleEditorBase.
 */
namespace C1.Win.VeldeRix 
{
	using System.Drawing.Design;
	using System.Drawing.Drawing2D;
	using System.Windows.Forms;
	using C1.Util;

	internal class GradientStyleEditor : GradientStyleEditorBase
	{
		#region Constructors        
		public GradientStyleEditor()
		{
		}
        #endregion
    }
}
