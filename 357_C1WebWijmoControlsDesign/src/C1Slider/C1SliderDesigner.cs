/*
 * Designer for the C1Slider web control: it shows a gray notice in place of the control in mobile
 * mode and otherwise uses the base design-time HTML, and it adds one slider action list after the
 * base action lists.
 */
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.Design.WebControls;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using C1.Web.Wijmo.Controls.C1Slider;

namespace C1.Web.Wijmo.Controls.Design.C1Slider
{
	/// <summary>
	/// The C1SliderDesigner is a class which is applied to the C1Slider control 
	/// at design time.
	/// </summary>
	public class C1SliderDesigner : C1ControlDesinger
	{

		#region Properties

		/// <summary>
		/// Gets the <see cref="C1.Web.Wijmo.Controls.C1Slider.C1Slider"/> control associated with this designer.
		/// </summary>
		public C1.Web.Wijmo.Controls.C1Slider.C1Slider C1Slider
		{
			get { return this.Component as C1.Web.Wijmo.Controls.C1Slider.C1Slider; }
		}

		#endregion Properties


		public override string GetDesignTimeHtml()
		{
			// In mobile mode a fixed notice replaces the rendered slider.
			if (C1Slider.WijmoControlMode == Wijmo.Controls.WijmoControlMode.Mobile)
			{
				return string.Format("<span style=\"color:white;background-color:gray;\">{0}</span>", "Design time is not supported in mobile mode.");
			}
			return base.GetDesignTimeHtml();
		}

		public override DesignerActionListCollection ActionLists
		{
			get
			{
				// A new collection is built on each get, holding the base lists first and the
				// slider list last.
				DesignerActionListCollection actionLists = new DesignerActionListCollection();
				actionLists.AddRange(base.ActionLists);
				actionLists.Add(new C1SliderDesignerActionList(this));
				return actionLists;
			}
		}
		class C1SliderDesignerActionList : DesignerActionListBase
		{
			C1SliderDesigner _parent;
			DesignerActionItemCollection items;

			public C1SliderDesignerActionList(C1SliderDesigner parent)
				: base(parent)
			{
				this._parent = parent;
			}

			public override DesignerActionItemCollection GetSortedActionItems()
			{
				// Items are built on the first call and cached; only the base sorted items are
				// added.
				if (items == null)
				{
					items = new DesignerActionItemCollection();
					this.AddBaseSortedActionItems(items);
				}
				return items;
			}
		}
	}
}
