namespace C1.Xaml.SpellChecker
{
    /// <summary>
    /// Defines options for the <see cref="LandeRoChecker"/> class.
    /// </summary>
    public class SpellOptions
    {
        LandeRoChecker _spell;

        IgnoreOptions _ignoreOptions;

        bool _suggestionsInContextMenu;
        int _maxSuggestions;

        bool _activeSpellingEnabled;
        Windows.UI.Xaml.Media.Brush _wigglyBrush;
        Windows.UI.Color _underlineColor;

        internal SpellOptions(LandeRoChecker spell)
        {
            _spell = spell;
            _ignoreOptions = IgnoreOptions.Default;

            _suggestionsInContextMenu = true;
            // This default applies only to the option. The context menu in LandeRoChecker uses its
            // own fixed count.
            _maxSuggestions = 6;

            _activeSpellingEnabled = true;
            _underlineColor = Windows.UI.Colors.Red;
        }

        /// <summary>
        /// Gets or sets a value indicating whether suggestions should be included in context menus.
        /// </summary>
        public bool ShowSuggestionsInContextMenu
        {
            get { return this._suggestionsInContextMenu; }
            set { this._suggestionsInContextMenu = value; }
        }

        /// <summary>
        /// Gets or sets the maximum number of suggestions presented in the context menu.
        /// </summary>
        public int MaxSuggestionsInContextMenu
        {
            get { return this._maxSuggestions; }
            set { this._maxSuggestions = value; }
        }

        /// <summary>
        /// Gets or sets the ignore options.
        /// </summary>
        public IgnoreOptions Ignore
        {
            get { return this._ignoreOptions; }
            set
            {
                if (this._ignoreOptions != value)
                {
                    this._ignoreOptions = value;
                    // Listeners are refreshed only while active spelling is on.
                    RefreshMonitors(true);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the spell checker should show marks in text (active spell checking).
        /// </summary>
        public bool ActiveSpellingEnabled
        {
            get
            {
                return this._activeSpellingEnabled;
            }
            set
            {
                if (this._activeSpellingEnabled != value)
                {
                    // The refresh runs on both sides of the change. The first call clears marks
                    // while the old state is still in effect, and the second call redraws them
                    // under the new state. Each call fires only if the state at that moment is
                    // enabled.
                    RefreshMonitors(false);
                    this._activeSpellingEnabled = value;
                    RefreshMonitors(true);
                }
            }
        }

        /// <summary>
        /// Gets or sets the color used to draw underlines to indicate spelling errors.
        /// </summary>
        public Windows.UI.Color UnderlineColor
        {
            get { return this._underlineColor; }
            set
            {
                if (value != this._underlineColor)
                {
                    this._underlineColor = value;
                    // The cached brush is dropped so that GetWigglyBrush rebuilds it with the new
                    // color.
                    this._wigglyBrush = null;
                    RefreshMonitors(true);
                }
            }
        }

        /// <summary>
        /// Returns a string representation of the <see cref="SpellOptions"/> object.
        /// </summary>
        /// <returns>Always "(SpellOptions)".</returns>
        public override string ToString()
        {
            return "(SpellOptions)";
        }

        internal Windows.UI.Xaml.Media.Brush GetWigglyBrush()
        {
            // The brush is created lazily and reused until UnderlineColor changes.
            if (this._wigglyBrush == null)
            {
                this._wigglyBrush = new Windows.UI.Xaml.Media.SolidColorBrush(this.UnderlineColor);
            }
            return this._wigglyBrush;
        }

        void RefreshMonitors(bool underline)
        {
            if (_activeSpellingEnabled)
            {
                _spell.RefreshAllMonitors(underline);
            }
        }
    }
}
