/*
 * A design-time dialog that chooses how a CalviNixLink gets its command: create a new command of a
 * chosen CalviNix type, link to a command already in the CalviNixHolder, or create one from a
 * fixed list of standard menu entries. The constructor fills the type list by reflection, then
 * fills the existing and standard lists, and picks a starting mode from whether the link's command
 * is CalviNix.Empty. The three radio buttons and three list boxes drive each other through
 * selection handlers. The shared _internalChange flag keeps those handlers, and the dirty tracking
 * of the name and text boxes, from reacting to changes the code makes itself. After the dialog
 * closes, the caller reads the outcome through the Ret properties, which read the controls'
 * current state.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Reflection;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Windows.Forms;

namespace C1.Win.CalviNix.Design
{
	internal class NewCommandTypeDlg : System.Windows.Forms.Form
	{
		/// <summary>
		/// The link being edited. Its Command, Text and Bar seed the dialog's starting selections
		/// and field values.
		/// </summary>
		private CalviNixLink _cl;
		/// <summary>
		/// The holder whose Commands fill the existing list and feed s_makeCommandName. Its Site
		/// supplies the name service and the container passed to it.
		/// </summary>
		private CalviNixHolder _ch;
		/// <summary>
		/// Name service from the holder's site. It may be null, and every use checks for that, so
		/// names are then not generated through it.
		/// </summary>
		private INameCreationService _ncs;
		/// <summary>
		/// Set only by user edits of the text box. While it is set, _setupForCreateNew leaves the
		/// text alone instead of restoring the link's text. Selecting an existing or standard
		/// command clears it.
		/// </summary>
		private bool _commandTextDirty;
		/// <summary>
		/// Set only by user edits of the name box. While it is set, _setupForCreateNew keeps the
		/// user's name instead of asking the name service for a new one.
		/// </summary>
		private bool _commandNameDirty;

		private C1.Util.Design.EscTextBox _commandText;
		private System.Windows.Forms.ListBox _commands;
		private System.Windows.Forms.ListBox _standard;
		private System.Windows.Forms.RadioButton _radioStandard;
		private System.Windows.Forms.RadioButton _radioExist;
		private System.Windows.Forms.RadioButton _radioNew;
		private C1.Util.Design.EscTextBox _commandName;
		private System.Windows.Forms.Button _btnOk;
		private System.Windows.Forms.Button _btnCancel;
		private System.Windows.Forms.Label _helpText;
		private System.Windows.Forms.ListBox _commandType;
		private System.Windows.Forms.PictureBox _commandImage;
		private System.Windows.Forms.GroupBox _grpNew;
		private System.Windows.Forms.GroupBox _grpExisting;
		private System.Windows.Forms.GroupBox _grpStandard;
		private System.Windows.Forms.GroupBox groupBox4;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label5;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Wraps a Type for the type list. Its ToString is what the list shows and what
		/// RetCommandTypeName returns.
		/// </summary>
		private class CommandTypeItem
		{
			public Type CommandType = typeof(object);
			public CommandTypeItem(Type type) { CommandType = type; }
			public override string ToString() { return CommandType.Name; }
		}

		/// <summary>
		/// Wraps a holder command for the existing list. It displays the site name, "(unnamed)" for
		/// an unsited command, and "(none)" for null.
		/// </summary>
		private class ExistingCommandItem
		{
			public CalviNix Command;
			public ExistingCommandItem(CalviNix command) { Command = command; }
			public override string ToString() 
			{ 
				if (Command == null)
					return "(none)";
				if (Command.Site == null)
					return "(unnamed)";
				return Command.Site.Name;
			}
		}

		/// <summary>
		/// A fixed text and image offered in the standard list. Selecting one copies both into the
		/// property fields.
		/// </summary>
		private class StandardCommandItem
		{
			private string _text = "";
			private Image _image;

			public StandardCommandItem(string text, Image image)
			{
				_text = text;
				_image = image;
			}

			public string Text
			{
				get { return _text; }
				set { _text = value; }
			}

			public Image Image
			{
				get { return _image; }
				set { _image = value; }
			}

			public override string ToString() { return Text; }
		}

		/// <summary>
		/// Marks a menu header in the standard list. Its type alone makes
		/// _standard_SelectedIndexChanged pick CalviNixMenu instead of CalviNix.
		/// </summary>
		private class StandardCommandMenuItem : StandardCommandItem
		{
			private ArrayList _items = new ArrayList();

			public StandardCommandMenuItem(string text, Image image) : base(text, image)
			{
			}

			public ArrayList Items
			{
				get { return _items; }
			}
		}

		private static string s_makeCommandName(CalviNixHolder ch, Type commandType)
		{
			// The base name is the type's Name, compared case-insensitively against existing site
			// names. For example, if the type is CalviNixMenu and "calviNixMenu3" exists, this
			// returns "calviNixMenu4".
			string baseName = new CommandTypeItem(commandType).ToString();
			string baseNameLower = baseName.ToLower();
			int startNum = 1;
			foreach (CalviNix c in ch.Commands)
			{
				// Unsited commands have no name to compare, so they never raise the counter.
				if (c.Site != null)
				{
					string cname = c.Site.Name.ToLower();
					if (cname.StartsWith(baseNameLower))
					{
						// Only what follows the base name is parsed. A non-numeric or empty suffix
						// (as in "calviNixMenuFile" or an exact match) makes int.Parse throw; the
						// catch skips that command.
						string suffix = cname.Substring(baseNameLower.Length);
						try
						{
							// The counter becomes the highest numeric suffix plus one, so gaps are
							// not reused. Names ending in 1 and 5 give 6. With base "calviNix",
							// the name "calviNixMenu3" also matches the prefix, but its suffix
							// "menu3" fails to parse and is skipped.
							startNum = Math.Max(int.Parse(suffix, System.Globalization.CultureInfo.InvariantCulture) + 1, startNum);
						}
						catch {}
					}
				}
			}
			// Only the first letter is lowered and the rest keeps the type's casing. With no
			// numbered matches, CalviNix gives "calviNix1".
			return baseNameLower.Substring(0, 1) + baseName.Substring(1) + startNum.ToString();
		}

		/// <summary>
		/// Starts true, so the handlers fired while the constructor sets selections and text treat
		/// those changes as internal. The constructor clears it as its last step.
		/// </summary>
		private bool _internalChange = true;
		public NewCommandTypeDlg(CalviNixLink cl, CalviNixHolder ch)
		{
			_cl = cl;
			_ch = ch;
			_ncs = _ch.Site.GetService(typeof(INameCreationService)) as INameCreationService;
            //
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            // Localization runs after InitializeComponent, because it needs the controls to exist.
            C1.Util.Localization.LocalizationHelper.LocalizeControl(this, null);
            // The dialog is kept on top only when the link's bar is a CalviNixMenu whose host form
            // is non-null.
            CalviNixMenu menu = cl.Bar as CalviNixMenu;
            if (menu != null && ((ICommandBarHost)menu).GetHostForm() != null)
                TopMost = true;

			// The type preselected in the list is the linked command's own type. With no command
			// linked, it is CalviNixMenu on a main menu and CalviNix everywhere else.
			Type ctype = typeof(CalviNix);
			if (cl.Command == CalviNix.Empty)
			{
				if (cl.Bar is C1MainMenu)
					ctype = typeof(CalviNixMenu);
			}
			else
				ctype = cl.Command.GetType();
            // The type list holds CalviNix and every exported subclass found in the assembly that
            // called this constructor.
            Type[] types = System.Reflection.Assembly.GetCallingAssembly().GetExportedTypes();
			foreach(Type t in types)
			{
                // Add returns the new item's position in the sorted list, and that position is
                // used to select the type matching ctype. That selection fires
                // _commandType_SelectedIndexChanged, which only updates the help text while the
                // flag is set.
                if ((t == typeof(CalviNix)) || t.IsSubclassOf(typeof(CalviNix)))
				{
					int index = _commandType.Items.Add(new CommandTypeItem(t));
					if (t == ctype)
						_commandType.SelectedIndex = index;
				}
			}

			// Existing commands are listed before the standard entries. Neither fill changes the
			// mode fields.
			FillExistingCommands();
			FillStandardCommands();
			// The three radio buttons sit in separate group boxes, so Windows Forms does not make
			// them exclusive. Exactly one of the first two is set true here, and its handler runs
			// the matching setup method and unchecks the others. The text, image and name assigned
			// below then overwrite what that setup put in the fields.
			_radioNew.Checked = (cl.Command == CalviNix.Empty);
			_radioExist.Checked = !(cl.Command == CalviNix.Empty);
			_radioStandard.Checked = false;
			// When the holder has no commands, the whole existing group is disabled.
			_grpExisting.Enabled = (_commands.Items.Count > 0);

			_commandText.Text = cl.Text;
			_commandImage.Image = cl.Command.Image;
			
			// The name is the linked command's site name if it has one. Otherwise it is a
			// service-generated name for the preselected type, or empty without the service.
			_commandName.Text = (cl.Command.Site != null ? cl.Command.Site.Name : (_ncs != null ? _ncs.CreateName(_ch.Site.Container, ctype) : ""));
			// The text box is editable only when TypeDescriptor reports the command's Text
			// property as writable.
			_commandText.Enabled = !TypeDescriptor.GetProperties(cl.Command)["Text"].IsReadOnly;
			_commandName.Enabled = true;
			_internalChange = false;
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			// The type list is cleared whether or not disposing is true, before base disposal.
			_commandType.Items.Clear();
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this._commandText = new C1.Util.Design.EscTextBox();
			this._commands = new System.Windows.Forms.ListBox();
			this._standard = new System.Windows.Forms.ListBox();
			this._radioStandard = new System.Windows.Forms.RadioButton();
			this._radioExist = new System.Windows.Forms.RadioButton();
			this._radioNew = new System.Windows.Forms.RadioButton();
			this._commandImage = new System.Windows.Forms.PictureBox();
			this._commandName = new C1.Util.Design.EscTextBox();
			this._helpText = new System.Windows.Forms.Label();
			this._commandType = new System.Windows.Forms.ListBox();
			this._btnCancel = new System.Windows.Forms.Button();
			this._btnOk = new System.Windows.Forms.Button();
			this._grpNew = new System.Windows.Forms.GroupBox();
			this._grpExisting = new System.Windows.Forms.GroupBox();
			this._grpStandard = new System.Windows.Forms.GroupBox();
			this.groupBox4 = new System.Windows.Forms.GroupBox();
			this.label6 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this._commandImage)).BeginInit();
			this._grpNew.SuspendLayout();
			this._grpExisting.SuspendLayout();
			this._grpStandard.SuspendLayout();
			this.groupBox4.SuspendLayout();
			this.SuspendLayout();
			// 
			// _commandText
			// 
			this._commandText.Location = new System.Drawing.Point(70, 45);
			this._commandText.Name = "_commandText";
			this._commandText.Size = new System.Drawing.Size(211, 20);
			this._commandText.TabIndex = 2;
			this._commandText.Text = "New Command";
			this._commandText.TextChanged += new System.EventHandler(this._commandText_TextChanged);
			// 
			// _commands
			// 
			this._commands.Dock = System.Windows.Forms.DockStyle.Fill;
			this._commands.Location = new System.Drawing.Point(3, 33);
			this._commands.Name = "_commands";
			this._commands.Size = new System.Drawing.Size(154, 160);
			this._commands.TabIndex = 6;
			this._commands.DoubleClick += new System.EventHandler(this._list_DoubleClick);
			this._commands.SelectedIndexChanged += new System.EventHandler(this._commands_SelectedIndexChanged);
			// 
			// _standard
			// 
			this._standard.Dock = System.Windows.Forms.DockStyle.Fill;
			this._standard.Location = new System.Drawing.Point(3, 33);
			this._standard.Name = "_standard";
			this._standard.Size = new System.Drawing.Size(154, 238);
			this._standard.TabIndex = 8;
			this._standard.DoubleClick += new System.EventHandler(this._list_DoubleClick);
			this._standard.SelectedIndexChanged += new System.EventHandler(this._standard_SelectedIndexChanged);
			// 
			// _radioStandard
			// 
			this._radioStandard.Dock = System.Windows.Forms.DockStyle.Top;
			this._radioStandard.Location = new System.Drawing.Point(3, 16);
			this._radioStandard.Name = "_radioStandard";
			this._radioStandard.Size = new System.Drawing.Size(154, 17);
			this._radioStandard.TabIndex = 0;
			this._radioStandard.CheckedChanged += new System.EventHandler(this._radioStandard_CheckedChanged);
			// 
			// _radioExist
			// 
			this._radioExist.Dock = System.Windows.Forms.DockStyle.Top;
			this._radioExist.Location = new System.Drawing.Point(3, 16);
			this._radioExist.Name = "_radioExist";
			this._radioExist.Size = new System.Drawing.Size(154, 17);
			this._radioExist.TabIndex = 0;
			this._radioExist.CheckedChanged += new System.EventHandler(this._radioExist_CheckedChanged);
			// 
			// _radioNew
			// 
			this._radioNew.Dock = System.Windows.Forms.DockStyle.Top;
			this._radioNew.Location = new System.Drawing.Point(3, 16);
			this._radioNew.Name = "_radioNew";
			this._radioNew.Size = new System.Drawing.Size(154, 17);
			this._radioNew.TabIndex = 0;
			this._radioNew.CheckedChanged += new System.EventHandler(this._radioNew_CheckedChanged);
			// 
			// _commandImage
			// 
			this._commandImage.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this._commandImage.Location = new System.Drawing.Point(287, 19);
			this._commandImage.Name = "_commandImage";
			this._commandImage.Size = new System.Drawing.Size(32, 32);
			this._commandImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this._commandImage.TabIndex = 1;
			this._commandImage.TabStop = false;
			// 
			// _commandName
			// 
			this._commandName.Location = new System.Drawing.Point(70, 19);
			this._commandName.Name = "_commandName";
			this._commandName.Size = new System.Drawing.Size(211, 20);
			this._commandName.TabIndex = 1;
			this._commandName.Text = "CalviNix1";
			this._commandName.TextChanged += new System.EventHandler(this._commandName_TextChanged);
			// 
			// _helpText
			// 
			this._helpText.Dock = System.Windows.Forms.DockStyle.Bottom;
			this._helpText.Location = new System.Drawing.Point(3, 133);
			this._helpText.Name = "_helpText";
			this._helpText.Size = new System.Drawing.Size(154, 92);
			this._helpText.TabIndex = 2;
			this._helpText.Text = "[tbd] Command description";
			// 
			// _commandType
			// 
			this._commandType.Dock = System.Windows.Forms.DockStyle.Fill;
			this._commandType.Location = new System.Drawing.Point(3, 33);
			this._commandType.Name = "_commandType";
			this._commandType.Size = new System.Drawing.Size(154, 95);
			this._commandType.Sorted = true;
			this._commandType.TabIndex = 4;
			this._commandType.SelectedIndexChanged += new System.EventHandler(this._commandType_SelectedIndexChanged);
			// 
			// _btnCancel
			// 
			this._btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this._btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this._btnCancel.Location = new System.Drawing.Point(408, 291);
			this._btnCancel.Name = "_btnCancel";
			this._btnCancel.Size = new System.Drawing.Size(90, 23);
			this._btnCancel.TabIndex = 5;
			this._btnCancel.Text = "Cancel";
			// 
			// _btnOk
			// 
			this._btnOk.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this._btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this._btnOk.Location = new System.Drawing.Point(312, 291);
			this._btnOk.Name = "_btnOk";
			this._btnOk.Size = new System.Drawing.Size(90, 23);
			this._btnOk.TabIndex = 4;
			this._btnOk.Text = "OK";
			// 
			// _grpNew
			// 
			this._grpNew.Controls.Add(this._commandType);
			this._grpNew.Controls.Add(this._helpText);
			this._grpNew.Controls.Add(this._radioNew);
			this._grpNew.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._grpNew.Location = new System.Drawing.Point(6, 82);
			this._grpNew.Name = "_grpNew";
			this._grpNew.Size = new System.Drawing.Size(160, 228);
			this._grpNew.TabIndex = 1;
			this._grpNew.TabStop = false;
			this._grpNew.Text = "Create a new command";
			// 
			// _grpExisting
			// 
			this._grpExisting.Controls.Add(this._commands);
			this._grpExisting.Controls.Add(this._radioExist);
			this._grpExisting.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._grpExisting.Location = new System.Drawing.Point(172, 82);
			this._grpExisting.Name = "_grpExisting";
			this._grpExisting.Size = new System.Drawing.Size(160, 201);
			this._grpExisting.TabIndex = 2;
			this._grpExisting.TabStop = false;
			this._grpExisting.Text = "Link to existing command";
			// 
			// _grpStandard
			// 
			this._grpStandard.Controls.Add(this._standard);
			this._grpStandard.Controls.Add(this._radioStandard);
			this._grpStandard.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._grpStandard.Location = new System.Drawing.Point(338, 2);
			this._grpStandard.Name = "_grpStandard";
			this._grpStandard.Size = new System.Drawing.Size(160, 281);
			this._grpStandard.TabIndex = 3;
			this._grpStandard.TabStop = false;
			this._grpStandard.Text = "Standard commands";
			// 
			// groupBox4
			// 
			this.groupBox4.Controls.Add(this.label6);
			this.groupBox4.Controls.Add(this.label5);
			this.groupBox4.Controls.Add(this._commandName);
			this.groupBox4.Controls.Add(this._commandText);
			this.groupBox4.Controls.Add(this._commandImage);
			this.groupBox4.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox4.Location = new System.Drawing.Point(7, 2);
			this.groupBox4.Name = "groupBox4";
			this.groupBox4.Size = new System.Drawing.Size(325, 74);
			this.groupBox4.TabIndex = 0;
			this.groupBox4.TabStop = false;
			this.groupBox4.Text = "Command properties";
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(6, 22);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(38, 13);
			this.label6.TabIndex = 0;
			this.label6.Text = "Name:";
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(6, 48);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(31, 13);
			this.label5.TabIndex = 2;
			this.label5.Text = "Text:";
			// 
			// NewCommandTypeDlg
			// 
			this.AcceptButton = this._btnOk;
			this.CancelButton = this._btnCancel;
			this.ClientSize = new System.Drawing.Size(505, 322);
			this.Controls.Add(this.groupBox4);
			this.Controls.Add(this._grpStandard);
			this.Controls.Add(this._grpExisting);
			this.Controls.Add(this._grpNew);
			this.Controls.Add(this._btnCancel);
			this.Controls.Add(this._btnOk);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.Name = "NewCommandTypeDlg";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "Link to Command";
			((System.ComponentModel.ISupportInitialize)(this._commandImage)).EndInit();
			this._grpNew.ResumeLayout(false);
			this._grpExisting.ResumeLayout(false);
			this._grpStandard.ResumeLayout(false);
			this.groupBox4.ResumeLayout(false);
			this.groupBox4.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

		#region Fill Commands

		/// <summary>
		/// Adds one item per holder command in holder order and selects the linked command if it is
		/// among them. A null holder leaves the list empty. The selection fires
		/// _commands_SelectedIndexChanged, which does nothing while the constructor's flag is set.
		/// </summary>
		private void FillExistingCommands()
		{
			if (_ch == null)
				return;

			foreach(CalviNix c in _ch.Commands)
			{
				_commands.Items.Add(new ExistingCommandItem(c));
				if (_cl.Command == c)
					_commands.SelectedIndex = _commands.Items.Count - 1;
			}
		}

		/// <summary>
		/// Adds each header followed by its entries in a fixed order. _standard is not sorted, so
		/// this is also the display order. The flag is forced true for the duration and then
		/// restored to its previous value rather than cleared.
		/// </summary>
		private void FillStandardCommands()
		{
			bool oldInternalChange = _internalChange;
			_internalChange = true;
			// File menu
			StandardCommandMenuItem fileMenu;
			StandardCommandItem newItem;
			StandardCommandItem openItem;
			StandardCommandItem closeItem;
			StandardCommandItem saveItem;
			StandardCommandItem saveAsItem;
			StandardCommandItem saveAllItem;
			StandardCommandItem printItem;
			StandardCommandItem exitItem;
			// Headers and some entries carry no image, so selecting them leaves the picture box
			// empty.
			fileMenu = new StandardCommandMenuItem(CommandStrings.Design.StandardCommandItemFile, null);
			newItem = new StandardCommandItem(CommandStrings.Design.StandardCommandItemNew, ResourceImage("New"));
			openItem = new StandardCommandItem(CommandStrings.Design.StandardCommandItemOpen, ResourceImage("Open"));
			closeItem = new StandardCommandItem(CommandStrings.Design.StandardCommandItemClose, ResourceImage("CloseFldr"));
			saveItem = new StandardCommandItem(CommandStrings.Design.StandardCommandItemSave, ResourceImage("Save"));
			saveAsItem = new StandardCommandItem(CommandStrings.Design.StandardCommandItemSaveAs, null);
			saveAllItem = new StandardCommandItem(CommandStrings.Design.StandardCommandItemSaveAll, ResourceImage("Saveall"));
			printItem = new StandardCommandItem(CommandStrings.Design.StandardCommandItemPrint, ResourceImage("Print"));
			exitItem = new StandardCommandItem(CommandStrings.Design.StandardCommandItemExit, null);
			_standard.Items.Add(fileMenu);
			_standard.Items.Add(newItem);
			_standard.Items.Add(openItem);
			_standard.Items.Add(closeItem);
			_standard.Items.Add(saveItem);
			_standard.Items.Add(saveAsItem);
			_standard.Items.Add(saveAllItem);
			_standard.Items.Add(printItem);
			_standard.Items.Add(exitItem);

			// Edit menu
			StandardCommandMenuItem editMenu;
			StandardCommandItem cutItem;
			StandardCommandItem copyItem;
			StandardCommandItem pasteItem;
			StandardCommandItem selectAllItem;
			StandardCommandItem undoItem;
			StandardCommandItem deleteItem;
			editMenu = new StandardCommandMenuItem(CommandStrings.Design.StandardCommandItemEdit, null);
			cutItem = new StandardCommandItem(CommandStrings.Design.StandardCommandItemCut, ResourceImage("Cut"));
			copyItem = new StandardCommandItem(CommandStrings.Design.StandardCommandItemCopy, ResourceImage("Copy"));
			pasteItem = new StandardCommandItem(CommandStrings.Design.StandardCommandItemPaste, ResourceImage("Paste"));
			selectAllItem = new StandardCommandItem(CommandStrings.Design.StandardCommandItemSelectAll, ResourceImage("Selectall"));
			undoItem = new StandardCommandItem(CommandStrings.Design.StandardCommandItemUndo, ResourceImage("Undo"));
			deleteItem = new StandardCommandItem(CommandStrings.Design.StandardCommandItemDelete, ResourceImage("Delete"));
			_standard.Items.Add(editMenu);
			_standard.Items.Add(cutItem);
			_standard.Items.Add(copyItem);
			_standard.Items.Add(pasteItem);
			_standard.Items.Add(selectAllItem);
			_standard.Items.Add(undoItem);
			_standard.Items.Add(deleteItem);

			// Search menu
			StandardCommandMenuItem searchMenu;
			StandardCommandItem findItem;
			StandardCommandItem findNextItem;
			StandardCommandItem replaceItem;
			StandardCommandItem goToItem;
			searchMenu = new StandardCommandMenuItem(CommandStrings.Design.StandardCommandItemSearch, null);
			findItem = new StandardCommandItem(CommandStrings.Design.StandardCommandItemFind, ResourceImage("Search"));
			findNextItem = new StandardCommandItem(CommandStrings.Design.StandardCommandItemFindNext, ResourceImage("SearchNext"));
			replaceItem = new StandardCommandItem(CommandStrings.Design.StandardCommandItemReplace, ResourceImage("SearchReplace"));
			goToItem = new StandardCommandItem(CommandStrings.Design.StandardCommandItemGoTo, ResourceImage("Goto"));
			_standard.Items.Add(searchMenu);
			_standard.Items.Add(findItem);
			_standard.Items.Add(findNextItem);
			_standard.Items.Add(replaceItem);
			_standard.Items.Add(goToItem);

			// Format menu
			StandardCommandMenuItem formatMenu;
			StandardCommandItem boldItem;
			StandardCommandItem italicItem;
			StandardCommandItem underlineItem;
			StandardCommandItem strikeOutItem;
			StandardCommandItem alignLeftItem;
			StandardCommandItem alignCenterItem;
			StandardCommandItem alignRightItem;
			StandardCommandItem alignFullItem;
			formatMenu = new StandardCommandMenuItem(CommandStrings.Design.StandardCommandItemFormat, null);
			boldItem = new StandardCommandItem(CommandStrings.Design.StandardCommandItemBold, ResourceImage("Bold"));
			italicItem = new StandardCommandItem(CommandStrings.Design.StandardCommandItemItalic, ResourceImage("Italic"));
			underlineItem = new StandardCommandItem(CommandStrings.Design.StandardCommandItemUnderline, ResourceImage("Underline"));
			strikeOutItem = new StandardCommandItem(CommandStrings.Design.StandardCommandItemStrikeOut, ResourceImage("StrikeOut"));
			alignLeftItem = new StandardCommandItem(CommandStrings.Design.StandardCommandItemAlignLeft, ResourceImage("AlignLeft"));
			alignCenterItem = new StandardCommandItem(CommandStrings.Design.StandardCommandItemAlignCenter, ResourceImage("AlignCenter"));
			alignRightItem = new StandardCommandItem(CommandStrings.Design.StandardCommandItemAlignRight, ResourceImage("AlignRight"));
			alignFullItem = new StandardCommandItem(CommandStrings.Design.StandardCommandItemAlignFull, ResourceImage("AlignFull"));
			_standard.Items.Add(formatMenu);
			_standard.Items.Add(boldItem);
			_standard.Items.Add(italicItem);
			_standard.Items.Add(underlineItem);
			_standard.Items.Add(strikeOutItem);
			_standard.Items.Add(alignLeftItem);
			_standard.Items.Add(alignCenterItem);
			_standard.Items.Add(alignRightItem);
			_standard.Items.Add(alignFullItem);
			
			// Window menu
			StandardCommandMenuItem windowMenu;
			StandardCommandItem closeWindowItem;
			StandardCommandItem cascadeItem;
			StandardCommandItem tileHorzItem;
			StandardCommandItem tileVertItem;
			StandardCommandItem minimizeAllItem;
			StandardCommandItem arrangeItem;
			windowMenu = new StandardCommandMenuItem(CommandStrings.Design.StandardCommandItemWindow, null);
			closeWindowItem = new StandardCommandItem(CommandStrings.Design.StandardCommandItemCloseWindow, null);
			cascadeItem = new StandardCommandItem(CommandStrings.Design.StandardCommandItemCascade, ResourceImage("Cascade"));
			tileHorzItem = new StandardCommandItem(CommandStrings.Design.StandardCommandItemTileHorz, ResourceImage("TileHorz"));
			tileVertItem = new StandardCommandItem(CommandStrings.Design.StandardCommandItemTileVert, ResourceImage("TileVert"));
			minimizeAllItem = new StandardCommandItem(CommandStrings.Design.StandardCommandItemMinimizeAll, ResourceImage("MinimizeAll"));
			arrangeItem = new StandardCommandItem(CommandStrings.Design.StandardCommandItemArrange, ResourceImage("Arrange"));
			_standard.Items.Add(windowMenu);
			_standard.Items.Add(closeWindowItem);
			_standard.Items.Add(cascadeItem);
			_standard.Items.Add(tileHorzItem);
			_standard.Items.Add(tileVertItem);
			_standard.Items.Add(minimizeAllItem);
			_standard.Items.Add(arrangeItem);

			// Help menu
			StandardCommandMenuItem helpMenu;
			StandardCommandItem contentsItem;
			StandardCommandItem searchItem;
			StandardCommandItem registerItem;
			StandardCommandItem homeItem;
			StandardCommandItem aboutItem;
			helpMenu = new StandardCommandMenuItem(CommandStrings.Design.StandardCommandItemHelp, null);
			contentsItem = new StandardCommandItem(CommandStrings.Design.StandardCommandItemContents, null);
			searchItem = new StandardCommandItem(CommandStrings.Design.StandardCommandItemTopicSearch, null);
			registerItem = new StandardCommandItem(CommandStrings.Design.StandardCommandItemRegister, null);
			homeItem = new StandardCommandItem(CommandStrings.Design.StandardCommandItemHomePage, ResourceImage("Home"));
			aboutItem = new StandardCommandItem(CommandStrings.Design.StandardCommandItemAbout, null);
			_standard.Items.Add(helpMenu);
			_standard.Items.Add(contentsItem);
			_standard.Items.Add(searchItem);
			_standard.Items.Add(registerItem);
			_standard.Items.Add(homeItem);
			_standard.Items.Add(aboutItem);

			// DataSet bar
			StandardCommandMenuItem dataSetBar;
			StandardCommandItem firstItem;
			StandardCommandItem priorItem;
			StandardCommandItem nextItem;
			StandardCommandItem lastItem;
			StandardCommandItem insertItem;
			StandardCommandItem deleteItem2;
			StandardCommandItem editItem;
			StandardCommandItem postItem;
			StandardCommandItem cancelItem;
			StandardCommandItem refreshItem;
			dataSetBar = new StandardCommandMenuItem(CommandStrings.Design.StandardCommandItemDataSet, null);
			firstItem = new StandardCommandItem(CommandStrings.Design.StandardCommandItemFirst, ResourceImage("DBFirst"));
			priorItem = new StandardCommandItem(CommandStrings.Design.StandardCommandItemPrior, ResourceImage("DBPrior"));
			nextItem = new StandardCommandItem(CommandStrings.Design.StandardCommandItemNext, ResourceImage("DBNext"));
			lastItem = new StandardCommandItem(CommandStrings.Design.StandardCommandItemLast, ResourceImage("DBLast"));
			insertItem = new StandardCommandItem(CommandStrings.Design.StandardCommandItemInsert, ResourceImage("DBInsert"));
			deleteItem2 = new StandardCommandItem(CommandStrings.Design.StandardCommandItemDelete2, ResourceImage("DBDelete"));
			editItem = new StandardCommandItem(CommandStrings.Design.StandardCommandItemEdit2, ResourceImage("DBEdit"));
			postItem = new StandardCommandItem(CommandStrings.Design.StandardCommandItemPost, ResourceImage("DBPost"));
			cancelItem = new StandardCommandItem(CommandStrings.Design.StandardCommandItemCancel, ResourceImage("DBCancel"));
			refreshItem = new StandardCommandItem(CommandStrings.Design.StandardCommandItemRefresh, ResourceImage("DBRefresh"));
			_standard.Items.Add(dataSetBar);
			_standard.Items.Add(firstItem);
			_standard.Items.Add(priorItem);
			_standard.Items.Add(nextItem);
			_standard.Items.Add(lastItem);
			_standard.Items.Add(insertItem);
			_standard.Items.Add(deleteItem2);
			_standard.Items.Add(editItem);
			_standard.Items.Add(postItem);
			_standard.Items.Add(cancelItem);
			_standard.Items.Add(refreshItem);

			_internalChange = oldInternalChange;
		}

		/// <summary>
		/// Builds the resource name from the argument, so "Save" reads
		/// "C1.Win.CalviNix.Resources.Save.bmp". A missing or unreadable resource makes the Bitmap
		/// constructor throw, and the system error icon is returned as a bitmap instead.
		/// </summary>
		private Image ResourceImage(string name)
		{
			try
			{
				// The image is loaded from an embedded bitmap in the assembly that defines
				// CalviNix, and magenta pixels become transparent.
				Bitmap bmp = new Bitmap(Assembly.GetAssembly(typeof(CalviNix)).GetManifestResourceStream("C1.Win.CalviNix.Resources." + name + ".bmp"));
				if (bmp != null) bmp.MakeTransparent(Color.Magenta);
				return bmp;
			}
			catch
			{
				return SystemIcons.Error.ToBitmap();
			}
		}
		#endregion

		#region UI Stuff

		/// <summary>
		/// Focuses the text box and selects its contents, so typing replaces the starting text.
		/// </summary>
		protected override void OnLoad(EventArgs e) 
		{ 
			base.OnLoad(e); 
			_commandText.Focus(); 
			_commandText.SelectAll();
		}

		/// <summary>
		/// Detaches itself from the form that raised Closed before closing this dialog, so it runs
		/// once per subscription.
		/// </summary>
		private void _onMenuFormClosed(object sender, EventArgs e)
		{
			((Form)sender).Closed -= _onMenuFormClosed;
			Close(); // close ourself also
		}

		/// <summary>
		/// A double-click in either list accepts the dialog through the OK button, which closes it
		/// with DialogResult.OK.
		/// </summary>
		private void _list_DoubleClick(object sender, EventArgs e)
		{
			_btnOk.PerformClick();
		}
		#endregion

		#region Selection management

		/// <summary>
		/// Uses the selected type, or CalviNix if none is selected, and clears the existing-command
		/// selection. The name is regenerated and the text restored from the link only when the
		/// user has not edited them. Under the flag, these changes do not set the dirty flags.
		/// </summary>
		private void _setupForCreateNew()
		{
			bool oldInternalChange = _internalChange;
			_internalChange = true;
			CommandTypeItem cti = _commandType.SelectedItem as CommandTypeItem;
			if (cti == null)
				cti = new CommandTypeItem(typeof(CalviNix));
			_commands.SelectedItem = null;
			_commandText.Enabled = !TypeDescriptor.GetProperties(cti.CommandType)["Text"].IsReadOnly;
			_commandName.Enabled = true;
			if (!_commandNameDirty && _ncs != null)
				_commandName.Text = _ncs.CreateName(_ch.Site.Container, cti.CommandType);
			if (!_commandTextDirty)
				_commandText.Text = _cl.Text;
			_internalChange = oldInternalChange;
		}

		/// <summary>
		/// Selects the linked command if it is listed, or else the first entry. Because the flag is
		/// set, _commands_SelectedIndexChanged does not copy that command's fields into the boxes.
		/// </summary>
		private void _setupForLinkToExisting()
		{
			bool oldInternalChange = _internalChange;
			_internalChange = true;
			foreach(ExistingCommandItem eci in _commands.Items)
				if (eci.Command == _cl.Command)
				{
					_commands.SelectedItem = eci;
					break;
				}
			if (_commands.SelectedItem == null && _commands.Items.Count > 0)
				_commands.SelectedIndex = 0;
			_internalChange = oldInternalChange;
		}

		/// <summary>
		/// Clears the existing-command selection and makes both fields editable. The standard entry
		/// itself is chosen by _radioStandard_CheckedChanged.
		/// </summary>
		private void _setupForCreateStandard()
		{
			bool oldInternalChange = _internalChange;
			_internalChange = true;
			_commands.SelectedItem = null;
			_commandText.Enabled = true;
			_commandName.Enabled = true;
			_internalChange = oldInternalChange;
		}

		/// <summary>
		/// A type picked by the user switches to new-command mode, drops any standard selection and
		/// clears the image. Checking _radioNew runs _setupForCreateNew, which saves and restores
		/// the flag. The help text is refreshed from the type's DescriptionAttribute on every
		/// selection change, internal ones included.
		/// </summary>
		private void _commandType_SelectedIndexChanged(object sender, EventArgs e)
		{
			CommandTypeItem cti = _commandType.SelectedItem as CommandTypeItem;
			if (!_internalChange)
			{
				_internalChange = true;
				if (!_radioNew.Checked) _radioNew.Checked = true;
				_standard.SelectedItem = null;
				_commandImage.Image = null;
				_internalChange = false;
			}
			DescriptionAttribute d;
			d = TypeDescriptor.GetAttributes(cti.CommandType)[typeof(DescriptionAttribute)] as DescriptionAttribute;
			_helpText.Text = d.Description;
		}

		/// <summary>
		/// A user pick fills name, text and image from the chosen command. The fields stay editable
		/// only when it is the link's current command; any other command is shown read-only. The
		/// dirty flags are cleared after the fields are set and pending messages are processed. The
		/// matching type is then selected under the flag, so only the help text changes.
		/// </summary>
		private void _commands_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (!_internalChange)
			{
				_internalChange = true;
				ExistingCommandItem eci = _commands.SelectedItem as ExistingCommandItem;
				if (_cl.Command == eci.Command)
				{
					_commandText.Enabled = !TypeDescriptor.GetProperties(eci.Command)["Text"].IsReadOnly;
					_commandName.Enabled = true;
				}
				else
					_commandName.Enabled = _commandText.Enabled = false;
				_commandName.Text = eci.Command.Site.Name;
				_commandText.Text = eci.Command.Text;
				_commandImage.Image = eci.Command.Image;
				Application.DoEvents();
				_commandTextDirty = _commandNameDirty = false;
				foreach (CommandTypeItem cti in _commandType.Items)
					if (cti.CommandType == eci.Command.GetType())
					{
						_commandType.SelectedItem = cti;
						break;
					}
				if (!_radioExist.Checked) _radioExist.Checked = true;
				_standard.SelectedItem = null;
				_internalChange = false;
			}
		}

		/// <summary>
		/// A user pick copies the entry's text and image, clears the dirty flags, and makes both
		/// fields editable. Checking _radioStandard inside this handler runs
		/// _setupForCreateStandard, whose own selection step finds a standard item already chosen.
		/// </summary>
		private void _standard_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (!_internalChange)
			{
				_internalChange = true;
				StandardCommandItem sci = _standard.SelectedItem as StandardCommandItem;
				_commandName.Enabled = _commandText.Enabled = true;
				_commandText.Text = sci.Text;
				_commandImage.Image = sci.Image;
				_commandTextDirty = _commandNameDirty = false;
				// Menu headers map to CalviNixMenu and every other entry to CalviNix. The name
				// is generated from holder names, not from the name service.
				foreach (CommandTypeItem cti in _commandType.Items)
					if (sci is StandardCommandMenuItem)
					{
						if (cti.CommandType == typeof(CalviNixMenu))
						{
							_commandType.SelectedItem = cti;
							_commandName.Text = s_makeCommandName(_ch, typeof(CalviNixMenu));
							break;
						}
					}
					else if (cti.CommandType == typeof(CalviNix))
					{
						_commandType.SelectedItem = cti;
						_commandName.Text = s_makeCommandName(_ch, typeof(CalviNix));
						break;
					}
				if (!_radioStandard.Checked) _radioStandard.Checked = true;
				_commands.SelectedItem = null;
				_internalChange = false;
			}
		}

		/// <summary>
		/// Only edits made while the flag is clear count as user edits.
		/// </summary>
		private void _commandText_TextChanged(object sender, EventArgs e)
		{
			if (!_internalChange)
				_commandTextDirty = true;
		}

		private void _commandName_TextChanged(object sender, EventArgs e)
		{
			if (!_internalChange)
				_commandNameDirty = true;
		}
		#endregion

		#region Public Properties

		/// <summary>
		/// True for both the new and the standard mode, since both produce a new command. Only the
		/// existing mode gives false.
		/// </summary>
		public bool RetCreateNewCommand
		{
			get { return _radioNew.Checked || _radioStandard.Checked; }
		}

		/// <summary>
		/// Returns null when no existing command is selected. Both the new-mode and standard-mode
		/// setups clear that selection.
		/// </summary>
		public CalviNix RetExistingCommand
		{
			get 
			{ 
				ExistingCommandItem eci = _commands.SelectedItem as ExistingCommandItem;
				return eci != null ? eci.Command : null;
			}
		}

		public Type RetCommandType
		{
			get 
			{ 
				CommandTypeItem cti = _commandType.SelectedItem as CommandTypeItem;
				return cti != null ? cti.CommandType : null;
			}
		}

		public string RetCommandText
		{
			get { return _commandText.Text; }
		}

		public string RetCommandName
		{
			get { return _commandName.Text; }
		}

		/// <summary>
		/// Holds the standard entry's image, the existing command's image, the link's starting
		/// image, or null after the user picks a type.
		/// </summary>
		public Image RetCommandImage
		{
			get { return _commandImage.Image; }
		}

		public string RetCommandTypeName
		{
			get 
			{ 
				CommandTypeItem cti = _commandType.SelectedItem as CommandTypeItem;
				// Gives an empty string when no type is selected.
				return cti != null ? cti.ToString() : "";
			}
		}


		#endregion

		/// <summary>
		/// Unchecking the other two buttons fires their handlers, which do nothing because those
		/// buttons are no longer checked.
		/// </summary>
		private void _radioNew_CheckedChanged(object sender, EventArgs e)
		{
			if (_radioNew.Checked)
			{
				_setupForCreateNew();
				_radioExist.Checked = false;
				_radioStandard.Checked = false;
			}
		}

		private void _radioExist_CheckedChanged(object sender, EventArgs e)
		{
			if (_radioExist.Checked)
			{
				_setupForLinkToExisting();
				_radioNew.Checked = false;
				_radioStandard.Checked = false;
			}
		}

		/// <summary>
		/// With no standard entry chosen, the first one, the File header, is selected. When the
		/// flag is clear, that runs _standard_SelectedIndexChanged, which fills the fields and
		/// picks CalviNixMenu.
		/// </summary>
		private void _radioStandard_CheckedChanged(object sender, EventArgs e)
		{
			if (_radioStandard.Checked)
			{
				_setupForCreateStandard();
				_radioNew.Checked = false;
				_radioExist.Checked = false;
				if (_standard.SelectedItem == null)
					_standard.SelectedIndex = 0;
			}
		}
	}
}
