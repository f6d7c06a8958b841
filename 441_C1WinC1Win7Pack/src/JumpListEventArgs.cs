using System;
using System.Collections.Generic;

namespace C1.Win.C1Win7Pack
{
	/// <summary>Containst parameters about the <see cref="C1JumpList.OnJumpItemsRejected"/> event.</summary>
	public class JumpItemsRejectedEventArgs : EventArgs
	{
		/// <summary>
		/// Both lists are read-only wrappers, and index j of the reasons list belongs to index j of
		/// the items list.
		/// </summary>
		private IList<C1JumpItem> _rejectedItems;
		private IList<JumpItemRejectionReason> _reasons;

		/// <summary>
		/// Both lists must be non-null; AsReadOnly wraps them, so later changes to the caller's
		/// lists still show through.
		/// </summary>
		public JumpItemsRejectedEventArgs(List<C1JumpItem> rejectedItems, List<JumpItemRejectionReason> reasons)
		{
			_rejectedItems = rejectedItems.AsReadOnly();
			_reasons = reasons.AsReadOnly();
		}

		/// <summary>Gets a list of rejected jump items.</summary>
		public IList<C1JumpItem> RejectedItems
		{
			get { return _rejectedItems; }
		}

		/// <summary>Gets a list of rejection reasons for each jump item.</summary>
		public IList<JumpItemRejectionReason> RejectionReasons
		{
			get { return _reasons; }
		}

		/// <summary>Filters jump items by specific rejection reason.</summary>
		/// <param name="rejectionReason">The rejection reason to filter by.</param>
		/// <returns>A read-only list of rejected jump items matching the specified rejection reason.</returns>
		public IList<C1JumpItem> FilterByReason(JumpItemRejectionReason rejectionReason)
		{
			List<C1JumpItem> list = new List<C1JumpItem>();
			// The loop runs over the item count and indexes the reasons list with it, so a reasons
			// list shorter than the item list throws.
			for (int i = _rejectedItems.Count, j = 0; j < i; j++)
			{
				if (_reasons[j] == rejectionReason)
				{
					list.Add(_rejectedItems[j]);
				}
			}
			// The result is always a new read-only list, empty when nothing matches.
			return list.AsReadOnly();
		}
	}

	/// <summary>Containst parameters about the <see cref="C1JumpList.OnJumpItemsRemovedByUser"/> event.</summary>
	public class JumpItemsRemovedEventArgs : EventArgs
	{
		private IList<C1JumpItem> _removedItems;

		/// <summary>
		/// The list must be non-null and is wrapped, not copied.
		/// </summary>
		public JumpItemsRemovedEventArgs(List<C1JumpItem> removedItems)
		{
			_removedItems = removedItems.AsReadOnly();
		}

		/// <summary>Gets a list of items that are removed by user.</summary>
		public IList<C1JumpItem> RemovedItems
		{
			get { return _removedItems; }
		}
	}
}
