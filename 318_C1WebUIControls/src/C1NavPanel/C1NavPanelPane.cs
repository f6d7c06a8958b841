// C1NavPanelPane stands in no part; written here from its callers: the nav panel makes its panes through
// CreateAccordionPane and tells them from other controls by this type name, the nav panel's designer creates it
// through the designer host. A pane of the nav panel is an accordion pane (its button name and image show in the
// panel's outlook menu).
using System.ComponentModel;
using System.Web.UI;

namespace C1.Web.UI.Controls.C1NavPanel
{
	/// <summary>A pane of a <see cref="C1NavPanel"/>.</summary>
	[ToolboxItem(false)]
	public class C1NavPanelPane : C1Accordion.C1AccordionPane
	{
		/// <summary>Initializes a new pane (as the designer host creates it).</summary>
		public C1NavPanelPane()
		{
		}

		/// <summary>Initializes a new pane of the given nav panel.</summary>
		public C1NavPanelPane(C1NavPanel navPanel)
			: base(navPanel)
		{
		}
	}
}
