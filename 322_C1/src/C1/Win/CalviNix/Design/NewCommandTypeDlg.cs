/*
 * Runs a designer dialog that decides what command a link should point to: a new command of a
 * chosen type, an existing command from the holder, or a new command seeded from a built-in list
 * of standard entries. The constructor fills the three lists and picks a starting mode from the
 * link's current command. After that, selection and radio handlers keep the lists, name, text and
 * image in step. The shared _internalChange flag stops handlers from reacting to changes the code
 * makes itself, and the two dirty flags keep the user's typed name and text from being
 * overwritten. After the dialog closes, the caller reads the outcome through the Ret properties.
 */
namespace C1.Win.CalviNix.Design
{
	using System;
	using System.Drawing;
	using System.Collections;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.ComponentModel.Design.Serialization;
	using System.Globalization;
	using System.Windows.Forms;
	using System.Reflection;
	using C1.Util.Design;

	internal class NewCommandTypeDlg : Form
	{
		/// <summary>
		/// The link being edited. Its Command and Text seed the dialog, and the setup and selection
		/// handlers compare entries against its Command.
		/// </summary>
		private CalviNixLink			   _cl;
		/// <summary>
		/// Holder whose Commands fill the existing list and are scanned by s_makeCommandName. Its
		/// Site must be non-null, because the constructor calls Site.GetService on it.
		/// </summary>
		private CalviNixHolder			   _ch;
		/// <summary>
		/// Naming service from the holder's site. It may be null, in which case generated names
		/// fall back to empty or are left unchanged.
		/// </summary>
		private INameCreationService	  _ncs;
		/// <summary>
		/// Set only by user typing in the text box. While it is set, _setupForCreateNew keeps the
		/// typed text. Picking an existing or standard entry clears it, because the field then
		/// mirrors that entry.
		/// </summary>
		private bool					  _commandTextDirty;
		/// <summary>
		/// Same rule as _commandTextDirty, but for the name box.
		/// </summary>
		private bool					  _commandNameDirty;

		private EscTextBox _commandText;
		private System.Windows.Forms.ListBox _commands;
		private System.Windows.Forms.ListBox _standard;
		private System.Windows.Forms.RadioButton _radioStandard;
		private System.Windows.Forms.RadioButton _radioExist;
		private System.Windows.Forms.RadioButton _radioNew;
		private EscTextBox _commandName;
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
		/// Builds a lower-camel name from the type name plus one more than the highest numeric
		/// suffix already used, compared case-insensitively. With commands named "calviNix1" and
		/// "CalviNix3" and type CalviNix, the result is "calviNix4". If none match, the suffix
		/// is 1.
		/// </summary>
		private static string s_makeCommandName(CalviNixHolder ch, Type commandType)
		{
			string name = new CommandTypeItem(commandType).ToString();
			string lname = name.ToLower();
			
			int newIdx = 1;
			foreach (CalviNix command in ch.Commands)
			{
				// Unsited commands have no name to compare, so they are skipped.
				if (command.Site != null)
				{
					string cmdName = command.Site.Name.ToLower();
					if (cmdName.StartsWith(lname))
					{
						string idx = cmdName.Substring(lname.Length);
						// A suffix that is not a whole number is ignored. For type CalviNix, a
						// command named "calvinixmenu1" leaves "menu1", which fails to parse. A
						// command named exactly "calvinix" leaves "", which also fails.
						try
						{
							newIdx = Math.Max(int.Parse(idx, CultureInfo.InvariantCulture) + 1, newIdx);
						}
						catch 
						{
						}
					}		
				}
			}
			// Only the first character is lowered; the rest keeps the type name's casing. For
			// example, "CalviNixMenu" with 2 gives "calviNixMenu2".
			return lname.Substring(0, 1) + name.Substring(1) + newIdx.ToString();
		}

		/// <summary>
		/// List entry for a command type. ToString returns the short type name, which the sorted
		/// list shows and s_makeCommandName uses as a name base.
		/// </summary>
		private class CommandTypeItem
		{
			public System.Type CommandType = typeof(object);

