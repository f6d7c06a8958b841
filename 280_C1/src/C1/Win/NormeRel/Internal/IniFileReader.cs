/*
 * Reads an INI-style text file line by line into a SectionList of named Sections, each holding the
 * trimmed non-blank lines that follow its header. ParseFile updates the current section or key for
 * each line and raises the matching registered event, so a handler can read GetCurrentSection or
 * GetCurrentLine at that moment. Only after the event does it record the section or value, through
 * AddSection and the live collection that GetValues returns.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.IO;
using System.Collections;

namespace C1.Win.NormeRel.Internal
{
    internal class IniFileReader
    {
        private const string REGEX_EMPTY_LINE = @"^\s*$";
        /// <summary>
        /// Any line whose first non-blank character is '[' matches, because the letters, spaces and
        /// closing bracket are all optional; for example "[abc" and "[files] x" both count as
        /// headers.
        /// </summary>
        private const string REGEX_SECT_NAME_LINE = @"^\s*\[\s*[a-z]*\s*\]*";

        /// <summary>
        /// These hold the line being handled and are meaningful to handlers running inside
        /// ParseFile; after parsing they keep the last values read.
        /// </summary>
        private string _key;
        private string _section;
        private EventHandler _lineRead;
        private EventHandler _sectionRead;

        internal IniFileReader()
        {
            _key = string.Empty;
            _section = string.Empty;
        }

        internal void AddLineRead(EventHandler handler)
        {
            _lineRead += handler;
        }

        internal void RemoveLineRead(EventHandler handler)
        {
            _lineRead -= handler;
        }

        internal void AddSectionRead(EventHandler handler)
        {
            _sectionRead += handler;
        }

        internal void RemoveSectionRead(EventHandler handler)
        {
            _sectionRead -= handler;
        }

        internal string GetCurrentLine()
        {
            return _key;
        }

        internal string GetCurrentSection()
        {
            return _section;
        }

        /// <summary>
        /// The file is read with the system default encoding; open or read errors propagate to the
        /// caller, and the finally block closes the stream if it was opened.
        /// </summary>
        internal SectionList ParseFile(string fileName)
        {
            StreamReader fileStream = null;
            SectionList structure = new SectionList();

            try
            {
                string line;
                bool sectionDontExist = false;
                fileStream = new StreamReader(fileName, Encoding.Default);
                Regex regExEmptyLine = new Regex(REGEX_EMPTY_LINE, RegexOptions.Compiled);
                Regex regExSectNameLine = new Regex(REGEX_SECT_NAME_LINE, RegexOptions.IgnoreCase | RegexOptions.Compiled);
                while ((line = fileStream.ReadLine()) != null)
                {
                    if (regExEmptyLine.Match(line).Success)
                    {
                        continue;
                    }

                    if (regExSectNameLine.Match(line).Success)
                    {
                        // Cleared first so a section handler reading GetCurrentLine sees an empty
                        // string.
                        _key = string.Empty;
                        // The stored name keeps its brackets and is lowercased, so "  [Files] "
                        // becomes "[files]", and SectionList lookups must use that form.
                        _section = line.Trim().ToLowerInvariant();

                        if (_sectionRead != null)
                        {
                            _sectionRead(this, new EventArgs());
                        }

                        // The flag is true when the header repeats an earlier name; key lines
                        // under such a repeated header are then skipped, so only the first block
                        // for each name gathers values.
                        sectionDontExist = structure.HasSection(_section);
                        if (!sectionDontExist)
                        {
                            structure.AddSection(_section);
                        }
                        continue;
                    }
                    else
                    {
                        _key = line.Trim();

                        if (_lineRead != null)
                        {
                            _lineRead(this, new EventArgs());
                        }

                        // Lines before the first header have an empty current section, which no
                        // stored name matches, so they raise the line event but are not stored.
                        if (!sectionDontExist && structure.HasSection(_section))
                        {
                            // GetValues returns the section's own collection, so this Add stores
                            // the value in the result directly; repeated values are kept.
                            structure.GetSection(_section).GetValues().Add(_key);
                        }
                        continue;
                    }
                }
            }
            finally
            {
                if (fileStream != null)
                {
                    fileStream.Close();
                }
            }
            return structure;
        }
    }

    /// <summary>
    /// Settings structure.
    /// </summary>
    [System.Reflection.DefaultMember("Item")]
    internal class SectionList : IEnumerable
    {
        /// <summary>
        /// Sections in file order; lookups scan it linearly with case-sensitive comparison.
        /// </summary>
        ArrayList collection = new ArrayList();

        internal SectionList()
        {
        }

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return collection.GetEnumerator();
        }

        #endregion

        internal void AddSection(string sectionName)
        {
            collection.Add(new Section(sectionName));
        }

        /// <summary>
        /// Determines whether a section with the specified name exists.
        /// </summary>
        /// <param name="sectionName">The section name.</param>
        /// <returns></returns>
        internal bool HasSection(string sectionName)
        {
            foreach (Section section in collection)
            {
                if (section.Name.Equals(sectionName))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Gets the <see cref="Internal.Section"/> with the specified name.
        /// </summary>
        /// <value></value>
        internal Section GetSection(string name)
        {
            foreach (Section section in collection)
            {
                if (section.Name.Equals(name))
                {
                    return section;
                }
            }

            // Returns null when no section has that name; ParseFile checks HasSection before
            // calling this.
            return null;
        }
    }

    /// <summary>
    /// Section settings item.
    /// </summary>
    internal class Section
    {
        string name;
        /// <summary>
        /// Values arrive in file order through the collection GetValues returns.
        /// </summary>
        System.Collections.Specialized.StringCollection keys = new System.Collections.Specialized.StringCollection();

        /// <summary>
        /// Initializes a new instance of the <see cref="Section"/> class.
        /// </summary>
        /// <param name="name">Name of the section item.</param>
        internal Section(string name)
        {
            this.name = name;
        }

        /// <summary>
        /// Name.
        /// </summary>
        internal string Name
        {
            get { return name; }
        }

        /// <summary>
        /// Gets the keys.
        /// </summary>
        /// <returns></returns>
        internal System.Collections.Specialized.StringCollection GetValues()
        {
            return keys;
        }
    }
}
