using Windows.UI;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.SpellChecker
{
    /// <summary>
    /// Exposes flags that define options for the spell checker object model and UI.
    /// </summary>
    public class SpellOptions
    {
        private LandeRoChecker _spell;
        private IgnoreOptions _ignoreOptions;
        private bool _suggestionsInContextMenu;
        private int _maxSuggestions;
        private bool _activeSpellingEnabled;
        private Brush _wigglyBrush;
        private Color _underlineColor;

        internal SpellOptions(LandeRoChecker spell)
        {
            _spell = spell;
            _ignoreOptions = IgnoreOptions.Default;
            _suggestionsInContextMenu = true;
            // Stored for callers; the spell checker's own context menu uses a fixed limit of
            // three.
            _maxSuggestions = 6;
            _activeSpellingEnabled = true;
            _underlineColor = Colors.Red;
        }

        #region public properties
        /// <summary>
        /// Lets member suggestions in the context menu.
        /// </summary>
        public bool ShowSuggestionsInContextMenu
        {
            get { return _suggestionsInContextMenu; }
            set { _suggestionsInContextMenu = value; }
        }
        /// <summary>
        /// Maximum number of suggestions to add to the context menu.
        /// </summary>
        public int MaxSuggestionsInContextMenu
        {
            get { return _maxSuggestions; }
            set { _maxSuggestions = value; }
        }
        /// <summary>
        /// Determines what to do with words that look like URLs, words with numbers, etc.
        /// </summary>
        /// <value>The default value is <see cref="IgnoreOptions.Default"/>.</value>
        public IgnoreOptions Ignore
        {
            get { return _ignoreOptions; }
            set
            {
                // Setting an equal value raises no refresh.
                if (_ignoreOptions != value)
                {
                    _ignoreOptions = value;
                    RefreshMonitors(true);
                }
            }
        }
        /// <summary>
        /// Determines whether all spell checkers will support active spell checking.
        /// </summary>
        /// <value>The default value is true</value>
        public bool ActiveSpellingEnabled
        {
            get { return _activeSpellingEnabled; }
            set
            {
                if (_activeSpellingEnabled != value)
                {
                    // The refresh before the change and the one after it both pass only while
                    // active spelling is on, so turning it off refreshes once beforehand and
                    // turning it on refreshes once afterwards.
                    RefreshMonitors(false);
                    _activeSpellingEnabled = value;
                    RefreshMonitors(true);
                }
            }
        }
        /// <summary>
        /// Gets or sets the color to use when underlining misspelled words.
        /// </summary>
        /// <value>Red is the default color.</value>
        public Color UnderlineColor
        {
            get { return _underlineColor; }
            set
            {
                if (value != _underlineColor)
                {
                    _underlineColor = value;
                    // The cached brush is dropped so that GetWigglyBrush builds a new one in the
                    // new colour.
                    _wigglyBrush = null;
                    RefreshMonitors(true);
                }
            }
        }

        /// <summary>
        /// Returns a string that represents the options object.
        /// </summary>
        /// <returns>A string that represents the options object.</returns>
        public override string ToString()
        {
            return "(SpellOptions)";
        }

        internal Brush GetWigglyBrush()
        {
            // The brush is built lazily and reused until the colour changes.
            if (_wigglyBrush == null)
            {
                _wigglyBrush = new SolidColorBrush(UnderlineColor);
            }

            return _wigglyBrush;
        }
        #endregion public properties

        // helper to refresh the monitors
        void RefreshMonitors(bool underline)
        {
            // While active spelling is off, option changes raise no DictionaryChanged event.
            if (_activeSpellingEnabled)
            {
                _spell.RefreshAllMonitors(underline);
            }
        }
    }
}