			public CommandTypeItem(System.Type type)
			{
				CommandType = type;
			}

			public override string ToString()
			{
				return CommandType.Name;
			}
		}

		private class ExistingCommandItem
		{
			public CalviNix	Command;

			public ExistingCommandItem(CalviNix command)
			{
				Command = command;
			}

			/// <summary>
			/// "(none)" covers a null command and "(unnamed)" covers an unsited one, so the list
			/// never calls Site.Name on null.
			/// </summary>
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
		/// Standard list entry. Text is shown in the list and copied into the command text, and
		/// Image goes to the preview. Image is null for entries built without a picture.
		/// </summary>
		private class StandardCommandItem
		{
			private Image  _image;
			private string _text = string.Empty;
			
			public StandardCommandItem(string text, Image image)
			{
				_text = text;
				_image = image;
			}

			public string Text
			{
				get
				{
					return _text;
				}
				set
				{
					_text = value;
				}
			}
			public Image Image
			{
				get
				{
					return _image;
				}
				set
				{
					_image = value;
				}
			}
		
			public override string ToString()
			{
				return Text;
			}
		}

		/// <summary>
		/// A standard entry that heads a group (File, Edit, ...). Picking one makes a CalviNixMenu
		/// instead of a plain CalviNix.
		/// </summary>
		private class StandardCommandMenuItem : StandardCommandItem
		{
			private ArrayList _items = new ArrayList();
			
			public StandardCommandMenuItem(string text, Image image) : base(text, image)
			{
			}

			public ArrayList Items
			{
				get
				{
					return _items;
				}
			}
		}

		/// <summary>
		/// Starts true so that events raised while the constructor fills lists and sets fields are
		/// ignored; the constructor sets it false as its last step. Each handler that changes
		/// controls saves it, sets it true, and restores the saved value afterwards.
		/// </summary>
		private bool _internalChange = true;

		public NewCommandTypeDlg(CalviNixLink cl, CalviNixHolder ch)
		{
			_cl = cl;
			_ch = ch;
			// The cast yields null when the site offers no naming service, and later code checks
			// for that.
			_ncs = _ch.Site.GetService(typeof(INameCreationService)) as INameCreationService;
			InitializeComponent();
			C1.Win.Localization.StringsManager.LocalizeControl(typeof(C1.Win.CalviNix.Localization.DesignStrings), this, typeof(NewCommandTypeDlg));

			{
				// When the link's bar is a menu whose menu form is open, the dialog is made
				// topmost so it shows above that form.
				CalviNixMenu menu = cl.Bar as CalviNixMenu;
				if (menu != null && ((IBarInternal)menu).MenuForm != null)
					this.TopMost = true;
			}

			// The default type is the existing command's own type. For an empty link it is
			// CalviNixMenu when the bar is a C1MainMenu, and CalviNix otherwise.
			Type defaultType = typeof(CalviNix);
			if (cl.Command == CalviNix.Empty)
			{
				if (cl.Bar is C1MainMenu)
					defaultType = typeof(CalviNixMenu);
			}
			else
			{
				defaultType = cl.Command.GetType();
			}

			// Offers every exported type in the calling assembly that is CalviNix or derives from
			// it.
			// The list is sorted: the default type is selected once all are in (the last index need not be the item
			// added, and Mono's sorted list drops its selection on each Add).
			CommandTypeItem selected = null;
			// GetCallingAssembly is the assembly of the code that called this constructor.
			Type[] types = System.Reflection.Assembly.GetCallingAssembly().GetExportedTypes();
			foreach (Type type in types)
			{
				if (type == typeof(CalviNix) 
					|| type.IsSubclassOf(typeof(CalviNix)))
				{
					CommandTypeItem item = new CommandTypeItem(type);
					_commandType.Items.Add(item);
					if (type == defaultType)
						selected = item;
				}
			}
			_commandType.SelectedItem = selected;

			FillExistingCommands();
			FillStandardCommands();
			
			// Setting these fires the radio handlers, so _setupForCreateNew or
			// _setupForLinkToExisting runs here while _internalChange is still true.
			_radioNew.Checked = (cl.Command == CalviNix.Empty);
			_radioExist.Checked =  (cl.Command != CalviNix.Empty);
			_radioStandard.Checked = false;
			
			// With no commands in the holder, the whole existing group is disabled, so that mode
			// cannot be picked.
			_grpExisting.Enabled = (_commands.Items.Count > 0);
			
			_commandText.Text = cl.Text;
			_commandImage.Image = cl.Command.Image;
			// The name comes from the first source available: the existing command's site name,
			// then a name from the naming service for the default type, then empty. This
			// overwrites any name the radio setup just generated.
			_commandName.Text = ((cl.Command.Site != null) ? cl.Command.Site.Name  : ((_ncs != null) ? _ncs.CreateName(_ch.Site.Container, defaultType) : string.Empty));

			// The text box is editable only when the current command's Text property is writable.
			_commandText.Enabled = ! TypeDescriptor.GetProperties(cl.Command)["Text"].IsReadOnly;
			_commandName.Enabled = true;
			_internalChange = false;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			// The type list is cleared whatever the disposing flag is.
			_commandType.Items.Clear();
			base.Dispose(disposing);
		}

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
			this._btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this._btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this._btnCancel.Location = new System.Drawing.Point(408, 291);
			this._btnCancel.Name = "_btnCancel";
			this._btnCancel.Size = new System.Drawing.Size(90, 23);
			this._btnCancel.TabIndex = 5;
			this._btnCancel.Text = "Cancel";
			// 
			// _btnOk
			// 
			this._btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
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
		
