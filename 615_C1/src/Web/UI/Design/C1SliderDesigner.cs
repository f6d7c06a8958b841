/*
 * Supplies the design-time smart-tag panel for C1Slider. The designer's ActionLists property
 * appends a nested action list after the base lists, and that list exposes three boolean
 * appearance properties. Each panel item is bound by its name string to the property of the same
 * name on the action list. The getters read the live control, and the setters hand the change to
 * SetProperty.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Web.UI.Design;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using C1.Web.UI.Design.Localization;
using C1.Web.UI.Controls.C1Slider;

namespace C1.Web.UI.Design
{
	/// <summary>
	/// Designer class for the C1Slider control
	/// </summary>
	public class C1SliderDesigner : ControlDesigner
	{
		public override DesignerActionListCollection ActionLists
		{
			get
			{
				DesignerActionListCollection actionLists = new DesignerActionListCollection();
				actionLists.AddRange(base.ActionLists);
				// A new action list is made on every read, so the items it caches live only as
				// long as that instance.
				actionLists.Add(new C1SliderDesignerActionList(this));
				return actionLists;
			}
		}
	
		#region C1SliderDesignerActionList
		private class C1SliderDesignerActionList : BaseDesignerActionList
		{
			private C1SliderDesigner _parent;
			private DesignerActionItemCollection items;

            public C1SliderDesignerActionList(C1SliderDesigner parent)
                : base(parent)
			{
				this._parent=parent;
			}

			public override DesignerActionItemCollection GetSortedActionItems()
			{
                // Items are built once per action list instance, and later calls return that same
                // collection, including whatever AddBaseSortedActionItems appended to it.
                if (items == null)
                {
                    items = new DesignerActionItemCollection();

				    // The first argument must match a property name on this class exactly, because
				    // the binding is resolved by name at run time and a mismatch is not caught
				    // when compiling.
				    items.Add(new DesignerActionPropertyItem("ShowDecrementButton",C1Localizer.GetString("C1Slider.SmartTag.ShowDecrementButton"), "Appearance",C1Localizer.GetString("C1Slider.SmartTag.ShowDecrementButtonDescription")));
                    items.Add(new DesignerActionPropertyItem("ShowThumbButton",C1Localizer.GetString("C1Slider.SmartTag.ShowThumbButton"), "Appearance",C1Localizer.GetString("C1Slider.SmartTag.ShowThumbButtonDescription")));
                    items.Add(new DesignerActionPropertyItem("ShowIncrementButton",C1Localizer.GetString("C1Slider.SmartTag.ShowIncrementButton"), "Appearance",C1Localizer.GetString("C1Slider.SmartTag.ShowIncrementButtonDescription")));

                    base.AddBaseSortedActionItems(items);
                }
				return items;
			}

			public bool ShowIncrementButton
			{
				get { return ((C1Slider)_parent.Component).ShowIncrementButton; }
				set { SetProperty("ShowIncrementButton", value); }
			}

			public bool ShowThumbButton
			{
				get { return ((C1Slider)_parent.Component).ShowThumbButton; }
				set { SetProperty("ShowThumbButton", value); }
			}

			public bool ShowDecrementButton
			{
				get { return ((C1Slider)_parent.Component).ShowDecrementButton; }
				set { SetProperty("ShowDecrementButton", value); }
			}
		}
		#endregion
	}
}
