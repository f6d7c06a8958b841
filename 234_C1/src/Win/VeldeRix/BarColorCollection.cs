using System;
using System.ComponentModel;

namespace C1.Win.VeldeRix
{
	[Editor(typeof(C1.Win.VeldeRix.BarColorCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
	public class  BarColorCollection : NotifiersCollection
	{
		/// <summary>
		/// The owner starts as null; Chart3DBar assigns it after construction.
		/// </summary>
		internal BarColorCollection() : base(null)
		{

		}

		#region Interface Implementation
		/// <summary>
		/// Adds a new BarColor.
		/// </summary>
		/// <param name="bc"></param>
		/// <returns></returns>
		public int Add(BarColor bc)
		{
			return List.Add(bc);
		}

		/// <summary>
		/// Returns true if the given BarColor exists in the collection.
		/// </summary>
		/// <param name="bc"></param>
		/// <returns></returns>
		public bool Contains(BarColor bc) 
		{
			return List.Contains(bc);
		}

		/// <summary>
		/// Copies the contents of this collection to the given array.
		/// </summary>
		/// <param name="array"></param>
		/// <param name="index"></param>
		public void CopyTo(BarColor[] array, int index)
		{
			List.CopyTo(array, index);
		}

		public BarColor this[int index] 
		{
			get{return (BarColor)List[index];}
		}

		/// <summary>
		/// Returns the index of the given BarColor.
		/// </summary>
		/// <param name="bc"></param>
		/// <returns></returns>
		public int IndexOf(BarColor bc) 
		{
			return List.IndexOf(bc);
		}

		/// <summary>
		/// Inserts a new BarColor instance into the collection.
		/// </summary>
		/// <param name="index"></param>
		/// <param name="bc"></param>
		public void Insert(int index, BarColor bc) 
		{
			List.Insert(index, bc);
		}
		
		/// <summary>
		/// Removes the given BarColor.
		/// </summary>
		/// <param name="bc"></param>
		public void Remove(BarColor bc) 
		{
			List.Remove(bc);
		}
		#endregion Interface Implementation

	}
}
