/*
 * Lets the user view and edit spell-check options in a two-tab dialog and save them. On Load, the
 * current options are cloned into a snapshot and then copied into the controls. The property grid
 * edits that same options object directly. OK writes the control values back, saves, and raises
 * Saved with the new options and the snapshot. Reset also refreshes the snapshot. While the
 * trial-expired flag is set, the editing controls and OK are disabled, so nothing can be saved.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using C1.MellaTro.Settings;
using C1.Win.LandeRoChecker;

namespace C1.MellaTro
{
	public class OptionsForm : Form
	{
		/// <summary>
		/// Cache of characters refused in the user-dictionary box, built on first use by
		/// GetInvalidPathChars and shared by every instance.
		/// </summary>
		private static char[] _badChars;
		private SavedEventHandler _savedHandler;
		/// <summary>
		/// Copy of the options taken before editing starts. It is passed as the old values to Saved
		/// subscribers.
		/// </summary>
		private Options _storedOptions;
		private IContainer components;
		private TabControl tabControl1;
		private TabPage tabCommon;
		private TabPage tabFilesToCheck;
		private LinkLabel _linkUpgrade;
		private Button _btnCancel;
		private Button _btnOK;
		private GroupBox _groupDictionaries;
		private Button _btnUser;
		private TextBox _tbUser;
		private CheckBox _chkMultiLingual;
		private ComboBox _cmbMain;
		private Label label2;
		private Label label1;
		private GroupBox _groupOptions;
		private CheckBox _chkTyping;
		private Label label3;
		private NumericUpDown _numMaxSuggestions;
		private CheckBox _chkUrls;
		private CheckBox _chkNumbers;
		private CheckBox _chkMixed;
		private CheckBox _chkUpper;
		private GroupBox _groupBuildOptions;
		private RadioButton _btnNever;
		private RadioButton _btnAfterEveryBuild;
		private RadioButton _btnAfterReleaseBuild;
		private PropertyGrid propertyGrid1;
		private OpenFileDialog _dlgOpenUserDict;
		private CheckBox _chkBreakUnderscores;
		private CheckBox _chkBreakMixed;
		private Button _btnIgnoreWildcards;
		private CheckBox _chkUseWildcards;
		private Button _btnReset;

		public OptionsForm()
		{
			InitializeComponent();

			// The designer title holds a "[PRODUCT]" placeholder that is filled in here.
			Text = Text.Replace("[PRODUCT]", "VelteNor IntelliSpell");

			// The culture list must be filled before Load, or LoadSettings has nothing to select.
			_cmbMain.Items.AddRange(DictionaryCultures.SupportedCultures);
		}

		internal event SavedEventHandler Saved
		{
			add { _savedHandler += value; }
			remove { _savedHandler -= value; }
		}

		private void OptionsForm_Load(object sender, EventArgs e)
		{
			Options options = Helper.GetOptions(true);
			// Clone before LoadSettings, because propertyGrid1 writes into options itself and the
			// snapshot must keep the values as they were before editing.
			_storedOptions = (Options)((ICloneable)options).Clone();
			LoadSettings(options);
			EnableControls(!MellaTro.Lic.IsTrialExpired);
		}

		/// <summary>
		/// Cancel stays enabled in every case, so an unlicensed user can still close the dialog.
		/// </summary>
		private void EnableControls(bool isLicensed)
		{
			_groupBuildOptions.Enabled = isLicensed;
			_groupDictionaries.Enabled = isLicensed;
			_groupOptions.Enabled = isLicensed;
			propertyGrid1.Enabled = isLicensed;
			_btnReset.Enabled = isLicensed;
			_btnOK.Enabled = isLicensed;
			_linkUpgrade.Visible = !isLicensed;
		}

		private void LoadSettings(Options options)
		{
			string dictName = options.MainDictionary;
			if (string.IsNullOrEmpty(dictName))
			{
				_cmbMain.SelectedItem = DictionaryCultures.SupportedCulturesEx[DictionaryCultures.Default];
			}
			else
			{
				// A trailing "_" guarantees the split yields at least two parts. "en_US" becomes
				// "en_US_" and splits to ["en","US",""], giving parts[1] = "US". "en" becomes
				// "en_" and splits to ["en",""], giving parts[1] = "".
				dictName = dictName + "_";
				string[] parts = dictName.Split('_');
				_cmbMain.SelectedItem = DictionaryCultures.SupportedCulturesEx[new DictionaryCulture(parts[0], string.Empty, parts[1])];
			}
			_tbUser.Text = options.UserDictionary;
			_chkMultiLingual.Checked = options.MultiLingual;
			_chkTyping.Checked = options.CheckTyping;
			_chkUpper.Checked = (options.IgnoreOptions & IgnoreOptions.UpperCase) != 0;
			_chkMixed.Checked = (options.IgnoreOptions & IgnoreOptions.MixedCase) != 0;
			_chkNumbers.Checked = (options.IgnoreOptions & IgnoreOptions.Numbers) != 0;
			_chkUrls.Checked = (options.IgnoreOptions & IgnoreOptions.Urls) != 0;
			_chkBreakMixed.Checked = (options.BreakOptions & BreakOptions.MixedCase) != 0;
			_chkBreakUnderscores.Checked = (options.BreakOptions & BreakOptions.Underscore) != 0;
			// The edit button follows the checkbox here too, because
			// _chkUseWildcards_CheckedChanged only runs when the check state changes.
			_chkUseWildcards.Checked = _btnIgnoreWildcards.Enabled = options.UseWildcards;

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
			_numMaxSuggestions.Value = options.MaxSuggestions;

			// The grid edits this object live, so its changes are kept even though SaveSettings
			// never reads the grid.
			propertyGrid1.SelectedObject = options;
		}

		private void SaveSettings(bool isLicensed)
		{
			if (!isLicensed)
			{
				return;
			}

			Options options = Helper.GetOptions(false);

			string name = (string)_cmbMain.SelectedItem;
			DictionaryCulture cultureEx = DictionaryCultures.ByDisplayName(name);

			// The empty and default cultures are stored as an empty string, which LoadSettings
			// reads back as the default. Any other culture is stored as Name_ExtendedInfo, the
			// form LoadSettings splits on "_".
			name = cultureEx != DictionaryCultures.Empty && cultureEx != DictionaryCultures.Default
				? string.Format("{0}_{1}", cultureEx.Name, cultureEx.ExtendedInfo)
				: string.Empty;

			options.MainDictionary = name;
			options.UserDictionary = _tbUser.Text;
			// Each checkbox only sets or clears its own flag, so any other bits in IgnoreOptions
			// and BreakOptions are kept.
			if (_chkUpper.Checked)
			{
				options.IgnoreOptions |= IgnoreOptions.UpperCase;
			}
			else
			{
				options.IgnoreOptions &= ~IgnoreOptions.UpperCase;
			}
			if (_chkMixed.Checked)
			{
				options.IgnoreOptions |= IgnoreOptions.MixedCase;
			}
			else
			{
				options.IgnoreOptions &= ~IgnoreOptions.MixedCase;
			}
			if (_chkNumbers.Checked)
			{
				options.IgnoreOptions |= IgnoreOptions.Numbers;
			}
			else
			{
				options.IgnoreOptions &= ~IgnoreOptions.Numbers;
			}
			if (_chkUrls.Checked)
			{
				options.IgnoreOptions |= IgnoreOptions.Urls;
			}
			else
			{
				options.IgnoreOptions &= ~IgnoreOptions.Urls;
			}

			if (_chkBreakUnderscores.Checked)
			{
				options.BreakOptions |= BreakOptions.Underscore;
			}
			else
			{
				options.BreakOptions &= ~BreakOptions.Underscore;
			}

			if (_chkBreakMixed.Checked)
			{
				options.BreakOptions |= BreakOptions.MixedCase;
			}
			else
			{
				options.BreakOptions &= ~BreakOptions.MixedCase;
			}

			options.MultiLingual = _chkMultiLingual.Checked;
			options.CheckTyping = _chkTyping.Checked;
			options.MaxSuggestions = (int)_numMaxSuggestions.Value;

			// If several radio buttons were somehow checked, every build wins over release builds,
			// and release builds win over never.
			options.CheckAfterBuild =
				_btnAfterEveryBuild.Checked ? CheckAfterBuild.Always : (_btnAfterReleaseBuild.Checked ? CheckAfterBuild.ReleaseOnly : CheckAfterBuild.Never);
			options.UseWildcards = _chkUseWildcards.Checked;

			options.Save();
			// Subscribers are told only after Save, and they get the snapshot taken at Load or at
			// the last Reset.
			OnSaved(options, _storedOptions);
		}

		private void OnSaved(Options newValues, Options oldValues)
		{
			if (_savedHandler != null)
			{
				_savedHandler(newValues, oldValues);
			}
		}

		private void _btnOK_Click(object sender, EventArgs e)
		{
			SaveSettings(!MellaTro.Lic.IsTrialExpired);
		}

		private void _tbUser_TextChanged(object sender, EventArgs e)
		{
			char[] badchars = GetInvalidPathChars();

			// Pasted or assigned text can bypass KeyPress. Each pass removes the first invalid
			// character and then rescans, so "a*b?" becomes "ab?" and then "ab".
			int position = _tbUser.Text.IndexOfAny(badchars);
			while (position > -1)
			{
				_tbUser.Text = _tbUser.Text.Substring(0, position) + _tbUser.Text.Substring(position + 1);
				position = _tbUser.Text.IndexOfAny(badchars);
			}
		}

		private void _btnUser_Click(object sender, EventArgs e)
		{
			if (_dlgOpenUserDict.ShowDialog(this) == DialogResult.OK)
				_tbUser.Text = _dlgOpenUserDict.FileName;
		}

		private void _tbUser_KeyPress(object sender, KeyPressEventArgs e)
		{
			char[] badchars = GetInvalidPathChars();

			// The invalid-path set contains control characters, including backspace, so without
			// this check the user could not delete text.
			if (e.KeyChar != (char)Keys.Back)
			{
				foreach (char c in badchars)
				{
					if (e.KeyChar == c)
					{
						e.Handled = true;
						return;
					}
				}
			}
		}

		/// <summary>
		/// The framework's invalid path characters plus '*' and '?', which that list does not
		/// include.
		/// </summary>
		private static char[] GetInvalidPathChars()
		{
			if (_badChars == null)
			{
				List<char> invalidChars = new List<char>();
				foreach (char c in Path.GetInvalidPathChars())
				{
					invalidChars.Add(c);
				}
				invalidChars.Add('*');
				invalidChars.Add('?');
				_badChars = invalidChars.ToArray();
			}
			return _badChars;
		}

		private void _btnIgnoreWildcards_Click(object sender, EventArgs e)
		{
			Options options = Helper.GetOptions(false);
			using (StringListForm dlg = new StringListForm(options.Wildcards.ToArray(), Properties.SettingsResources.StringListForm_Wildcards, Properties.SettingsResources.StringListForm_WildcardsLabel, Properties.SettingsResources.WildcardsEditorFormDescription))
			{
				if (dlg.ShowDialog(this) == DialogResult.OK)
				{
					// The list is replaced only when the editor dialog closes with OK. Cancel
					// leaves the wildcards unchanged.
					options.Wildcards = new EncodedStringList(dlg.EditValues);
				}
			}
		}

		private void _chkUseWildcards_CheckedChanged(object sender, EventArgs e)
		{
			_btnIgnoreWildcards.Enabled = _chkUseWildcards.Checked;
		}

		private void _linkUpgrade_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			Process.Start("http://www.veltenor.example/IntelliSpell/Buy/");
		}

		private void _btnReset_Click(object sender, EventArgs e)
		{
			// The snapshot is retaken before reverting, so Saved reports the values as they were
			// before the reset.
			Options options = Helper.GetOptions(false);
			_storedOptions = (Options)((ICloneable)options).Clone();
			Dictionary<string, object> defaults = new Dictionary<string, object>();
			// Defaults are moved by persisting the default options into a dictionary and restoring
			// that dictionary onto the current object. Nothing is written until OK.
			Options.Default.Persist(defaults);
			options.Restore(defaults);
			LoadSettings(options);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout. The checked states and the suggestion value set here are overwritten by
		/// LoadSettings on Load. The maximum suggestions spinner is limited to 0 through 12.
		/// </summary>
		private void InitializeComponent()
		{
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabCommon = new System.Windows.Forms.TabPage();
			this._linkUpgrade = new System.Windows.Forms.LinkLabel();
			this._groupBuildOptions = new System.Windows.Forms.GroupBox();
			this._btnNever = new System.Windows.Forms.RadioButton();
			this._btnAfterEveryBuild = new System.Windows.Forms.RadioButton();
			this._btnAfterReleaseBuild = new System.Windows.Forms.RadioButton();
			this._groupOptions = new System.Windows.Forms.GroupBox();
			this._chkUseWildcards = new System.Windows.Forms.CheckBox();
			this._btnIgnoreWildcards = new System.Windows.Forms.Button();
			this._chkBreakUnderscores = new System.Windows.Forms.CheckBox();
			this._chkBreakMixed = new System.Windows.Forms.CheckBox();
			this._chkTyping = new System.Windows.Forms.CheckBox();
			this.label3 = new System.Windows.Forms.Label();
			this._numMaxSuggestions = new System.Windows.Forms.NumericUpDown();
			this._chkUrls = new System.Windows.Forms.CheckBox();
			this._chkNumbers = new System.Windows.Forms.CheckBox();
			this._chkMixed = new System.Windows.Forms.CheckBox();
			this._chkUpper = new System.Windows.Forms.CheckBox();
			this._groupDictionaries = new System.Windows.Forms.GroupBox();
			this._btnUser = new System.Windows.Forms.Button();
			this._tbUser = new System.Windows.Forms.TextBox();
			this._chkMultiLingual = new System.Windows.Forms.CheckBox();
			this._cmbMain = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.tabFilesToCheck = new System.Windows.Forms.TabPage();
			this.propertyGrid1 = new System.Windows.Forms.PropertyGrid();
			this._btnCancel = new System.Windows.Forms.Button();
			this._btnOK = new System.Windows.Forms.Button();
			this._dlgOpenUserDict = new System.Windows.Forms.OpenFileDialog();
			this._btnReset = new System.Windows.Forms.Button();
			this.tabControl1.SuspendLayout();
			this.tabCommon.SuspendLayout();
			this._groupBuildOptions.SuspendLayout();
			this._groupOptions.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._numMaxSuggestions)).BeginInit();
			this._groupDictionaries.SuspendLayout();
			this.tabFilesToCheck.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabControl1
			// 
			this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.tabControl1.Controls.Add(this.tabCommon);
			this.tabControl1.Controls.Add(this.tabFilesToCheck);
			this.tabControl1.Location = new System.Drawing.Point(0, 0);
			this.tabControl1.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(532, 491);
			this.tabControl1.TabIndex = 0;
			// 
			// tabCommon
			// 
			this.tabCommon.Controls.Add(this._linkUpgrade);
			this.tabCommon.Controls.Add(this._groupBuildOptions);
			this.tabCommon.Controls.Add(this._groupOptions);
			this.tabCommon.Controls.Add(this._groupDictionaries);
			this.tabCommon.Location = new System.Drawing.Point(4, 25);
			this.tabCommon.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this.tabCommon.Name = "tabCommon";
			this.tabCommon.Padding = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this.tabCommon.Size = new System.Drawing.Size(524, 462);
			this.tabCommon.TabIndex = 0;
			this.tabCommon.Text = "Common";
			this.tabCommon.UseVisualStyleBackColor = true;
			// 
			// _linkUpgrade
			// 
			this._linkUpgrade.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this._linkUpgrade.AutoSize = true;
			this._linkUpgrade.Location = new System.Drawing.Point(10, 433);
			this._linkUpgrade.Name = "_linkUpgrade";
			this._linkUpgrade.Size = new System.Drawing.Size(245, 17);
			this._linkUpgrade.TabIndex = 3;
			this._linkUpgrade.TabStop = true;
			this._linkUpgrade.Text = "Upgrade to MellaTro Professional";
			this._linkUpgrade.Visible = false;
			this._linkUpgrade.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this._linkUpgrade_LinkClicked);
			// 
			// _groupBuildOptions
			// 
			this._groupBuildOptions.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this._groupBuildOptions.Controls.Add(this._btnNever);
			this._groupBuildOptions.Controls.Add(this._btnAfterEveryBuild);
			this._groupBuildOptions.Controls.Add(this._btnAfterReleaseBuild);
			this._groupBuildOptions.Location = new System.Drawing.Point(8, 320);
			this._groupBuildOptions.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this._groupBuildOptions.Name = "_groupBuildOptions";
			this._groupBuildOptions.Padding = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this._groupBuildOptions.Size = new System.Drawing.Size(507, 102);
			this._groupBuildOptions.TabIndex = 2;
			this._groupBuildOptions.TabStop = false;
			this._groupBuildOptions.Text = "Spell-check After Build";
			// 
			// _btnNever
			// 
			this._btnNever.AutoSize = true;
			this._btnNever.Checked = true;
			this._btnNever.Location = new System.Drawing.Point(11, 25);
			this._btnNever.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this._btnNever.Name = "_btnNever";
			this._btnNever.Size = new System.Drawing.Size(64, 21);
			this._btnNever.TabIndex = 0;
			this._btnNever.TabStop = true;
			this._btnNever.Text = "Ne&ver";
			this._btnNever.UseVisualStyleBackColor = true;
			// 
			// _btnAfterEveryBuild
			// 
			this._btnAfterEveryBuild.AutoSize = true;
			this._btnAfterEveryBuild.Location = new System.Drawing.Point(11, 48);
			this._btnAfterEveryBuild.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this._btnAfterEveryBuild.Name = "_btnAfterEveryBuild";
			this._btnAfterEveryBuild.Size = new System.Drawing.Size(129, 21);
			this._btnAfterEveryBuild.TabIndex = 1;
			this._btnAfterEveryBuild.Text = "After &every build";
			this._btnAfterEveryBuild.UseVisualStyleBackColor = true;
			// 
			// _btnAfterReleaseBuild
			// 
			this._btnAfterReleaseBuild.AutoSize = true;
			this._btnAfterReleaseBuild.Location = new System.Drawing.Point(11, 71);
			this._btnAfterReleaseBuild.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this._btnAfterReleaseBuild.Name = "_btnAfterReleaseBuild";
			this._btnAfterReleaseBuild.Size = new System.Drawing.Size(148, 21);
			this._btnAfterReleaseBuild.TabIndex = 2;
			this._btnAfterReleaseBuild.Text = "After relea&se builds";
			this._btnAfterReleaseBuild.UseVisualStyleBackColor = true;
			// 
			// _groupOptions
			// 
			this._groupOptions.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this._groupOptions.Controls.Add(this._chkUseWildcards);
			this._groupOptions.Controls.Add(this._btnIgnoreWildcards);
			this._groupOptions.Controls.Add(this._chkBreakUnderscores);
			this._groupOptions.Controls.Add(this._chkBreakMixed);
			this._groupOptions.Controls.Add(this._chkTyping);
			this._groupOptions.Controls.Add(this.label3);
			this._groupOptions.Controls.Add(this._numMaxSuggestions);
			this._groupOptions.Controls.Add(this._chkUrls);
			this._groupOptions.Controls.Add(this._chkNumbers);
			this._groupOptions.Controls.Add(this._chkMixed);
			this._groupOptions.Controls.Add(this._chkUpper);
			this._groupOptions.Location = new System.Drawing.Point(8, 127);
			this._groupOptions.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this._groupOptions.Name = "_groupOptions";
			this._groupOptions.Padding = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this._groupOptions.Size = new System.Drawing.Size(507, 184);
			this._groupOptions.TabIndex = 1;
			this._groupOptions.TabStop = false;
			this._groupOptions.Text = "Spelling Options";
			// 
			// _chkUseWildcards
			// 
			this._chkUseWildcards.AutoSize = true;
			this._chkUseWildcards.Location = new System.Drawing.Point(11, 126);
			this._chkUseWildcards.Margin = new System.Windows.Forms.Padding(4);
			this._chkUseWildcards.Name = "_chkUseWildcards";
			this._chkUseWildcards.Size = new System.Drawing.Size(129, 21);
			this._chkUseWildcards.TabIndex = 4;
			this._chkUseWildcards.Text = "Ignore &wildcards";
			this._chkUseWildcards.UseVisualStyleBackColor = true;
			this._chkUseWildcards.CheckedChanged += new System.EventHandler(this._chkUseWildcards_CheckedChanged);
			// 
			// _btnIgnoreWildcards
			// 
			this._btnIgnoreWildcards.Location = new System.Drawing.Point(32, 149);
			this._btnIgnoreWildcards.Margin = new System.Windows.Forms.Padding(4);
			this._btnIgnoreWildcards.Name = "_btnIgnoreWildcards";
			this._btnIgnoreWildcards.Size = new System.Drawing.Size(131, 28);
			this._btnIgnoreWildcards.TabIndex = 5;
			this._btnIgnoreWildcards.Text = "Edit Wildcards...";
			this._btnIgnoreWildcards.UseVisualStyleBackColor = true;
			this._btnIgnoreWildcards.Click += new System.EventHandler(this._btnIgnoreWildcards_Click);
			// 
			// _chkBreakUnderscores
			// 
			this._chkBreakUnderscores.AutoSize = true;
			this._chkBreakUnderscores.Checked = true;
			this._chkBreakUnderscores.CheckState = System.Windows.Forms.CheckState.Checked;
			this._chkBreakUnderscores.Location = new System.Drawing.Point(272, 75);
			this._chkBreakUnderscores.Margin = new System.Windows.Forms.Padding(4);
			this._chkBreakUnderscores.Name = "_chkBreakUnderscores";
			this._chkBreakUnderscores.Size = new System.Drawing.Size(216, 21);
			this._chkBreakUnderscores.TabIndex = 8;
			this._chkBreakUnderscores.Text = "Break words with underscores";
			this._chkBreakUnderscores.UseVisualStyleBackColor = true;
			// 
			// _chkBreakMixed
			// 
			this._chkBreakMixed.AutoSize = true;
			this._chkBreakMixed.Checked = true;
			this._chkBreakMixed.CheckState = System.Windows.Forms.CheckState.Checked;
			this._chkBreakMixed.Location = new System.Drawing.Point(272, 50);
			this._chkBreakMixed.Margin = new System.Windows.Forms.Padding(4);
			this._chkBreakMixed.Name = "_chkBreakMixed";
			this._chkBreakMixed.Size = new System.Drawing.Size(192, 21);
			this._chkBreakMixed.TabIndex = 7;
			this._chkBreakMixed.Text = "Break words in Mi&xedCase";
			this._chkBreakMixed.UseVisualStyleBackColor = true;
			// 
			// _chkTyping
			// 
			this._chkTyping.AutoSize = true;
			this._chkTyping.Location = new System.Drawing.Point(272, 25);
			this._chkTyping.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this._chkTyping.Name = "_chkTyping";
			this._chkTyping.Size = new System.Drawing.Size(195, 21);
			this._chkTyping.TabIndex = 6;
			this._chkTyping.Text = "Check spelling as you t&ype";
			this._chkTyping.UseVisualStyleBackColor = true;
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(269, 126);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(150, 17);
			this.label3.TabIndex = 9;
			this.label3.Text = "Maximum su&ggestions:";
			// 
			// _numMaxSuggestions
			// 
			this._numMaxSuggestions.Location = new System.Drawing.Point(425, 124);
			this._numMaxSuggestions.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this._numMaxSuggestions.Maximum = new decimal(new int[] {
            12,
            0,
            0,
            0});
			this._numMaxSuggestions.Name = "_numMaxSuggestions";
			this._numMaxSuggestions.Size = new System.Drawing.Size(44, 22);
			this._numMaxSuggestions.TabIndex = 10;
			this._numMaxSuggestions.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this._numMaxSuggestions.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
			// 
			// _chkUrls
			// 
			this._chkUrls.AutoSize = true;
			this._chkUrls.Checked = true;
			this._chkUrls.CheckState = System.Windows.Forms.CheckState.Checked;
			this._chkUrls.Location = new System.Drawing.Point(11, 100);
			this._chkUrls.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this._chkUrls.Name = "_chkUrls";
			this._chkUrls.Size = new System.Drawing.Size(239, 21);
			this._chkUrls.TabIndex = 3;
			this._chkUrls.Text = "Ignore Internet and &file addresses";
			this._chkUrls.UseVisualStyleBackColor = true;
			// 
			// _chkNumbers
			// 
			this._chkNumbers.AutoSize = true;
			this._chkNumbers.Checked = true;
			this._chkNumbers.CheckState = System.Windows.Forms.CheckState.Checked;
			this._chkNumbers.Location = new System.Drawing.Point(11, 75);
			this._chkNumbers.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this._chkNumbers.Name = "_chkNumbers";
			this._chkNumbers.Size = new System.Drawing.Size(195, 21);
			this._chkNumbers.TabIndex = 2;
			this._chkNumbers.Text = "Ignore words with &numbers";
			this._chkNumbers.UseVisualStyleBackColor = true;
			// 
			// _chkMixed
			// 
			this._chkMixed.AutoSize = true;
			this._chkMixed.Checked = true;
			this._chkMixed.CheckState = System.Windows.Forms.CheckState.Checked;
			this._chkMixed.Location = new System.Drawing.Point(11, 50);
			this._chkMixed.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this._chkMixed.Name = "_chkMixed";
			this._chkMixed.Size = new System.Drawing.Size(195, 21);
			this._chkMixed.TabIndex = 1;
			this._chkMixed.Text = "Ignore words in M&ixedCase";
			this._chkMixed.UseVisualStyleBackColor = true;
			// 
			// _chkUpper
			// 
			this._chkUpper.AutoSize = true;
			this._chkUpper.Checked = true;
			this._chkUpper.CheckState = System.Windows.Forms.CheckState.Checked;
			this._chkUpper.Location = new System.Drawing.Point(11, 25);
			this._chkUpper.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this._chkUpper.Name = "_chkUpper";
			this._chkUpper.Size = new System.Drawing.Size(210, 21);
			this._chkUpper.TabIndex = 0;
			this._chkUpper.Text = "Ignore words in U&PPERCASE";
			this._chkUpper.UseVisualStyleBackColor = true;
			// 
			// _groupDictionaries
			// 
			this._groupDictionaries.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this._groupDictionaries.Controls.Add(this._btnUser);
			this._groupDictionaries.Controls.Add(this._tbUser);
			this._groupDictionaries.Controls.Add(this._chkMultiLingual);
			this._groupDictionaries.Controls.Add(this._cmbMain);
			this._groupDictionaries.Controls.Add(this.label2);
			this._groupDictionaries.Controls.Add(this.label1);
			this._groupDictionaries.Location = new System.Drawing.Point(8, 7);
			this._groupDictionaries.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this._groupDictionaries.Name = "_groupDictionaries";
			this._groupDictionaries.Padding = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this._groupDictionaries.Size = new System.Drawing.Size(507, 110);
			this._groupDictionaries.TabIndex = 0;
			this._groupDictionaries.TabStop = false;
			this._groupDictionaries.Text = "Spell Dictionaries";
			// 
			// _btnUser
			// 
			this._btnUser.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this._btnUser.Location = new System.Drawing.Point(451, 50);
			this._btnUser.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this._btnUser.Name = "_btnUser";
			this._btnUser.Size = new System.Drawing.Size(37, 25);
			this._btnUser.TabIndex = 4;
			this._btnUser.Text = "...";
			this._btnUser.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this._btnUser.UseVisualStyleBackColor = true;
			this._btnUser.Click += new System.EventHandler(this._btnUser_Click);
			// 
			// _tbUser
			// 
			this._tbUser.Location = new System.Drawing.Point(145, 50);
			this._tbUser.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this._tbUser.Name = "_tbUser";
			this._tbUser.Size = new System.Drawing.Size(300, 22);
			this._tbUser.TabIndex = 3;
			this._tbUser.TextChanged += new System.EventHandler(this._tbUser_TextChanged);
			this._tbUser.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this._tbUser_KeyPress);
			// 
			// _chkMultiLingual
			// 
			this._chkMultiLingual.AutoSize = true;
			this._chkMultiLingual.Checked = true;
			this._chkMultiLingual.CheckState = System.Windows.Forms.CheckState.Checked;
			this._chkMultiLingual.Location = new System.Drawing.Point(5, 85);
			this._chkMultiLingual.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this._chkMultiLingual.Name = "_chkMultiLingual";
			this._chkMultiLingual.Size = new System.Drawing.Size(362, 21);
			this._chkMultiLingual.TabIndex = 5;
			this._chkMultiLingual.Text = "Enable multi-&language checking for localized projects";
			this._chkMultiLingual.UseVisualStyleBackColor = true;
			// 
			// _cmbMain
			// 
			this._cmbMain.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._cmbMain.Location = new System.Drawing.Point(145, 22);
			this._cmbMain.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this._cmbMain.Name = "_cmbMain";
			this._cmbMain.Size = new System.Drawing.Size(343, 24);
			this._cmbMain.TabIndex = 1;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(3, 53);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(107, 17);
			this.label2.TabIndex = 2;
			this.label2.Text = "&User dictionary:";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(3, 25);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(107, 17);
			this.label1.TabIndex = 0;
			this.label1.Text = "Main &dictionary:";
			// 
			// tabFilesToCheck
			// 
			this.tabFilesToCheck.Controls.Add(this.propertyGrid1);
			this.tabFilesToCheck.Location = new System.Drawing.Point(4, 25);
			this.tabFilesToCheck.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this.tabFilesToCheck.Name = "tabFilesToCheck";
			this.tabFilesToCheck.Padding = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this.tabFilesToCheck.Size = new System.Drawing.Size(524, 462);
			this.tabFilesToCheck.TabIndex = 1;
			this.tabFilesToCheck.Text = "Files to check";
			this.tabFilesToCheck.UseVisualStyleBackColor = true;
			// 
			// propertyGrid1
			// 
			this.propertyGrid1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.propertyGrid1.Location = new System.Drawing.Point(3, 2);
			this.propertyGrid1.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this.propertyGrid1.Name = "propertyGrid1";
			this.propertyGrid1.PropertySort = System.Windows.Forms.PropertySort.NoSort;
			this.propertyGrid1.Size = new System.Drawing.Size(518, 458);
			this.propertyGrid1.TabIndex = 0;
			this.propertyGrid1.ToolbarVisible = false;
			// 
			// _btnCancel
			// 
			this._btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this._btnCancel.AutoSize = true;
			this._btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this._btnCancel.Location = new System.Drawing.Point(424, 503);
			this._btnCancel.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this._btnCancel.Name = "_btnCancel";
			this._btnCancel.Size = new System.Drawing.Size(95, 28);
			this._btnCancel.TabIndex = 6;
			this._btnCancel.Text = "&Cancel";
			this._btnCancel.UseVisualStyleBackColor = true;
			// 
			// _btnOK
			// 
			this._btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this._btnOK.AutoSize = true;
			this._btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this._btnOK.Location = new System.Drawing.Point(312, 503);
			this._btnOK.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this._btnOK.Name = "_btnOK";
			this._btnOK.Size = new System.Drawing.Size(95, 28);
			this._btnOK.TabIndex = 5;
			this._btnOK.Text = "&OK";
			this._btnOK.UseVisualStyleBackColor = true;
			this._btnOK.Click += new System.EventHandler(this._btnOK_Click);
			// 
			// _dlgOpenUserDict
			// 
			this._dlgOpenUserDict.Filter = "Text files (*.txt)|*.txt|All files (*.*)|*.*";
			// 
			// _btnReset
			// 
			this._btnReset.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this._btnReset.AutoSize = true;
			this._btnReset.Location = new System.Drawing.Point(183, 503);
			this._btnReset.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this._btnReset.Name = "_btnReset";
			this._btnReset.Size = new System.Drawing.Size(95, 28);
			this._btnReset.TabIndex = 4;
			this._btnReset.Text = "&Reset";
			this._btnReset.UseVisualStyleBackColor = true;
			this._btnReset.Click += new System.EventHandler(this._btnReset_Click);
			// 
			// OptionsForm
			// 
			this.AcceptButton = this._btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this._btnCancel;
			this.ClientSize = new System.Drawing.Size(532, 542);
			this.Controls.Add(this._btnReset);
			this.Controls.Add(this._btnCancel);
			this.Controls.Add(this._btnOK);
			this.Controls.Add(this.tabControl1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "OptionsForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "[PRODUCT] Options";
			this.Load += new System.EventHandler(this.OptionsForm_Load);
			this.tabControl1.ResumeLayout(false);
			this.tabCommon.ResumeLayout(false);
			this.tabCommon.PerformLayout();
			this._groupBuildOptions.ResumeLayout(false);
			this._groupBuildOptions.PerformLayout();
			this._groupOptions.ResumeLayout(false);
			this._groupOptions.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._numMaxSuggestions)).EndInit();
			this._groupDictionaries.ResumeLayout(false);
			this._groupDictionaries.PerformLayout();
			this.tabFilesToCheck.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	}
}