		private void FillExistingCommands()
		{
			if (_ch != null)
			{
				foreach (CalviNix c in _ch.Commands)
				{
					// _commands is unsorted, so Count - 1 is always the entry just added.
					// Selecting it does nothing else yet, because _internalChange is true during
					// construction.
					_commands.Items.Add(new ExistingCommandItem(c));
					if (_cl.Command == c)
						_commands.SelectedIndex = _commands.Items.Count - 1;
				}
			}
		}

		private void FillStandardCommands()
		{
			// The flag is saved and restored rather than set false, because the constructor calls
			// this while the flag must stay true.
			bool oldChange = _internalChange;
			_internalChange = true;
			StandardCommandMenuItem file = new StandardCommandMenuItem(C1.Win.CalviNix.Localization.DesignStrings.StandardCommandItemFile, null);
			StandardCommandItem new1 = new StandardCommandItem(C1.Win.CalviNix.Localization.DesignStrings.StandardCommandItemNew, ResourceImage("New"));
			StandardCommandItem open = new StandardCommandItem(C1.Win.CalviNix.Localization.DesignStrings.StandardCommandItemOpen, ResourceImage("Open"));
			StandardCommandItem close = new StandardCommandItem(C1.Win.CalviNix.Localization.DesignStrings.StandardCommandItemClose, ResourceImage("CloseFldr"));
			StandardCommandItem save = new StandardCommandItem(C1.Win.CalviNix.Localization.DesignStrings.StandardCommandItemSave, ResourceImage("Save"));
			StandardCommandItem saveas = new StandardCommandItem(C1.Win.CalviNix.Localization.DesignStrings.StandardCommandItemSaveAs, null);
			StandardCommandItem saveall = new StandardCommandItem(C1.Win.CalviNix.Localization.DesignStrings.StandardCommandItemSaveAll, ResourceImage("Saveall"));
			StandardCommandItem print = new StandardCommandItem(C1.Win.CalviNix.Localization.DesignStrings.StandardCommandItemPrint, ResourceImage("Print"));
			StandardCommandItem exit = new StandardCommandItem(C1.Win.CalviNix.Localization.DesignStrings.StandardCommandItemExit, null);
			// _standard is unsorted, so entries appear in add order. Each group header is followed
			// by its entries, and that order is what makes a header sit above its group.
			_standard.Items.Add(file);
			_standard.Items.Add(new1);
			_standard.Items.Add(open);
			_standard.Items.Add(close);
			_standard.Items.Add(save);
			_standard.Items.Add(saveas);
			_standard.Items.Add(saveall);
			_standard.Items.Add(print);
			_standard.Items.Add(exit);

			StandardCommandMenuItem edit = new StandardCommandMenuItem(C1.Win.CalviNix.Localization.DesignStrings.StandardCommandItemEdit, null);
			StandardCommandItem cut = new StandardCommandItem(C1.Win.CalviNix.Localization.DesignStrings.StandardCommandItemCut, ResourceImage("Cut"));
			StandardCommandItem copy = new StandardCommandItem(C1.Win.CalviNix.Localization.DesignStrings.StandardCommandItemCopy, ResourceImage("Copy"));
			StandardCommandItem paste = new StandardCommandItem(C1.Win.CalviNix.Localization.DesignStrings.StandardCommandItemPaste, ResourceImage("Paste"));
			StandardCommandItem selectall = new StandardCommandItem(C1.Win.CalviNix.Localization.DesignStrings.StandardCommandItemSelectAll, ResourceImage("Selectall"));
			StandardCommandItem undo = new StandardCommandItem(C1.Win.CalviNix.Localization.DesignStrings.StandardCommandItemUndo, ResourceImage("Undo"));
			StandardCommandItem delete = new StandardCommandItem(C1.Win.CalviNix.Localization.DesignStrings.StandardCommandItemDelete, ResourceImage("Delete"));
			_standard.Items.Add(edit);
			_standard.Items.Add(cut);
			_standard.Items.Add(copy);
			_standard.Items.Add(paste);
			_standard.Items.Add(selectall);
			_standard.Items.Add(undo);
			_standard.Items.Add(delete);

			StandardCommandMenuItem search = new StandardCommandMenuItem(C1.Win.CalviNix.Localization.DesignStrings.StandardCommandItemSearch, null);
			StandardCommandItem find = new StandardCommandItem(C1.Win.CalviNix.Localization.DesignStrings.StandardCommandItemFind, ResourceImage("Search"));
			StandardCommandItem findnext = new StandardCommandItem(C1.Win.CalviNix.Localization.DesignStrings.StandardCommandItemFindNext, ResourceImage("SearchNext"));
			StandardCommandItem replace = new StandardCommandItem(C1.Win.CalviNix.Localization.DesignStrings.StandardCommandItemReplace, ResourceImage("SearchReplace"));
			StandardCommandItem gotopage = new StandardCommandItem(C1.Win.CalviNix.Localization.DesignStrings.StandardCommandItemGoTo, ResourceImage("Goto"));
			_standard.Items.Add(search);
			_standard.Items.Add(find);
			_standard.Items.Add(findnext);
			_standard.Items.Add(replace);
			_standard.Items.Add(gotopage);

			StandardCommandMenuItem format = new StandardCommandMenuItem(C1.Win.CalviNix.Localization.DesignStrings.StandardCommandItemFormat, null);
			StandardCommandItem bold = new StandardCommandItem(C1.Win.CalviNix.Localization.DesignStrings.StandardCommandItemBold, ResourceImage("Bold"));
			StandardCommandItem italic = new StandardCommandItem(C1.Win.CalviNix.Localization.DesignStrings.StandardCommandItemItalic, ResourceImage("Italic"));
			StandardCommandItem underline = new StandardCommandItem(C1.Win.CalviNix.Localization.DesignStrings.StandardCommandItemUnderline, ResourceImage("Underline"));
			StandardCommandItem strikeout = new StandardCommandItem(C1.Win.CalviNix.Localization.DesignStrings.StandardCommandItemStrikeOut, ResourceImage("StrikeOut"));
			StandardCommandItem alignleft = new StandardCommandItem(C1.Win.CalviNix.Localization.DesignStrings.StandardCommandItemAlignLeft, ResourceImage("AlignLeft"));
			StandardCommandItem aligncenter = new StandardCommandItem(C1.Win.CalviNix.Localization.DesignStrings.StandardCommandItemAlignCenter, ResourceImage("AlignCenter"));
			StandardCommandItem alignright = new StandardCommandItem(C1.Win.CalviNix.Localization.DesignStrings.StandardCommandItemAlignRight, ResourceImage("AlignRight"));
			StandardCommandItem alignjustify = new StandardCommandItem(C1.Win.CalviNix.Localization.DesignStrings.StandardCommandItemAlignFull, ResourceImage("AlignFull"));
			_standard.Items.Add(format);
			_standard.Items.Add(bold);
			_standard.Items.Add(italic);
			_standard.Items.Add(underline);
			_standard.Items.Add(strikeout);
			_standard.Items.Add(alignleft);
			_standard.Items.Add(aligncenter);
			_standard.Items.Add(alignright);
			_standard.Items.Add(alignjustify);
			
			StandardCommandMenuItem window = new StandardCommandMenuItem(C1.Win.CalviNix.Localization.DesignStrings.StandardCommandItemWindow, null);
			StandardCommandItem closewindow = new StandardCommandItem(C1.Win.CalviNix.Localization.DesignStrings.StandardCommandItemCloseWindow, null);
			StandardCommandItem cascade = new StandardCommandItem(C1.Win.CalviNix.Localization.DesignStrings.StandardCommandItemCascade, ResourceImage("Cascade"));
			StandardCommandItem tilehorz = new StandardCommandItem(C1.Win.CalviNix.Localization.DesignStrings.StandardCommandItemTileHorz, ResourceImage("TileHorz"));
			StandardCommandItem tilevert = new StandardCommandItem(C1.Win.CalviNix.Localization.DesignStrings.StandardCommandItemTileVert, ResourceImage("TileVert"));
			StandardCommandItem minimizeall = new StandardCommandItem(C1.Win.CalviNix.Localization.DesignStrings.StandardCommandItemMinimizeAll, ResourceImage("MinimizeAll"));
			StandardCommandItem arrangelcons = new StandardCommandItem(C1.Win.CalviNix.Localization.DesignStrings.StandardCommandItemArrange, ResourceImage("Arrange"));
			_standard.Items.Add(window);
			_standard.Items.Add(closewindow);
			_standard.Items.Add(cascade);
			_standard.Items.Add(tilehorz);
			_standard.Items.Add(tilevert);
			_standard.Items.Add(minimizeall);
			_standard.Items.Add(arrangelcons);
			
			StandardCommandMenuItem help = new StandardCommandMenuItem(C1.Win.CalviNix.Localization.DesignStrings.StandardCommandItemHelp, null);
			StandardCommandItem contents = new StandardCommandItem(C1.Win.CalviNix.Localization.DesignStrings.StandardCommandItemContents, null);
			StandardCommandItem helpsearch = new StandardCommandItem(C1.Win.CalviNix.Localization.DesignStrings.StandardCommandItemTopicSearch, null);
			StandardCommandItem register = new StandardCommandItem(C1.Win.CalviNix.Localization.DesignStrings.StandardCommandItemRegister, null);
			StandardCommandItem dowloads = new StandardCommandItem(C1.Win.CalviNix.Localization.DesignStrings.StandardCommandItemHomePage, ResourceImage("Home"));
			StandardCommandItem about = new StandardCommandItem(C1.Win.CalviNix.Localization.DesignStrings.StandardCommandItemAbout, null);
			_standard.Items.Add(help);
			_standard.Items.Add(contents);
			_standard.Items.Add(helpsearch);
			_standard.Items.Add(register);
			_standard.Items.Add(dowloads);
			_standard.Items.Add(about);
			
			StandardCommandMenuItem dataset = new StandardCommandMenuItem(C1.Win.CalviNix.Localization.DesignStrings.StandardCommandItemDataSet, null);
			StandardCommandItem dbfirst = new StandardCommandItem(C1.Win.CalviNix.Localization.DesignStrings.StandardCommandItemFirst, ResourceImage("DBFirst"));
			StandardCommandItem dbprior = new StandardCommandItem(C1.Win.CalviNix.Localization.DesignStrings.StandardCommandItemPrior, ResourceImage("DBPrior"));			
			StandardCommandItem dbnext = new StandardCommandItem(C1.Win.CalviNix.Localization.DesignStrings.StandardCommandItemNext, ResourceImage("DBNext"));
			StandardCommandItem dblast = new StandardCommandItem(C1.Win.CalviNix.Localization.DesignStrings.StandardCommandItemLast, ResourceImage("DBLast"));
			StandardCommandItem dbinsert = new StandardCommandItem(C1.Win.CalviNix.Localization.DesignStrings.StandardCommandItemInsert, ResourceImage("DBInsert"));
			StandardCommandItem dbdelete = new StandardCommandItem(C1.Win.CalviNix.Localization.DesignStrings.StandardCommandItemDelete2, ResourceImage("DBDelete"));
			StandardCommandItem dbedit = new StandardCommandItem(C1.Win.CalviNix.Localization.DesignStrings.StandardCommandItemEdit2, ResourceImage("DBEdit"));
			StandardCommandItem dbpost = new StandardCommandItem(C1.Win.CalviNix.Localization.DesignStrings.StandardCommandItemPost, ResourceImage("DBPost"));
			StandardCommandItem dbcancel = new StandardCommandItem(C1.Win.CalviNix.Localization.DesignStrings.StandardCommandItemCancel, ResourceImage("DBCancel"));
			StandardCommandItem dbrefresh = new StandardCommandItem(C1.Win.CalviNix.Localization.DesignStrings.StandardCommandItemRefresh, ResourceImage("DBRefresh"));
			_standard.Items.Add(dataset);
			_standard.Items.Add(dbfirst);
			_standard.Items.Add(dbprior);
			_standard.Items.Add(dbnext);
			_standard.Items.Add(dblast);
			_standard.Items.Add(dbinsert);
			_standard.Items.Add(dbdelete);
			_standard.Items.Add(dbedit);
			_standard.Items.Add(dbpost);
			_standard.Items.Add(dbcancel);
			_standard.Items.Add(dbrefresh);
			_internalChange = oldChange;
		}

