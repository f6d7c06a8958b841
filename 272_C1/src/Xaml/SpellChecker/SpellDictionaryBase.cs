using System;
using System.IO;
using System.Linq;
using Windows.Foundation;

namespace C1.Xaml.SpellChecker
{
    /// <summary>
    /// Base class from which spell dictionaries should inherit.
    /// </summary>
    public abstract class SpellDictionaryBase : ISpellDictionary
    {
        /// <summary>
        /// Current state of the dictionary.
        /// </summary>
        protected DictionaryState m_state;

        /// <summary>
        /// Whether the dictionary is enabled or not.
        /// </summary>
        protected bool m_enabled;

        /// <summary>
        /// Main spell checker object.
        /// </summary>
        protected LandeRoChecker m_spell;

        /// <summary>
        /// Dictionaries start enabled. Their state remains the default until a load sets it.
        /// </summary>
        internal SpellDictionaryBase(LandeRoChecker spell)
        {
            m_spell = spell;
            m_enabled = true;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the dictionary is enabled.
        /// </summary>
        public virtual bool Enabled
        {
            get { return this.m_enabled; }
            set { this.m_enabled = value; }
        }

        /// <summary>
        /// Gets or sets the state of the dictionary.
        /// </summary>
        public DictionaryState State
        {
            get { return m_state; }
            set { m_state = value; }
        }

        /// <summary>
        /// Ensures the dictionary is loaded and enabled.
        /// </summary>
        /// <returns>True if the dictionary was loaded successfully and is enabled.</returns>
        public bool EnsureLoaded()
        {
            // Both conditions must hold. A loaded dictionary that is disabled behaves as missing,
            // and a main dictionary in that condition turns the whole checker off.
            return State == DictionaryState.Loaded && Enabled;
        }

        /// <summary>
        /// Determines whether the dictionary contains a given word.
        /// </summary>
        /// <param name="word">Word to search.</param>
        /// <returns>Returns <c>true</c> if the word is in the dictionary.</returns>
        public abstract bool Contains(String word);

        /// <summary>
        /// Loads the dictionary from a stream.
        /// </summary>
        /// <param name="stream">Stream containing the dictionary.</param>
        /// <returns>True if the dictionary was loaded.</returns>
        public abstract Boolean Load(Stream stream);

        /// <summary>
        /// Loads the dictionary from a stream asynchronously.
        /// </summary>
        /// <param name="stream">Stream containing the dictionary.</param>
        /// <returns>An action that loads the dictionary.</returns>
        public abstract IAsyncAction LoadAsync(Stream stream);
    }
}
