using System;
using System.Collections;
using System.Drawing;

namespace C1.Win.C1TrueDBGrid 
{
	/// <summary>
	/// A collection that stores source of images.
	/// </summary>
	public class C1PropImagesCollection : System.Collections.CollectionBase 
	{
		/// <summary>
		/// Creates a new C1PropImagesCollection object.
		/// </summary>
		internal C1PropImagesCollection()
		{
		}

		/// <summary>
		/// Gets or sets source of images.
		/// </summary>
		/// <param name="i">Zero-based index of the list of Images. </param>
		/// <returns>The Image at the specified index.</returns>
		[System.Runtime.CompilerServices.IndexerName("ImageItem")]
		internal Image this[int i] 
		{
			get 
			{
				return (Image)this.InnerList[i];
			}
			set 
			{ 
				this.InnerList[i] = value; 
			}
		}

		/// <summary>
		/// Adds an item to the end of the System.Collections.CollectionBase.InnerList.
		/// </summary>
		/// <param name="m">Image.</param>
		/// <returns> The index of the new System.Collections.CollectionBase.InnerList element.</returns>
		public int Add( Image m) 
		{
			return this.InnerList.Add(m);
		}
		
		/// <summary>
		/// Returns the index of the specified image.
		/// </summary>
		/// <param name="image"> The image to search for.</param>
		/// <returns>An index of the item or -1 if not found.</returns> 
		internal int IndexOfImage(Image image) 
		{ 
			// IndexOf uses Equals, which for Image is reference identity, so an equal-looking copy
			// returns -1.
			return this.InnerList.IndexOf(image);
		}
            
		/// <summary>
		/// Shallow copy: the new collection holds the same Image instances, so disposing an image
		/// affects both collections.
		/// </summary>
		internal C1PropImagesCollection Clone()
		{
			C1PropImagesCollection newColl = new C1PropImagesCollection();

			foreach (Image m in this.InnerList) newColl.Add(m);

			return newColl;
		}
		
	}
}
