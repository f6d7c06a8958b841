/*
 * Pairs a culture with an integer Id and Rank, and ToString shows the culture's display name.
 * CultureEntryList finds entries by the reference identity of the CultureInfo, so an equal but
 * separate instance is not found and gives -1 or null.
 */
using System.Globalization;
using System.Collections.Generic;

class CultureEntry
{
	public CultureInfo Culture;
	public int Id;
	public int Rank;

	//-----------------------------------------------------------
	public CultureEntry(CultureInfo culture, int id, int rank)
	{
		this.Culture = culture;
		this.Id = id;
		this.Rank = rank;
	}

	//-----------------------------------------------------------
	public override string ToString()
	{
		return this.Culture.DisplayName;
	}
}

class CultureEntryList : List<CultureEntry>
{	
	public CultureEntry FindByCulture(CultureInfo culture)
	{
		int index = IndexOfCulture(culture);
		if (index != -1)
			return this[index];
		return null;
	}

	public int IndexOfCulture(CultureInfo culture)
	{
		for (int i = 0; i < this.Count; i++)
			if (object.ReferenceEquals(this[i].Culture, culture))
				return i;	
		return -1;
	}
}
