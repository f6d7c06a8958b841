using System;
using C1.Win.C1Win7Pack;
using C1.Win.C1Win7Pack.Localization;

using System.ComponentModel.Design;

namespace C1.Win.C1Win7Pack.Design
{
	/// <summary>
	/// CollectionEditor for <see cref="RadioButtonCollection"/> collection.
	/// </summary>
	public class RadioButtonCollectionEditor : BaseCollectionEditor
	{
		#region Constructors ***************************************************

		/// <summary>
		/// Creates a new RadioButtonCollectionEditor.
		/// </summary>
		/// <param name="type">The type of the collection to edit.</param>
		public RadioButtonCollectionEditor(Type type)
			: base(type)
		{
		}

		#endregion Constructors ***********************************************

		#region  Methods *******************************************************

		/// <summary>
		/// Create collection items types for the current collection.
		/// </summary>
		/// <returns>Collection type.</returns>
		protected override Type[] CreateNewItemTypes()
		{
			// Only C1RadioButton items can be created from the editor's Add button.
			return new Type[] {
				typeof(C1RadioButton)
			};
		}

		/// <summary>
		/// Get the item name (use for list sorting).
		/// </summary>
		/// <param name="item">Collection item.</param>
		/// <returns>The item name.</returns>
		protected override string GetItemName(object item)
		{
			// Assumes every item is a C1RadioButton; any other item type would throw an
			// InvalidCastException.
			return ((C1RadioButton)item).Name;
		}

		/// <summary>
		/// Changes the collection.
		/// </summary>
		/// <param name="editValue">The current value of the property.</param>
		/// <param name="value">The array of items to be assigned to the collection</param>
		protected override object SetItems(object editValue, object[] value)
		{
			object res = null;
			RadioButtonCollection coll = editValue as RadioButtonCollection;
			if (coll == null)
			{
				res = base.SetItems(editValue, value);
			}
			else
			{
				// Suspends owner updates while the base call replaces the items; the finally
				// always resumes them.
				coll.Owner.BeginUpdate();
				try
				{
					res = base.SetItems(editValue, value);
				}
				finally
				{
					coll.Owner.EndUpdate();
				}
			}
			return res;
		}

		#endregion Methods *****************************************************
	}
}
