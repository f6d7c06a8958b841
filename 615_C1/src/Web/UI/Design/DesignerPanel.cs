using System.Drawing.Design;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.WebControls;

namespace C1.Web.UI.Design
{
	/// <summary>
	/// Provides Panel inside WebControl host
	/// </summary>
	internal class DesignerPanel : System.Web.UI.WebControls.Panel, INamingContainer
	{
		/// <summary>
		/// A plain Panel that is also an INamingContainer, so child controls placed in it get IDs
		/// scoped to this panel.
		/// </summary>
		public DesignerPanel()
			: base()
		{
		}
	}
}
