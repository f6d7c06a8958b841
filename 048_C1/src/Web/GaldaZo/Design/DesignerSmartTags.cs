// Written from its caller (C1WebInputDesigner.ActionLists): no part holds the input editors' smart tag list, and no
// file shows its items; it is the list the designer adds after the base designer's, with what DesignerActionList
// gives (AutoShow, the component).
using System.ComponentModel;
using System.ComponentModel.Design;

namespace C1.Web.GaldaZo.Design
{
	/// <summary>
	/// The smart tag panel of an input editor on the design surface.
	/// </summary>
	internal class DesignerSmartTags : DesignerActionList
	{
		private readonly C1WebInputDesigner _designer;

		public DesignerSmartTags(IComponent component, C1WebInputDesigner designer) : base(component)
		{
			_designer = designer;
		}
	}
}
