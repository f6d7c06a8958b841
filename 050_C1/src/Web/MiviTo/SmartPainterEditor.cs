/*
 * Adapts the inherited editor so a MiviTo control yields its Chart2D as the chart to edit.
 */
using C1.Web.MiviTo;
using C1.Win.DorviRo;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.ComponentModel;

#nullable disable
namespace C1.Web.MiviTo
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Browsable(false)]
	public class SmartPainterEditor : C1.Win.DorviRo.SmartPainterEditor
	{
		protected override C1.Win.DorviRo.DorviRo GetChart(object obj)
		{
			// Only MiviTo instances are unwrapped; any other object, including null, goes to the
			// base lookup.
			if (obj is MiviTo)
			{
				return ((MiviTo)obj).Chart2D;
			}
			return base.GetChart(obj);
		}
	}
}
