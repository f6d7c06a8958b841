#region Using directives

using System.ComponentModel.Design;
using System.Web.UI;
using System.Web.UI.Design;

#endregion

namespace C1.Web.UI.Design
{
	/// <summary>
	/// Designer for the progress bar control.
	/// </summary>
	public class C1ProgressBarDesigner : System.Web.UI.Design.ControlDesigner
	{

		#region Class definition ---------------------------------------------------------------

		#region C1ProgressBarActionList ------------------------------------------------
		/// <summary>
		/// Contributes no items of its own and only carries the base list's items.
		/// </summary>
		private class C1ProgressBarActionList : BaseDesignerActionList
		{
			private C1ProgressBarDesigner _parent;

			#region Private Members:
			private DesignerActionItemCollection items;
			#endregion

			public C1ProgressBarActionList(C1ProgressBarDesigner parent)
				: base(parent)
			{
				_parent = parent;
				
			}

			/// <summary>
			/// returns the sorted action
			/// </summary>
			/// <returns></returns>
			public override DesignerActionItemCollection GetSortedActionItems()
			{
				// Built once and cached for later calls.
				if (items == null)
				{
					items = new DesignerActionItemCollection();
					AddBaseSortedActionItems(items);
				}
				return items;
			}
		}
		#endregion

		#region C1ProgressBarControl ---------------------------------------------------------

		/// <summary>
		/// Propery to get the C1ProgressBarControl object. 
		/// </summary>
		public C1.Web.UI.Controls.C1ProgressBar.C1ProgressBar C1ProgressBar
		{
			// Null when the component is not a C1ProgressBar.
			get { return this.Component as C1.Web.UI.Controls.C1ProgressBar.C1ProgressBar; }
		}
		#endregion

		#region Overriden Methods --------------------------------------------------------------

		/// <summary>
		/// Gets the HTML markup represenation for the control.
		/// </summary>
		/// <returns>A string containing the control's HTML content.</returns>
		public override string GetDesignTimeHtml()
		{
			// Returns the base rendering unchanged.
			string str = base.GetDesignTimeHtml();
			return str;
		}

		/// <summary>
		/// Gets the list of designer action list collection.
		/// </summary>
		public override DesignerActionListCollection ActionLists
		{
			get
			{
				// A new collection is created on every read. The base lists come first, followed
				// by the progress bar list.
				DesignerActionListCollection actionLists = new DesignerActionListCollection();
				actionLists.AddRange(base.ActionLists);
				actionLists.Add(new C1ProgressBarActionList(this));
				return actionLists;
			}
		}
		#endregion
		#endregion Class definition ------------------------------------------------------------

	}
}
