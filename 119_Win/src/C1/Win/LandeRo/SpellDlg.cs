/*
 * Shows one word that the owning LandeRo control flagged, lists suggestions for it and lets the
 * user ignore it, add it to a custom dictionary, change it, change every occurrence or cancel the
 * check. Load and each Activated call InitDialog, which copies the control's title, font,
 * position, dictionaries, button visibility and captions into the form; Activated then calls
 * LoadSuggestions. Suggestions come from a chain of LoadSuggestions events (Swap, Drop, Dupe,
 * Add), handled only between Activated and Deactivate. The ignore, ignore-all, add, cancel and
 * change-all buttons, and change outside watch-window mode, first raise DialogAction through
 * FireDialogActionEvent. They then write results into the control's fields and close. SetSpellCtrl
 * must be called before the form is shown, because InitDialog reads _spellCtrl without a null
 * check.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;

namespace C1.Win.LandeRo
{
	/// <summary>
	/// Summary description for SpellDlg.
	/// </summary>
	internal partial class SpellDlg : System.Windows.Forms.Form
	{
		/// <summary>
		/// Strings are grouped by a one-letter prefix, and each group is picked by the matching
		/// BadWordDialog case in SetDialogCaptions and DialogWordFound: E with EnglishDialog, S
		/// with SpanishDialog, G with GermanDialog, F with FrenchDialog and D with DutchDialog. An
		/// ampersand marks the next letter as the control's access key.
		/// </summary>
		private const string E_NOSUGGESTIONS = "(No Suggestion)";
		private const string E_NOTFOUND = "Changed Word Not Found";
		/// <summary>
		/// The \n breaks the yes/no question that DialogWordFound shows into two lines.
		/// </summary>
		private const string E_NOTFOUNDA = "The changed word was not found in the Main or Custom dictionaries.\nDo you want to use it anyway?";
		private const string E_NOTINDIC = "Not in Dictionary:";
		private const string E_SUGGESTIONS = "Suggestions:";
		private const string E_ADDWORDSTO = "Add Words To:";
		private const string E_IGNORE = "&Ignore";
		private const string E_IGNOREALL = "I&gnore All";
		private const string E_ADD = "&Add";
		private const string E_CHANGE = "&Change";
		private const string E_CHANGEALL = "C&hange All";
		private const string E_CANCEL = "Ca&ncel";
		private const string E_OPTIONS = "&Options...";
		private const string E_HELP = "Hel&p";
		/// <summary>
		/// InitDialog compares the control's title with this value to decide whether
		/// SetDialogCaptions may replace the title with a localized one.
		/// </summary>
		private const string E_SPELLINGCHECK = "Spelling Check";

		private const string S_SPELLINGCHECK = "Ortografia";
		private const string S_NOTINDIC = "No en Diccionario:";
		private const string S_SUGGESTIONS = "Sugerencias:";
		private const string S_ADDWORDSTO = "Escribir a:";
		private const string S_IGNORE = "&Ignorar";
		private const string S_IGNOREALL = "I&gnorar todo";
		private const string S_ADD = "&Añadir";
		private const string S_CHANGE = "&Cambiar";
		private const string S_CHANGEALL = "Cam&biar todo";
		private const string S_CANCEL = "Ca&ncelar";
		private const string S_OPTIONS = "&Opciones...";
		private const string S_HELP = "A&yuda";
		private const string S_NOSUGGESTIONS = "(Sin Sugerencias)";
		private const string S_NOTFOUND = "Cambio de Palabra No Encontrado";
		private const string S_NOTFOUNDA = "La palabra remplazada no fue encontrada en el diccionario principal ni en el del usuario.\n¿Quiere usarla de todos modos?";
		
		private const string G_SPELLINGCHECK = "Nicht im Wörterbuch";
		private const string G_NOTINDIC = "Nicht im Wörterbuch:";
		private const string G_SUGGESTIONS = "Vorschläge:";
		private const string G_ADDWORDSTO = "Speichern unter:";
		private const string G_IGNORE = "Ni&cht ändern";
		private const string G_IGNOREALL = "Ni&e ändern";
		private const string G_ADD = "&Hinzufügen";
		private const string G_CHANGE = "Än&dern";
		private const string G_CHANGEALL = "&Immer än&dern";
		private const string G_CANCEL = "Abbrechen";
		private const string G_OPTIONS = "&Optionen...";
		private const string G_HELP = "He&lfen";
		private const string G_NOSUGGESTIONS = "(Keine Vorschläge)";
		private const string G_NOTFOUND = "Geändertes Wort nicht gefunden";
		private const string G_NOTFOUNDA = "Das geänderte Wort wurde weder im Hauptwörterbuch noch um Benutzerwörterbuch gefunden. \nMöchten Sie es dennoch verwenden?";
		private const string F_SPELLINGCHECK = "Absent du dictionnaire";
		private const string F_NOTINDIC = "Absent du &dictionnaire:";
		private const string F_SUGGESTIONS = "Suggestions:";
		private const string F_ADDWORDSTO = "Enregistrer sous:";
		private const string F_IGNORE = "&Ignorer";
		private const string F_IGNOREALL = "Ignorer &tout";
		private const string F_ADD = "&Ajouter";
		private const string F_CHANGE = "&Remplacer";
		private const string F_CHANGEALL = "&Remplacer tout";
		private const string F_CANCEL = "Annuler";
		private const string F_OPTIONS = "&Options...";
		private const string F_HELP = "Ai&de";
		private const string F_NOSUGGESTIONS = "(Pas de Suggestion)";
		private const string F_NOTFOUND = "Absent du dictionnaire";
		private const string F_NOTFOUNDA = "Le mot n'a pas ete trouve dans les dictionnaires.\nVoulez vous neanmoins l'utiliser?";

		private const string D_NOSUGGESTIONS = "(Geen suggestie)";
		private const string D_NOTFOUND = "Gewijzigd woord is niet gevonden";
		private const string D_NOTFOUNDA = "Het gewijzigde woord is niet gevonden in het hoofd of gebruikers.\nWilt U het alsnog gebruiken??";
		private const string D_NOTINDIC = "Niet in het woordenboek:";
		private const string D_SUGGESTIONS = "Suggesties:";
		private const string D_ADDWORDSTO = "Woorden toevoegen aan:";
		private const string D_IGNORE = "Negeren";
		private const string D_IGNOREALL = "Alles negeren";
		private const string D_ADD = "Toevoegen";
		private const string D_CHANGE = "Veranderen";
		private const string D_CHANGEALL = "Alles veranderen";
		private const string D_CANCEL = "Annuleren";
		private const string D_OPTIONS = "Opties...";
		private const string D_HELP = "Help";
		private const string D_SPELLINGCHECK = "Controleren spelling";
		
	
		private System.Windows.Forms.Label label1;
		internal System.Windows.Forms.TextBox wordTextBox;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.CheckBox sugCheckBox;
		internal System.Windows.Forms.ListBox sugListBox;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.ComboBox addWordComb;
		private System.Windows.Forms.Button ignoreButton;
		private System.Windows.Forms.Button ignoreAllButton;
		private System.Windows.Forms.Button addButton;
		private System.Windows.Forms.Button changeButton;
		private System.Windows.Forms.Button changeAllButton;
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.Button optionsButton;
		private System.Windows.Forms.Button helpButton;
		
		/// <summary>
		/// Owning control, set by SetSpellCtrl; the dialog reads its settings and reports every
		/// user decision back through its fields and methods.
		/// </summary>
		private LandeRo _spellCtrl;
		/// <summary>
		/// True when the control's suggestion list was non-empty after the last LoadSuggestions; it
		/// stops the no-suggestion placeholder from being copied into the word box.
		/// </summary>
		private bool _hasSuggestions;
		/// <summary>
		/// Set once a change or change-all has been applied; the next Change or Change All click
		/// then only closes the form.
		/// </summary>
		private bool _isDialogClose;
		/// <summary>
		/// Cleared while InitDialog runs, so events raised by setting controls from code (such as
		/// the combo's SelectedIndexChanged) return early instead of writing back to the control.
		/// </summary>
		private bool _isReady;
		/// <summary>
		/// True until the first LoadSuggestions call, which raises BadWord exactly once per dialog
		/// instance.
		/// </summary>
		private bool _isFromInit;
		/// <summary>
		/// Set when the control's title equals E_SPELLINGCHECK; only then does SetDialogCaptions
		/// replace the title with a language constant.
		/// </summary>
		private bool _isTitleDefault;
		/// <summary>
		/// Starts true; set false by the actions that accept or change the word, and set true again
		/// by Cancel.
		/// </summary>
		private bool _isCancellBtnClicked;
		/// <summary>
		/// Result of the last ChangeButtonMouseDownHandle: true when the action was vetoed or the
		/// user declined an unknown word, which keeps the dialog open.
		/// </summary>
		private bool _isChangeStopped;
		
		#region private members
		/// <summary>
		/// Backing delegate for LoadSuggestionsEvent.
		/// </summary>
		private LoadSuggestionsEventHandler onLoadSuggestions;
		#endregion
		public SpellDlg()
		{
			
			
			//
			// Required for Windows Form Designer support
			//
			this.InitializeComponent();
			// _isFromInit starts true here, so the first LoadSuggestions raises BadWord.
			_hasSuggestions = false;
			wordTextBox.HideSelection = false;
			_isDialogClose = false;
			_isReady = false;
			_isFromInit = true;
			_isTitleDefault = false;
			_isCancellBtnClicked = true;
		}

		/// <summary>
		/// Must run before the form is shown: Load, Activated and nearly all handlers dereference
		/// _spellCtrl.
		/// </summary>
		public void SetSpellCtrl(LandeRo spell)
		{
			_spellCtrl = spell;

		}

		#region event handle method
		/// <summary>
		/// Subscribers go onto the private delegate; Activated adds LoadSuggestionsHandle and
		/// Deactivate removes it.
		/// </summary>
		internal event LoadSuggestionsEventHandler LoadSuggestionsEvent {
			add { onLoadSuggestions += value; }
			remove { onLoadSuggestions-= value; }
		}
		#endregion
		
		#region on event methods
		/// <summary>
		/// Raised synchronously; with no subscriber nothing runs, so the suggestion chain only
		/// works while the dialog is active.
		/// </summary>
		internal virtual void OnLoadSuggestions(LoadSuggestionsEventArgs e) {
			if (onLoadSuggestions != null)
				onLoadSuggestions(this, e);
		}
		#endregion
		#region Clean up any resources being used.
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}
		#endregion
		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.changeButton = new System.Windows.Forms.Button();
			this.addButton = new System.Windows.Forms.Button();
			this.helpButton = new System.Windows.Forms.Button();
			this.changeAllButton = new System.Windows.Forms.Button();
			this.sugListBox = new System.Windows.Forms.ListBox();
			this.sugCheckBox = new System.Windows.Forms.CheckBox();
			this.addWordComb = new System.Windows.Forms.ComboBox();
			this.optionsButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.ignoreAllButton = new System.Windows.Forms.Button();
			this.ignoreButton = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.wordTextBox = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// changeButton
			// 
			this.changeButton.Location = new System.Drawing.Point(288, 120);
			this.changeButton.Name = "changeButton";
			this.changeButton.Size = new System.Drawing.Size(120, 24);
			this.changeButton.TabIndex = 7;
			this.changeButton.Text = SpellDlg.E_CHANGE;//"&Change";
			this.changeButton.Click += new System.EventHandler(this.changeButton_Click);
			this.changeButton.MouseDown += new System.Windows.Forms.MouseEventHandler(this.changeButton_MouseDown);
			// 
			// addButton
			// 
			this.addButton.Location = new System.Drawing.Point(288, 56);
			this.addButton.Name = "addButton";
			this.addButton.Size = new System.Drawing.Size(120, 24);
			this.addButton.TabIndex = 7;
			this.addButton.Text = SpellDlg.E_ADD;//"&Add";
			this.addButton.Click += new System.EventHandler(this.addButton_Click);
			// 
			// helpButton
			// 
			this.helpButton.Location = new System.Drawing.Point(288, 256);
			this.helpButton.Name = "helpButton";
			this.helpButton.Size = new System.Drawing.Size(120, 24);
			this.helpButton.TabIndex = 7;
			this.helpButton.Text = SpellDlg.E_HELP;//"Hel&p";
			this.helpButton.Click += new System.EventHandler(this.helpButton_Click);
			// 
			// changeAllButton
			// 
			this.changeAllButton.Location = new System.Drawing.Point(288, 144);
			this.changeAllButton.Name = "changeAllButton";
			this.changeAllButton.Size = new System.Drawing.Size(120, 24);
			this.changeAllButton.TabIndex = 7;
			this.changeAllButton.Text = "Chang&e All";
			this.changeAllButton.Click += new System.EventHandler(this.changeAllButton_Click);
			this.changeAllButton.MouseDown += new System.Windows.Forms.MouseEventHandler(this.changeAllButton_MouseDown);
			// 
			// sugListBox
			// 
			this.sugListBox.Location = new System.Drawing.Point(8, 96);
			this.sugListBox.Name = "sugListBox";
			this.sugListBox.Size = new System.Drawing.Size(240, 121);
			this.sugListBox.TabIndex = 4;
			this.sugListBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.sugListBox_MouseDown);
			this.sugListBox.SelectedIndexChanged += new System.EventHandler(this.sugListBox_SelectedIndexChanged);
			this.sugListBox.DoubleClick += new System.EventHandler(this.sugListBox_DoubleClick);
			// 
			// sugCheckBox
			// 
			this.sugCheckBox.Location = new System.Drawing.Point(235, 80);
			this.sugCheckBox.Name = "sugCheckBox";
			this.sugCheckBox.Size = new System.Drawing.Size(16, 16);
			this.sugCheckBox.TabIndex = 3;
			this.sugCheckBox.Text = "checkBox1";
			this.sugCheckBox.Click += new System.EventHandler(this.sugCheckBox_Click);
			this.sugCheckBox.CheckedChanged += new System.EventHandler(this.sugCheckBox_CheckedChanged);
			// 
			// addWordComb
			// 
			this.addWordComb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.addWordComb.DropDownWidth = 240;
			this.addWordComb.Location = new System.Drawing.Point(8, 256);
			this.addWordComb.MaxDropDownItems = 5;
			this.addWordComb.Name = "addWordComb";
			this.addWordComb.Size = new System.Drawing.Size(240, 21);
			this.addWordComb.TabIndex = 6;
			this.addWordComb.SelectedIndexChanged += new System.EventHandler(this.addWordComb_SelectedIndexChanged);
			// 
			// optionsButton
			// 
			this.optionsButton.Location = new System.Drawing.Point(288, 232);
			this.optionsButton.Name = "optionsButton";
			this.optionsButton.Size = new System.Drawing.Size(120, 24);
			this.optionsButton.TabIndex = 7;
			this.optionsButton.Text = "&Options...";
			this.optionsButton.Click += new System.EventHandler(this.optionsButton_Click);
			// 
			// cancelButton
			// 
			this.cancelButton.Location = new System.Drawing.Point(288, 168);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(120, 24);
			this.cancelButton.TabIndex = 7;
			this.cancelButton.Text = SpellDlg.E_CANCEL;//"Ca&ncel";
			this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
			// 
			// ignoreAllButton
			// 
			this.ignoreAllButton.Location = new System.Drawing.Point(288, 32);
			this.ignoreAllButton.Name = "ignoreAllButton";
			this.ignoreAllButton.Size = new System.Drawing.Size(120, 24);
			this.ignoreAllButton.TabIndex = 7;
			this.ignoreAllButton.Text = SpellDlg.E_IGNOREALL;//"I&gnore All";
			this.ignoreAllButton.Click += new System.EventHandler(this.ignoreAllButton_Click);
			// 
			// ignoreButton
			// 
			this.ignoreButton.Location = new System.Drawing.Point(288, 8);
			this.ignoreButton.Name = "ignoreButton";
			this.ignoreButton.Size = new System.Drawing.Size(120, 24);
			this.ignoreButton.TabIndex = 7;
			this.ignoreButton.Text = SpellDlg.E_IGNORE;//"&Ignore";
			this.ignoreButton.Click += new System.EventHandler(this.ignoreButton_Click);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(176, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = SpellDlg.E_NOTINDIC;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 80);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(160, 16);
			this.label2.TabIndex = 2;
			this.label2.Text = "Suggestions:";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(8, 240);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(128, 16);
			this.label3.TabIndex = 5;
			this.label3.Text = SpellDlg.E_ADDWORDSTO;
			// 
			// wordTextBox
			// 
			this.wordTextBox.Location = new System.Drawing.Point(8, 24);
			this.wordTextBox.Name = "wordTextBox";
			this.wordTextBox.Size = new System.Drawing.Size(240, 20);
			this.wordTextBox.TabIndex = 1;
			this.wordTextBox.Text = "textBox1";
			this.wordTextBox.TextChanged += new System.EventHandler(this.wordTextBox_TextChanged);
			// 
			// SpellDlg
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(436, 295);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.helpButton,
																		  this.optionsButton,
																		  this.cancelButton,
																		  this.changeAllButton,
																		  this.changeButton,
																		  this.addButton,
																		  this.ignoreAllButton,
																		  this.ignoreButton,
																		  this.addWordComb,
																		  this.label3,
																		  this.sugListBox,
																		  this.sugCheckBox,
																		  this.label2,
																		  this.wordTextBox,
																		  this.label1});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "SpellDlg";
			this.Text = "Form1";
			this.TopMost = true;
			this.Closing += new System.ComponentModel.CancelEventHandler(this.SpellDlg_Closing);
			this.Load += new System.EventHandler(this.SpellDlg_Load);
			this.Closed += new System.EventHandler(this.SpellDlg_Closed);
			this.Activated += new System.EventHandler(this.SpellDlg_Activated);
			this.Deactivate += new System.EventHandler(this.SpellDlg_Deactivate);
			this.ResumeLayout(false);

		}
		#endregion

		
		/// <summary>
		/// Rebuilds the whole form from the control's state; it runs on Load and again on every
		/// Activated.
		/// </summary>
		internal void InitDialog()
		{
			
			// Blocks user-action handlers while controls are set from code below.
			_isReady = false;

			this.Text = _spellCtrl.m_dialogTitle;
			if (this.Text == SpellDlg.E_SPELLINGCHECK)
				_isTitleDefault = true;

			this.Font = _spellCtrl.m_dialogFont;
			// A position of (0, 0) is taken to mean none was set, so the form is centered; any
			// other point is used as its location.
			if (_spellCtrl.m_dialogPosition == new Point(0, 0))
			{
				this.StartPosition = FormStartPosition.CenterScreen;
			}
			else
			{
				this.Location = _spellCtrl.m_dialogPosition;
			}
			wordTextBox.HideSelection = false;
			wordTextBox.Text = _spellCtrl.m_curSearchWord;
			wordTextBox.SelectAll();
			wordTextBox.Focus();
			
			// Disabled after the text is set, because assigning wordTextBox.Text fires
			// wordTextBox_TextChanged, which enables both buttons; they stay off until the user
			// edits the word or clicks a suggestion.
			changeButton.Enabled = false;
			changeAllButton.Enabled = false;

			if (_spellCtrl.m_isFromWatchWindow) 
			{
				changeAllButton.Text = "A&utoComplete";
			}

			if (_spellCtrl.AddBtnVisible)
			{
				addButton.Visible = true;
				// With at least one custom dictionary, Add and the combo are enabled. The combo is
				// filled only while it is empty, so a later InitDialog from Activated does not
				// duplicate entries.
				if (_spellCtrl.m_custDictNum > 0) 
				{
					addButton.Enabled = true;
					addWordComb.Enabled = true;
					if (addWordComb.Items.Count == 0)
					{
						for (int i = 0; i < _spellCtrl.m_custDictNum; i++)
						{
							string fileName = _spellCtrl.m_customDictFile[i];
							if (_spellCtrl.UseFileNameInComb)
								fileName = util.GetFileNameFromPath(fileName);

							// Blank entries are kept as empty items, so combo indices stay in line
							// with custom dictionary numbers when some file names are blank.
							if (fileName.Trim() != "")
								addWordComb.Items.Add(fileName);
							else
								addWordComb.Items.Add("");
						}
						// Lets the drop-down show every dictionary without a scroll bar.
						addWordComb.MaxDropDownItems = addWordComb.Items.Count;
					}
					// WhichCustomDict is 1-based and the combo index is 0-based: WhichCustomDict 2
					// selects the second entry. Because _isReady is false here, the combo's
					// handler does not write the value back.
					addWordComb.SelectedIndex = _spellCtrl.WhichCustomDict - 1;
				}
				else 
				{
					addButton.Enabled = false;
					addWordComb.Enabled = false;
					// No custom dictionaries, so adding is disabled and the combo shows nothing.
					addWordComb.Text = "";
				}
			} 
			else 
			{
				addButton.Visible = false;
			}

			if (_spellCtrl.OptionBtnVisible) 
			{
				if (_spellCtrl.OptionBtnCaption.Trim() != "")
					optionsButton.Text = _spellCtrl.OptionBtnCaption;
				optionsButton.Visible = true;
			} 
			else 
			{
				optionsButton.Visible = false;
			}
			if (_spellCtrl.HelpBtnVisible) 
			{
				helpButton.Visible = true;
			} 
			else 
			{
				helpButton.Visible = false;
			}
			// Runs after the button setup above, so the text it assigns is the text that shows.
			SetDialogCaptions();	
		
			// Setting Checked from code does not raise Click, so sugCheckBox_Click does not reload
			// suggestions here.
			if (_spellCtrl.m_suggestion)
			{
				sugCheckBox.Checked = true;
			}
			else
			{
				sugCheckBox.Checked = false;
			}

			this.Invalidate();
			
			// From here on, user-action handlers act on clicks.
			_isReady = true;
		}

		/// <summary>
		/// Replaces the list with one localized placeholder item and disables Change and Change
		/// All. The E_ constant is used as the localizer key.
		/// </summary>
		private void CancelLoadSuggestions()
		{
			sugListBox.Items.Clear();
			sugListBox.Items.Add(C1.Util.Localization.C1Localizer.GetString(E_NOSUGGESTIONS));
			changeButton.Enabled = false;
			changeAllButton.Enabled = false;
		}

		/// <summary>
		/// Outside watch-window mode it clears the control's suggestion list and, if the box is
		/// checked, regenerates it through the event chain. In watch-window mode it shows the list
		/// the control already holds, if m_suggestion is set. It then sets _hasSuggestions from the
		/// list count and falls back to the placeholder when there is nothing to show.
		/// </summary>
		private void LoadSuggestions()
		{
			// Keeps the list alphabetical whatever order the generators produce.
			sugListBox.Sorted = true;
			sugListBox.Items.Clear();
			if (!_spellCtrl.m_isFromWatchWindow)
			{
				// Drops the previous word's suggestions before any are generated for the current
				// one.
				_spellCtrl.m_vSuggestion.Clear();
				
				if (sugCheckBox.Checked)
				{
					FillSuggestionsArray();
				}
			}
			else
			{
				if (_spellCtrl.m_suggestion)
				{
					if (_spellCtrl.m_vSuggestion.Count > 0)
					{
						foreach (string suggestion in _spellCtrl.m_vSuggestion)
							sugListBox.Items.Add(suggestion);
					}
					else
					{
						CancelLoadSuggestions();
					}
				}
			}
				
			if (_spellCtrl.m_vSuggestion.Count > 0)
			{
				_hasSuggestions = true;
			}
			else
			{
				_hasSuggestions = false;
			}
			// With no suggestions or the box unchecked, the placeholder is shown and the method
			// returns, but the first call still raises BadWord.
			if (!_hasSuggestions || !sugCheckBox.Checked)
			{
				CancelLoadSuggestions();
				if (_isFromInit)
				{
					_isFromInit = false;
					BadWordEventArgs be1 = new BadWordEventArgs(BadWordProblemEnum.NotInDict);
					_spellCtrl.OnBadWord(be1);
				}
				return;
			}

			// The same one-time BadWord as on the early-return path, so the control is told
			// exactly once whichever branch runs.
			if (_isFromInit)
			{
				_isFromInit = false;
				BadWordEventArgs be = new BadWordEventArgs(BadWordProblemEnum.NotInDict);
				_spellCtrl.OnBadWord(be);
			}
			
		}
		/// <summary>
		/// Copies the selected suggestion into the word box and enables both change buttons.
		/// _hasSuggestions keeps the placeholder item from being copied as a word.
		/// </summary>
		private void sugListBox_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (!_isReady)
				return;
			if (sugListBox.SelectedIndex >= 0 && _hasSuggestions)
			{
				changeButton.Enabled = true;
				changeAllButton.Enabled = true;
				wordTextBox.HideSelection = true;
				wordTextBox.Text = sugListBox.Items[sugListBox.SelectedIndex].ToString();
			}
		}
		#region suggestion event methods
		/// <summary>
		/// Build the array of suggestions
		/// </summary>
		private void FillSuggestionsArray()
		{
			// The chain runs synchronously inside OnLoadSuggestions, and only if
			// LoadSuggestionsHandle is subscribed, which is true between Activated and Deactivate.
			_spellCtrl.m_vSuggestion.Clear();
			LoadSuggestionsEventArgs lse = new LoadSuggestionsEventArgs(SuggestionsMethodEnum.Swap);
			OnLoadSuggestions(lse);
			// force suggestion checkbox and enable listbox
			sugCheckBox.Checked = true;
		}

		/// <summary>
		/// Each stage runs one LandeRo generator on the current search word and then raises the
		/// next stage, nesting four calls deep: Swap, then Drop, Dupe and Add. Every stage after
		/// Swap checks m_bSuggestionCancel first, so setting it stops the rest of the chain. Other
		/// subscribers of LoadSuggestionsEvent receive each stage as it is raised.
		/// </summary>
		private void LoadSuggestionsHandle(object sender, LoadSuggestionsEventArgs e)
		{
			switch (e.SugMethod)
			{
				case SuggestionsMethodEnum.Swap:
					_spellCtrl.SwapChar(_spellCtrl.m_curSearchWord);
					LoadSuggestionsEventArgs lse1 = new LoadSuggestionsEventArgs(SuggestionsMethodEnum.Drop);
					OnLoadSuggestions(lse1);
					break;
				case SuggestionsMethodEnum.Drop:
					if (_spellCtrl.m_bSuggestionCancel)
						return;
					_spellCtrl.DropChar(_spellCtrl.m_curSearchWord);
					LoadSuggestionsEventArgs lse2 = new LoadSuggestionsEventArgs(SuggestionsMethodEnum.Dupe);
					OnLoadSuggestions(lse2);
					break;
				case SuggestionsMethodEnum.Dupe:
					if (_spellCtrl.m_bSuggestionCancel)
						return;
					_spellCtrl.DupeChar(_spellCtrl.m_curSearchWord);
					LoadSuggestionsEventArgs lse3 = new LoadSuggestionsEventArgs(SuggestionsMethodEnum.Add);
					OnLoadSuggestions(lse3);
					break;
				case SuggestionsMethodEnum.Add:
					if (_spellCtrl.m_bSuggestionCancel)
						return;
					_spellCtrl.AddChar(_spellCtrl.m_curSearchWord);
					// Add is the last stage, so the default cursor is restored here.
					this.Cursor = Cursors.Default;
					break;
				default:
					break;
			}
		}
		#endregion

		private void SpellDlg_Activated(object sender, System.EventArgs e)
		{
			// Paired with the removal in SpellDlg_Deactivate, so the handler is attached while the
			// dialog is active.
			LoadSuggestionsEvent += new LoadSuggestionsEventHandler(LoadSuggestionsHandle);

			// Activated re-runs InitDialog after Load has run it, so every return from the options
			// dialog or another window rebuilds captions and reloads suggestions, while the text
			// in the word box is kept.
			string editedWord = wordTextBox.Text;
			this.InitDialog();
			wordTextBox.Text = editedWord;
			// Regenerates suggestions for the control's current search word, not for the edited
			// text kept in the box.
			LoadSuggestions();
		}
		

		/// <summary>
		/// With UseUIStrings, all text comes from m_uiStrs indexed by UIStringsEnum, and the title
		/// is always replaced. Otherwise the BadWordDialog value picks a group of constants, and
		/// the title is replaced only when _isTitleDefault is set, so a custom title is kept. A
		/// value with no case here leaves all text unchanged.
		/// </summary>
		private void SetDialogCaptions()
		{
			if (_spellCtrl.UseUIStrings)
			{
				label1.Text = _spellCtrl.m_uiStrs[UIStringsEnum.SNotInDictionary];
				label2.Text = _spellCtrl.m_uiStrs[UIStringsEnum.SSuggestions];
				label3.Text = _spellCtrl.m_uiStrs[UIStringsEnum.SAddWordsTo];
				ignoreButton.Text = _spellCtrl.m_uiStrs[UIStringsEnum.SIgnore];
				ignoreAllButton.Text = _spellCtrl.m_uiStrs[UIStringsEnum.SIgnoreAll];
				addButton.Text = _spellCtrl.m_uiStrs[UIStringsEnum.SAdd];
				changeButton.Text = _spellCtrl.m_uiStrs[UIStringsEnum.SChange];
				changeAllButton.Text = _spellCtrl.m_uiStrs[UIStringsEnum.SChangeAll];
				cancelButton.Text = _spellCtrl.m_uiStrs[UIStringsEnum.SCancel];
				optionsButton.Text = _spellCtrl.m_uiStrs[UIStringsEnum.SOptions];
				helpButton.Text = _spellCtrl.m_uiStrs[UIStringsEnum.SHelp];
				this.Text = _spellCtrl.m_uiStrs[UIStringsEnum.SSpellingCheck];
			}
			else
			{
				switch (_spellCtrl.BadWordDialog)
				{
					case BadWordDialogEnum.EnglishDialog:
						label1.Text = SpellDlg.E_NOTINDIC;
						label2.Text = "Suggestions:";
						label3.Text = SpellDlg.E_ADDWORDSTO;
						ignoreButton.Text = SpellDlg.E_IGNORE;
						ignoreAllButton.Text = SpellDlg.E_IGNOREALL;
						addButton.Text = SpellDlg.E_ADD;
						changeButton.Text = SpellDlg.E_CHANGE;
						changeAllButton.Text = SpellDlg.E_CHANGEALL;
						cancelButton.Text = SpellDlg.E_CANCEL;
						optionsButton.Text = "&Options...";
						helpButton.Text = SpellDlg.E_HELP;
						if (_isTitleDefault)
						{
							this.Text = SpellDlg.E_SPELLINGCHECK;
							_isTitleDefault = true;
						}
						break;
					case BadWordDialogEnum.SpanishDialog:
						label1.Text = SpellDlg.S_NOTINDIC;
						label2.Text = SpellDlg.S_SUGGESTIONS;
						label3.Text = SpellDlg.S_ADDWORDSTO;
						ignoreButton.Text = SpellDlg.S_IGNORE;
						ignoreAllButton.Text = SpellDlg.S_IGNOREALL;
						addButton.Text = SpellDlg.S_ADD;
						changeButton.Text = SpellDlg.S_CHANGE;
						changeAllButton.Text = SpellDlg.S_CHANGEALL;
						cancelButton.Text = SpellDlg.S_CANCEL;
						optionsButton.Text = SpellDlg.S_OPTIONS;
						helpButton.Text = SpellDlg.S_HELP;
						if (_isTitleDefault)
						{
							this.Text = SpellDlg.S_SPELLINGCHECK;
							_isTitleDefault = true;
						}
						break;
					case BadWordDialogEnum.GermanDialog:
						label1.Text = SpellDlg.G_NOTINDIC;
						label2.Text = SpellDlg.G_SUGGESTIONS;
						label3.Text = SpellDlg.G_ADDWORDSTO;
						ignoreButton.Text = SpellDlg.G_IGNORE;
						ignoreAllButton.Text = SpellDlg.G_IGNOREALL;
						addButton.Text = SpellDlg.G_ADD;
						changeButton.Text = SpellDlg.G_CHANGE;
						changeAllButton.Text = SpellDlg.G_CHANGEALL;
						cancelButton.Text = SpellDlg.G_CANCEL;
						optionsButton.Text = SpellDlg.G_OPTIONS;
						helpButton.Text = SpellDlg.G_HELP;
						if (_isTitleDefault)
						{
							this.Text = SpellDlg.G_SPELLINGCHECK;
							_isTitleDefault = true;
						}
						break;
					case BadWordDialogEnum.FrenchDialog:
						label1.Text = SpellDlg.F_NOTINDIC;
						label2.Text = "Suggestions:";
						label3.Text = SpellDlg.F_ADDWORDSTO;
						ignoreButton.Text = SpellDlg.F_IGNORE;
						ignoreAllButton.Text = SpellDlg.F_IGNOREALL;
						addButton.Text = SpellDlg.F_ADD;
						changeButton.Text = SpellDlg.F_CHANGE;
						changeAllButton.Text = SpellDlg.F_CHANGEALL;
						cancelButton.Text = SpellDlg.F_CANCEL;
						optionsButton.Text = "&Options...";
						helpButton.Text = SpellDlg.F_HELP;
						if (_isTitleDefault)
						{
							this.Text = SpellDlg.F_SPELLINGCHECK;
							_isTitleDefault = true;
						}
						break;
					case BadWordDialogEnum.DutchDialog:
						label1.Text = SpellDlg.D_NOTINDIC;
						label2.Text = SpellDlg.D_SUGGESTIONS;
						label3.Text = SpellDlg.D_ADDWORDSTO;
						ignoreButton.Text = SpellDlg.D_IGNORE;
						ignoreAllButton.Text = SpellDlg.D_IGNOREALL;
						addButton.Text = SpellDlg.D_ADD;
						changeButton.Text = SpellDlg.D_CHANGE;
						changeAllButton.Text = SpellDlg.D_CHANGEALL;
						cancelButton.Text = SpellDlg.D_CANCEL;
						optionsButton.Text = SpellDlg.D_OPTIONS;
						helpButton.Text = SpellDlg.D_HELP;
						if (_isTitleDefault)
						{
							this.Text = SpellDlg.D_SPELLINGCHECK;
							_isTitleDefault = true;
						}
						break;
				}
			}
		}

		/// <summary>
		/// Stores the choice on the control, where InitDialog reads it back on each activation, and
		/// then rebuilds the list; unchecking shows the placeholder.
		/// </summary>
		private void sugCheckBox_Click(object sender, System.EventArgs e)
		{
			if (!_isReady)
				return;
			
			if (sugCheckBox.Checked)
			{
				_spellCtrl.m_suggestion = true;
			}
			else
			{
				_spellCtrl.m_suggestion = false;
			}
			LoadSuggestions();
		}
				
		
		private void cancelButton_Click(object sender, System.EventArgs e)
		{
			if (!_isReady)
				return;
			
			// The DialogAction handler may veto the cancel or turn it into another result; see
			// FireDialogActionEvent.
			if (!FireDialogActionEvent(DialogActionEnum.Cancel))
				return;

			// Marks the control's check as canceled before the form closes.
			_spellCtrl.m_bIsCheckCanceled = true;
			_isCancellBtnClicked = true;
			
			this.Close();
		}

		/// <summary>
		/// ChangeButtonClickHandle runs first, so a click after a change was already applied only
		/// closes the form. In watch-window mode the trimmed word replaces the watched range
		/// directly, without the ready check, the DialogAction event or the dictionary check.
		/// Otherwise ChangeButtonMouseDownHandle does the checks, and the form stays open when it
		/// reports a stop.
		/// </summary>
		private void changeButton_Click(object sender, System.EventArgs e)
		{
			ChangeButtonClickHandle();

			if (_spellCtrl.m_isFromWatchWindow && _spellCtrl.m_watchControl != null)
			{
				string changedWord = wordTextBox.Text.Trim();
				// The cast throws InvalidCastException if the watched control is not a
				// TextBoxBase.
				TextBoxBase mtbx = (TextBoxBase)_spellCtrl.m_watchControl;
				// For "the teh cat", m_watchStart 4 and m_watchLength 3 select "teh"; assigning
				// "the" gives "the the cat".
				mtbx.Select(_spellCtrl.m_watchStart, _spellCtrl.m_watchLength);
				mtbx.SelectedText = changedWord;
				this.Close();
				return;
			}

			if (!_isReady)
				return;
			
			if (!_spellCtrl.m_isFromWatchWindow)
			{
				ChangeButtonMouseDownHandle();
				this.Cursor = Cursors.Default;
				if (_isChangeStopped)
					return;
				_isCancellBtnClicked = false;

				this.Close();
			}
		}
		/// <summary>
		/// Second stage of a change: after a change has been applied, the next call only clears the
		/// flag and closes.
		/// </summary>
		private void ChangeButtonClickHandle()
		{
			if (_isDialogClose)
			{
				_isDialogClose = false;
				_isCancellBtnClicked = false;
				this.Close();
			}
		}
		/// <summary>
		/// Raises ChangeAll and, unless DontCorrectText is set, replaces every occurrence and
		/// records the pair with AddChangeAll. When DontCorrectText is set, nothing further happens
		/// and the form stays open. In normal mode a declined unknown word (DialogWordFound
		/// returning 0) also leaves the form open.
		/// </summary>
		private void changeAllButton_Click(object sender, System.EventArgs e)
		{
			if (_isDialogClose)
			{
				_isDialogClose = false;
				_isCancellBtnClicked = false;
				this.Close();
			}

			if (!_isReady)
				return;
			
			if (!FireDialogActionEvent(DialogActionEnum.ChangeAll))
				return;

			if (!_spellCtrl.DontCorrectText)
			{
				string changedWord = wordTextBox.Text.Trim();
				if (!_spellCtrl.m_isFromWatchWindow)
				{
					// Passing true adds the first unknown piece to ignore-all if the user accepts
					// it.
					int foundWord = DialogWordFound(changedWord, true);
					if (foundWord > 0)
					{
						_spellCtrl.DialogChangedWord = changedWord;
						
						_spellCtrl.ChangeAllWordsInText(changedWord);
						
						_spellCtrl.m_bChangedWord = true;
						// Moves the control's position past the current selection: m_selStart 10
						// with m_selLength 4 becomes 14.
						_spellCtrl.m_selStart += _spellCtrl.m_selLength;
						_spellCtrl.AddChangeAll(_spellCtrl.m_curSearchWord, changedWord);
						// 1 means the user accepted a word not in any dictionary; 2 means every
						// piece was known.
						if (foundWord == 1)
						{
							this.Close();

						}
						_isDialogClose = true;
					}
					else
						return;
				}
				else
				{
					// In watch-window mode the mapping is recorded from the watched word, and the
					// watched range is replaced in place.
					_spellCtrl.AddChangeAll(_spellCtrl.m_watchWord, changedWord);
					if (_spellCtrl.m_watchControl != null)
					{
						TextBoxBase mtbx = (TextBoxBase)_spellCtrl.m_watchControl;
						mtbx.Select(_spellCtrl.m_watchStart, _spellCtrl.m_watchLength);
						mtbx.SelectedText = changedWord;
					}
					_isDialogClose = true;
				}
				this.Cursor = Cursors.Default;
				_isCancellBtnClicked = false;
				this.Close();
			}
		}

		/// <summary>
		/// Splits the text on spaces and punctuation and checks each piece with CheckingWord; the
		/// first failing piece triggers a yes/no prompt. It returns 0 with no control or when the
		/// user answers No, 1 when the user answers Yes, and 2 when every piece passes (no prompt).
		/// Example: for "teh cat", "teh" fails, the prompt appears, and Yes gives 1.
		/// </summary>
		private int DialogWordFound(string word, bool bAddedToIgnoreAll)
		{
			if (_spellCtrl == null)
				return 0;
		
			string input = word;
			char[] delims = new char[] {' ', ',', '.', '?', '\"', '\'', ':', ';', '!', '<', '>', '(', ')'};
			string[] words = input.Split(delims);

			bool bFound = false;
			string changedWord = "";
			foreach (string iWord in words)
			{
				if (!_spellCtrl.CheckingWord(iWord))
				{
					bFound = true;
					changedWord = iWord;
					break;
				}
			}
			if (!bFound)
			{
				return 2;
			}

			string question = ""; 	
			string captionMsg = "";

			if (bFound)
			{
				switch (_spellCtrl.BadWordDialog)
				{
					case BadWordDialogEnum.EnglishDialog:
						question = SpellDlg.E_NOTFOUNDA;
						captionMsg = SpellDlg.E_NOTFOUND;
						break;
					case BadWordDialogEnum.SpanishDialog:
						question = SpellDlg.S_NOTFOUNDA;
						captionMsg = SpellDlg.S_NOTFOUND;
						break;
					case BadWordDialogEnum.GermanDialog:
						question = SpellDlg.G_NOTFOUNDA;
						captionMsg = SpellDlg.G_NOTFOUND;
						break;
					case BadWordDialogEnum.FrenchDialog:
						question = SpellDlg.F_NOTFOUNDA;
						captionMsg = SpellDlg.F_NOTFOUND;
						break;
					case BadWordDialogEnum.DutchDialog:
						question = SpellDlg.D_NOTFOUNDA;
						captionMsg = SpellDlg.D_NOTFOUND;
						break;
				}
				
				// The prompt is modal and blocks the dialog until answered.
				DialogResult dRes = MessageBox.Show(question, captionMsg, MessageBoxButtons.YesNo);
				if (dRes == DialogResult.No)
				{
					return 0;
				}
				// Only the first failing piece is added to ignore-all, not the whole text.
				if (bAddedToIgnoreAll)
				{
					_spellCtrl.AddIgnoreAll(changedWord);
				}
			
				// When forced, the whole trimmed word-box text, not just the failing piece, goes
				// to the custom dictionary, and only if the combo shows a dictionary name.
				if (_spellCtrl.m_forceWordToCust)
				{
					if (addWordComb.Text.Length > 0)
						_spellCtrl.AddWordToCustomFile(wordTextBox.Text.Trim());
				}
			}
			return 1;
		}
		
		private void changeButton_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
		}
		/// <summary>
		/// Used by the Change button and by a suggestion double-click. _isChangeStopped is set
		/// before the event, so a veto leaves it true and keeps the form open. With DontCorrectText
		/// it stays false, and the caller closes without changing the word. Otherwise it is true
		/// only when DialogWordFound returns 0.
		/// </summary>
		private void ChangeButtonMouseDownHandle()
		{
			_isChangeStopped = true;
			if (!FireDialogActionEvent(DialogActionEnum.Change))
				return;
			_isChangeStopped = false;

			if (!_spellCtrl.DontCorrectText)
			{
				string changedWord = wordTextBox.Text.Trim();
				int foundWord = DialogWordFound(changedWord, false);
				_isChangeStopped = foundWord == 0;
				if (foundWord > 0)
				{
					// Hands the new word to the control; the replacement in the text happens
					// there.
					_spellCtrl.DialogChangedWord = changedWord;
					_spellCtrl.ChangeWord = changedWord;
					_spellCtrl.m_bChangedWord = true;
					if (foundWord == 1)
					{
						this.Close();
					}
					_isDialogClose = true;
				}
			}
		}
		
		private void changeAllButton_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
		}

		private void ignoreAllButton_Click(object sender, System.EventArgs e)
		{
			if (!_isReady)
				return;
			
			if (!FireDialogActionEvent(DialogActionEnum.IgnoreAll))
				return;
			
			// The control reads this flag as the ignore-all decision once the form closes.
			_spellCtrl.IgnoreAllWord = true;
			_isCancellBtnClicked = false;
			this.Close();
		}

		private void sugListBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
		}

		private void addButton_Click(object sender, System.EventArgs e)
		{
			if (!_isReady)
				return;
			
			if (!FireDialogActionEvent(DialogActionEnum.Add))
				return;
			
			// Text is empty when no entry is selected or a blank entry is selected; then nothing
			// is written, but the word is still ignored.
			if (addWordComb.Text.Length > 0) 
			{
				_spellCtrl.AddWordToCustomFile(wordTextBox.Text.Trim());
			}
			_spellCtrl.IgnoreWord = true;
			_isCancellBtnClicked = false;
			this.Close();
		}

		private void ignoreButton_Click(object sender, System.EventArgs e)
		{
			if (!_isReady)
				return;
			
			if (!FireDialogActionEvent(DialogActionEnum.Ignore))
				return;
			
			_spellCtrl.IgnoreWord = true;
			_isCancellBtnClicked = false;
			this.Close();
		}

		/// <summary>
		/// The DialogAction handler may rewrite e.Action. Ignore returns false and the form stays
		/// open. Cancel cancels the check, closes the form and returns false. Any other value
		/// returns true, and the caller carries on with its own action. For example, clicking Add
		/// when the handler sets Cancel closes the dialog as canceled.
		/// </summary>
		private bool FireDialogActionEvent(DialogActionEnum action)
		{
			DialogActionEventArgs e = new DialogActionEventArgs(action);
			_spellCtrl.OnDialogAction(e);

			if (e.Action == DialogActionEnum.Ignore)
			{
				return false;
			}
			
			if (e.Action == DialogActionEnum.Cancel)
			{
				_spellCtrl.m_bIsCheckCanceled = true;
				_isCancellBtnClicked = true;
				this.Close();
				return false;
			}

			return true;
		}
		
		private void helpButton_Click(object sender, System.EventArgs e)
		{
			if (!_isReady)
				return;
            // Help is left entirely to the control's handler.
            _spellCtrl.OnHelpBtnClick(e);
		}
		private void optionsButton_Click(object sender, System.EventArgs e)
		{
			if (!_isReady)
				return;
			// The built-in options dialog opens modally with this form as owner only when the
			// options button is visible and DisplayDefaultOption is set; otherwise the click goes
			// to the control's OptionBtnClick event.
			if (_spellCtrl.OptionBtnVisible && _spellCtrl.DisplayDefaultOption)
			{
				OptionDlg dlg = new OptionDlg();
				dlg.SetSpellCtrl(_spellCtrl);
				dlg.ShowDialog(this);
				return;
			}
			_spellCtrl.OnOptionBtnClick(e);
		}

		/// <summary>
		/// Fires on any change to the text, including assignments from code; it has no _isReady
		/// guard, so InitDialog disables the buttons after setting the text.
		/// </summary>
		private void wordTextBox_TextChanged(object sender, System.EventArgs e)
		{
			changeButton.Enabled = true;
			changeAllButton.Enabled = true;
			wordTextBox.HideSelection = true;
		}

		/// <summary>
		/// In normal mode a double-click is a shortcut for Change: the check runs first, and the
		/// form then closes if a change was applied; in watch-window mode it does nothing.
		/// </summary>
		private void sugListBox_DoubleClick(object sender, System.EventArgs e)
		{
			if (!_isReady)
				return;
			if (_spellCtrl.m_isFromWatchWindow) 
			{
				return;
			}
			this.Cursor = Cursors.WaitCursor;
			ChangeButtonMouseDownHandle();
			ChangeButtonClickHandle();

		}

		private void addWordComb_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (!_isReady)
				return;
			
			// Converts the 0-based combo index to the 1-based dictionary number: the third entry
			// gives 3.
			_spellCtrl.WhichCustomDict = addWordComb.SelectedIndex + 1;
		}

		private void sugCheckBox_CheckedChanged(object sender, System.EventArgs e)
		{
		
		}

		private void SpellDlg_Load(object sender, System.EventArgs e)
		{
			// First initialization; Activated follows and runs InitDialog again before loading
			// suggestions.
			this.InitDialog();
		}

		private void SpellDlg_Closed(object sender, System.EventArgs e)
		{

		}

		private void SpellDlg_Deactivate(object sender, System.EventArgs e)
		{
			// Detaches the generator chain while another window is active.
			LoadSuggestionsEvent -= new LoadSuggestionsEventHandler(LoadSuggestionsHandle);
		}

	}
}
