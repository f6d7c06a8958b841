namespace C1.FenleVel
{
	/// <summary>
	/// Represents collection of user-defined <see cref="Tag"/>s.
	/// </summary>
	public class TagCollection : NamedCollection
	{
		/// <summary>
		/// Creates new <see cref="TagCollection"/> instance.
		/// </summary>
		/// <param name="owner">The document owning this collection.</param>
		public TagCollection(ICollectionOwner owner)
			: base(owner)
		{
		}

		/// <summary>
		/// Adds new element to the collection.
		/// </summary>
		/// <param name="tag">Element to be added.</param>
		/// <returns></returns>
		public new int Add(Tag tag)
		{
			// This narrows the parameter to Tag, so only user-defined tags can be added through
			// this overload.
			return AddInt(tag);
		}

		/// <summary>
		/// Removes element from the collection
		/// </summary>
		/// <param name="tag">Element to remove</param>
		public new void Remove(Tag tag)
		{
			RemoveInt(tag);
		}

		/// <summary>
		/// Returns index of the tag in the collection by the name of the tag.
		/// </summary>
		/// <param name="name">A tag name</param>
		/// <returns>Returns an index of a tag with specified name. If it doesn't exist, then -1 is returned.</returns>
		public int IndexByName(string name)
		{
			return IndexOfName(name);
		}

		/// <summary>
		/// Collection item by it's index
		/// </summary>
		public new Tag this[int index]
		{
			get { return (Tag)InnerList[index]; }
			// The setter goes through the collection's set path, so the replaced tag loses its
			// owner and the new one gets it, as Add and Remove do.
			set { SetByIndex(index, value); }
		}

		/// <summary>
		/// Collection item by specified name
		/// </summary>
		public Tag this[string tagName]
		{
			get
			{
				// IndexOfName returns -1 for a name that is not found, and that case is turned
				// into null instead of an exception.
				int i = IndexOfName(tagName);
				if (i != -1)
					return this[i];
				else
					return null;
			}
		}
	}
}
