using System;
using System.Collections; 

namespace C1.Web.UI.Controls.C1Upload
{
	/// <summary>
	/// A strongly-typed collection of C1FileInfo instances.
	/// </summary>
	public class C1FileInfoCollection : CollectionBase
	{
		/// <summary>
		/// Creates a new empty collection.
		/// </summary>
		public C1FileInfoCollection()
		{
		}

		/// <summary>
		/// Adds a new C1FileInfo object instance to the end of the collection.
		/// </summary>
		/// <param name="fi">The C1FileInfo object to be added to the end of the collection.</param>
		/// <returns>	The index at which the C1FileInfo object has been added.</returns>
		public int Add(C1FileInfo fi)
		{
			// Returns the new index taken from the underlying list, for example 3 when three items
			// were already present.
			return List.Add(fi);
		}

		/// <summary>
		/// Inserts a C1FileInfo object object into the collection at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index location at which the element is to be inserted.</param>
		/// <param name="fi">The C1FileInfo object to be added to the end of the collection.</param>
		public void Insert(int index, C1FileInfo fi)
		{
			List.Insert(index, fi);
		}

		/// <summary>
		/// Removes the specified C1FileInfo object from the collection.
		/// </summary>
		/// <param name="fi">The C1FileInfo object to be removed from the collection.</param>
		public void Remove(C1FileInfo fi)
		{
			List.Remove(fi);
		}

		/// <summary>
		/// Provides index-based and field name-based access to items in the collection.
		/// </summary>
		public C1FileInfo this[object obj]
		   {
			get
			   {
				int i = IndexOf(obj);
				// An int key is returned unchecked by IndexOf, so an index at or above Count
				// throws here instead of yielding null.
				return i < 0 ? null : (C1FileInfo) List[i];
			   }
			set
			   {
				int i = IndexOf(obj);
				// When the key is not found, the setter appends the value instead of failing, so
				// setting an absent item adds it at the end.
				if (i >=0)
					List[i] = value;
				else
					Add(value);
			   }
		   }

		/// <summary>
		/// Determines whether the index of a specific C1FileInfo object is in the collection.
		/// </summary>
		/// <param name="fi">The C1FileInfo object to locate in the collection.</param>
		/// <returns>True if the index of the object is found in the collection; otherwise, false.</returns>
		public bool Contains(C1FileInfo fi)
		{
			return List.Contains(fi);
		}
		
		/// <summary>
		/// Returns the index of the specified C1FileInfo object.
		/// </summary>
		/// <param name="obj">The C1FileInfo object whose index is to be retrieved.</param>
		/// <returns>The zero-based index of the specified C1FileInfo object; -1 if not found.</returns>
		public int IndexOf( object obj )
		{
			// An int is passed back as is, with no range check and even when negative; a negative
			// int makes the getter return null.
			if (obj is int) return (int) obj;
			if (obj == null || !(obj is C1FileInfo))
				throw new ArgumentException( C1.Web.UI.Localization.C1Localizer.GetString("Only a C1FileInfo or an integer is allowed.") );
			for (int i = 0; i < List.Count; i++)
				if (object.Equals(List[i], obj))
					return i;
			return -1;
		}
	}
}
