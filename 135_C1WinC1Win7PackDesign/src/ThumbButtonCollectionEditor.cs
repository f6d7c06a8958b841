using System;
using C1.Win.C1Win7Pack;
using C1.Win.C1Win7Pack.Localization;

using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;

namespace C1.Win.C1Win7Pack.Design
{
	/// <summary>
	/// CollectionEditor for <see cref="ThumbButtonCollection"/> collection.
	/// </summary>
	public class ThumbButtonCollectionEditor : BaseCollectionEditor
	{
		#region Constructors ***************************************************

		/// <summary>
		/// Creates a new ThumbButtonCollectionEditor.
		/// </summary>
		/// <param name="type">The type of the collection to edit.</param>
		public ThumbButtonCollectionEditor(Type type)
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
				typeof(C1ThumbButton)
			};
		}

		/// <summary>
		/// Get the item name (use for list sorting).
		/// </summary>
		/// <param name="item">Collection item.</param>
		/// <returns>The item name.</returns>
		protected override string GetItemName(object item)
		{
			return ((C1ThumbButton)item).Name;
		}

		/// <summary>
		/// Changes the collection.
		/// </summary>
		/// <param name="editValue">The current value of the property.</param>
		/// <param name="value">The array of items to be assigned to the collection</param>
		protected override object SetItems(object editValue, object[] value)
		{
			// Collection update improve
			object res = null;
			// Here the collection itself is suspended, not its owner, and the outer try covers the
			// change notifications as well.
			ThumbButtonCollection coll = editValue as ThumbButtonCollection;
			if (coll != null)
			{
				coll.BeginUpdate();
			}
			try
			{
				if (this.Context != null)
				{
					// The change is recorded on the owner's Thumbnail property.
					C1Thumbnail collection = this.Context.Instance as C1Thumbnail;
					if (collection != null)
					{
						C1TaskbarButton owner = collection.Owner;
						PropertyDescriptor prop = TypeDescriptor.GetProperties(owner).Find("Thumbnail", false);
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
				// Fallback assignment when no designer notification ran or the change was vetoed.
				if (res == null)
				{
					res = base.SetItems(editValue, value);
				}
			}
			finally
			{
				if (coll != null)
				{
					// Runs even when the base call or a notification throws, so BeginUpdate and
					// EndUpdate always stay paired.
					coll.EndUpdate();
				}
			}
			return res;
		}

		#endregion Methods *****************************************************
	}
}
