/*
 * Keeps an ordered list of Image objects. Clone builds a new collection that holds the same Image
 * references, in the same order.
 */
using System;
using System.Collections;
using System.Drawing;


namespace C1.Win.C1List
{
    /// <summary>
	/// C1PropImagesCollection
	/// </summary>
	public class C1PropImagesCollection : CollectionBase
    {
		internal C1PropImagesCollection()
		{
		}

		internal Image this[int index]
		{
			get { return (Image)InnerList[index];}
			set { InnerList[index] = value; }
		}

		public int Add(Image m)
		{
			return InnerList.Add(m);
		}

		internal int IndexOf(Image m)
		{
			return InnerList.IndexOf(m);
		}

		internal C1PropImagesCollection Clone()
		{
			C1PropImagesCollection l = new C1PropImagesCollection();
			foreach (Image img in InnerList)
				l.Add(img);
			return l;
		}
	}
}
