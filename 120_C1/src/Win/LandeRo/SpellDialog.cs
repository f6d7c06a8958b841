/*
 * Holds a case-insensitive list of unique string pairs, a mutable pair of characters, and
 * SpellCheckDialog, the Windows Forms dialog that shows one word the LandeRo checker rejected,
 * lists its suggestions and lets the user ignore, add or replace it. The dialog keeps no results
 * of its own: SetSpellChecker hands it a LandeRo instance, Load copies that instance's captions,
 * position, word, suggestions and custom-dictionary list into the controls, and each button raises
 * DialogAction through the checker before writing the user's choice back (IgnoreWord,
 * IgnoreAllWord, CheckWord, ChangeAllWords, ChangeAllPair) and closing. The bCloseSelf flag
 * carries to OnClosing whether the close continues the spelling run or cancels it. Captions come
 * either from the checker's uiStrings table or from one of five built-in language sets.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Win.LandeRo
{
	#region CharPair and StringPair 
	///<summary>
	/// The StringPairCollection class represents a customized collection
	/// class which extends for the "CollectionBase" class. An Item represented
	/// by the string1 and string2 values. For Replace all usage.
	///</summary>
	public class StringPairCollection : System.Collections.CollectionBase
	{
		/// <summary>
		/// Default indexer for me!
		/// </summary>
		public StringPair this[int index]
		{
			get
			{
				// An index at or past Count yields null instead of throwing; a negative index
				// still reaches InnerList, which throws.
				if( index < InnerList.Count)
				{
					return (StringPair)InnerList[index];
				}
				else
				{
					return null;
				}
			}
		}

		/// <summary>
		/// Add a StringPair object to collection.
		/// </summary>
		public bool Add(string str1, string str2)
		{
			// A duplicate is a pair whose two strings both match ignoring case under the invariant
			// culture, as IndexOf tests. With ("Teh","The") stored, Add("teh","THE") returns false
			// and adds nothing, while Add("teh","ten") is added.
			if ( !(this.IndexOf(str1, str2) != -1) )
			{
				StringPair sp = new StringPair(str1, str2);
				InnerList.Add(sp);
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Null items are rejected with false, as are pairs already present by the same
		/// case-insensitive test.
		/// </summary>
		public bool Add(StringPair item)
		{
			if ( item != null && this.IndexOf(item) == -1 )
			{
				InnerList.Add(item); 
				return true;
			}
			else
			{
				return false;
			}
		}
		/// <summary>
		/// Clear all elements!
		/// </summary>
		public new void Clear()
		{
			// Clears InnerList directly rather than through the base Clear, so CollectionBase's
			// OnClear and OnClearComplete hooks are not invoked.
			InnerList.Clear();
		}

		/// <summary>
		/// Linear scan that returns the first index where both sides match ignoring case, or -1.
		/// string.Compare treats two nulls as equal, so a null argument matches a null stored side.
		/// </summary>
		public int IndexOf(string str1, string str2)
		{
			for (int i = 0; i < InnerList.Count; i++)
			{
				if (string.Compare(this[i].String1, str1, true, System.Globalization.CultureInfo.InvariantCulture) == 0 && 
					 string.Compare(this[i].String2, str2, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
				{
					return i;
				}
			}
			return -1;
		}

		public int IndexOf(StringPair item)
		{
			if (item == null)
			{
				return -1;
			}
			else
			{
				return this.IndexOf(item.String1, item.String2);
			}
		}

		/// <summary>
		/// Matches on String1 alone; when several pairs share String1, only the earliest index is
		/// returned.
		/// </summary>
		public int IndexOfStr1(string str1)
		{
			for (int i = 0; i < InnerList.Count; i++)
			{
				if (string.Compare(this[i].String1, str1, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Same first-match scan as IndexOfStr1, but on String2.
		/// </summary>
		public int IndexOfStr2(string str2)
		{
			for (int i = 0; i < InnerList.Count; i++)
			{
				if (string.Compare(this[i].String2, str2, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
				{
					return i;
				}
			}
			return -1;
		}
	}

	///<summary>
	/// CharPair.
	///</summary>
	public class CharPair
	{
		/// <summary>
		/// Stores the characters in a and b, which Char1 and Char2 read and write; the pair stays
		/// mutable after construction.
		/// </summary>
		public CharPair(char char1, char char2)
		{
			this.a = char1;
			this.b = char2;
		}

		public char Char1
		{
			get
			{
				return a;
			}
			set
			{
				a = value;
			}
		}

		public char Char2
		{
			get
			{
				return b;
			}
			set
			{
				b = value;
			}
		}

		private char a;
		private char b;
	}
	
	#endregion

	///<summary>
	/// Summary description for SpellCheckDialog.
	///</summary>
	internal class SpellCheckDialog : Form
	{
		/// <summary>
		/// OnSuggestion compares the selected list item with this text. The placeholder row itself
		/// is added by DisplayNoSuggestion.
		/// </summary>
		private const string NOSUGGEST = "(No Suggestion)";
		private const string   CHANGEDWORD_NOTFOUND_TITLE = "Changed Word Not Found";
		/// <summary>
		/// checkWord shows this message and title when BadWordDialog is English; each language
		/// region below has a matching pair.
		/// </summary>
		private const string CHANGEDWORD_NOTFOUND_MSG = "The changed word was not found in the Main or Custom dictionaries.\nDo you want to use it anyway?";

		#region English Dialog's Strings
		/// <summary>
		/// HandleUIString applies one of these five sets when UseUIStrings is off. LoadDialogState
		/// compares the current title with ENGLISH_TITLE to decide whether a language title may
		/// replace it.
		/// </summary>
		private const string ENGLISH_TITLE = "Spelling Check";
		private const string NOT_IN_DICTIONARY = "Not in Dictionary:";
		private const string SUGGESTIONS = "Suggestions:";
		private const string ADD_WORDS_TO = "Add Words To:";
		private const string  IGNORE = "&Ignore";
		private const string  IGNORE_ALL = "I&gnore All";
		private const string ADD = "&Add";
		private const string  CHANGE = "&Change";
		private const string  CHANGE_ALL= "C&hange All";
		private const string CANCEL = "Ca&ncel";
		private const string OPTIONS = "&Options...";
		private const string HELP = "Hel&p";
		#endregion
		#region Spanish dialog's string
		private const string SPA_TITLE = "Ortografia";
		private const string SPA_NOT_IN_DICTIONARY = "No en Diccionario:";
		private const string SPA_SUGGESTIONS = "Sugerencias:";
		private const string SPA_ADD_WORDS_TO = "Escribir a:";
		private const string  SPA_IGNORE = "&Ignorar";
		private const string  SPA_IGNORE_ALL = "I&gnorar todo";
		private const string SPA_ADD = "&Añadir";
		private const string  SPA_CHANGE = "&Cambiar";
		private const string  SPA_CHANGE_ALL= "Cam&biar todo";
		private const string SPA_CANCEL = "Ca&ncelar";
		private const string SPA_OPTIONS = "&Opciones...";
		private const string SPA_HELP = "A&yuda";
		private const string SPA_NOSUGGEST = "(Sin Sugerencias)";
		private const string   SPA_CHANGEDWORD_NOTFOUND_TITLE = "Cambio de Palabra No Encontrado";
		private const string SPA_CHANGEDWORD_NOTFOUND_MSG = "La palabra remplazada no fue encontrada en el diccionario principal ni en el del usuario.\n¿Quiere usarla de todos modos?";
		#endregion
		#region German dialog's string
		private const string GER_TITLE = "Nicht im Worterbuch";
		private const string GER_NOT_IN_DICTIONARY = "Nicht im Worterbuch:";
		private const string GER_SUGGESTIONS = "Vorschlage:";
		private const string GER_ADD_WORDS_TO = "Speichern unter:";
		private const string  GER_IGNORE = "Ni&cht andern";
		private const string  GER_IGNORE_ALL = "Ni&e andern";
		private const string GER_ADD = "&Hinzufugen";
		private const string  GER_CHANGE = "An&dern";
		private const string  GER_CHANGE_ALL= "&Immer an&dern";
		private const string GER_CANCEL = "Abbrechen";
		private const string GER_OPTIONS = "&Optionen...";
		private const string GER_HELP = "He&lfen";
		private const string GER_NOSUGGEST = "(Keine Vorschlage)";
		private const string   GER_CHANGEDWORD_NOTFOUND_TITLE = "Geandertes Wort nicht gefunden";
		private const string GER_CHANGEDWORD_NOTFOUND_MSG = "Das geanderte Wort wurde weder im Hauptworterbuch noch um Benutzerworterbuch gefunden. \nMochten Sie es dennoch verwenden?";
		#endregion
		
		#region French dialog's string
		private const string FRA_TITLE = "Absent du dictionnaire";
		private const string FRA_NOT_IN_DICTIONARY = "Absent du &dictionnaire:";
		private const string FRA_SUGGESTIONS = "Suggestions:";
		private const string FRA_ADD_WORDS_TO = "Enregistrer sous:";
		private const string  FRA_IGNORE = "&Ignorer";
		private const string  FRA_IGNORE_ALL = "Ignorer &tout";
		private const string FRA_ADD = "&Ajouter";
		private const string  FRA_CHANGE = "&Remplacer";
		private const string  FRA_CHANGE_ALL= "&Remplacer tout";
		private const string FRA_CANCEL = "Annuler";
		private const string FRA_OPTIONS = "&Options...";
		private const string FRA_HELP = "Ai&de";
		private const string FRA_NOSUGGEST = "(Pas de Suggestion)";
		private const string   FRA_CHANGEDWORD_NOTFOUND_TITLE = "Absent du dictionnaire";
		private const string FRA_CHANGEDWORD_NOTFOUND_MSG = "Le mot n'a pas ete trouve dans les dictionnaires.\nVoulez vous neanmoins l'utiliser?";
		#endregion

		#region Dutch dialog's string
		private const string DUT_TITLE = "Controleren spelling";
		private const string DUT_NOT_IN_DICTIONARY = "Niet in het woordenboek:";
		private const string DUT_SUGGESTIONS = "Suggesties:";
		private const string DUT_ADD_WORDS_TO = "Woorden toevoegen aan:";
		private const string  DUT_IGNORE = "Negeren";
		private const string  DUT_IGNORE_ALL = "Alles negeren";
		private const string DUT_ADD = "Toevoegen";
		private const string  DUT_CHANGE = "Veranderen";
		private const string  DUT_CHANGE_ALL= "Alles veranderen";
		private const string DUT_CANCEL = "Annuleren";
		private const string DUT_OPTIONS = "Opties...";
		private const string DUT_HELP = "Help";
		private const string DUT_NOSUGGEST = "(Geen suggestie)";
		private const string   DUT_CHANGEDWORD_NOTFOUND_TITLE = "Gewijzigd woord is niet gevonden";
		private const string DUT_CHANGEDWORD_NOTFOUND_MSG = "Het gewijzigde woord is niet gevonden in het hoofd of gebruikers.\nWilt U het alsnog gebruiken??";
		#endregion

		/// <summary>
		/// Index passed to GetSystemMetrics in OnCombMouseEnter; the value returned is subtracted
		/// from the combo width before it is compared with the text width.
		/// </summary>
		private const int SM_CYVTHUMB = 9;

		/// <summary>
		/// HideSelection is false, so the selected misspelled word stays highlighted while focus is
		/// on another control.
		/// </summary>
		public SpellCheckDialog()
		{
			InitializeComponent();
			WordTextBox.HideSelection = false;
		}

		/// <summary>
		/// Must be called before the form is shown, because OnLoad and every handler dereference
		/// ltSpell without a null check (only checkWord tests it).
		/// </summary>
		public void SetSpellChecker(LandeRo sSpell)
		{
			ltSpell = sSpell;
		}
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}

		#region Designer generated Code
		private Label label1;
		internal TextBox WordTextBox;
		private Label label2;
		private CheckBox sugCheckBox;
		internal ListBox SuggestionsListBox;
		private Label label3;
		private ComboBox addWordComb;
		private Button helpButton;
		private Button optionsButton;
		private Button addButton;
		private Button changeButton;
		private Button changeAllButton;
		private Button cancelButton;
		private Button ignoreAllButton;
		private Button ignoreButton;
		/// <summary>
		/// Shared state for the whole dialog: handlers read the current word, suggestions and
		/// options from it and write the user's decision back before closing.
		/// </summary>
		private LandeRo ltSpell;
		private System.Windows.Forms.ToolTip toolTip1;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Lays out the controls and wires their events. The English captions and the "textBox1"
		/// text set here are placeholders that LoadDialogState and HandleUIString replace at load.
		/// Because TextChanged is attached after the text box text is set, that first assignment
		/// does not enable the Change buttons.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.changeButton = new System.Windows.Forms.Button();
			this.addButton = new System.Windows.Forms.Button();
			this.helpButton = new System.Windows.Forms.Button();
			this.changeAllButton = new System.Windows.Forms.Button();
			this.SuggestionsListBox = new System.Windows.Forms.ListBox();
			this.sugCheckBox = new System.Windows.Forms.CheckBox();
			this.addWordComb = new System.Windows.Forms.ComboBox();
			this.optionsButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.ignoreAllButton = new System.Windows.Forms.Button();
			this.ignoreButton = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.WordTextBox = new System.Windows.Forms.TextBox();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.SuspendLayout();
			// 
			// changeButton
			// 
			this.changeButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.changeButton.Location = new System.Drawing.Point(264, 120);
			this.changeButton.Name = "changeButton";
			this.changeButton.Size = new System.Drawing.Size(132, 22);
			this.changeButton.TabIndex = 7;
			this.changeButton.Text = "&Change";
			this.changeButton.Click += new System.EventHandler(this.OnChange);
			// 
			// addButton
			// 
			this.addButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.addButton.Location = new System.Drawing.Point(264, 79);
			this.addButton.Name = "addButton";
			this.addButton.Size = new System.Drawing.Size(132, 22);
			this.addButton.TabIndex = 7;
			this.addButton.Text = "&Add";
			this.addButton.Click += new System.EventHandler(this.OnAdd);
			// 
			// helpButton
			// 
			this.helpButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpButton.Location = new System.Drawing.Point(8, 256);
			this.helpButton.Name = "helpButton";
			this.helpButton.Size = new System.Drawing.Size(112, 22);
			this.helpButton.TabIndex = 7;
			this.helpButton.Text = "Hel&p";
			this.helpButton.Click += new System.EventHandler(this.OnHelp);
			// 
			// changeAllButton
			// 
			this.changeAllButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.changeAllButton.Location = new System.Drawing.Point(264, 148);
			this.changeAllButton.Name = "changeAllButton";
			this.changeAllButton.Size = new System.Drawing.Size(132, 22);
			this.changeAllButton.TabIndex = 7;
			this.changeAllButton.Text = "Chang&e All";
			this.changeAllButton.Click += new System.EventHandler(this.OnChangeAllButton);
			// 
			// SuggestionsListBox
			// 
			this.SuggestionsListBox.Location = new System.Drawing.Point(8, 72);
			this.SuggestionsListBox.Name = "sugListBox";
			this.SuggestionsListBox.Size = new System.Drawing.Size(240, 121);
			this.SuggestionsListBox.TabIndex = 4;
			this.SuggestionsListBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnSuggestion);
			this.SuggestionsListBox.DoubleClick += new System.EventHandler(this.OnDoubleClick);
			// 
			// sugCheckBox
			// 
			this.sugCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.sugCheckBox.Location = new System.Drawing.Point(234, 56);
			this.sugCheckBox.Name = "sugCheckBox";
			this.sugCheckBox.Size = new System.Drawing.Size(16, 16);
			this.sugCheckBox.TabIndex = 3;
			this.sugCheckBox.Click += new System.EventHandler(this.OnSugCheck);
			// 
			// addWordComb
			// 
			this.addWordComb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.addWordComb.DropDownWidth = 240;
			this.addWordComb.Location = new System.Drawing.Point(8, 224);
			this.addWordComb.MaxDropDownItems = 5;
			this.addWordComb.Name = "addWordComb";
			this.addWordComb.Size = new System.Drawing.Size(240, 21);
			this.addWordComb.TabIndex = 6;
			this.addWordComb.SelectedIndexChanged += new System.EventHandler(this.OnAddWordSelect);
			this.addWordComb.MouseEnter += new System.EventHandler(this.OnCombMouseEnter);
			// 
			// optionsButton
			// 
			this.optionsButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.optionsButton.Location = new System.Drawing.Point(136, 256);
			this.optionsButton.Name = "optionsButton";
			this.optionsButton.Size = new System.Drawing.Size(112, 22);
			this.optionsButton.TabIndex = 7;
			this.optionsButton.Text = "&Options...";
			this.optionsButton.Click += new System.EventHandler(this.OnOptions);
			// 
			// cancelButton
			// 
			this.cancelButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cancelButton.Location = new System.Drawing.Point(264, 256);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(132, 22);
			this.cancelButton.TabIndex = 7;
			this.cancelButton.Text = "Ca&ncel";
			this.cancelButton.Click += new System.EventHandler(this.OnCancel);
			// 
			// ignoreAllButton
			// 
			this.ignoreAllButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ignoreAllButton.Location = new System.Drawing.Point(264, 52);
			this.ignoreAllButton.Name = "ignoreAllButton";
			this.ignoreAllButton.Size = new System.Drawing.Size(132, 22);
			this.ignoreAllButton.TabIndex = 7;
			this.ignoreAllButton.Text = "I&gnore All";
			this.ignoreAllButton.Click += new System.EventHandler(this.OnIgnoreAll);
			// 
			// ignoreButton
			// 
			this.ignoreButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ignoreButton.Location = new System.Drawing.Point(264, 24);
			this.ignoreButton.Name = "ignoreButton";
			this.ignoreButton.Size = new System.Drawing.Size(132, 22);
			this.ignoreButton.TabIndex = 7;
			this.ignoreButton.Text = "&Ignore";
			this.ignoreButton.Click += new System.EventHandler(this.OnIgnore);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(90, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "Not in Dictionary:";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label2.Location = new System.Drawing.Point(8, 56);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(70, 13);
			this.label2.TabIndex = 2;
			this.label2.Text = "Suggestions:";
			// 
			// label3
			// 
			this.label3.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label3.Location = new System.Drawing.Point(8, 208);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(232, 16);
			this.label3.TabIndex = 5;
			this.label3.Text = "Add Words To:";
			// 
			// WordTextBox
			// 
			this.WordTextBox.Location = new System.Drawing.Point(8, 24);
			this.WordTextBox.Name = "wordTextBox";
			this.WordTextBox.Size = new System.Drawing.Size(240, 20);
			this.WordTextBox.TabIndex = 1;
			this.WordTextBox.Text = "textBox1";
			this.WordTextBox.TextChanged += new System.EventHandler(this.OnTextChanged);
			// 
			// SpellCheckDialog
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(406, 290);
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
																		 this.SuggestionsListBox,
																		 this.sugCheckBox,
																		 this.label2,
																		 this.WordTextBox,
																		 this.label1});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.Name = "SpellDlg";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Form1";
			this.TopMost = true;
			this.Closing += new System.ComponentModel.CancelEventHandler(this.OnClosing);
			this.Load += new System.EventHandler(this.OnLoad);
			this.ResumeLayout(false);

		}
		#endregion

		#region Fields
		/// <summary>
		/// True when the title from DialogProp equals ENGLISH_TITLE; only then may HandleUIString
		/// replace the title with a language title, so a custom title survives.
		/// </summary>
		private bool isEnglishChange = true;
		/// <summary>
		/// Cleared when a custom Options caption is applied, so the language branches of
		/// HandleUIString do not overwrite it. Nothing here sets it back to true, so it stays
		/// cleared for this dialog instance.
		/// </summary>
		private bool hasFormChangedLanguage = true;
		/// <summary>
		/// True means the next close counts as cancelling the spelling run. Buttons that continue
		/// the run set it false just before Close, and OnClosing restores it to true, so closing
		/// from the title bar cancels.
		/// </summary>
		private bool bCloseSelf = true;
		/// <summary>
		/// Records whether suggestions have already been computed for the current word, so
		/// OnSugCheck asks the checker only once.
		/// </summary>
		private bool bSugLoaded = false;
		#endregion

		#region Methods
		/// <summary>
		/// Fills the "Add Words To" combo from CustomDictFiles, but only when the Add button is
		/// visible. The combo stays disabled, as LoadDialogState left it, unless at least one
		/// non-blank entry is added.
		/// </summary>
		internal void LoadCustomDictionaries()
		{
			if (ltSpell.AddBtnVisible)
			{
				addButton.Visible = true;
				if (ltSpell.CustomDictFilesCount > 0)
				{
					for (int i = 0; i < ltSpell.CustomDictFilesCount; i++)
					{
						string str = ltSpell.CustomDictFiles[i];
						if (ltSpell.UseFileNameInComb == true)
							str = System.IO.Path.GetFileNameWithoutExtension(str);
						// Blank entries are skipped, so combo positions can differ from file
						// positions; OnAddWordSelect therefore matches by text rather than by
						// index.
						if ( str.Trim().Length > 0)
						{
							addWordComb.Items.Add(str);
						}
					}
					if (addWordComb.Items.Count > 0)
					{
						addButton.Enabled = true;
						addWordComb.Enabled = true;
						addWordComb.MaxDropDownItems = addWordComb.Items.Count;
					}
					// WhichCustomDict is 1-based and is clamped to the last item. With
					// WhichCustomDict 3 and two items, index 2 is not below 2, so item 1 is
					// selected; WhichCustomDict 0 gives -1, which means no selection. Setting
					// SelectedIndex raises OnAddWordSelect, which writes WhichCustomDict back.
					int index = ltSpell.WhichCustomDict - 1;
					addWordComb.SelectedIndex = index < addWordComb.Items.Count? index : addWordComb.Items.Count - 1;
				}
				else
				{
					addButton.Enabled = false;
				}
			}
			else
			{
				addButton.Visible = false;
			}
		}
		
		internal void LoadDialogState()
		{
			// LoadCustomDictionaries only appends, so the old entries are removed first; otherwise
			// a reload would list every dictionary twice.
			addWordComb.Items.Clear();
			Text = ltSpell.DialogProp.Title;
            
			isEnglishChange = Text == ENGLISH_TITLE;
			this.Font = ltSpell.DialogProp.Font;
			// A saved location of (0,0) is treated as unset and the system chooses the position. A
			// dialog that was actually closed at (0,0) is therefore not restored there.
			if (ltSpell.DialogProp.Location == new Point(0, 0))
			{
				this.StartPosition = FormStartPosition.WindowsDefaultLocation;
			}
			else this.Location = ltSpell.DialogProp.Location;

			WordTextBox.HideSelection = false;
			// Assigning the word raises OnTextChanged, which enables the Change buttons. The two
			// lines below must follow it so the dialog opens with them disabled until the user
			// edits the word or picks a suggestion.
			WordTextBox.Text = ltSpell.CheckWord;
			WordTextBox.SelectAll();
			WordTextBox.Focus();
			changeButton.Enabled = false;
			changeAllButton.Enabled = false;
			// With a typing monitor, Change All takes the pair-recording path in OnChangeAllButton
			// instead of checking the replacement against the dictionaries.
			if (ltSpell.typingMonitor != null)
			{
				changeAllButton.Text = "A&utoComplete";
			}

			// LoadCustomDictionaries re-enables the combo only when it adds items.
			addWordComb.Enabled = false;
			addWordComb.Text = "";
			LoadCustomDictionaries();

			if(ltSpell.OptionBtnVisible)
			{
				// An empty or whitespace-only custom caption is ignored, so the language or
				// uiStrings caption applies.
				if(ltSpell.OptionBtnCaption.Trim().Length > 0)
				{
					optionsButton.Text = ltSpell.OptionBtnCaption;
					hasFormChangedLanguage = false;
				}
                
				optionsButton.Visible = true;
			}
			else optionsButton.Visible = false;
			
			if(ltSpell.HelpBtnVisible)
				helpButton.Visible = true;
			else helpButton.Visible = false;

			// Runs after the captions above are set, so its captions take precedence. The
			// uiStrings branch replaces even the custom Options caption and the title.
			HandleUIString();
			sugCheckBox.Checked = ltSpell.HasSuggestions;
			// If suggestions are already on at load, they are treated as computed, and OnSugCheck
			// will not ask the checker again.
			bSugLoaded = ltSpell.HasSuggestions;
			DisplaySuggestions();
			Invalidate();
		}
		
		/// <summary>
		/// Shows a single translated placeholder row and disables both Change buttons, since there
		/// is nothing to pick.
		/// </summary>
		private void DisplayNoSuggestion()
		{
			SuggestionsListBox.Items.Clear();
			SuggestionsListBox.Items.Add(C1.Util.Localization.FormLocalizer.Translate("(No Suggestion)"));
			changeButton.Enabled = false;
			changeAllButton.Enabled = false;
		}

		private void DisplaySuggestions()
		{
			SuggestionsListBox.Items.Clear();
			// Sorted is set before items are added, so the list is alphabetical whatever order
			// Suggestions has. OnSuggestion must therefore read Items, not Suggestions, by the
			// selected index.
			SuggestionsListBox.Sorted = true;

			if(ltSpell.HasSuggestions && ltSpell.Suggestions.Count > 0)
			{
				foreach(string s in ltSpell.Suggestions)
				{
					SuggestionsListBox.Items.Add(s);
				}
			}
			else DisplayNoSuggestion();
		}

		private void OnSuggestion(object sender, MouseEventArgs e)
		{
			// Acts only when real suggestions are on display and a row is selected. The first two
			// tests keep the placeholder row from being taken as a suggestion, because it is shown
			// only when suggestions are off or empty.
			if(ltSpell.Suggestions.Count > 0 && ltSpell.HasSuggestions 
				&& SuggestionsListBox.SelectedIndex != -1 
				&& (string)SuggestionsListBox.SelectedItem != NOSUGGEST)
			{
				changeButton.Enabled = true;
				changeAllButton.Enabled = true;
				WordTextBox.HideSelection = true;
				// Copying the suggestion into the text box also raises OnTextChanged; the word is
				// then committed only by Change or Change All.
				WordTextBox.Text = (string)SuggestionsListBox.Items[SuggestionsListBox.SelectedIndex];
			}
		}

		private void HandleUIString()
		{
			// Two caption sources: the checker's uiStrings table replaces every caption, title
			// included. Otherwise BadWordDialog picks one of five built-in sets, and any other
			// value leaves the current captions as they are.
			if(ltSpell.UseUIStrings)
			{
				label1.Text = ltSpell.uiStrings[UIStringsEnum.SNotInDictionary];
				label2.Text = ltSpell.uiStrings[UIStringsEnum.SSuggestions];
				label3.Text = ltSpell.uiStrings[UIStringsEnum.SAddWordsTo];
				ignoreButton.Text = ltSpell.uiStrings[UIStringsEnum.SIgnore];
				ignoreAllButton.Text = ltSpell.uiStrings[UIStringsEnum.SIgnoreAll];
				addButton.Text = ltSpell.uiStrings[UIStringsEnum.SAdd];
				changeButton.Text = ltSpell.uiStrings[UIStringsEnum.SChange];
				changeAllButton.Text = ltSpell.uiStrings[UIStringsEnum.SChangeAll];
				cancelButton.Text = ltSpell.uiStrings[UIStringsEnum.SCancel];
				optionsButton.Text = ltSpell.uiStrings[UIStringsEnum.SOptions];
				helpButton.Text = ltSpell.uiStrings[UIStringsEnum.SHelp];
				this.Text = ltSpell.uiStrings[UIStringsEnum.SSpellingCheck];
			}
			else
			{
				switch(ltSpell.BadWordDialog)
				{
					case BadWordDialogEnum.EnglishDialog:
					{
						label1.Text = NOT_IN_DICTIONARY;
						label2.Text = SUGGESTIONS;
						label3.Text = ADD_WORDS_TO;
						ignoreButton.Text = IGNORE;
						ignoreAllButton.Text = IGNORE_ALL;
						addButton.Text = ADD;
						changeButton.Text = CHANGE;
						changeAllButton.Text = CHANGE_ALL;
						cancelButton.Text = CANCEL;
						if(hasFormChangedLanguage)
						{   
							optionsButton.Text = OPTIONS;
						}
						helpButton.Text = HELP;
						if(isEnglishChange)
						{
							this.Text = ENGLISH_TITLE;
						}

						break;
					}

					case BadWordDialogEnum.SpanishDialog:
					{
						label1.Text = SPA_NOT_IN_DICTIONARY;
						label2.Text = SPA_SUGGESTIONS;
						label3.Text = SPA_ADD_WORDS_TO;
						ignoreButton.Text = SPA_IGNORE;
						ignoreAllButton.Text = SPA_IGNORE_ALL;
						addButton.Text = SPA_ADD;
						changeButton.Text = SPA_CHANGE;
						changeAllButton.Text = SPA_CHANGE_ALL;
						cancelButton.Text = SPA_CANCEL;
						if(hasFormChangedLanguage)
						{   
							optionsButton.Text = SPA_OPTIONS;
						}
						helpButton.Text = SPA_HELP;
						if(isEnglishChange)
						{
							this.Text = SPA_TITLE;
						}
						break;
					}

					case BadWordDialogEnum.GermanDialog:
					{
						label1.Text = GER_NOT_IN_DICTIONARY;
						label2.Text = GER_SUGGESTIONS;
						label3.Text = GER_ADD_WORDS_TO;
						ignoreButton.Text = GER_IGNORE;
						ignoreAllButton.Text = GER_IGNORE_ALL;
						addButton.Text = GER_ADD;
						changeButton.Text = GER_CHANGE;
						changeAllButton.Text = GER_CHANGE_ALL;
						cancelButton.Text = GER_CANCEL;
						if(hasFormChangedLanguage)
						{   
							optionsButton.Text = GER_OPTIONS;
						}
						helpButton.Text = GER_HELP;
						if(isEnglishChange)
						{
							this.Text = GER_TITLE;
						}
						 break;
					}
					case BadWordDialogEnum.FrenchDialog:
					{
						label1.Text = FRA_NOT_IN_DICTIONARY;
						label2.Text = FRA_SUGGESTIONS;
						label3.Text = FRA_ADD_WORDS_TO;
						ignoreButton.Text = FRA_IGNORE;
						ignoreAllButton.Text = FRA_IGNORE_ALL;
						addButton.Text = FRA_ADD;
						changeButton.Text = FRA_CHANGE;
						changeAllButton.Text = FRA_CHANGE_ALL;
						cancelButton.Text = FRA_CANCEL;
						if(hasFormChangedLanguage)
						{   
							optionsButton.Text = FRA_OPTIONS;
						}
						helpButton.Text = FRA_HELP;
						if(isEnglishChange)
						{
							this.Text = FRA_TITLE;
						}
						break;
					}
					case BadWordDialogEnum.DutchDialog:
					{
						label1.Text = DUT_NOT_IN_DICTIONARY;
						label2.Text = DUT_SUGGESTIONS;
						label3.Text = DUT_ADD_WORDS_TO;
						ignoreButton.Text = DUT_IGNORE;
						ignoreAllButton.Text = DUT_IGNORE_ALL;
						addButton.Text = DUT_ADD;
						changeButton.Text = DUT_CHANGE;
						changeAllButton.Text = DUT_CHANGE_ALL;
						cancelButton.Text = DUT_CANCEL;
						if(hasFormChangedLanguage)
						{   
							optionsButton.Text = DUT_OPTIONS;
						}
						helpButton.Text = DUT_HELP;
						if(isEnglishChange)
						{
							this.Text = DUT_TITLE;
						}
						break;
					}
				}
			}
		}

		/// <summary>
		/// The checkbox writes straight through to HasSuggestions. Unchecking shows only the
		/// placeholder; checking redisplays the list.
		/// </summary>
		private void OnSugCheck(object sender, System.EventArgs e)
		{
			ltSpell.HasSuggestions = sugCheckBox.Checked;
			if(sugCheckBox.Checked == false)
			{
				DisplayNoSuggestion();
			}
			else
			{
				if(bSugLoaded == false)
				{
					// The return value is not used; DisplaySuggestions then reads
					// ltSpell.Suggestions. bSugLoaded limits this call to once per load.
					ltSpell.IsWordCorrect(ltSpell.CheckWord);
					bSugLoaded = true;
				}
				DisplaySuggestions();
			}
		}

		private void OnCancel(object sender, System.EventArgs e)
		{
			// When the handler answers Cancel, OnDialogAction has already closed the dialog; when
			// it answers NoAction, the dialog stays open.
			if(OnDialogAction(DialogActionEnum.Cancel) == false)
				return;

			// Either way, the close that follows marks the run cancelled in OnClosing.
			bCloseSelf = true;

			Close();
		}

		private void OnChangeAllButton(object sender, System.EventArgs e)
		{
			if(ltSpell.typingMonitor == null)
			{
				string word = WordTextBox.Text.Trim();
				bool eventFired = checkWord(word) > 0;
				// A refused unknown word leaves the dialog open for another edit.
				if(!eventFired)
					return;
				// Set before DialogAction is raised so the handler can read the proposed
				// replacement, and cleared again if the handler vetoes it.
				ltSpell.DialogChangedWord = word;
				if(OnDialogAction(DialogActionEnum.ChangeAll) == false)
				{
					ltSpell.DialogChangedWord = string.Empty;
					return;
				}
				// Without a typing monitor, the replacement is recorded in ChangeAllWords.
				ltSpell.ChangeAllWords = word;
			}
			else
			{
				if(OnDialogAction(DialogActionEnum.ChangeAll) == false)
					return;
				// The pair maps the original word to the trimmed replacement, and CheckWord is
				// then set to the replacement.
				ltSpell.ChangeAllPair.Add(ltSpell.CheckWord, WordTextBox.Text.Trim());
				ltSpell.CheckWord = WordTextBox.Text.Trim();
			}
			// Continue rather than cancel: OnClosing leaves CancelSpelling as it was.
			bCloseSelf = false;

			Close();
		}

		/// <summary>
		/// Returns 2 when every token of newWord is a known word, 1 when an unknown token is
		/// accepted, and 0 when there is no checker or the user answers No. Callers proceed on any
		/// value above 0.
		/// </summary>
		private int checkWord(string newWord)
		{
			if (ltSpell == null)
				return 0;
			string txt = newWord;
			char[] splits = {' ', ',', '.', '?', '\"', '\'', ':', ';', '!', '<', '>', '(', ')'};
			// Adjacent or trailing separators give empty tokens, and those are passed to HasWord
			// too; for example "end." splits into "end" and "".
			string[] strr = txt.Split(splits);
			bool invalid = false;
			string strDummy = "";
			foreach( string str in strr)
			{
				if( !ltSpell.HasWord(str))
				{
					invalid = true;
					// Only the first unknown token is kept; scanning stops there.
					strDummy = str;
					break;
				}
			}
			if(!invalid)
			{
				return 2;
			}
			string stMsg = "";
			string stHeader = "";
			// Any other BadWordDialog value leaves the message and title empty.
			switch(ltSpell.BadWordDialog)
			{  
				case BadWordDialogEnum.EnglishDialog:
				{
					stMsg = CHANGEDWORD_NOTFOUND_MSG;
					stHeader = CHANGEDWORD_NOTFOUND_TITLE;
					break;
				}
				case BadWordDialogEnum.SpanishDialog:
				{
					stMsg = SPA_CHANGEDWORD_NOTFOUND_MSG;
					stHeader = SPA_CHANGEDWORD_NOTFOUND_TITLE;
					break;
				}
				case BadWordDialogEnum.GermanDialog:
				{
					stMsg = GER_CHANGEDWORD_NOTFOUND_MSG;
					stHeader = GER_CHANGEDWORD_NOTFOUND_TITLE;
					break;
				}

				case BadWordDialogEnum.FrenchDialog:
				{
					stMsg = FRA_CHANGEDWORD_NOTFOUND_MSG;
					stHeader = FRA_CHANGEDWORD_NOTFOUND_TITLE;
					break;
				}
				case BadWordDialogEnum.DutchDialog:
				{
					stMsg = DUT_CHANGEDWORD_NOTFOUND_MSG;
					stHeader = DUT_CHANGEDWORD_NOTFOUND_TITLE;
					break;
				} 				
			}
			// The question is asked only when ForceWordToCustomDict is on and a custom dictionary
			// is shown in the combo. Otherwise an unknown word returns 1 silently: "teh cat" with
			// "teh" unknown is accepted as is.
			if (ltSpell.ForceWordToCustomDict == true && addWordComb.Text.Length > 0)
			{
				if(MessageBox.Show(stMsg, stHeader, MessageBoxButtons.YesNo) == DialogResult.No)
					return 0;
				ltSpell.AddIgnoreAll(strDummy);
				// The first unknown token goes to the ignore-all list, while the whole trimmed
				// text box text, the same value both callers pass in, is written to the custom
				// file.
				ltSpell.AddToCustomFile(WordTextBox.Text.Trim());
			}
			return 1;
		}

		private void OnIgnoreAll(object sender, System.EventArgs e)
		{
			if(OnDialogAction(DialogActionEnum.IgnoreAll) == false)
				return;
			bCloseSelf = false;
			// Tells the checker to skip this word for the rest of the run, then closes as a
			// continue.
			ltSpell.IgnoreAllWord = true;
			Close();
		}

		private void OnAdd(object sender, System.EventArgs e)
		{
			if(OnDialogAction(DialogActionEnum.Add) == false)
				return;

			// The word is stored only when a custom dictionary is shown in the combo. Either way
			// it is ignored once via IgnoreWord.
			if (addWordComb.Text.Length > 0)
			{
				string word = WordTextBox.Text.Trim();
				ltSpell.AddToCustomFile(word);
				ltSpell.AddIgnoreAll(word);
			}
			bCloseSelf = false;

			ltSpell.IgnoreWord = true;
			Close();
		}

		private void OnIgnore(object sender, System.EventArgs e)
		{
			if(OnDialogAction(DialogActionEnum.Ignore) == false)
				return;

			bCloseSelf = false;

			// With a typing monitor, no flag is set, and the close simply continues the run.
			if(ltSpell.typingMonitor == null)
			{
				ltSpell.IgnoreWord = true;
			}

			Close();
		}

		/// <summary>
		/// Raises the DialogAction event before a button does its work. NoAction leaves the dialog
		/// open. Cancel closes it as a cancellation of the whole spelling run. In both cases it
		/// returns false, so the caller must stop.
		/// </summary>
		private bool OnDialogAction(DialogActionEnum dAct)
		{
			DialogActionEventArgs args = new DialogActionEventArgs(dAct);
			// The checker raises the event, and a handler may overwrite args.Action; only the
			// value read back afterwards decides what happens here.
			ltSpell.OnDialogAction(args);
			if(args.Action == DialogActionEnum.NoAction)
			{
				return false;
			}
			else
			{
				if(args.Action == DialogActionEnum.Cancel)
				{
					bCloseSelf = true;
					// bCloseSelf is true, so OnClosing marks the spelling run cancelled.
					Close();
					return false;
				}
			}
			return true;
		}

		private void OnHelp(object sender, System.EventArgs e)
		{
			// Help has no built-in behaviour; it is forwarded as the checker's help event.
			ltSpell.OnHelpBtnClick(e);
		}

		private void OnOptions(object sender, System.EventArgs e)
		{
			// Either the built-in OptionsDialog is shown modally, or the checker raises its
			// options event for the host to handle.
			if(ltSpell.DisplayDefaultOption)
			{
				OptionsDialog dlg = new OptionsDialog();
				dlg.SetSpell(ltSpell);
				dlg.ShowDialog(this);
				addWordComb.Text = "";
				// The combo is rebuilt from CustomDictFiles as they stand after the options dialog
				// closes. Enabled is recomputed because LoadCustomDictionaries only ever enables
				// the combo, so an emptied list must be disabled here.
				addWordComb.Items.Clear();
				LoadCustomDictionaries();
				addWordComb.Enabled = addWordComb.Items.Count > 0 ? true : false;				
			} 
			else ltSpell.OnOptionBtnClick(e);
		}

		private void OnTextChanged(object sender, System.EventArgs e)
		{
			// Any edit makes the typed text a candidate replacement; HideSelection true stops
			// highlighting the whole word while it is being edited.
			changeButton.Enabled = true;
			changeAllButton.Enabled = true;
			WordTextBox.HideSelection = true;
		}

		private void OnChange(object sender, System.EventArgs e)
		{
			string word = WordTextBox.Text.Trim();
			bool eventFired = checkWord(word) > 0;
			// A refused unknown word leaves the dialog open for another edit.
			if(!eventFired)
				return;
			ltSpell.DialogChangedWord = word;
			if(OnDialogAction(DialogActionEnum.Change) == false)
			{
				ltSpell.DialogChangedWord = string.Empty;
				return;
			}
			// The accepted replacement becomes the checker's CheckWord only after the handler has
			// allowed the Change action.
			ltSpell.CheckWord = word;
			bCloseSelf = false;

			Close();
		}

		private void OnDoubleClick(object sender, System.EventArgs e)
		{
			// Double-clicking a suggestion acts as Change only when a real suggestion enabled the
			// button; on the placeholder row nothing happens.
			if(changeButton.Enabled == true)
			{
				OnChange(sender, e);
			}
		}

		/// <summary>
		/// Maps the combo selection back to a 1-based WhichCustomDict. Each file is compared in the
		/// form the combo shows, either the full path or the name shortened by UseFileNameInComb.
		/// </summary>
		private void OnAddWordSelect(object sender, System.EventArgs e)
		{
			for (int i = 0; i < ltSpell.CustomDictFiles.Length; i++)
			{
				string str = ltSpell.CustomDictFiles[i];
				if (ltSpell.UseFileNameInComb == true)
					str = System.IO.Path.GetFileNameWithoutExtension(str);
				// When two files share a name once shortened, the first one wins. If nothing
				// matches, WhichCustomDict keeps its value.
				if (str == (string)addWordComb.SelectedItem)
				{
					ltSpell.WhichCustomDict = i + 1;
					break;
				}
			}			
		}

		private void OnLoad(object sender, System.EventArgs e)
		{
			// All dialog state is rebuilt from the checker each time Load fires.
			LoadDialogState();
		}

		private void OnClosing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// CancelSpelling is sticky: once true it stays true; otherwise it takes bCloseSelf.
			if (!ltSpell.CancelSpelling)
				ltSpell.CancelSpelling = bCloseSelf;
			// Saved so the next LoadDialogState reopens the dialog where it was.
			ltSpell.DialogProp.Location = new Point(this.Left, this.Top);
			bCloseSelf = true; // initial value.
		}

		private void OnCombMouseEnter(object sender, EventArgs e)
		{
            // Measures the selected dictionary name in the combo's own font. The Graphics object
            // is disposed right after measuring.
            Graphics gp = Graphics.FromHwnd(this.addWordComb.Handle);
			SizeF sz = gp.MeasureString(addWordComb.Text, addWordComb.Font);
			gp.Dispose();
			// The width is rounded before comparing. With the combo 240 wide, text measuring 230
			// gets a tooltip whenever the system metric is 10 or more; shorter text clears every
			// tooltip set on toolTip1.
			if(Convert.ToInt32(sz.Width) >= addWordComb.Width - C1.Util.NativeMethods.GetSystemMetrics(SM_CYVTHUMB))
				toolTip1.SetToolTip(addWordComb, addWordComb.Text);
			else
				toolTip1.RemoveAll();
		}
		#endregion
	}
}
