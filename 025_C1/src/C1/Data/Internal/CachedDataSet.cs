/*
 * Pairs a serializable data set with its cache info; the constructor stores both references as
 * given.
 */
namespace C1.Data.InternalImpl
{
	public class CachedDataSet
	{
		public SerializableDataSet Data;
		public CachedDataSetInfo Info;

		public CachedDataSet(SerializableDataSet data, CachedDataSetInfo info)
		{
			this.Data = data;
			Info = info;
		}
	}
}
