/*
 * Reads a line-based INI-style text file into an IniSections list of IniSection objects, each
 * holding its trimmed non-blank lines in order. Read walks the file once. A line whose first
 * non-space character is "[" starts a section keyed by the whole trimmed line in lower case,
 * brackets included; other lines join the current section. NewSection and NewLine fire after
 * CurrentSection or CurrentLine is updated, so handlers read the state through those properties.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Specialized;
using System.Text.RegularExpressions;

namespace C1.Win.NormeRel.Internal
{
	internal class IniReader
	{
		const string EMPTYLINE_PATTERN	= @"^\s*$";
		/// <summary>
		/// The closing bracket is optional, so any line beginning with "[" after spaces counts as a
		/// header.
		/// </summary>
		const string SECTION_PATTERN	= @"^\s*\[\s*[a-z]*\s*\]*";
		private string _CurrLine;
		private string _Section;

		internal IniReader()
		{
			_CurrLine = string.Empty;
			_Section = string.Empty;
		}

		internal event EventHandler	NewLine;
		internal event EventHandler NewSection;
	
		internal string CurrentLine
		{
			get{ return _CurrLine; }
		}

		internal string CurrentSection
		{
			get{ return _Section; }
		}

		internal IniSections Read(string fileName)
		{
			StreamReader sr = null;
			IniSections result = new IniSections();
			try
			{
				string str;
				bool sectionExists = false;
				// Decoded with the system default encoding; the reader is closed in finally even
				// when reading throws.
				sr = new StreamReader(fileName, System.Text.Encoding.Default);
				Regex erx = new Regex(EMPTYLINE_PATTERN, RegexOptions.Compiled);
				Regex srx = new Regex(SECTION_PATTERN, RegexOptions.IgnoreCase | RegexOptions.Compiled);
				while(null != (str = sr.ReadLine()))
				{
					// no blank lines
					if(!erx.Match(str).Success)
					{
						// test for section header
						if(srx.Match(str).Success)
						{
							_CurrLine = string.Empty;
							_Section = str.Trim().ToLowerInvariant();
							if(null != NewSection) NewSection(this, new EventArgs());
							// A repeated header is stored once, and sectionExists then stays true,
							// so lines under the repeat are not stored. Lines before the first
							// header are skipped too, since no section named "" exists.
							sectionExists = result.Contains(_Section);
							if(!sectionExists) result.Add(_Section);
						}
						else
						{
							_CurrLine = str.Trim();
							if(null != NewLine) NewLine(this, new EventArgs());
							if(!sectionExists && result.Contains(_Section))
							{
								result[_Section].Lines.Add(_CurrLine);
							}
						}
					}
				}
			}
			finally
			{
				if(sr != null) sr.Close();
			}
			return result;
		}
	}

	//-----------------------------------------------------------------------------------
	internal class IniSections: IEnumerable
	{
		private ArrayList _list = new ArrayList();
	
		internal IniSections(){}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return _list.GetEnumerator();
		}

		internal void Add(string name) { _list.Add(new IniSection(name)); }

		/// <summary>
		/// Linear, case-sensitive lookup; Read stores names lowercased with brackets, so look up
		/// "[general]", not "General".
		/// </summary>
		internal bool Contains(string name)
		{
			foreach(IniSection is2 in _list) if(is2.Name.Equals(name)) return true;
			return false;
		}

		internal IniSection this[string name] 
		{ 
			get 
			{
				foreach(IniSection is2 in _list) if(is2.Name.Equals(name)) return is2;
				return null;
			}
		}

	}

	//-----------------------------------------------------------------------------------
	internal class IniSection
	{
		private string _Name;
		private StringCollection _Lines = new StringCollection();
	
		internal IniSection(string name)
		{
			_Name = name;
		}
		
		internal string Name
		{
			get{ return _Name; }
		}

		internal StringCollection Lines
		{
			get{ return _Lines; }
		}
	}
}
