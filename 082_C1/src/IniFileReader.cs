using System;
using System.IO;
using System.Text.RegularExpressions;

/// <summary>
/// Reads .ini type formatted files into a SectionCollection object.
/// </summary>
class IniFileReader
{
	#region private members
	private const String EMPTY_LINE = @"^\s*$";
	/// <summary>
	/// Any line starting with "[" matches, since the letters and closing brackets are optional.
	/// </summary>
	private const String SECTION = @"^\s*\[\s*[a-z]*\s*\]*";

	private String m_currentLine;
	private String m_currentSection;
	#endregion

	internal IniFileReader()
	{
		m_currentLine = String.Empty;
		m_currentSection = String.Empty;
	}

	#region public events and props
	/// <summary>Occurs when a new line is parsed.</summary>
	internal event EventHandler LineRead;

	/// <summary>Occurs when a new "section" is parsed</summary>
	internal event EventHandler SectionRead;

	/// <summary>The line being parsed</summary>
	internal String CurrentLine			{ get { return m_currentLine;}}

	/// <summary>the current section being parsed</summary>
	internal String CurrentSection		{ get { return m_currentSection;}}
	#endregion

	/// <summary>
	/// Given the path to an .ini file load it, parse it and return a
	/// SectionCollection containing all the sections where each section contains
	/// the lines that follow it.
	/// </summary>
	internal SectionCollection Load(String path)
	{
		StreamReader sr = null;
		SectionCollection sections = new SectionCollection();

		try
		{
			String line;
			bool sectionExists = false;

			sr = new StreamReader(path,System.Text.Encoding.Default);
			
			Regex emptyLineCheck = new Regex(EMPTY_LINE, RegexOptions.Compiled);
			Regex sectionCheck = new Regex(SECTION,RegexOptions.Compiled | RegexOptions.IgnoreCase);

			while ((line = sr.ReadLine()) != null)
			{
				// empty line - don't do anything
				if (!emptyLineCheck.Match(line).Success)
				{
					// is it a section
					if (sectionCheck.Match(line).Success)
					{
						m_currentLine = String.Empty;
						// The whole trimmed header line, brackets included, lower-cased, becomes
						// the section key.
						m_currentSection = line.Trim().ToLowerInvariant();
						if (SectionRead != null)
							SectionRead(this, new EventArgs());

						// section already exists; don't may another
						sectionExists = sections.HasSection(m_currentSection);
						// A repeated header sets sectionExists, so its lines are dropped and only
						// the first occurrence keeps entries.
						if (!sectionExists)
							sections.AddSection(m_currentSection);
					}
					else 
					{
						m_currentLine = line.Trim();
						if (LineRead != null)
							LineRead(this, new EventArgs());

						// Lines before the first header fall under the empty section name, which
						// is never added, so they are discarded.
						if (!sectionExists && sections.HasSection(m_currentSection))
							sections[m_currentSection].Entries.Add(m_currentLine);
					}
				}
			}
		}
		finally 
		{
			if (sr != null)
			{
				sr.Close();

				// State and event handlers are cleared after each load, so subscribers must attach
				// again before the next Load.
				m_currentLine = null;
				m_currentSection = null;
				LineRead = null;
				SectionRead = null;
			}
		}

		return sections;
	}
}
