using C1.FenleVelClient.Serialization;

namespace C1.FenleVelClient
{
	[SmartAssembly.Attributes.DoNotObfuscate]
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = false)]
	internal class TagListInputParamsItemCollection : NamedCollection
	{
		#region ctor
		internal TagListInputParamsItemCollection()
			: base()
		{
		}
		/// <summary>
		/// The owner is passed on to the base collection.
		/// </summary>
		public TagListInputParamsItemCollection(ICollectionOwner owner)
			: base(owner)
		{
		}
		#endregion

		#region public methods
		/// <summary>
		/// Appends an TagListInputParamsItem object to the end of the collection.
		/// </summary>
		/// <param name="item">The TagListInputParamsItem to be added to the end of the collection.</param>
		/// <returns>The collection index at which the item has been added.</returns>
		public int Add(TagListInputParamsItem item)
		{
			// Returns the index at which the item was added, as AddInt reports it.
			return AddInt(item);
		}

		/// <summary>
		/// Removes an TagListInputParamsItem object from the TagListInputParamsItemCollection.
		/// </summary>
		/// <param name="item">The TagListInputParamsItem instance to be removed from the collection.</param>
		public void Remove(TagListInputParamsItem item)
		{
			RemoveInt(item);
		}
		#endregion

		/// <summary>
		/// The TagListInput item at the specified position in the TagListInputParamsItemCollection object.
		/// </summary>
		public TagListInputParamsItem this[int index]
		{
			get { return (TagListInputParamsItem)InnerList[index]; }
			// The setter stores the item directly in the inner list, bypassing AddInt, and does
			// not check the type. The typed getter casts every element.
			set { InnerList[index] = value; }
		}

		/// <summary>
		/// Gets the <see cref="TagListInputParamsItem"/> with the specified tagName.
		/// </summary>
		public TagListInputParamsItem this[string tagName]
		{
			get
			{
				// Looks up the name with IndexOfName; a missing name gives null, not an exception.
				int index = IndexOfName(tagName);
				if (index != -1) return this[index];
				return null;
			}
		}
	}
}
