using System;
using System.IO;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using  C1.Win.Localization;

namespace C1.Win.LandeRoChecker
{
    /// <summary>
    /// Represents a combination of <see cref="IgnoreOptions"/> used 
    /// to specify what types of word to ignore during the spell-check.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
	public class SpellOptions
	{
		private LandeRoChecker _owner;
		private IgnoreOptions _ignore;
		private bool _showSuggestionsInContextMenu;
		private int _maxSuggestionsInContextMenu;
		private bool _activeSpellingEnabled;
		private Color _underlineColor;
		private DialogLanguage _dialogLanguage;

		/// <summary>
		/// Initializes a new instance of the SpellOptions class.
		/// </summary>
		internal SpellOptions(LandeRoChecker spell)
		{
			_owner = spell;
			// These defaults match the DefaultValue attributes on the properties, so changing one
			// means changing the other.
			_ignore = IgnoreOptions.Default;
			_showSuggestionsInContextMenu = true;
			_maxSuggestionsInContextMenu = 6;
			_activeSpellingEnabled = true;
			_underlineColor = Color.Red;
			_dialogLanguage = DialogLanguage.Automatic;
		}
		#region ** object model

		/// <summary>
		/// Gets or sets whether to show spelling suggestions in the editor's context menu.
		/// </summary>
		/// <value>
		/// A Boolean value indicating whether to show spelling suggestions in the editor's context menu.
		/// </value>
		[C1Description(typeof(Strings), "SpellOptions.ShowSuggestionsInContextMenu", "Gets or sets whether to show spelling suggestions in the editor's context menu.")]
		[DefaultValue(true)]
		public bool ShowSuggestionsInContextMenu
		{
			get { return _showSuggestionsInContextMenu; }
			set 
			{
				_showSuggestionsInContextMenu = value;
			}
		}

		/// <summary>
		/// Gets or sets the maximum number of spelling suggestions to show in the editor's context menu.
		/// </summary>
		/// <value>
		/// Maximum number of spelling suggestions to show in the editor's context menu.
		/// </value>
		[C1Description(typeof(Strings), "SpellOptions.MaxSuggestionsInContextMenu", "Gets or sets the maximum number of spelling suggestions to show in the editor's context menu.")]
		[DefaultValue(6)]
		public int MaxSuggestionsInContextMenu
		{
			get { return _maxSuggestionsInContextMenu; }
			set 
			{
				_maxSuggestionsInContextMenu = value;
			}
		}

		/// <summary>
		/// Gets or sets types of word to ignore during the spell-check.
		/// </summary>
		[C1Description(typeof(Strings), "SpellOptions.Ignore", "Gets or sets types of word to ignore during the spell-check.")]
		[DefaultValue(IgnoreOptions.Default)]
		[Editor(typeof(FlagEditor), typeof(UITypeEditor))]
		public IgnoreOptions Ignore
		{
			get { return _ignore; }
			set
			{
				if (_ignore != value)
				{
					_ignore = value;
					// Monitors are refreshed only when the value actually changes.
					RefreshSpellBehavior(true);
				}
			}
		}

		/// <summary>
		/// Gets or sets whether active (as-you-type) spell-checking is enabled.
		/// </summary>
		[C1Description(typeof(Strings), "SpellOptions.ActiveSpellingEnabled", "Gets or sets whether active (as-you-type) spell-checking is enabled.")]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool ActiveSpellingEnabled
		{
			get { return _activeSpellingEnabled; }
			set
			{
				if (_activeSpellingEnabled != value)
				{
					// The first call runs under the old enabled flag and the second under the new
					// one. Turning checking off therefore refreshes the monitors and then
					// invalidates them; turning it on invalidates and then refreshes.
					RefreshSpellBehavior(false);
					_activeSpellingEnabled = value;
					RefreshSpellBehavior(true);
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
					// Dropping the cached brush makes the next GetWigglyBrush rebuild it in the
					// new color.
					_wigglyBrush = null;
					RefreshSpellBehavior(true);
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
			set
			{
				_dialogLanguage = value;
			}
		}
        
       
		#endregion

		//------------reach-overrides-------------------
		#region ** overrides
		public override string ToString()
        {
            return "(SpellOptions)";
		}

		#endregion

		#region ** static interface
		
		private TextureBrush _wigglyBrush;

		// gets a cached Brush to underline misspelled words
		internal TextureBrush GetWigglyBrush()
		{
			if (_wigglyBrush == null)
			{
				// The stream is disposed after use. new Bitmap copies the decoded image, so the
				// brush does not depend on the stream.
				using (MemoryStream stream = new MemoryStream(Convert.FromBase64String(
					// embedded png image of the wavy line
					@"iVBORw0KGgoAAAANSUhEUgAAAAQAAAADCAYAAAC09K7GAAAAAXNSR0IArs4c6QAAAARnQU1BAACx" +
					@"jwv8YQUAAAAgY0hSTQAAeiYAAICEAAD6AAAAgOgAAHUwAADqYAAAOpgAABdwnLpRPAAAABtJREFU" +
					@"GFdj/M/AAEKMDDDwH8gHicBoMBdZEACg/hLw0JhCwAAAAABJRU5ErkJggg=="))
				)
				{
					Bitmap wiggly = new Bitmap(Image.FromStream(stream));
					int red = Color.Red.ToArgb();
					// Only pixels that are exactly red are recolored. Others, such as transparent
					// ones, keep their values.
					if (UnderlineColor.ToArgb() != red)
					{
						for (int i = 0; i < wiggly.Width; i++)
						{
							for (int j = 0; j < wiggly.Height; j++)
							{
								if (wiggly.GetPixel(i, j).ToArgb() == red)
								{
									wiggly.SetPixel(i, j, UnderlineColor);
								}
							}
						}
					}

					_wigglyBrush = new TextureBrush(wiggly);
				}
			}
			return _wigglyBrush;
		}

        internal string DialogCultureString
        {
            get
            {
                // Automatic and any value not listed fall back to the current culture's two-letter
                // language name.
                switch (DialogLanguage)
                {
                    case DialogLanguage.Dutch:
                        return "nl";
                    case DialogLanguage.English:
                        return "en";
                    case DialogLanguage.French:
                        return "fr";
                    case DialogLanguage.German:
                        return "de";
                    case DialogLanguage.Italian:
                        return "it";
                    case DialogLanguage.Portuguese:
                        return "pt";
                    case DialogLanguage.Spanish:
                        return "es";
                    case DialogLanguage.Russian:
                        return "ru";
                    case DialogLanguage.Swedish:
                        return "sv";
                    case DialogLanguage.Norwegian:
                        return "no";
                    case DialogLanguage.Danish:
                        return "da";
                    case DialogLanguage.Japanese:
                        return "ja";
                    case DialogLanguage.Chinese:
                        return "zh";
                    case DialogLanguage.Korean:
                        return "ko";
                    default:
                        return System.Globalization.CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
                }
            }
        }

		#endregion

		#region ** implementation
        // try to refresh the editor's behavior
		// when user adds/removes a word, changes the new IngoreOptions, or changes the Active option
		// the parameter is passed on to the monitors when active spelling is enabled
		private void RefreshSpellBehavior(bool alwaysActive)
		{
			// When active spelling is off, the monitors are only invalidated, not refreshed.
			if (_activeSpellingEnabled)
			{
				_owner.RefreshMonitors(alwaysActive);
			}
			else
			{
				_owner.StopMonitors();
			}
		}
		#endregion
	}
}
