/*
 * Copies every Axis of an AxesCollection, in enumeration order, into a plain CollectionBase list
 * that exposes them through a read-only typed indexer.
 */
namespace C1.Win.DorviRo
{
	/// <summary>
	/// Summary description for AxesCollectionForSerialization.
	/// </summary>
	internal class AxesCollectionForSerialization : System.Collections.CollectionBase
	{
		public AxesCollectionForSerialization()
		{
		}

		public AxesCollectionForSerialization(AxesCollection ac)
		{
			foreach(Axis a in ac)
			{
				InnerList.Add(a);
			}
		}

		public Axis this[int i]
		{
			get
			{
				return (Axis)InnerList[i];
			}
		}
	}
}
