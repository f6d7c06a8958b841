/*
 * Declares an indexed, enumerable band collection owned by an IGridHost, with index-based insert
 * and remove, bulk sizing and string serialization.
 */
using System.Collections;

internal interface IBandCollection : IEnumerable
{
	LayoutBand this[int index]
	{
		get;
	}

	int Count
	{
		get;
		set;
	}


	int IndexOf(LayoutBand item);

	void Insert(int index);

	void Remove(int index);

	void SetSizes(int[] sizes);

	string Serialize();

	void Deserialize(string documentSizes);

	void Refresh();

	IGridHost Parent
	{
		get;
	}
}
