/*
 * Design-time editor that finds the chart to edit, unwrapping a MiviTo control first.
 */
namespace C1.Web.MiviTo
{
	using System.ComponentModel;
	using System.Drawing.Design;
	using System.Windows.Forms;
	using System.Security;
	using C1.Win.DorviRo;

	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	[System.ComponentModel.Browsable(false)]
	public class SmartPainterEditor : C1.Win.DorviRo.SmartPainterEditor
	{
		protected override C1.Win.DorviRo.DorviRo GetChart(object obj) {
			// A MiviTo yields its Chart2D; any other object goes to the base lookup.
			if(obj is MiviTo)
				return((MiviTo)obj).Chart2D;
			return base.GetChart (obj);
		}
	}
}