		/// <summary>
		/// Loads a bitmap embedded in the CalviNix assembly and makes magenta transparent. Any
		/// failure, such as a missing resource, returns the system error icon instead, so the list
		/// still fills.
		/// </summary>
		private Image ResourceImage(string name)
		{
			try
			{
				// The resource name is built from the given name; for example, "Save" gives
				// "C1.Win.CalviNix.Resources.Save.bmp".
				Bitmap map = new Bitmap(Assembly.GetAssembly(typeof(CalviNix)).GetManifestResourceStream("C1.Win.CalviNix.Resources." + name + ".bmp"));
				if (map != null)
					map.MakeTransparent(Color.Magenta);
				return map;
			}
			catch
			{
				return SystemIcons.Error.ToBitmap();
			}
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad (e);
			// Focus and select-all let the first keystrokes replace the whole text.
			_commandText.Focus();
			_commandText.SelectAll();
		}

		private void _onMenuFormClosed(object sender, EventArgs e)
		{
			((Form)sender).Closed -= new EventHandler(_onMenuFormClosed);
			this.Close();
		}

		private void _list_DoubleClick(object sender, EventArgs e)
		{
			// Double-clicking either list accepts the dialog through the OK button, whose
			// DialogResult is OK.
			_btnOk.PerformClick();
		}

