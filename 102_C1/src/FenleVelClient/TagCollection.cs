using System.Reflection;
using SmartAssembly.Attributes;
using C1.FenleVelClient.Serialization;

namespace C1.FenleVelClient
{
	/// <summary>
	/// User document tag's collection.
	/// </summary>
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscateType]
	internal class TagCollection : NamedCollection
	{
		/// <summary>
		/// Constructs <see cref="TagCollection"/> object.
		/// </summary>
		/// <param name="owner"></param>
		public TagCollection(ICollectionOwner owner): base(owner)
		{
		}

		#region Public methods.
		/// <summary>
		/// Adds the specified <see cref='Tag'/> to the <see cref="TagCollection"/>.
		/// </summary>
		/// <returns>Tag's index in collection</returns>
		public int Add(Tag tag)
		{
			// AddInt runs the collection's owner notifications and name handling, which writing
			// through InnerList does not.
			return AddInt(tag);
		}
		/// <summary>
		/// Removes the specified <see cref='Tag'/> from the <see cref="TagCollection"/>.
		/// </summary>
		public void Remove(Tag tag)
		{
			RemoveInt(tag);
		}
		/// <summary>
		/// Searches the <see cref='Tag'/> with specified name and returns its index or -1 if not found.
		/// Search ignores case.
		/// </summary>
		/// <returns>The index of tag or -1</returns>
		public int IndexByName(string name)
		{
			return IndexOfName(name);
		}
		#endregion

		#region Public properties.
		/// <summary>
		/// Gets or sets the <see cref='Tag'/> at the specified index.
		/// </summary>
		public Tag this[int index]  
		{
			get
			{
				return (Tag)InnerList[index];
			}
			set
			{
				// Goes through the set notifications, so the owner and the name check follow the
				// replaced and the new item.
				SetByIndex(index, value);
			}
		}
		/// <summary>
		/// Searches the <see cref='Tag'/> with specified name and returns it or null if not found.
		/// Search ignores case.
		/// </summary>
		/// <returns>Founded tag or <see langword="null"/>.</returns>
		public Tag this[string tagName]
		{
			get
			{
				// Names are matched without regard to case, so "PageNo" and "pageno" find the same
				// tag.
				int index = IndexOfName(tagName);
				
				if(index != -1)
				{
					return this[index];
				}

				return null;
			}
		}
		#endregion
	}
}
