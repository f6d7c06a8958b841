/*
 * Holds the settings of the full-text filter. These are the search text, the match-case and
 * whole-word flags, and whether the UI shows those two options; each change goes through SetField.
 * Setting Text also records whether the edit happened while the filter was not attached.
 * ApplyFilter raises a value-changed notification that carries the flag saying whether to apply.
 */
namespace C1.WPF.DataFilter
{
    public partial class FullTextFilter: Filter
    {
        private global::System.Boolean _matchCase;
        public global::System.Boolean MatchCase
        {
            get => _matchCase;
            set
            {
                SetField(ref _matchCase, value, nameof(MatchCase));
            }
        }

        private global::System.Boolean _matchWholeWord;
        public global::System.Boolean MatchWholeWord
        {
            get => _matchWholeWord;
            set
            {
                SetField(ref _matchWholeWord, value, nameof(MatchWholeWord));
            }
        }

        private global::System.String _text;
        public global::System.String Text
        {
            get => _text;
            set
            {
                // Recomputed on every assignment, even when the text is unchanged, and cleared
                // whenever the filter is attached.
                HasDetachedChanges = AttachedState != AttachedFilterState.Attached;
                SetField(ref _text, value, nameof(Text));
            }
        }

        /// <summary>
        /// Both option toggles start visible.
        /// </summary>
        private global::System.Boolean _showMatchWholeWord = true;
        public global::System.Boolean ShowMatchWholeWord
        {
            get => _showMatchWholeWord;
            set
            {
                SetField(ref _showMatchWholeWord, value, nameof(ShowMatchWholeWord));
            }
        }

        private global::System.Boolean _showMatchCase = true;
        public global::System.Boolean ShowMatchCase
        {
            get => _showMatchCase;
            set
            {
                SetField(ref _showMatchCase, value, nameof(ShowMatchCase));
            }
        }
        internal void ApplyFilter(global::System.Boolean applyFilter = false)
        {
            // Reset calls this with its own applyFilter argument.
            OnValueChanged(new ValueChangedEventArgs() { ApplyFilter = applyFilter });
        }
    }
}