		private void _setupForCreateNew()
		{
			bool oldChange = _internalChange;
			_internalChange = true;
			// setup happens when one of the radio buttons becomes selected
			CommandTypeItem type = _commandType.SelectedItem as CommandTypeItem;
			// With no type selected, CalviNix is assumed, so the TypeDescriptor lookup below has a
			// type.
			if (type == null)
				type = new CommandTypeItem(typeof(CalviNix));
			// Clearing the existing selection makes RetExistingCommand return null in this mode.
			_commands.SelectedItem = null;
			// This checks the Text property on the type, not an instance, because no command of
			// that type exists yet.
			_commandText.Enabled = ! TypeDescriptor.GetProperties(type.CommandType)["Text"].IsReadOnly;
			_commandName.Enabled = true;
			if (! _commandNameDirty && _ncs != null)
				_commandName.Text = _ncs.CreateName(_ch.Site.Container, type.CommandType);;
			
			// Untyped text goes back to the link's own text, undoing text copied from an existing
			// or standard pick.
			if (! _commandTextDirty)
				_commandText.Text = _cl.Text;
			
			_internalChange = oldChange;
		}

		private void _setupForLinkToExisting()
		{
			bool oldChange = _internalChange;
			_internalChange = true;
			// setup happens when one of the radio buttons becomes selected; a command picked in the list stays
			foreach (ExistingCommandItem item in _commands.Items)
			{
				if (item.Command == _cl.Command && _commands.SelectedItem == null)
				{
					_commands.SelectedItem = item;
					break;
				}
			}
			if (_commands.SelectedItem == null && _commands.Items.Count > 0)
				_commands.SelectedIndex = 0;
			_internalChange = oldChange;
		}

