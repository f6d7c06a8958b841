using System;
using System.Collections;

namespace C1.FenleVelClient {

	/// <summary>
	/// Typed list of anchors; duplicates and null entries are not rejected.
	/// </summary>
	internal class C1AnchorCollection : CollectionBase {
		#region *** public:
		/// <summary>
		/// Add an anchor.
		/// </summary>
		/// <param name="anchor"> The anchor to add. </param>
		public int Add(C1Anchor anchor) {
			// Returns the index of the new entry, which is the count before the add.
			return InnerList.Add(anchor);
		}
		/// <summary>
		/// Insert an anchor at a specified position.
		/// </summary>
		/// <param name="index"> The position to insert the anchor. </param>
		/// <param name="anchor"> The anchor to insert. </param>
		public	void Insert(int	index, C1Anchor	anchor)	{
			// Index must be between 0 and Count inclusive, otherwise the underlying list throws.
			InnerList.Insert(index, anchor);
		}

		/// <summary>
		/// Remove an anchor.
		/// </summary>
		/// <param name="anchor"> The anchor to remove. </param>
		public	void Remove(C1Anchor anchor) {
			// Removes only the first matching entry; removing an anchor not in the list does
			// nothing.
			InnerList.Remove(anchor);
		}

		/// <summary>
		/// Get the index of an anchor.
		/// </summary>
		/// <param name="anchor"> The anchor to get the index of. </param>
		/// <returns> The index of the anchor. If the anchor does not
		/// exist in the collection, -1 is returned. </returns>
		public	int IndexOf(C1Anchor	anchor)	{
			return InnerList.IndexOf(anchor);
		}

		/// <summary>
		/// Get an anchor with a specified name.
		/// </summary>
		/// <param name="name"> The name of an anchor. </param>
		/// <returns> The anchor with the name. If no anchor is found
		/// with the name, return null. </returns>
		public	C1Anchor GetByName(string name)	{
			// Linear search that returns the first match, so with duplicate names later anchors
			// are never found. Because Name maps null to empty, passing null finds nothing, while
			// passing an empty string finds an unnamed anchor.
			foreach	(C1Anchor anchor in this) {
				if (anchor.Name == name)
					return anchor;
			}
			return null;
		}
		#endregion *** public:

		#region	- Indexer support -----------------------------------------------------------
		/// <summary>
		/// Gets/sets the anchor at the specified index in the CollectionBase.
		/// </summary>
		public	C1Anchor this[int index] {
			// The cast throws if a non-anchor was stored through the untyped base list.
			get	{ return (C1Anchor)InnerList[index]; }
			set	{ InnerList[index] = value;	}
		}

		#endregion	- Indexer support ------------------------------------------------------
	}
}
