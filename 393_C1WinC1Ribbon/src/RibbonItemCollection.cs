using C1.Win.C1Ribbon.Localization;
using C1.Win.C1Ribbon.Design;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;

namespace C1.Win.C1Ribbon
{
	/// <summary>
	/// Represents a collection of <see cref="RibbonItem"/> objects.
	/// </summary>
	[System.ComponentModel.Editor(typeof(C1.Win.C1Ribbon.Design.RibbonItemCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
	[System.ComponentModel.ListBindable(false)]
	public class RibbonItemCollection : RibbonItemCollectionBase
	{

		#region ** constructor

		internal RibbonItemCollection(IRibbonItem owner, ItemListType listType) : base(owner, listType)
		{
		}
		#endregion


		#region ** properties

		/// <summary>
		/// Gets a <see cref="RibbonItem"/> object at the specified index.
		/// </summary>
		public new RibbonItem this[int index]
		{
			get { return (RibbonItem)this.InnerList[index]; }
			// Writes go through List, while reads use InnerList directly.
			set { this.List[index] = value; }
		}

		/// <summary>
		/// Gets a <see cref="RibbonItem"/> object with the specified name.
		/// </summary>
		public RibbonItem this[string name]
		{
			get
			{
				RibbonItem item = GetItemByName(name);
				// A missing name throws instead of returning null. Use GetItemByName to test
				// whether a name exists.
				if (item == null)
					throw new ArgumentOutOfRangeException(string.Format(Strings.MiscStrings.RibbonItemNotFound, name));
				else
					return item;
			}
		}
		#endregion


		#region ** methods

		/// <summary>
		/// Searches the <see cref="RibbonItemCollection"/> for a <see cref="RibbonItem"/> with the specified text and returns the zero-based index of the first occurrence.
		/// </summary>
		/// <param name="text">The text to locate in the <see cref="RibbonItemCollection"/>.</param>
		/// <returns>The zero-based index of the first occurrence of text in the collection, if found; otherwise, −1.</returns>
		public int IndexOf(string text)
		{
			for (int i = 0; i < this.InnerList.Count; i++)
			{
				// Only RibbonButton items can match; other item types are skipped even if they
				// show the same text. The == comparison is ordinal and case-sensitive, and a null
				// text matches a button whose Text is null.
				RibbonButton button = this.InnerList[i] as RibbonButton;
				if (button != null && button.Text == text)
					return i;
			}
			return -1;
		}

		/// <summary>
		/// Adds a <see cref="RibbonButton"/> object with the specified text to the <see cref="RibbonItemCollection"/> and returns it.
		/// </summary>
		/// <param name="text">The text of the <see cref="RibbonButton"/> object being added.</param>
		/// <returns>The object being added.</returns>
		public RibbonItem Add(string text)
		{
			RibbonButton button = new RibbonButton(text);
			this.List.Add(button);
			return button;
		}

		/// <summary>
		/// Removes the first occurrence of an item with the specified text from a <see cref="RibbonItemCollection"/>.
		/// </summary>
		/// <param name="text">The text of the <see cref="RibbonItem"/> object to locate and remove.</param>
		public void Remove(string text)
		{
			// Only the first button with this text is removed. Unknown text is ignored silently.
			int index = IndexOf(text);
			if (index >= 0)
				RemoveAt(index);
		}
		#endregion
	}
}
