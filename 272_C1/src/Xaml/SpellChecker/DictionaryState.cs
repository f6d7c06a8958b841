using System.Collections.Generic;

namespace C1.Xaml.SpellChecker
{
    /// <summary>
    /// Indicates the state of the dictionary.
    /// </summary>
    public enum DictionaryState
    {
        /// <summary>
        /// System dictionary xml file not found.
        /// </summary>
        Empty = 0,

        /// <summary>
        /// Dictionary was successfully loaded.
        /// </summary>
        Loaded,

        /// <summary>
        /// Dictionary file not found.
        /// </summary>
        FileNotFound,

        /// <summary>
        /// Invalid dictionary file type.
        /// </summary>
        InvalidFileFormat,

        /// <summary>
        /// Password to access the dictionary file was invalid.
        /// </summary>
        InvalidPassword,
    }
}
