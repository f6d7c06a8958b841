/*
 * Base user control for one schema item editor, shown in a tab of the main form. It owns a tab
 * page that points back to it, a two-tab status bar that switches between a design panel and a
 * preview panel, and the schema object being edited. Derived designers put their editors into
 * panelDesign and panelPreview and override SchemaObject and RefreshObjectInfo. AllowPreview
 * decides whether the status bar and the preview tab can be used.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Data.SchemaObjects;
using C1.Data.Design;
using C1.Data.Designer.Common;

namespace C1.Data.Designer.Gui
{
	/// <summary>
	/// Summary description for BaseControl.
	/// </summary>
	public class SchemaItemDesignerBaseCtrl : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Tag is set to this control in the constructor, so code holding the tab page can reach
		/// its designer.
		/// </summary>
		internal System.Windows.Forms.TabPage		mTabPage = new TabPage();

		private TabStatusBar	mStatusBar = new C1.Data.Designer.Common.TabStatusBar();

		private object			mCurrentTable = null;
		/// <summary>
		/// Flag that derived designers clear while they rebuild their contents.
		/// </summary>
		private bool			mInitDone = false;

		protected internal System.Windows.Forms.Panel panelDesign;
		protected internal System.Windows.Forms.Panel panelPreview;
		private bool			mAllowPreview = false;
		// For IDE Design
		public SchemaItemDesignerBaseCtrl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			mTabPage.Tag = this;

			mStatusBar.Parent = this;
			mStatusBar.TabChanged += new EventHandler(EditorViewChanged);
			// Tab index 0 is the design view and index 1 the preview view; EditorViewChanged and
			// EditorMode depend on this order.
			mStatusBar.Tabs = new string[] { Consts.sdDesignText, Consts.sdPreviewText};
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.panelDesign = new System.Windows.Forms.Panel();
			this.panelPreview = new System.Windows.Forms.Panel();
			this.SuspendLayout();
			// 
			// panelDesign
			// 
			this.panelDesign.Location = new System.Drawing.Point(8, 8);
			this.panelDesign.Name = "panelDesign";
			this.panelDesign.Size = new System.Drawing.Size(288, 328);
			this.panelDesign.TabIndex = 0;
			// 
			// panelPreview
			// 
			this.panelPreview.Location = new System.Drawing.Point(304, 8);
			this.panelPreview.Name = "panelPreview";
			this.panelPreview.Size = new System.Drawing.Size(288, 328);
			this.panelPreview.TabIndex = 1;
			this.panelPreview.Visible = false;
			// 
			// SchemaItemDesignerBaseCtrl
			// 
			this.Controls.Add(this.panelPreview);
			this.Controls.Add(this.panelDesign);
			this.Name = "SchemaItemDesignerBaseCtrl";
			this.Size = new System.Drawing.Size(600, 368);
			this.Enter += new System.EventHandler(this.SchemaItemDesignerBaseCtrl_Enter);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ControlKeyDown);
			this.ResumeLayout(false);

		}
		#endregion
		public virtual void RefreshObjectInfo()
		{
			RefreshObjectInfo(false);
		}

		public virtual void RefreshObjectInfo(bool captionOnly)
		{
			if(mCurrentTable != null && mTabPage != null)
			{
				// The caption is "name - type" for the current object; nothing changes when no
				// object is set.
				mTabPage.Text = Consts.SchemaObjectNameCaption(mCurrentTable) + " - " + Consts.SchemaObjectTypeCaption(mCurrentTable);
			}
		}

		internal void ShowInMainForm()
		{
			if(MainForm.Instance != null)
			{
				MainForm.Instance.clientTabs.Visible = true;
				MainForm.Instance.closeTabButton.Enabled = true;
				// The shared host panel holds one designer at a time, so any other designer is
				// removed first.
				MainForm.Instance.itemDesignerParent.Controls.Clear();
				this.Parent = MainForm.Instance.itemDesignerParent;
				this.Dock = DockStyle.Fill;
				if(!this.Visible)
					this.Visible = true;
				// The tab page is added only once, so showing the same designer again just selects
				// its tab.
				if(MainForm.Instance.clientTabs.TabPages.IndexOf(this.mTabPage) == -1)
				{
					MainForm.Instance.clientTabs.TabPages.Add(mTabPage);
				}
				MainForm.Instance.clientTabs.SelectedTab = this.mTabPage;
			}
		}

		private void SchemaItemDesignerBaseCtrl_Enter(object sender, System.EventArgs e)
		{
			// Entering the control shows its object in the main form's description control.
			if(MainForm.Instance != null)              
				MainForm.Instance.DescriptionCtrl.SelectedObject =mCurrentTable;
		}

		protected internal virtual void EditorViewChanged(object sender, System.EventArgs e)
		{
			if(mStatusBar.SelectedTabIndex == 0)
			{
				this.panelPreview.Visible = false;
				panelDesign.Anchor = AnchorStyles.Top | AnchorStyles.Bottom |
					AnchorStyles.Left | AnchorStyles.Right;
				panelDesign.Left = 0;
				panelDesign.Top = 0;
				panelDesign.Width = this.Width;
				// The status bar height is subtracted only when preview is allowed. For example, a
				// 368-pixel-high control with a 20-pixel bar gives a 348-pixel panel; without
				// preview the panel gets the full 368.
				panelDesign.Height = this.Height - (mAllowPreview ? (int)mStatusBar.Height : 0);
				panelDesign.Visible = true;
				panelDesign.Focus();
			}
			else
			{
				this.panelDesign.Visible = false;
				panelPreview.Anchor = AnchorStyles.Top | AnchorStyles.Bottom |
					AnchorStyles.Left | AnchorStyles.Right;
				panelPreview.Left = 0;
				panelPreview.Top = 0;
				panelPreview.Width = this.Width;
				panelPreview.Height = this.Height - (mAllowPreview?(int)mStatusBar.Height:0);
				panelPreview.Visible = true;
				panelPreview.Focus();
			}
		}
		
		private void ControlKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.F5)
			{
				// Shift+F5 switches to the design view and F5 alone to the preview.
				if (e.Shift)
					EditorMode = EditorModeKind.Default2;
				else				
					EditorMode = EditorModeKind.Both;
			}
		}

		public bool InitDone
		{
			get{return mInitDone;}
			set{mInitDone = value;}
		}

		internal TabPage TabPage
		{
			get{return mTabPage;}
		}

		#region Properties
		public virtual object SchemaObject
		{
			get{return mCurrentTable;}
			set{mCurrentTable = value;}
		}

		public virtual bool AllowPreview
		{
			get{return mAllowPreview;}
			set
			{
				mStatusBar.Visible = value;
				// If preview is turned off while the preview tab is showing, the design tab is
				// selected first. The check reads mAllowPreview before it is updated.
				if(mAllowPreview && mStatusBar.SelectedTabIndex > 0 && !value)
				{
					mStatusBar.SelectedTabIndex = 0;
				}
				mAllowPreview = value;
				// Called directly so the panel layout follows the new setting even when the tab
				// index did not change.
				EditorViewChanged(null, null);
			}
		}

		private int SelectedTabIndex
		{
			get{return mStatusBar.SelectedTabIndex;}
			set{mStatusBar.SelectedTabIndex = value;}
		}

		internal EditorModeKind EditorMode
		{
			get
			{
				// Both is reported only when preview is allowed and tab 1 is selected; every other
				// case reads as Default2.
				if(!mAllowPreview)
					return EditorModeKind.Default2;

				if(mStatusBar.SelectedTabIndex == 0)
					return EditorModeKind.Default2;
				if(mStatusBar.SelectedTabIndex == 1)
					return EditorModeKind.Both;
				return EditorModeKind.Default2;
			}
			set
			{
				int index = 0;
				// Requesting Both without preview allowed selects the design tab, index 0.
				if(mAllowPreview && value == EditorModeKind.Both)
					index = 1;
				// The index is assigned only when it differs from the current one.
				if(mStatusBar.SelectedTabIndex != index)
				{
					mStatusBar.SelectedTabIndex = index;
				}
			}
		}
		#endregion
	}
}
