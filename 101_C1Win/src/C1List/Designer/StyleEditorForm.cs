/*
 * Provides design-time editing of a list control's style collection. GridStyleEditor opens
 * StyleEditorForm as a modal dialog, and the form edits the Style objects in the collection in
 * place. When it is built, the form snapshots each style's name, serialized attributes and one
 * image into images, and records the names of custom styles in baseNames. The toolbar adds and
 * deletes custom styles, and the property grid edits the selected one. Cancel, or closing the
 * window without OK or Cancel, removes custom styles whose names were not recorded and reapplies
 * the snapshot.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using System.ComponentModel;
using C1.Win.C1List.Design;
using C1.Win.C1List.ListBase;
using C1.Util.Localization;
using System.Windows.Forms.Design;
using System.Drawing.Design;

namespace C1.Win.C1List.Designer 
{
	/// <summary>
	/// UITypeEditor for C1List base class that runs StyleEditor form 
	/// </summary>
	internal class GridStyleEditor : UITypeEditor 
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public GridStyleEditor()
		{
		}

		/// <summary>
		/// Gets the editor style supported for this instance.
		/// </summary>
		/// <param name="context">The ITypeDescriptorContext that indicates the context in the collection from which this instance was called.</param>
		/// <returns>A UITypeEditorEditStyle indicating the editor style supported for this instance.</returns>
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) 
		{
			// Modal editing is offered only when there is an instance being edited.
			if (context == null || context.Instance == null)
				return base.GetEditStyle (context);
			else return UITypeEditorEditStyle.Modal;
		}

		/// <summary>
		/// Edits the specified value using the editor style provided by GetEditStyle.
		/// </summary>
		/// <param name="context">The ITypeDescriptorContext that indicates the context in the collection from which this instance was called.</param>
		/// <param name="provider">An IServiceProvider that this editor can use to obtain services.</param>
		/// <param name="value">A GridStyleCollection object that represents the value to edit.</param>
		/// <returns>The new value.</returns>
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value) 
		{
			if (context == null || context.Instance == null || provider == null)
				return value;

			IWindowsFormsEditorService service = (IWindowsFormsEditorService) 
				provider.GetService(typeof(IWindowsFormsEditorService));

			if (service == null) return value;

			// A value that is not a GridStyleCollection is returned unchanged, and no dialog is
			// shown.
			GridStyleCollection styles = value as GridStyleCollection;
			if (styles == null) return value;

			StyleEditorForm form = new StyleEditorForm(styles);
			DialogResult res = service.ShowDialog(form);

			// The dialog has already changed the collection in place, so OK only tells the
			// designer the component changed; the same collection is returned either way.
			if (res == DialogResult.OK) {
				context.OnComponentChanged();
			}
			return styles;
		}
	}

	/// <summary>
	/// Dialog for editing the styles of a list control.
	/// </summary>
	internal class StyleEditorForm : System.Windows.Forms.Form
	{
		private enum StyleKind { 
			None = 0,
			Background = 1,
			Foreground = 2,
		}

		/// <summary>
		/// Holds the state of one style when the dialog opened, so that Cancel can restore it.
		/// </summary>
		private struct StyleEntry 
		{
			internal System.Drawing.Image Picture;
			internal Style		Style;
			internal string		StyleName;
			internal string		StyleText;
			internal StyleKind	Kind;
		};

		private string styleString = String.Empty;

		private System.Windows.Forms.Panel panel;
		private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.ToolBar tb;
		private System.Windows.Forms.GroupBox gBox;
		private System.Windows.Forms.Label lblStyleName;
		/// <summary>
		/// Number of custom (non built-in) styles in the list; it drives whether Clear is enabled
		/// and where new-style numbering starts.
		/// </summary>
		private int coStyles = 0;
		private Style selectedStyle = null;
		private StyleEntry[] images = null;
		/// <summary>
		/// Set by the button handler so that OnClosing does not run the Cancel restore a second
		/// time.
		/// </summary>
		private bool closedByButton = false;

		/// <summary>
		/// Keys are the names of custom styles present at opening; a Hashtable Add throws on a
		/// duplicate name.
		/// </summary>
		private Hashtable baseNames = new Hashtable();
        private GridStyleCollection styles;
		private System.Windows.Forms.ImageList itb;
		private System.Windows.Forms.ToolBarButton iCategory;
		private System.Windows.Forms.ToolBarButton iHelp;
		private System.Windows.Forms.ToolBarButton iSeparator;
		private System.Windows.Forms.ToolBarButton iNew;
		private System.Windows.Forms.ToolBarButton iClear;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.PropertyGrid ppg;
		private System.Windows.Forms.ToolBarButton iDelete;
		private System.Windows.Forms.Label lblTextSample;
		private System.Windows.Forms.ListView lvStyles;

		/// <summary>
		/// Constructor.
		/// </summary>
		public StyleEditorForm(GridStyleCollection styles)
		{
			InitializeComponent();
			Localizer.Localize(this,components);

			this.styles = styles;
			ContextWrapper w = new ContextWrapper(styles.Owner.BaseControl);
			// Entries are indexed by the style's position in the collection.
			images = new StyleEntry[styles.Count];

			int index;
			foreach (Style s in styles) {
				if (!s.BuiltIn) {
					baseNames.Add(s.Name, s);
				}
				index = this.styles.IndexOf(s);
			
				images[index].Style = s;
				images[index].StyleName = s.Name;
				// The attribute text is what populateStyle reads back on Cancel.
				images[index].StyleText = w.buildString(s.Attributes);
				images[index].Kind = StyleKind.None;
				// Only one image is kept per entry: if a background image is set, any foreground
				// image is not recorded.
				if (s.BackgroundImage != null) {
					images[index].Kind = StyleKind.Background;
					images[index].Picture = s.BackgroundImage;
				} else if (s.ForegroundImage != null) {
					images[index].Kind = StyleKind.Foreground;
					images[index].Picture = s.ForegroundImage;
				}
			}
		}

		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{ 
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(StyleEditorForm));
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.gBox = new System.Windows.Forms.GroupBox();
			this.panel = new System.Windows.Forms.Panel();
			this.tb = new System.Windows.Forms.ToolBar();
			this.iCategory = new System.Windows.Forms.ToolBarButton();
			this.iHelp = new System.Windows.Forms.ToolBarButton();
			this.iSeparator = new System.Windows.Forms.ToolBarButton();
			this.iNew = new System.Windows.Forms.ToolBarButton();
			this.iDelete = new System.Windows.Forms.ToolBarButton();
			this.iClear = new System.Windows.Forms.ToolBarButton();
			this.lblStyleName = new System.Windows.Forms.Label();
			this.ppg = new System.Windows.Forms.PropertyGrid();
			this.itb = new System.Windows.Forms.ImageList(this.components);
			this.lvStyles = new System.Windows.Forms.ListView();
			this.lblTextSample = new System.Windows.Forms.Label();
			this.panel.SuspendLayout();
			this.SuspendLayout();
			// 
			// gBox
			// 
			this.gBox.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.gBox.Location = new System.Drawing.Point(0, 371);
			this.gBox.Name = "gBox";
			this.gBox.Size = new System.Drawing.Size(534, 2);
			this.gBox.TabIndex = 1;
			this.gBox.TabStop = false;
			// 
			// btnOK
			// 
			this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOK.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.btnOK.Location = new System.Drawing.Point(321, 4);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(97, 24);
			this.btnOK.TabIndex = 0;
			this.btnOK.Text = "&OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// lblStyleName
			// 
			this.lblStyleName.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.lblStyleName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, ((System.Drawing.FontStyle) (System.Drawing.FontStyle.Bold)));
			this.lblStyleName.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.lblStyleName.Location = new System.Drawing.Point(236, 32);
			this.lblStyleName.Name = "lblStyleName";
			this.lblStyleName.Size = new System.Drawing.Size(292, 19);
			this.lblStyleName.TabIndex = 7;
			this.lblStyleName.Text = "Current Style";
			// 
			// ppg
			// 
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
			this.ppg.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.ppg_PropertyValueChanged);
			// 
			// panel
			// 
			this.panel.Controls.AddRange(new System.Windows.Forms.Control[] {
																				this.btnOK,
																				this.btnCancel});
			this.panel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel.Location = new System.Drawing.Point(0, 373);
			this.panel.Name = "panel";
			this.panel.Size = new System.Drawing.Size(534, 32);
			this.panel.TabIndex = 0;
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.btnCancel.Location = new System.Drawing.Point(424, 4);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(98, 24);
			this.btnCancel.TabIndex = 0;
			this.btnCancel.Text = "&Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// tb
			// 
			this.tb.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			this.tb.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																				  this.iCategory,
																				  this.iHelp,
																				  this.iSeparator,
																				  this.iNew,
																				  this.iDelete,
																				  this.iClear});
			this.tb.ButtonSize = new System.Drawing.Size(22, 22);
			this.tb.DropDownArrows = true;
			this.tb.ImageList = this.itb;
			this.tb.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.tb.Name = "tb";
			this.tb.ShowToolTips = true;
			this.tb.Size = new System.Drawing.Size(534, 25);
			this.tb.TabIndex = 8;
			this.tb.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.tb_ButtonClick);
			// 
			// iCategory
			// 
			this.iCategory.ImageIndex = 1;
			this.iCategory.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.iCategory.ToolTipText = "Properties by category";
			// 
			// iHelp
			// 
			this.iHelp.ImageIndex = 5;
			this.iHelp.Pushed = true;
			this.iHelp.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.iHelp.ToolTipText = "Help show";
			// 
			// iSeparator
			// 
			this.iSeparator.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// iNew
			// 
			this.iNew.ImageIndex = 3;
			this.iNew.ToolTipText = "Add custom style";
			// 
			// iDelete
			// 
			this.iDelete.ImageIndex = 4;
			this.iDelete.ToolTipText = "Delete custom style";
			// 
			// iClear
			// 
			this.iClear.ImageIndex = 2;
			this.iClear.ToolTipText = "Clear all custom styles";
			// 
			// itb
			// 
			this.itb.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			this.itb.ImageSize = new System.Drawing.Size(16, 16);
			this.itb.ImageStream = ((System.Windows.Forms.ImageListStreamer) (resources.GetObject("itb.ImageStream")));
			this.itb.TransparentColor = System.Drawing.Color.Silver;
			// 
			// lvStyles
			// 
			this.lvStyles.Activation = System.Windows.Forms.ItemActivation.OneClick;
			this.lvStyles.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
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
			this.lvStyles.SelectedIndexChanged += new System.EventHandler(this.lvStyles_SelectedIndexChanged);
			// 
			// lblTextSample
			// 
			this.lblTextSample.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lblTextSample.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.lblTextSample.Location = new System.Drawing.Point(4, 316);
			this.lblTextSample.Name = "lblTextSample";
			this.lblTextSample.Size = new System.Drawing.Size(216, 48);
			this.lblTextSample.TabIndex = 13;
			this.lblTextSample.Paint += new System.Windows.Forms.PaintEventHandler(this.lblTextSample_Paint);
			// 
			// StyleEditorForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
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
			this.Icon = ((System.Drawing.Icon) (resources.GetObject("$this.Icon")));
			this.Name = "GridStyleEditorForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "C1List Style Editor";
			this.Load += new System.EventHandler(this.frmStyleEditor_Load);
			this.panel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		private void frmStyleEditor_Load(object sender, System.EventArgs e)
		{
			// The list is rebuilt so that item i corresponds to styles[i]; other handlers rely on
			// this shared index. Custom styles get image 3, the same image the New button uses.
			coStyles = 0;
			lvStyles.Items.Clear();
			for (int i = 0; i < styles.Count; i++)
			{
				int imgIndex = 0;
				Style curStyle = styles[i];

				if (!curStyle.BuiltIn) {
					imgIndex = 3;
					coStyles++;
				}
				ListViewItem lvi = new ListViewItem(curStyle.Name, imgIndex);
				lvStyles.Items.Add(lvi);
			}

			// Assumes the collection holds at least one style.
			lvStyles.Items[0].Selected = true;
			selectedStyle = styles[0];
			InterfaceDublicate();
		}
		private void lvStyles_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// With no single item selected, the property grid is cleared and the buttons are left
			// as they were.
			selectedStyle = null;
			if (lvStyles.SelectedItems.Count == 1) {
				int index = lvStyles.SelectedItems[0].Index;
				selectedStyle = styles[index];
			}
			StyleToPPG();
			
			if (selectedStyle != null) InterfaceDublicate();
		}
		/// <summary>
		/// Requires selectedStyle to be non-null. Delete is enabled only for a custom style, and
		/// Clear only while at least one custom style exists.
		/// </summary>
		private void InterfaceDublicate()
		{
			bool enable = !selectedStyle.BuiltIn;
			iDelete.Enabled = enable;

			enable = (coStyles > 0);
			iClear.Enabled = enable;
		}
		private void StyleToPPG()
		{
			ppg.SelectedObject = selectedStyle;
			lblStyleName.Text = (selectedStyle != null) ? selectedStyle.Name : "";
			if (selectedStyle != null) 
			{
				int index = styles.IndexOf(selectedStyle);
				lblTextSample.Invalidate();
			}
		}

		private void tb_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			// After any button, the grid, the name label and the enabled state of the buttons are
			// refreshed.
			DoButton(e.Button);

			StyleToPPG();
			if (selectedStyle != null) InterfaceDublicate();
			ppg.Refresh();
		}
		private void DoButton(ToolBarButton tbutton)
		{
			if (tbutton == iCategory) ppg.PropertySort = tbutton.Pushed ? PropertySort.Categorized : PropertySort.Alphabetical;
			else if (tbutton == iHelp) ppg.HelpVisible = tbutton.Pushed;
			else if (tbutton == iNew) 
			{	//new style
				// Numbering starts after the current custom count, and a failed Add moves on to
				// the next number. Example: with 2 custom styles it tries "Custom Style 3", and if
				// Add throws it tries "Custom Style 4".
				int currIndex = coStyles;
				// The new style is constructed from the currently selected style.
				Style style = new Style(selectedStyle);
				while (true) {
					try {
						style.Name = Localizer.GetString("Custom Style") + " " + ++currIndex;
						this.styles.Add(style);
					} catch { continue; }
					break;
				}

				ListViewItem item = new ListViewItem(style.Name, 3);
				lvStyles.Items.Add(item);
				coStyles ++;
				
			} else if (tbutton == iDelete) DoDeleteStyle(this.selectedStyle);	
			else if (tbutton == iClear) DoDeleteStyle(null); 
		}

		/// <summary>
		/// Walks from the end and stops at the first built-in style, so only the custom styles
		/// after the last built-in one are checked.
		/// </summary>
		private void CorrectStyles()
		{
			//remove custom styles that did not exist when the editor was opened
			for(int i = styles.Count - 1; i > -1; i -- )
			{
				Style style = styles[i];
				if (style.BuiltIn) break;

				if (!baseNames.Contains(style.Name))
					this.DoDeleteStyle(style);
			}
		}

		private void DoDeleteStyle(Style styleToDelete)
		{
			// Walks backward so that RemoveAt never shifts an index that is still to be visited. A
			// null argument deletes every custom style after the last built-in one.
			for(int i = styles.Count - 1; i > -1; i -- )
			{
				Style style = styles[i];
				if (style.BuiltIn) break;

				if (styleToDelete == null || style== styleToDelete)
				{
					coStyles --;
					try {
						// If the typed RemoveAt throws, the removal is retried through the
						// CollectionBase RemoveAt.
						this.styles.RemoveAt(i);
					} catch { ((CollectionBase)this.styles).RemoveAt(i); } 
			
					if (lvStyles != null) {
						// The list item is removed at the same index, and the item before it is
						// selected; a built-in style precedes the custom ones.
						lvStyles.Items.RemoveAt(i);//correct list
						lvStyles.Items[i-1].Selected = true;
					}
					// When the selected style is deleted, the selection moves to the style just
					// before it.
					if (styleToDelete == selectedStyle)	selectedStyle = this.styles[i-1];
				}
			}
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			closedByButton = true;
			// OK and Cancel share this handler. Cancel first drops the added custom styles, then
			// restores every snapshot entry by name.
			if (sender == this.btnCancel) {
				this.DialogResult = DialogResult.Cancel;
				this.CorrectStyles();
				
				//now update stored styles
				Frame frame = styles[0].Owner;
				ContextWrapper wrapper = new ContextWrapper(frame.BaseControl);
				Style currStyle;
				foreach (StyleEntry info in images)
				{
					// Entries are looked up by their saved name, so a style renamed during editing
					// is not found under that name.
					currStyle = this.styles[info.StyleName];
					if (currStyle == null) {
						currStyle = info.Style;
						currStyle.Name = info.StyleName;
						this.styles.Add(currStyle);
						// A style missing by name is re-added under its saved name, and then
						// BuildAllStyles is called for that name.
						wrapper.m_ctx.BuildAllStyles(info.StyleName);
					}

					// Built-in styles are reset before the saved attribute text is applied again.
					if (currStyle.BuiltIn) currStyle.Reset();
					wrapper.populateStyle(info.StyleName, info.StyleText);
					if (info.Kind != StyleKind.None) 
					{
						if (info.Kind == StyleKind.Background)
							currStyle.BackgroundImage = info.Picture;
						else if (info.Kind == StyleKind.Foreground)
							currStyle.ForegroundImage = info.Picture;
					}
				}
				// Repaints the owning frame so that the restored styles show.
				frame.Invalidate(true);
			} else this.DialogResult = DialogResult.OK;

			Close();
		}

		protected override void OnClosing(CancelEventArgs e)
		{
			// Closing the window without OK or Cancel restores the styles as Cancel does.
			if (!closedByButton && !e.Cancel && this.DialogResult != DialogResult.OK)
				btnOK_Click(this.btnCancel, EventArgs.Empty);
			base.OnClosing(e);
		}

		private void lblTextSample_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// The sample label previews fixed text drawn with the selected style.
			if (selectedStyle != null)
				selectedStyle.DrawTextDefault(e.Graphics, e.ClipRectangle, "ABCYXZ abcxyz");
		}

		private void ppg_PropertyValueChanged(object s, System.Windows.Forms.PropertyValueChangedEventArgs e)
		{ 
			if (selectedStyle != null) {
				// A rename through the grid shows up as a mismatch with the label, and the list
				// item at the style's index is renamed to match.
				if (selectedStyle.Name != lblStyleName.Text) 
				{
					lblStyleName.Text = selectedStyle.Name;

					int index = this.styles.IndexOf(selectedStyle);
					lvStyles.Items[index].Text = selectedStyle.Name;
				}
				lblTextSample.Invalidate();
			}
		}
	}
}