		private void _setupForCreateStandard()
		{
			bool oldChange = _internalChange;
			_internalChange = true;
			// setup happens when one of the radio buttons becomes selected
			_commands.SelectedItem = null;
			_commandText.Enabled = true;
			_commandName.Enabled = true;
			_internalChange = oldChange;
		}

		private void _commandType_SelectedIndexChanged(object sender, EventArgs e)
		{
			CommandTypeItem item = _commandType.SelectedItem as CommandTypeItem;
			// Only a pick made by the user switches modes. Setting _radioNew.Checked still runs
			// its handler, and so _setupForCreateNew, because the radio handlers do not check the
			// flag.
			if (! _internalChange)
			{
				// user selected type -> create new state
				_internalChange = true;
				if (! _radioNew.Checked)
					_radioNew.Checked = true;
				_standard.SelectedItem = null;
				// The preview is cleared because a bare type has no standard or existing image to
				// show.
				_commandImage.Image = null;
				_internalChange = false;
			}

			// This runs on every selection change, internal ones included, so the help label
			// always follows the selected type.
			DescriptionAttribute description = TypeDescriptor.GetAttributes(item.CommandType)[typeof(DescriptionAttribute)] as DescriptionAttribute;
			_helpText.Text = description.Description;
		}

		private void _commands_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (! _internalChange)
			{
				_internalChange = true;
				ExistingCommandItem command = _commands.SelectedItem as ExistingCommandItem;
				// Only the link's own command stays editable. Any other command is shown
				// read-only, since linking reuses that command's name and text.
				if (_cl.Command == command.Command)
				{
					_commandText.Enabled = ! TypeDescriptor.GetProperties(command.Command)["Text"].IsReadOnly;
					_commandName.Enabled = true;
				}
				else
				{
					_commandName.Enabled = _commandText.Enabled = false;
				}
				_commandName.Text = command.Command.Site.Name;
				_commandText.Text = command.Command.Text;
				_commandImage.Image = command.Command.Image;
				// Pending window messages are processed before the dirty flags are cleared below.
				Application.DoEvents();
				// The fields now mirror the picked command, so they count as unedited.
				_commandTextDirty = false;
				_commandNameDirty = false;
				// The type list is synced to the command's exact runtime type. If that type is not
				// listed, the selection stays as it was.
				foreach (CommandTypeItem item in _commandType.Items)
				{
					if (item.CommandType == command.Command.GetType())
					{
						_commandType.SelectedItem = item;
						break;
					}
				}
				// Checking the radio runs _setupForLinkToExisting, which keeps this pick because
				// SelectedItem is already set.
				if (! _radioExist.Checked)
					_radioExist.Checked = true;
				_standard.SelectedItem = null;
				_internalChange = false;
			}
		}
		
