/*
 * A designer drop-down form listing the print preview control's toolbars as a checkable tree. The
 * tree has a root for all toolbars, one node for each of the five toolbars, a node for each run of
 * items sharing a preview action, and child nodes for items inside group glyphs. Checking a node
 * changes toolbar visibility or the control's AvailablePreviewActions flags, then the glyphs are
 * repositioned and every checkbox is re-synchronised. The first edit opens a change section that
 * stays open until the form closes, so all edits made while the form is open fall inside it.
 * Selecting a node makes the nearest visible glyph the active one.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using C1.Win.FenleVel;
using C1.FenleVel;
using CP = C1.Win.FenleVel;

namespace C1.Win.FenleVel.Design
{
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal class ToolBarForm2 : DropDownFormBase
	{
		/// <summary>
		/// Toolbar set passed to the constructor; read when building the tree, when resetting, and
		/// when deciding whether the reset link is enabled.
		/// </summary>
		private C1PrintPreviewControl.PreviewToolBars _toolBars;
		/// <summary>
		/// Open change section for the whole session; null until _setDirty opens it and again after
		/// _commit disposes it.
		/// </summary>
		private ChangeComponentSection _ccs;
		private System.ComponentModel.IContainer components;
		protected System.Windows.Forms.LinkLabel m_lnkResetToolbars;
		private System.Windows.Forms.TreeView m_tree;

        public ToolBarForm2() : base()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Set icons
			m_pbxImage.Image = FenleVelDesignerBase.s_imageToolbars;

            C1.Win.Localization.StringsManager.LocalizeControl(typeof(Strings), this, this.GetType());		
		}

		public ToolBarForm2(C1PrintPreviewControl.PreviewToolBars toolBars) : this()
		{
			_toolBars = toolBars;
		}

		/// <summary>
		/// Typed view of the inherited Control; null when it is not a C1PrintPreviewControl.
		/// </summary>
		public C1PrintPreviewControl Control
		{
			get { return base.Control as C1PrintPreviewControl; }
		}

		protected override void OnLoad(EventArgs e)
		{
			// The update lock is held while building, so setting checkboxes and the selection does
			// not run edit logic; the event handlers are also attached only after the tree is
			// built.
			BeginUpdate();

			base.OnLoad(e);

			if (this.Glyph != null)
			{
				System.Windows.Forms.Control control = this.Glyph.Control;
			}

			// Build tree
			m_tree.Nodes.Clear();
			// Image 0 is the no-image picture; item nodes with an image append theirs after it and
			// use the new last index.
			m_tree.ImageList = new ImageList();
			m_tree.ImageList.Images.Add(FenleVelDesignerBase.s_imageNoImage);
			// Glyph may be null here, in which case there is no manager and the tree is left empty.
			if (Glyph == null)
			{
				EndUpdate();
				return;
			}
			ToolBarsNode rootNode = new ToolBarsNode(Glyph != null ? Glyph.Manager : null, _toolBars);
			rootNode.PopulateChildNodes(m_tree.ImageList);
			m_tree.Nodes.Add(rootNode);

			// Select node corresponding to active glyph
			m_tree.SelectedNode = _findNode(m_tree.Nodes, Glyph);
			// Falls back to the root when no node carries the active glyph, then expands the
			// selection so its children show.
			if (m_tree.SelectedNode == null)
				m_tree.SelectedNode = rootNode;
			m_tree.SelectedNode.Expand();

			// Syncs each node's checkbox with its ToolVisible state.
			_refresh();

			m_tree.AfterSelect += new TreeViewEventHandler(m_tree_AfterSelect);
			m_tree.AfterCheck += new TreeViewEventHandler(m_tree_AfterCheck);

			m_lnkResetToolbars.LinkClicked += new LinkLabelLinkClickedEventHandler(m_lblResetToDefault_LinkClicked);

			EndUpdate();
		}

		/// <summary>
		/// Depth-first search that returns the first node whose glyph is the given one, or null;
		/// the foreach casts every node, so all nodes must be ToolNodeBase.
		/// </summary>
		private ToolNodeBase _findNode(TreeNodeCollection nodes, GlyphBase glyph)
		{
			foreach (ToolNodeBase node in nodes)
			{
				if (node.Glyph == glyph)
					return node;
				ToolNodeBase node2 = _findNode(node.Nodes, glyph);
				if (node2 != null)
					return node2;
			}
			return null;
		}

		private void m_tree_AfterCheck(object sender, TreeViewEventArgs e)
		{
			// Checkbox changes made under the update lock come from RefreshControlsValues and are
			// ignored here.
			if (UpdateLocked || Glyph == null)
				return;

			// The highlight is cleared before the change and stays cleared if the change section
			// cannot be opened.
			GlyphBase glyphUnderMouse = Glyph.Manager.GlyphUnderMouse;
			Glyph.Manager.GlyphUnderMouse = null;

			if (!_setDirty())
				return;

			(e.Node as ToolNodeBase).ToolVisible = e.Node.Checked;

			// One toggle can change other nodes' state (unchecking the root sets
			// AvailablePreviewActions to None), so all checkboxes are re-read under the lock,
			// which keeps AfterCheck from running again for them.
			BeginUpdate();
			Glyph.Manager.UpdateGlyphsPositions();
			RefreshControlsValues();
			RefreshControlsState();
			// The highlight moves to the toggled node's glyph, or to its nearest visible ancestor
			// if the node was just hidden.
			Glyph.Manager.GlyphUnderMouse = _findVisibleGlyph(e.Node as ToolNodeBase);
			EndUpdate();
		}

		/// <summary>
		/// Walks up the parents until a node reports ToolVisible; e.g. a hidden item under a
		/// visible toolbar yields the toolbar's glyph. Returns null if the start node is null or no
		/// node on the path is visible.
		/// </summary>
		private GlyphBase _findVisibleGlyph(ToolNodeBase node)
		{
			if (node == null)
				return null;
			if (node.ToolVisible)
				return node.Glyph;
			return _findVisibleGlyph(node.Parent as ToolNodeBase);
		}

		private void m_tree_AfterSelect(object sender, TreeViewEventArgs e)
		{
			// Set active glyph
			GlyphManager manager = (this.Glyph != null) ? this.Glyph.Manager : null;
			GlyphBase glyph = _findVisibleGlyph(e.Node as ToolNodeBase);
			if (glyph == null)
				glyph = (m_tree.Nodes[0] as ToolNodeBase).Glyph;
			if (glyph != null)
				Glyph = glyph;
			if (manager == null && Glyph != null)
				manager = Glyph.Manager;
			if (manager != null)
				manager.GlyphUnderMouse = Glyph;
			RefreshControlsState();
		}

		private void _refresh()
		{
			// Layout of both panels and the form is suspended while values refresh, then resumed
			// with an immediate layout pass.
			m_pnlCaption.SuspendLayout();
			m_pnlContent.SuspendLayout();
			this.SuspendLayout();

			RefreshControlsValues();

			m_pnlCaption.ResumeLayout(true);
			m_pnlContent.ResumeLayout(true);
			this.ResumeLayout(true);
		}

		private void _commit()
		{
			// Finish changing section
			if (_ccs != null)
			{
				// Disposing the section closes it; this runs from OnClosed, so the section spans
				// every edit made while the form was open.
				_ccs.Dispose();
				_ccs = null;
			}
		}

		protected override void OnClosed(EventArgs e)
		{
			base.OnClosed (e);

			_commit();
		}
		
		protected override void RefreshControlsState()
		{
			base.RefreshControlsState ();
			// The reset link is enabled when some preview action is switched off, or when any of
			// the five toolbars reports a value to serialize.
			if (this.Control != null)
				m_lnkResetToolbars.Enabled =
					this.Control.AvailablePreviewActions != FenleVelActionFlags.All;
            if (!m_lnkResetToolbars.Enabled)
                m_lnkResetToolbars.Enabled = _toolBars.File.ShouldSerialize() || _toolBars.Page.ShouldSerialize() || _toolBars.Navigation.ShouldSerialize() || _toolBars.Zoom.ShouldSerialize() || _toolBars.Text.ShouldSerialize();
		}

		protected override void RefreshControlsValues()
		{
			base.RefreshControlsValues ();
			_refreshTreeNodes(m_tree.Nodes);
		}

		private void _refreshTreeNodes(TreeNodeCollection nodes)
		{
			if (nodes == null)
				return;
			foreach (ToolNodeBase node in nodes)
			{
				node.Checked = node.ToolVisible;
				_refreshTreeNodes(node.Nodes);
			}
		}

		private bool _setDirty()
		{
			// Opens the session's change section only once. Returns false after showing the error
			// if it cannot be opened, and true otherwise, including under the update lock, where
			// nothing is opened.
			if (!UpdateLocked && _ccs == null)
				try
				{
					_ccs = Designer.CreateChangeComponentSection(this.Control,
						Strings.PrintPreviewControl.Design.ChangeToolbarsSectionName);
				}
				catch (Exception ex)
				{
					MessageBox.Show(ex.Message);
					return false;
				}
			return true;
		}

		private void _resetToolBars()
		{
			// A reset goes through the same change section as checkbox edits: every preview action
			// is enabled, then each of the five toolbars is reset.
			if (!_setDirty())
				return;

			// Select toolbars
			SetValue("AvailablePreviewActions", FenleVelActionFlags.All);
			// Assign toolbars
			_toolBars.File.Reset();
			_toolBars.Page.Reset();
			_toolBars.Navigation.Reset();
			_toolBars.Zoom.Reset();
			_toolBars.Text.Reset();
		}

		private void m_lblResetToDefault_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			_resetToolBars();
			// The reset can change every node and the link state, so the form is fully refreshed.
			FullRefresh();
		}

		/// <summary>
		/// Sets a property of the ToolStripItem behind the active glyph through its property
		/// descriptor; does nothing when the glyph is not a ToolStripItemGlyphBase or has no item.
		/// </summary>
		private void _setValue(string propName, object value)
		{
			ToolStripItemGlyphBase g = this.Glyph as ToolStripItemGlyphBase;
			if (g == null)
				return;
			ToolStripItem item = g.Item;
			if (item == null)
				return;
			PropertyDescriptor prop = null;
			object oldValue = null;
			// A missing property leaves prop null; the exception GetValue then throws is caught,
			// and the write is skipped.
			try
			{
				prop = TypeDescriptor.GetProperties(item)[propName];
				oldValue = prop.GetValue(item);
			}
			catch {}
			if (prop != null)
			{
				// A null value is always written, other values only when they differ from the
				// current one, inside a change-property section for the item; failures are shown
				// in a message box.
				if (value == null || !value.Equals(oldValue))
					try
					{
						using (Designer.CreateChangePropertySection(item, propName))
							prop.SetValue(item, value);
						RefreshControlsState();
					}
					catch (Exception x)
					{
						MessageBox.Show(x.Message);
					}
			}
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
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.m_lnkResetToolbars = new System.Windows.Forms.LinkLabel();
			this.m_tree = new System.Windows.Forms.TreeView();
			this.m_pnlCaption.SuspendLayout();
            this.m_pnlContent.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_pbxImage)).BeginInit();
			this.SuspendLayout();
			// 
			// m_pnlContent
			// 
            this.m_pnlContent.Controls.Add(this.m_tree);
			this.m_pnlContent.Controls.Add(this.m_lnkResetToolbars);
			this.m_pnlContent.Size = new System.Drawing.Size(279, 275);
			// 
			// m_lblFormCaption
			// 
			this.m_lblFormCaption.TabIndex = 0;
			this.m_lblFormCaption.Text = "Toolbar buttons";
			// 
			// m_lnkResetToolbars
			// 
            this.m_lnkResetToolbars.Anchor = ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
			this.m_lnkResetToolbars.AutoSize = true;
			this.m_lnkResetToolbars.Location = new System.Drawing.Point(12, 253);
			this.m_lnkResetToolbars.Name = "m_lnkResetToolbars";
			this.m_lnkResetToolbars.Size = new System.Drawing.Size(131, 13);
			this.m_lnkResetToolbars.TabIndex = 1;
			this.m_lnkResetToolbars.TabStop = true;
			this.m_lnkResetToolbars.Text = "Reset properties to default";
			// 
			// m_tree
			// 
			this.m_tree.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.m_tree.CheckBoxes = true;
			this.m_tree.Location = new System.Drawing.Point(12, 6);
			this.m_tree.Name = "m_tree";
			this.m_tree.Size = new System.Drawing.Size(255, 239);
			this.m_tree.TabIndex = 0;
			// 
			// ToolBarForm2
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(279, 298);
			this.Name = "ToolBarForm2";
			this.m_pnlCaption.ResumeLayout(false);
			this.m_pnlContent.ResumeLayout(false);
			this.m_pnlContent.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_pbxImage)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		#region ** nested classes
		/// <summary>
		/// Base for every tree node: by default a node has no glyph, is always visible and ignores
		/// visibility changes; subclasses override these.
		/// </summary>
		class ToolNodeBase : TreeNode
		{
			protected GlyphManager _glyphManager;

			public ToolNodeBase(GlyphManager glyphManager)
			{
				_glyphManager = glyphManager;
			}

			public virtual void PopulateChildNodes(ImageList imageList) {}

			public virtual GlyphBase Glyph
			{
				get { return null; }
			}

			public virtual bool ToolVisible
			{
				get { return true; }
				set {}
			}

			/// <summary>
			/// Writes a property of the designed control only when its current value differs.
			/// </summary>
			protected void _setValue(string propName, object value)
			{
				Control c = _glyphManager.Designer.Control;
				if (c == null)
					return;
				PropertyDescriptor prop = TypeDescriptor.GetProperties(c)[propName];
				if (prop != null && !prop.GetValue(c).Equals(value))
					prop.SetValue(c, value);
			}

			protected C1PrintPreviewControl Control
			{
				get { return _glyphManager.Control as C1PrintPreviewControl; }
			}
		}

		/// <summary>
		/// Root node for the whole toolbar set; its checkbox maps to AvailablePreviewActions being
		/// anything other than None.
		/// </summary>
		class ToolBarsNode : ToolNodeBase
		{
			private C1PrintPreviewControl.PreviewToolBars _toolBars;

			public ToolBarsNode(GlyphManager glyphManager, C1PrintPreviewControl.PreviewToolBars toolBars)
				: base(glyphManager)
			{
				_toolBars = toolBars;
				this.Text = Strings.PrintPreviewControl.Design.ToolbarsTreeNode;
			}

			public C1PrintPreviewControl.PreviewToolBars ToolBars
			{
				get { return _toolBars; }
			}

			/// <summary>
			/// Always rebuilds exactly five children, in the order File, Page, Navigation, Zoom,
			/// Text, then lets each add its own items.
			/// </summary>
			public override void PopulateChildNodes(ImageList imageList)
			{
				this.Nodes.Clear();
				this.Nodes.Add(new ToolBarNode(_glyphManager, _toolBars.File));
				this.Nodes.Add(new ToolBarNode(_glyphManager, _toolBars.Page));
				this.Nodes.Add(new ToolBarNode(_glyphManager, _toolBars.Navigation));
				this.Nodes.Add(new ToolBarNode(_glyphManager, _toolBars.Zoom));
				this.Nodes.Add(new ToolBarNode(_glyphManager, _toolBars.Text));
				foreach (ToolNodeBase node in this.Nodes)
					node.PopulateChildNodes(imageList);
			}

			public override GlyphBase Glyph
			{
				get
				{
					// The root's glyph is the first ToolBarPanelGlyph among the manager's glyphs,
					// or null.
					foreach (GlyphBase g in _glyphManager.Glyphs)
						if (g is ToolBarPanelGlyph)
							return g;
					return null;
				}
			}

			public override bool ToolVisible
			{
				get
				{
					return Control.AvailablePreviewActions != FenleVelActionFlags.None;
				}
				// Setting is all-or-nothing: checking the root enables All actions, so an earlier
				// partial selection is not restored.
				set
				{
					if (value)
						_setValue("AvailablePreviewActions", FenleVelActionFlags.All);
					else
						_setValue("AvailablePreviewActions", FenleVelActionFlags.None);
				}
			}
		}

		/// <summary>
		/// Node for one toolbar; its checkbox maps to the toolbar's Visible property.
		/// </summary>
		class ToolBarNode : ToolNodeBase
		{
			C1PrintPreviewControl.PreviewToolBar _toolBar;

			public ToolBarNode(GlyphManager glyphManager, C1PrintPreviewControl.PreviewToolBar toolBar)
				: base(glyphManager)
			{
				_toolBar = toolBar;
				this.Text = _toolBar == null ? string.Empty : _toolBar.PreviewAction.ToString();
			}

			public C1PrintPreviewControl.PreviewToolBar ToolBar
			{
				get { return _toolBar; }
			}

			public override void PopulateChildNodes(ImageList imageList)
			{
				this.Nodes.Clear();
				// Only the first item of each run of consecutive items with the same action gets a
				// node; e.g. actions A, A, B, A give nodes A, B, A. Leading items with action None
				// are skipped because the run starts at None.
				FenleVelActionFlags currentAction = FenleVelActionFlags.None;
				ToolBarItemNode node;
				foreach (C1PrintPreviewControl.PreviewToolBar.ToolStripItemInfo info in this._toolBar.ToolStripItems)
				{
					if (info.PreviewAction != currentAction)
					{
						node = new ToolBarItemNode(_glyphManager, info, imageList);
						node.PopulateChildNodes(imageList);
						this.Nodes.Add(node);
						currentAction = info.PreviewAction;
					}
				}
			}

			public override GlyphBase Glyph
			{
				get	{ return _glyphManager.FindToolBarGlyph(_toolBar); }
			}

			public override bool ToolVisible
			{
				get { return _toolBar.Visible; }
				set
				{
					// The toolbar change is recorded as a change to the control's
					// AvailablePreviewActions; failures are shown in a message box.
					try
					{
						using (_glyphManager.Designer.CreateChangePropertySection(this.Control,
							"AvailablePreviewActions"))
							_toolBar.Visible = value;
					}
					catch (Exception x) 
					{
						MessageBox.Show(x.Message);
					}
				}
			}
		}

		/// <summary>
		/// Node for one preview action, or for one item inside a group glyph; its checkbox maps to
		/// the action's bits in AvailablePreviewActions.
		/// </summary>
		class ToolBarItemNode : ToolNodeBase
		{
			private GlyphBase _glyph;
			C1PrintPreviewControl.PreviewToolBar.ToolStripItemInfo _info;

			/// <summary>
			/// Used for top-level items: the glyph is looked up by action, the label is the action
			/// name, and any item image is appended to the shared image list.
			/// </summary>
			public ToolBarItemNode(GlyphManager glyphManager,
				C1PrintPreviewControl.PreviewToolBar.ToolStripItemInfo info, ImageList imageList)
				: base(glyphManager)
			{
				_info = info;
				if (_info != null)
				{
					_glyph = _glyphManager.FindPreviewActionGlyph(_info.PreviewAction);
					this.Text = _info.PreviewAction.ToString();
					if (_info.Item.Image != null)
					{
						imageList.Images.Add(_info.Item.Image);
						this.ImageIndex = this.SelectedImageIndex = imageList.Images.Count - 1;
					}
				}
			}

			/// <summary>
			/// Used for items inside a group: the glyph is given, the label is the item's property
			/// name, and no image is added.
			/// </summary>
			public ToolBarItemNode(GlyphBase glyph,
				C1PrintPreviewControl.PreviewToolBar.ToolStripItemInfo info)
				: base(glyph.Manager)
			{
				_info = info;
				_glyph = glyph;
				this.Text = _info == null ? string.Empty : _info.PropertyName;
			}

			public C1PrintPreviewControl.PreviewToolBar.ToolStripItemInfo Info
			{
				get { return _info; }
			}

			public override void PopulateChildNodes(System.Windows.Forms.ImageList imageList)
			{
				// Only nodes whose glyph is a group glyph get children, one for each item in the
				// group, built recursively.
				ToolStripItemGroupGlyph groupGlyph = this.Glyph as ToolStripItemGroupGlyph;
				if (groupGlyph != null)
				{
					foreach (C1PrintPreviewControl.PreviewToolBar.ToolStripItemInfo info in groupGlyph.Items)
					{
						ToolBarItemNode node = new ToolBarItemNode(_subItemGlyph(info), info);
						node.PopulateChildNodes(imageList);
						this.Nodes.Add(node);
					}
				}
			}

			/// <summary>
			/// Matches a group item to the child glyph that wraps the same ToolStripItem instance;
			/// null when the node has no glyph or no child matches. The foreach casts every child
			/// to ToolStripItemInGroupGlyph.
			/// </summary>
			private GlyphBase _subItemGlyph(C1PrintPreviewControl.PreviewToolBar.ToolStripItemInfo info)
			{
				if (this.Glyph != null)
					foreach (ToolStripItemInGroupGlyph glyph in this.Glyph.Children)
						if (glyph.Item == info.Item)
							return glyph;
				return null;
			}

			/// <summary>
			/// Zoom in and zoom out are paired: either node yields both flags, so toggling one
			/// shows or hides both, and either bit keeps the node checked.
			/// </summary>
			private FenleVelActionFlags GetPreviewActions()
			{
				FenleVelActionFlags flags = this._info.PreviewAction;
				if (flags == FenleVelActionFlags.ZoomInTool)
					flags |= FenleVelActionFlags.ZoomOutTool;
				else if (flags == FenleVelActionFlags.ZoomOutTool)
					flags |= FenleVelActionFlags.ZoomInTool;
				return flags;
			}

			public override GlyphBase Glyph
			{
				get { return _glyph; }
			}

			public override bool ToolVisible
			{
				// Visible when any returned flag is set in AvailablePreviewActions; setting ORs
				// the flags in or masks them out inside a change-property section.
				get	{ return (GetPreviewActions() & Control.AvailablePreviewActions) != 0; }
				set
				{
					try
					{
						using (_glyphManager.Designer.CreateChangePropertySection(
							this.Control, "AvailablePreviewActions"))
						{
							if (value)
								this.Control.AvailablePreviewActions |= GetPreviewActions();
							else
								this.Control.AvailablePreviewActions &= ~GetPreviewActions();
						}
					}
					catch (Exception x)
					{
						MessageBox.Show(x.Message);
					}
				}
			}
		}
		#endregion
	}
}
