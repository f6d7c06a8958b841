/*
 * Holds the spell checker's user-facing settings and shows them in the property grid as an
 * expandable object. Setters for Ignore, ActiveSpellingEnabled and UnderlineColor notify the
 * owning checker only when the value actually changes. While active spelling is on, the checker's
 * monitors are refreshed; while it is off, they are stopped. CreateUnderlineBrush caches a texture
 * brush tinted to the underline color, and the cache is dropped when the color changes.
 * DialogCultureString turns the dialog language choice into a two-letter culture name.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;
using C1.Win.Localization;

namespace C1.Win.LandeRoChecker
{
	[TypeConverter(typeof(ExpandableObjectConverter))]
    public class SpellOptions
    {
        /// <summary>
        /// The owning checker, whose monitors are refreshed or stopped when options change.
        /// </summary>
        private LandeRoChecker m_checker;

        private IgnoreOptions   _ignoreOptions;
        private bool            _showSuggestionsInContextMenu;
		private int				_maxSuggestionsInContextMenu;
		private bool			_activeSpelling;
        /// <summary>
        /// Built lazily by CreateUnderlineBrush and reset to null whenever UnderlineColor changes.
        /// </summary>
        private TextureBrush    _underlineBrush = null;
		private Color			_underlineColor;
		private DialogLanguage	_dialogLanguage;

        internal SpellOptions(LandeRoChecker owner)
        {
            m_checker = owner;
            _ignoreOptions = IgnoreOptions.Default;
            _showSuggestionsInContextMenu = true;
			// These defaults match the DefaultValue attributes below, so the designer serializes
			// only values that differ from them.
			_maxSuggestionsInContextMenu = 6;
			_activeSpelling = true;
			_underlineColor = Color.Red;
			_dialogLanguage = DialogLanguage.Automatic;
        }

		/// <summary>
		/// Gets or sets whether to show spelling suggestions in the editor's context menu.
		/// </summary>
		[C1Description(typeof(Strings), "SpellOptions.ShowSuggestionsInContextMenu", "Gets or sets whether to show spelling suggestions in the editor's context menu.")]
        [DefaultValue(true)]
        public bool ShowSuggestionsInContextMenu
        {
			get { return _showSuggestionsInContextMenu; }
            set { _showSuggestionsInContextMenu = value; }
        }

		/// <summary>
		/// Gets or sets the maximum number of spelling suggestions to show in the editor's context menu.
		/// </summary>
		[DefaultValue(6)]
		[C1Description(typeof(Strings), "SpellOptions.MaxSuggestionsInContextMenu", "Gets or sets the maximum number of spelling suggestions to show in the editor's context menu.")]
		public int MaxSuggestionsInContextMenu
		{
			get { return _maxSuggestionsInContextMenu; }
			// The context menu requests and keeps at most this many suggestions.
			set { _maxSuggestionsInContextMenu = value; }
		}

		/// <summary>
		/// Gets or sets types of word to ignore during the spell-check.
		/// </summary>
		[DefaultValue(IgnoreOptions.Default)]
		[C1Description(typeof(Strings), "SpellOptions.Ignore", "Gets or sets types of word to ignore during the spell-check.")]
		[Editor(typeof(FlagEditor), typeof(UITypeEditor))]
		public IgnoreOptions Ignore
		{
			get { return _ignoreOptions; }
			set
			{
				// Assigning the same flags returns early and does not refresh the monitors.
				if (_ignoreOptions != value)
				{
					_ignoreOptions = value;
					HandleSpellOptionsChanged(true);
				}
			}
		}

		/// <summary>
		/// Gets or sets whether active (as-you-type) spell-checking is enabled.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        [C1Description(typeof(Strings), "SpellOptions.ActiveSpellingEnabled", "Gets or sets whether active (as-you-type) spell-checking is enabled.")]
        public bool ActiveSpellingEnabled
		{
			get { return _activeSpelling; }
			set
			{
				if (_activeSpelling != value)
				{
					// Notified both before and after the change. Turning spelling off refreshes
					// the monitors once while still active, then stops them. Turning it on stops
					// them once, then refreshes them under the new state.
					HandleSpellOptionsChanged(false);
					_activeSpelling = value;
					HandleSpellOptionsChanged(true);
				}
			}
		}

		/// <summary>
		/// Gets or sets the color of the wavy underlines drawn under misspelled words.
		/// </summary>
		[C1Description(typeof(Strings), "SpellOptions.UnderlineColor", "Gets or sets the color of the wavy underlines drawn under misspelled words.")]
		[DefaultValue(typeof(Color), "Red")]
		public Color UnderlineColor
		{
			get { return _underlineColor; }
			set 
			{
				if (value != _underlineColor)
				{
					_underlineColor = value;
					// Drops the cached brush so the next CreateUnderlineBrush call recolors it.
					_underlineBrush = null;
					HandleSpellOptionsChanged(true);
				}
			}
		}

		/// <summary>
		/// Gets or sets the language used when displaying the built-in spell dialog. 
		/// </summary>
		[C1Description(typeof(Strings), "SpellOptions.DialogLanguage", "Gets or sets the language used when displaying the built-in spell dialog.")]
		[DefaultValue(DialogLanguage.Automatic)]
		public DialogLanguage DialogLanguage
		{
			get { return _dialogLanguage; }
			set { _dialogLanguage = value; }
		}

        public override string ToString()
        {
            return "(SpellOptions)";
        }

        internal TextureBrush CreateUnderlineBrush()
        {
                // Built once and reused until UnderlineColor changes.
                if (_underlineBrush == null )
                {
                    const string base64Image =
                        "iVBORw0KGgoAAAANSUhEUgAAAAQAAAADCAYAAAC09K7GAAAAAXNSR0IArs4c6QAAAARnQU1BAACxjwv8YQUAAAAgY0hSTQAAeiYAAICEAAD6AAAAgOgAAHUwAADqYAAAOpgAABdwnLpRPAAAABtJREFUGFdj/M/AAEKMDDDwH8gHicBoMBdZEACg/hLw0JhCwAAAAABJRU5ErkJggg==";

                    using (System.IO.MemoryStream str = new System.IO.MemoryStream(System.Convert.FromBase64String(base64Image)))
                    {
                        Bitmap bm = new Bitmap(Image.FromStream(str));

                        // Only pixels that exactly match opaque red are recolored to
                        // UnderlineColor; all other pixels are left as they are. When
                        // UnderlineColor is red, the pixel loop is skipped.
                        int underlineColorArgb = Color.Red.ToArgb();

                        {
                            if (UnderlineColor.ToArgb() != underlineColorArgb)
                            {
                                for (int i = 0; i < bm.Width; i++)
                                {
                                    for (int j = 0; j < bm.Height; j++)
                                    {
                                        if (bm.GetPixel(i, j).ToArgb() == underlineColorArgb)
                                        {
                                            bm.SetPixel(i, j, this.UnderlineColor);
                                        }
                                    }
                                }
                            }
                        }

                        // Every later call returns this same instance, so all callers share one
                        // brush.
                        _underlineBrush = new TextureBrush(bm);
                    }
                }
                return _underlineBrush;
        }

		/// <summary>
		/// Maps DialogLanguage to a two-letter code. Automatic and any unlisted value fall back to
		/// the current culture's language; with a fr-FR current culture, for example, the result is
		/// "fr".
		/// </summary>
		internal string DialogCultureString
		{
			get
			{
				string cultureName;
				switch (this.DialogLanguage)
				{ 
					case DialogLanguage.Automatic:
						cultureName = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
						break;
					case DialogLanguage.Dutch:
						cultureName = "nl";
						break;
					case DialogLanguage.English:
						cultureName = "en";
						break;
					case DialogLanguage.French:
						cultureName = "fr";
						break;
					case DialogLanguage.German:
						cultureName = "de";
						break;
					case DialogLanguage.Italian:
						cultureName = "it";
						break;
					case DialogLanguage.Portuguese:
						cultureName = "pt";
						break;
					case DialogLanguage.Spanish:
						cultureName = "es";
						break;
					case DialogLanguage.Russian:
						cultureName = "ru";
						break;
					case DialogLanguage.Swedish:
						cultureName = "sv";
						break;
					case DialogLanguage.Norwegian:
						cultureName = "no";
						break;
					case DialogLanguage.Danish:
						cultureName = "da";
						break;
					case DialogLanguage.Japanese:
						cultureName = "ja";
						break;
					case DialogLanguage.Chinese:
						cultureName = "zh";
						break;
					case DialogLanguage.Korean:
						cultureName = "ko";
						break;
					default:
						cultureName = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
						break;
				} 
				return cultureName;
			}
		}

		#region local helpers
		/// <summary>
		/// bVisual reaches RefreshMonitors only while active spelling is on; otherwise every
		/// monitor is stopped, whatever the argument.
		/// </summary>
		private void HandleSpellOptionsChanged(bool bVisual)
        {
			if (this._activeSpelling)
				m_checker.RefreshMonitors(bVisual);
			else
				m_checker.StopMonitors();
        }
		#endregion
	}
}
