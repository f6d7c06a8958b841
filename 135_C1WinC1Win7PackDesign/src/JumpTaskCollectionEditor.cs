using C1.Win.C1Win7Pack;
using C1.Win.C1Win7Pack.Localization;

using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;

namespace C1.Win.C1Win7Pack.Design
{
	/// <summary>
	/// CollectionEditor for <see cref="C1JumpList"/> collection.
	/// </summary>
	public class JumpTaskCollectionEditor : BaseCollectionEditor
	{
		#region Constructors ***************************************************

		/// <summary>
		/// Creates a new JumpTaskCollectionEditor.
		/// </summary>
		/// <param name="type">The type of the collection to edit.</param>
		public JumpTaskCollectionEditor(Type type)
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
			return new Type[] {
				typeof(C1JumpTask),
			};
		}

		/// <summary>
		/// Changes the collection.
		/// </summary>
		/// <param name="editValue">The current value of the property.</param>
		/// <param name="value">The array of items to be assigned to the collection</param>
		protected override object SetItems(object editValue, object[] value)
		{
			// Same owner change-notification sequence as the jump item editor, recorded against
			// the JumpList property.
			object res = null;
			if (this.Context != null)
			{
				C1JumpList collection = this.Context.Instance as C1JumpList;
				if (collection != null) 
				{
					C1TaskbarButton owner = collection.Owner;
					PropertyDescriptor prop = TypeDescriptor.GetProperties(owner).Find("JumpList", false);
					IComponentChangeService changeSrv = null;
					if (owner.Site != null && owner.Site.DesignMode == true)
					{
						changeSrv = (IComponentChangeService)owner.Site.GetService(typeof(IComponentChangeService)); 
					}
					if (prop != null && changeSrv != null)
					{
						bool isCancelled = false;
						try
						{
							changeSrv.OnComponentChanging(owner, prop);
						}
						catch (Exception ex)
						{
							isCancelled = true;
							IUIService UISrv = (IUIService)owner.Site.GetService(typeof(IUIService));
							if (UISrv != null)
							{
								UISrv.ShowError(ex);
							}
						}
						if (isCancelled == false)
						{
							res = base.SetItems(editValue, value);

							changeSrv.OnComponentChanged(owner, prop, null, null);
						}
					}

				}
			}
			// Fallback assignment when notifications were unavailable or vetoed.
			if (res == null)
			{
				res = base.SetItems(editValue, value);
			}
			return res;
		}

		/// <summary>
		/// Gets a represent text of the collection item.
		/// </summary>
		/// <param name="value">The collection item to represent.</param>
		/// <returns>The represent text of the collection item.</returns>
		protected override string GetDisplayText(object value)
		{
			if (value != null)
			{
				string itemType = value.GetType().ToString();
				// Drops the namespace and the first two characters of the type name. For
				// "X.C1JumpTask" this gives "JumpTask".
				itemType = itemType.Substring(itemType.LastIndexOf('.') + 3);
				PropertyDescriptor title = TypeDescriptor.GetProperties(value).Find("Title", false);
				if (title != null)
				{
					string itemTitle = (string)title.GetValue(value);
					// A task with no title is displayed as a separator entry instead of by its
					// type name.
					if (string.IsNullOrEmpty(itemTitle))
					{
						itemType = DesignStrings.Misc.SeparatorItem;
					}
					else
					{
						itemType = string.Format("{0} [{1}]", itemType, itemTitle);
					}
				}
				return itemType; 
			}
			return base.GetDisplayText(value);
		}

		#endregion Methods *******************************************************
	}
}
