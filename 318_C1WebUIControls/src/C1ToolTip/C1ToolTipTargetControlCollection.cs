using System;
using System.Collections.Generic;
using C1.Web.UI.Interfaces;
using C1.Web.UI.Collections;

namespace C1.Web.UI.Controls.C1ToolTip
{
	/// <summary>
	/// A strongly-typed collection of <see cref="C1ToolTipTargetControl"/> objects.
	/// </summary>
	public class C1ToolTipTargetControlCollection : C1ObservableItemCollection<C1ToolTip, C1ToolTipTargetControl>, IJsonEmptiable
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="C1ToolTipTargetControlCollection"/> for a <see cref="C1ToolTip"/>.
		/// </summary>
		/// <param name="owner">The C1ToolTip that is the owner of this collection.</param>
		public C1ToolTipTargetControlCollection(C1ToolTip owner)
			: base(owner)
		{
		}

		/// <summary>
		/// Removes all elements from the <see cref="C1ToolTipTargetControlCollection"/>.
		/// </summary>
		public new void Clear()
		{
			// Removes one item at a time from the front through this class's Remove, so each
			// removal goes through RemoveItem in the base class and is observed there, which a
			// bulk clear might skip.
			while (Count > 0)
			{
				// Index 0 is always valid inside this loop because Count is greater than zero.
				this.Remove(this[0]);
			}
		}

		#region AddxxxMethods

		/// <summary>
		/// Adds a <see cref="C1ToolTipTargetControl"/> to the end of the collection.
		/// </summary>
		/// <param name="targetControl">The object to be added to the end of the collection.</param>
		public void Add(C1ToolTipTargetControl targetControl)
		{
			// A null item is silently ignored, so callers get no error and Count does not change.
			if (targetControl != null)
			{
				// Inserting at Count appends, keeping Add and Insert on the same single path into
				// InsertItem.
				Insert(Count, targetControl);
			}
		}

		/// <summary>
		/// Adds a <see cref="C1ToolTipTargetControl"/> having the supplied targetControlID
		/// to the end of the collection.
		/// </summary>
		/// <param name="targetControlID">The unique identifier of the target control.</param>
		public void Add(string targetControlID)
		{
			// The ID is not checked for null or duplicates; two entries may name the same control.
			C1ToolTipTargetControl targetControl = new C1ToolTipTargetControl( targetControlID);

			this.Add(targetControl);
		}

		/// <summary>
		/// Adds a <see cref="C1ToolTipTargetControl"/> having the supplied targetControlID
		/// to the end of the collection.
		/// </summary>
		/// <param name="targetControlID">The unique identifier of the target control.</param>
		/// <param name="isAjaxUpdate">
		/// Flag to indicate if ajax update should be performed or not.
		/// </param>
		public void Add(string targetControlID, bool isAjaxUpdate)
		{
			C1ToolTipTargetControl targetControl = new C1ToolTipTargetControl(
				targetControlID, 
				isAjaxUpdate);

			this.Add(targetControl);
		}

		/// <summary>
		/// Adds a <see cref="C1ToolTipTargetControl"/> having the supplied targetControlID
		/// and value to the end of the collection.
		/// </summary>
		/// <param name="targetControlID">The unique identifier of the target control.</param>
		/// <param name="value">The value of the data item.</param>
		public void Add(string targetControlID, string value)
		{
			C1ToolTipTargetControl targetControl = new C1ToolTipTargetControl(
				targetControlID, 
				value);

			this.Add(targetControl);
		}

		/// <summary>
		/// Adds a <see cref="C1ToolTipTargetControl"/> having the supplied targetControlID
		/// and value to the end of the collection.
		/// </summary>
		/// <param name="targetControlID">The unique identifier of the target control.</param>
		/// <param name="value">The value of the data item.</param>
		/// <param name="isAjaxUpdate">
		/// Flag to indicate if ajax update should be performed or not.
		/// </param>
		public void Add(string targetControlID, string value, bool isAjaxUpdate)
		{
			C1ToolTipTargetControl targetControl = new C1ToolTipTargetControl(
				targetControlID, 
				value, 
				isAjaxUpdate);

			this.Add(targetControl);
		}
		#endregion

		#region InsertxxxMethods