		private void _standard_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (! _internalChange)
			{
				_internalChange = true;
				StandardCommandItem command = _standard.SelectedItem as StandardCommandItem;
				_commandName.Enabled = _commandText.Enabled = true;
				_commandText.Text = command.Text;
				_commandImage.Image = command.Image;
				_commandTextDirty = false;
				_commandNameDirty = false;
				// Group headers map to CalviNixMenu and other entries to CalviNix. The name is
				// built by s_makeCommandName rather than the naming service, so it follows the
				// type's own numbering.
				foreach (CommandTypeItem item in _commandType.Items)
				{
					if (command is StandardCommandMenuItem)
					{
						if (item.CommandType == typeof(CalviNixMenu))
						{
							_commandType.SelectedItem = item;
							_commandName.Text = s_makeCommandName(_ch, typeof(CalviNixMenu));
							break;
						}
					}
					else
					{
						if (item.CommandType == typeof(CalviNix))
						{
							_commandType.SelectedItem = item;
							_commandName.Text = s_makeCommandName(_ch, typeof(CalviNix));
							break;
						}
					}
				}
				// Checking the radio runs _setupForCreateStandard, which also clears the existing
				// selection.
				if (! _radioStandard.Checked)
					_radioStandard.Checked = true;
				_commands.SelectedItem = null;
				_internalChange = false;
			}
		}

