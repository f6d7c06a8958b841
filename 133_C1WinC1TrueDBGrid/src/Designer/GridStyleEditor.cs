/*
 * Lets a designer edit a grid's style collection in a modal dialog. GridStyleEditor opens
 * GridStyleEditorForm through the editor service and reports a component change when the dialog
 * returns OK. The form snapshots every style when it is built: its name, its serialized body and
 * at most one image. It also records which non-built-in styles already existed. The list view
 * mirrors m_styles index for index, and the property grid edits the selected style live. Cancel
 * deletes styles added in the session and rebuilds the originals from the snapshot, while OK keeps
 * the live edits.
 */
namespace C1.Win.C1TrueDBGrid.Designer
{
	using System;
	using System.Windows.Forms;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.Drawing.Design;
	using System.Drawing;
	using System.Windows.Forms.Design;
	using C1.Win.C1TrueDBGrid;

	#region GridStyleEditor

	internal class GridStyleEditor : UITypeEditor
	{
		#region Fields

		public GridStyleEditor() : base()
		{
		}
		#endregion

		#region Public Methods

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			// Without an instance the base result is returned, which for UITypeEditor is None, so
			// no editor button is offered.
			if (context == null || context.Instance == null)
				return base.GetEditStyle(context);
			return UITypeEditorEditStyle.Modal;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (context == null || context.Instance == null || provider == null)
				return value;

			IWindowsFormsEditorService edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			if (edSvc == null)
				return value;

			GridStyleCollection styles = value as GridStyleCollection;
			if (styles == null)
				return value;

			GridStyleEditorForm dlg = new GridStyleEditorForm(styles);
			// The dialog edits the collection in place, so the same object is returned either way;
			// only OK raises the change notification, and Cancel restores the originals inside the
			// form.
			if (edSvc.ShowDialog(dlg) == DialogResult.OK)
				context.OnComponentChanged();