		/// <summary>
		/// Inserts a <see cref="C1ToolTipTargetControl"/> object into the collection 
		/// at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index location at which the element is to be inserted.</param>
		/// <param name="targetControl">The element to be inserted.</param>
		public void Insert(Int32 index, C1ToolTipTargetControl targetControl)
		{
			// When the collection is empty, any index is replaced by 0, so Insert(5, x) on an
			// empty collection puts x first instead of throwing.
			if (this.Count == 0)
			{
				this.InsertItem(0, targetControl);
			}
			else
			{
				// When items exist, the index is passed unchanged, so a value below 0 or above
				// Count is left to InsertItem in the base class.
				this.InsertItem(index, targetControl);
			}
		}


		/// <summary>
		/// Creates and inserts a new <see cref="C1ToolTipTargetControl"/> object, 
		/// with a supplied targetControlID, 
		/// into the collection at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index location at which the element is to be inserted.</param>
		/// <param name="targetControlID">The unique identifier of the target control.</param>
		public void Insert(Int32 index, string targetControlID)
		{
			// All of these Insert overloads construct the item and then use the item-based Insert,
			// so the empty-collection rule applies to them too.
			C1ToolTipTargetControl targetControl = new C1ToolTipTargetControl(targetControlID);

			Insert(index, targetControl);
		}

		/// <summary>
		/// Creates and inserts a new <see cref="C1ToolTipTargetControl"/> object, 
		/// with a supplied targetControlID and value, 
		/// into the collection at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index location at which the element is to be inserted.</param>
		/// <param name="targetControlID">The unique identifier of the target control.</param>
		/// <param name="isAjaxUpdate">
		/// Flag to indicate if ajax update should be performed or not.
		/// </param>
		public void Insert(Int32 index, string targetControlID, bool isAjaxUpdate)
		{
			C1ToolTipTargetControl targetControl = new C1ToolTipTargetControl(targetControlID, isAjaxUpdate);

			Insert(index, targetControl);
		}

		/// <summary>
		/// Creates and inserts a new <see cref="C1ToolTipTargetControl"/> object, 
		/// with a supplied targetControlID and value, 
		/// into the collection at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index location at which the element is to be inserted.</param>
		/// <param name="targetControlID">The unique identifier of the target control.</param>
		/// <param name="value">The value of the object.</param>
		public void Insert(Int32 index, string targetControlID, string value)
		{
			C1ToolTipTargetControl targetControl = new C1ToolTipTargetControl(targetControlID, value);

			Insert(index, targetControl);
		}

		/// <summary>
		/// Creates and inserts a new <see cref="C1ToolTipTargetControl"/> object, 
		/// with a supplied targetControlID and value, 
		/// into the collection at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index location at which the element is to be inserted.</param>
		/// <param name="targetControlID">The unique identifier of the target control.</param>
		/// <param name="value">The value of the object.</param>
		/// <param name="isAjaxUpdate">
		/// Flag to indicate if ajax update should be performed or not.
		/// </param>
		public void Insert(Int32 index, string targetControlID, string value, bool isAjaxUpdate)
		{
			C1ToolTipTargetControl targetControl = new C1ToolTipTargetControl(targetControlID, value, isAjaxUpdate);

			Insert(index, targetControl);
		}
		#endregion

		#region Removexxx
		/// <summary>
		/// Removes the specified <see cref="C1ToolTipTargetControl"/> object from the collection.
		/// </summary>
		/// <param name="targetControl">The object to be removed from the collection.</param>
		public void Remove(C1ToolTipTargetControl targetControl)
		{
			// Removing an item that is not in the collection gives an index of -1, which is passed
			// straight to RemoveAt.
			this.RemoveAt(this.IndexOf(targetControl));
		}
		#endregion

		#region RemoveAt
		/// <summary>
		/// Removes the specified element from the collection.
		/// </summary>
		/// <param name="index">The zero-based index of the element to be removed.</param>
		/// <exception cref="ArgumentOutOfRangeException">Index is out of range.</exception>
		public new void RemoveAt(int index)
		{
			// Reading the item first makes a bad index throw from the indexer before RemoveItem is
			// called; the local variable itself is never used afterwards.
			C1ToolTipTargetControl targetControl  = this[index];

			// Goes through RemoveItem in the observable base class rather than a plain list
			// removal, so the change is observed there.
			this.RemoveItem(index);
		}
		#endregion

		#region IJsonEmptiable Members

        /// <summary>
        /// Whether the collection is empty or not.
        /// </summary>
		public bool IsEmpty
		{
            get
			{
				// Tells the JSON writer whether the collection has no items, so an empty
				// collection can be handled as empty when serialized.
				return Count <= 0;
			}
		}
		#endregion
	}
}