		private void _commandText_TextChanged(object sender, EventArgs e)
		{
			// Only user edits mark the field dirty; programmatic writes happen while the flag is
			// true.
			if (! _internalChange)
			{
				_commandTextDirty = true;
			}
		}

		private void _commandName_TextChanged(object sender, EventArgs e)
		{
			if (! _internalChange)
			{
				_commandNameDirty = true;
			}
		}

		/// <summary>
		/// True for both the new mode and the standard mode. In either case the caller gets the
		/// type, name, text and image from the other Ret properties.
		/// </summary>
		public bool RetCreateNewCommand
		{
			get
			{
				return _radioNew.Checked || _radioStandard.Checked;
			}
		}

		public CalviNix RetExistingCommand
		{
			get
			{
				// This is null in the new and standard modes, because their setup clears the
				// existing selection.
				ExistingCommandItem cmd = _commands.SelectedItem as ExistingCommandItem;
				if (cmd != null)
					return cmd.Command;
				return null;
			}
		}

		public Type RetCommandType
		{
			get
			{
				CommandTypeItem typeItem = _commandType.SelectedItem as CommandTypeItem;
				if (typeItem != null)
					return typeItem.CommandType;
				return null;
			}
		}

		public string RetCommandText
		{
			get
			{
				return _commandText.Text;
			}
		}

		public string RetCommandName
		{
			get
			{
				return _commandName.Text;
			}
		}

		/// <summary>
		/// The image shown in the preview. It comes from the picked existing or standard entry, or
		/// from the link at start, and it is null after the user picks a bare type.
		/// </summary>
		public Image RetCommandImage
		{
			get
			{
				return _commandImage.Image;
			}
		}

		public string RetCommandTypeName
		{
			get
			{
				// This is empty when no type is selected, rather than null as RetCommandType would
				// give.
				CommandTypeItem type = _commandType.SelectedItem as CommandTypeItem;
				if (type == null)
					return string.Empty;
				return type.ToString();
			}
		}

		private void _radioNew_CheckedChanged(object sender, EventArgs e)
		{
			if (_radioNew.Checked)
			{
				_setupForCreateNew();
				// The three radio buttons sit in different group boxes, and WinForms only makes
				// radio buttons exclusive within one container. So each handler unchecks the other
				// two itself.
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

		private void _radioStandard_CheckedChanged(object sender, EventArgs e)
		{
			if (_radioStandard.Checked)
			{
				_setupForCreateStandard();
				_radioNew.Checked = false;
				_radioExist.Checked = false;
				// Index 0 is the File header. When this runs outside internal changes, selecting
				// it calls _standard_SelectedIndexChanged, which picks CalviNixMenu and builds a
				// name such as "calviNixMenu1".
				if (_standard.SelectedItem == null)
					_standard.SelectedIndex = 0;
			}
		}
	}
}
