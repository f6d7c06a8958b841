using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using C1.Win;
using C1.Util.Styles;
using C1.Util.Styles.Borders;

namespace C1.Win.VeldeRix
{
	/// <exclude/>
	internal class GradientStyleEditor : C1.Win.DorviRoBase.GradientStyleEditor 
	{
		/// <exclude/>
		public GradientStyleEditor():base()
		{}
	}
	/// <exclude/>
	internal class HatchStyleEditor : C1.Win.DorviRoBase.HatchStyleEditor 
	{
		/// <exclude/>
		public HatchStyleEditor():base()
		{}
	}
}
