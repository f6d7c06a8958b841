using System.IO;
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
	public class JumpItemCollectionEditor : BaseCollectionEditor
	{
		#region Constructors ***************************************************

		/// <summary>
		/// Creates a new JumpItemCollectionEditor.
		/// </summary>
		/// <param name="type">The type of the collection to edit.</param>
		public JumpItemCollectionEditor(Type type)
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
			// The editor's Add drop-down offers exactly these two item kinds, in this order.
			return new Type[] {
				typeof(C1JumpPath),
				typeof(C1JumpLink),
			};
		}

		/// <summary>
		/// Changes the collection.
		/// </summary>
		/// <param name="editValue">The current value of the property.</param>
		/// <param name="value">The array of items to be assigned to the collection</param>
		protected override object SetItems(object editValue, object[] value)
		{
			object res = null;
			// The change is recorded against the owning C1TaskbarButton's JumpList property rather
			// than the collection itself, so the designer sees the owner as modified.
			if (this.Context != null)
			{
				C1JumpList collection = this.Context.Instance as C1JumpList;
				if (collection != null) 
				{
					C1TaskbarButton owner = collection.Owner;
					PropertyDescriptor prop = TypeDescriptor.GetProperties(owner).Find("JumpList", false);
					IComponentChangeService changeSrv = null;
					// Change notifications are raised only for a sited owner in design mode;
					// otherwise changeSrv stays null and the plain base call below is used.
					if (owner.Site != null && owner.Site.DesignMode == true)
					{
						changeSrv = (IComponentChangeService)owner.Site.GetService(typeof(IComponentChangeService)); 
					}
					if (prop != null && changeSrv != null)
					{
						bool isCancelled = false;
						try
						{
							// OnComponentChanging may throw to veto the edit, for example when the
							// file is read-only; the error is shown and the items are left
							// unchanged.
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

							// Null old and new values tell the designer that the property changed
							// without giving it a before or after snapshot.
							changeSrv.OnComponentChanged(owner, prop, null, null);
						}
					}

				}
			}
			// Reached when there is no context, no owner service, or the change was vetoed, so the
			// items are still assigned through the base call. If base.SetItems itself returned
			// null, this would assign a second time.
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
				// Skips the last dot plus two more characters of the full type name. For
				// "X.C1JumpPath" this gives "JumpPath".
				itemType = itemType.Substring(itemType.LastIndexOf('.')+3);
				string itemTitle = null;
				if (value is C1JumpPath)
				{
					// Assumes a "Path" property exists; Find returning null would throw here.
					itemTitle = (string)TypeDescriptor.GetProperties(value).Find("Path", false).GetValue(value);
					if (!string.IsNullOrEmpty(itemTitle))
					{
						// Only the file name is shown, for example "C:\Tools\app.exe" becomes
						// "app".
						itemTitle = Path.GetFileNameWithoutExtension(itemTitle);
					}
				}
				else if (value is C1JumpLink)
				{
					itemTitle = (string)TypeDescriptor.GetProperties(value).Find("Title", false).GetValue(value);
				}

				if (!string.IsNullOrEmpty(itemTitle))
				{
					itemType = string.Format("{0} [{1}]", itemType, itemTitle);
				}
				return itemType;
			}
			return base.GetDisplayText(value);
		}

		#endregion Methods *******************************************************
	}
}
