namespace C1.Data
{
	using System.Collections;

	/// <summary>
	/// Enumerates the tables of a <see cref="C1DataTableCollection"/>. This class is an internal implementation,
	/// it is not intended for direct usage.
	/// </summary>
	internal class TableEnumerator : IEnumerator
	{
		C1DataTableCollection dataTableCollection;
		int index;

		public TableEnumerator(C1DataTableCollection dataTableCollection)
		{
			this.dataTableCollection = dataTableCollection;
			// Starts before the first element, so Current is only valid after MoveNext returns
			// true.
			index = -1;
		}

		public bool MoveNext()
		{
			//Avoids going beyond the end of the collection.
			return ++index < this.dataTableCollection.Count;
		}

		public void Reset()
		{
			this.index = -1;
		}

		/// <summary>
		/// Reads straight from the collection by index, so changes to the collection during
		/// enumeration show through.
		/// </summary>
		object IEnumerator.Current { get { return dataTableCollection[index]; } }
	}
}
