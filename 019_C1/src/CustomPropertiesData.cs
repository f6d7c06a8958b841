using System.Collections;

/// <summary>
/// Represents the ordered collection of NameValuePair objects.
/// </summary>
[C1.FenleVel.Serialization.C1ClassSerialization(true)]
internal class CustomPropertiesData : System.Collections.CollectionBase
{
	/// <summary>
	/// Adds a NameValuePair with the specified name and value to the collection.
	/// </summary>
	/// <param name="name">The name of the pair.</param>
	/// <param name="value">The value of the pair.</param>
	public int AddPair(string name, string value)
	{
		// Null or empty names throw, but whitespace-only names are accepted.
		if (string.IsNullOrEmpty(name))
			throw new C1.FendaRio.ShouldNeverBeHereException();

		// Returns the new entry's zero-based position; going through InnerList skips the
		// CollectionBase OnInsert and OnValidate hooks.
		return this.InnerList.Add(new NameValuePair(name, value));
	}
	/// <summary>
	/// Gets or sets the NameValuePair at the given index.
	/// </summary>
	public NameValuePair this[int index]
	{
		get { return (NameValuePair)InnerList[index]; }
		set { InnerList[index] = value; }
	}
}
