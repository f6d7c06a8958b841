using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.Win32;

namespace C1.Win.LandeRo
{
	/// <summary>
	/// Options dialog. It edits a DlgSetting copy and applies it to the component only when OK is
	/// pressed. SetSpell must be called before the form loads, because Load dereferences m_spell.
	/// </summary>
	internal class OptionsDialog : System.Windows.Forms.Form
	{
		#region Dialog strings
		private const string OptionsTitle = "Options";
		private const string SpellSettingText = "Spell setting";
		private const string CustomDictionariesText = "Custom dictionaries";
		private const string SuggestText = "&Suggest corrections";
		private const string IgnoreUpperText = "Ignore words in &upper case";
		private const string IgnoreNumbersText = "Ignore words with &numbers";
		private const string IgnoreMixedText = "Ignore words in &mixed case";
		private const string FullPathText = "Full path:";
		private const string AddText = "&Add";
		private const string RemoveText = "&Remove";
		private const string OkText = "&OK";
		private const string CancelText = "&Cancel";

		/// <summary>
		/// Built-in captions used when the component does not supply its own UI strings. A language
		/// without its own constant for a control uses the English one.
		/// </summary>
		private const string SpanishOptions = "Ayuda";
		private const string SpanishSpellSetting = "Ajuste del encanto";
		private const string SpanishCustomDictionaries = "Diccionarios de encargo";
		private const string SpanishSuggest = "&Sugiera las correcciones";
		private const string SpanishIgnoreUpper = "No haga caso de las palabras en mayuscula";
		private const string SpanishIgnoreNumbers = "No haga caso de las palabras con numeros";
		private const string SpanishIgnoreMixed = "No haga caso de las palabras en caso mezclado";
		private const string SpanishFullPath = "Trayectoria llena:";
		private const string SpanishAdd = "&Añadir";
		private const string SpanishRemove = "&Quite";
		private const string SpanishCancel = "Ca&ncelar";

		private const string GermanOptions = "Optionen";
		private const string GermanSpellSetting = "Banneinstellung";
		private const string GermanCustomDictionaries = "Kundenspezifische Worterbucher";
		private const string GermanSuggest = "Schlagen Sie Korrekturen";
		private const string GermanIgnoreUpper = "Ignorieren Sie Worter in den Versalien";
		private const string GermanIgnoreNumbers = "Ignorieren Sie Worter mit Zahlen";
		private const string GermanIgnoreMixed = "Ignorieren Sie Worter in Mischfall";
		private const string GermanFullPath = "Voller Weg:";
		private const string GermanAdd = "Hinzufugen";
		private const string GermanRemove = "Entfernen Sie";
		private const string GermanCancel = "Abbrechen";

		private const string FrenchSpellSetting = "Arrangement de charme";
		private const string FrenchCustomDictionaries = "Dictionnaires faits sur commande";
		private const string FrenchSuggest = "Suggerez les corrections";
		private const string FrenchIgnoreUpper = "Ignorez les mots dans le haut de casse";
		private const string FrenchIgnoreNumbers = "Ignorez les mots avec des nombres";
		private const string FrenchIgnoreMixed = "Ignorez les mots dans le cas melange";
		private const string FrenchFullPath = "Plein chemin:";
		private const string FrenchAdd = "&Ajouter";
		private const string FrenchRemove = "Enlevez";
		private const string FrenchCancel = "Annuler";

