// Written from its callers: C1.Web.UI.Controls.C1Expander.C1Expander names this designer by type name
// ([Designer("C1.Web.UI.Design.C1ExpanderDesigner, C1.Web.UI.Design.3")]) and C1ExpanderActionList is built over it.
// It offers the expander's smart tag, as the splitter's and window's designers offer theirs.
using System.ComponentModel.Design;
using System.Web.UI.Design;

namespace C1.Web.UI.Design
{
	/// <summary>
	/// Design-time designer for C1Expander: adds the expander's smart tag (direction, state, header size, size).
	/// </summary>
	public class C1ExpanderDesigner : ControlDesigner
	{
		private DesignerActionListCollection _actionLists;

		public override DesignerActionListCollection ActionLists
		{
			get
			{
				if (_actionLists == null)
				{
					_actionLists = new DesignerActionListCollection();
					_actionLists.AddRange(base.ActionLists);
					_actionLists.Add(new C1ExpanderActionList(this));
				}
				return _actionLists;
			}
		}
	}
}
