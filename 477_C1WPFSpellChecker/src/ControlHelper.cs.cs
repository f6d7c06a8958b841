using C1.WPF.Core;
using System.Windows.Controls;

namespace C1.WPF.SpellChecker
{
    /// <summary>
    /// Wrapper for managing a suggestion dialog.
    /// </summary>
    public interface ISpellDialog
    {
        /// <summary>
        /// Initializes a suggestion dialog.
        /// </summary>
        /// <param name="spell">Spell checker component</param>
        /// <param name="editor">Text editor</param>
        /// <param name="errors">List of bad words</param>
        void Initialize(LandeRoChecker spell, ISpellCheckableEditor editor, CharRangeList errors);
        /// <summary>
        /// Gets the number of found bad words.
        /// </summary>
        int ErrorCount { get; }
        /// <summary>
        /// Gets a spell-checkable editor with which a suggestion dialog talks.
        /// </summary>
        ISpellCheckableEditor Editor { get; }
    }
}
