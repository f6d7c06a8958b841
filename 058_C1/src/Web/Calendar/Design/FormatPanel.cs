/*
 * Lets a designer edit the visual styles of a C1WebCalendar and its parts through a tree of style
 * entries and a panel of color, font, alignment and wrap controls. SetupControl must run first to
 * store the edit context and fill the choice lists. Each time the panel becomes visible the tree
 * is rebuilt, and every node that holds a style gets a StyleCache with an editable copy of that
 * style. Selecting a node loads its copy into the controls, and leaving a node writes the controls
 * back into that copy. Nothing reaches the calendar until UpdateData flushes the current node and
 * calls Apply on every cache, which copies each edited style back to its source.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Web.UI.WebControls;
using System.Drawing.Design;
using System.Web.UI.Design;
using System.Web.UI.Design.WebControls;
using System.Drawing.Text;
using System.Globalization;
using C1.Util.Localization;
using Button = System.Windows.Forms.Button;
using CheckBox = System.Windows.Forms.CheckBox;
using Label = System.Windows.Forms.Label;
using Panel = System.Windows.Forms.Panel;
using TreeNode = System.Windows.Forms.TreeNode;
using TreeNodeCollection = System.Windows.Forms.TreeNodeCollection;
using TreeView = System.Windows.Forms.TreeView;

namespace C1.Web.Calendar.Design
{
	/// <summary>
	/// Works inside a CalendarEditContext; _editor and _calendar are set only by SetupControl, and
	/// the other handlers rely on them.
	/// </summary>
	internal class FormatPanel : UserControl, IFormatPanel
	{
        #region Sub-Controls
        private Label _lblElems;
        private TreeView _tree;

        private Panel _panelStyle;
        private Label _lblStyle;
        private GroupBox _grpAppearance;
        private Label _lblFore;
        private Label _lblBack;
        private Label _lblFont;
        private Label _lblFSize;
        private Label _lblAlign;
        private Label _lblAlignHorz;
        private Label _lblAlignVert;
        private Button _btnForeColor;
        private ComboBox _cmbForeColor;
        private Button _btnBackColor;
        private ComboBox _cmbBackColor;
        private GroupBox _grpDiv;
        private ComboBox _cmbAlignHorz;
        private ComboBox _cmbAlignVert;
        private ComboBox _cmbFontName;
        private ComboBox _cmbFontSize;
        private Button _btnReset;
        private CheckBox _chkBold;
        private CheckBox _chkItalic;
        private CheckBox _chkUnderline;
        private CheckBox _chkStrikeout;
        private CheckBox _chkOverline;
        private CheckBox _chkWrap;
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        #endregion

        private C1WebCalendar _calendar;
        /// <summary>
        /// While false, change events from the controls are not reported to the editor. It is
        /// cleared whenever the code itself loads values into the controls, so only user edits
        /// count as changes.
        /// </summary>
        private bool _inUpdate = false;
        private CalendarEditContext _editor;

        public FormatPanel()
        {
            InitializeComponent();
            C1.Util.Localization.LocalizationHelper.Translate(this, components);
        }

        protected override void Dispose(bool disposing)
        {
            if(disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer
        private void InitializeComponent()
        {
            this._lblElems         = new System.Windows.Forms.Label();
            this._tree             = new System.Windows.Forms.TreeView();
            this._panelStyle       = new System.Windows.Forms.Panel();
            this._chkWrap          = new System.Windows.Forms.CheckBox();
            this._btnReset         = new System.Windows.Forms.Button();
            this._chkBold          = new System.Windows.Forms.CheckBox();
            this._btnBackColor     = new System.Windows.Forms.Button();
            this._lblBack          = new System.Windows.Forms.Label();
            this._cmbBackColor     = new System.Windows.Forms.ComboBox();
            this._btnForeColor     = new System.Windows.Forms.Button();
            this._lblFore          = new System.Windows.Forms.Label();
            this._cmbForeColor     = new System.Windows.Forms.ComboBox();
            this._lblStyle         = new System.Windows.Forms.Label();
            this._grpAppearance    = new System.Windows.Forms.GroupBox();
            this._lblAlign         = new System.Windows.Forms.Label();
            this._lblAlignHorz     = new System.Windows.Forms.Label();
            this._lblAlignVert     = new System.Windows.Forms.Label();
            this._cmbAlignHorz     = new System.Windows.Forms.ComboBox();
            this._cmbAlignVert     = new System.Windows.Forms.ComboBox();
            this._grpDiv           = new System.Windows.Forms.GroupBox();
            this._lblFont          = new System.Windows.Forms.Label();
            this._cmbFontName      = new System.Windows.Forms.ComboBox();
            this._cmbFontSize      = new System.Windows.Forms.ComboBox();
            this._lblFSize         = new System.Windows.Forms.Label();
            this._chkItalic        = new System.Windows.Forms.CheckBox();
            this._chkUnderline     = new System.Windows.Forms.CheckBox();
            this._chkStrikeout     = new System.Windows.Forms.CheckBox();
            this._chkOverline      = new System.Windows.Forms.CheckBox();
            this._panelStyle.SuspendLayout();
            this.SuspendLayout();
            // 
            // _lblElems
            // 
            this._lblElems.AutoSize = true;
            this._lblElems.Location = new Point(0, 0);
            this._lblElems.Name = "label1";
            this._lblElems.Size = new Size(48, 13);
            this._lblElems.TabIndex = 8;
            this._lblElems.Text = "&Objects:";
            // 
            // _tree
            // 
            this._tree.Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom) 
                | AnchorStyles.Left);
            this._tree.HideSelection = false;
            this._tree.Location = new Point(0, 16);
            this._tree.Name = "_tree";
            this._tree.Size = new Size(152, 360);
            this._tree.TabIndex = 10;
            this._tree.AfterSelect += new TreeViewEventHandler(this.OnNodeChanged);
            this._tree.BeforeSelect += new TreeViewCancelEventHandler(this.OnBeforeNodeChanged);
            // 
            // _panelStyle
            // 
            this._panelStyle.Anchor = ((((AnchorStyles.Top | AnchorStyles.Bottom) 
                | AnchorStyles.Left) 
                | AnchorStyles.Right));
            this._panelStyle.Controls.Add(this._chkWrap);
            this._panelStyle.Controls.Add(this._btnReset);
            this._panelStyle.Controls.Add(this._chkBold);
            this._panelStyle.Controls.Add(this._btnBackColor);
            this._panelStyle.Controls.Add(this._lblBack);
            this._panelStyle.Controls.Add(this._cmbBackColor);
            this._panelStyle.Controls.Add(this._btnForeColor);
            this._panelStyle.Controls.Add(this._lblFore);
            this._panelStyle.Controls.Add(this._cmbForeColor);
            this._panelStyle.Controls.Add(this._lblStyle);
            this._panelStyle.Controls.Add(this._grpAppearance);
            this._panelStyle.Controls.Add(this._lblAlign);
            this._panelStyle.Controls.Add(this._lblAlignHorz);
            this._panelStyle.Controls.Add(this._lblAlignVert);
            this._panelStyle.Controls.Add(this._cmbAlignHorz);
            this._panelStyle.Controls.Add(this._cmbAlignVert);
            this._panelStyle.Controls.Add(this._grpDiv);
            this._panelStyle.Controls.Add(this._lblFont);
            this._panelStyle.Controls.Add(this._cmbFontName);
            this._panelStyle.Controls.Add(this._cmbFontSize);
            this._panelStyle.Controls.Add(this._lblFSize);
            this._panelStyle.Controls.Add(this._chkItalic);
            this._panelStyle.Controls.Add(this._chkUnderline);
            this._panelStyle.Controls.Add(this._chkStrikeout);
            this._panelStyle.Controls.Add(this._chkOverline);
            this._panelStyle.Location = new Point(160, 0);
            this._panelStyle.Name = "_panelStyle";
            this._panelStyle.Size = new Size(312, 376);
            this._panelStyle.TabIndex = 11;
            // 
            // _chkWrap
            // 
            this._chkWrap.Location = new Point(8, 355);
            this._chkWrap.Name = "_chkWrap";
            this._chkWrap.Size = new Size(160, 16);
            this._chkWrap.TabIndex = 71;
            this._chkWrap.Text = "W&rap text";
            this._chkWrap.CheckedChanged += new EventHandler(this.OnValueChanged);
            // 
            // _btnReset
            // 
            this._btnReset.Anchor = ((AnchorStyles.Top | AnchorStyles.Right));
            this._btnReset.Location = new Point(224, 16);
            this._btnReset.Name = "_btnReset";
            this._btnReset.Size = new Size(80, 23);
            this._btnReset.TabIndex = 29;
            this._btnReset.Text = "Reset";
            this._btnReset.Click += new EventHandler(this.OnResetButtonClick);
            // 
            // _chkBold
            // 
            this._chkBold.Location = new Point(8, 184);
            this._chkBold.Name = "_chkBold";
            this._chkBold.Size = new Size(112, 16);
            this._chkBold.TabIndex = 50;
            this._chkBold.Text = "Bo&ld";
            this._chkBold.CheckedChanged += new EventHandler(this.OnValueChanged);
            // 
            // _btnBackColor
            // 
            this._btnBackColor.Location = new Point(168, 80);
            this._btnBackColor.Name = "_btnBackColor";
            this._btnBackColor.Size = new Size(24, 21);
            this._btnBackColor.TabIndex = 35;
            this._btnBackColor.Text = "...";
            this._btnBackColor.Click += new EventHandler(this.OnBackColorButtonClick);
            // 
            // _lblBack
            // 
            this._lblBack.AutoSize = true;
            this._lblBack.Location = new Point(8, 64);
            this._lblBack.Name = "label5";
            this._lblBack.Size = new Size(59, 13);
            this._lblBack.TabIndex = 33;
            this._lblBack.Text = "&Back color:";
            // 
            // _cmbBackColor
            // 
            this._cmbBackColor.Location = new Point(8, 80);
            this._cmbBackColor.Name = "_cmbBackColor";
            this._cmbBackColor.Size = new Size(160, 21);
            this._cmbBackColor.TabIndex = 34;
            this._cmbBackColor.TextChanged += new EventHandler(this.OnValueChanged);
            // 
            // _btnForeColor
            // 
            this._btnForeColor.Location = new Point(168, 40);
            this._btnForeColor.Name = "_btnForeColor";
            this._btnForeColor.Size = new Size(24, 21);
            this._btnForeColor.TabIndex = 32;
            this._btnForeColor.Text = "...";
            this._btnForeColor.Click += new EventHandler(this.OnForeColorButtonClick);
            // 
            // _lblFore
            // 
            this._lblFore.AutoSize = true;
            this._lblFore.Location = new Point(8, 24);
            this._lblFore.Name = "label4";
            this._lblFore.Size = new Size(56, 13);
            this._lblFore.TabIndex = 30;
            this._lblFore.Text = "Fore&color:";
            // 
            // _cmbForeColor
            // 
            this._cmbForeColor.Location = new Point(8, 40);
            this._cmbForeColor.Name = "_cmbForeColor";
            this._cmbForeColor.Size = new Size(160, 21);
            this._cmbForeColor.TabIndex = 31;
            this._cmbForeColor.TextChanged += new EventHandler(this.OnValueChanged);
            // 
            // _lblStyle
            // 
            this._lblStyle.AutoSize = true;
            this._lblStyle.Location = new Point(0, 0);
            this._lblStyle.Name = "label2";
            this._lblStyle.Size = new Size(65, 13);
            this._lblStyle.TabIndex = 21;
            this._lblStyle.Text = "Appearance";
            // 
            // _grpAppearance
            // 
            this._grpAppearance.Anchor = ((AnchorStyles.Top | AnchorStyles.Left) 
                | AnchorStyles.Right);
            this._grpAppearance.Location = new Point(64, 8);
            this._grpAppearance.Name = "groupBox2";
            this._grpAppearance.Size = new Size(240, 3);
            this._grpAppearance.TabIndex = 23;
            this._grpAppearance.TabStop = false;
            this._grpAppearance.Text = "groupBox1";
            // 
            // _lblAlign
            // 
            this._lblAlign.AutoSize = true;
            this._lblAlign.Location = new Point(0, 248);
            this._lblAlign.Name = "_lblAlign";
            this._lblAlign.Size = new Size(54, 13);
            this._lblAlign.TabIndex = 22;
            this._lblAlign.Text = "Alignment";
            // 
            // _lblAlignHorz
            // 
            this._lblAlignHorz.AutoSize = true;
            this._lblAlignHorz.Location = new Point(8, 272);
            this._lblAlignHorz.Name = "_lblAlignHorz";
            this._lblAlignHorz.Size = new Size(108, 13);
            this._lblAlignHorz.TabIndex = 60;
            this._lblAlignHorz.Text = "Hori&zontal alignment:";
            // 
            // _lblAlignVert
            // 
            this._lblAlignVert.AutoSize = true;
            this._lblAlignVert.Location = new Point(8, 312);
            this._lblAlignVert.Name = "_lblAlignVert";
            this._lblAlignVert.Size = new Size(95, 13);
            this._lblAlignVert.TabIndex = 65;
            this._lblAlignVert.Text = "&Vertical alignment:";
            // 
            // _cmbAlignHorz
            // 
            this._cmbAlignHorz.DropDownStyle = ComboBoxStyle.DropDownList;
            this._cmbAlignHorz.Location = new Point(8, 288);
            this._cmbAlignHorz.Name = "_cmbAlignHorz";
            this._cmbAlignHorz.Size = new Size(184, 21);
            this._cmbAlignHorz.TabIndex = 61;
            this._cmbAlignHorz.SelectedIndexChanged += new EventHandler(this.OnValueChanged);
            // 
            // _cmbAlignVert
            // 
            this._cmbAlignVert.DropDownStyle = ComboBoxStyle.DropDownList;
            this._cmbAlignVert.Location = new Point(8, 328);
            this._cmbAlignVert.Name = "_cmbAlignVert";
            this._cmbAlignVert.Size = new Size(184, 21);
            this._cmbAlignVert.TabIndex = 66;
            this._cmbAlignVert.SelectedIndexChanged += new EventHandler(this.OnValueChanged);
            // 
            // _grpDiv
            // 
            this._grpDiv.Anchor = ((AnchorStyles.Top | AnchorStyles.Left) 
                | AnchorStyles.Right);
            this._grpDiv.Location = new Point(64, 256);
            this._grpDiv.Name = "_grpDiv";
            this._grpDiv.Size = new Size(240, 3);
            this._grpDiv.TabIndex = 24;
            this._grpDiv.TabStop = false;
            this._grpDiv.Text = "groupBox1";
            // 
            // _lblFont
            // 
            this._lblFont.AutoSize = true;
            this._lblFont.Location = new Point(8, 104);
            this._lblFont.Name = "label8";
            this._lblFont.Size = new Size(62, 13);
            this._lblFont.TabIndex = 40;
            this._lblFont.Text = "&Font name:";
            // 
            // _cmbFontName
            // 
            this._cmbFontName.Location = new Point(8, 120);
            this._cmbFontName.Name = "_cmbFontName";
            this._cmbFontName.Size = new Size(184, 21);
            this._cmbFontName.TabIndex = 41;
            this._cmbFontName.TextChanged += new EventHandler(this.OnValueChanged);
            // 
            // _cmbFontSize
            // 
            this._cmbFontSize.Location = new Point(8, 160);
            this._cmbFontSize.Name = "_cmbFontSize";
            this._cmbFontSize.Size = new Size(184, 21);
            this._cmbFontSize.TabIndex = 43;
            this._cmbFontSize.TextChanged += new EventHandler(this.OnValueChanged);
            // 
            // _lblFSize
            // 
            this._lblFSize.AutoSize = true;
            this._lblFSize.Location = new Point(8, 144);
            this._lblFSize.Name = "label9";
            this._lblFSize.Size = new Size(54, 13);
            this._lblFSize.TabIndex = 42;
            this._lblFSize.Text = "Font &size:";
            // 
            // _chkItalic
            // 
            this._chkItalic.Location = new Point(8, 204);
            this._chkItalic.Name = "_chkItalic";
            this._chkItalic.Size = new Size(112, 16);
            this._chkItalic.TabIndex = 50;
            this._chkItalic.Text = "&Italic";
            this._chkItalic.CheckedChanged += new EventHandler(this.OnValueChanged);
            // 
            // _chkUnderline
            // 
            this._chkUnderline.Location = new Point(8, 224);
            this._chkUnderline.Name = "_chkUnderline";
            this._chkUnderline.Size = new Size(112, 16);
            this._chkUnderline.TabIndex = 50;
            this._chkUnderline.Text = "&Underline";
            this._chkUnderline.CheckedChanged += new EventHandler(this.OnValueChanged);
            // 
            // _chkStrikeout
            // 
            this._chkStrikeout.Location = new Point(128, 184);
            this._chkStrikeout.Name = "_chkStrikeout";
            this._chkStrikeout.Size = new Size(112, 16);
            this._chkStrikeout.TabIndex = 50;
            this._chkStrikeout.Text = "S&trikeout";
            this._chkStrikeout.CheckedChanged += new EventHandler(this.OnValueChanged);
            // 
            // _chkOverline
            // 
            this._chkOverline.Location = new Point(128, 204);
            this._chkOverline.Name = "_chkOverline";
            this._chkOverline.Size = new Size(112, 16);
            this._chkOverline.TabIndex = 50;
            this._chkOverline.Text = "Ov&erline";
            this._chkOverline.CheckedChanged += new EventHandler(this.OnValueChanged);
            // 
            // FormatPanel
            // 
            this.Controls.Add(this._tree);
            this.Controls.Add(this._lblElems);
            this.Controls.Add(this._panelStyle);
            this.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, 
                GraphicsUnit.Point, ((byte)(0)));
            this.Name = "FormatPanel";
            this.Size = new Size(472, 384);
            this._panelStyle.ResumeLayout(false);
            this._panelStyle.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
		}
        #endregion

		#region IFormatPanel methods

		/// <summary>
		/// Must run before the panel is shown, since OnVisibleChanged does nothing while _editor is
		/// null. The lists are filled here with Add, so each call appends another full set of
		/// items.
		/// </summary>
		void IFormatPanel.SetupControl(CalendarEditContext editor)
		{
			_editor = editor;
			_calendar = editor.CalendarControl;

			// Only non-system named colors are offered, so both color lists hold the same names,
			// e.g. "Red" but not "ControlText".
			foreach(KnownColor col in Enum.GetValues(typeof(KnownColor)))
			{
				Color c = Color.FromKnownColor(col);
				if (!c.IsSystemColor)
				{
					_cmbBackColor.Items.Add(c.Name);
					_cmbForeColor.Items.Add(c.Name);
				}
			}
	
			InstalledFontCollection insfont = new InstalledFontCollection();
			foreach(FontFamily family in insfont.Families)
			{
				// GetName(0) asks for the family name in the language-neutral form.
				_cmbFontName.Items.Add(family.GetName(0));
			}

			foreach(FontSize size in Enum.GetValues(typeof(FontSize)))
			{
				// AsUnit is left out because it marks an explicit size such as "12pt", which the
				// user types into the box instead of picking.
				if (size != FontSize.AsUnit)
					_cmbFontSize.Items.Add(size);
			}

			foreach(HorizontalAlign ha in Enum.GetValues(typeof(HorizontalAlign)))
				this._cmbAlignHorz.Items.Add(ha);

			foreach(VerticalAlign va in Enum.GetValues(typeof(VerticalAlign)))
				this._cmbAlignVert.Items.Add(va);

			// The focus handlers take the dialog's accept button away while one of these buttons
			// has focus, and the key handler makes Return click the focused button instead.
			this._btnBackColor.GotFocus += new EventHandler(this.OnButtonGotFocus);
			this._btnBackColor.LostFocus += new EventHandler(this.OnButtonLostFocus);
			this._btnBackColor.KeyDown += new KeyEventHandler(this.OnButtonKeyDown);
			this._btnForeColor.GotFocus += new EventHandler(this.OnButtonGotFocus);
			this._btnForeColor.LostFocus += new EventHandler(this.OnButtonLostFocus);
			this._btnForeColor.KeyDown += new KeyEventHandler(this.OnButtonKeyDown);
			this._btnReset.GotFocus += new EventHandler(this.OnButtonGotFocus);
			this._btnReset.LostFocus += new EventHandler(this.OnButtonLostFocus);
			this._btnReset.KeyDown += new KeyEventHandler(this.OnButtonKeyDown);
		
			this._inUpdate = true;
		}

		/// <summary>
		/// The selected node is flushed first because its latest edits live only in the controls
		/// until the selection moves. After that every cached copy is written back to its source.
		/// </summary>
		void IFormatPanel.UpdateData()
		{
			this.FlushData();
			this.AddItemsToTree(_tree.Nodes);
		}

		/// <summary>
		/// Recurses depth-first and applies a node's children before the node itself. Group nodes
		/// have no StyleCache in Tag and are only descended into.
		/// </summary>
		private void AddItemsToTree(TreeNodeCollection nodes)
		{
			foreach(TreeNode node in nodes)
			{
				if (node.Nodes.Count > 0)
					this.AddItemsToTree(node.Nodes);

				StyleCache cache = node.Tag as StyleCache;
				if (cache != null)
					cache.Apply();
			}
		}
		#endregion

		#region update styles
		/// <summary>
		/// Runs on every show and rebuilds the tree from scratch, so each show starts from fresh
		/// copies of the calendar's current styles. Copies from an earlier show that were never
		/// applied are dropped along with their nodes.
		/// </summary>
		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged (e);

			if (!this.Visible)
				return;
			if(_editor == null)
				return;
			
			// Cleared so that loading the first node's values below raises no change notification
			// to the editor.
			this._inUpdate = false;

			//----------------------------------------------------------
			// TREE
            this._tree.Nodes.Clear();
			try
			{
                TreeNode node;

                // The calendar itself is the first root node; its StyleCache takes only its colors
                // and font.
                this.CreateNode("C1WebCalendar", _calendar, null);
                this.CreateNode(LocalizationHelper.GetString("Title"), _calendar.TitleStyle, null);
                this.CreateNode(LocalizationHelper.GetString("Month Title"), _calendar.MonthTitleStyle, null);
                this.CreateNode(LocalizationHelper.GetString("Month View"), _calendar.MonthViewStyle, null);

                // Nodes created with a null style have no cache and serve only as groups, e.g.
                // Navigator Buttons, then Quick Previous Button, then its Normal and Hover
                // entries.
                TreeNode nav = this.CreateNode(LocalizationHelper.GetString("Navigator Buttons"), null, null);
                node = this.CreateNode(LocalizationHelper.GetString("Quick Previous Button"), null, nav);
                this.CreateNode(LocalizationHelper.GetString("Normal"), _calendar.QuickPrevStyle, node);
                this.CreateNode(LocalizationHelper.GetString("Hover"), _calendar.QuickPrevStyleHover, node);
                node = this.CreateNode(LocalizationHelper.GetString("Previous Button"), null, nav);
                this.CreateNode(LocalizationHelper.GetString("Normal"), _calendar.PrevStyle, node);
                this.CreateNode(LocalizationHelper.GetString("Hover"), _calendar.PrevStyleHover, node);
                node = this.CreateNode(LocalizationHelper.GetString("Next Button"), null, nav);
                this.CreateNode(LocalizationHelper.GetString("Normal"), _calendar.NextStyle, node);
                this.CreateNode(LocalizationHelper.GetString("Hover"), _calendar.NextStyleHover, node);
                node = this.CreateNode(LocalizationHelper.GetString("Quick Next Button"), null, nav);
                this.CreateNode(LocalizationHelper.GetString("Normal"), _calendar.QuickNextStyle, node);
                this.CreateNode(LocalizationHelper.GetString("Hover"), _calendar.QuickNextStyleHover, node);

                TreeNode previews = this.CreateNode(LocalizationHelper.GetString("Preview Bars"), null, null);
                node = this.CreateNode(LocalizationHelper.GetString("Previous Preview"), null, previews);
                this.CreateNode(LocalizationHelper.GetString("Normal"), _calendar.PrevPreviewStyle, node);
                this.CreateNode(LocalizationHelper.GetString("Hover"), _calendar.PrevPreviewStyleHover, node);
                node = this.CreateNode(LocalizationHelper.GetString("Next Preview"), null, previews);
                this.CreateNode(LocalizationHelper.GetString("Normal"), _calendar.NextPreviewStyle, node);
                this.CreateNode(LocalizationHelper.GetString("Hover"), _calendar.NextPreviewStyleHover, node);

                TreeNode days = this.CreateNode(LocalizationHelper.GetString("Calendar Cells"), null, null);
                node = this.CreateNode(LocalizationHelper.GetString("Day"), null, days);
                this.CreateNode(LocalizationHelper.GetString("Normal"), _calendar.DayStyle, node);
                this.CreateNode(LocalizationHelper.GetString("Hover"), _calendar.DayStyleHover, node);
                node = this.CreateNode(LocalizationHelper.GetString("Week Day"), null, days);
                this.CreateNode(LocalizationHelper.GetString("Normal"), _calendar.WeekDayStyle, node);
                this.CreateNode(LocalizationHelper.GetString("Hover"), _calendar.WeekDayStyleHover, node);
                node = this.CreateNode(LocalizationHelper.GetString("Week Number"), null, days);
                this.CreateNode(LocalizationHelper.GetString("Normal"), _calendar.WeekNumberStyle, node);
                this.CreateNode(LocalizationHelper.GetString("Hover"), _calendar.WeekNumberStyleHover, node);
                node = this.CreateNode(LocalizationHelper.GetString("Weekend Day"), null, days);
                this.CreateNode(LocalizationHelper.GetString("Normal"), _calendar.WeekendDayStyle, node);
                this.CreateNode(LocalizationHelper.GetString("Hover"), _calendar.WeekendDayStyleHover, node);
                node = this.CreateNode(LocalizationHelper.GetString("Other Month Day"), null, days);
                this.CreateNode(LocalizationHelper.GetString("Normal"), _calendar.OtherMonthDayStyle, node);
                node = this.CreateNode(LocalizationHelper.GetString("Out of Range Day"), null, days);
                this.CreateNode(LocalizationHelper.GetString("Normal"), _calendar.OutOfRangeDayStyle, node);
                node = this.CreateNode(LocalizationHelper.GetString("Today"), null, days);
                this.CreateNode(LocalizationHelper.GetString("Normal"), _calendar.TodayDayStyle, node);
                this.CreateNode(LocalizationHelper.GetString("Hover"), _calendar.TodayDayStyleHover, node);
                node = this.CreateNode(LocalizationHelper.GetString("Selected Day"), null, days);
                this.CreateNode(LocalizationHelper.GetString("Normal"), _calendar.SelectedDayStyle, node);
                this.CreateNode(LocalizationHelper.GetString("Hover"), _calendar.SelectedDayStyleHover, node);
                node = this.CreateNode(LocalizationHelper.GetString("Disabled Day"), null, days);
                this.CreateNode(LocalizationHelper.GetString("Normal"), _calendar.DisabledDayStyle, node);
			}
			catch(Exception ex)
			{
				// The exception message is shown, and the tree keeps whatever nodes were created
				// before the failure.
				MessageBox.Show(ex.Message);
			}

			// Setting SelectedNode raises the tree's select events, and the direct call then loads
			// the calendar node's values into the controls.
			this._tree.SelectedNode = this._tree.Nodes[0];
			this.OnNodeChanged();

			this._inUpdate = true;
		}

        /// <summary>
        /// Returns the new node so callers can hang children under it. A null parent puts the node
        /// at the root, and a null style leaves Tag null.
        /// </summary>
        private TreeNode CreateNode(string label, object style, TreeNode parent)
		{
            StyleCache cache = null;
			if(style != null)
				cache = new StyleCache(style);
            TreeNode node = new TreeNode(label);
            node.Tag = cache;
            TreeNodeCollection nodes = (parent != null) ? parent.Nodes : this._tree.Nodes;
            nodes.Add(node);
            return node;
		}

		private void OnNodeChanged(object sender, TreeViewEventArgs e)
		{
			this.OnNodeChanged();
		}

		/// <summary>
		/// BeforeSelect fires while SelectedNode is still the node being left. This saves the
		/// controls into that node's cache before the new node's values overwrite them.
		/// </summary>
		private void OnBeforeNodeChanged(object sender, TreeViewCancelEventArgs e)
		{
			this.FlushData();
		}

		/// <summary>
		/// Shared by the AfterSelect handler, the reset button and OnVisibleChanged.
		/// </summary>
		private void OnNodeChanged()
		{
			if(this._tree.SelectedNode == null)
				return;

			StyleCache cache = this._tree.SelectedNode.Tag as StyleCache;

			// A group node hides the whole panel, so no values are shown or edited for it.
			if (cache == null)
			{
				this._panelStyle.Visible = false;
				return;
			}

			TableItemStyle style = cache.Style;
			// Cleared while the controls are filled, because each assignment below raises
			// TextChanged, CheckedChanged or SelectedIndexChanged, which would otherwise notify
			// the editor.
			this._inUpdate = false;
			
			// The calendar node hides wrap and alignment because StyleCache.Apply carries only
			// colors and font back to the calendar.
			bool calendar = (cache.Source is C1WebCalendar);
			this._chkWrap.Visible = !calendar;
			this._lblAlignVert.Visible = !calendar;
			this._cmbAlignVert.Visible = !calendar;
			this._lblAlignHorz.Visible = !calendar;
			this._cmbAlignHorz.Visible = !calendar;
			this._lblAlign.Visible = !calendar;
			this._grpDiv.Visible = !calendar;

			// appearance and style properties
			this._cmbForeColor.Text = CalendarEditContext.GetColorDisplayName(style.ForeColor);
			this._cmbBackColor.Text = CalendarEditContext.GetColorDisplayName(style.BackColor);
	
			this._cmbAlignHorz.SelectedItem = style.HorizontalAlign;
			this._cmbAlignVert.SelectedItem = style.VerticalAlign;
			this._chkWrap.Checked = style.Wrap;

			// Font
			FontInfo font = style.Font;
			this._cmbFontName.Text = font.Name;
			// An explicit size shows as its unit text, e.g. "12pt". A named size shows as its enum
			// name, e.g. "Large".
			this._cmbFontSize.Text = (font.Size.Type == FontSize.AsUnit) ? font.Size.ToString() : font.Size.Type.ToString();
			this._chkBold.Checked = font.Bold;
			this._chkItalic.Checked = font.Italic;
			this._chkUnderline.Checked = font.Underline;
			this._chkStrikeout.Checked = font.Strikeout;
			this._chkOverline.Checked = font.Overline;
			
			this._inUpdate = true;
			this._panelStyle.Visible = true;
		}

		/// <summary>
		/// Writes the control values into the selected node's cached copy, not into the calendar.
		/// It is called before the selection moves and from UpdateData.
		/// </summary>
		private void FlushData()
		{
			if(this._tree.SelectedNode == null)
				return;

			StyleCache cache = this._tree.SelectedNode.Tag as StyleCache;
			if (cache == null)
				return;

			TableItemStyle style = cache.Style;

			// appearance and style properties
			style.ForeColor = CalendarEditContext.ParseColor(this._cmbForeColor.Text);
			style.BackColor = CalendarEditContext.ParseColor(this._cmbBackColor.Text);

			style.HorizontalAlign = (HorizontalAlign)this._cmbAlignHorz.SelectedItem;
			style.VerticalAlign	  = (VerticalAlign)this._cmbAlignVert.SelectedItem;
			// Each flag is assigned only when it differs, so a flag the user did not change is
			// left untouched in the style.
			if(style.Wrap != this._chkWrap.Checked)
				style.Wrap = this._chkWrap.Checked;

			// Font
			FontInfo font = style.Font;
			font.Name = this._cmbFontName.Text;
			if (font.Bold != this._chkBold.Checked)
				font.Bold = this._chkBold.Checked;
			if (font.Italic != this._chkItalic.Checked)
				font.Italic = this._chkItalic.Checked;
			if (font.Underline != this._chkUnderline.Checked)
				font.Underline = this._chkUnderline.Checked;
			if (font.Strikeout != this._chkStrikeout.Checked)
				font.Strikeout = this._chkStrikeout.Checked;
			if (font.Overline != this._chkOverline.Checked)
				font.Overline = this._chkOverline.Checked;
			// Text the FontUnit constructor rejects falls back to NotSet instead of ending the
			// flush with an exception.
			try
			{
				font.Size = new FontUnit(this._cmbFontSize.Text);
			}
			catch
			{
				font.Size = new FontUnit(FontSize.NotSet);
			}
		}

		/// <summary>
		/// Resets only the cached copy; the source changes on the next UpdateData. The controls are
		/// then reloaded, and the change is reported explicitly because OnNodeChanged suppresses
		/// notifications while it loads.
		/// </summary>
		private void OnResetButtonClick(object sender, System.EventArgs e)
		{
			StyleCache cache = this._tree.SelectedNode.Tag as StyleCache;
			if(cache == null)
				return;
			
			cache.Style.Reset();
			this.OnNodeChanged();
			this.OnValueChanged(sender, e);
		}

		private void OnButtonKeyPress(object sender, KeyPressEventArgs e)
		{
			if(Char.IsControl(e.KeyChar))
				return;
			if(e.KeyChar < '0' || e.KeyChar > '9')
				if(e.KeyChar.ToString() != 
					CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator)
				e.Handled = true;
		}
		#endregion

		/// <summary>
		/// Change events from every editing control end up here. While _inUpdate is false the code
		/// itself is loading values, so the editor is not told.
		/// </summary>
		private void OnValueChanged(object sender, System.EventArgs e)
		{
			if(!this._inUpdate)
				return;
			this._editor.OnValueUpdated(this);
		}

		private void OnForeColorButtonClick(object sender, System.EventArgs e)
		{
			string oldText = this._cmbForeColor.Text;
			// A null result or unchanged text counts as no change, which leaves the box and the
			// editor untouched.
			string newText = ColorBuilder.BuildColor(_calendar, this, oldText);
			if (newText != null && oldText != newText)
			{
				this._cmbForeColor.Text = newText;
				this.OnValueChanged(sender, e);
			}
		}

		private void OnBackColorButtonClick(object sender, System.EventArgs e)
		{
			string oldText = this._cmbBackColor.Text;
			// Same flow as the fore color button, applied to the back color box.
			string newText = ColorBuilder.BuildColor(_calendar, this, oldText);
			if (newText != null && oldText != newText)
			{
				this._cmbBackColor.Text = newText;
				this.OnValueChanged(sender, e);
			}
		}

		/// <summary>
		/// Return is routed to the focused button itself, since the accept button is cleared while
		/// it has focus.
		/// </summary>
		private void OnButtonKeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
				((Button)sender).PerformClick();
		}

		private void OnButtonGotFocus(object sender, EventArgs e)
		{
			// Without this, pressing Enter on the focused button would also trigger the dialog's
			// accept button.
			_editor.AcceptButton = null;
		}
		private void OnButtonLostFocus(object sender, EventArgs e)
		{
			// Restores the OK button as the dialog's accept button once focus leaves.
			_editor.AcceptButton = _editor.okButton;
		}
	}

	#region StyleCache
	/// <summary>
	/// Pairs a style source, either a CalendarItemStyle or the C1WebCalendar itself, with an
	/// editable copy in Style. Edits go to the copy, and Apply writes them back to the source.
	/// </summary>
	internal class StyleCache
	{
		internal object Source;

		internal CalendarItemStyle Style;

		internal StyleCache(object source)
		{
			this.Source = source;
			CalendarItemStyle s = source as CalendarItemStyle;
			if (s != null)
			{
                // The copy is created with the same owner as the source and then filled from it by
                // CopyFrom.
                this.Style = new CalendarItemStyle(s.owner);
				this.Style.CopyFrom(s);
			}
			else
			{
				C1WebCalendar cal = source as C1WebCalendar;
				if (cal != null)
				{
					// For the calendar only back color, fore color and font are copied; its other
					// properties are outside the cache.
					this.Style = new CalendarItemStyle(cal);
					this.Style.BackColor	  = cal.BackColor;
					this.Style.ForeColor	  = cal.ForeColor;
					this.Style.Font.CopyFrom(cal.Font);
				}
				else
					throw new Exception("StyleCache needs a CalendarItemStyle or C1WebCalendar initializer");
			}
		}
	
		internal void Apply()
		{
			CalendarItemStyle s = Source as CalendarItemStyle;
			if (s != null)
			{
				// Reset runs first so that the source ends up holding what the copy holds, without
				// leftovers from its earlier values.
				s.Reset();
				s.CopyFrom(this.Style);
			}
			else
			{
				C1WebCalendar cal = Source as C1WebCalendar;
				if (cal != null && this.Style != null)
				{
					// The calendar gets its colors and each font part assigned one by one onto its
					// own FontInfo.
					cal.BackColor	  = this.Style.BackColor;
					cal.ForeColor	  = this.Style.ForeColor;
					cal.Font.Bold	  = this.Style.Font.Bold;
					cal.Font.Italic	  = this.Style.Font.Italic;
					cal.Font.Overline = this.Style.Font.Overline;
					cal.Font.Strikeout = this.Style.Font.Strikeout;
					cal.Font.Underline = this.Style.Font.Underline;
					cal.Font.Names = this.Style.Font.Names;
					cal.Font.Size = this.Style.Font.Size;
				}
			}
		}
	}
	#endregion
}
