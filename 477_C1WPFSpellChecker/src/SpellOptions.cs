using System.Windows.Media;

namespace C1.WPF.SpellChecker
{
    /// <summary>
    /// Defines options that affect how the spell checker detects misspelled words.
    /// </summary>
    public class SpellOptions
    {
        // ** ctor

        internal SpellOptions(LandeRoChecker spell)
        {
            _spell = spell;
            _ignoreOptions = IgnoreOptions.Default;
            _suggestionsInContextMenu = true;
            _maxSuggestions = 6;
            _activeSpellingEnabled = true;
            _underlineColor = System.Windows.Media.Colors.Red;
        }

        // ** options

        /// <summary>
        /// Gets or sets a value that determines whether suggestions should be included in the Word Context menu.
        /// </summary>
        public bool ShowSuggestionsInContextMenu
        {
            get { return _suggestionsInContextMenu; }
            set { _suggestionsInContextMenu = value; }
        }
        /// <summary>
        /// Gets or sets the maximum number of suggestions to include in the Word Context menu.
        /// </summary>
        public int MaxSuggestionsInContextMenu
        {
            get { return _maxSuggestions; }
            set { _maxSuggestions = value; }
        }

        /// <summary>
        /// Gets or sets options used to determine which words are ignored by the spell checker.
        /// </summary>
        public IgnoreOptions Ignore
        {
            get { return _ignoreOptions; }
            // Changing what is ignored re-checks the text so existing underlines match the new
            // rules.
            set { if (_ignoreOptions != value) { _ignoreOptions = value; RefreshMonitors(true); } }
        }

        /// <summary>
        /// Gets or sets whether misspelled words are automatically marked while the user types.
        /// </summary>
        public bool ActiveSpellingEnabled
        {
            get { return _activeSpellingEnabled; }
            // Underlines are cleared while live checking is still on, then redrawn once it is on;
            // turning it off therefore removes underlines, and turning it on draws them.
            set { if (_activeSpellingEnabled != value) { RefreshMonitors(false); _activeSpellingEnabled = value; RefreshMonitors(true); } }
        }

        /// <summary>
        /// Gets or sets the color that the spell checker uses to underline misspelled words.
        /// </summary>
        public Color UnderlineColor
        {
            get { return _underlineColor; }
            // The cached brush is dropped so the next GetWigglyBrush call builds one in the new
            // colour.
            set { if (value != _underlineColor) { _underlineColor = value; _wigglyBrush = null; RefreshMonitors(true); } }
        }

        // ** overrides
        public override string ToString()
        {
            return @"(SpellOptions)";
        }

        // ** implementation
        internal Brush GetWigglyBrush()
        {
            if (_wigglyBrush == null)
            {
                _wigglyBrush = new SolidColorBrush(this.UnderlineColor);
            }
            return _wigglyBrush;
        }
        void RefreshMonitors(bool underline)
        {
            // With live checking off, option changes never touch the monitors.
            if (_activeSpellingEnabled)
            {
                _spell.RefreshAllMonitors(underline);
            }
        }

        // object model
        LandeRoChecker _spell;
        IgnoreOptions _ignoreOptions;
        bool _suggestionsInContextMenu;
        int _maxSuggestions;
        bool _activeSpellingEnabled;
        Brush _wigglyBrush;
        Color _underlineColor;
    }
}
