/*
 * Designer for the linear gauge; all rendering and smart-tag behavior comes unchanged from
 * C1GaugeDesigner.
 */
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.Design.WebControls;
using System.Web.UI.Design;
using System.Windows.Forms.Design;

namespace C1.Web.Wijmo.Controls.Design.C1Gauge
{
    public class C1LinearGaugeDesigner : C1GaugeDesigner
    {
      public C1LinearGaugeDesigner()
      {
      }
	}
}
