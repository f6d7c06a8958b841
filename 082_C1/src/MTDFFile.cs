using System;
using System.Collections;
using System.Collections.Specialized;

class SectionCollection : IEnumerable
{
	internal SectionCollection()
	{
	}

	#region IEnumerable Members

	IEnumerator IEnumerable.GetEnumerator()
	{
		// Sections are enumerated in the order they were first added.
		return m_list.GetEnumerator();
	}

	#endregion

	/// <summary>
	/// Adds a section with the given name to the collection.
	/// </summary>
	/// <param name="name"></param>
	internal void AddSection(String name)
	{
		m_list.Add(new IniSection(name));
	}
	/// <summary>
	/// Returns if a section with the given name exists
	/// </summary>
	/// <param name="name"></param>
	/// <returns></returns>
	internal bool HasSection(String name)
	{
		// Names are matched exactly and case-sensitively; the reader lower-cases names before
		// calling this.
		foreach (IniSection mockup in m_list)
			if (mockup.Name.Equals(name))
				return true;
		return false;
	}
	/// <summary>
	/// Retrieve section by Name
	/// </summary>
	[System.Runtime.CompilerServices.IndexerName("Section")] 
	internal IniSection this[string name]
	{
		get
		{
			foreach (IniSection mockup in m_list)
				if (mockup.Name.Equals(name))
					return mockup;
			// Returns null for an unknown name, so callers check HasSection first.
			return null;
		}
	}

	#region private members
	private ArrayList m_list = new ArrayList();
	#endregion
}
/// <summary>
/// Entries holds the trimmed non-empty lines read after this section's header.
/// </summary>
class IniSection
{
	#region internal members
	/// <summary>
	/// Returns the name of the section
	/// </summary>
	internal String Name		{ get { return m_name;} }

	/// <summary>returns all the lines of the current section</summary>
	internal StringCollection Entries		{ get { return m_files; }}
	#endregion

	internal IniSection(String name)
	{
		m_name = name;
	}

	#region private members
	private String m_name;
	private StringCollection m_files = new StringCollection();
	#endregion
}
