/*
 * A modal form that lets the user attach a command to a link in one of three modes: create a new
 * command of a chosen type, pick one of the holder's existing commands, or start from a built-in
 * list of standard commands. The constructor fills the type list, then the existing and standard
 * lists, and preselects entries from the link's current command. Handlers on the three lists and
 * three radio buttons keep the text, name, image and type fields in step. They share the
 * _internalChange flag, so that changes the code makes itself neither re-enter other handlers nor
 * count as user edits. After the form closes, the caller reads the Ret properties, which return
 * the controls' current state.
 */
using System;
using System.Collections;
using System.ComponentModel;
using App.Util.Localization;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using System.Drawing.Design;

namespace C1.Win.CalviNix.Design
{
	internal class NewCommandTypeDlg : System.Windows.Forms.Form
	{
		#region Privates
		/// <summary>
		/// The link being edited; its Command, Text and OwnerBar seed the initial state, and its
		/// Command is compared against list entries to decide what is editable.
		/// </summary>
		private CalviNixLink  _cl;
		/// <summary>
		/// Holder whose Commands fill the existing list and whose Site supplies both the name
		/// service and the container passed to it.
		/// </summary>
		private CalviNixHolder _ch;
		/// <summary>
		/// Null when the site offers no name creation service; generated names are then skipped,
		/// and the constructor falls back to an empty name.
		/// </summary>
		private System.ComponentModel.Design.Serialization.INameCreationService _ncs;
		/// <summary>
		/// Wraps a Type so the list box shows its short Name; the type list is Sorted, so entries
		/// appear ordered by that name.
		/// </summary>
		class CommandTypeItem
		{
			public Type CommandType = typeof(object);
			public CommandTypeItem(Type type){CommandType = type;}
			public override string ToString()
			{
				return CommandType.Name;
			}
		}
		/// <summary>
		/// Display text falls back to "(none)" when there is no command and "(unnamed)" when the
		/// command has no Site.
		/// </summary>
		class CommandListItem
		{
			public CalviNix Command = null;
			public CommandListItem(CalviNix command){Command = command;}
			public override string ToString()
			{
				if(Command == null)
					return "(none)";
				if (Command.Site == null)
					return "(unnamed)";
				else
					return Command.Site.Name;
			}
		}
		/// <summary>
		/// A built-in entry's caption and optional image; ToString supplies the list box text.
		/// </summary>
		class StandardCommandItem
		{
			public StandardCommandItem(string text, Image image){_text=text; _image=image;}
			string _text = string.Empty;
			Image _image = null;
			public string Text{get{return _text;} set{_text=value;}}
			public Image Image{get{return _image;} set{_image=value;}}
			public override string ToString(){return Text;}
		}
		/// <summary>
		/// Marks a group heading in the standard list; choosing one selects CalviNixMenu as the
		/// type instead of CalviNix.
		/// </summary>
		class StandardCommandGroup : StandardCommandItem
		{
			public StandardCommandGroup(string text, Image image) : base(text, image){}
			ArrayList _children = new ArrayList();
			public ArrayList Children{get{return _children;}}
		}
		/// <summary>
		/// Builds a name from the lower-cased type name plus one more than the highest numeric
		/// suffix already used. For example, with commands calvinix1 and calvinix3 and type
		/// CalviNix, the result is "calviNix4". Every command in the holder needs a Site, because
		/// its name is read here.
		/// </summary>
		private static string s_makeCommandName(CalviNixHolder ch, Type commandType)
		{
			CommandTypeItem d = new CommandTypeItem(commandType);
			string s = d.ToString();
			// The lower-cased form is used for a case-insensitive prefix match against lower-cased
			// site names.
			string ss = s.ToLower(), t;
			int num = 1;
			foreach(CalviNix c in ch.Commands)
			{
				t = c.Site.Name.ToLower();
				// A prefix match can also catch other types' names, such as calvinixmenu1. Its
				// suffix "menu1" fails to parse and the catch skips it. A bare "calvinix" with an
				// empty suffix is skipped the same way.
				if(t.StartsWith(ss))
				{
					string n = t.Substring(ss.Length);
					try
					{
						num = Math.Max(int.Parse(n, CultureInfo.InvariantCulture) + 1, num);
					}
					catch
					{
					}
				}
			}
			// Only the first letter is lower-cased, and the rest keeps the type name's casing:
			// "CalviNix" becomes "c" plus "alviNix", so the result is "calviNix" followed by the
			// number.
			return ss.Substring(0,1)+s.Substring(1)+num.ToString();
		}

