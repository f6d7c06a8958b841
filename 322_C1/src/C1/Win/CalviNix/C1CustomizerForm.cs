/*
 * Runs a toolbar customization dialog for a ToolBarCustomizer owner, with tabs for toolbars,
 * commands and options. The constructor builds a vertical C1ToolBar that lists commands in
 * customize mode over a separate CalviNixHolder. CompleteInit must then be called, because OnLoad
 * does nothing without an owner. OnLoad fills the lists from the owner, then sets _loaded, after
 * which the handlers write every change straight to the owner's live toolbars and holder. Cancel
 * puts back the layout string captured in OnLoad, and OnClosed undoes the customize-mode setup.
 * The static last font and colors are shared by all instances of the form.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.Linq;
using System.Reflection;

using System.Drawing;

namespace C1.Win.CalviNix
{
	/// <summary>
	/// Summary description for C1CustomizerForm.
	/// </summary>
	public class C1CustomizerForm : System.Windows.Forms.Form
	{
		#region Fields (62) 

        protected System.Windows.Forms.TabPage m_tabToolbars;
        protected System.Windows.Forms.TabPage m_tabCommands;
        protected System.Windows.Forms.Button m_btnOK;
        protected System.Windows.Forms.Button m_btnCancel;
        protected System.Windows.Forms.Button m_btnNew;
        protected System.Windows.Forms.Button m_btnDelete;
        protected System.Windows.Forms.ListBox m_categoriesList;
        protected System.Windows.Forms.Label m_lblCategories;
        protected System.Windows.Forms.Label m_lblCommands;
        protected System.Windows.Forms.Label m_lblDescription;
        protected System.Windows.Forms.RadioButton m_textAndImage;
        protected System.Windows.Forms.RadioButton m_textOnly;
        protected System.Windows.Forms.RadioButton m_imageOnly;
        protected System.Windows.Forms.RadioButton m_textBelow;
        protected System.Windows.Forms.RadioButton m_textAbove;
        protected System.Windows.Forms.RadioButton m_textOnRight;
        protected System.Windows.Forms.RadioButton m_textOnLeft;
        protected System.Windows.Forms.Button m_btnSave;
        protected System.Windows.Forms.Button m_btnRename;
        protected System.Windows.Forms.Button m_btnRestore;
        protected System.Windows.Forms.Panel m_commandsParentPanel;
        protected System.Windows.Forms.Panel m_commandsPanel;
        protected System.Windows.Forms.Label m_lblCommandsHelp;
        protected System.Windows.Forms.StatusStrip m_statusBar;
        protected System.Windows.Forms.ToolStripStatusLabel m_statusText;
        protected System.Windows.Forms.Button m_btnReset;
        protected System.Windows.Forms.CheckedListBox m_toolbarsList;
        protected System.Windows.Forms.GroupBox m_grpButtonLook;
        protected System.Windows.Forms.GroupBox m_grpButtonLayout;
        protected System.Windows.Forms.CheckBox m_chkCustomizeButton;
        protected System.Windows.Forms.TabControl m_tabPages;
        protected System.Windows.Forms.GroupBox m_grpDescription;
        protected System.Windows.Forms.GroupBox m_grpButtonAlign;
        protected System.Windows.Forms.RadioButton m_alignFar;
        protected System.Windows.Forms.RadioButton m_alignCenter;
        protected System.Windows.Forms.RadioButton m_alignNear;
        protected System.Windows.Forms.TabPage m_tabOptions;
        protected System.Windows.Forms.GroupBox m_grpVisualStyle;
        protected System.Windows.Forms.CheckBox m_chkSmooth;
        protected System.Windows.Forms.GroupBox m_grpColorFont;
        protected System.Windows.Forms.Button m_btnFont;
        protected System.Windows.Forms.Button m_btnBackColor;
        protected System.Windows.Forms.Button m_btnForeColor;
        protected System.Windows.Forms.FontDialog m_fontDialog;
        protected System.Windows.Forms.ColorDialog m_colorDialog;
        protected System.Windows.Forms.NumericUpDown m_updownThreshold;
        protected System.Windows.Forms.CheckedListBox m_menuList;
        protected System.Windows.Forms.ComboBox m_comboStyle;
        protected System.Windows.Forms.Label m_lblRecentThreshold;
        protected System.Windows.Forms.Label m_lblHideOldLinks;

		/// <summary>
		/// Supplies the toolbars, categories, strings and holder; null until CompleteInit runs.
		/// </summary>
		private ToolBarCustomizer _owner;

		/// <summary>
		/// Receives the owner's commands in CompleteInit; it feeds the Commands tab and the Options
		/// menu list.
		/// </summary>
		private CalviNixHolder _copyholder;
		private UIStrings _uistrings;
		/// <summary>
		/// Vertical toolbar in customize mode that shows the commands of the selected category;
		/// rebuilt on each category change.
		/// </summary>
		private C1ToolBar _commandsList;
		/// <summary>
		/// Toolbar picked in the Toolbars list; the look, layout, align and customize-button
		/// handlers write to it.
		/// </summary>
		private C1ToolBar _curtoolbar;
		/// <summary>
		/// Scan position shared by FindFirst and FindNext: one past the last match.
		/// </summary>
		private int _curindex = -1;
		/// <summary>
		/// Guard read by most change handlers: while false, programmatic changes to controls are
		/// not written back to toolbars or the holder.
		/// </summary>
		private bool _loaded = false;
		/// <summary>
		/// Static, so the last picked font and colors carry over between dialogs; seeded from the
		/// selected toolbar and given to new toolbars.
		/// </summary>
		private static Font s_lastFont = null;
		private static Color s_lastBackColor = Color.Empty;
		private static Color s_lastForeColor = Color.Empty;
		/// <summary>
		/// Holder layout captured in OnLoad; Cancel writes it back.
		/// </summary>
		private string _startLayout = string.Empty;
        private System.Windows.Forms.Panel panel1;

		#endregion Fields 

		#region Constructors (1) 

		/// <summary>
		/// Sets up the commands toolbar; it gets its holder later, in CompleteInit.
		/// </summary>
		public C1CustomizerForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			_copyholder = new CalviNixHolder(true);
			_commandsList = new C1ToolBar(true);
			_commandsList.ButtonLayoutVert = ButtonLayoutEnum.TextOnRight;
			_commandsList.ButtonLookEnforceVert = true;
			_commandsList.ButtonLookHorz = ButtonLookFlags.TextAndImage;
			_commandsList.ButtonLookVert = ButtonLookFlags.TextAndImage;
			_commandsList.Dock = DockStyle.Fill;
			_commandsList.Name = "CommandsList";
			_commandsList.AutoSize = true;
			_commandsList.Horizontal = false;
			_commandsList.ButtonAlign = StringAlignment.Near;
			_commandsList.AllowDrop = false;
			((IBarInternal)_commandsList).CustomizeMode = true;
			m_commandsPanel.Controls.Add(_commandsList);

            // Runs after InitializeComponent so the designer-set texts exist to be replaced.
            C1.Win.Localization.StringsManager.LocalizeControl(typeof(C1.Win.CalviNix.Localization.DesignStrings), this, typeof(C1CustomizerForm));
        }

		#endregion Constructors 

		#region Internal Methods (1) 

		/// <summary>
		/// Must run before the form loads; links the form to the owner and copies its commands into
		/// the private holder used by the Commands tab.
		/// </summary>
		internal void CompleteInit(ToolBarCustomizer owner)
		{
			_owner = owner;
			_owner.MasterForm.AddOwnedForm(this);
			_owner.CopyCommands(_copyholder, null);
			_uistrings = _owner.Strings;
			((IBarInternal)_commandsList).SetHolderAndMasterForm(_copyholder, this);
			// Save and Restore only make sense when the owner has a layout key name; New needs a
			// dock.
			m_btnSave.Enabled = _owner.HasLayoutKeyName;
			m_btnRestore.Enabled = _owner.HasLayoutKeyName;
			m_btnNew.Enabled = _owner.HasDock;
			// Reads the list count at this moment; ToolbarList_SelectedIndexChanged sets Enabled
			// again once a toolbar is selected.
			m_chkCustomizeButton.Enabled = (m_toolbarsList.Items.Count > 0);
		}

		#endregion Internal Methods 

		#region Properties (1) 

		/// <summary>
		/// Returns null until CompleteInit has set an owner.
		/// </summary>
		public Form OwnerForm
		{
			get
			{
				if (_owner != null)
				{
					return _owner.MasterForm;
				}
				return null;
			}
		}

		#endregion Properties 

		#region Protected Methods (3) 

		protected override void Dispose(bool disposing)
		{
			base.Dispose (disposing);
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad (e);
			// Without an owner nothing is loaded and _loaded stays false, so every guarded handler
			// stays inert.
			if (_owner == null)
				return;
			// Snapshot taken before any edit so Cancel can undo all changes made through this
			// dialog.
			_startLayout = _owner.Holder.Layout;
			this.TopLevel = true;
			for (int i=0; i<_owner.ToolBarCount; i++)
			{
				C1ToolBar bar = _owner.GetToolBar(i);
				// Each item's check mirrors the toolbar's visibility; list index equals the
				// owner's toolbar index.
				m_toolbarsList.Items.Add(bar.Text, bar.Visible);
			}
			if (m_toolbarsList.Items.Count > 0)
			{
				// Fires ToolbarList_SelectedIndexChanged, which sets _curtoolbar and the radio
				// buttons; with _loaded false their handlers write nothing back.
				m_toolbarsList.SelectedIndex = 0;
			}
			else
			{
				EnableButtons(false);
			}
			// Attached only after the items are added, so the initial checks do not call
			// SetToolBarVisible.
			m_toolbarsList.ItemCheck += new ItemCheckEventHandler(this.ToolbarList_ItemCheck);
			for (int i=0; i<_owner.CategoryCount; i++)
			{
				m_categoriesList.Items.Add(_owner.GetCategory(i));
			}
			if (m_categoriesList.Items.Count > 0)
			{
				// _loaded is raised just long enough for the category handler to fill the commands
				// toolbar, then lowered so the rest of setup does not push values.
				_loaded = true;
				m_categoriesList.SelectedIndex = 0;
				_loaded = false;
			}

			// Keeps the inner panel 20 pixels narrower than the scrolling parent's client area.
			m_commandsPanel.Width = m_commandsParentPanel.ClientSize.Width - 20;

			for (int i=0; i<_copyholder.Commands.Count; i++)
			{
				CalviNix cmd = _copyholder.Commands[i];
				// Only commands whose UserData is a CalviNixMenu and that have text are listed;
				// the check shows HideNonRecentLinks.
				if (cmd.UserData is CalviNixMenu && cmd.Text.Length > 0)
				{
					m_menuList.Items.Add(cmd.Text, ((CalviNixMenu)cmd.UserData).HideNonRecentLinks);
				}
			}
			m_menuList.ItemCheck += new ItemCheckEventHandler(this.m_MenuList_ItemCheck);
			BarAddIn.IsCustomizerOpen = true;

            // Lists the public static fields of VisualStyle, which are its enum members, skipping
            // any marked Obsolete.
            System.Collections.Generic.IEnumerable<FieldInfo> fields = typeof(VisualStyle).GetFields(BindingFlags.Static | BindingFlags.Public).Where(fieldInfo => (fieldInfo.GetCustomAttributes(typeof(ObsoleteAttribute), true).Count() == 0));
            System.Collections.Generic.IEnumerable<string> stringFields = fields.Select(x => x.GetValue(null).ToString());
            m_comboStyle.Items.Clear();
            foreach (string value in stringFields)
            {
                // "Custom" is left out of the choices.
                if (value != "Custom")
                    m_comboStyle.Items.Add(value);
            }

			// Set while _loaded is false, so m_comboStyle_SelectedIndexChanged returns without
			// applying a style.
			m_comboStyle.Text = _owner.Holder.VisualStyle.ToString();
			if (_curtoolbar != null)
			{
				// Layout choices apply only to text-and-image buttons.
				m_grpButtonLayout.Enabled = (_curtoolbar.ButtonLookHorz == ButtonLookFlags.TextAndImage);
			}
			m_chkSmooth.Checked = _owner.Holder.SmoothImages;
			// NumericUpDown throws ArgumentOutOfRangeException if the threshold lies outside its
			// Minimum and Maximum, which the designer code leaves at 0 and 100.
			m_updownThreshold.Value = _owner.Holder.RecentLinksThreshold;
			_owner.Holder.OnCustomizationStarted(EventArgs.Empty);
			// From here on, control changes are applied to the live toolbars and holder.
			_loaded = true;
		}

		/// <summary>
		/// Undoes the OnLoad and CompleteInit setup and hands focus back to the master form;
		/// skipped when no owner was set.
		/// </summary>
		protected override void OnClosed(EventArgs e)
		{
			if (_owner != null)
			{
				_owner.Holder.OnCustomizationFinished(EventArgs.Empty);
				BarAddIn.IsCustomizerOpen = false;
				((IBarInternal)_commandsList).CustomizeMode = false;
				_owner.MasterForm.RemoveOwnedForm(this);
				_owner.SetCustomizeMode(false);
				ToolBarAddIn.activeCustomizeLink = null;
				_owner.MasterForm.Activate();
			}
			base.OnClosed (e);
		}

		#endregion Protected Methods 

		#region Windows Form Designer generated code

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
			this.m_grpVisualStyle = new System.Windows.Forms.GroupBox();
			this.m_comboStyle = new System.Windows.Forms.ComboBox();
			this.m_lblHideOldLinks = new System.Windows.Forms.Label();
			this.m_btnOK = new System.Windows.Forms.Button();
			this.m_btnSave = new System.Windows.Forms.Button();
			this.m_btnRestore = new System.Windows.Forms.Button();
			this.m_statusBar = new System.Windows.Forms.StatusStrip();
			this.m_statusText = new System.Windows.Forms.ToolStripStatusLabel();
			this.m_btnReset = new System.Windows.Forms.Button();
			this.m_fontDialog = new System.Windows.Forms.FontDialog();
			this.m_colorDialog = new System.Windows.Forms.ColorDialog();
			this.m_btnCancel = new System.Windows.Forms.Button();
			this.panel1 = new System.Windows.Forms.Panel();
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
			this.m_grpVisualStyle.SuspendLayout();
			this.m_statusBar.SuspendLayout();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_tabPages
			// 
			this.m_tabPages.Controls.Add(this.m_tabToolbars);
			this.m_tabPages.Controls.Add(this.m_tabCommands);
			this.m_tabPages.Controls.Add(this.m_tabOptions);
			this.m_tabPages.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_tabPages.Location = new System.Drawing.Point(0, 0);
			this.m_tabPages.Name = "m_tabPages";
			this.m_tabPages.SelectedIndex = 0;
			this.m_tabPages.Size = new System.Drawing.Size(461, 342);
			this.m_tabPages.TabIndex = 0;
			// 
			// m_tabToolbars
			// 
			this.m_tabToolbars.AutoScroll = true;
			this.m_tabToolbars.Controls.Add(this.m_grpButtonAlign);
			this.m_tabToolbars.Controls.Add(this.m_chkCustomizeButton);
			this.m_tabToolbars.Controls.Add(this.m_btnRename);
			this.m_tabToolbars.Controls.Add(this.m_grpButtonLayout);
			this.m_tabToolbars.Controls.Add(this.m_grpButtonLook);
			this.m_tabToolbars.Controls.Add(this.m_btnDelete);
			this.m_tabToolbars.Controls.Add(this.m_btnNew);
			this.m_tabToolbars.Controls.Add(this.m_toolbarsList);
			this.m_tabToolbars.Location = new System.Drawing.Point(4, 26);
			this.m_tabToolbars.Name = "m_tabToolbars";
			this.m_tabToolbars.Size = new System.Drawing.Size(453, 312);
			this.m_tabToolbars.TabIndex = 0;
			this.m_tabToolbars.Text = "Toolbars";
			// 
			// m_grpButtonAlign
			// 
			this.m_grpButtonAlign.Controls.Add(this.m_alignFar);
			this.m_grpButtonAlign.Controls.Add(this.m_alignCenter);
			this.m_grpButtonAlign.Controls.Add(this.m_alignNear);
			this.m_grpButtonAlign.Location = new System.Drawing.Point(264, 196);
			this.m_grpButtonAlign.Name = "m_grpButtonAlign";
			this.m_grpButtonAlign.Size = new System.Drawing.Size(164, 82);
			this.m_grpButtonAlign.TabIndex = 3;
			this.m_grpButtonAlign.TabStop = false;
			this.m_grpButtonAlign.Text = "Button Align";
			// 
			// m_alignFar
			// 
			this.m_alignFar.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_alignFar.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.m_alignFar.Location = new System.Drawing.Point(9, 61);
			this.m_alignFar.Name = "m_alignFar";
			this.m_alignFar.Size = new System.Drawing.Size(149, 22);
			this.m_alignFar.TabIndex = 2;
			this.m_alignFar.Text = "Far";
			this.m_alignFar.CheckedChanged += new System.EventHandler(this.m_alignFar_CheckedChanged);
			// 
			// m_alignCenter
			// 
			this.m_alignCenter.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_alignCenter.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.m_alignCenter.Location = new System.Drawing.Point(9, 39);
			this.m_alignCenter.Name = "m_alignCenter";
			this.m_alignCenter.Size = new System.Drawing.Size(149, 22);
			this.m_alignCenter.TabIndex = 1;
			this.m_alignCenter.Text = "Center";
			this.m_alignCenter.CheckedChanged += new System.EventHandler(this.m_alignCenter_CheckedChanged);
			// 
			// m_alignNear
			// 
			this.m_alignNear.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_alignNear.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.m_alignNear.Location = new System.Drawing.Point(9, 17);
			this.m_alignNear.Name = "m_alignNear";
			this.m_alignNear.Size = new System.Drawing.Size(149, 22);
			this.m_alignNear.TabIndex = 0;
			this.m_alignNear.Text = "Near";
			this.m_alignNear.CheckedChanged += new System.EventHandler(this.m_alignNear_CheckedChanged);
			// 
			// m_chkCustomizeButton
			// 
			this.m_chkCustomizeButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_chkCustomizeButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.m_chkCustomizeButton.Location = new System.Drawing.Point(8, 226);
			this.m_chkCustomizeButton.Name = "m_chkCustomizeButton";
			this.m_chkCustomizeButton.Size = new System.Drawing.Size(152, 16);
			this.m_chkCustomizeButton.TabIndex = 4;
			this.m_chkCustomizeButton.Text = "Customize Button";
			this.m_chkCustomizeButton.CheckedChanged += new System.EventHandler(this.chkCust_CheckedChanged);
			// 
			// m_btnRename
			// 
			this.m_btnRename.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_btnRename.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.m_btnRename.Location = new System.Drawing.Point(88, 255);
			this.m_btnRename.Name = "m_btnRename";
			this.m_btnRename.Size = new System.Drawing.Size(73, 23);
			this.m_btnRename.TabIndex = 6;
			this.m_btnRename.Text = "Rename";
			this.m_btnRename.Click += new System.EventHandler(this.m_btnRename_Click);
			// 
			// m_grpButtonLayout
			// 
			this.m_grpButtonLayout.Controls.Add(this.m_textBelow);
			this.m_grpButtonLayout.Controls.Add(this.m_textAbove);
			this.m_grpButtonLayout.Controls.Add(this.m_textOnRight);
			this.m_grpButtonLayout.Controls.Add(this.m_textOnLeft);
			this.m_grpButtonLayout.Enabled = false;
			this.m_grpButtonLayout.Location = new System.Drawing.Point(264, 88);
			this.m_grpButtonLayout.Name = "m_grpButtonLayout";
			this.m_grpButtonLayout.Size = new System.Drawing.Size(164, 109);
			this.m_grpButtonLayout.TabIndex = 2;
			this.m_grpButtonLayout.TabStop = false;
			this.m_grpButtonLayout.Text = "Button Layout";
			// 
			// m_textBelow
			// 
			this.m_textBelow.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_textBelow.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.m_textBelow.Location = new System.Drawing.Point(9, 84);
			this.m_textBelow.Name = "m_textBelow";
			this.m_textBelow.Size = new System.Drawing.Size(149, 22);
			this.m_textBelow.TabIndex = 3;
			this.m_textBelow.Text = "Text Below";
			this.m_textBelow.CheckedChanged += new System.EventHandler(this.m_textBelow_CheckedChanged);
			// 
			// m_textAbove
			// 
			this.m_textAbove.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_textAbove.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.m_textAbove.Location = new System.Drawing.Point(9, 62);
			this.m_textAbove.Name = "m_textAbove";
			this.m_textAbove.Size = new System.Drawing.Size(149, 22);
			this.m_textAbove.TabIndex = 2;
			this.m_textAbove.Text = "Text Above";
			this.m_textAbove.CheckedChanged += new System.EventHandler(this.m_textAbove_CheckedChanged);
			// 
			// m_textOnRight
			// 
			this.m_textOnRight.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_textOnRight.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.m_textOnRight.Location = new System.Drawing.Point(9, 40);
			this.m_textOnRight.Name = "m_textOnRight";
			this.m_textOnRight.Size = new System.Drawing.Size(149, 22);
			this.m_textOnRight.TabIndex = 1;
			this.m_textOnRight.Text = "Text on Right";
			this.m_textOnRight.CheckedChanged += new System.EventHandler(this.m_textOnRight_CheckedChanged);
			// 
			// m_textOnLeft
			// 
			this.m_textOnLeft.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_textOnLeft.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.m_textOnLeft.Location = new System.Drawing.Point(9, 18);
			this.m_textOnLeft.Name = "m_textOnLeft";
			this.m_textOnLeft.Size = new System.Drawing.Size(149, 22);
			this.m_textOnLeft.TabIndex = 0;
			this.m_textOnLeft.Text = "Text on Left";
			this.m_textOnLeft.CheckedChanged += new System.EventHandler(this.m_textOnLeft_CheckedChanged);
			// 
			// m_grpButtonLook
			// 
			this.m_grpButtonLook.Controls.Add(this.m_textAndImage);
			this.m_grpButtonLook.Controls.Add(this.m_textOnly);
			this.m_grpButtonLook.Controls.Add(this.m_imageOnly);
			this.m_grpButtonLook.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_grpButtonLook.Location = new System.Drawing.Point(264, 3);
			this.m_grpButtonLook.Name = "m_grpButtonLook";
			this.m_grpButtonLook.Size = new System.Drawing.Size(164, 83);
			this.m_grpButtonLook.TabIndex = 1;
			this.m_grpButtonLook.TabStop = false;
			this.m_grpButtonLook.Text = "Button Look";
			// 
			// m_textAndImage
			// 
			this.m_textAndImage.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_textAndImage.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.m_textAndImage.Location = new System.Drawing.Point(9, 61);
			this.m_textAndImage.Name = "m_textAndImage";
			this.m_textAndImage.Size = new System.Drawing.Size(149, 22);
			this.m_textAndImage.TabIndex = 2;
			this.m_textAndImage.Text = "Text and Image";
			this.m_textAndImage.CheckedChanged += new System.EventHandler(this.m_textAndImage_CheckedChanged);
			// 
			// m_textOnly
			// 
			this.m_textOnly.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_textOnly.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.m_textOnly.Location = new System.Drawing.Point(9, 39);
			this.m_textOnly.Name = "m_textOnly";
			this.m_textOnly.Size = new System.Drawing.Size(149, 22);
			this.m_textOnly.TabIndex = 1;
			this.m_textOnly.Text = "Text Only";
			this.m_textOnly.CheckedChanged += new System.EventHandler(this.m_textOnly_CheckedChanged);
			// 
			// m_imageOnly
			// 
			this.m_imageOnly.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_imageOnly.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.m_imageOnly.Location = new System.Drawing.Point(9, 17);
			this.m_imageOnly.Name = "m_imageOnly";
			this.m_imageOnly.Size = new System.Drawing.Size(149, 22);
			this.m_imageOnly.TabIndex = 0;
			this.m_imageOnly.Text = "Image Only";
			this.m_imageOnly.CheckedChanged += new System.EventHandler(this.m_imageOnly_CheckedChanged);
			// 
			// m_btnDelete
			// 
			this.m_btnDelete.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_btnDelete.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.m_btnDelete.Location = new System.Drawing.Point(168, 255);
			this.m_btnDelete.Name = "m_btnDelete";
			this.m_btnDelete.Size = new System.Drawing.Size(73, 23);
			this.m_btnDelete.TabIndex = 7;
			this.m_btnDelete.Text = "Delete";
			this.m_btnDelete.Click += new System.EventHandler(this.m_btnDelete_Click);
			// 
			// m_btnNew
			// 
			this.m_btnNew.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_btnNew.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.m_btnNew.Location = new System.Drawing.Point(8, 255);
			this.m_btnNew.Name = "m_btnNew";
			this.m_btnNew.Size = new System.Drawing.Size(73, 23);
			this.m_btnNew.TabIndex = 5;
			this.m_btnNew.Text = "New";
			this.m_btnNew.Click += new System.EventHandler(this.m_btnNew_Click);
			// 
			// m_toolbarsList
			// 
			this.m_toolbarsList.Location = new System.Drawing.Point(8, 8);
			this.m_toolbarsList.Name = "m_toolbarsList";
			this.m_toolbarsList.Size = new System.Drawing.Size(232, 204);
			this.m_toolbarsList.TabIndex = 0;
			this.m_toolbarsList.SelectedIndexChanged += new System.EventHandler(this.ToolbarList_SelectedIndexChanged);
			// 
			// m_tabCommands
			// 
			this.m_tabCommands.Controls.Add(this.m_lblCommandsHelp);
			this.m_tabCommands.Controls.Add(this.m_commandsParentPanel);
			this.m_tabCommands.Controls.Add(this.m_grpDescription);
			this.m_tabCommands.Controls.Add(this.m_lblCommands);
			this.m_tabCommands.Controls.Add(this.m_lblCategories);
			this.m_tabCommands.Controls.Add(this.m_categoriesList);
			this.m_tabCommands.Location = new System.Drawing.Point(4, 26);
			this.m_tabCommands.Name = "m_tabCommands";
			this.m_tabCommands.Size = new System.Drawing.Size(453, 312);
			this.m_tabCommands.TabIndex = 1;
			this.m_tabCommands.Text = "Commands";
			// 
			// m_lblCommandsHelp
			// 
			this.m_lblCommandsHelp.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.m_lblCommandsHelp.Location = new System.Drawing.Point(8, 6);
			this.m_lblCommandsHelp.Name = "m_lblCommandsHelp";
			this.m_lblCommandsHelp.Size = new System.Drawing.Size(432, 46);
			this.m_lblCommandsHelp.TabIndex = 6;
			this.m_lblCommandsHelp.Text = "To add a command to a toolbar: select a category and drag the command out of this dialog box to the toolbar";
			// 
			// m_commandsParentPanel
			// 
			this.m_commandsParentPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
				| System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.m_commandsParentPanel.AutoScroll = true;
			this.m_commandsParentPanel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.m_commandsParentPanel.Controls.Add(this.m_commandsPanel);
			this.m_commandsParentPanel.Location = new System.Drawing.Point(176, 82);
			this.m_commandsParentPanel.Name = "m_commandsParentPanel";
			this.m_commandsParentPanel.Size = new System.Drawing.Size(264, 174);
			this.m_commandsParentPanel.TabIndex = 5;
			// 
			// m_commandsPanel
			// 
			this.m_commandsPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.m_commandsPanel.Location = new System.Drawing.Point(0, 0);
			this.m_commandsPanel.Name = "m_commandsPanel";
			this.m_commandsPanel.Size = new System.Drawing.Size(171, 1000);
			this.m_commandsPanel.TabIndex = 0;
			// 
			// m_grpDescription
			// 
			this.m_grpDescription.Controls.Add(this.m_lblDescription);
			this.m_grpDescription.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.m_grpDescription.Location = new System.Drawing.Point(0, 263);
			this.m_grpDescription.Name = "m_grpDescription";
			this.m_grpDescription.Size = new System.Drawing.Size(453, 49);
			this.m_grpDescription.TabIndex = 4;
			this.m_grpDescription.TabStop = false;
			this.m_grpDescription.Text = "Description";
			// 
			// m_lblDescription
			// 
			this.m_lblDescription.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_lblDescription.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.m_lblDescription.Location = new System.Drawing.Point(3, 21);
			this.m_lblDescription.Name = "m_lblDescription";
			this.m_lblDescription.Size = new System.Drawing.Size(447, 25);
			this.m_lblDescription.TabIndex = 0;
			// 
			// m_lblCommands
			// 
			this.m_lblCommands.AutoSize = true;
			this.m_lblCommands.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.m_lblCommands.Location = new System.Drawing.Point(178, 52);
			this.m_lblCommands.Name = "m_lblCommands";
			this.m_lblCommands.Size = new System.Drawing.Size(74, 17);
			this.m_lblCommands.TabIndex = 3;
			this.m_lblCommands.Text = "Commands";
			this.m_lblCommands.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// m_lblCategories
			// 
			this.m_lblCategories.AutoSize = true;
			this.m_lblCategories.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.m_lblCategories.Location = new System.Drawing.Point(8, 52);
			this.m_lblCategories.Name = "m_lblCategories";
			this.m_lblCategories.Size = new System.Drawing.Size(71, 17);
			this.m_lblCategories.TabIndex = 2;
			this.m_lblCategories.Text = "Categories";
			this.m_lblCategories.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// m_categoriesList
			// 
			this.m_categoriesList.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
				| System.Windows.Forms.AnchorStyles.Left)));
			this.m_categoriesList.ItemHeight = 17;
			this.m_categoriesList.Location = new System.Drawing.Point(8, 82);
			this.m_categoriesList.Name = "m_categoriesList";
			this.m_categoriesList.Size = new System.Drawing.Size(160, 174);
			this.m_categoriesList.TabIndex = 0;
			this.m_categoriesList.SelectedIndexChanged += new System.EventHandler(this.m_categoriesList_SelectedIndexChanged);
			// 
			// m_tabOptions
			// 
			this.m_tabOptions.Controls.Add(this.m_menuList);
			this.m_tabOptions.Controls.Add(this.m_updownThreshold);
			this.m_tabOptions.Controls.Add(this.m_lblRecentThreshold);
			this.m_tabOptions.Controls.Add(this.m_grpColorFont);
			this.m_tabOptions.Controls.Add(this.m_chkSmooth);
			this.m_tabOptions.Controls.Add(this.m_grpVisualStyle);
			this.m_tabOptions.Controls.Add(this.m_lblHideOldLinks);
			this.m_tabOptions.Location = new System.Drawing.Point(4, 26);
			this.m_tabOptions.Name = "m_tabOptions";
			this.m_tabOptions.Size = new System.Drawing.Size(453, 312);
			this.m_tabOptions.TabIndex = 2;
			this.m_tabOptions.Text = "Options";
			// 
			// m_menuList
			// 
			this.m_menuList.Location = new System.Drawing.Point(192, 116);
			this.m_menuList.Name = "m_menuList";
			this.m_menuList.Size = new System.Drawing.Size(208, 124);
			this.m_menuList.TabIndex = 10;
			// 
			// m_updownThreshold
			// 
			this.m_updownThreshold.Increment = new decimal(new int[] {
			10,
			0,
			0,
			0});
			this.m_updownThreshold.Location = new System.Drawing.Point(320, 56);
			this.m_updownThreshold.Name = "m_updownThreshold";
			this.m_updownThreshold.Size = new System.Drawing.Size(56, 25);
			this.m_updownThreshold.TabIndex = 9;
			this.m_updownThreshold.Value = new decimal(new int[] {
			100,
			0,
			0,
			0});
			this.m_updownThreshold.ValueChanged += new System.EventHandler(this.m_updownThreshold_ValueChanged);
			this.m_updownThreshold.Leave += new System.EventHandler(this.m_updownThreshold_Leave);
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
			this.m_btnFont.Click += new System.EventHandler(this.m_btnFont_Click);
			// 
			// m_btnBackColor
			// 
			this.m_btnBackColor.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_btnBackColor.Location = new System.Drawing.Point(10, 69);
			this.m_btnBackColor.Name = "m_btnBackColor";
			this.m_btnBackColor.Size = new System.Drawing.Size(134, 23);
			this.m_btnBackColor.TabIndex = 12;
			this.m_btnBackColor.Text = "Change Back Color";
			this.m_btnBackColor.Click += new System.EventHandler(this.m_btnBackColor_Click);
			// 
			// m_btnForeColor
			// 
			this.m_btnForeColor.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_btnForeColor.Location = new System.Drawing.Point(10, 24);
			this.m_btnForeColor.Name = "m_btnForeColor";
			this.m_btnForeColor.Size = new System.Drawing.Size(134, 23);
			this.m_btnForeColor.TabIndex = 11;
			this.m_btnForeColor.Text = "Change Fore Color";
			this.m_btnForeColor.Click += new System.EventHandler(this.m_btnForeColor_Click);
			// 
			// m_chkSmooth
			// 
			this.m_chkSmooth.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_chkSmooth.Location = new System.Drawing.Point(168, 13);
			this.m_chkSmooth.Name = "m_chkSmooth";
			this.m_chkSmooth.Size = new System.Drawing.Size(192, 24);
			this.m_chkSmooth.TabIndex = 6;
			this.m_chkSmooth.Text = "Smooth Images";
			this.m_chkSmooth.CheckedChanged += new System.EventHandler(this.m_chkSmooth_CheckedChanged);
			// 
			// m_grpVisualStyle
			// 
			this.m_grpVisualStyle.Controls.Add(this.m_comboStyle);
			this.m_grpVisualStyle.Location = new System.Drawing.Point(8, 11);
			this.m_grpVisualStyle.Name = "m_grpVisualStyle";
			this.m_grpVisualStyle.Size = new System.Drawing.Size(152, 61);
			this.m_grpVisualStyle.TabIndex = 5;
			this.m_grpVisualStyle.TabStop = false;
			this.m_grpVisualStyle.Text = "Visual style";
			// 
			// m_comboStyle
			// 
			this.m_comboStyle.Location = new System.Drawing.Point(10, 21);
			this.m_comboStyle.Name = "m_comboStyle";
			this.m_comboStyle.Size = new System.Drawing.Size(126, 25);
			this.m_comboStyle.TabIndex = 0;
			this.m_comboStyle.SelectedIndexChanged += new System.EventHandler(this.m_comboStyle_SelectedIndexChanged);
			// 
			// m_lblHideOldLinks
			// 
			this.m_lblHideOldLinks.Location = new System.Drawing.Point(192, 92);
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
			this.m_btnOK.Location = new System.Drawing.Point(250, 6);
			this.m_btnOK.Name = "m_btnOK";
			this.m_btnOK.Size = new System.Drawing.Size(75, 23);
			this.m_btnOK.TabIndex = 1;
			this.m_btnOK.Text = "OK";
			this.m_btnOK.Click += new System.EventHandler(this.m_btnOK_Click);
			// 
			// m_btnSave
			// 
			this.m_btnSave.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_btnSave.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.m_btnSave.Location = new System.Drawing.Point(10, 6);
			this.m_btnSave.Name = "m_btnSave";
			this.m_btnSave.Size = new System.Drawing.Size(75, 23);
			this.m_btnSave.TabIndex = 2;
			this.m_btnSave.Text = "Save";
			this.m_btnSave.Click += new System.EventHandler(this.m_btnSave_Click);
			// 
			// m_btnRestore
			// 
			this.m_btnRestore.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_btnRestore.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.m_btnRestore.Location = new System.Drawing.Point(90, 6);
			this.m_btnRestore.Name = "m_btnRestore";
			this.m_btnRestore.Size = new System.Drawing.Size(75, 23);
			this.m_btnRestore.TabIndex = 3;
			this.m_btnRestore.Text = "Restore";
			this.m_btnRestore.Click += new System.EventHandler(this.m_btnRestore_Click);
			// 
			// m_statusBar
			// 
			this.m_statusBar.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.m_statusBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.m_statusText});
			this.m_statusBar.Location = new System.Drawing.Point(0, 376);
			this.m_statusBar.Name = "m_statusBar";
			this.m_statusBar.Size = new System.Drawing.Size(461, 22);
			this.m_statusBar.SizingGrip = false;
			this.m_statusBar.TabIndex = 4;
			// 
			// m_statusText
			// 
			this.m_statusText.Name = "m_statusText";
			this.m_statusText.Size = new System.Drawing.Size(0, 17);
			// 
			// m_btnReset
			// 
			this.m_btnReset.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_btnReset.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.m_btnReset.Location = new System.Drawing.Point(170, 6);
			this.m_btnReset.Name = "m_btnReset";
			this.m_btnReset.Size = new System.Drawing.Size(75, 23);
			this.m_btnReset.TabIndex = 4;
			this.m_btnReset.Text = "Reset";
			this.m_btnReset.Click += new System.EventHandler(this.m_btnReset_Click);
			// 
			// m_btnCancel
			// 
			this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_btnCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.m_btnCancel.Location = new System.Drawing.Point(330, 6);
			this.m_btnCancel.Name = "m_btnCancel";
			this.m_btnCancel.Size = new System.Drawing.Size(75, 23);
			this.m_btnCancel.TabIndex = 5;
			this.m_btnCancel.Text = "Cancel";
			this.m_btnCancel.Click += new System.EventHandler(this.m_btnCancel_Click);
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.m_btnReset);
			this.panel1.Controls.Add(this.m_btnCancel);
			this.panel1.Controls.Add(this.m_btnOK);
			this.panel1.Controls.Add(this.m_btnSave);
			this.panel1.Controls.Add(this.m_btnRestore);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel1.Location = new System.Drawing.Point(0, 342);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(461, 34);
			this.panel1.TabIndex = 6;
			// 
			// C1CustomizerForm
			// 
			this.AcceptButton = this.m_btnOK;
			this.AllowDrop = true;
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.CancelButton = this.m_btnCancel;
			this.ClientSize = new System.Drawing.Size(461, 398);
			this.ControlBox = false;
			this.Controls.Add(this.m_tabPages);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.m_statusBar);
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
			this.m_tabCommands.PerformLayout();
			this.m_commandsParentPanel.ResumeLayout(false);
			this.m_grpDescription.ResumeLayout(false);
			this.m_tabOptions.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.m_updownThreshold)).EndInit();
			this.m_grpColorFont.ResumeLayout(false);
			this.m_grpVisualStyle.ResumeLayout(false);
			this.m_statusBar.ResumeLayout(false);
			this.m_statusBar.PerformLayout();
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		#region Public Methods (2) 

		/// <summary>
		/// Linear scan for the first command whose category equals catname; on a hit _curindex is
		/// set one past it for FindNext. Example: categories [A, B, A]: FindFirst("A") returns item
		/// 0 and sets _curindex to 1.
		/// </summary>
		public CalviNix FindFirst(string catname)
		{
			CalviNix cmd = null;
			for (int i=0; i<_copyholder.Commands.Count; i++)
			{
				cmd = _copyholder.Commands[i];
				if (cmd.Category == catname)
				{
					_curindex = i+1;
					return cmd;
				}
			}
			// No match leaves _curindex unchanged.
			return null;
		}

		/// <summary>
		/// Continues from _curindex after a FindFirst that found a match. With [A, B, A] after
		/// FindFirst("A"), this returns item 2 and sets _curindex to 3; the next call returns null
		/// at once.
		/// </summary>
		public CalviNix FindNext(string catname)
		{
			if (_curindex >= _copyholder.Commands.Count)
				return null;
			CalviNix cmd = null;
			for (int i=_curindex; i<_copyholder.Commands.Count; i++)
			{
				cmd = _copyholder.Commands[i];
				if (cmd.Category == catname)
				{
					_curindex = i+1;
					return cmd;
				}
			}
			return null;
		}

		#endregion Public Methods 

        #region Private Methods (33) 

        /// <summary>
        /// Exact match against the names in the Toolbars list; shows a message and returns false
        /// for a duplicate, true otherwise.
        /// </summary>
        private bool CheckUnique(string name)
        {
            int index = m_toolbarsList.Items.IndexOf(name);
            if (index >= 0)
                System.Windows.Forms.MessageBox.Show(string.Format(_uistrings[UIStringsEnum.CustomizeDuplicateToolbarName], name));
            return (index < 0);
        }

        /// <summary>
        /// When the owner refuses to change visibility, the item is forced back to checked.
        /// </summary>
        private void ToolbarList_ItemCheck(object sender, System.Windows.Forms.ItemCheckEventArgs e)
        {
            if (!_owner.SetToolBarVisible(e.Index, e.NewValue == System.Windows.Forms.CheckState.Checked))
                e.NewValue = System.Windows.Forms.CheckState.Checked;
        }

        /// <summary>
        /// Wired in m_categoriesList_SelectedIndexChanged; sender is the selected command. Shows
        /// its tooltip, or its text when the tooltip is empty.
        /// </summary>
        private void CommandsList_Select(object sender, System.EventArgs e)
        {
            CalviNix cmd = (CalviNix)sender;
            if (MiscHelper.IsEmptyString(cmd.ToolTipText))
                m_lblDescription.Text = cmd.Text;
            else m_lblDescription.Text = cmd.ToolTipText;
        }

        /// <summary>
        /// Loads the selected toolbar's settings into the controls. After load, setting a radio's
        /// Checked runs its handler, which writes the same value back into the Horz or Vert
        /// property of the toolbar.
        /// </summary>
        private void ToolbarList_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            m_statusText.Text = string.Empty;
            _curtoolbar = _owner.GetToolBar(m_toolbarsList.SelectedIndex);
            if (_curtoolbar == null)
                return;
            // The selected toolbar's colors and font become the defaults for New and for the color
            // and font dialogs.
            s_lastBackColor = _curtoolbar.BackColor;
            s_lastForeColor = _curtoolbar.ForeColor;
            s_lastFont = _curtoolbar.Font;
            m_chkCustomizeButton.Enabled = (_curtoolbar.Movable || _curtoolbar.Floating);
            m_btnDelete.Enabled = (_curtoolbar.CustomizeOptions & CustomizeOptionsFlags.AllowDelete) > 0;
            m_chkCustomizeButton.Enabled = (_curtoolbar.CustomizeOptions & CustomizeOptionsFlags.AllowToggleCustomizeButton) > 0;
            switch (_curtoolbar.ButtonLookCurrent)
            {
                case ButtonLookFlags.Image:
                    m_imageOnly.Checked = true;
                    break;
                case ButtonLookFlags.Text:
                    m_textOnly.Checked = true;
                    break;
                case ButtonLookFlags.TextAndImage:
                    m_textAndImage.Checked = true;
                    break;
            }
            switch (_curtoolbar.ButtonLayoutCurrent)
            {
                case ButtonLayoutEnum.TextOnLeft:
                    m_textOnLeft.Checked = true;
                    break;
                case ButtonLayoutEnum.TextOnRight:
                    m_textOnRight.Checked = true;
                    break;
                case ButtonLayoutEnum.TextAbove:
                    m_textAbove.Checked = true;
                    break;
                case ButtonLayoutEnum.TextBelow:
                    m_textBelow.Checked = true;
                    break;
            }
            switch (_curtoolbar.ButtonAlign)
            {
                case StringAlignment.Near:
                    m_alignNear.Checked = true;
                    break;
                case StringAlignment.Center:
                    m_alignCenter.Checked = true;
                    break;
                case StringAlignment.Far:
                    m_alignFar.Checked = true;
                    break;
            }
            // Also reached through chkCust_CheckedChanged, which writes the value back once
            // _loaded is true.
            m_chkCustomizeButton.Checked = _curtoolbar.CustomizeButton;
        }

        /// <summary>
        /// Each look and layout handler writes to the Horz or Vert property that matches the
        /// toolbar's current orientation, so the other orientation keeps its own setting. The
        /// unchecked radio's event also arrives and is ignored by the Checked test.
        /// </summary>
        private void m_textAndImage_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!_loaded)
                return;

            // The layout group is enabled only for text-and-image, even when this radio is being
            // unchecked.
            m_grpButtonLayout.Enabled = m_textAndImage.Checked;
            if (m_textAndImage.Checked)
            {
                if (_curtoolbar.Horizontal)
                    _curtoolbar.ButtonLookHorz = ButtonLookFlags.TextAndImage;
                else _curtoolbar.ButtonLookVert = ButtonLookFlags.TextAndImage;
            }
        }

        /// <summary>
        /// Image-only look, written for the current orientation.
        /// </summary>
        private void m_imageOnly_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!_loaded)
                return;

            if (m_imageOnly.Checked)
            {
                if (_curtoolbar.Horizontal)
                    _curtoolbar.ButtonLookHorz = ButtonLookFlags.Image;
                else _curtoolbar.ButtonLookVert = ButtonLookFlags.Image;
            }
        }

        /// <summary>
        /// Text-only look, written for the current orientation.
        /// </summary>
        private void m_textOnly_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!_loaded)
                return;

            if (m_textOnly.Checked)
            {
                if (_curtoolbar.Horizontal)
                    _curtoolbar.ButtonLookHorz = ButtonLookFlags.Text;
                else _curtoolbar.ButtonLookVert = ButtonLookFlags.Text;
            }
        }

        /// <summary>
        /// The four layout handlers follow the same pattern as the look handlers.
        /// </summary>
        private void m_textOnLeft_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!_loaded)
                return;

            if (m_textOnLeft.Checked)
            {
                if (_curtoolbar.Horizontal)
                    _curtoolbar.ButtonLayoutHorz = ButtonLayoutEnum.TextOnLeft;
                else _curtoolbar.ButtonLayoutVert = ButtonLayoutEnum.TextOnLeft;
            }
        }

        private void m_textOnRight_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!_loaded)
                return;

            if (m_textOnRight.Checked)
            {
                if (_curtoolbar.Horizontal)
                    _curtoolbar.ButtonLayoutHorz = ButtonLayoutEnum.TextOnRight;
                else _curtoolbar.ButtonLayoutVert = ButtonLayoutEnum.TextOnRight;
            }
        }

        private void m_textAbove_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!_loaded)
                return;

            if (m_textAbove.Checked)
            {
                if (_curtoolbar.Horizontal)
                    _curtoolbar.ButtonLayoutHorz = ButtonLayoutEnum.TextAbove;
                else _curtoolbar.ButtonLayoutVert = ButtonLayoutEnum.TextAbove;
            }
        }

        private void m_textBelow_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!_loaded)
                return;

            if (m_textBelow.Checked)
            {
                if (_curtoolbar.Horizontal)
                    _curtoolbar.ButtonLayoutHorz = ButtonLayoutEnum.TextBelow;
                else _curtoolbar.ButtonLayoutVert = ButtonLayoutEnum.TextBelow;
            }
        }

        /// <summary>
        /// Rebuilds the commands toolbar from the copied holder for the chosen category;
        /// BeginUpdate and EndUpdate bracket the rebuild.
        /// </summary>
        private void m_categoriesList_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (!_loaded)
                return;

            _commandsList.CommandLinks.BeginUpdate();
            _commandsList.CommandLinks.ClearAll();
            string catname = m_categoriesList.SelectedItem.ToString();
            CalviNix cmd = this.FindFirst(catname);
            if (cmd != null)
            {
                do
                {
                    // Hooks each listed command so selecting it shows its description.
                    cmd.Select += new System.EventHandler(this.CommandsList_Select);
                    CalviNixLink link = new CalviNixLink(cmd);
                    _commandsList.CommandLinks.Add(link);
                    cmd = this.FindNext(catname);
                } while (cmd != null);
            }
            // The inner panel grows to fit every link so the parent panel can scroll. Example:
            // ItemSize 24, 5 links and a vertical margin of 6 give 126 pixels.
            m_commandsPanel.Height = ((IBarInternal)_commandsList).BarAddIn.ItemSize * _commandsList.CommandLinks.Count + _commandsList.Margin.Vertical;
            _commandsList.CommandLinks.EndUpdate();
        }

        /// <summary>
        /// Adds a toolbar named in a dialog only on OK with a unique name; it gets the last picked
        /// colors and font.
        /// </summary>
        private void m_btnNew_Click(object sender, System.EventArgs e)
        {
            C1NewToolbarForm dlg = _owner.CreateNewToolBarForm();
            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK && CheckUnique(dlg.ToolbarName))
            {
                _owner.AddToolBar(dlg.ToolbarName, s_lastBackColor, s_lastForeColor, s_lastFont);
                m_toolbarsList.Items.Add(dlg.ToolbarName, true);
                // Selecting the new item fires ToolbarList_SelectedIndexChanged, which loads its
                // settings into the controls.
                m_toolbarsList.SelectedItem = dlg.ToolbarName;
                EnableButtons(true);
            }
            // The dialog is disposed whether or not a toolbar was added.
            dlg.Dispose();
        }

        /// <summary>
        /// Reuses the new-toolbar dialog, pre-filled with the current name and retitled. The owner
        /// and the list item change at the same index so the two stay aligned.
        /// </summary>
        private void m_btnRename_Click(object sender, System.EventArgs e)
        {
            C1NewToolbarForm dlg = _owner.CreateNewToolBarForm();
            dlg.ToolbarName = m_toolbarsList.SelectedItem.ToString();
            dlg.Text = _uistrings[UIStringsEnum.CustomizeRenameToolbarDlg];
            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK && CheckUnique(dlg.ToolbarName))
            {
                _owner.SetToolBarText(m_toolbarsList.SelectedIndex, dlg.ToolbarName);
                m_toolbarsList.Items[m_toolbarsList.SelectedIndex] = dlg.ToolbarName;
            }
            dlg.Dispose();
        }

        /// <summary>
        /// After confirmation, removes the toolbar from the owner and then from the list. The next
        /// item is selected, or the previous one when the last was removed; with no items left the
        /// toolbar buttons are disabled. Example: 3 items, delete index 2, select index 1.
        /// </summary>
        private void m_btnDelete_Click(object sender, System.EventArgs e)
        {
            if (m_toolbarsList.SelectedIndex < 0)
                return;
            if (System.Windows.Forms.MessageBox.Show(string.Format(_uistrings[UIStringsEnum.CustomizeDeleteToolbarFmt], m_toolbarsList.SelectedItem.ToString()), this.Text,
                System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
            {
                _owner.RemoveToolBar(m_toolbarsList.SelectedIndex);
                int index = m_toolbarsList.SelectedIndex;
                m_toolbarsList.Items.RemoveAt(m_toolbarsList.SelectedIndex);
                if (index < m_toolbarsList.Items.Count)
                    m_toolbarsList.SelectedIndex = index;
                else if (m_toolbarsList.Items.Count > 0)
                    m_toolbarsList.SelectedIndex = m_toolbarsList.Items.Count - 1;
                else EnableButtons(false);
            }
        }

        /// <summary>
        /// Calls NotifyChanged on the owner, with status text set before and after.
        /// </summary>
        private void m_btnSave_Click(object sender, System.EventArgs e)
        {
            m_statusText.Text = _uistrings[UIStringsEnum.CustomizeStatusSaving];
            _owner.NotifyChanged();
            m_statusText.Text = _uistrings[UIStringsEnum.CustomizeStatusDone];
        }

        /// <summary>
        /// Applies the owner's layout, then closes the dialog.
        /// </summary>
        private void m_btnRestore_Click(object sender, System.EventArgs e)
        {
            m_statusText.Text = _uistrings[UIStringsEnum.CustomizeStatusRestoring];
            _owner.ApplyLayout();
            m_statusText.Text = _uistrings[UIStringsEnum.CustomizeStatusDone];
            Close();
        }

        /// <summary>
        /// Closing keeps every change already applied live.
        /// </summary>
        private void m_btnOK_Click(object sender, System.EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Writing the layout string captured in OnLoad back to the holder undoes the edits made
        /// here.
        /// </summary>
        private void m_btnCancel_Click(object sender, System.EventArgs e)
        {
            _owner.Holder.Layout = _startLayout;
            Close();
        }

        /// <summary>
        /// Calls ResetLayout on the owner, then closes the dialog.
        /// </summary>
        private void m_btnReset_Click(object sender, System.EventArgs e)
        {
            m_statusText.Text = _uistrings[UIStringsEnum.CustomizeStatusResetting];
            _owner.ResetLayout();
            m_statusText.Text = _uistrings[UIStringsEnum.CustomizeStatusDone];
            Close();
        }

        /// <summary>
        /// Shows or hides the customize button on the selected toolbar.
        /// </summary>
        private void chkCust_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!_loaded)
                return;

            _curtoolbar.CustomizeButton = m_chkCustomizeButton.Checked;
        }

        /// <summary>
        /// The three align handlers write only the newly checked value.
        /// </summary>
        private void m_alignNear_CheckedChanged(object sender, EventArgs e)
        {
            if (!_loaded)
                return;

            if (m_alignNear.Checked)
                _curtoolbar.ButtonAlign = StringAlignment.Near;
        }

        private void m_alignCenter_CheckedChanged(object sender, EventArgs e)
        {
            if (!_loaded)
                return;

            if (m_alignCenter.Checked)
                _curtoolbar.ButtonAlign = StringAlignment.Center;
        }

        private void m_alignFar_CheckedChanged(object sender, EventArgs e)
        {
            if (!_loaded)
                return;

            if (m_alignFar.Checked)
                _curtoolbar.ButtonAlign = StringAlignment.Far;
        }

        /// <summary>
        /// Parses the chosen name case-insensitively. The style goes to the owner's holder and,
        /// when that holder's owner is an MDI container, to every child form's holder.
        /// </summary>
        private void m_comboStyle_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!_loaded)
                return;

            VisualStyle vs = (VisualStyle)Enum.Parse(typeof(VisualStyle), m_comboStyle.Text, true);
            _owner.Holder.VisualStyle = vs;
            Form form = _owner.Holder.Owner as Form;
            if (form != null && form.IsMdiContainer)
            {
                foreach(Form child in form.MdiChildren)
                {
                    CalviNixHolder holder = CalviNixHolder.CommandHolderByForm(child);
                    if (holder != null)
                        holder.VisualStyle = vs;
                }
            }
        }

        /// <summary>
        /// Writes the smooth-images setting to the holder.
        /// </summary>
        private void m_chkSmooth_CheckedChanged(object sender, EventArgs e)
        {
            if (!_loaded)
                return;

            _owner.Holder.SmoothImages = m_chkSmooth.Checked;
        }

        /// <summary>
        /// The fore color goes to every toolbar, not just the selected one; the dialog opens on the
        /// last color when there is one.
        /// </summary>
        private void m_btnForeColor_Click(object sender, EventArgs e)
        {
            if (!s_lastForeColor.IsEmpty)
                m_colorDialog.Color = s_lastForeColor;
            if (m_colorDialog.ShowDialog() == DialogResult.OK)
            {
                s_lastForeColor = m_colorDialog.Color;
                for (int i = 0; i < _owner.ToolBarCount; i++)
                {
                    _owner.GetToolBar(i).ForeColor = s_lastForeColor;
                }
            }
        }

        /// <summary>
        /// Like m_btnForeColor_Click, plus each toolbar's parent is repainted after the change.
        /// </summary>
        private void m_btnBackColor_Click(object sender, EventArgs e)
        {
            if (!s_lastBackColor.IsEmpty)
                m_colorDialog.Color = s_lastBackColor;
            if (m_colorDialog.ShowDialog() == DialogResult.OK)
            {
                s_lastBackColor = m_colorDialog.Color;
                for (int i = 0; i < _owner.ToolBarCount; i++)
                {
                    C1ToolBar bar = _owner.GetToolBar(i);
                    bar.BackColor = s_lastBackColor;
                    if (bar.Parent != null)
                        bar.Parent.Invalidate();
                }
            }
        }

        /// <summary>
        /// The font goes to every toolbar; the dialog opens on the last font when there is one.
        /// </summary>
        private void m_btnFont_Click(object sender, EventArgs e)
        {
            if (s_lastFont != null)
                m_fontDialog.Font = s_lastFont;
            if (m_fontDialog.ShowDialog() == DialogResult.OK)
            {
                s_lastFont = m_fontDialog.Font;
                for (int i = 0; i < _owner.ToolBarCount; i++)
                {
                    _owner.GetToolBar(i).Font = s_lastFont;
                }
            }
        }

        /// <summary>
        /// A threshold of 0 disables the per-menu list.
        /// </summary>
        private void m_updownThreshold_ValueChanged(object sender, EventArgs e)
        {
            if (!_loaded)
                return;

            _owner.Holder.RecentLinksThreshold = (int)m_updownThreshold.Value;
            m_menuList.Enabled = _owner.Holder.RecentLinksThreshold > 0;
        }

        /// <summary>
        /// Not guarded by _loaded: applies the value whenever the control loses focus.
        /// </summary>
        private void m_updownThreshold_Leave(object sender, EventArgs e)
        {
            _owner.Holder.RecentLinksThreshold = (int)m_updownThreshold.Value;
            m_menuList.Enabled = _owner.Holder.RecentLinksThreshold > 0;
        }

        /// <summary>
        /// Sets HideNonRecentLinks on the first menu command in the copied holder whose text
        /// matches the item.
        /// </summary>
        void m_MenuList_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            string menuname = (string)m_menuList.Items[e.Index];
            for (int i = 0; i < _copyholder.Commands.Count; i++)
            {
                CalviNix cmd = _copyholder.Commands[i];
                if (cmd.UserData is CalviNixMenu && cmd.Text == menuname)
                {
                    ((CalviNixMenu)cmd.UserData).HideNonRecentLinks = (e.NewValue == CheckState.Checked);
                    break;
                }
            }
        }

        /// <summary>
        /// Turns the toolbar controls on or off together; the layout group is left alone because
        /// the look radios control it.
        /// </summary>
        private void EnableButtons(bool val)
        {
            m_grpButtonLook.Enabled = val;
            m_grpButtonAlign.Enabled = val;
            m_btnDelete.Enabled = val;
            m_btnRename.Enabled = val;
            m_chkCustomizeButton.Enabled = val;
        }

        #endregion Private Methods 
	}
}
