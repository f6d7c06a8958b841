/*
 * Designer for C1SuperTooltip that adds a smart-tag action list, built on first request and reused
 * afterwards.
 */
using System.Windows.Forms;
using System.ComponentModel.Design;
using C1.Win.C1SuperTooltip.Design;
using C1.Win.C1SuperTooltip.Localization;

namespace C1.Win.C1SuperTooltip.Design
{
	class C1SuperTooltipDesigner : ComponentDesigner
	{
		DesignerActionListCollection _actions;
		public override DesignerActionListCollection ActionLists
		{
			get
			{
				if (_actions == null)
				{
					_actions = new DesignerActionListCollection();
					_actions.Add(new SuperTooltipActionList(this));
				}
				return _actions;
			}
		}
	}
}
