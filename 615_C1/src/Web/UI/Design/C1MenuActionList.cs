using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using C1.Web.UI.Controls.C1Menu;
using C1.Web.UI.Design.Localization;

namespace C1.Web.UI.Design
{
	/// <summary>
	/// Provides the list of actions (smart tags) to use with the ActionList infrastructure.
	/// </summary>
	internal class C1MenuActionList : BaseDesignerActionList
	{
		#region fields

		private C1MenuDesigner _designer;

		#endregion fields

		#region constructors

		/// <summary>
		/// The component argument is not used; the actions work through the designer alone.
		/// </summary>
		public C1MenuActionList(C1MenuDesigner designer, IComponent component)
			: base(designer)
		{
			_designer = designer;
		}

		#endregion constructors

		#region action list items

		/// <summary>
		/// The result of the designer call is dropped; the designer restores the items itself when
		/// editing is cancelled.
		/// </summary>
		public void EditItems()
		{
			_designer.EditItems();
		}

		public void EditBindings()
		{
			_designer.EditBindings();
		}

		#endregion action list items

		#region helper methods

		/// <summary>
		/// Builds the list of common action items.
		/// </summary>
		/// <returns>A list of common C1Menu designer action items.</returns>
		public override DesignerActionItemCollection GetSortedActionItems()
		{
			// A fresh collection is built on every call, unlike the cached list in the expander's
			// action list.
			DesignerActionItemCollection actions = new DesignerActionItemCollection();

			// Add DesignerAction entries
			actions.Add(new DesignerActionMethodItem(this,
				"EditItems", C1Localizer.GetString("C1Menu.SmartTag.EditMenu"),
				"", C1Localizer.GetString("C1Menu.SmartTag.EditMenuDescription"), true));
			actions.Add(new DesignerActionMethodItem(this,
				"EditBindings", C1Localizer.GetString("C1Menu.SmartTag.EditMenuBindings"),
				"", C1Localizer.GetString("C1Menu.SmartTag.EditMenuBindingsDescription"), true));

			// Base items are appended after the two editor entries.
			AddBaseSortedActionItems(actions);

			return actions;
		}

		#endregion helper methods
	}
}
