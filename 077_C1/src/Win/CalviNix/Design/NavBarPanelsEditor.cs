using System;

using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using C1.Util;
using C1.Win.CalviNix.Design.Design;

namespace C1.Win.CalviNix.Design
{
	#region NavBarPanelsEditor
	/// <summary>
	/// Defines a custom editor to add/remove panels in the NavBar editor windows.
	/// </summary>
	internal class NavBarPanelsEditor : CollectionEditor
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="NavBarPanelsEditor"/> class.
		/// </summary>
		/// <param name="type">The type of the collection for this editor to edit.</param>
		public NavBarPanelsEditor(Type type)
			: base(type)
		{
		}


		/// <summary>
		/// Gets the data types that this collection editor can contain.
		/// </summary>
		/// <returns>
		/// An array of data types that this collection can contain.
		/// </returns>
		protected override Type[] CreateNewItemTypes()
		{
			// The editor creates only C1NavBarPanel items, so the Add button offers no type
			// choice.
			return new Type[] { typeof(C1NavBarPanel) };
		}

		/// <summary>
		/// Sets the specified array as the items of the collection.
		/// </summary>
		/// <param name="editValue">The collection to which to set the items.</param>
		/// <param name="value">The items to place in the collection.</param>
		/// <returns>
		/// The newly created set of items.
		/// </returns>
		protected override object SetItems(object editValue, object[] value)
		{
			C1NavBarPanel.PanelCollection panels = editValue as C1NavBarPanel.PanelCollection;
			if (panels != null)
			{
				// Updates are batched while the base class clears and re-adds every item, so the
				// panels refresh only once at the end.
				panels.BeginUpdate();
			}

			// If SetItems throws, EndUpdate is never reached and the collection stays in update
			// mode.
			object result = base.SetItems(editValue, value);

			if (panels != null)
			{
				panels.EndUpdate();
			}
			return result;
		}
	}
	#endregion
}