		/// <summary>
		/// Set when the user types in the text box; it stops _setupForCreateNew from overwriting
		/// the user's text, and it is cleared when an existing or standard entry is picked.
		/// </summary>
		bool _commandTextDirty = false;
		/// <summary>
		/// Same as _commandTextDirty, for the name box.
		/// </summary>
		bool _commandNameDirty = false;
		/// <summary>
		/// Starts true so that events raised by InitializeComponent and by the constructor's list
		/// filling are ignored; the constructor clears it at the end.
		/// </summary>
		bool _internalChange = true;
		private System.ComponentModel.Container components = null;
		#endregion

		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Panel panelTopLeft;
		private System.Windows.Forms.TextBox _commandText;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Panel panelLeft;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.ListBox _commands;
		private System.Windows.Forms.ListBox _standard;
		private System.Windows.Forms.Label _labelList;
		private System.Windows.Forms.Panel panelRadio;
		private System.Windows.Forms.RadioButton _radioStandard;
		private System.Windows.Forms.RadioButton _radioExist;
		private System.Windows.Forms.RadioButton _radioNew;
		private System.Windows.Forms.Splitter splitter1;
		private System.Windows.Forms.Panel panel3;
		private System.Windows.Forms.Panel panelTopRight;
		private System.Windows.Forms.TextBox _commandName;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Panel panelRight;
		private System.Windows.Forms.Button _btnOk;
		private System.Windows.Forms.Button _btnCancel;
		private System.Windows.Forms.Label _helpText;
		private System.Windows.Forms.ListBox _commandType;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Panel panelImage;
		private System.Windows.Forms.PictureBox _commandImage;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Splitter splitter2;
		private System.Windows.Forms.Splitter splitter3;

