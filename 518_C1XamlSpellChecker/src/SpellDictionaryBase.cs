using System.IO;
using Windows.Foundation;

namespace C1.Xaml.SpellChecker
{
    /// <summary>
    /// Base class for spell dictionary classes.
    /// </summary>
    public abstract class SpellDictionaryBase : ISpellDictionary
    {
        /// <summary>
        /// Determines whether a word is in the dictionary.
        /// </summary>
        /// <param name="word">Word to look for.</param>
        /// <returns>Returns true if the word is in the dictionary.</returns>
        public abstract bool Contains(string word);
        /// <summary>
        /// Load the dictionary from the specified stream.
        /// </summary>
        /// <param name="stream">Stream containing the dictionary.</param>
        /// <returns>True if the dictionary is successfully loaded.</returns>
        public abstract bool Load(Stream stream);

        /// <summary>
        /// Load the dictionary from the specified stream.
        /// </summary>
        /// <param name="stream">Stream containing the dictionary.</param>
        /// <returns>An asynchronious operation.</returns>
        public abstract IAsyncAction LoadAsync(Stream stream);

        #region object model
        /// <summary>
        /// Gets or sets a value which indicates whether the dictionary should be used and whether its features should be enabled.
        /// </summary>
        public virtual bool Enabled
        {
            get { return m_enabled; }
            set { m_enabled = value; }
        }
        /// <summary>
        /// Gets or sets a value indicating the state of the dictionary.
        /// </summary>
        public DictionaryState State
        {
            get { return m_state; }
            set { m_state = value; }
        }
        /// <summary>
        /// Gets a value indicating whether the dictionary is ready to be used
        /// (it has been loaded and is enabled).
        /// </summary>
        /// <returns>A value indicating whether the dictionary is loaded and enabled.</returns>
        public bool EnsureLoaded()
        {
            // Both conditions are needed: a loaded dictionary can be switched off with Enabled,
            // and it then behaves as if empty.
            return State == DictionaryState.Loaded
                && Enabled;
        }
        #endregion
        #region implementation
        // ctor
        internal SpellDictionaryBase(LandeRoChecker spell)
        {
            m_spell = spell;
            m_enabled = true;
        }

        // object model
        protected DictionaryState m_state;
        protected bool m_enabled;
        // data members
        protected LandeRoChecker m_spell;
        #endregion
    }
}
