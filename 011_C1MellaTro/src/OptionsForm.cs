/*
 * Shows and edits the spell-checker options. Load takes the options object, keeps a clone as the
 * "before" snapshot and copies its values into the controls and the property grid. OK writes the
 * controls back into the options object, saves it and raises Saved with the new options and the
 * snapshot. Reset loads defaults into the options object and redisplays them. The wildcard editor
 * writes its list into the options object as soon as its own dialog returns OK.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using C1.MellaTro.Settings;
using C1.Win.LandeRoChecker;
using C1.MellaTro.Properties;
using System.Collections.Generic;
using System.IO;

namespace C1.MellaTro
{
	public partial class OptionsForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Characters refused in the user dictionary path. FilePathInvalidChars builds this on
		/// first use, and every form instance shares it.
		/// </summary>
		private static char[] _invalidFileSystemChars;

		internal event OptionsSavedHandler Saved;

		/// <summary>
		/// Snapshot taken on Load and again on Reset. It is passed as the second argument of Saved
		/// so handlers can compare before and after.
		/// </summary>
		private Options _oldOptions;

		#region Constructor

		public OptionsForm()
		{
			InitializeComponent();
			Text = Text.Replace("[PRODUCT]", "VelteNor IntelliSpell");
			_cmbMain.Items.AddRange(LanguageCatalog.DisplayNames);
		}
		#endregion

		#region Event handlers

		private void OptionsForm_Load(object sender, System.EventArgs e)
		{
			var options = PackageServices.GetOptions(true);
			// Cloned before AddOptions, because the property grid edits the live options object
			// directly.
			_oldOptions = (Options)((ICloneable)options).Clone();
			AddOptions(options);
			// Controls stay enabled only when IsPro() returns false; otherwise only the upgrade
			// link is shown.
			EnableControl(!MellaTro.Engine.IsPro());
		}

		private void EnableControl(bool enabled)
		{
			_groupBuildOptions.Enabled = enabled;
			_groupDictionaries.Enabled = enabled;
			_groupOptions.Enabled = enabled;
			propertyGrid1.Enabled = enabled;
			_btnReset.Enabled = enabled;
			_btnOK.Enabled = enabled;
			_linkUpgrade.Visible = !enabled;
		}

		private void AddOptions(Options options)
		{
			string mainDictionary = options.MainDictionary;
			if (string.IsNullOrEmpty(mainDictionary))
				_cmbMain.SelectedItem = LanguageCatalog.Languages[LanguageCatalog.DefaultLanguage];
			else
			{
				// The trailing "_" keeps lang[1] valid: "en_US" becomes ["en","US",""], and "en"
				// becomes ["en",""], so the variant is empty.
				mainDictionary = mainDictionary + "_";
				var lang = mainDictionary.Split('_');
				_cmbMain.SelectedItem = LanguageCatalog.Languages[new DictionaryName(lang[0], string.Empty, lang[1])];
			}
			_tbUser.Text = options.UserDictionary;
			_chkMultiLingual.Checked = options.MultiLingual;
			_chkTyping.Checked = options.CheckTyping;
			_chkMixed.Checked = (options.IgnoreOptions & IgnoreOptions.WordsWithMixedCase) !=0;
			_chkNumbers.Checked = (options.IgnoreOptions & IgnoreOptions.WordsWithNumbers) != 0;
			_chkUpper.Checked = (options.IgnoreOptions & IgnoreOptions.AllUpperCase) != 0;
			_chkUrls.Checked = (options.IgnoreOptions & IgnoreOptions.InternetAndFileAddresses) != 0;
            _chkBreakMixed.Checked = (options.BreakOptions & BreakOptions.MixedCase) != 0;
            _chkBreakUnderscores.Checked = (options.BreakOptions & BreakOptions.Underscore) != 0;
            // The edit button starts in step with the checkbox; after that,
            // OnChkUseWildCardsCheckChanged keeps them matched.
            _chkUseWildcards.Checked = _btnIgnoreWildcards.Enabled = options.UseWildcards;
			// Any other value leaves the radio buttons as the designer set them, with Never
			// checked.
			switch (options.CheckAfterBuild)
			{
				case CheckAfterBuild.Never:
					_btnNever.Checked = true;
					break;
				case CheckAfterBuild.Always:
					_btnAfterEveryBuild.Checked = true;
					break;
				case CheckAfterBuild.ReleaseOnly:
					_btnAfterReleaseBuild.Checked = true;
					break;
			}

			// NumericUpDown throws if the value lies outside 0 to 12.
			_numMaxSuggestions.Value = options.MaxSuggestions;
			propertyGrid1.SelectedObject = options;
		}

		private void OnOKClick(object sender, EventArgs e)
		{
			// Uses the same flag as EnableControl, so SaveOptions returns without saving when
			// IsPro() is true.
			SaveOptions(!MellaTro.Engine.IsPro());
		}

		private void SaveOptions(bool enabled)
		{
			if (!enabled) return;

			var options = PackageServices.GetOptions(false);
			var mainDictionary = (string)_cmbMain.SelectedItem;
			var locale = LanguageCatalog.FindLanguage(mainDictionary);
			// NoLanguage and DefaultLanguage are stored as an empty string, which AddOptions reads
			// back as the default language. Any other language becomes "culture_variant", the form
			// AddOptions splits.
			mainDictionary = DictionaryName.AreNotEqual(locale, LanguageCatalog.NoLanguage) && DictionaryName.AreNotEqual(locale, LanguageCatalog.DefaultLanguage) ? 
				string.Format("{0}_{1}", locale.Culture, locale.Variant) : string.Empty;
			
			options.MainDictionary = mainDictionary;
			options.UserDictionary = _tbUser.Text;

            // Each checkbox sets or clears only its own flag, so other bits in IgnoreOptions and
            // BreakOptions are kept.
            if (_chkUpper.Checked)
                options.IgnoreOptions |= IgnoreOptions.AllUpperCase;
            else
                options.IgnoreOptions &= ~IgnoreOptions.AllUpperCase;

            if (_chkMixed.Checked)
                options.IgnoreOptions |= IgnoreOptions.WordsWithMixedCase;
            else
                options.IgnoreOptions &= ~IgnoreOptions.WordsWithMixedCase;

            if (_chkNumbers.Checked)
                options.IgnoreOptions |= IgnoreOptions.WordsWithNumbers;
            else
                options.IgnoreOptions &= ~IgnoreOptions.WordsWithNumbers;

            if (_chkUrls.Checked)
                options.IgnoreOptions |= IgnoreOptions.InternetAndFileAddresses;
            else
                options.IgnoreOptions &= ~IgnoreOptions.InternetAndFileAddresses;
            
            if (_chkBreakUnderscores.Checked)
                options.BreakOptions |= BreakOptions.Underscore;
            else
                options.BreakOptions &= ~BreakOptions.Underscore;

            if (_chkBreakMixed.Checked)
                options.BreakOptions |= BreakOptions.MixedCase;
            else
                options.BreakOptions &= ~BreakOptions.MixedCase;

            options.MultiLingual = _chkMultiLingual.Checked;

            options.CheckTyping = _chkTyping.Checked;
			options.MaxSuggestions = (int)_numMaxSuggestions.Value;
			// Every-build takes precedence over release-only; with neither checked the value is
			// Never.
			options.CheckAfterBuild = _btnAfterEveryBuild.Checked ? CheckAfterBuild.Always : _btnAfterReleaseBuild.Checked ? CheckAfterBuild.ReleaseOnly : CheckAfterBuild.Never;
			options.UseWildcards = _chkUseWildcards.Checked;
			options.Save();
			OnSaved(options, _oldOptions);
		}

		private void OnSaved(Options obj1, Options obj2)
		{
			// A local copy keeps a handler removed between the null check and the call from
			// causing a null call.
			var saved = Saved;
			if (saved != null)
			{
				saved(obj1, obj2);
			}
		}

		private void OnUserClick(object sender, EventArgs e)
		{
			if (_fileDialog.ShowDialog(this) == DialogResult.OK)
				_tbUser.Text = _fileDialog.FileName;
		}

		private void OnTextBoxChanged(object sender, EventArgs e)
		{
			var symbols = FilePathInvalidChars;
			int result;
			// Removes one invalid character per pass and rescans. This also cleans pasted text,
			// which KeyPress never sees. Setting Text raises TextChanged again, re-entering this
			// handler.
			while ((result = _tbUser.Text.IndexOfAny(symbols)) > -1)
			{
				_tbUser.Text = _tbUser.Text.Substring(0, result) + _tbUser.Text.Substring(result+1);
			}
		}

		private void OnUserKeyPress(object sender, KeyPressEventArgs e)
		{
			char[] symbols = FilePathInvalidChars;

			//Accept backspace
			if (e.KeyChar != 0x08)
			{
				foreach (var symbol in symbols)
				{
					if (e.KeyChar == symbol)
					{
						// Marking the key handled drops it before it reaches the text box.
						e.Handled = true;
						return;
					}
				}
			}
		}

		private static char[] FilePathInvalidChars
		{
			get
			{
				if (_invalidFileSystemChars == null)
				{
					List<char> chars = new List<char>();
					foreach (char c in Path.GetInvalidPathChars())
					{
						chars.Add(c);
					}
					// Wildcard characters are refused as well as the platform's invalid path
					// characters.
					chars.Add('*');
					chars.Add('?');
					_invalidFileSystemChars = chars.ToArray();
				}
				return _invalidFileSystemChars;
			}
		}


		private void OnWildCardsClick(object sender, EventArgs e)
		{
			// Edits from the wildcard dialog go straight into the options object, before this
			// form's OK or Cancel.
			var options = PackageServices.GetOptions(false);
			using(var form = new StringListForm(options.Wildcards.ToArray(),
				SettingsResources.StringListForm_Wildcards,
				SettingsResources.StringListForm_WildcardsLabel,
				SettingsResources.WildcardsEditorFormDescription))
			{
				if (form.ShowDialog(this) == DialogResult.OK)
				{
					options.Wildcards = new WildcardOptions(form.EditValues);
				}
			}
		}

		private void OnChkUseWildCardsCheckChanged(object sender, EventArgs e)
		{
			_btnIgnoreWildcards.Enabled = _chkUseWildcards.Checked;
		}

		private void _linkUpgrade_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			// Opens the purchase page with the shell's default handler.
			Process.Start("http://www.veltenor.example/IntelliSpell/Buy/");
		}

		private void Reset_Click(object sender, EventArgs e)
		{
			var options = PackageServices.GetOptions(false);
			// Refreshed before the defaults overwrite the object, so a later Saved compares
			// against the values from before the reset.
			_oldOptions = (Options)((ICloneable)options).Clone();
			var dictionary = new Dictionary<string, object>();
			// Default's values are dumped into a dictionary and restored into the current options.
			// AddOptions then refreshes the controls and the grid, and nothing is saved until OK.
			Settings.Options.Default.Dump(dictionary);
			options.Restore(dictionary);
			AddOptions(options);
		}
		#endregion
	}
}