		public NewCommandTypeDlg(CalviNixLink cl, CalviNixHolder ch)
		{
			_cl = cl;
			_ch = ch;
			// Requires the holder to be sited, since both the service and later the container come
			// from ch.Site.
			_ncs = ch.Site.GetService(typeof(System.ComponentModel.Design.Serialization.INameCreationService)) as System.ComponentModel.Design.Serialization.INameCreationService;

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			J.EV(this, null);

			// When the link sits on a CalviNixMenu that has a menu form, the dialog is made
			// TopMost so it shows above that form.
			CalviNixMenu mnu = cl.OwnerBar as CalviNixMenu;
			if(mnu != null)
			{
				Form mf = ((IBarHost)mnu).MenuForm;
				if(mf != null)
				{
					TopMost = true;
				}
			}

			// Type to preselect. A plain CalviNix is the default, CalviNixMenu for an empty link
			// on a main menu, otherwise the type of the linked command.
			Type senderCommandType = typeof(CalviNix);
			if(cl.Command == CalviNix.Empty)
			{
				if(cl.OwnerBar is C1MainMenu)
					senderCommandType = typeof(CalviNixMenu);
			}
			else
				senderCommandType = cl.Command.GetType();

			// Fill command types listbox.
			Assembly asm = Assembly.GetCallingAssembly();
			Type[] types = asm.GetExportedTypes();
			foreach(Type t in types)
			{
				// CalviNix itself is listed as well as its subclasses; selecting the link's type
				// here raises the type handler, which, with _internalChange still true, only
				// updates the help text.
				if(t == typeof(CalviNix) || t.IsSubclassOf(typeof(CalviNix)))
				{
					int index = _commandType.Items.Add(new CommandTypeItem(t));
					if(t ==senderCommandType)
						_commandType.SelectedIndex = index;
				}
			}
			// Both lists are filled while _internalChange is true, so selecting the current
			// command does not run the existing-list handler.
			FillExistingCommands();
			FillStandardCommands();

			_radioNew.Checked = cl.Command == CalviNix.Empty;
			// The Existing option is disabled when the holder has no commands, because there would
			// be nothing to select.
			_radioExist.Enabled = _commands.Items.Count > 0;
			_radioExist.Checked = cl.Command == CalviNix.Empty ? false : true;

			_commandText.Text = cl.Text;
			// The name comes from the existing command's site name, else from the name service for
			// the preselected type, else it is empty.
			_commandName.Text = cl.Command.Site != null ? cl.Command.Site.Name : _ncs != null ? _ncs.CreateName(_ch.Site.Container, senderCommandType) : string.Empty;
			// The text box is disabled when the current command's Text property is read-only; the
			// command must expose a property named "Text".
			_commandText.Enabled = !TypeDescriptor.GetProperties(cl.Command)["Text"].IsReadOnly;
			_commandName.Enabled = true;

			// From here on, handler events are treated as user actions.
			_internalChange = false;
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			// Type items are cleared whether or not disposing is true, after the components
			// container has been disposed.
			_commandType.Items.Clear();
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.panel2 = new System.Windows.Forms.Panel();
			this.panelLeft = new System.Windows.Forms.Panel();
			this.panel1 = new System.Windows.Forms.Panel();
			this._commands = new System.Windows.Forms.ListBox();
			this._standard = new System.Windows.Forms.ListBox();
			this._labelList = new System.Windows.Forms.Label();
			this.panelRadio = new System.Windows.Forms.Panel();
			this._radioStandard = new System.Windows.Forms.RadioButton();
			this._radioExist = new System.Windows.Forms.RadioButton();
			this._radioNew = new System.Windows.Forms.RadioButton();
			this.panelTopLeft = new System.Windows.Forms.Panel();
			this._commandText = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.panel3 = new System.Windows.Forms.Panel();
			this.panelRight = new System.Windows.Forms.Panel();
			this._btnOk = new System.Windows.Forms.Button();
			this._btnCancel = new System.Windows.Forms.Button();
			this._helpText = new System.Windows.Forms.Label();
			this._commandType = new System.Windows.Forms.ListBox();
			this.label1 = new System.Windows.Forms.Label();
			this.panelImage = new System.Windows.Forms.Panel();
			this._commandImage = new System.Windows.Forms.PictureBox();
			this.label2 = new System.Windows.Forms.Label();
			this.panelTopRight = new System.Windows.Forms.Panel();
			this._commandName = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.splitter2 = new System.Windows.Forms.Splitter();
			this.splitter3 = new System.Windows.Forms.Splitter();
			this.panel2.SuspendLayout();
			this.panelLeft.SuspendLayout();
			this.panel1.SuspendLayout();
			this.panelRadio.SuspendLayout();
			this.panelTopLeft.SuspendLayout();
			this.panel3.SuspendLayout();
			this.panelRight.SuspendLayout();
			this.panelImage.SuspendLayout();
			this.panelTopRight.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.panelLeft);
			this.panel2.Controls.Add(this.panelTopLeft);
			this.panel2.Dock = System.Windows.Forms.DockStyle.Left;
			this.panel2.Location = new System.Drawing.Point(5, 0);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(165, 264);
			this.panel2.TabIndex = 5;
			// 
			// panelLeft
			// 
			this.panelLeft.Controls.Add(this.panel1);
			this.panelLeft.Controls.Add(this._labelList);
			this.panelLeft.Controls.Add(this.panelRadio);
			this.panelLeft.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelLeft.Location = new System.Drawing.Point(0, 48);
			this.panelLeft.Name = "panelLeft";
			this.panelLeft.Size = new System.Drawing.Size(165, 216);
			this.panelLeft.TabIndex = 5;
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this._commands);
			this.panel1.Controls.Add(this._standard);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel1.Location = new System.Drawing.Point(0, 78);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(165, 138);
			this.panel1.TabIndex = 3;
			// 
			// _commands
			// 
			this._commands.Dock = System.Windows.Forms.DockStyle.Fill;
			this._commands.Location = new System.Drawing.Point(0, 0);
			this._commands.Name = "_commands";
			this._commands.Size = new System.Drawing.Size(165, 134);
			this._commands.TabIndex = 2;
			this._commands.DoubleClick += new System.EventHandler(this._list_DoubleClick);
			this._commands.SelectedIndexChanged += new System.EventHandler(this._commands_SelectedIndexChanged);
			// 
			// _standard
			// 
			this._standard.Dock = System.Windows.Forms.DockStyle.Fill;
			this._standard.Location = new System.Drawing.Point(0, 0);
			this._standard.Name = "_standard";
			this._standard.Size = new System.Drawing.Size(165, 134);
			this._standard.TabIndex = 3;
			this._standard.DoubleClick += new System.EventHandler(this._list_DoubleClick);
			this._standard.SelectedIndexChanged += new System.EventHandler(this._standard_SelectedIndexChanged);
			// 
			// _labelList
			// 
			this._labelList.Dock = System.Windows.Forms.DockStyle.Top;
			this._labelList.Location = new System.Drawing.Point(0, 58);
			this._labelList.Name = "_labelList";
			this._labelList.Size = new System.Drawing.Size(165, 20);
			this._labelList.TabIndex = 0;
			this._labelList.Text = "Select Command:";
			this._labelList.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// panelRadio
			// 
			this.panelRadio.Controls.Add(this._radioStandard);
			this.panelRadio.Controls.Add(this._radioExist);
			this.panelRadio.Controls.Add(this._radioNew);
			this.panelRadio.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelRadio.Location = new System.Drawing.Point(0, 0);
			this.panelRadio.Name = "panelRadio";
			this.panelRadio.Size = new System.Drawing.Size(165, 58);
			this.panelRadio.TabIndex = 2;
			// 
			// _radioStandard
			// 
			this._radioStandard.Location = new System.Drawing.Point(8, 38);
			this._radioStandard.Name = "_radioStandard";
			this._radioStandard.Size = new System.Drawing.Size(128, 17);
			this._radioStandard.TabIndex = 2;
			this._radioStandard.Text = "Standard command";
			this._radioStandard.CheckedChanged += new System.EventHandler(this._radioStandard_CheckedChanged);
			// 
			// _radioExist
			// 
			this._radioExist.Location = new System.Drawing.Point(8, 20);
			this._radioExist.Name = "_radioExist";
			this._radioExist.Size = new System.Drawing.Size(120, 17);
			this._radioExist.TabIndex = 1;
			this._radioExist.Text = "Existing command";
			this._radioExist.CheckedChanged += new System.EventHandler(this._radioExist_CheckedChanged);
			// 
			// _radioNew
			// 
			this._radioNew.Checked = true;
			this._radioNew.Location = new System.Drawing.Point(8, 3);
			this._radioNew.Name = "_radioNew";
			this._radioNew.Size = new System.Drawing.Size(112, 17);
			this._radioNew.TabIndex = 0;
			this._radioNew.TabStop = true;
			this._radioNew.Text = "New command";
			this._radioNew.CheckedChanged += new System.EventHandler(this._radioNew_CheckedChanged);
			// 
			// panelTopLeft
			// 
			this.panelTopLeft.Controls.Add(this._commandText);
			this.panelTopLeft.Controls.Add(this.label3);
			this.panelTopLeft.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelTopLeft.Location = new System.Drawing.Point(0, 0);
			this.panelTopLeft.Name = "panelTopLeft";
			this.panelTopLeft.Size = new System.Drawing.Size(165, 48);
			this.panelTopLeft.TabIndex = 6;
			// 
			// _commandText
			// 
			this._commandText.Dock = System.Windows.Forms.DockStyle.Top;
			this._commandText.Location = new System.Drawing.Point(0, 20);
			this._commandText.Name = "_commandText";
			this._commandText.Size = new System.Drawing.Size(165, 20);
			this._commandText.TabIndex = 0;
			this._commandText.Text = "New Command";
			this._commandText.TextChanged += new System.EventHandler(this._commandText_TextChanged);
			// 
			// label3
			// 
			this.label3.Dock = System.Windows.Forms.DockStyle.Top;
			this.label3.Location = new System.Drawing.Point(0, 0);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(165, 20);
			this.label3.TabIndex = 0;
			this.label3.Text = "Command Text:";
			this.label3.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// splitter1
			// 
			this.splitter1.Enabled = false;
			this.splitter1.Location = new System.Drawing.Point(170, 0);
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size(5, 264);
			this.splitter1.TabIndex = 6;
			this.splitter1.TabStop = false;
			// 
			// panel3
			// 
			this.panel3.Controls.Add(this.panelRight);
			this.panel3.Controls.Add(this.panelTopRight);
			this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel3.Location = new System.Drawing.Point(175, 0);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(165, 264);
			this.panel3.TabIndex = 7;
			// 
			// panelRight
			// 
			this.panelRight.Controls.Add(this._btnOk);
			this.panelRight.Controls.Add(this._btnCancel);
			this.panelRight.Controls.Add(this._helpText);
			this.panelRight.Controls.Add(this._commandType);
			this.panelRight.Controls.Add(this.label1);
			this.panelRight.Controls.Add(this.panelImage);
			this.panelRight.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelRight.Location = new System.Drawing.Point(0, 48);
			this.panelRight.Name = "panelRight";
			this.panelRight.Size = new System.Drawing.Size(165, 216);
			this.panelRight.TabIndex = 7;
			// 
			// _btnOk
			// 
			this._btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this._btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this._btnOk.Location = new System.Drawing.Point(5, 189);
			this._btnOk.Name = "_btnOk";
			this._btnOk.TabIndex = 1;
			this._btnOk.Text = "OK";
			// 
			// _btnCancel
			// 
			this._btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this._btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this._btnCancel.Location = new System.Drawing.Point(85, 189);
			this._btnCancel.Name = "_btnCancel";
			this._btnCancel.TabIndex = 2;
			this._btnCancel.Text = "Cancel";
			// 
			// _helpText
			// 
			this._helpText.Dock = System.Windows.Forms.DockStyle.Top;
			this._helpText.Location = new System.Drawing.Point(0, 121);
			this._helpText.Name = "_helpText";
			this._helpText.Size = new System.Drawing.Size(165, 54);
			this._helpText.TabIndex = 0;
			this._helpText.Text = "[tbd] Command description";
			// 
			// _commandType
			// 
			this._commandType.Dock = System.Windows.Forms.DockStyle.Top;
			this._commandType.Location = new System.Drawing.Point(0, 52);
			this._commandType.Name = "_commandType";
			this._commandType.Size = new System.Drawing.Size(165, 69);
			this._commandType.Sorted = true;
			this._commandType.TabIndex = 0;
			this._commandType.SelectedIndexChanged += new System.EventHandler(this._commandType_SelectedIndexChanged);
			// 
			// label1
			// 
			this.label1.Dock = System.Windows.Forms.DockStyle.Top;
			this.label1.Location = new System.Drawing.Point(0, 32);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(165, 20);
			this.label1.TabIndex = 0;
			this.label1.Text = "Command Type:";
			this.label1.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// panelImage
			// 
			this.panelImage.Controls.Add(this._commandImage);
			this.panelImage.Controls.Add(this.label2);
			this.panelImage.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelImage.Location = new System.Drawing.Point(0, 0);
			this.panelImage.Name = "panelImage";
			this.panelImage.Size = new System.Drawing.Size(165, 32);
			this.panelImage.TabIndex = 3;
			// 
			// _commandImage
			// 
			this._commandImage.Dock = System.Windows.Forms.DockStyle.Right;
			this._commandImage.Location = new System.Drawing.Point(133, 0);
			this._commandImage.Name = "_commandImage";
			this._commandImage.Size = new System.Drawing.Size(32, 32);
			this._commandImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this._commandImage.TabIndex = 1;
			this._commandImage.TabStop = false;
			// 
			// label2
			// 
			this.label2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.label2.Location = new System.Drawing.Point(0, 0);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(165, 32);
			this.label2.TabIndex = 0;
			this.label2.Text = "Command Image";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// panelTopRight
			// 
			this.panelTopRight.Controls.Add(this._commandName);
			this.panelTopRight.Controls.Add(this.label4);
			this.panelTopRight.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelTopRight.Location = new System.Drawing.Point(0, 0);
			this.panelTopRight.Name = "panelTopRight";
			this.panelTopRight.Size = new System.Drawing.Size(165, 48);
			this.panelTopRight.TabIndex = 6;
			// 
			// _commandName
			// 
			this._commandName.Dock = System.Windows.Forms.DockStyle.Top;
			this._commandName.Location = new System.Drawing.Point(0, 20);
			this._commandName.Name = "_commandName";
			this._commandName.Size = new System.Drawing.Size(165, 20);
			this._commandName.TabIndex = 0;
			this._commandName.Text = "CalviNix1";
			this._commandName.TextChanged += new System.EventHandler(this._commandName_TextChanged);
			// 
			// label4
			// 
			this.label4.Dock = System.Windows.Forms.DockStyle.Top;
			this.label4.Location = new System.Drawing.Point(0, 0);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(165, 20);
			this.label4.TabIndex = 0;
			this.label4.Text = "Command Name:";
			this.label4.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// splitter2
			// 
			this.splitter2.Dock = System.Windows.Forms.DockStyle.Right;
			this.splitter2.Enabled = false;
			this.splitter2.Location = new System.Drawing.Point(340, 0);
			this.splitter2.Name = "splitter2";
			this.splitter2.Size = new System.Drawing.Size(5, 264);
			this.splitter2.TabIndex = 8;
			this.splitter2.TabStop = false;
			// 
			// splitter3
			// 
			this.splitter3.Enabled = false;
			this.splitter3.Location = new System.Drawing.Point(0, 0);
			this.splitter3.Name = "splitter3";
			this.splitter3.Size = new System.Drawing.Size(5, 264);
			this.splitter3.TabIndex = 9;
			this.splitter3.TabStop = false;
			// 
			// NewCommandTypeDlg
			// 
			this.AcceptButton = this._btnOk;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this._btnCancel;
			this.ClientSize = new System.Drawing.Size(345, 264);
			this.Controls.Add(this.panel3);
			this.Controls.Add(this.splitter1);
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.splitter3);
			this.Controls.Add(this.splitter2);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.Name = "NewCommandTypeDlg";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "Edit";
			this.panel2.ResumeLayout(false);
			this.panelLeft.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.panelRadio.ResumeLayout(false);
			this.panelTopLeft.ResumeLayout(false);
			this.panel3.ResumeLayout(false);
			this.panelRight.ResumeLayout(false);
			this.panelImage.ResumeLayout(false);
			this.panelTopRight.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Adds one entry per holder command in holder order and selects the entry for the link's
		/// current command; if none matches, nothing is selected.
		/// </summary>
		private void FillExistingCommands()
		{
			if(_ch != null)
			{
				foreach(CalviNix command in _ch.Commands)
				{
					_commands.Items.Add(new CommandListItem(command));
					if(_cl.Command == command)
						_commands.SelectedIndex = _commands.Items.Count - 1;
				}
			}
		}
		/// <summary>
		/// Groups and their items go into one flat list, with each group placed before its members.
		/// Choosing a group later selects CalviNixMenu as the type, and choosing an item selects
		/// CalviNix.
		/// </summary>
		private void FillStandardCommands()
		{
			// Saves and restores the flag rather than clearing it, so a caller that already set it
			// keeps its state.
			bool bb = _internalChange;
			_internalChange = true;
			StandardCommandGroup g;
			StandardCommandItem f;

			g = new StandardCommandGroup("&File", null);
			_standard.Items.Add(g);
			f = new StandardCommandItem("&New", ResourceImage("New"));_standard.Items.Add(f);
			f = new StandardCommandItem("&Open", ResourceImage("Open"));_standard.Items.Add(f);
			f = new StandardCommandItem("&Close", ResourceImage("CloseFldr"));_standard.Items.Add(f);
			f = new StandardCommandItem("&Save", ResourceImage("Save"));_standard.Items.Add(f);
			f = new StandardCommandItem("Save &as...", null);_standard.Items.Add(f);
			f = new StandardCommandItem("Save all", ResourceImage("Saveall"));_standard.Items.Add(f);
			f = new StandardCommandItem("&Print...", ResourceImage("Print"));_standard.Items.Add(f);
			f = new StandardCommandItem("E&xit", null);_standard.Items.Add(f);

			g = new StandardCommandGroup("&Edit", null);
			_standard.Items.Add(g);
			f = new StandardCommandItem("Cu&t", ResourceImage("Cut"));_standard.Items.Add(f);
			f = new StandardCommandItem("&Copy", ResourceImage("Copy"));_standard.Items.Add(f);
			f = new StandardCommandItem("&Paste", ResourceImage("Paste"));_standard.Items.Add(f);
			f = new StandardCommandItem("Select all", ResourceImage("Selectall"));_standard.Items.Add(f);
			f = new StandardCommandItem("Undo", ResourceImage("Undo"));_standard.Items.Add(f);
			f = new StandardCommandItem("Delete", ResourceImage("Delete"));_standard.Items.Add(f);

			g = new StandardCommandGroup("Search", null);
			_standard.Items.Add(g);
			f = new StandardCommandItem("Find", ResourceImage("Search"));_standard.Items.Add(f);
			f = new StandardCommandItem("FindNext", ResourceImage("SearchNext"));_standard.Items.Add(f);
			f = new StandardCommandItem("Replace", ResourceImage("SearchReplace"));_standard.Items.Add(f);
			f = new StandardCommandItem("Go to...", ResourceImage("Goto"));_standard.Items.Add(f);

			g = new StandardCommandGroup("Format", null);
			_standard.Items.Add(g);
			f = new StandardCommandItem("Bold", ResourceImage("Bold"));_standard.Items.Add(f);
			f = new StandardCommandItem("Italic", ResourceImage("Italic"));_standard.Items.Add(f);
			f = new StandardCommandItem("Underline", ResourceImage("Underline"));_standard.Items.Add(f);
			f = new StandardCommandItem("StrikeOut", ResourceImage("StrikeOut"));_standard.Items.Add(f);
			f = new StandardCommandItem("Align left", ResourceImage("AlignLeft"));_standard.Items.Add(f);
			f = new StandardCommandItem("Align Center", ResourceImage("AlignCenter"));_standard.Items.Add(f);
			f = new StandardCommandItem("Align Right", ResourceImage("AlignRight"));_standard.Items.Add(f);
			f = new StandardCommandItem("Align Full", ResourceImage("AlignFull"));_standard.Items.Add(f);

			g = new StandardCommandGroup("Window", null);
			_standard.Items.Add(g);
			f = new StandardCommandItem("Close window", null);_standard.Items.Add(f);
			f = new StandardCommandItem("Cascade", ResourceImage("Cascade"));_standard.Items.Add(f);
			f = new StandardCommandItem("Tile Horizontal", ResourceImage("TileHorz"));_standard.Items.Add(f);
			f = new StandardCommandItem("Tile Vertical", ResourceImage("TileVert"));_standard.Items.Add(f);
			f = new StandardCommandItem("Minimize All", ResourceImage("MinimizeAll"));_standard.Items.Add(f);
			f = new StandardCommandItem("Arrange", ResourceImage("Arrange"));_standard.Items.Add(f);

			g = new StandardCommandGroup("&Help", null);
			_standard.Items.Add(g);
			f = new StandardCommandItem("Contents", null);_standard.Items.Add(f);
			f = new StandardCommandItem("Topic Search", null);_standard.Items.Add(f);
			f = new StandardCommandItem("Register", null);_standard.Items.Add(f);
			f = new StandardCommandItem("Home page", ResourceImage("Home"));_standard.Items.Add(f);
			f = new StandardCommandItem("&About", null);_standard.Items.Add(f);

			g = new StandardCommandGroup("Dataset", null);
			_standard.Items.Add(g);
			f = new StandardCommandItem("First", ResourceImage("DBFirst"));_standard.Items.Add(f);
			f = new StandardCommandItem("Prior", ResourceImage("DBPrior"));_standard.Items.Add(f);
			f = new StandardCommandItem("Next", ResourceImage("DBNext"));_standard.Items.Add(f);
			f = new StandardCommandItem("Last", ResourceImage("DBLast"));_standard.Items.Add(f);
			f = new StandardCommandItem("Insert", ResourceImage("DBInsert"));_standard.Items.Add(f);
			f = new StandardCommandItem("Delete", ResourceImage("DBDelete"));_standard.Items.Add(f);
			f = new StandardCommandItem("Edit", ResourceImage("DBEdit"));_standard.Items.Add(f);
			f = new StandardCommandItem("Post", ResourceImage("DBPost"));_standard.Items.Add(f);
			f = new StandardCommandItem("Cancel", ResourceImage("DBCancel"));_standard.Items.Add(f);
			f = new StandardCommandItem("Refresh", ResourceImage("DBRefresh"));_standard.Items.Add(f);
			_internalChange = bb;
		}
		/// <summary>
		/// Loads "C1.Win.CalviNix.Resources.&lt;name&gt;.bmp" from the assembly that defines
		/// CalviNix. Magenta pixels become transparent.
		/// </summary>
		private System.Drawing.Image ResourceImage(string name)
		{
			Assembly asm = Assembly.GetAssembly(typeof(CalviNix));
			// The name must match the embedded resource name exactly, since manifest resource
			// lookup is case-sensitive.
			Bitmap b = new Bitmap(asm.GetManifestResourceStream("C1.Win.CalviNix.Resources."+name+".bmp"));
			if(b!=null)
				b.MakeTransparent(Color.Magenta);
			return b;
		}
		protected override void OnClosed(EventArgs e)
		{
			base.OnClosed (e);
		}
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad (e);
			// Focusing and selecting all of the text on load lets the user's first keystroke
			// replace it.
			_commandText.Focus();
			_commandText.SelectAll();
		}
		/// <summary>
		/// Unsubscribes from the sender's Closed event before closing this dialog; the sender must
		/// be a Form.
		/// </summary>
		void _onMenuFormClosed(object sender, EventArgs e)
		{
			((Form)sender).Closed -= new EventHandler(_onMenuFormClosed);
			Close();
		}
		private void _list_DoubleClick(object sender, System.EventArgs e)
		{
			// A double-click in either list acts as OK, so the dialog closes with DialogResult.OK.
			_btnOk.PerformClick();
		}
		/// <summary>
		/// Falls back to the CalviNix type when no type is selected, and clears the existing-list
		/// selection under the flag so its handler does not run with a null item.
		/// </summary>
		private void _setupForCreateNew()
		{
			bool bb = _internalChange;
			_internalChange = true;
			CommandTypeItem dType = _commandType.SelectedItem as CommandTypeItem;
			if(dType == null)
				dType = new CommandTypeItem(typeof(CalviNix));
			_commands.SelectedItem = null;
			_commandText.Enabled = !TypeDescriptor.GetProperties(dType.CommandType)["Text"].IsReadOnly;
			_commandName.Enabled = true;

			// Name and text are regenerated only when the user has not edited them since the last
			// reset.
			if(!_commandNameDirty && _ncs != null)
				_commandName.Text = _ncs.CreateName(_ch.Site.Container, dType.CommandType);
			// The text resets to the link's own text, not to a type default.
			if(!_commandTextDirty)
				_commandText.Text = _cl.Text;
			_internalChange = bb;
		}
		/// <summary>
		/// Standard entries always allow editing of both fields, whatever the type.
		/// </summary>
		private void _setupForCreateStandard()
		{
			bool bb = _internalChange;
			_internalChange = true;
			_commands.SelectedItem = null;
			_commandText.Enabled = true;
			_commandName.Enabled = true;
			_internalChange = bb;
		}

		/// <summary>
		/// A type picked by the user switches to New mode; the help text always shows the type's
		/// Description attribute.
		/// </summary>
		private void _commandType_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			CommandTypeItem di = _commandType.SelectedItem as CommandTypeItem;
			if(!_internalChange)
			{
				_internalChange = true;
				_radioNew.Checked = true;
				_setupForCreateNew();
				_internalChange = false;
			}

			DescriptionAttribute attr = TypeDescriptor.GetAttributes(di.CommandType)[typeof(DescriptionAttribute)] as DescriptionAttribute;
			_helpText.Text = attr.Description;
		}

		private void _commands_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(!_internalChange)
			{
				_internalChange = true;
				CommandListItem ei = _commands.SelectedItem as CommandListItem;
				// Fields stay editable only for the link's current command; another existing
				// command is shown read-only.
				if(_cl.Command == ei.Command)
				{
					_commandText.Enabled = !TypeDescriptor.GetProperties(ei.Command)["Text"].IsReadOnly;
					_commandName.Enabled = true;
				}
				else
					_commandName.Enabled = _commandText.Enabled = false;
				_commandName.Text = ei.Command.Site.Name;
				_commandText.Text = ei.Command.Text;
				_commandImage.Image = ei.Command.Image;
				System.Windows.Forms.Application.DoEvents();

				_commandTextDirty = false;
				_commandNameDirty = false;
				// The type list follows the command's runtime type; this runs under the flag, so
				// the type handler does not switch back to New mode.
				foreach(CommandTypeItem d in _commandType.Items)
				{
					if(d.CommandType == ei.Command.GetType())
					{
						_commandType.SelectedItem = d;
						break;
					}
				}
				_radioExist.Checked = true;
				_internalChange = false;
			}
		}

		/// <summary>
		/// Fills the text and image from the entry and generates a name with s_makeCommandName; if
		/// the wanted type is absent from the type list, neither the type nor the name changes.
		/// </summary>
		private void _standard_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(!_internalChange)
			{
				_internalChange = true;
				StandardCommandItem f = _standard.SelectedItem as StandardCommandItem;
				_commandName.Enabled = _commandText.Enabled = true;
				_commandText.Text = f.Text;
				_commandImage.Image = f.Image;

				_commandTextDirty = false;
				_commandNameDirty = false;
				foreach(CommandTypeItem d in _commandType.Items)
				{
					if(f is StandardCommandGroup)
					{
						if(d.CommandType == typeof(CalviNixMenu))
						{
							_commandType.SelectedItem = d;
							_commandName.Text = s_makeCommandName(_ch, typeof(CalviNixMenu));
							break;
						}
					}
					else if(d.CommandType == typeof(CalviNix))
					{
						_commandType.SelectedItem = d;
						_commandName.Text = s_makeCommandName(_ch, typeof(CalviNix));
						break;
					}
				}
				_internalChange = false;
			}
		}

		/// <summary>
		/// Only edits made outside handled code mark the text as dirty.
		/// </summary>
		private void _commandText_TextChanged(object sender, System.EventArgs e)
		{
			if(!_internalChange)
				_commandTextDirty =  true;
		}

		private void _commandName_TextChanged(object sender, System.EventArgs e)
		{
			if(!_internalChange)
				_commandNameDirty =  true;
		}

		/// <summary>
		/// True for both New and Standard modes, because a standard entry also creates a new
		/// command.
		/// </summary>
		public bool RetCreateNewCommand{get{return _radioNew.Checked || _radioStandard.Checked;}}
		/// <summary>
		/// Null when nothing is selected in the existing list.
		/// </summary>
		public CalviNix RetExistingCommand{get{CommandListItem e = _commands.SelectedItem as CommandListItem; return e == null ? null : e.Command;}}
		/// <summary>
		/// Null when no type is selected.
		/// </summary>
		public Type RetCommandType{get{CommandTypeItem d = _commandType.SelectedItem as CommandTypeItem; return d == null ? null : d.CommandType;}}
		public string RetCommandText{get{return _commandText.Text;}}
		public string RetCommandName{get{return _commandName.Text;}}
		public Image RetCommandImage{get{return _commandImage.Image;}}
		/// <summary>
		/// The type's short name, or an empty string when none is selected.
		/// </summary>
		public string RetCommandTypeName{get{CommandTypeItem d = _commandType.SelectedItem as CommandTypeItem; return d == null ? string.Empty : d.ToString();}}

		private void _radioNew_CheckedChanged(object sender, System.EventArgs e)
		{
			if(!_internalChange && _radioNew.Checked)
			{
				// The existing list is brought forward, but _setupForCreateNew then clears its
				// selection, so it shows no selected command.
				_commands.BringToFront();
				_setupForCreateNew();
			}
		}

		private void _radioExist_CheckedChanged(object sender, System.EventArgs e)
		{
			if(!_internalChange && _radioExist.Checked)
			{
				_commands.BringToFront();
				// Selects the link's current command, else the first entry; a selection change
				// runs _commands_SelectedIndexChanged, which fills the fields.
				foreach(CommandListItem es in _commands.Items)
				{
					if(es.Command == _cl.Command)
					{
						_commands.SelectedItem = es;
						break;
					}
				}
				if(_commands.SelectedItem == null && _commands.Items.Count > 0)
					_commands.SelectedIndex = 0;
			}
		}

		private void _radioStandard_CheckedChanged(object sender, System.EventArgs e)
		{
			if(!_internalChange && _radioStandard.Checked)
			{
				_standard.BringToFront();
				// Selects the first entry, the File group; if this changes the selection,
				// _standard_SelectedIndexChanged fills the fields with the CalviNixMenu type.
				_standard.SelectedIndex = 0;
				_setupForCreateStandard();
			}
		}
	}
}