			return styles;
		}
		#endregion
	}
	#endregion

	#region GridStyleEditorForm
	internal class GridStyleEditorForm : System.Windows.Forms.Form
	{
	
		#region Fields
		private System.Windows.Forms.Panel panel;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.ToolBar tb;
		private System.Windows.Forms.GroupBox gBox;
		private System.Windows.Forms.Label lblStyleName;
		/// <summary>
		/// Number of non-built-in styles currently listed; it enables tbClear and seeds the number
		/// in new style names.
		/// </summary>
		private int			m_nCustomCount;
		private Style m_styleCurrent;
		private string m_stylesUndo = string.Empty;

		/// <summary>
		/// Snapshot of one style taken when the dialog opens, used by Cancel to rebuild it; when
		/// both images are set, only the background image is kept.
		/// </summary>
		struct KeepStyle
		{
			internal System.Drawing.Image				m_img ;
			internal Style								m_style ;
			internal string								m_sName;
			internal string								m_sBody;
			internal StyleImageEnum						m_StyleImage;
		};

		enum StyleImageEnum
		{
			None,
			Background,
			Foreground
		};

		KeepStyle[]			m_aKeepStyles ;
		private GridStyleCollection m_styles;
		private System.Windows.Forms.ImageList itb;
		private System.Windows.Forms.ToolBarButton tbCategorized;
		private System.Windows.Forms.ToolBarButton tbHelp;
		private System.Windows.Forms.ToolBarButton tbSep;
		private System.Windows.Forms.ToolBarButton tbAdd;
		private System.Windows.Forms.ToolBarButton tbClear;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.PropertyGrid ppg;
		private System.Windows.Forms.ToolBarButton tbDelete;
		private System.Windows.Forms.Label lblTextSample;
		private System.Windows.Forms.ListView lvStyles;
		/// <summary>
		/// Custom styles that existed before the dialog opened, keyed by name; ClearNewStyles
		/// spares these on Cancel.
		/// </summary>
		private System.Collections.Hashtable _userCreatedStyles = new System.Collections.Hashtable();
		#endregion
		#region Construction and Destruction
		public GridStyleEditorForm(GridStyleCollection styles)
		{
			InitializeComponent();
			C1.Util.Localization.C1Localizer.LocalizeForm(this, components);
			m_styles = styles;
			
			C1.Win.C1TrueDBGrid.Design.ContextWrapper designerUtil = new C1.Win.C1TrueDBGrid.Design.ContextWrapper(styles.m_owner.m_styles);
			// Indexed by collection position, so entry i matches m_styles[i] as it was at open
			// time.
			m_aKeepStyles = new KeepStyle[styles.Count]; 
			foreach(Style curStyle in styles)
			{
				if (!curStyle._isBuiltIn)
					_userCreatedStyles.Add(curStyle.Name, curStyle);

				int nIndex = m_styles.IndexOf(curStyle);
				m_aKeepStyles[nIndex].m_style = curStyle;
				m_aKeepStyles[nIndex].m_sName = curStyle.Name;
				// The serialized body is fed back through populateStyle on Cancel.
				m_aKeepStyles[nIndex].m_sBody = designerUtil.BuildString(curStyle.m_style);
				m_aKeepStyles[nIndex].m_StyleImage = StyleImageEnum.None;
				if (curStyle.BackgroundImage != null)
				{
					m_aKeepStyles[nIndex].m_StyleImage = StyleImageEnum.Background;
					m_aKeepStyles[nIndex].m_img = curStyle.BackgroundImage;
				}else if (curStyle.ForegroundImage != null)
				{
					m_aKeepStyles[nIndex].m_StyleImage = StyleImageEnum.Foreground;
					m_aKeepStyles[nIndex].m_img = curStyle.ForegroundImage;
				}
			}
		}

		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}
		#endregion

		#region Private Methods
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(GridStyleEditorForm));
			this.gBox = new System.Windows.Forms.GroupBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.tb = new System.Windows.Forms.ToolBar();
			this.lblStyleName = new System.Windows.Forms.Label();
			this.ppg = new System.Windows.Forms.PropertyGrid();
			this.panel = new System.Windows.Forms.Panel();
			this.tbCategorized = new System.Windows.Forms.ToolBarButton();
			this.tbHelp = new System.Windows.Forms.ToolBarButton();
			this.tbSep = new System.Windows.Forms.ToolBarButton();
			this.tbAdd = new System.Windows.Forms.ToolBarButton();
			this.tbDelete = new System.Windows.Forms.ToolBarButton();
			this.tbClear = new System.Windows.Forms.ToolBarButton();
			this.itb = new System.Windows.Forms.ImageList(this.components);
			this.lvStyles = new System.Windows.Forms.ListView();
			this.lblTextSample = new System.Windows.Forms.Label();
			this.panel.SuspendLayout();
			this.SuspendLayout();
			this.gBox.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.gBox.Location = new System.Drawing.Point(0, 371);
			this.gBox.Name = "gBox";
			this.gBox.Size = new System.Drawing.Size(534, 2);
			this.gBox.TabIndex = 1;
			this.gBox.TabStop = false;
			this.btnOK.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.btnOK.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.btnOK.Location = new System.Drawing.Point(321, 4);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(97, 24);
			this.btnOK.TabIndex = 0;
			this.btnOK.Text = "&OK";
			this.btnOK.Click += new System.EventHandler(btnClose_Click);
			this.lblStyleName.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.lblStyleName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, ((System.Drawing.FontStyle.Bold)));
			this.lblStyleName.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.lblStyleName.Location = new System.Drawing.Point(236, 32);
			this.lblStyleName.Name = "lblStyleName";
			this.lblStyleName.Size = new System.Drawing.Size(292, 19);
			this.lblStyleName.TabIndex = 7;
			this.lblStyleName.Text = "Current Style";
			this.ppg.CommandsVisibleIfAvailable = true;
			this.ppg.LargeButtons = false;
			this.ppg.LineColor = System.Drawing.SystemColors.ScrollBar;
			this.ppg.Location = new System.Drawing.Point(224, 52);
			this.ppg.Name = "ppg";
			this.ppg.PropertySort = System.Windows.Forms.PropertySort.Alphabetical;
			this.ppg.Size = new System.Drawing.Size(308, 312);
			this.ppg.TabIndex = 6;
			this.ppg.Text = "PropertyGrid";
			this.ppg.ToolbarVisible = false;
			this.ppg.ViewBackColor = System.Drawing.SystemColors.Window;
			this.ppg.ViewForeColor = System.Drawing.SystemColors.WindowText;
			this.ppg.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(ppg_PropertyValueChanged);
			this.panel.Controls.AddRange(new System.Windows.Forms.Control[] {
																																				 this.btnOK,
																																				 this.btnCancel});
			this.panel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel.Location = new System.Drawing.Point(0, 373);
			this.panel.Name = "panel";
			this.panel.Size = new System.Drawing.Size(534, 32);
			this.panel.TabIndex = 0;
			this.btnCancel.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.btnCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.btnCancel.Location = new System.Drawing.Point(424, 4);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(98, 24);
			this.btnCancel.TabIndex = 0;
			this.btnCancel.Text = "&Cancel";
			this.btnCancel.Click += new System.EventHandler(btnClose_Click);
			this.tb.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			this.tb.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																																					this.tbCategorized,
																																					this.tbHelp,
																																					this.tbSep,
																																					this.tbAdd,
																																					this.tbDelete,
																																					this.tbClear});
			this.tb.ButtonSize = new System.Drawing.Size(22, 22);
			this.tb.DropDownArrows = true;
			this.tb.ImageList = this.itb;
			this.tb.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.tb.Name = "tb";
			this.tb.ShowToolTips = true;
			this.tb.Size = new System.Drawing.Size(534, 25);
			this.tb.TabIndex = 8;
			this.tb.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(toolBar_ButtonClick);
			this.tbCategorized.ImageIndex = 1;
			this.tbCategorized.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.tbCategorized.ToolTipText = "Properties by category";
			this.tbHelp.ImageIndex = 5;
			this.tbHelp.Pushed = true;
			this.tbHelp.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.tbHelp.ToolTipText = "Help show";
			this.tbSep.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			this.tbAdd.ImageIndex = 3;
			this.tbAdd.ToolTipText = "Add custom style";
			this.tbDelete.ImageIndex = 4;
			this.tbDelete.ToolTipText = "Delete custom style";
			this.tbClear.ImageIndex = 2;
			this.tbClear.ToolTipText = "Clear all custom styles";
			this.itb.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			this.itb.ImageSize = new System.Drawing.Size(16, 16);
			this.itb.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("itb.ImageStream")));
			this.itb.TransparentColor = System.Drawing.Color.Silver;
			this.lvStyles.Activation = System.Windows.Forms.ItemActivation.OneClick;
			this.lvStyles.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f);
			this.lvStyles.FullRowSelect = true;
			this.lvStyles.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.lvStyles.LabelEdit = true;
			this.lvStyles.Location = new System.Drawing.Point(0, 28);
			this.lvStyles.MultiSelect = false;
			this.lvStyles.Name = "lvStyles";
			this.lvStyles.Size = new System.Drawing.Size(220, 284);
			this.lvStyles.SmallImageList = this.itb;
			this.lvStyles.StateImageList = this.itb;
			this.lvStyles.TabIndex = 9;
			this.lvStyles.View = System.Windows.Forms.View.List;
			this.lvStyles.SelectedIndexChanged += new System.EventHandler(lvStyles_SelChange);

			this.lblTextSample.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lblTextSample.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.lblTextSample.Location = new System.Drawing.Point(4, 316);
			this.lblTextSample.Name = "lblTextSample";
			this.lblTextSample.Size = new System.Drawing.Size(216, 48);
			this.lblTextSample.TabIndex = 13;
			this.lblTextSample.Paint += new System.Windows.Forms.PaintEventHandler(this.lblTextSample_Paint);
			this.ClientSize = new System.Drawing.Size(534, 405);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																																 this.lblTextSample,
																																 this.lvStyles,
																																 this.tb,
																																 this.lblStyleName,
																																 this.ppg,
																																 this.gBox,
																																 this.panel});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "GridStyleEditorForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "C1TrueDBGrid Style Editor";
			this.Load += new System.EventHandler(this.GridStyleEditorForm_Load);
			this.panel.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		private void GridStyleEditorForm_Load(object sender, EventArgs e)
		{
			// The counter is rebuilt from scratch, and list item i is added for m_styles[i]; later
			// handlers rely on that index match.
			m_nCustomCount = 0;
			this.lvStyles.Items.Clear();
			for(int i=0; i<this.m_styles.Count; i++)
			{
				int nImage = 0; // item image index

				// Is style custom or built-in?
				Style curStyle = this.m_styles[i];
				if (!curStyle._isBuiltIn)
				{
					nImage = 3; // yes, use known icon
					this.m_nCustomCount++;
				}

				// add style list view item
				System.Windows.Forms.ListViewItem lvItem = new System.Windows.Forms.ListViewItem(curStyle.Name, nImage);
				this.lvStyles.Items.Add(lvItem);
			}
			// select first item
			this.lvStyles.Items[0].Selected = true;
			// Assumes the collection holds at least one style; the first one becomes the property
			// grid's object.
			this.m_styleCurrent = m_styles[0];
			EnabledButtons();
		}

		private void lvStyles_SelChange(object sender, EventArgs e)
		{
			// return if no SelectedItems
			if (this.lvStyles.SelectedItems.Count == 0)
				return;

			// get currnet SelectedItem
			m_styleCurrent = null;
			// MultiSelect is off, so only one item can be selected; otherwise m_styleCurrent stays
			// null and the property grid is cleared.
			if (this.lvStyles.SelectedItems.Count == 1)
			{
				int nIndex = this.lvStyles.SelectedItems[0].Index;
				m_styleCurrent = m_styles[nIndex];
			}

			// update
			this.UpdateSelection();

			// enabled tool buttons
			if (m_styleCurrent != null)
				this.EnabledButtons();
		}

		private void EnabledButtons()
		{
			// Delete applies only when the current style is custom, and Clear is enabled while any
			// custom style remains.
			bool bEnabled = !m_styleCurrent._isBuiltIn;
			this.tbDelete.Enabled = bEnabled;
			bEnabled = (m_nCustomCount > 0);
			this.tbClear.Enabled = bEnabled;
		}

		private void UpdateSelection()
		{
			// set current style into grid
			this.ppg.SelectedObject = m_styleCurrent;

			// show style name
			this.lblStyleName.Text = (m_styleCurrent == null ? "" : m_styleCurrent.Name);

			// show sample
			if (m_styleCurrent != null)
			{
				this.m_styles.IndexOf(m_styleCurrent);
				this.lblTextSample.Invalidate();
			}
		}

		private void toolBar_ButtonClick(object sender, ToolBarButtonClickEventArgs e) 
		{
			// process button
			this.HandleButton(e.Button);
			// update...
			this.UpdateSelection();
			// enabled some buttons from toolbar
			this.EnabledButtons();
			// refresh
			this.ppg.Refresh();
		}

		private void HandleButton(ToolBarButton btn)
		{
			if (btn == tbCategorized) 
			{
				// tbCategorized and tbHelp are toggle buttons; their Pushed state picks the sort
				// order and whether help is shown.
				this.ppg.PropertySort = btn.Pushed ?
					PropertySort.Categorized : PropertySort.Alphabetical;
			}
			else if (btn == this.tbHelp)
				this.ppg.HelpVisible = btn.Pushed;
			else if (btn == this.tbAdd)
			{
				// The new style copies the current one. Its name uses the localized prefix and a
				// number starting at the custom count plus one. If Add throws, the loop retries
				// with the next number; for example, with two custom styles it tries 3, then 4.
				int nCustomCount = this.m_nCustomCount;
				Style configStyle = new Style(m_styleCurrent);
				while(true)
				{
					try
					{
						configStyle.Name = $"{C1.Util.Localization.C1Localizer.GetString("Custom Style")} {++nCustomCount}";
						m_styles.Add(configStyle);
					}
					catch
					{
						continue;
					}
					break;
				}
	
				// add new item into list style names
				System.Windows.Forms.ListViewItem lvItem = new System.Windows.Forms.ListViewItem(configStyle.Name, 3);
				this.lvStyles.Items.Add(lvItem);
				this.m_nCustomCount++;
			}
			else if (btn == this.tbDelete)
			{
				ClearStyle(m_styleCurrent);
			}
			else if (btn == this.tbClear)
			{
				ClearStyle(null);
			}
		}

		private void ClearNewStyles()
		{
			// traverse collection in reverse order
			for(int idx = this.m_styles.Count - 1; idx >= 0; idx--)
			{
				// Walks from the end and stops at the first built-in style. It removes only custom
				// styles whose names were not in the collection when the dialog opened.
				Style style = this.m_styles[idx];
				if (style._isBuiltIn)
					break;

				if (!_userCreatedStyles.Contains(style.Name))
					ClearStyle(style);
			}
		}

		/// <summary>
		/// A null argument removes every custom style; otherwise only the matching one. The reverse
		/// walk keeps the indexes of items not yet visited valid after each RemoveAt, and it relies
		/// on custom styles following the built-ins.
		/// </summary>
		private void ClearStyle(Style style)
		{
			// We remove custom style, so traverse collection in reverse order
			for(int idx = this.m_styles.Count - 1; idx >= 0; idx--)
			{
				// get current style
				Style curStyle = this.m_styles[idx];

				// Builtins styles are contiguous and at the top of the list,
				// So if we try to delete a builtin style, exit loop
				// (shouldn't ever get here)
				if (curStyle._isBuiltIn)
					break;

				// Is current style to delete
				if (style == null || curStyle == style)
				{
					this.m_nCustomCount--;
					try
					{
						// If the collection's own RemoveAt throws, the base
						// CollectionBase.RemoveAt is called directly on the same index.
						this.m_styles.RemoveAt(idx);
					}
					catch
					{
						((System.Collections.CollectionBase)this.m_styles).RemoveAt(idx);
					}

					// remove from list style names
					if (this.lvStyles != null)
					{
						// The list view is kept in step by removing the same index and selecting
						// the item before it.
						this.lvStyles.Items.RemoveAt(idx);
						this.lvStyles.Items[idx-1].Selected = true;
					}

					// Reset current Style
					if (style == this.m_styleCurrent)
						this.m_styleCurrent = this.m_styles[idx-1];
				}
			}
		}

		private void btnClose_Click(object sender, System.EventArgs e)
		{
			if (sender == this.btnCancel)
			{
				// dialog box
				this.DialogResult = DialogResult.Cancel;
				// Styles added in this session are removed first, and each snapshot is then
				// restored by name. A snapshot whose style was deleted during the session is
				// re-added under its original name and registered with the wrapper's context
				// before its body is repopulated.
				this.ClearNewStyles();

				C1.Win.C1TrueDBGrid.BaseGrid.Frame frame = this.m_styles[0].m_owner;
				C1.Win.C1TrueDBGrid.Design.ContextWrapper designerUtil = new C1.Win.C1TrueDBGrid.Design.ContextWrapper(frame.m_styles);
				foreach(KeepStyle keepStyle in m_aKeepStyles)
				{
					Style senStyle = this.m_styles[keepStyle.m_sName];
					if (senStyle == null)
					{
						senStyle = keepStyle.m_style;
						senStyle.Name = keepStyle.m_sName;
						m_styles.Add(senStyle);						
						designerUtil.m_ctx.AddStyle(keepStyle.m_sName);
					}

					// Reset all values to default
					if (senStyle._isBuiltIn)
						senStyle.Reset();

					// Populate original values
					designerUtil.populateStyle(keepStyle.m_sName, keepStyle.m_sBody);

					// Images are restored separately from the body text, using the kind recorded
					// at open time.
					if (keepStyle.m_StyleImage != StyleImageEnum.None)
						if (keepStyle.m_StyleImage == StyleImageEnum.Background)
							senStyle.BackgroundImage = keepStyle.m_img;
						else if (keepStyle.m_StyleImage == StyleImageEnum.Foreground)
							senStyle.ForegroundImage = keepStyle.m_img;
				}
				// Redraws the owning frame and its children so the restored styles show.
				frame.Invalidate(true);
			}
			else
				this.DialogResult = DialogResult.OK;

			this.Close();
		}
		
		private void lblTextSample_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			if (m_styleCurrent != null)
				m_styleCurrent.Draw(e.Graphics, e.ClipRectangle, "ABCYXZ abcxyz");
		}

		private void ppg_PropertyValueChanged(object sender, System.Windows.Forms.PropertyValueChangedEventArgs e)
		{
			if (m_styleCurrent != null)
			{
				// Alpha is clamped to 0..255 after an edit: 300 becomes 255 and -5 becomes 0.
				if (e.ChangedItem.Label == "Alpha")
				{
					int n = (int) e.ChangedItem.Value;
					if (n > 255)
					{
						m_styleCurrent.Alpha = 255;
						this.ppg.Invalidate();
					}

					if (n < 0)
					{
						m_styleCurrent.Alpha = 0;
						this.ppg.Invalidate();
					}
				}

				// A rename made through the property grid shows up here, and the list item at the
				// same index is renamed to match.
				if (m_styleCurrent.Name != this.lblStyleName.Text)
				{
					this.lblStyleName.Text = m_styleCurrent.Name;
					int nIndex = m_styles.IndexOf(m_styleCurrent);
					this.lvStyles.Items[nIndex].Text = this.m_styleCurrent.Name;
				}

				this.lblTextSample.Invalidate();
			}
		}
		#endregion
	}
	#endregion
}
