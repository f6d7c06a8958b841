using System;
using C1.Win.C1Win7Pack;
using C1.Win.C1Win7Pack.Localization;


using System.ComponentModel.Design;

namespace C1.Win.C1Win7Pack.Design
{
	/// <summary>
	/// CollectionEditor for <see cref="CustomButtonCollection"/> collection.
	/// </summary>
	public class CustomButtonCollectionEditor : BaseCollectionEditor
	{
		#region Constructors ***************************************************

		/// <summary>
		/// Creates a new CustomButtonCollectionEditor.
		/// </summary>
		/// <param name="type">The type of the collection to edit.</param>
		public CustomButtonCollectionEditor(Type type)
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
			// Only C1CustomButton items can be created from the editor's Add button.
			return new Type[] {
				typeof(C1CustomButton)
			};
		}

		/// <summary>
		/// Get the item name (use for list sorting).
		/// </summary>
		/// <param name="item">Collection item.</param>
		/// <returns>The item name.</returns>
		protected override string GetItemName(object item)
		{
			// Assumes every item is a C1CustomButton; any other item type would throw an
			// InvalidCastException here.
			return ((C1CustomButton)item).Name;
		}

		/// <summary>
		/// Changes the collection.
		/// </summary>
		/// <param name="editValue">The current value of the property.</param>
		/// <param name="value">The array of items to be assigned to the collection</param>
		protected override object SetItems(object editValue, object[] value)
		{
			object res = null;
			CustomButtonCollection coll = editValue as CustomButtonCollection;
			// Without a CustomButtonCollection there is no owner to suspend, so the base call runs
			// unwrapped.
			if (coll == null)
			{
				res = base.SetItems(editValue, value);
			}
			else
			{
				// BeginUpdate and EndUpdate bracket the whole replacement so the owner is not
				// updated for each added or removed item; the finally keeps them paired even if
				// the base call throws.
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
