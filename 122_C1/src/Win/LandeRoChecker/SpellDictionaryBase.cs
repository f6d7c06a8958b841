using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Reflection;
using C1.Win.Localization;

namespace C1.Win.LandeRoChecker
{
    /// <summary>
    /// Base class for spell dictionaries that are loaded from a dictionary file.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public abstract class SpellDictionaryBase : ISpellDictionary
    {
        #region Fields

        /// <summary>
        /// Protected variable specifies the path and file name of the dictionary file.
        /// </summary>
        protected string m_fileName;

        /// <summary>
        /// Starts out as the default value; only Load or a setter of State moves it away from
        /// Empty.
        /// </summary>
        protected DictionaryState m_state;

        protected bool m_enabled;

        protected LandeRoChecker m_spell;

        #endregion

        #region ISpellDictionary Members

        /// <summary>
        /// New dictionaries are enabled and have an empty file name, so GetFileName returns an
        /// empty string until FileName is set.
        /// </summary>
        internal SpellDictionaryBase(LandeRoChecker spell)
        {
            m_spell = spell;
            m_enabled = true;
            m_fileName = string.Empty;
        }

        /// <summary>
        /// Gets or sets the path and file name of the dictionary file.
        /// </summary>
        [DefaultValue("")]
        public virtual string FileName
        {
            get { return m_fileName; }
            set { m_fileName = value; }
        }

        /// <summary>
        /// Gets or sets whether the dictionary is enabled.
        /// </summary>
        [DefaultValue(true)]
        [C1Description(typeof(Strings), "SpellDictionaryBase.Enabled", "Gets or sets whether the dictionary is enabled.")]
        public virtual bool Enabled
        {
            get { return m_enabled; }
            set { m_enabled = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DictionaryState State
        {
            get { return m_state; }
            set { m_state = value; }
        }

        /// <summary>
        /// Loads at most once: after a failed Load the state is no longer Empty, so later calls
        /// do not retry and return false. Loading is skipped while the checker is sited in a
        /// designer.
        /// </summary>
        public bool EnsureLoaded()
        {
            if (State == DictionaryState.Empty && Enabled &&
                (m_spell.Site == null || !m_spell.Site.DesignMode))
            {
                return Load();
            }
            // A loaded dictionary that has since been disabled still reports false.
            return (State == DictionaryState.Loaded && Enabled);
        }

        protected abstract bool Load();

        public abstract bool Contains(string word);

        #endregion

        #region Public Members

        public override string ToString()
        {
            // An empty file name is shown as the built-in en-US dictionary, e.g. "(en-US
            // Dictionary)" versus "(words.dct)".
            return string.Format("({0})", string.IsNullOrEmpty(FileName) ? "en-US Dictionary" : FileName);
        }

        #endregion

        #region Protected Members

        /// <summary>
        /// Returns the fully qualified dictionary file name based on the <see cref="FileName"/> property.
        /// </summary>
        /// <param name="mustExist">Whether file must exist.</param>
        protected virtual string GetFileName(bool mustExist)
        {
            string fileName = FileName;
            if (string.IsNullOrEmpty(fileName))
            {
                return string.Empty;
            }
            // A rooted path is used as is and never searched for in the other folders.
            if (Path.IsPathRooted(fileName))
            {
                if (!mustExist || File.Exists(fileName))
                {
                    return fileName;
                }
                return string.Empty;
            }
            // Relative names are tried in order: the startup folder, then the folder of this
            // assembly, then the system folder. With mustExist false the first candidate always
            // wins.
            string path = Application.StartupPath;
            string dictPath = Path.Combine(path, fileName);
            if (!mustExist || File.Exists(dictPath))
            {
                return dictPath;
            }
            path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().CodeBase);
            if (path.StartsWith(@"file:\", StringComparison.OrdinalIgnoreCase))
            {
                path = path.Substring(6);
            }
            dictPath = Path.Combine(path, fileName);
            if (!mustExist || File.Exists(dictPath))
            {
                return dictPath;
            }
            path = Environment.SystemDirectory;
            dictPath = Path.Combine(path, fileName);
            if (!mustExist || File.Exists(dictPath))
            {
                return dictPath;
            }
            // An empty result means the file was not found; callers must check for it.
            return string.Empty;
        }

        #endregion
    }
}
