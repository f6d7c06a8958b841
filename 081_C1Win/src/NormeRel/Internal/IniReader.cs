/*
 * Reads a text file line by line, skipping blank lines, and groups each remaining line under the
 * bracketed header before it, returning the groups as IniSections. Section names are the trimmed,
 * lowercased header line, so "[General]" is stored as "[general]". When a header repeats, only the
 * first occurrence's lines are kept. NewSection and NewLine fire as each header or content line is
 * read, and CurrentSection and CurrentLine hold it for handlers.
 */
using System.Text.RegularExpressions;
using System.IO;
using System.Text;
using System;

namespace C1.Win.NormeRel.Internal
{
  /// <summary>
  /// Uses RegExp class to open and enumerate IN files and retrieve values of the sections
  /// </summary>
  class IniReader
  {
    const string EmptyPattern = "^\\s*$";
    /// <summary>
    /// The name part and closing bracket may both be empty and the end is not anchored, so any line
    /// whose first non-blank character is '[' counts as a header, e.g. "[My Sect 2]".
    /// </summary>
    const string SectionPattern = "^\\s*\\[\\s*[a-z]*\\s*\\]*";

    string _currentLine;
    string _currentSection;

    internal IniReader()
    {
      _currentLine = String.Empty;
      _currentSection = String.Empty;
    }
    
    internal event EventHandler NewLine;
    internal event EventHandler NewSection;

    /// <summary>
    /// gets current line of source
    /// </summary>
    internal string CurrentLine
    {
			get { return _currentLine; }
    }
    
    /// <summary>
    /// gets current section of source
    /// </summary>
    internal string CurrentSection
    {
			get { return _currentSection;	}
    }

    /// <summary>
    /// loads INI file and creates a collection
    /// </summary>
    /// <param name="fileName">file full name</param>
    /// <returns>collection</returns>
    internal IniSections Read(string fileName)
    {
      StreamReader s = null;
      IniSections storage = new IniSections();

      try
      {
        string line;
        bool skip = false;

        // An exception from opening or reading the file is not caught here and reaches the caller;
        // finally still closes the reader.
        s = new StreamReader(fileName, Encoding.Default);

        Regex emptyRegExpObj = new Regex(EmptyPattern, RegexOptions.Compiled);
        Regex sectionRegExpObj = new Regex(SectionPattern, RegexOptions.Compiled | RegexOptions.IgnoreCase);

        while( (line = s.ReadLine()) != null )
        {
          if ( emptyRegExpObj.Match(line).Success ) { continue; }
                    
          if ( sectionRegExpObj.Match(line).Success ) 
          { 
            _currentLine = String.Empty; 
            _currentSection = line.Trim().ToLowerInvariant(); 

            if ( NewSection != null) { NewSection(this, new EventArgs()); }

            // A repeated header sets skip, so lines until the next header are dropped rather than
            // appended to the first section.
            skip = storage.Contains(_currentSection);
            
            if(! skip)
            {
              storage.Add(_currentSection);
            }

            continue; 
          }
                    
          _currentLine = line.Trim();

          if(NewLine != null) { NewLine(this, new EventArgs()); }

          // The Contains check also drops lines before the first header, since the current section
          // name is then not in storage.
          if(!skip && storage.Contains(_currentSection))
          {
            storage[_currentSection].Lines.Add(_currentLine);
          }
        }
      }
      finally
      {
        if(s != null) {s.Close();}
      }

      return storage;
    }
  }
}
