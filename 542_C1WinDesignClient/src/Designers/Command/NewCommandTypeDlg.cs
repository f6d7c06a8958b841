/*
 * Runs a dialog that ties a command link to a command in one of three ways: create a new command
 * of a chosen type, link to a command the holder already has, or create one from a list of
 * standard menu commands. The constructor fills the type, existing and standard lists and then
 * picks a starting mode while _internalChange is true. Later handlers set the same flag so their
 * own control changes do not re-enter one another or count as user edits. Two dirty flags record
 * typing in the name and text boxes, so switching types does not overwrite it. When the form
 * closes, OK passes the chosen type, name, text, image, mode and existing command to the link's
 * Update, and any other result calls the link's Delete.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using C1.Win.Design.Protocol.Notifications.Command;
using Microsoft.DotNet.DesignTools.Client.Proxies;

namespace C1.Win.Design.Client.Designers.Command
{
    internal class NewCommandTypeDlg : System.Windows.Forms.Form
    {
        /// <summary>
        /// List entry for a command type; the ListBox shows ToString, so the entry displays the
        /// bare type name.
        /// </summary>
        private class CommandTypeItem
        {
            public string CommandTypeName = string.Empty;

            public CommandTypeItem(string typeName)
            {
                CommandTypeName = typeName;
            }

            public override string ToString()
            {
                return CommandTypeName;
            }
        }

        /// <summary>
        /// Snapshot of one holder command for the existing-commands list. The type name, text, text
        /// read-only flag and image are read from the holder once, when the item is built, and
        /// later handlers reuse them without asking the holder again.
        /// </summary>
        private class ExistingCommandItem
        {
            public ExistingCommandItem(ComponentProxy command, CalviNixHolderAspect holder)
            {
                Command = command;
                CommandTypeName = holder.GetCommandTypeName(command);
                (Text, IsTextReadOnly) = holder.GetCommandText(command);
                Image = holder.GetCommandImage(command);
            }

            public ComponentProxy Command { get; }
            public string CommandTypeName { get; }
            public string Text { get; }
            public bool IsTextReadOnly { get; }
            public Image Image { get; }

            /// <summary>
            /// This string is also what Commands_SelectedIndexChanged copies into the name box, and
            /// what FillExistingCommands compares to pick the initial selection.
            /// </summary>
            public override string ToString()
            {
                if (Command == null)
                    return "(none)";
                if (Command?.Site is ISite site)
                    return site.Name;
                return "(unnamed)";
            }
        }

        /// <summary>
        /// Entry in the standard-commands list; when it is selected, its text and image become the
        /// proposed command text and image.
        /// </summary>
        private class StandardCommandItem
        {
            public StandardCommandItem(string text, Image image)
            {
                Text = text;
                Image = image;
            }
            public string Text { get; set; } = string.Empty;
            public Image Image { get; set; }
            public override string ToString()
            {
                return Text;
            }
        }

        /// <summary>
        /// Marks a group header in the standard list; Standard_SelectedIndexChanged tests for this
        /// subclass to choose the menu command type.
        /// </summary>
        private class StandardCommandMenuItem : StandardCommandItem
        {
            private ArrayList _items = new ArrayList();
            public StandardCommandMenuItem(string text, Image image) : base(text, image)
            {
                ;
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
        /// Builds the next free name for a command of the given type by scanning the holder's
        /// commands for names that start with the type name, compared case-insensitively. A name
        /// counts only when the rest of it parses as an integer. For example, with type "CalviNix"
        /// and existing "calviNix1", "calviNix3" and "CalviNixMenu1", the result is
        /// "calviNix4". The "menu1" suffix fails to parse and is ignored. With no matches the
        /// number starts at 1.
        /// </summary>
        static private string s_makeCommandName(CalviNixHolderAspect holder, string commandTypeName)
        {
            // CommandTypeItem.ToString returns the name unchanged, so s is the type name itself.
            var s = new CommandTypeItem(commandTypeName).ToString();
            var prefix = s.ToLower();
            int index = 1;

            foreach (var onePI in holder.GetCommands())
            {
                // Unsited commands have no name and are skipped.
                if (onePI.Site != null)
                {
                    var name = onePI.Site?.Name.ToLower();
                    if (name.StartsWith(prefix))
                    {
                        // A name equal to the prefix leaves an empty token, which int.Parse
                        // rejects, so a plain "calviNix" does not raise the number. A token such
                        // as "-5" does parse, but Math.Max keeps the larger current index.
                        var sToken = name.Substring(prefix.Length);
                        try
                        {
                            index = Math.Max(int.Parse(sToken, System.Globalization.CultureInfo.InvariantCulture) + 1, index);
                        }
                        catch { ; }
                    }
                }
            }
            // The first letter comes from the lowercased prefix and the rest keeps the type name's
            // casing, so "CalviNix" yields names starting with "calviNix".
            return prefix.Substring(0, 1) + s.Substring(1) + index.ToString();
        }

        /// <summary>
        /// Link being edited. It supplies the default type, text and image, and it receives Update
        /// or Delete when the form closes.
        /// </summary>
        private CalviNixLinkAspect _link;
        /// <summary>
        /// Command the link pointed at when the dialog opened; it may be null, and an unsited one
        /// is treated as no existing link when the starting mode is chosen.
        /// </summary>
        private ComponentProxy _linkCommand;
        /// <summary>
        /// Owner of the command collection; it supplies the type names, existing commands,
        /// generated names and resource images.
        /// </summary>
        private CalviNixHolderAspect _holder;
        /// <summary>
        /// Set when the user types in the text or name box. While it is set, SetupForCreateNew
        /// leaves that box alone, and picking an existing or standard command clears both flags.
        /// </summary>
        private bool _commandTextDirty;
        private bool _commandNameDirty;

        /// <summary>
        /// Guards handlers against programmatic changes: while it is true, the list and text-change
        /// handlers skip their bodies. It starts true so that control setup in the constructor
        /// raises no mode switches. Each handler that changes controls sets it first and clears or
        /// restores it afterwards.
        /// </summary>
        private bool _internalChange = true;

        /// <summary>
        /// Order matters. The type list must be filled before SetupControls, because checking a
        /// radio button there runs SetupForCreateNew, which reads the selected type. SetupControls
        /// writes the final name and text last, so they replace whatever the radio handlers put in.
        /// </summary>
        public NewCommandTypeDlg(CommandLinkLocalizationStrings strings, CalviNixLinkAspect link, CalviNixHolderAspect holder)
        {
            _link = link;
            _linkCommand = link.GetCommand();
            _holder = holder;

            InitializeComponent();
            LocalizeControl(strings);
            InitPopupMenu();

            InitCommandTypes();
            FillExistingCommands();
            FillStandardCommands(strings);

            SetupControls();
            _internalChange = false;
        }

        /// <summary>
        /// Releases the component container only on explicit disposal; the type list is cleared
        /// whether or not disposing is set.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            _commandType.Items.Clear();
            base.Dispose(disposing);
        }

        #region Designer generated code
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
            this._groupBox4 = new System.Windows.Forms.GroupBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this._commandImage)).BeginInit();
            this._grpNew.SuspendLayout();
            this._grpExisting.SuspendLayout();
            this._grpStandard.SuspendLayout();
            this._groupBox4.SuspendLayout();
            this.SuspendLayout();
            // 
            // _commandText
            // 
            this._commandText.Location = new System.Drawing.Point(70, 45);
            this._commandText.Name = "_commandText";
            this._commandText.Size = new System.Drawing.Size(211, 20);
            this._commandText.TabIndex = 2;
            this._commandText.Text = "New Command";
            this._commandText.TextChanged += new System.EventHandler(this.CommandText_TextChanged);
            // 
            // _commands
            // 
            this._commands.Dock = System.Windows.Forms.DockStyle.Fill;
            this._commands.Location = new System.Drawing.Point(3, 33);
            this._commands.Name = "_commands";
            this._commands.Size = new System.Drawing.Size(154, 160);
            this._commands.TabIndex = 6;
            this._commands.DoubleClick += new System.EventHandler(this.list_DoubleClick);
            this._commands.SelectedIndexChanged += new System.EventHandler(this.Commands_SelectedIndexChanged);
            // 
            // _standard
            // 
            this._standard.Dock = System.Windows.Forms.DockStyle.Fill;
            this._standard.Location = new System.Drawing.Point(3, 33);
            this._standard.Name = "_standard";
            this._standard.Size = new System.Drawing.Size(154, 238);
            this._standard.TabIndex = 8;
            this._standard.DoubleClick += new System.EventHandler(this.list_DoubleClick);
            this._standard.SelectedIndexChanged += new System.EventHandler(this.Standard_SelectedIndexChanged);
            // 
            // _radioStandard
            // 
            this._radioStandard.Dock = System.Windows.Forms.DockStyle.Top;
            this._radioStandard.Location = new System.Drawing.Point(3, 16);
            this._radioStandard.Name = "_radioStandard";
            this._radioStandard.Size = new System.Drawing.Size(154, 17);
            this._radioStandard.TabIndex = 0;
            this._radioStandard.CheckedChanged += new System.EventHandler(this.RadioStandard_CheckedChanged);
            // 
            // _radioExist
            // 
            this._radioExist.Dock = System.Windows.Forms.DockStyle.Top;
            this._radioExist.Location = new System.Drawing.Point(3, 16);
            this._radioExist.Name = "_radioExist";
            this._radioExist.Size = new System.Drawing.Size(154, 17);
            this._radioExist.TabIndex = 0;
            this._radioExist.CheckedChanged += new System.EventHandler(this.RadioExist_CheckedChanged);
            // 
            // _radioNew
            // 
            this._radioNew.Dock = System.Windows.Forms.DockStyle.Top;
            this._radioNew.Location = new System.Drawing.Point(3, 16);
            this._radioNew.Name = "_radioNew";
            this._radioNew.Size = new System.Drawing.Size(154, 17);
            this._radioNew.TabIndex = 0;
            this._radioNew.CheckedChanged += new System.EventHandler(this.RadioNew_CheckedChanged);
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
            this._commandName.TextChanged += new System.EventHandler(this.CommandName_TextChanged);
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
            this._commandType.SelectedIndexChanged += new System.EventHandler(this.CommandType_SelectedIndexChanged);
            // 
            // _btnCancel
            // 
            this._btnCancel.Anchor = ((AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._btnCancel.Location = new System.Drawing.Point(408, 291);
            this._btnCancel.Name = "_btnCancel";
            this._btnCancel.Size = new System.Drawing.Size(90, 23);
            this._btnCancel.TabIndex = 5;
            this._btnCancel.Text = "Cancel";
            // 
            // _btnOk
            // 
            this._btnOk.Anchor = ((AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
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
            // _groupBox4
            // 
            this._groupBox4.Controls.Add(this.label6);
            this._groupBox4.Controls.Add(this.label5);
            this._groupBox4.Controls.Add(this._commandName);
            this._groupBox4.Controls.Add(this._commandText);
            this._groupBox4.Controls.Add(this._commandImage);
            this._groupBox4.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._groupBox4.Location = new System.Drawing.Point(7, 2);
            this._groupBox4.Name = "groupBox4";
            this._groupBox4.Size = new System.Drawing.Size(325, 74);
            this._groupBox4.TabIndex = 0;
            this._groupBox4.TabStop = false;
            this._groupBox4.Text = "Command properties";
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
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AcceptButton = this._btnOk;
            this.CancelButton = this._btnCancel;
            this.ClientSize = new System.Drawing.Size(505, 322);
            this.Controls.Add(this._groupBox4);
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
            this._groupBox4.ResumeLayout(false);
            this._groupBox4.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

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
        private System.Windows.Forms.GroupBox _groupBox4;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private System.ComponentModel.Container components = null;

        #region Localization

        /// <summary>
        /// Replaces the designer's captions with the supplied strings; the name and text box
        /// contents set here are overwritten later by SetupControls.
        /// </summary>
        private void LocalizeControl(CommandLinkLocalizationStrings strings)
        {
            this.Text = strings.NewCommandFormCaption;
            _groupBox4.Text = strings.CommandPropertiesLabel;
            _grpNew.Text = strings.NewCommandLabel;
            _grpExisting.Text = strings.ExistingCommandLabel;
            _grpStandard.Text = strings.StandardCommandLabel;
            _commandName.Text = strings.TextLabel;
            _commandText.Text = strings.NameLabel;
            _btnOk.Text = strings.DialogOK;
            _btnCancel.Text = strings.DialogCancel;
        }
        #endregion

        /// <summary>
        /// Lists every holder command. An entry is selected when the display string of the item
        /// built for the link's command equals that command's own ToString; with several matches
        /// the last one stays selected. Nothing is added when there is no holder or no command
        /// collection. The selection raises no mode switch, because the constructor still has the
        /// flag set.
        /// </summary>
        private void FillExistingCommands()
        {
            if (_holder == null)
                return;
            var commands = _holder.GetCommands();
            if (commands == null)
                return;

            var comp = new ExistingCommandItem(_linkCommand, _holder);
            foreach (var oneComp in commands)
            {
                _commands.Items.Add(new ExistingCommandItem(oneComp, _holder));
                if (comp.ToString() == oneComp.ToString())
                {
                    _commands.SelectedIndex = _commands.Items.Count - 1;
                }
            }
        }

        /// <summary>
        /// Lists the standard commands as a flat list. Each group starts with a
        /// StandardCommandMenuItem header, and selecting a header later creates a CalviNixMenu
        /// instead of a CalviNix. Items with a null image have no picture. The flag stays set so
        /// that adding items raises no mode changes.
        /// </summary>
        private void FillStandardCommands(CommandLinkLocalizationStrings strings)
        {

            // Saves the caller's flag and restores it at the end, so the same code works during
            // construction and after it.
            bool b = _internalChange;
            _internalChange = true;
            // File menu
            StandardCommandMenuItem fileMenu = new StandardCommandMenuItem(strings.StandardCommandItemFile, null); 
            StandardCommandItem fileNew = new StandardCommandItem(strings.StandardCommandItemNew, ResourceImage("New"));
            StandardCommandItem fileOpen = new StandardCommandItem(strings.StandardCommandItemOpen, ResourceImage("Open"));
            StandardCommandItem fileClose = new StandardCommandItem(strings.StandardCommandItemClose, ResourceImage("CloseFldr"));
            StandardCommandItem fileSave = new StandardCommandItem(strings.StandardCommandItemSave, ResourceImage("Save"));
            StandardCommandItem fileSaveAs = new StandardCommandItem(strings.StandardCommandItemSaveAs, null);
            StandardCommandItem fileSaveAll = new StandardCommandItem(strings.StandardCommandItemSaveAll, ResourceImage("Saveall"));
            StandardCommandItem filePrint = new StandardCommandItem(strings.StandardCommandItemPrint, ResourceImage("Print"));
            StandardCommandItem fileExit = new StandardCommandItem(strings.StandardCommandItemExit, null);
            _standard.Items.Add(fileMenu);
            _standard.Items.Add(fileNew);
            _standard.Items.Add(fileOpen);
            _standard.Items.Add(fileClose);
            _standard.Items.Add(fileSave);
            _standard.Items.Add(fileSaveAs);
            _standard.Items.Add(fileSaveAll);
            _standard.Items.Add(filePrint);
            _standard.Items.Add(fileExit);
            // Edit menu
            StandardCommandMenuItem editMenu = new StandardCommandMenuItem(strings.StandardCommandItemEdit, null); 
            StandardCommandItem editCut = new StandardCommandItem(strings.StandardCommandItemCut, ResourceImage("Cut"));
            StandardCommandItem editCopy = new StandardCommandItem(strings.StandardCommandItemCopy, ResourceImage("Copy"));
            StandardCommandItem editPaste = new StandardCommandItem(strings.StandardCommandItemPaste, ResourceImage("Paste"));
            StandardCommandItem editSelectAll = new StandardCommandItem(strings.StandardCommandItemSelectAll, ResourceImage("Selectall"));
            StandardCommandItem editUndo = new StandardCommandItem(strings.StandardCommandItemUndo, ResourceImage("Undo"));
            StandardCommandItem editDelete = new StandardCommandItem(strings.StandardCommandItemDelete, ResourceImage("Delete"));
            _standard.Items.Add(editMenu);
            _standard.Items.Add(editCut);
            _standard.Items.Add(editCopy);
            _standard.Items.Add(editPaste);
            _standard.Items.Add(editSelectAll);
            _standard.Items.Add(editUndo);
            _standard.Items.Add(editDelete);
            // Search menu
            StandardCommandMenuItem searchMenu = new StandardCommandMenuItem(strings.StandardCommandItemSearch, null); 
            _standard.Items.Add(searchMenu);
            StandardCommandItem searchFind = new StandardCommandItem(strings.StandardCommandItemFind, ResourceImage("Search"));
            StandardCommandItem searchFindNext = new StandardCommandItem(strings.StandardCommandItemFindNext, ResourceImage("SearchNext"));
            StandardCommandItem searchReplace = new StandardCommandItem(strings.StandardCommandItemReplace, ResourceImage("SearchReplace"));
            StandardCommandItem searchGoto = new StandardCommandItem(strings.StandardCommandItemGoTo, ResourceImage("Goto"));
            _standard.Items.Add(searchFind);
            _standard.Items.Add(searchFindNext);
            _standard.Items.Add(searchReplace);
            _standard.Items.Add(searchGoto);
            // Format menu
            StandardCommandMenuItem formatMenu = new StandardCommandMenuItem(strings.StandardCommandItemFormat, null); 
            StandardCommandItem formatBold = new StandardCommandItem(strings.StandardCommandItemBold, ResourceImage("Bold"));
            StandardCommandItem formatItalic = new StandardCommandItem(strings.StandardCommandItemItalic, ResourceImage("Italic"));
            StandardCommandItem formatUnderline = new StandardCommandItem(strings.StandardCommandItemUnderline, ResourceImage("Underline"));
            StandardCommandItem formatStrikeout = new StandardCommandItem(strings.StandardCommandItemStrikeOut, ResourceImage("StrikeOut"));
            StandardCommandItem formatAlignLeft = new StandardCommandItem(strings.StandardCommandItemAlignLeft, ResourceImage("AlignLeft"));
            StandardCommandItem formatAlignCenter = new StandardCommandItem(strings.StandardCommandItemAlignCenter, ResourceImage("AlignCenter"));
            StandardCommandItem formatAlignRight = new StandardCommandItem(strings.StandardCommandItemAlignRight, ResourceImage("AlignRight"));
            StandardCommandItem formatAlignFull = new StandardCommandItem(strings.StandardCommandItemAlignFull, ResourceImage("AlignFull"));
            _standard.Items.Add(formatMenu);
            _standard.Items.Add(formatBold);
            _standard.Items.Add(formatItalic);
            _standard.Items.Add(formatUnderline);
            _standard.Items.Add(formatStrikeout);
            _standard.Items.Add(formatAlignLeft);
            _standard.Items.Add(formatAlignCenter);
            _standard.Items.Add(formatAlignRight);
            _standard.Items.Add(formatAlignFull);
            // Window menu
            StandardCommandMenuItem windowMenu = new StandardCommandMenuItem(strings.StandardCommandItemWindow, null); 
            StandardCommandItem windowClose = new StandardCommandItem(strings.StandardCommandItemCloseWindow, null);
            StandardCommandItem windowCascade = new StandardCommandItem(strings.StandardCommandItemCascade, ResourceImage("Cascade"));
            StandardCommandItem windowTileHorz = new StandardCommandItem(strings.StandardCommandItemTileHorz, ResourceImage("TileHorz"));
            StandardCommandItem windowTileVert = new StandardCommandItem(strings.StandardCommandItemTileVert, ResourceImage("TileVert"));
            StandardCommandItem windowMinimizeAll = new StandardCommandItem(strings.StandardCommandItemMinimizeAll, ResourceImage("MinimizeAll"));
            StandardCommandItem windowArrange = new StandardCommandItem(strings.StandardCommandItemArrange, ResourceImage("Arrange"));
            _standard.Items.Add(windowMenu);
            _standard.Items.Add(windowClose);
            _standard.Items.Add(windowCascade);
            _standard.Items.Add(windowTileHorz);
            _standard.Items.Add(windowTileVert);
            _standard.Items.Add(windowMinimizeAll);
            _standard.Items.Add(windowArrange);
            // Help menu
            StandardCommandMenuItem helpMenu = new StandardCommandMenuItem(strings.StandardCommandItemHelp, null); 
            StandardCommandItem helpContents = new StandardCommandItem(strings.StandardCommandItemContents, null);
            StandardCommandItem helpTopicSearch = new StandardCommandItem(strings.StandardCommandItemTopicSearch, null);
            StandardCommandItem helpRegister = new StandardCommandItem(strings.StandardCommandItemRegister, null);
            StandardCommandItem helpHomePage = new StandardCommandItem(strings.StandardCommandItemHomePage, ResourceImage("Home"));
            StandardCommandItem helpAbout = new StandardCommandItem(strings.StandardCommandItemAbout, null);
            _standard.Items.Add(helpMenu);
            _standard.Items.Add(helpContents);
            _standard.Items.Add(helpTopicSearch);
            _standard.Items.Add(helpRegister);
            _standard.Items.Add(helpHomePage);
            _standard.Items.Add(helpAbout);
            // Data Set menu
            StandardCommandMenuItem dbMenu = new StandardCommandMenuItem(strings.StandardCommandItemDataSet, null); 
            StandardCommandItem dbFirst = new StandardCommandItem(strings.StandardCommandItemFirst, ResourceImage("DBFirst"));
            StandardCommandItem dbPrior = new StandardCommandItem(strings.StandardCommandItemPrior, ResourceImage("DBPrior"));
            StandardCommandItem dbNext = new StandardCommandItem(strings.StandardCommandItemNext, ResourceImage("DBNext"));
            StandardCommandItem dbLast = new StandardCommandItem(strings.StandardCommandItemLast, ResourceImage("DBLast"));
            StandardCommandItem dbInsert = new StandardCommandItem(strings.StandardCommandItemInsert, ResourceImage("DBInsert"));
            StandardCommandItem dbDelete = new StandardCommandItem(strings.StandardCommandItemDelete2, ResourceImage("DBDelete"));
            StandardCommandItem dbEdit = new StandardCommandItem(strings.StandardCommandItemEdit2, ResourceImage("DBEdit"));
            StandardCommandItem dbPost = new StandardCommandItem(strings.StandardCommandItemPost, ResourceImage("DBPost"));
            StandardCommandItem dbCancel = new StandardCommandItem(strings.StandardCommandItemCancel, ResourceImage("DBCancel"));
            StandardCommandItem dbRefresh = new StandardCommandItem(strings.StandardCommandItemRefresh, ResourceImage("DBRefresh"));
            _standard.Items.Add(dbMenu);
            _standard.Items.Add(dbFirst);
            _standard.Items.Add(dbPrior);
            _standard.Items.Add(dbNext);
            _standard.Items.Add(dbLast);
            _standard.Items.Add(dbInsert);
            _standard.Items.Add(dbDelete);
            _standard.Items.Add(dbEdit);
            _standard.Items.Add(dbPost);
            _standard.Items.Add(dbCancel);
            _standard.Items.Add(dbRefresh);
            _internalChange = b;
        }

        /// <summary>
        /// Fills the type list from the holder and selects the link's current type by exact,
        /// case-sensitive name. If none matches, nothing is selected and SetupForCreateNew falls
        /// back to "CalviNix".
        /// </summary>
        private void InitCommandTypes()
        {
            string commandTypeName = _link.GetCommandTypeName();
            var types = _holder.GetCommandTypeNames();
            // The list is sorted: the link's type is selected once all are in (the last index need not be the item
            // added, and Mono's sorted list drops its selection on each Add).
            CommandTypeItem selected = null;
            foreach (var onetype in types)
            {
                var item = new CommandTypeItem(onetype);
                _commandType.Items.Add(item);
                if (onetype == commandTypeName)
                    selected = item;
            }
            // Setting the selection runs CommandType_SelectedIndexChanged, which skips its mode
            // switch here but still loads the help text for the type.
            if (selected != null)
                _commandType.SelectedItem = selected;
        }

        /// <summary>
        /// Chooses the starting mode. A link whose command is sited starts in "link to existing",
        /// otherwise in "create new". Checking the radio buttons runs their handlers while
        /// _internalChange is still true.
        /// </summary>
        private void SetupControls()
        {
            _radioNew.Checked = _linkCommand?.Site == null;
            _radioExist.Checked = !_radioNew.Checked;
            _radioStandard.Checked = false;

            // Linking to an existing command is offered only when the holder has at least one
            // command.
            _grpExisting.Enabled = _commands.Items.Count > 0;

            var (text, isTextReadOnly) = _link.GetText(null);
            _commandText.Text = text;
            _commandText.Enabled = isTextReadOnly;
            _commandImage.Image = _link.GetImage();
            // A sited link command keeps its own name; otherwise the holder proposes one, with no
            // type name passed.
            _commandName.Text = (_linkCommand?.Site != null) ? _linkCommand.Site.Name : _holder.CreateCommandName(_link.Proxy, null);
            // With no link command, text editing follows the link's read-only flag; otherwise it
            // follows the read-only state of the command's Text property descriptor.
            _commandText.Enabled = _linkCommand == null ? !isTextReadOnly : !TypeDescriptor.GetProperties(_linkCommand)["Text"].IsReadOnly;
            _commandName.Enabled = true;
        }

        /// <summary>
        /// Resolves a named image through the holder; FillStandardCommands supplies the names.
        /// </summary>
        private Image ResourceImage(string imageName)
        {
            return _holder.GetImageFromResource(imageName);
        }

        /// <summary>
        /// Switches the properties panel to "create new" for the selected type, falling back to
        /// "CalviNix" when no type is selected. The caller's _internalChange value is saved and
        /// restored so that nesting inside another handler keeps the outer suppression.
        /// </summary>
        private void SetupForCreateNew()
        {
            bool b = _internalChange;
            _internalChange = true;

            var commandTypeItem = _commandType.SelectedItem as CommandTypeItem;
            if (commandTypeItem == null)
            {
                commandTypeItem = new CommandTypeItem("CalviNix");
            }

            // Clears the existing-command selection; Commands_SelectedIndexChanged is suppressed,
            // so the boxes keep their values.
            _commands.SelectedItem = null;

            // The link supplies the default text for the chosen type and whether that text is
            // read-only.
            var (text, isTextReadOnly) = _link.GetText(commandTypeItem.CommandTypeName);
            _commandText.Enabled = !isTextReadOnly;
            _commandName.Enabled = true;

            // A name the user typed survives a type change; an empty suggestion from the holder
            // also leaves the current name in place.
            if (!_commandNameDirty)
            {
                string suggestedName = _holder.CreateCommandName(_link.Proxy, commandTypeItem.CommandTypeName);
                if (!string.IsNullOrEmpty(suggestedName))
                {
                    _commandName.Text = suggestedName;
                }
            }
            if (!_commandTextDirty)
            {
                _commandText.Text = text;
            }
            _internalChange = b;
        }

        /// <summary>
        /// With no command picked in the list, selects the link's current command by reference, or the
        /// first command when it is not in the list. The selection change runs with events suppressed.
        /// </summary>
        private void SetupForLinkToExisting()
        {
            var oldInternalChange = _internalChange;

            _internalChange = true;
            foreach (ExistingCommandItem item in _commands.Items)
            {
                // Proxies are compared by reference. Because the check also requires an empty
                // selection, a command the user already picked is kept.
                if (item.Command == _linkCommand && _commands.SelectedItem == null)
                {
                    _commands.SelectedItem = item;
                    break;
                }
            }
            // Falls back to the first entry; with an empty list nothing is selected and
            // ExistingCommand stays null. Because the list handler is suppressed, the name, text
            // and image boxes are not refreshed from the chosen entry.
            if (_commands.SelectedItem == null && _commands.Items.Count > 0)
            {
                _commands.SelectedIndex = 0;
            }
            _internalChange = oldInternalChange;
        }

        /// <summary>
        /// Prepares standard mode: it clears the existing-command selection with events suppressed
        /// and enables both boxes. The text and image come from the standard item chosen
        /// afterwards.
        /// </summary>
        private void SetupForCreateStandard()
        {
            bool b = _internalChange;
            _internalChange = true;


            _commands.SelectedItem = null;

            _commandText.Enabled = true;
            _commandName.Enabled = true;

            _internalChange = b;
        }

        #region Public properties
        /// <summary>
        /// True for both new and standard modes; a standard command is created as a new command of
        /// the type chosen in Standard_SelectedIndexChanged.
        /// </summary>
        public bool IsNewCommand
        {
            get
            {
                return _radioNew.Checked || _radioStandard.Checked;
            }
        }

        /// <summary>
        /// Null unless an entry in the existing list is selected; switching to new or standard mode
        /// clears that selection.
        /// </summary>
        public object ExistingCommand
        {
            get
            {
                var exist = _commands.SelectedItem as ExistingCommandItem;
                if (exist == null)
                {
                    return null;
                }
                return exist.Command;
            }
        }

        public string CommandText
        {
            get
            {
                return _commandText.Text;
            }
        }

        public string CommandName
        {
            get
            {
                return _commandName.Text;
            }
        }

        public Image CommandImage
        {
            get
            {
                return _commandImage.Image;
            }
        }

        /// <summary>
        /// Empty when no type is selected; otherwise the selected entry's name.
        /// </summary>
        public string CommandTypeName
        {
            get
            {
                var cmdType = _commandType.SelectedItem as CommandTypeItem;
                if (cmdType == null)
                {
                    return string.Empty;
                }
                return cmdType.ToString();
            }
        }
        #endregion

        #region Overrides

        /// <summary>
        /// Puts the focus in the text box with its content selected, so typing replaces the
        /// proposed text.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            _commandText.Focus();
            _commandText.SelectAll();
        }

        /// <summary>
        /// Runs after the form has closed. OK sends the final values to the link; any other result,
        /// such as Cancel, Escape or the window's close box, deletes it.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            if (this.DialogResult == DialogResult.OK)
            {
                _link.Update(CommandTypeName, CommandName, CommandText, CommandImage,
                                    IsNewCommand, ExistingCommand);
            }
            else
            {
                _link.Delete();
            }
        }
        #endregion

        #region Events

        /// <summary>
        /// Double-clicking either list accepts the dialog, because the OK button's DialogResult
        /// closes the form with OK.
        /// </summary>
        private void list_DoubleClick(object sender, EventArgs e)
        {
            _btnOk.PerformClick();
        }

        /// <summary>
        /// When the user picks a type, the dialog switches to new mode and drops any standard
        /// selection and image. Checking _radioNew runs SetupForCreateNew even though the flag is
        /// set, because the radio handlers do not test it. The help text is refreshed on every
        /// selection change, including programmatic ones.
        /// </summary>
        private void CommandType_SelectedIndexChanged(object sender, EventArgs e)
        {
            var ct = _commandType.SelectedItem as CommandTypeItem;
            if (!_internalChange)
            {
                _internalChange = true;
                if (!_radioNew.Checked)
                {
                    _radioNew.Checked = true;
                }
                _standard.SelectedItem = null;
                _commandImage.Image = null;
                _internalChange = false;
            }

            _helpText.Text = _link.GetDescription(ct.CommandTypeName);
        }

        /// <summary>
        /// When the user picks an existing command, its name, text and image are copied into the
        /// boxes and its type is selected. Only the link's own command stays editable. For any
        /// other command both boxes are disabled, so its values are taken as shown.
        /// </summary>
        private void Commands_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!_internalChange)
            {
                _internalChange = true;
                ExistingCommandItem exist = _commands.SelectedItem as ExistingCommandItem;
                if (_linkCommand == exist.Command)
                {
                    _commandText.Enabled = !exist.IsTextReadOnly;
                    _commandName.Enabled = true;
                }
                else
                {
                    _commandName.Enabled = _commandText.Enabled = false;
                }
                _commandName.Text = exist.ToString();
                _commandText.Text = exist.Text;
                _commandImage.Image = exist.Image;
                // Processes pending window messages before the dirty flags are reset.
                Application.DoEvents();
                // Values from the chosen command replace any earlier typing, so both dirty flags
                // start clean again.
                _commandTextDirty = false;
                _commandNameDirty = false;
                // Setting the type here only refreshes the help text, because the flag suppresses
                // the type handler's mode switch. A type that is not in the list leaves the
                // selection unchanged.
                foreach (CommandTypeItem cmdiItem in _commandType.Items)
                {
                    if (cmdiItem.CommandTypeName == exist.CommandTypeName)
                    {
                        _commandType.SelectedItem = cmdiItem;
                        break;
                    }
                }
                if (!_radioExist.Checked)
                {
                    _radioExist.Checked = true;
                }
                _standard.SelectedItem = null;
                _internalChange = false;
            }
        }

        /// <summary>
        /// Choosing a standard item fills the text and image from it and switches to "standard
        /// commands". A group header maps to the "CalviNixMenu" type and any other item to
        /// "CalviNix". A fresh numbered name is generated only when that type is in the list.
        /// </summary>
        private void Standard_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!_internalChange)
            {
                _internalChange = true;
                StandardCommandItem item = _standard.SelectedItem as StandardCommandItem;
                _commandName.Enabled = _commandText.Enabled = true;
                _commandText.Text = item.Text;
                _commandImage.Image = item.Image;
                _commandTextDirty = false;
                _commandNameDirty = false;
                // Example: choosing the Edit header selects "CalviNixMenu" and names the command
                // with s_makeCommandName, giving "calviNixMenu1" when no menu commands exist yet;
                // choosing Cut selects "CalviNix". If the type is missing from the list, the type
                // selection and the name stay as they were.
                foreach (CommandTypeItem cmdiItem in _commandType.Items)
                {
                    if (item is StandardCommandMenuItem)
                    {
                        if (cmdiItem.CommandTypeName == "CalviNixMenu")
                        {
                            _commandType.SelectedItem = cmdiItem;
                            _commandName.Text = s_makeCommandName(this._holder, cmdiItem.CommandTypeName);
                            break;
                        }
                    }
                    else
                    {
                        if (cmdiItem.CommandTypeName == "CalviNix")
                        {
                            _commandType.SelectedItem = cmdiItem;
                            _commandName.Text = s_makeCommandName(this._holder, cmdiItem.CommandTypeName);
                            break;
                        }
                    }
                }

                // Checking the radio runs RadioStandard_CheckedChanged, which finds an item
                // already selected and so does not reselect the first entry.
                if (!_radioStandard.Checked)
                {
                    _radioStandard.Checked = true;
                }
                _commands.SelectedItem = null;
                _internalChange = false;
            }
        }

        /// <summary>
        /// Only typing marks the box dirty, because programmatic assignments happen with the flag
        /// set.
        /// </summary>
        private void CommandText_TextChanged(object sender, EventArgs e)
        {
            if (!_internalChange)
            {
                _commandTextDirty = true;
            }
        }

        private void CommandName_TextChanged(object sender, EventArgs e)
        {
            if (!_internalChange)
            {
                _commandNameDirty = true;
            }
        }

        /// <summary>
        /// Each radio button sits in its own group box, so WinForms does not uncheck the others;
        /// each handler unchecks the other two itself. Unchecking raises their handlers, which do
        /// nothing for an unchecked button. These handlers run regardless of _internalChange.
        /// </summary>
        private void RadioNew_CheckedChanged(object sender, EventArgs e)
        {
            if (_radioNew.Checked)
            {
                SetupForCreateNew();
                _radioExist.Checked = false;
                _radioStandard.Checked = false;
            }
        }

        private void RadioExist_CheckedChanged(object sender, EventArgs e)
        {
            if (_radioExist.Checked)
            {
                SetupForLinkToExisting();
                _radioNew.Checked = false;
                _radioStandard.Checked = false;
            }
        }

        /// <summary>
        /// Entering standard mode with nothing picked selects the first entry, the File header.
        /// Outside construction this runs Standard_SelectedIndexChanged and so picks the menu type.
        /// </summary>
        private void RadioStandard_CheckedChanged(object sender, EventArgs e)
        {
            if (_radioStandard.Checked)
            {
                SetupForCreateStandard();
                _radioNew.Checked = false;
                _radioExist.Checked = false;
                if (_standard.SelectedItem == null)
                {
                    _standard.SelectedIndex = 0;
                }
            }
        }
        #endregion

        private void InitPopupMenu()
        {
        }
    }
}
