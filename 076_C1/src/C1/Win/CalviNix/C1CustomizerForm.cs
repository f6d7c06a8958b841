namespace C1.Win.CalviNix
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	/// <summary>
	/// 
	///	Dialog for customizing toolbars.  Users can customize the visibility, names and look of toolbars,
	///	and add commands to toolbars by dragging them out of this dialog box.
	/// </summary>
	public class C1CustomizerForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Used to show the toolbar names.
		/// </summary>
		protected System.Windows.Forms.TabPage m_tabToolbars;

		/// <summary>
		/// Used to show commands that can be added to a toolbar.
		/// </summary>
		protected System.Windows.Forms.TabPage m_tabCommands;

		/// <summary>
		/// Accept button
		/// </summary>
		protected System.Windows.Forms.Button m_btnOK;

		/// <summary>
		/// Cancel button
		/// </summary>
		protected System.Windows.Forms.Button m_btnCancel;

		/// <summary>
		/// Used to create a new toolbar
		/// </summary>
		protected System.Windows.Forms.Button m_btnNew;

		/// <summary>
		/// Used to delete a toolbar
		/// </summary>
		protected System.Windows.Forms.Button m_btnDelete;

		/// <summary>
		/// Used to choose among available categories
		/// </summary>
		protected System.Windows.Forms.ListBox m_categoriesList;

		/// <summary>
		/// Categories label
		/// </summary>
		protected System.Windows.Forms.Label m_lblCategories;

		/// <summary>
		/// Commands label
		/// </summary>
		protected System.Windows.Forms.Label m_lblCommands;

		/// <summary>
		/// Description label
		/// </summary>
		protected System.Windows.Forms.Label m_lblDescription;

		/// <summary>
		/// Button Look toggle
		/// </summary>
		protected System.Windows.Forms.RadioButton m_textAndImage;

		/// <summary>
		/// Button Look toggle
		/// </summary>
		protected System.Windows.Forms.RadioButton m_textOnly;

		/// <summary>
		/// Button Look toggle
		/// </summary>
		protected System.Windows.Forms.RadioButton m_imageOnly;

		/// <summary>
		/// Button Layout toggle
		/// </summary>
		protected System.Windows.Forms.RadioButton m_textBelow;

		/// <summary>
		/// Button Layout toggle
		/// </summary>
		protected System.Windows.Forms.RadioButton m_textAbove;

		/// <summary>
		/// Button Layout toggle
		/// </summary>
		protected System.Windows.Forms.RadioButton m_textOnRight;

		/// <summary>
		/// Button Layout toggle
		/// </summary>
		protected System.Windows.Forms.RadioButton m_textOnLeft;

		/// <summary>
		/// Save button
		/// </summary>
		protected System.Windows.Forms.Button m_btnSave;

		/// <summary>
		/// Used to rename a toolbar.
		/// </summary>
		protected System.Windows.Forms.Button m_btnRename;

		/// <summary>
		/// Restore button
		/// </summary>
		protected System.Windows.Forms.Button m_btnRestore;

		/// <summary>
		/// Panel that constrains commands for each category.
		/// </summary>
		protected System.Windows.Forms.Panel m_commandsParentPanel;

		/// <summary>
		/// Panel that contains commands for each category.
		/// </summary>
		protected System.Windows.Forms.Panel m_commandsPanel;

		/// <summary>
		/// Informational label that explains that commands can be dragged to toolbars.
		/// </summary>
		protected System.Windows.Forms.Label m_lblCommandsHelp;

		/// <summary>
		/// Status bar
		/// </summary>
		protected System.Windows.Forms.StatusBar m_statusBar;

		/// <summary>
		/// Status bar messages
		/// </summary>
		protected System.Windows.Forms.StatusBarPanel m_statusText;

		/// <summary>
		/// Reset button restores to original layout
		/// </summary>
		protected System.Windows.Forms.Button m_btnReset;

		/// <summary>
		/// Used to show a list of toolbars.
		/// </summary>
		protected System.Windows.Forms.CheckedListBox m_toolbarsList;

		/// <summary>
		/// Button Look group box.
		/// </summary>
		protected System.Windows.Forms.GroupBox m_grpButtonLook;

		/// <summary>
		/// Button Layout Group Box.
		/// </summary>
		protected System.Windows.Forms.GroupBox m_grpButtonLayout;

		/// <summary>
		/// Toggles the customize button of the selected toolbar.
		/// </summary>
		protected System.Windows.Forms.CheckBox m_chkCustomizeButton;

		/// <summary>
		/// Used to display the pages.
		/// </summary>
		protected System.Windows.Forms.TabControl m_tabPages;

		/// <summary>
		/// Used to hold the description of the selected command.
		/// </summary>
		protected System.Windows.Forms.GroupBox m_grpDescription;

		/// <summary>
		/// Used on toolbars page to align the buttons.
		/// </summary>
		protected System.Windows.Forms.GroupBox m_grpButtonAlign;

		/// <summary>
		/// Used to set the buttons aligned to the far edge of the available area.
		/// </summary>
		protected System.Windows.Forms.RadioButton m_alignFar;

		/// <summary>
		/// Used to set the buttons centered in the available area.
		/// </summary>
		protected System.Windows.Forms.RadioButton m_alignCenter;

		/// <summary>
		/// Used to set the buttons aligned to the near edge of the available area.
		/// </summary>
		protected System.Windows.Forms.RadioButton m_alignNear;

		/// <summary>
		/// Used to show options such as font, color, look and feel.
		/// </summary>
		protected System.Windows.Forms.TabPage m_tabOptions;

		/// <summary>
		/// Used to hold look and feel controls
		/// </summary>
		protected System.Windows.Forms.GroupBox m_grpLookFeel;

		/// <summary>
		/// Toggle to use smoothed images
		/// </summary>
		protected System.Windows.Forms.CheckBox m_chkSmooth;

		/// <summary>
		/// Used to hold color and font controls
		/// </summary>
		protected System.Windows.Forms.GroupBox m_grpColorFont;

		/// <summary>
		/// Button to invoke font dialog
		/// </summary>
		protected System.Windows.Forms.Button m_btnFont;

		/// <summary>
		/// Button to invoke back color dialog
		/// </summary>
		protected System.Windows.Forms.Button m_btnBackColor;

		/// <summary>
		/// Button to invoke fore color dialog
		/// </summary>
		protected System.Windows.Forms.Button m_btnForeColor;

		/// <summary>
		/// Used to change the font of the toolbars.
		/// </summary>
		protected System.Windows.Forms.FontDialog m_fontDialog;

		/// <summary>
		/// Used to change back and fore color of the toolbars.
		/// </summary>
		protected System.Windows.Forms.ColorDialog m_colorDialog;

		/// <summary>
		/// Updown control to adjust threshold of when recent links appear.
		/// </summary>
		protected System.Windows.Forms.NumericUpDown m_updownThreshold;

		/// <summary>
		/// Collection of commands by menu name
		/// </summary>
		protected System.Windows.Forms.CheckedListBox m_menuList;

		/// <summary>
		/// Where the look and feel can be changed
		/// </summary>
		protected System.Windows.Forms.ComboBox m_comboFeel;

		/// <summary>
		/// Label that says "Recent Links Threshold:"
		/// </summary>
		protected System.Windows.Forms.Label m_lblRecentThreshold;

		/// <summary>
		/// Label that says "Hide Old Links in:"
		/// </summary>
		protected System.Windows.Forms.Label m_lblHideOldLinks;

		/// <summary>
		/// Holds all the commands.
		/// </summary>
		private CalviNixHolder m_commands;

		/// <summary>
		/// Toolbar that shows the commands of the selected category.
		/// </summary>
		private C1ToolBar m_commandsList;

		/// <summary>
		/// Centralized object that holds all the relevant variables.
		/// </summary>
		private CustomizationManager m_controller = null;

		/// <summary>
		/// Strings provider.
		/// </summary>
		private App.Util.UIStrings m_strings = null;

		/// <summary>
		/// Toolbar currently selected by the user.
		/// </summary>
		private C1ToolBar m_selectedBar = null;

		/// <summary>
		/// Used to go throug the commands programmatically.
		/// </summary>
		private int m_commandIndex = -1;

		/// <summary>
		/// Are we ready to receive events?
		/// </summary>
		private bool m_canProcessEvents = false;

		/// <summary>
		/// Layout string used to store and restore layout.
		/// </summary>
		private string m_origLayout = string.Empty;

		/// <summary>
		/// These three are static, so the chosen font and colors are shared by every instance of
		/// the dialog and carry over to the next time it is opened. Empty or null means nothing has
		/// been picked or read from a toolbar yet.
		/// </summary>
		private static System.Drawing.Font m_selectedFont = null;
		private static System.Drawing.Color m_backColor = System.Drawing.Color.Empty;
		private static System.Drawing.Color m_foreColor = System.Drawing.Color.Empty;

		/// <summary>
		/// Creates a new C1CustomizerForm object
		/// </summary>
		public C1CustomizerForm()
		{
			InitializeComponent();

			m_commands = new CalviNixHolder();
			m_commandsList = new C1ToolBar();

			m_commandsList.ButtonLayoutVert = ButtonLayoutEnum.TextOnRight;
			m_commandsList.ButtonLookEnforceVert = true;
			m_commandsList.ButtonLookHorz = ButtonLookFlags.TextAndImage;
			m_commandsList.ButtonLookVert = ButtonLookFlags.TextAndImage;
			m_commandsList.Dock = System.Windows.Forms.DockStyle.Left;
			m_commandsList.Name = "CommandsList";
			m_commandsList.Size = new System.Drawing.Size(28, 24);
			m_commandsList.AutoSize = true;
			m_commandsList.Horizontal = false;
			m_commandsList.ButtonAlign = System.Drawing.StringAlignment.Near;
			// Drops are refused on the source list, so commands can only be dragged out of it, not
			// onto it.
			m_commandsList.AllowDrop = false;
			((IBarHost)m_commandsList).CustomizeMode = true;
			m_commandsPanel.Controls.Add(m_commandsList);

			App.Util.Localization.Localizer.LocalizeControl(this, null);
		}

		internal void SetContext(CustomizationManager controller)
		{
			// plumb both directions
			this.m_controller = controller;
			// The dialog becomes owned by the application's form, so it stays above that form.
			// OnClosed removes this ownership.
			this.m_controller.OwnerForm.AddOwnedForm(this);
			// Commands are copied into this dialog's own holder. The Commands tab and the menu
			// list read only from this copy.
			this.m_controller.CopyCommands(m_commands);

			// hold on to these objects for easier access.
			this.m_strings = this.m_controller.Strings;

			// setup before we start.
			((IBarHost)this.m_commandsList).Attach(m_commands, this);

			// initialize states of buttons
			m_btnSave.Enabled = this.m_controller.HasLayoutKey;
			// Save and Restore only make sense when the controller has a layout key to store the
			// layout under.
			m_btnRestore.Enabled = this.m_controller.HasLayoutKey;
			m_btnNew.Enabled = this.m_controller.HasCustomDock;
			m_chkCustomizeButton.Enabled = m_toolbarsList.Items.Count > 0;

		}

		/// <summary>
		/// System.Windows.Forms.Form that owns the dialog box.
		/// 
		/// Returns null if the dialog box has not been set up yet.
		/// </summary>
		public System.Windows.Forms.Form OwnerForm
		{
			get
			{
				if (m_controller != null)
				{
					return this.m_controller.OwnerForm;
				}
				return null;
			}
		}

		/// <summary>
		/// Releases the unmanaged resources used by the
		/// <see cref="T:System.Windows.Forms.Form"></see> and
		/// optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources. </param>
		protected override void  Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}

		#region Designer generated code

		private void InitializeComponent() 
		{
			this.m_tabPages = new System.Windows.Forms.TabControl();
			this.m_tabToolbars = new System.Windows.Forms.TabPage();
			this.m_grpButtonAlign = new System.Windows.Forms.GroupBox();
			this.m_alignFar = new System.Windows.Forms.RadioButton();
			this.m_alignCenter = new System.Windows.Forms.RadioButton();
			this.m_alignNear = new System.Windows.Forms.RadioButton();
			this.m_chkCustomizeButton = new System.Windows.Forms.CheckBox();
			this.m_btnRename = new System.Windows.Forms.Button();
			this.m_grpButtonLayout = new System.Windows.Forms.GroupBox();
			this.m_textBelow = new System.Windows.Forms.RadioButton();
			this.m_textAbove = new System.Windows.Forms.RadioButton();
			this.m_textOnRight = new System.Windows.Forms.RadioButton();
			this.m_textOnLeft = new System.Windows.Forms.RadioButton();
			this.m_grpButtonLook = new System.Windows.Forms.GroupBox();
			this.m_textAndImage = new System.Windows.Forms.RadioButton();
			this.m_textOnly = new System.Windows.Forms.RadioButton();
			this.m_imageOnly = new System.Windows.Forms.RadioButton();
			this.m_btnDelete = new System.Windows.Forms.Button();
			this.m_btnNew = new System.Windows.Forms.Button();
			this.m_toolbarsList = new System.Windows.Forms.CheckedListBox();
			this.m_tabCommands = new System.Windows.Forms.TabPage();
			this.m_lblCommandsHelp = new System.Windows.Forms.Label();
			this.m_commandsParentPanel = new System.Windows.Forms.Panel();
			this.m_commandsPanel = new System.Windows.Forms.Panel();
			this.m_grpDescription = new System.Windows.Forms.GroupBox();
			this.m_lblDescription = new System.Windows.Forms.Label();
			this.m_lblCommands = new System.Windows.Forms.Label();
			this.m_lblCategories = new System.Windows.Forms.Label();
			this.m_categoriesList = new System.Windows.Forms.ListBox();
			this.m_tabOptions = new System.Windows.Forms.TabPage();
			this.m_menuList = new System.Windows.Forms.CheckedListBox();
			this.m_updownThreshold = new System.Windows.Forms.NumericUpDown();
			this.m_lblRecentThreshold = new System.Windows.Forms.Label();
			this.m_grpColorFont = new System.Windows.Forms.GroupBox();
			this.m_btnFont = new System.Windows.Forms.Button();
			this.m_btnBackColor = new System.Windows.Forms.Button();
			this.m_btnForeColor = new System.Windows.Forms.Button();
			this.m_chkSmooth = new System.Windows.Forms.CheckBox();
			this.m_grpLookFeel = new System.Windows.Forms.GroupBox();
			this.m_comboFeel = new System.Windows.Forms.ComboBox();
			this.m_lblHideOldLinks = new System.Windows.Forms.Label();
			this.m_btnOK = new System.Windows.Forms.Button();
			this.m_btnSave = new System.Windows.Forms.Button();
			this.m_btnRestore = new System.Windows.Forms.Button();
			this.m_statusBar = new System.Windows.Forms.StatusBar();
			this.m_statusText = new System.Windows.Forms.StatusBarPanel();
			this.m_btnReset = new System.Windows.Forms.Button();
			this.m_fontDialog = new System.Windows.Forms.FontDialog();
			this.m_colorDialog = new System.Windows.Forms.ColorDialog();
			this.m_btnCancel = new System.Windows.Forms.Button();
			this.m_tabPages.SuspendLayout();
			this.m_tabToolbars.SuspendLayout();
			this.m_grpButtonAlign.SuspendLayout();
			this.m_grpButtonLayout.SuspendLayout();
			this.m_grpButtonLook.SuspendLayout();
			this.m_tabCommands.SuspendLayout();
			this.m_commandsParentPanel.SuspendLayout();
			this.m_grpDescription.SuspendLayout();
			this.m_tabOptions.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_updownThreshold)).BeginInit();
			this.m_grpColorFont.SuspendLayout();
			this.m_grpLookFeel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_statusText)).BeginInit();
			this.SuspendLayout();
			// 
			// m_tabPages
			// 
			this.m_tabPages.Controls.Add(this.m_tabToolbars);
			this.m_tabPages.Controls.Add(this.m_tabCommands);
			this.m_tabPages.Controls.Add(this.m_tabOptions);
			this.m_tabPages.Dock = System.Windows.Forms.DockStyle.Top;
			this.m_tabPages.ItemSize = new System.Drawing.Size(53, 18);
			this.m_tabPages.Location = new System.Drawing.Point(0, 0);
			this.m_tabPages.Name = "m_tabPages";
			this.m_tabPages.SelectedIndex = 0;
			this.m_tabPages.Size = new System.Drawing.Size(426, 288);
			this.m_tabPages.TabIndex = 0;
			// 
			// m_tabToolbars
			// 
			this.m_tabToolbars.Controls.Add(this.m_grpButtonAlign);
			this.m_tabToolbars.Controls.Add(this.m_chkCustomizeButton);
			this.m_tabToolbars.Controls.Add(this.m_btnRename);
			this.m_tabToolbars.Controls.Add(this.m_grpButtonLayout);
			this.m_tabToolbars.Controls.Add(this.m_grpButtonLook);
			this.m_tabToolbars.Controls.Add(this.m_btnDelete);
			this.m_tabToolbars.Controls.Add(this.m_btnNew);
			this.m_tabToolbars.Controls.Add(this.m_toolbarsList);
			this.m_tabToolbars.Location = new System.Drawing.Point(4, 22);
			this.m_tabToolbars.Name = "m_tabToolbars";
			this.m_tabToolbars.Size = new System.Drawing.Size(418, 262);
			this.m_tabToolbars.TabIndex = 0;
			this.m_tabToolbars.Text = "Toolbars";
			// 
			// m_grpButtonAlign
			// 
			this.m_grpButtonAlign.Controls.Add(this.m_alignFar);
			this.m_grpButtonAlign.Controls.Add(this.m_alignCenter);
			this.m_grpButtonAlign.Controls.Add(this.m_alignNear);
			this.m_grpButtonAlign.Location = new System.Drawing.Point(264, 176);
			this.m_grpButtonAlign.Name = "m_grpButtonAlign";
			this.m_grpButtonAlign.Size = new System.Drawing.Size(142, 66);
			this.m_grpButtonAlign.TabIndex = 3;
			this.m_grpButtonAlign.TabStop = false;
			this.m_grpButtonAlign.Text = "Button Align";
			// 
			// m_alignFar
			// 
			this.m_alignFar.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_alignFar.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.m_alignFar.Location = new System.Drawing.Point(9, 48);
			this.m_alignFar.Name = "m_alignFar";
			this.m_alignFar.Size = new System.Drawing.Size(127, 16);
			this.m_alignFar.TabIndex = 2;
			this.m_alignFar.Text = "Far";
			this.m_alignFar.CheckedChanged += new EventHandler(this.OnAlignFarCheckedChanged);
			// 
			// m_alignCenter
			// 
			this.m_alignCenter.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_alignCenter.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.m_alignCenter.Location = new System.Drawing.Point(9, 32);
			this.m_alignCenter.Name = "m_alignCenter";
			this.m_alignCenter.Size = new System.Drawing.Size(127, 16);
			this.m_alignCenter.TabIndex = 1;
			this.m_alignCenter.Text = "Center";
			this.m_alignCenter.CheckedChanged += new EventHandler(this.OnAlignCenterCheckedChanged);
			// 
			// m_alignNear
			// 
			this.m_alignNear.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_alignNear.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.m_alignNear.Location = new System.Drawing.Point(9, 16);
			this.m_alignNear.Name = "m_alignNear";
			this.m_alignNear.Size = new System.Drawing.Size(127, 16);
			this.m_alignNear.TabIndex = 0;
			this.m_alignNear.Text = "Near";
			this.m_alignNear.CheckedChanged += new EventHandler(this.OnAlignNearCheckedChanged);
			// 
			// m_chkCustomizeButton
			// 
			this.m_chkCustomizeButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_chkCustomizeButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.m_chkCustomizeButton.Location = new System.Drawing.Point(13, 200);
			this.m_chkCustomizeButton.Name = "m_chkCustomizeButton";
			this.m_chkCustomizeButton.Size = new System.Drawing.Size(152, 16);
			this.m_chkCustomizeButton.TabIndex = 4;
			this.m_chkCustomizeButton.Text = "Customize Button";
			this.m_chkCustomizeButton.CheckedChanged += new EventHandler(this.m_chkCustomizeButton_CheckedChanged);
			// 
			// m_btnRename
			// 
			this.m_btnRename.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_btnRename.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.m_btnRename.Location = new System.Drawing.Point(88, 224);
			this.m_btnRename.Name = "m_btnRename";
			this.m_btnRename.TabIndex = 6;
			this.m_btnRename.Text = "Rename";
			this.m_btnRename.Click += new EventHandler(this.m_btnRename_Click);
			// 
			// m_grpButtonLayout
			// 
			this.m_grpButtonLayout.Controls.Add(this.m_textBelow);
			this.m_grpButtonLayout.Controls.Add(this.m_textAbove);
			this.m_grpButtonLayout.Controls.Add(this.m_textOnRight);
			this.m_grpButtonLayout.Controls.Add(this.m_textOnLeft);
			this.m_grpButtonLayout.Enabled = false;
			this.m_grpButtonLayout.Location = new System.Drawing.Point(264, 80);
			this.m_grpButtonLayout.Name = "m_grpButtonLayout";
			this.m_grpButtonLayout.Size = new System.Drawing.Size(142, 89);
			this.m_grpButtonLayout.TabIndex = 2;
			this.m_grpButtonLayout.TabStop = false;
			this.m_grpButtonLayout.Text = "Button Layout";
			// 
			// m_textBelow
			// 
			this.m_textBelow.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_textBelow.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.m_textBelow.Location = new System.Drawing.Point(9, 64);
			this.m_textBelow.Name = "m_textBelow";
			this.m_textBelow.Size = new System.Drawing.Size(127, 16);
			this.m_textBelow.TabIndex = 3;
			this.m_textBelow.Text = "Text Below";
			this.m_textBelow.CheckedChanged += new EventHandler(this.OnTextBelowCheckedChanged);
			// 
			// m_textAbove
			// 
			this.m_textAbove.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_textAbove.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.m_textAbove.Location = new System.Drawing.Point(9, 48);
			this.m_textAbove.Name = "m_textAbove";
			this.m_textAbove.Size = new System.Drawing.Size(127, 16);
			this.m_textAbove.TabIndex = 2;
			this.m_textAbove.Text = "Text Above";
			this.m_textAbove.CheckedChanged += new EventHandler(this.OnTextAboveCheckedChanged);
			// 
			// m_textOnRight
			// 
			this.m_textOnRight.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_textOnRight.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.m_textOnRight.Location = new System.Drawing.Point(9, 32);
			this.m_textOnRight.Name = "m_textOnRight";
			this.m_textOnRight.Size = new System.Drawing.Size(127, 16);
			this.m_textOnRight.TabIndex = 1;
			this.m_textOnRight.Text = "Text on Right";
			this.m_textOnRight.CheckedChanged += new EventHandler(this.OnTextOnRightCheckedChanged);
			// 
			// m_textOnLeft
			// 
			this.m_textOnLeft.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_textOnLeft.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.m_textOnLeft.Location = new System.Drawing.Point(9, 16);
			this.m_textOnLeft.Name = "m_textOnLeft";
			this.m_textOnLeft.Size = new System.Drawing.Size(127, 16);
			this.m_textOnLeft.TabIndex = 0;
			this.m_textOnLeft.Text = "Text on Left";
			this.m_textOnLeft.CheckedChanged += new EventHandler(this.OnTextOnLeftCheckedChanged);
			// 
			// m_grpButtonLook
			// 
			this.m_grpButtonLook.Controls.Add(this.m_textAndImage);
			this.m_grpButtonLook.Controls.Add(this.m_textOnly);
			this.m_grpButtonLook.Controls.Add(this.m_imageOnly);
			this.m_grpButtonLook.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_grpButtonLook.Location = new System.Drawing.Point(264, 8);
			this.m_grpButtonLook.Name = "m_grpButtonLook";
			this.m_grpButtonLook.Size = new System.Drawing.Size(142, 66);
			this.m_grpButtonLook.TabIndex = 1;
			this.m_grpButtonLook.TabStop = false;
			this.m_grpButtonLook.Text = "Button Look";
			// 
			// m_textAndImage
			// 
			this.m_textAndImage.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_textAndImage.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.m_textAndImage.Location = new System.Drawing.Point(9, 47);
			this.m_textAndImage.Name = "m_textAndImage";
			this.m_textAndImage.Size = new System.Drawing.Size(127, 16);
			this.m_textAndImage.TabIndex = 2;
			this.m_textAndImage.Text = "Text and Image";
			this.m_textAndImage.CheckedChanged += new EventHandler(this.OnTextAndImageCheckedChanged);
			// 
			// m_textOnly
			// 
			this.m_textOnly.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_textOnly.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.m_textOnly.Location = new System.Drawing.Point(9, 31);
			this.m_textOnly.Name = "m_textOnly";
			this.m_textOnly.Size = new System.Drawing.Size(127, 16);
			this.m_textOnly.TabIndex = 1;
			this.m_textOnly.Text = "Text Only";
			this.m_textOnly.CheckedChanged += new EventHandler(this.OnTextOnlyCheckedChanged);
			// 
			// m_imageOnly
			// 
			this.m_imageOnly.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_imageOnly.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.m_imageOnly.Location = new System.Drawing.Point(9, 15);
			this.m_imageOnly.Name = "m_imageOnly";
			this.m_imageOnly.Size = new System.Drawing.Size(127, 16);
			this.m_imageOnly.TabIndex = 0;
			this.m_imageOnly.Text = "Image Only";
			this.m_imageOnly.CheckedChanged += new EventHandler(this.OnImageOnlyCheckedChanged);
			// 
			// m_btnDelete
			// 
			this.m_btnDelete.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_btnDelete.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.m_btnDelete.Location = new System.Drawing.Point(168, 224);
			this.m_btnDelete.Name = "m_btnDelete";
			this.m_btnDelete.TabIndex = 7;
			this.m_btnDelete.Text = "Delete";
			this.m_btnDelete.Click += new EventHandler(this.OnDeleteClick);
			// 
			// m_btnNew
			// 
			this.m_btnNew.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_btnNew.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.m_btnNew.Location = new System.Drawing.Point(8, 224);
			this.m_btnNew.Name = "m_btnNew";
			this.m_btnNew.TabIndex = 5;
			this.m_btnNew.Text = "New";
			this.m_btnNew.Click += new EventHandler(this.OnNewClick);
			// 
			// m_toolbarsList
			// 
			this.m_toolbarsList.Location = new System.Drawing.Point(8, 8);
			this.m_toolbarsList.Name = "m_toolbarsList";
			this.m_toolbarsList.Size = new System.Drawing.Size(232, 184);
			this.m_toolbarsList.TabIndex = 0;
			this.m_toolbarsList.SelectedIndexChanged += new EventHandler(this.OnToolbarsListSelectedIndexChanged);
			// 
			// m_tabCommands
			// 
			this.m_tabCommands.Controls.Add(this.m_lblCommandsHelp);
			this.m_tabCommands.Controls.Add(this.m_commandsParentPanel);
			this.m_tabCommands.Controls.Add(this.m_grpDescription);
			this.m_tabCommands.Controls.Add(this.m_lblCommands);
			this.m_tabCommands.Controls.Add(this.m_lblCategories);
			this.m_tabCommands.Controls.Add(this.m_categoriesList);
			this.m_tabCommands.Location = new System.Drawing.Point(4, 22);
			this.m_tabCommands.Name = "m_tabCommands";
			this.m_tabCommands.Size = new System.Drawing.Size(418, 262);
			this.m_tabCommands.TabIndex = 1;
			this.m_tabCommands.Text = "Commands";
			// 
			// m_lblCommandsHelp
			// 
			this.m_lblCommandsHelp.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.m_lblCommandsHelp.Location = new System.Drawing.Point(8, 6);
			this.m_lblCommandsHelp.Name = "m_lblCommandsHelp";
			this.m_lblCommandsHelp.Size = new System.Drawing.Size(400, 27);
			this.m_lblCommandsHelp.TabIndex = 6;
			this.m_lblCommandsHelp.Text = "To add a command to a toolbar: select a category and drag the command out of this" +
				" dialog box to the toolbar";
			// 
			// m_commandsParentPanel
			// 
			this.m_commandsParentPanel.AutoScroll = true;
			this.m_commandsParentPanel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.m_commandsParentPanel.Controls.Add(this.m_commandsPanel);
			this.m_commandsParentPanel.Location = new System.Drawing.Point(176, 53);
			this.m_commandsParentPanel.Name = "m_commandsParentPanel";
			this.m_commandsParentPanel.Size = new System.Drawing.Size(232, 160);
			this.m_commandsParentPanel.TabIndex = 5;
			// 
			// m_commandsPanel
			// 
			this.m_commandsPanel.Location = new System.Drawing.Point(0, 0);
			this.m_commandsPanel.Name = "m_commandsPanel";
			this.m_commandsPanel.Size = new System.Drawing.Size(100, 1000);
			this.m_commandsPanel.TabIndex = 0;
			// 
			// m_grpDescription
			// 
			this.m_grpDescription.Controls.Add(this.m_lblDescription);
			this.m_grpDescription.Location = new System.Drawing.Point(8, 216);
			this.m_grpDescription.Name = "m_grpDescription";
			this.m_grpDescription.Size = new System.Drawing.Size(400, 40);
			this.m_grpDescription.TabIndex = 4;
			this.m_grpDescription.TabStop = false;
			this.m_grpDescription.Text = "Description";
			// 
			// m_lblDescription
			// 
			this.m_lblDescription.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_lblDescription.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.m_lblDescription.Location = new System.Drawing.Point(3, 16);
			this.m_lblDescription.Name = "m_lblDescription";
			this.m_lblDescription.Size = new System.Drawing.Size(394, 21);
			this.m_lblDescription.TabIndex = 0;
			// 
			// m_lblCommands
			// 
			this.m_lblCommands.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.m_lblCommands.Location = new System.Drawing.Point(160, 35);
			this.m_lblCommands.Name = "m_lblCommands";
			this.m_lblCommands.Size = new System.Drawing.Size(208, 13);
			this.m_lblCommands.TabIndex = 3;
			this.m_lblCommands.Text = "Commands";
			this.m_lblCommands.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// m_lblCategories
			// 
			this.m_lblCategories.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.m_lblCategories.Location = new System.Drawing.Point(15, 35);
			this.m_lblCategories.Name = "m_lblCategories";
			this.m_lblCategories.Size = new System.Drawing.Size(137, 13);
			this.m_lblCategories.TabIndex = 2;
			this.m_lblCategories.Text = "Categories";
			this.m_lblCategories.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// m_categoriesList
			// 
			this.m_categoriesList.Location = new System.Drawing.Point(8, 53);
			this.m_categoriesList.Name = "m_categoriesList";
			this.m_categoriesList.Size = new System.Drawing.Size(160, 160);
			this.m_categoriesList.TabIndex = 0;
			this.m_categoriesList.SelectedIndexChanged += new EventHandler(this.OnCategoriesListSelectedIndexChanged);
			// 
			// m_tabOptions
			// 
			this.m_tabOptions.Controls.Add(this.m_menuList);
			this.m_tabOptions.Controls.Add(this.m_updownThreshold);
			this.m_tabOptions.Controls.Add(this.m_lblRecentThreshold);
			this.m_tabOptions.Controls.Add(this.m_grpColorFont);
			this.m_tabOptions.Controls.Add(this.m_chkSmooth);
			this.m_tabOptions.Controls.Add(this.m_grpLookFeel);
			this.m_tabOptions.Controls.Add(this.m_lblHideOldLinks);
			this.m_tabOptions.Location = new System.Drawing.Point(4, 22);
			this.m_tabOptions.Name = "m_tabOptions";
			this.m_tabOptions.Size = new System.Drawing.Size(418, 262);
			this.m_tabOptions.TabIndex = 2;
			this.m_tabOptions.Text = "Options";
			// 
			// m_menuList
			// 
			this.m_menuList.Location = new System.Drawing.Point(192, 104);
			this.m_menuList.Name = "m_menuList";
			this.m_menuList.Size = new System.Drawing.Size(208, 139);
			this.m_menuList.TabIndex = 10;
			// 
			// m_updownThreshold
			// 
			this.m_updownThreshold.Increment = new System.Decimal(new int[] {
																				10,
																				0,
																				0,
																				0});
			this.m_updownThreshold.Location = new System.Drawing.Point(320, 56);
			this.m_updownThreshold.Name = "m_updownThreshold";
			this.m_updownThreshold.Size = new System.Drawing.Size(56, 20);
			this.m_updownThreshold.TabIndex = 9;
			this.m_updownThreshold.Value = new System.Decimal(new int[] {
																			100,
																			0,
																			0,
																			0});
			this.m_updownThreshold.ValueChanged += new EventHandler(this.m_updownThreshold_ValueChanged);
			this.m_updownThreshold.Leave += new EventHandler(this.m_updownThreshold_Leave);
			// 
			// m_lblRecentThreshold
			// 
			this.m_lblRecentThreshold.Location = new System.Drawing.Point(192, 56);
			this.m_lblRecentThreshold.Name = "m_lblRecentThreshold";
			this.m_lblRecentThreshold.Size = new System.Drawing.Size(128, 20);
			this.m_lblRecentThreshold.TabIndex = 8;
			this.m_lblRecentThreshold.Text = "Recent Links Threshold:";
			this.m_lblRecentThreshold.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_grpColorFont
			// 
			this.m_grpColorFont.Controls.Add(this.m_btnFont);
			this.m_grpColorFont.Controls.Add(this.m_btnBackColor);
			this.m_grpColorFont.Controls.Add(this.m_btnForeColor);
			this.m_grpColorFont.Location = new System.Drawing.Point(8, 88);
			this.m_grpColorFont.Name = "m_grpColorFont";
			this.m_grpColorFont.Size = new System.Drawing.Size(152, 152);
			this.m_grpColorFont.TabIndex = 7;
			this.m_grpColorFont.TabStop = false;
			this.m_grpColorFont.Text = "Colors and Font";
			// 
			// m_btnFont
			// 
			this.m_btnFont.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_btnFont.Location = new System.Drawing.Point(10, 114);
			this.m_btnFont.Name = "m_btnFont";
			this.m_btnFont.Size = new System.Drawing.Size(134, 23);
			this.m_btnFont.TabIndex = 13;
			this.m_btnFont.Text = "Change Font";
			this.m_btnFont.Click += new EventHandler(this.m_btnFont_Click);
			// 
			// m_btnBackColor
			// 
			this.m_btnBackColor.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_btnBackColor.Location = new System.Drawing.Point(10, 69);
			this.m_btnBackColor.Name = "m_btnBackColor";
			this.m_btnBackColor.Size = new System.Drawing.Size(134, 23);
			this.m_btnBackColor.TabIndex = 12;
			this.m_btnBackColor.Text = "Change Back Color";
			this.m_btnBackColor.Click += new EventHandler(this.m_btnBackColor_Click);
			// 
			// m_btnForeColor
			// 
			this.m_btnForeColor.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_btnForeColor.Location = new System.Drawing.Point(10, 24);
			this.m_btnForeColor.Name = "m_btnForeColor";
			this.m_btnForeColor.Size = new System.Drawing.Size(134, 23);
			this.m_btnForeColor.TabIndex = 11;
			this.m_btnForeColor.Text = "Change Fore Color";
			this.m_btnForeColor.Click += new EventHandler(this.OnButtonForeColorClick);
			// 
			// m_chkSmooth
			// 
			this.m_chkSmooth.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_chkSmooth.Location = new System.Drawing.Point(168, 13);
			this.m_chkSmooth.Name = "m_chkSmooth";
			this.m_chkSmooth.Size = new System.Drawing.Size(192, 24);
			this.m_chkSmooth.TabIndex = 6;
			this.m_chkSmooth.Text = "Smooth Images (Office XP)";
			this.m_chkSmooth.CheckedChanged += new EventHandler(this.m_chkSmooth_CheckedChanged);
			// 
			// m_grpLookFeel
			// 
			this.m_grpLookFeel.Controls.Add(this.m_comboFeel);
			this.m_grpLookFeel.Location = new System.Drawing.Point(8, 11);
			this.m_grpLookFeel.Name = "m_grpLookFeel";
			this.m_grpLookFeel.Size = new System.Drawing.Size(152, 61);
			this.m_grpLookFeel.TabIndex = 5;
			this.m_grpLookFeel.TabStop = false;
			this.m_grpLookFeel.Text = "Look and Feel";
			// 
			// m_comboFeel
			// 
			this.m_comboFeel.Location = new System.Drawing.Point(10, 21);
			this.m_comboFeel.Name = "m_comboFeel";
			this.m_comboFeel.Size = new System.Drawing.Size(126, 21);
			this.m_comboFeel.TabIndex = 0;
			this.m_comboFeel.SelectedIndexChanged += new EventHandler(this.OnComboFeelSelectedIndexChanged);
			// 
			// m_lblHideOldLinks
			// 
			this.m_lblHideOldLinks.Location = new System.Drawing.Point(192, 80);
			this.m_lblHideOldLinks.Name = "m_lblHideOldLinks";
			this.m_lblHideOldLinks.Size = new System.Drawing.Size(176, 16);
			this.m_lblHideOldLinks.TabIndex = 8;
			this.m_lblHideOldLinks.Text = "Hide Old Links in:";
			// 
			// m_btnOK
			// 
			this.m_btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.m_btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_btnOK.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.m_btnOK.Location = new System.Drawing.Point(264, 296);
			this.m_btnOK.Name = "m_btnOK";
			this.m_btnOK.TabIndex = 1;
			this.m_btnOK.Text = "OK";
			this.m_btnOK.Click += new EventHandler(this.OnOkClick);
			// 
			// m_btnSave
			// 
			this.m_btnSave.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_btnSave.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.m_btnSave.Location = new System.Drawing.Point(24, 296);
			this.m_btnSave.Name = "m_btnSave";
			this.m_btnSave.TabIndex = 2;
			this.m_btnSave.Text = "Save";
			this.m_btnSave.Click += new EventHandler(this.OnSaveClick);
			// 
			// m_btnRestore
			// 
			this.m_btnRestore.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_btnRestore.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.m_btnRestore.Location = new System.Drawing.Point(104, 296);
			this.m_btnRestore.Name = "m_btnRestore";
			this.m_btnRestore.TabIndex = 3;
			this.m_btnRestore.Text = "Restore";
			this.m_btnRestore.Click += new EventHandler(this.OnRestoreClick);
			// 
			// m_statusBar
			// 
			this.m_statusBar.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.m_statusBar.Location = new System.Drawing.Point(0, 325);
			this.m_statusBar.Name = "m_statusBar";
			this.m_statusBar.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
																							this.m_statusText});
			this.m_statusBar.ShowPanels = true;
			this.m_statusBar.Size = new System.Drawing.Size(426, 22);
			this.m_statusBar.SizingGrip = false;
			this.m_statusBar.TabIndex = 4;
			// 
			// m_statusText
			// 
			this.m_statusText.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
			this.m_statusText.Width = 426;
			// 
			// m_btnReset
			// 
			this.m_btnReset.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_btnReset.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.m_btnReset.Location = new System.Drawing.Point(184, 296);
			this.m_btnReset.Name = "m_btnReset";
			this.m_btnReset.TabIndex = 4;
			this.m_btnReset.Text = "Reset";
			this.m_btnReset.Click += new EventHandler(this.OnResetClick);
			// 
			// m_btnCancel
			// 
			this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_btnCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.m_btnCancel.Location = new System.Drawing.Point(344, 296);
			this.m_btnCancel.Name = "m_btnCancel";
			this.m_btnCancel.TabIndex = 5;
			this.m_btnCancel.Text = "Cancel";
			this.m_btnCancel.Click += new EventHandler(this.OnCancelClick);
			// 
			// C1CustomizerForm
			// 
			this.AcceptButton = this.m_btnOK;
			this.AllowDrop = true;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.m_btnCancel;
			this.ClientSize = new System.Drawing.Size(426, 347);
			this.ControlBox = false;
			this.Controls.Add(this.m_btnCancel);
			this.Controls.Add(this.m_btnReset);
			this.Controls.Add(this.m_statusBar);
			this.Controls.Add(this.m_btnRestore);
			this.Controls.Add(this.m_btnSave);
			this.Controls.Add(this.m_btnOK);
			this.Controls.Add(this.m_tabPages);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "C1CustomizerForm";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Customize toolbars";
			this.m_tabPages.ResumeLayout(false);
			this.m_tabToolbars.ResumeLayout(false);
			this.m_grpButtonAlign.ResumeLayout(false);
			this.m_grpButtonLayout.ResumeLayout(false);
			this.m_grpButtonLook.ResumeLayout(false);
			this.m_tabCommands.ResumeLayout(false);
			this.m_commandsParentPanel.ResumeLayout(false);
			this.m_grpDescription.ResumeLayout(false);
			this.m_tabOptions.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.m_updownThreshold)).EndInit();
			this.m_grpColorFont.ResumeLayout(false);
			this.m_grpLookFeel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.m_statusText)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		#region Event Handling.

		/// <summary>
		/// When the form loads, perform setup actions.
		/// </summary>
		protected override void OnLoad(System.EventArgs e)
		{
			// Without SetContext there is no controller, so the dialog shows empty lists.
			base.OnLoad(e);

			// nothing to show until the context is set.
			if (m_controller == null) return;

			// save this for cancel.
			m_origLayout = m_controller.Holder.Layout;

			// show as a top-level window.
			this.TopLevel = true;

			// fill in controls
			{
				// each toolbar gets their own row in the toolbarsList.
				int i;
				C1ToolBar bar;
				for (i = 0; i < m_controller.CustomToolBarCount; i++)
				{
					bar = m_controller.GetCustomToolBar(i);

					// visibility from toolbar object saved here so we can restore later
					m_toolbarsList.Items.Add(bar.Text, bar.Visible);
				}

				// select the first one so we can see parent items.
				if (this.m_toolbarsList.Items.Count > 0)
				{
					// m_canProcessEvents is still false here. The selection handler therefore sets
					// the radio buttons from the bar without their CheckedChanged handlers writing
					// the values back to the bar.
					this.m_toolbarsList.SelectedIndex = 0;
				}
				else
				{
					this.EnableToolbarStyleControls(false);
				}
				// The handler is attached only after the list is filled. Otherwise each Items.Add
				// with a checked state would call SetToolBarVisible for toolbars that are already
				// in that state.
				this.m_toolbarsList.ItemCheck += new ItemCheckEventHandler(this.OnToolbarListItemCheck);
			}
			{
				// add categories to the list box
				int i;
				for (i = 0; i < m_controller.CategoryCount; i++)
				{
					this.m_categoriesList.Items.Add(m_controller.GetCategory(i));
				}

				if (m_categoriesList.Items.Count > 0)
				{
					m_categoriesList.SelectedIndex = 0;
				}
			}

			// The panel is kept 20 pixels narrower than the client area of its auto-scrolling
			// parent, leaving room for the vertical scrollbar. For example, a client width of 228
			// gives a width of 208.
			this.m_commandsPanel.Width = this.m_commandsParentPanel.ClientSize.Width - 20;

			{
				// find all menu items to enable hide old links.
				int i; CalviNix cmd;
				for (i = 0; i < this.m_commands.Commands.Count; i++)
				{
					cmd = this.m_commands.Commands[i];
					// Only commands whose UserData is a menu and whose text is non-empty are
					// listed. The text is the only key used later to find the menu again in
					// OnMenuListItemChecked.
					if (cmd.UserData is CalviNixMenu && (cmd.Text.Length > 0))
					{
						this.m_menuList.Items.Add(cmd.Text, ((CalviNixMenu)(cmd.UserData)).HideNonRecentLinks);
					}
				}
				// This handler is also attached after filling, so adding the initial
				// HideNonRecentLinks states does not write them back to the menus.
				this.m_menuList.ItemCheck += new ItemCheckEventHandler(this.OnMenuListItemChecked);
			}

			{
				// This stays suspended for the whole session and is cleared again in OnClosed.
				CommandBarController.Suspended = true;

				// color and font & smoothing
				this.m_comboFeel.Items.Clear();

				foreach (string name in Enum.GetNames(typeof(LookAndFeelEnum)))
				{
						this.m_comboFeel.Items.Add(name);
				}
				// Setting Text to the enum name selects the matching combo item. The names come
				// from Enum.GetNames, so the value always matches an item.
				this.m_comboFeel.Text = m_controller.Holder.LookAndFeel.ToString();
				this.m_chkSmooth.Checked = m_controller.Holder.SmoothImages;
				// The holder's threshold must lie within the up-down's Minimum and Maximum,
				// because NumericUpDown.Value throws for values outside that range.
				this.m_updownThreshold.Value = m_controller.Holder.RecentLinksThreshold;
			}

			// tell the app that this dialog box is up so that it can potentially
			// update the UI.
			m_controller.Holder.OnCustomizationStarted(EventArgs.Empty);

			// allow this object to do some processing (ie. don't do upon initialization)
			m_canProcessEvents = true;

			// show the commands of the category selected above.
			if (m_categoriesList.SelectedIndex >= 0)
			{
				OnCategoriesListSelectedIndexChanged(m_categoriesList, EventArgs.Empty);
			}
		}

		/// <summary>
		/// When the form closes.
		/// </summary>
		protected override void OnClosed(System.EventArgs e)
		{
			// release controller
			if (m_controller != null)
			{
				// let the app know that this dialog box is gone
				m_controller.Holder.OnCustomizationFinished(EventArgs.Empty);

				CommandBarController.Suspended = false;

				((IBarHost)this.m_commandsList).CustomizeMode = false;
				// This undoes the AddOwnedForm call made in SetContext.
				this.m_controller.OwnerForm.RemoveOwnedForm(this);
				this.m_controller.SetCustomizeMode(false);
				// This clears any menu link left open during customization, so it does not remain
				// open after the dialog is gone.
				ToolBarLayout.openMenuLink = null;
				m_controller.OwnerForm.Activate();
			}

			base.OnClosed(e);
		}

		#region CommandTab

		// when a different category in the commands tab is selected, we show the appropriate
		// commands in the panel.
		private void OnCategoriesListSelectedIndexChanged(object sender, System.EventArgs e)
		{
			// if not ready to rock, return.
			if (!m_canProcessEvents) return;

			// remove all the links we had first.
			this.m_commandsList.CommandLinks.BeginUpdate();
			// The list is rebuilt from scratch on each category change, so links from the previous
			// category never remain.
			this.m_commandsList.CommandLinks.ClearAll();
			CalviNix cmd;
			string category = this.m_categoriesList.SelectedItem.ToString();
			CalviNixLink link;
			// add appropriate items for this category
			cmd = FindFirst(category);

			if (cmd != null)
			{
				do
				{
					// Selecting a command shows its tooltip or caption in the description box.
					cmd.Select += new EventHandler(this.OnCommandSelected);
					link = new CalviNixLink(cmd);
					this.m_commandsList.CommandLinks.Add(link);

					cmd = FindNext(category);
				} while (cmd != null);
			}
			// minheight is the minimum height of a link.
			// +10 because of the grip
			m_commandsPanel.Height = m_commandsList.MinButtonSize * m_commandsList.CommandLinks.Count + 10;

			// we're done
			m_commandsList.CommandLinks.EndUpdate();
		}

		/// <summary>
		/// Finds the first command in the commands collection that contains catname as a category.
		/// </summary>
		/// <param name="catname">Category name to look for.</param>
		/// <returns>CalviNix that contains the category, or null.</returns>
		public CalviNix FindFirst(string catname)
		{
			CalviNix cmd = null;
			int i;
			for (i = 0; i < m_commands.Commands.Count; i ++)
			{
				cmd = m_commands.Commands[i];
				if (cmd.Category == catname)
				{
					// next("next") index starts at the element after the current one
					m_commandIndex = i + 1;
					return cmd;
				}
			}
			return null;
		}

		/// <summary>
		/// Finds the next command in the commands collection that contains catname as a category.
		/// </summary>
		/// <param name="catname">Category name to look for.</param>
		/// <returns>CalviNix that contains the category, or null.</returns>
		public CalviNix FindNext(string catname)
		{
			// Once the cursor is past the end, the search is over and every later call returns
			// null.
			if (m_commandIndex >= m_commands.Commands.Count) 
			{
				return null;
			}

			CalviNix cmd = null;
			int i;
			for (i = m_commandIndex; i < m_commands.Commands.Count; i++)
			{
				cmd = m_commands.Commands[i];
				if (cmd.Category == catname)
				{
					// next("next") index starts at the element after the current one
					m_commandIndex = i + 1;
					return cmd;
				}
			}
			return null;
		}
		#endregion

		// members of the toolbarList are being checked (visible) or unchecked (invisible).
		private void OnToolbarListItemCheck(object sender, ItemCheckEventArgs e)
		{
			// if false, then the value didn't change.
			if (!m_controller.SetToolBarVisible(e.Index, e.NewValue == CheckState.Checked))
			{
				// keep the toolbar checked.
				e.NewValue = CheckState.Checked;
			}
		}

		// selecting different toolbars.
		private void OnToolbarsListSelectedIndexChanged(object sender, System.EventArgs e)
		{
			m_statusText.Text = string.Empty;

			m_selectedBar = m_controller.GetCustomToolBar(this.m_toolbarsList.SelectedIndex);

			// If no bar comes back for the selected index, for example when nothing is selected,
			// the style controls keep their previous state.
			if (m_selectedBar == null) return;

			// save them so that they can be changed by the user.
			m_backColor = m_selectedBar.BackColor;
			m_foreColor = m_selectedBar.ForeColor;
			m_selectedFont = m_selectedBar.Font;

			m_chkCustomizeButton.Enabled = m_selectedBar.Movable || m_selectedBar.Floating;

			// Delete and the customize button follow the bar's CanBeDeleted and CanBeCustomized
			// flags. This is set after the plain enable in EnableToolbarStyleControls and takes
			// precedence over it.
			this.m_btnDelete.Enabled = (m_selectedBar.CustomizeOptions & DockCustomizeOptions.CanBeDeleted) > 0;
			this.m_chkCustomizeButton.Enabled = (m_selectedBar.CustomizeOptions & DockCustomizeOptions.CanBeCustomized) > 0;

			switch (m_selectedBar.ButtonLookCurrent)
			{
				case ButtonLookFlags.Image:
					this.m_imageOnly.Checked = true;
					break;
				case ButtonLookFlags.Text:
					this.m_textOnly.Checked = true;
					break;
				case ButtonLookFlags.TextAndImage:
					this.m_textAndImage.Checked = true;
					break;
			}
			switch (m_selectedBar.ButtonLayoutCurrent)
			{
				case ButtonLayoutEnum.TextOnLeft:
					this.m_textOnLeft.Checked = true;
					break;
				case ButtonLayoutEnum.TextOnRight:
					this.m_textOnRight.Checked = true;
					break;
				case ButtonLayoutEnum.TextAbove:
					this.m_textAbove.Checked = true;
					break;
				case ButtonLayoutEnum.TextBelow:
					this.m_textBelow.Checked = true;
					break;
			}
			switch (m_selectedBar.ButtonAlign)
			{
				case System.Drawing.StringAlignment.Near:
					this.m_alignNear.Checked = true;
					break;
				case System.Drawing.StringAlignment.Center:
					this.m_alignCenter.Checked = true;
					break;
				case System.Drawing.StringAlignment.Far:
					this.m_alignFar.Checked = true;
					break;
			}

			this.m_chkCustomizeButton.Checked = m_selectedBar.CustomizeButton;
		}

		#region Style Controls

		// when "Image And Text" is checked
		private void OnTextAndImageCheckedChanged(object sender, System.EventArgs e)
		{
			// Layout only matters when both text and image are shown. The layout group is disabled
			// for the other two looks.
			this.m_grpButtonLayout.Enabled = this.m_textAndImage.Checked;
			if (!m_canProcessEvents) return;

			if (this.m_textAndImage.Checked)
			{
				// Horizontal and vertical bars have separate look and layout settings. Only the
				// one for the bar's current orientation is changed.
				if (this.m_selectedBar.Horizontal)
				{
					this.m_selectedBar.ButtonLookHorz = ButtonLookFlags.TextAndImage;
				}
				else
				{
					this.m_selectedBar.ButtonLookVert = ButtonLookFlags.TextAndImage;
				}
			}
		}

		// when "Image Only" is checked
		private void OnImageOnlyCheckedChanged(object sender, System.EventArgs e)
		{
			if (!m_canProcessEvents) return;

			// RadioButtons also raise CheckedChanged when they become unchecked. Only the newly
			// checked one writes to the bar.
			if (this.m_imageOnly.Checked)
			{
				if (this.m_selectedBar.Horizontal)
				{
					this.m_selectedBar.ButtonLookHorz = ButtonLookFlags.Image;
				}
				else
				{
					this.m_selectedBar.ButtonLookVert = ButtonLookFlags.Image;
				}
			}
		}

		// when "Text Only" is checked
		private void OnTextOnlyCheckedChanged(object sender, System.EventArgs e)
		{
			if (!m_canProcessEvents) return;

			if (this.m_textOnly.Checked)
			{
				if (this.m_selectedBar.Horizontal)
				{
					this.m_selectedBar.ButtonLookHorz = ButtonLookFlags.Text;
				}
				else
				{
					this.m_selectedBar.ButtonLookVert = ButtonLookFlags.Text;
				}
			}
		}

		private void OnTextOnLeftCheckedChanged(object sender, System.EventArgs e)
		{
			if (!m_canProcessEvents) return;

			if (this.m_textOnLeft.Checked)
			{
				if (this.m_selectedBar.Horizontal)
				{
					this.m_selectedBar.ButtonLayoutHorz = ButtonLayoutEnum.TextOnLeft;
				}
				else
				{
					this.m_selectedBar.ButtonLayoutVert = ButtonLayoutEnum.TextOnLeft;
				}
			}
		}

		private void OnTextOnRightCheckedChanged(object sender, System.EventArgs e)
		{
			if (!m_canProcessEvents) return;

			if (this.m_textOnRight.Checked)
			{
				if (this.m_selectedBar.Horizontal)
				{
					this.m_selectedBar.ButtonLayoutHorz = ButtonLayoutEnum.TextOnRight;
				}
				else
				{
					this.m_selectedBar.ButtonLayoutVert = ButtonLayoutEnum.TextOnRight;
				}
			}
		}

		private void OnTextAboveCheckedChanged(object sender, System.EventArgs e)
		{
			if (!m_canProcessEvents) return;

			if (this.m_textAbove.Checked)
			{
				if (this.m_selectedBar.Horizontal)
				{
					this.m_selectedBar.ButtonLayoutHorz = ButtonLayoutEnum.TextAbove;
				}
				else
				{
					this.m_selectedBar.ButtonLayoutVert = ButtonLayoutEnum.TextAbove;
				}
			}
		}

		private void OnTextBelowCheckedChanged(object sender, System.EventArgs e)
		{
			if (!m_canProcessEvents) return;

			if (this.m_textBelow.Checked)
			{
				if (this.m_selectedBar.Horizontal)
				{
					this.m_selectedBar.ButtonLayoutHorz = ButtonLayoutEnum.TextBelow;
				}
				else
				{
					this.m_selectedBar.ButtonLayoutVert = ButtonLayoutEnum.TextBelow;
				}
			}
		}
		#endregion

		/// <summary>
		/// Determines if a toolbar with the specified name already exists.  Will show a message
		/// box if it already exists.
		/// </summary>
		/// <param name="name">name to check.</param>
		/// <returns>true: the specified name doesn't already exist.
		///          false: a toolbar with the specified name already exists.</returns>
		private bool CheckForDuplicateToolbars(string name)
		{
			// Items.IndexOf compares strings exactly and is case-sensitive. The message box is
			// shown only when a match is found.
			int pos = m_toolbarsList.Items.IndexOf(name);
			if (pos >= 0)
			{
				System.Windows.Forms.MessageBox.Show(
					string.Format(m_strings[UIStringsEnum.CustomizeDuplicateToolbarName],name));
			}
			return (pos < 0);
		}

		//
		// handlers for user customization through the toolbar tab.

		private void OnNewClick(object sender, System.EventArgs e)
		{
			// present user with a dialog box to choose a name.
			C1NewToolbarForm newBar = m_controller.CreateNewToolbarForm();
			
			// display the dialog; only a new, unique name creates a toolbar.
			if (newBar.ShowDialog() == DialogResult.OK && CheckForDuplicateToolbars(newBar.ToolbarName))
			{
				// create the toolbar, name it based on what the user provided.
				m_controller.AddCustomToolBar(newBar.ToolbarName, m_backColor,
					m_foreColor, m_selectedFont);

				// enter the name into the list.
				this.m_toolbarsList.Items.Add(newBar.ToolbarName, true);

				// select this item.
				m_toolbarsList.SelectedItem = newBar.ToolbarName;

				// allow the user to modify values of the new toolbar.
				EnableToolbarStyleControls(true);
			}
			// cleanup our C1NewToolbarForm
			newBar.Dispose();
		}

		private void OnDeleteClick(object sender, System.EventArgs e)
		{
			if (this.m_toolbarsList.SelectedIndex < 0) return;

			DialogResult res =  System.Windows.Forms.MessageBox.Show(
									string.Format(m_strings[UIStringsEnum.CustomizeDeleteToolbarFmt],
									m_toolbarsList.SelectedItem.ToString()),
									this.Text,
									MessageBoxButtons.YesNo,
									MessageBoxIcon.Question);
			if (res == DialogResult.Yes)
			{
				// keep a selection so that the user's focus stays on the list.
				m_controller.RemoveCustomToolBar(this.m_toolbarsList.SelectedIndex);
				// The index is read before RemoveAt, while the selection still exists. Selection
				// then moves to the item that took its place, or to the last item, or the style
				// controls are disabled when the list is empty.
				int index = m_toolbarsList.SelectedIndex;
				this.m_toolbarsList.Items.RemoveAt(m_toolbarsList.SelectedIndex);

				if (index < this.m_toolbarsList.Items.Count)
				{
					this.m_toolbarsList.SelectedIndex = index;
				}
				else if (this.m_toolbarsList.Items.Count > 0)
				{
					this.m_toolbarsList.SelectedIndex = this.m_toolbarsList.Items.Count - 1;
				}
				else
				{
					this.EnableToolbarStyleControls(false);
				}
			}
		}

		// simply to change the name of the toolbar.
		private void m_btnRename_Click(object sender, System.EventArgs e)
		{
			// create a dialog box for this.
			C1NewToolbarForm newBar = m_controller.CreateNewToolbarForm();
			
			// set up the current name, the user can decide whether to
			// keep it or change it.
			newBar.ToolbarName = m_toolbarsList.SelectedItem.ToString();
			// Only the title changes. The same name dialog and duplicate check as New are reused.
			newBar.Text = m_strings[UIStringsEnum.CustomizeRenameToolbarDlg];

			// ditto from OnNewClick
			if (newBar.ShowDialog() == DialogResult.OK && CheckForDuplicateToolbars(newBar.ToolbarName))
			{
				// change the name of the toolbar.
				m_controller.RenameToolBar(this.m_toolbarsList.SelectedIndex, newBar.ToolbarName);

				// reflect in the UI.
				this.m_toolbarsList.Items[this.m_toolbarsList.SelectedIndex] = newBar.ToolbarName;
			}
			// cleanup.
			newBar.Dispose();
		}

		private void OnCommandSelected(object sender, System.EventArgs e)
		{
			// retrieve command
			CalviNix cmd = (CalviNix)sender;

			// A blank tooltip falls back to the command's caption.
			if (ControlUtils.IsNullOrBlank(cmd.ToolTipText))
			{
				// use the caption.
				this.m_lblDescription.Text = cmd.Text;
			}
			else
			{
				// display more detailed description.
				this.m_lblDescription.Text = cmd.ToolTipText;
			}
		}

		private void OnSaveClick(object sender, System.EventArgs e)
		{
			m_statusText.Text = m_strings[UIStringsEnum.CustomizeStatusSaving];
			// Save raises the controller's RaiseCustomizationStarted, and Restore raises
			// RaiseCustomizationEnded. The status text is set before and after each call.
			this.m_controller.RaiseCustomizationStarted();
			m_statusText.Text = m_strings[UIStringsEnum.CustomizeStatusDone];
		}

		private void OnRestoreClick(object sender, System.EventArgs e)
		{
			m_statusText.Text = m_strings[UIStringsEnum.CustomizeStatusRestoring];
			this.m_controller.RaiseCustomizationEnded();
			m_statusText.Text = m_strings[UIStringsEnum.CustomizeStatusDone];
			// Restore and Reset close the dialog, because the toolbars shown in the lists may no
			// longer match the new layout.
			Close();
		}

		private void OnOkClick(object sender, System.EventArgs e)
		{
			Close();
		}

		private void OnCancelClick(object sender, System.EventArgs e)
		{
			// The layout captured in OnLoad is written back before closing, discarding the
			// session's changes.
			m_controller.Holder.Layout = this.m_origLayout;
			Close();
		}

		private void OnResetClick(object sender, System.EventArgs e)
		{
			m_statusText.Text = m_strings[UIStringsEnum.CustomizeStatusResetting];
			this.m_controller.ResetLayout();
			m_statusText.Text = m_strings[UIStringsEnum.CustomizeStatusDone];
			Close();
		}

		private void m_chkCustomizeButton_CheckedChanged(object sender, System.EventArgs e)
		{
			if(!m_canProcessEvents)return;
			this.m_selectedBar.CustomizeButton = this.m_chkCustomizeButton.Checked;
		}

		private void OnAlignNearCheckedChanged(object sender, System.EventArgs e)
		{
			if(!m_canProcessEvents)return;
			if (m_alignNear.Checked)
			{
				this.m_selectedBar.ButtonAlign = StringAlignment.Near;
			}	
		}

		private void OnAlignCenterCheckedChanged(object sender, System.EventArgs e)
		{
			if(!m_canProcessEvents)return;
			if (m_alignCenter.Checked)
			{
				this.m_selectedBar.ButtonAlign = StringAlignment.Center;
			}		
	
		}

		private void OnAlignFarCheckedChanged(object sender, System.EventArgs e)
		{
			if(!m_canProcessEvents)return;
			if (m_alignFar.Checked)
			{
				this.m_selectedBar.ButtonAlign = StringAlignment.Far;
			}
		}

		private void OnComboFeelSelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(!m_canProcessEvents)return;
			// The parse ignores case. The combo text always comes from the enum names, because the
			// items are filled from Enum.GetNames.
			LookAndFeelEnum laf = (LookAndFeelEnum)System.Enum.Parse(typeof(LookAndFeelEnum),
								  this.m_comboFeel.Text,true);
			this.m_controller.Holder.LookAndFeel = laf;

			// apply the look and feel to the MDI children too.
			System.Windows.Forms.Form owner = this.m_controller.Holder.Owner as System.Windows.Forms.Form;
			// The look and feel is also pushed to each MDI child that has its own command holder.
			// Children without one are skipped.
			if (owner != null && owner.IsMdiContainer)
			{
				CalviNixHolder holder;
				foreach (System.Windows.Forms.Form child in owner.MdiChildren)
				{
					holder = CalviNixHolder.CommandHolderByForm(child);
					if (holder != null)
					{
						holder.LookAndFeel = laf;
					}
				}
			}
		}

		private void m_chkSmooth_CheckedChanged(object sender, System.EventArgs e)
		{
			if(!m_canProcessEvents)return;
			this.m_controller.Holder.SmoothImages = m_chkSmooth.Checked;
		}

		private void OnButtonForeColorClick(object sender, System.EventArgs e)
		{
			// When no color has been picked or read yet, the dialog opens with whatever color it
			// last held.
			if (!C1CustomizerForm.m_foreColor.IsEmpty)
			{
				this.m_colorDialog.Color = C1CustomizerForm.m_foreColor;
			}
			if (m_colorDialog.ShowDialog() == DialogResult.OK)
			{
				C1CustomizerForm.m_foreColor = m_colorDialog.Color;

				int i;
				// The chosen color is applied to every custom toolbar, not only the selected one.
				for (i = 0; i < m_controller.CustomToolBarCount; i++)
				{
					C1ToolBar bar = m_controller.GetCustomToolBar(i);
					bar.ForeColor = C1CustomizerForm.m_foreColor;
				}
			}
		}

		private void m_btnBackColor_Click(object sender, System.EventArgs e)
		{
			if (!C1CustomizerForm.m_backColor.IsEmpty)
			{
				this.m_colorDialog.Color = C1CustomizerForm.m_backColor;
			}
			if (m_colorDialog.ShowDialog() == DialogResult.OK)
			{
				C1CustomizerForm.m_backColor = m_colorDialog.Color;

				int i;
				for (i = 0; i < m_controller.CustomToolBarCount; i++)
				{
					C1ToolBar bar = m_controller.GetCustomToolBar(i);
					bar.BackColor = C1CustomizerForm.m_backColor;
					// The parent is repainted as well, so the area around the bar picks up the new
					// back color.
					if (bar.Parent != null)
						bar.Parent.Invalidate();
				}
			}
		}


		private void m_btnFont_Click(object sender, System.EventArgs e)
		{
			if (C1CustomizerForm.m_selectedFont != null) 
			{
				m_fontDialog.Font = m_selectedFont;
			}
			if (m_fontDialog.ShowDialog() == DialogResult.OK)
			{
				C1CustomizerForm.m_selectedFont = m_fontDialog.Font;

				// do all the toolbars
				int i;
				// The font is applied to every custom toolbar, and it is also kept as the default
				// for new ones.
				for (i = 0; i < m_controller.CustomToolBarCount; i++)
				{
					C1ToolBar bar = m_controller.GetCustomToolBar(i);
					bar.Font = C1CustomizerForm.m_selectedFont;
				}
			}
		}

		#region Options Tab
		// RecentLinksThreshold, number of commands before the recent links show up.
		private void m_updownThreshold_ValueChanged(object sender, System.EventArgs e)
		{
			if (!m_canProcessEvents)
				return;
			// The decimal value is truncated to int. A threshold of 0 disables the list of menus
			// that hide old links.
			this.m_controller.Holder.RecentLinksThreshold = (int)m_updownThreshold.Value;
			this.m_menuList.Enabled = this.m_controller.Holder.RecentLinksThreshold > 0;
		}

		// sometimes the valueChanged event isn't triggered
		private void m_updownThreshold_Leave(object sender, System.EventArgs e)
		{
			// This repeats the ValueChanged work for typed values that did not raise ValueChanged
			// before focus left the control. It has no m_canProcessEvents check.
			this.m_controller.Holder.RecentLinksThreshold = (int)m_updownThreshold.Value;
			this.m_menuList.Enabled = this.m_controller.Holder.RecentLinksThreshold > 0;
		}

		// when the checklist for the menus changes, adjust the commands collection appropriately.
		private void OnMenuListItemChecked(object sender, ItemCheckEventArgs e)
		{
			// which one changed?
			string item = (string)this.m_menuList.Items[e.Index];

			// go over the commands and see which items are mapped to which lists.
			int i;
			for (i = 0; i < this.m_commands.Commands.Count; i++)
			{
				CalviNix cmd = m_commands.Commands[i];

				// Menus are matched by text only. With duplicate texts, only the first matching
				// menu is changed.
				if (cmd.UserData is CalviNixMenu && cmd.Text == item)
				{
					((CalviNixMenu)cmd.UserData).HideNonRecentLinks = (e.NewValue == CheckState.Checked);
					return;
				}
			}
		}

		#endregion

		#endregion

		#region Utilities

		// enable or disable style controls to easily provide visual cues to the user.
		private void EnableToolbarStyleControls(bool bEnable)
		{
			// Button Layout is not in this list. Its enabled state is driven only by the Text and
			// Image option.
			this.m_grpButtonLook.Enabled = bEnable;
			this.m_grpButtonAlign.Enabled = bEnable;
			this.m_btnDelete.Enabled = bEnable;
			this.m_btnRename.Enabled = bEnable;
			this.m_chkCustomizeButton.Enabled = bEnable;
		}

		#endregion

	}
}