		private const string DutchOptions = "Opties";
		private const string DutchSuggest = "Suggest corrections";
		private const string DutchAdd = "Toevoegen";
		private const string DutchCancel = "Annuleren";
		#endregion

		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tabPage1;
		private System.Windows.Forms.TabPage tabPage2;
		private System.Windows.Forms.Button addButton;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button removeButton;
		private System.Windows.Forms.CheckBox ckMixed;
		private System.Windows.Forms.CheckBox ckNumber;
		private System.Windows.Forms.CheckBox ckUpper;
		private System.Windows.Forms.CheckBox ckSuggest;
		private System.Windows.Forms.Button CancelBtn;
		private System.Windows.Forms.Button OkBtn;
		//interal variable to store all the setting
		//if user hits Ok, we transfer it to the spell component
		//no cancel, setting stays the same
		private DlgSetting m_setting;
		private C1.Win.LandeRo.LandeRo m_spell;
		private System.Windows.Forms.ListBox ckDictList;
		private System.Windows.Forms.TextBox tbPath;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		#region Main
		public OptionsDialog()
		{
			InitializeComponent();
		}
		//passing the spell component to the dialog
		public void SetSpell(LandeRo spellObj)
		{
			m_spell = spellObj;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion
		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabPage1 = new System.Windows.Forms.TabPage();
			this.ckMixed = new System.Windows.Forms.CheckBox();
			this.ckNumber = new System.Windows.Forms.CheckBox();
			this.ckUpper = new System.Windows.Forms.CheckBox();
			this.ckSuggest = new System.Windows.Forms.CheckBox();
			this.tabPage2 = new System.Windows.Forms.TabPage();
			this.ckDictList = new System.Windows.Forms.ListBox();
			this.tbPath = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.removeButton = new System.Windows.Forms.Button();
			this.addButton = new System.Windows.Forms.Button();
			this.CancelBtn = new System.Windows.Forms.Button();
			this.OkBtn = new System.Windows.Forms.Button();
			this.tabControl1.SuspendLayout();
			this.tabPage1.SuspendLayout();
			this.tabPage2.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.AddRange(new System.Windows.Forms.Control[] {
																						this.tabPage1,
																						this.tabPage2});
			this.tabControl1.Location = new System.Drawing.Point(8, 8);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(395, 200);
			this.tabControl1.TabIndex = 0;
			this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
			// 
			// tabPage1
			// 
			this.tabPage1.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.ckMixed,
																					this.ckNumber,
																					this.ckUpper,
																					this.ckSuggest});
			this.tabPage1.Location = new System.Drawing.Point(4, 22);
			this.tabPage1.Name = "tabPage1";
			this.tabPage1.Size = new System.Drawing.Size(387, 174);
			this.tabPage1.TabIndex = 0;
			this.tabPage1.Text = "Spell Setting";
			// 
			// ckMixed
			// 
			this.ckMixed.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ckMixed.Location = new System.Drawing.Point(8, 144);
			this.ckMixed.Name = "ckMixed";
			this.ckMixed.Size = new System.Drawing.Size(360, 16);
			this.ckMixed.TabIndex = 3;
			this.ckMixed.Text = "Ignore Words in &Mixed Case";
			this.ckMixed.CheckedChanged += new System.EventHandler(this.ckMixed_CheckedChanged);
			// 
			// ckNumber
			// 
			this.ckNumber.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ckNumber.Location = new System.Drawing.Point(8, 102);
			this.ckNumber.Name = "ckNumber";
			this.ckNumber.Size = new System.Drawing.Size(360, 16);
			this.ckNumber.TabIndex = 2;
			this.ckNumber.Text = "Ignore Words with &Numbers";
			this.ckNumber.CheckedChanged += new System.EventHandler(this.ckNumber_CheckedChanged);
			// 
			// ckUpper
			// 
			this.ckUpper.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ckUpper.Location = new System.Drawing.Point(8, 60);
			this.ckUpper.Name = "ckUpper";
			this.ckUpper.Size = new System.Drawing.Size(360, 16);
			this.ckUpper.TabIndex = 1;
			this.ckUpper.Text = "Ignore Words in &Upper Case";
			this.ckUpper.CheckedChanged += new System.EventHandler(this.ckUpper_CheckedChanged);
			// 
			// ckSuggest
			// 
			this.ckSuggest.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ckSuggest.Location = new System.Drawing.Point(8, 16);
			this.ckSuggest.Name = "ckSuggest";
			this.ckSuggest.Size = new System.Drawing.Size(360, 16);
			this.ckSuggest.TabIndex = 0;
			this.ckSuggest.Text = "&Suggest Corrections";
			this.ckSuggest.CheckedChanged += new System.EventHandler(this.ckSuggest_CheckedChanged);
			// 
			// tabPage2
			// 
			this.tabPage2.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.ckDictList,
																					this.tbPath,
																					this.label1,
																					this.removeButton,
																					this.addButton});
			this.tabPage2.Location = new System.Drawing.Point(4, 22);
			this.tabPage2.Name = "tabPage2";
			this.tabPage2.Size = new System.Drawing.Size(387, 174);
			this.tabPage2.TabIndex = 1;
			this.tabPage2.Text = "Custom Dictionaries";
			// 
			// ckDictList
			// 
			this.ckDictList.Location = new System.Drawing.Point(8, 8);
			this.ckDictList.Name = "ckDictList";
			this.ckDictList.Size = new System.Drawing.Size(240, 108);
			this.ckDictList.TabIndex = 5;
			this.ckDictList.SelectedIndexChanged += new System.EventHandler(this.ckDictList_SelectedIndexChanged);
			// 
			// tbPath
			// 
			this.tbPath.Location = new System.Drawing.Point(8, 144);
			this.tbPath.Name = "tbPath";
			this.tbPath.ReadOnly = true;
			this.tbPath.Size = new System.Drawing.Size(368, 20);
			this.tbPath.TabIndex = 4;
			this.tbPath.Text = "tbPath";
			// 
			// label1
			// 
			this.label1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label1.Location = new System.Drawing.Point(8, 128);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(368, 16);
			this.label1.TabIndex = 3;
			this.label1.Text = "Full Path:";
			// 
			// removeButton
			// 
			this.removeButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.removeButton.Location = new System.Drawing.Point(264, 40);
			this.removeButton.Name = "RmBtn";
			this.removeButton.Size = new System.Drawing.Size(112, 22);
			this.removeButton.TabIndex = 2;
			this.removeButton.Text = "&Remove...";
			this.removeButton.Click += new System.EventHandler(this.removeButton_Click);
			// 
			// addButton
			// 
			this.addButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.addButton.Location = new System.Drawing.Point(264, 8);
			this.addButton.Name = "AddBtn";
			this.addButton.Size = new System.Drawing.Size(112, 22);
			this.addButton.TabIndex = 1;
			this.addButton.Text = "&Add...";
			this.addButton.Click += new System.EventHandler(this.addButton_Click);
			// 
			// CancelBtn
			// 
			this.CancelBtn.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.CancelBtn.Location = new System.Drawing.Point(288, 216);
			this.CancelBtn.Name = "CancelBtn";
			this.CancelBtn.Size = new System.Drawing.Size(112, 22);
			this.CancelBtn.TabIndex = 1;
			this.CancelBtn.Text = CancelText;
			this.CancelBtn.Click += new System.EventHandler(this.CancelBtn_Click);
			// 
			// OkBtn
			// 
			this.OkBtn.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.OkBtn.Location = new System.Drawing.Point(160, 216);
			this.OkBtn.Name = "OkBtn";
			this.OkBtn.Size = new System.Drawing.Size(112, 22);
			this.OkBtn.TabIndex = 2;
			this.OkBtn.Text = "&OK";
			this.OkBtn.Click += new System.EventHandler(this.OkBtn_Click);
			// 
			// OptionDlg
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(409, 242);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.OkBtn,
																		  this.CancelBtn,
																		  this.tabControl1});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "OptionDlg";
			this.Text = "OptionDlg";
			this.Load += new System.EventHandler(this.OptionDlg_Load);
			this.tabControl1.ResumeLayout(false);
			this.tabPage1.ResumeLayout(false);
			this.tabPage2.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region OkBtn and CancelBtn
		/// <summary>
		/// Writes to the component only when the working copy differs from it. Settings are saved
		/// only for the fixed option mode, so an unchanged OK does no writing.
		/// </summary>
		private void OkBtn_Click(object sender, System.EventArgs e)
		{
			//check whether setting has been moidified
			if (!m_setting.Equals(m_spell))
			{
				m_setting.AssignTo(m_spell);
				//if spell check option setting dialog option setting is fixed,
				// need to save user's custom dictionaries
				//fixed->So Save setting.
				if (m_spell.IsOptionSettingFixed)
				{
					m_spell.SaveSettings();
				}
			}
			// Closing without setting DialogResult means callers cannot tell OK from Cancel by the
			// result.
			this.Close();
		}

		private void CancelBtn_Click(object sender, System.EventArgs e)
		{
			//no need to do anything, just close the form
			Close();
		}

		#endregion

		#region tabPage setting

		/// <summary>
		/// Order matters: stored settings are loaded into the component before it is copied into
		/// m_setting, so the dialog shows the saved values.
		/// </summary>
		private void OptionDlg_Load(object sender, System.EventArgs e)
		{
			this.Text = "Options";

			//if spell check option setting dialog option setting is fixed, 
			//need to load user's custom dictionaries
			//fixed->Load Now
			if (m_spell.IsOptionSettingFixed)
			{
				m_spell.LoadSettings();
			}
			//setting to original values
			m_setting = new DlgSetting(m_spell);
			// Setting the check boxes raises their CheckedChanged handlers. These write the same
			// values back into m_setting, so this step has no net effect.
			ckSuggest.Checked = m_setting.HasSuggest;
			ckUpper.Checked = m_setting.IgnoreUpper;
			ckNumber.Checked = m_setting.IgnoreNumber;
			ckMixed.Checked = m_setting.IgnoreMixed;

			foreach (DictionaryItem item in m_setting.CustomDictionaries)
			{
				// The list shows a display name built from each path. The list and
				// m_setting.CustomDictionaries must stay index-aligned, because the path box and
				// Remove look up entries by list index.
				ckDictList.Items.Add(LandeRoBase.FileNameFormatter.GetFileName(item.Item));
			}
			tbPath.Text = "";
			if (ckDictList.Items.Count > 0)
			{
				// Selecting the first entry raises SelectedIndexChanged, which fills the path box.
				ckDictList.SelectedIndex = 0;
			}
			// Captions are applied last, so they override the title set at the top of this method.
			ApplyDialogStrings();
		}

		private void ApplyDialogStrings()
		{
			// Component-supplied strings take precedence over every built-in language.
			if (m_spell.UseUIStrings)
			{
				this.Text = m_spell.UIStrings[UIStringsEnum.OOptions];
				tabControl1.TabPages[0].Text = m_spell.UIStrings[UIStringsEnum.OSpellSetting];
				tabControl1.TabPages[1].Text = m_spell.UIStrings[UIStringsEnum.OCustomDictionaries];
				ckSuggest.Text = m_spell.UIStrings[UIStringsEnum.OSuggestCorrections];
				ckUpper.Text = m_spell.UIStrings[UIStringsEnum.OIgnoreWordsInUpperCase];
				ckNumber.Text = m_spell.UIStrings[UIStringsEnum.OIgnoreWordsWithNumbers];
				ckMixed.Text = m_spell.UIStrings[UIStringsEnum.OIgnoreWordsInMixedCase];
				addButton.Text = m_spell.UIStrings[UIStringsEnum.OAdd];
				removeButton.Text = m_spell.UIStrings[UIStringsEnum.ORemove];
				OkBtn.Text = m_spell.UIStrings[UIStringsEnum.OOk];
				CancelBtn.Text = m_spell.UIStrings[UIStringsEnum.OCancel];
				label1.Text = m_spell.UIStrings[UIStringsEnum.OFullPath];
				return;
			}
			// A value that no case handles leaves the captions set in the designer.
			switch (m_spell.BadWordDialog)
			{
				case BadWordDialogEnum.EnglishDialog:
					this.Text = OptionsTitle;
					tabControl1.TabPages[0].Text = SpellSettingText;
					tabControl1.TabPages[1].Text = CustomDictionariesText;
					ckSuggest.Text = SuggestText;
					ckUpper.Text = IgnoreUpperText;
					ckNumber.Text = IgnoreNumbersText;
					ckMixed.Text = IgnoreMixedText;
					addButton.Text = AddText;
					removeButton.Text = RemoveText;
					OkBtn.Text = OkText;
					CancelBtn.Text = CancelText;
					label1.Text = FullPathText;
					break;
				case BadWordDialogEnum.SpanishDialog:
					this.Text = SpanishOptions;
					tabControl1.TabPages[0].Text = SpanishSpellSetting;
					tabControl1.TabPages[1].Text = SpanishCustomDictionaries;
					ckSuggest.Text = SpanishSuggest;
					ckUpper.Text = SpanishIgnoreUpper;
					ckNumber.Text = SpanishIgnoreNumbers;
					ckMixed.Text = SpanishIgnoreMixed;
					addButton.Text = SpanishAdd;
					removeButton.Text = SpanishRemove;
					OkBtn.Text = OkText;
					CancelBtn.Text = SpanishCancel;
					label1.Text = SpanishFullPath;
					break;
				case BadWordDialogEnum.GermanDialog:
					this.Text = GermanOptions;
					tabControl1.TabPages[0].Text = GermanSpellSetting;
					tabControl1.TabPages[1].Text = GermanCustomDictionaries;
					ckSuggest.Text = GermanSuggest;
					ckUpper.Text = GermanIgnoreUpper;
					ckNumber.Text = GermanIgnoreNumbers;
					ckMixed.Text = GermanIgnoreMixed;
					addButton.Text = GermanAdd;
					removeButton.Text = GermanRemove;
					OkBtn.Text = OkText;
					CancelBtn.Text = GermanCancel;
					label1.Text = GermanFullPath;
					break;
				case BadWordDialogEnum.FrenchDialog:
					// The French case reuses the English title. No French title constant exists.
					this.Text = OptionsTitle;
					tabControl1.TabPages[0].Text = FrenchSpellSetting;
					tabControl1.TabPages[1].Text = FrenchCustomDictionaries;
					ckSuggest.Text = FrenchSuggest;
					ckUpper.Text = FrenchIgnoreUpper;
					ckNumber.Text = FrenchIgnoreNumbers;
					ckMixed.Text = FrenchIgnoreMixed;
					addButton.Text = FrenchAdd;
					removeButton.Text = FrenchRemove;
					OkBtn.Text = OkText;
					CancelBtn.Text = FrenchCancel;
					label1.Text = FrenchFullPath;
					break;
				// The Dutch case has only a few translated strings and uses the English ones for
				// the rest.
				case BadWordDialogEnum.DutchDialog:
					this.Text = DutchOptions;
					tabControl1.TabPages[0].Text = SpellSettingText;
					tabControl1.TabPages[1].Text = CustomDictionariesText;
					ckSuggest.Text = DutchSuggest;
					ckUpper.Text = IgnoreUpperText;
					ckNumber.Text = IgnoreNumbersText;
					ckMixed.Text = IgnoreMixedText;
					addButton.Text = DutchAdd;
					removeButton.Text = RemoveText;
					OkBtn.Text = OkText;
					CancelBtn.Text = DutchCancel;
					label1.Text = FullPathText;
					break;
			}
		}

		private void ckDictList_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			int n = ckDictList.SelectedIndex;
			// A negative index means the list is empty or nothing is selected.
			if (n < 0)
			{
				//nothing is selected, it is empty
				tbPath.Text = "";
				return;
			}
			tbPath.Text = m_setting.CustomDictionaries[n].Item;
		}

		private void addButton_Click(object sender, System.EventArgs e)
		{
			OpenFileDialog fd = new OpenFileDialog();
			fd.Filter = "Text files (*.txt)|*.txt|All files (*.*)|*.*";
			if (fd.ShowDialog() == DialogResult.OK)
			{
				bool exist = false;
				// Paths are compared exactly, including case, so the same file under a different
				// case is added twice.
				for (int i = 0; i < m_setting.CustomDictionaries.Count && !exist; i++)
				{
					exist = (m_setting.CustomDictionaries[i].Item == fd.FileName);
				}
				if (!exist)
				{
					DictionaryItem item = new DictionaryItem();
					item.Checked = true;
					item.Item = fd.FileName;
					m_setting.CustomDictionaries.Add(item);
					// The item is added to the setting and to the list together, so their indexes
					// stay aligned.
					int index = ckDictList.Items.Add(LandeRoBase.FileNameFormatter.GetFileName(item.Item));
					// The new entry is auto-selected only when nothing was selected before.
					if (ckDictList.SelectedIndex == -1)
					{
						ckDictList.SelectedIndex = index;
					}
				}
			}
		}

		private void removeButton_Click(object sender, System.EventArgs e)
		{
			if (ckDictList.SelectedIndex < 0)
			{
				//nothing is selected
				return;
			}
			int n = ckDictList.SelectedIndex;
			// The entry is removed from both the setting and the list at the same index to keep
			// them aligned.
			m_setting.CustomDictionaries.RemoveAt(n);
			ckDictList.Items.RemoveAt(n);
			if (ckDictList.Items.Count > 0)
			{
				// Keeps the selection at the same position, or moves it to the new last entry. For
				// example, removing index 2 of 3 selects index 1.
				ckDictList.SelectedIndex = n < ckDictList.Items.Count ? n : ckDictList.Items.Count - 1;
			}
		}

		private void ckUpper_CheckedChanged(object sender, System.EventArgs e)
		{
			m_setting.IgnoreUpper = ckUpper.Checked;
		}

		private void ckNumber_CheckedChanged(object sender, System.EventArgs e)
		{
			m_setting.IgnoreNumber = ckNumber.Checked;
		}

		private void ckMixed_CheckedChanged(object sender, System.EventArgs e)
		{
			m_setting.IgnoreMixed = ckMixed.Checked;
		}

		private void ckSuggest_CheckedChanged(object sender, System.EventArgs e)
		{
			m_setting.HasSuggest = ckSuggest.Checked;
		}

		private void tabControl1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
		}
		#endregion

	}
}
