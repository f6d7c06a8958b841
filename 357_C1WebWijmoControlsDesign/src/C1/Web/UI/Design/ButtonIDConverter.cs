/*
 * Limits the control IDs this converter offers to controls that are Button instances.
 */
using System.Web.UI;
using System.Web.UI.WebControls;

namespace C1.Web.UI.Design
{
	public class ButtonIDConverter : ControlIDConverter
	{
		protected override bool FilterControl(Control control)
		{
			return control is Button;
		}
	}
}
