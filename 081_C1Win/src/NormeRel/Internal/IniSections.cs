/*
 * Keeps IniSection objects in insertion order and finds them by a linear, case-sensitive name
 * scan. Add does not reject duplicate names, so IniReader calls Contains before adding. Each
 * IniSection pairs a fixed name with a mutable collection of lines.
 */
using System;
using System.Collections;
using System.Collections.Specialized;

namespace C1.Win.NormeRel.Internal
{
  class IniSections: IEnumerable
  {
    ArrayList _sections = new ArrayList();

    internal IniSections()
    {
    }

    #region IEnumerable Members

    System.Collections.IEnumerator IEnumerable.GetEnumerator()
    {
        return _sections.GetEnumerator();
    }

    #endregion

    internal void Add(string name)
    {
      _sections.Add(new IniSection(name));
    }

    internal bool Contains( string name )
    {
      foreach (IniSection iniSection in _sections)
      {
        if (iniSection.Name.Equals(name)) { return true; }
      }

      return false;
    }

    /// <summary>
    /// Returns null for an unknown name, so callers check Contains first, as IniReader does.
    /// </summary>
    internal IniSection this[ string name ]
    {
      get
      {
        foreach (IniSection iniSection in _sections)
        {
          if (iniSection.Name.Equals(name)) { return iniSection; }
        }

        return null;
      }			
    }

  }

  class IniSection
  {
    string _name;
    StringCollection _lines = new StringCollection();

    internal IniSection(string name)
    {
      _name = name;
    }

    internal string Name
    {
      get {return _name;}
    }

    internal StringCollection Lines
    {
      get { return _lines; }
    }

  }

}
