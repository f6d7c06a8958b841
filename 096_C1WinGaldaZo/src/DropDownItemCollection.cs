using C1.Framework;
using System;
using C1.Win.GaldaZo.Localization;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Design;

namespace C1.Win.GaldaZo
{
	#region DropDownItemCollection
	/// <summary>
	/// Represents the collection of <see cref="C1.Win.GaldaZo.DropDownItem"/> controls.
	/// </summary>
	[Editor(typeof(Design.DropDownItemsEditor), typeof(UITypeEditor))]
	public class DropDownItemCollection: System.Collections.CollectionBase
	{
		#region ** fields
		private INode lf;
		#endregion

		#region Constructor

		internal DropDownItemCollection(INode owner)
		{
			lf = owner;
		}
		#endregion

		#region ** members
		/// <summary>
		/// Gets or sets the <see cref="C1.Win.GaldaZo.DropDownItem"/> 
		/// at the specified indexed location in the collection.
		/// </summary>
		public DropDownItem this[int index]
		{
			get
			{
				return (DropDownItem)List[index];
			}
			set
			{
				List[index] = value;
			}
		}
		/// <summary>
		/// Adds an item to the end of the collection.
		/// </summary>
		public int Add(DropDownItem value)
		{
			return List.Add(value);
		}
		/// <summary>
		/// Finds an item in the collection.
		/// </summary>
		public int IndexOf(DropDownItem value)
		{
			return List.IndexOf(value);
		}
		/// <summary>
		/// Adds an item to collection.
		/// </summary>
		public void Insert(int index, DropDownItem value)
		{
			List.Insert(index, value);
		}
		/// <summary>
		/// Remove an item from the colleciton.
		/// </summary>
		public void Remove(DropDownItem value)
		{
			if (List.Contains(value))
				List.Remove(value);
		}
		/// <summary>
		/// Determines if an item exists in the collection.
		/// </summary>
		public bool Contains(DropDownItem value)
		{
			return List.Contains(value);
		}

		internal void SetSplitButton(C1SplitButton splitButton)
		{
			if (splitButton == null)
				return;

			System.Collections.ArrayList itemCols= this.InnerList;
			for (int i = 0; i < itemCols.Count; ++i)
			{
				((DropDownItem)itemCols[i]).SetSplitButton(splitButton);
			}
		}
		#endregion

		#region Collection Methods
		/// <include file='Help/DropDownItemCollection.xml.doc' path='/doc/members/*[@name="OnInsertComplete"]/*'/>
		protected override void OnInsertComplete(Int32 index, Object value)
		{
			DropDownItem item= (DropDownItem)value;
            // Owner is set before the element is inserted and the pane refreshed, so the item is
            // attached when it is rethemed.
            item.Owner = lf;

			// lf is used here without a null check although it is checked later; the pane's
			// element list is kept at the same indices as this collection.
			ElementList elements = lf.GetElements();
			if (elements != null)
				elements.Insert(index, item.XInputElement);

			AttachEventHandler(item);

			if (lf != null)
				lf.Refresh();
		}
        
		/// <include file='Help/DropDownItemCollection.xml.doc' path='/doc/members/*[@name="OnRemoveComplete"]/*'/>
		protected override void OnRemoveComplete(Int32 index, Object value)
		{
			DropDownItem item= (DropDownItem)value;
            // The pane element is removed by index, which relies on the element list matching this
            // collection position for position.
            item.Owner = null;

			ElementList elements = lf.GetElements();
			if (elements != null)
				elements.RemoveAt(index);

			if (lf != null)
				lf.Refresh();
		}

		/// <include file='Help/DropDownItemCollection.xml.doc' path='/doc/members/*[@name="OnSetComplete"]/*'/>
		protected override void OnSetComplete(int index, object oldValue, object newValue)
		{
			DropDownItem old = (DropDownItem)oldValue;
			// The replaced item loses its owner before the new item takes the slot in both lists.
			old.Owner = null;

			DropDownItem item = (DropDownItem)newValue;
            item.Owner = lf;

			ElementList elements = lf.GetElements();
			if (elements != null)
				elements[index] = item.XInputElement;

			AttachEventHandler(item);

			if (lf != null)
				lf.Refresh();
		}

		/// <include file='Help/DropDownItemCollection.xml.doc' path='/doc/members/*[@name="OnClear"]/*'/>
		protected override void OnClear()
		{
			System.Collections.ArrayList itemCols= this.InnerList;			
			// Owners are cleared before the base clear, while InnerList still holds the items; the
			// pane elements are cleared in OnClearComplete.
			for (int i = itemCols.Count - 1; i >= 0; --i)
			{
				((DropDownItem)itemCols[i]).Owner = null;
			}		
		}

		/// <include file='Help/DropDownItemCollection.xml.doc' path='/doc/members/*[@name="OnClearComplete"]/*'/>
		protected override void OnClearComplete()
		{
			if (lf != null)
			{
				ElementList elements = lf.GetElements();
				if (elements != null)
					elements.Clear();

				lf.Refresh();
			}
		}

		#endregion

		#region AttachEventHandler
		void AttachEventHandler(System.ComponentModel.Component _newValue)
		{
		}
		#endregion
	}

	#endregion
}
