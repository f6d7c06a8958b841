using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Win.FenleVel.Design
{
#if C1_SMARTASSEMBLY
  [SmartAssembly.Attributes.DoNotObfuscateTypeAttribute]
  [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
#endif
  internal class ToolBarForm2 : DropDownFormBase
  {
    private C1.Win.FenleVel.C1PrintPreviewControl.PreviewToolBars _toolBars;
    private ChangeComponentSection _ccs;
    private IContainer components;
    protected LinkLabel m_lnkResetToolbars;
    private TreeView m_tree;

    //--------------------------------------------------------------------------
    public ToolBarForm2() 
    {
      InitializeComponent();
      this.m_pbxImage.Image = FenleVelDesignerBase.s_imageToolbars;
      C1.FenleVel.Localization.StringsManager.LocalizeControl(typeof(DesignStrings), this, GetType());
    }

    //--------------------------------------------------------------------------
    public ToolBarForm2(C1.Win.FenleVel.C1PrintPreviewControl.PreviewToolBars toolBars)
      : this()
    {
      _toolBars = toolBars;
    }

    //--------------------------------------------------------------------------
    public new C1.Win.FenleVel.C1PrintPreviewControl Control
    {
      get { return (C1.Win.FenleVel.C1PrintPreviewControl)base.Control; }
    }

    //--------------------------------------------------------------------------
    private class ToolNodeBase : TreeNode
    {
      protected GlyphManager _glyphManager;
      public ToolNodeBase(GlyphManager glyphManager)
      {
        _glyphManager = glyphManager;
      }
      //------------------------------------------------------------------------
      public virtual void PopulateChildNodes(ImageList imageList) 
      {
      }

      //------------------------------------------------------------------------
      public virtual GlyphBase Glyph
      {
        get
        {
          return null;
        }
      }

      //------------------------------------------------------------------------
      public virtual bool ToolVisible
      {
        get
        {
          return true;
        }
        set
        {
        }
      }
      protected void _setValue(string propName, object value)
      {
        System.Windows.Forms.Control c = _glyphManager.Designer.Control;
        if (c == null)
        {
          return;
        }
        PropertyDescriptor pd;
        pd = TypeDescriptor.GetProperties(c)[propName];
        if (pd != null && !pd.GetValue(c).Equals(value))
        {
          pd.SetValue(c, value);
        }
      }
      protected C1.Win.FenleVel.C1PrintPreviewControl Control
      {
        get
        {
          return _glyphManager.Control as C1.Win.FenleVel.C1PrintPreviewControl;
        }
      }  

    }

    //--------------------------------------------------------------------------
    private class ToolBarsNode : ToolNodeBase
    {
      C1.Win.FenleVel.C1PrintPreviewControl.PreviewToolBars _toolBars;

      public ToolBarsNode(GlyphManager glyphManager, C1.Win.FenleVel.C1PrintPreviewControl.PreviewToolBars toolBars)
        : base(glyphManager)
      {
        _toolBars = toolBars;
        Text = DesignStrings.PrintPreviewControl.Design.ToolbarsTreeNode;
      }

      //------------------------------------------------------------------------
      public C1.Win.FenleVel.C1PrintPreviewControl.PreviewToolBars ToolBars
      {
        get
        {
          return _toolBars;
        }
      }
      //------------------------------------------------------------------------
      public override void PopulateChildNodes(ImageList imageList)
      {
        Nodes.Clear();

        Nodes.Add(new ToolBarNode(_glyphManager, _toolBars.File));
        Nodes.Add(new ToolBarNode(_glyphManager, _toolBars.Page));
        Nodes.Add(new ToolBarNode(_glyphManager, _toolBars.Navigation));
        Nodes.Add(new ToolBarNode(_glyphManager, _toolBars.Zoom));
        Nodes.Add(new ToolBarNode(_glyphManager, _toolBars.Text));
        foreach (ToolNodeBase tn in Nodes)
        {
          tn.PopulateChildNodes(imageList);
        }
      }

      //------------------------------------------------------------------------
      public override GlyphBase Glyph
      {
        get
        {
          foreach (GlyphBase g in _glyphManager.Glyphs)
          {
            if (g is ToolBarPanelGlyph)
            {
              return g;
            }
          }
          return null;
        }
      }

      //------------------------------------------------------------------------
      public override bool ToolVisible
      {
        get
        {
          return Control.AvailablePreviewActions != C1.Win.FenleVel.FenleVelActionFlags.None;
        }
        set
        {
          if (value)
          {
            _setValue("AvailablePreviewActions", 
              C1.Win.FenleVel.FenleVelActionFlags.File | C1.Win.FenleVel.FenleVelActionFlags.Navigation |
              C1.Win.FenleVel.FenleVelActionFlags.Page | C1.Win.FenleVel.FenleVelActionFlags.Zoom |
              C1.Win.FenleVel.FenleVelActionFlags.Text);
          }
          else
          {
            _setValue("AvailablePreviewActions", C1.Win.FenleVel.FenleVelActionFlags.None);
          }
        }
      }


    }

    //--------------------------------------------------------------------------
    private class ToolBarNode : ToolNodeBase
    {
      C1.Win.FenleVel.C1PrintPreviewControl.PreviewToolBar _toolBar;
      public ToolBarNode(GlyphManager glyphManager, C1.Win.FenleVel.C1PrintPreviewControl.PreviewToolBar toolBar)
        : base(glyphManager)
      {
        _toolBar = toolBar;
        Text = _toolBar == null ? string.Empty : _toolBar.PreviewAction.ToString();
      }
      //------------------------------------------------------------------------
      public C1.Win.FenleVel.C1PrintPreviewControl.PreviewToolBar ToolBar
      {
        get
        {
          return _toolBar;
        }
      }
      //------------------------------------------------------------------------
      public override void PopulateChildNodes(ImageList imageList)
      {
        Nodes.Clear();
        C1.Win.FenleVel.FenleVelActionFlags prevAction = (C1.Win.FenleVel.FenleVelActionFlags)0;
        foreach (C1.Win.FenleVel.C1PrintPreviewControl.PreviewToolBar.ToolStripItemInfo info in _toolBar.ToolStripItems)
        {
          if (info.PreviewAction != prevAction)
          {
            ToolBarItemNode tbn = new ToolBarItemNode(_glyphManager, info, imageList);
            tbn.PopulateChildNodes(imageList);
            Nodes.Add(tbn);
            prevAction = info.PreviewAction;
          }
        }
      }

      //------------------------------------------------------------------------
      public override GlyphBase Glyph
      {
        get
        {
          return _glyphManager.FindToolBarGlyph(_toolBar);
        }
      }

      //------------------------------------------------------------------------
      public override bool ToolVisible
      {
        get
        {
          return _toolBar.Visible;
        }
        set
        {
          try
          {
            using (_glyphManager.Designer.CreateChangePropertySection(this.Control, "AvailablePreviewActions", null))
            {
              _toolBar.Visible = value;
            }
          }
          catch (Exception exc)
          {
            MessageBox.Show(exc.Message);
          }
        }
      }
    }

    //--------------------------------------------------------------------------
    private class ToolBarItemNode : ToolNodeBase
    {
      GlyphBase _glyph;
      C1.Win.FenleVel.C1PrintPreviewControl.PreviewToolBar.ToolStripItemInfo _info;

      public ToolBarItemNode(GlyphManager glyphManager, C1.Win.FenleVel.C1PrintPreviewControl.PreviewToolBar.ToolStripItemInfo info, ImageList imageList)
        : base(glyphManager)
      {
        _info = info;
        if (_info != null)
        {
          _glyph = _glyphManager.FindPreviewActionGlyph(_info.PreviewAction);
          Text = _info.PreviewAction.ToString();
          if (_info.Item.Image != null)
          {
            imageList.Images.Add(_info.Item.Image);
            ImageIndex = SelectedImageIndex = imageList.Images.Count - 1;
          }
        }
      }

      public ToolBarItemNode(GlyphBase glyph, C1.Win.FenleVel.C1PrintPreviewControl.PreviewToolBar.ToolStripItemInfo info)
        : base(glyph.Manager)
      {
        _info = info;
        _glyph = glyph;
        Text = _info == null ? string.Empty : _info.PropertyName;
      }
      //------------------------------------------------------------------------
      public C1.Win.FenleVel.C1PrintPreviewControl.PreviewToolBar.ToolStripItemInfo Info
      {
        get
        {
          return _info;
        }
      }

      //------------------------------------------------------------------------
      public override void PopulateChildNodes(ImageList imageList)
      {
        ToolStripItemGroupGlyph g = Glyph as ToolStripItemGroupGlyph;
        if (g != null)
        {
          C1.Win.FenleVel.C1PrintPreviewControl.PreviewToolBar.ToolStripItemInfo[] items = g.Items;
          foreach (C1.Win.FenleVel.C1PrintPreviewControl.PreviewToolBar.ToolStripItemInfo info in items)
          {
            ToolBarItemNode tbn = new ToolBarItemNode(_subItemGlyph(info), info);
            tbn.PopulateChildNodes(imageList);
            Nodes.Add(tbn);
          }
        }
      }
      private GlyphBase _subItemGlyph(C1.Win.FenleVel.C1PrintPreviewControl.PreviewToolBar.ToolStripItemInfo info)
      {
        if (Glyph != null)
        {
          foreach (ToolStripItemInGroupGlyph g in Glyph.Children)
          {
            if (g.Item == info.Item)
            {
              return g;
            }
          }
        }
        return null;
      }
      private C1.Win.FenleVel.FenleVelActionFlags GetPreviewActions()
      {
        C1.Win.FenleVel.FenleVelActionFlags pa = _info.PreviewAction;
        if (pa == C1.Win.FenleVel.FenleVelActionFlags.NextPage)
        {
          pa |= C1.Win.FenleVel.FenleVelActionFlags.EndPage;
        }
        else if (pa == C1.Win.FenleVel.FenleVelActionFlags.EndPage)
        {
          pa |= C1.Win.FenleVel.FenleVelActionFlags.NextPage;
        }
        return pa;
      }
      //------------------------------------------------------------------------
      public override GlyphBase Glyph
      {
        get
        {
          return _glyph;
        }
      }

      //------------------------------------------------------------------------
      public override bool ToolVisible
      {
        get
        {
          return (GetPreviewActions() & Control.AvailablePreviewActions) != 0;
        }
        set
        {
          try
          {
            using (_glyphManager.Designer.CreateChangePropertySection(this.Control, "AvailablePreviewActions", null))
            {
              if (value)
              {
                Control.AvailablePreviewActions |= GetPreviewActions();
              }
              else
              {
                Control.AvailablePreviewActions &= ~GetPreviewActions();
              }
            }
          }
          catch (Exception exc)
          {
            MessageBox.Show(exc.Message);
          }
        }
      }


    }

    //--------------------------------------------------------------------------
    protected override void OnLoad(EventArgs e)
    {
      BeginUpdate();
      base.OnLoad(e);

      m_tree.Nodes.Clear();
      m_tree.ImageList = new ImageList();
      m_tree.ImageList.Images.Add(FenleVelDesignerBase.s_imageNoImage);
      ToolBarsNode tbn = new ToolBarsNode(Glyph != null ? Glyph.Manager : null, _toolBars);
      tbn.PopulateChildNodes(m_tree.ImageList);
      m_tree.Nodes.Add(tbn);
      m_tree.SelectedNode = _findNode(m_tree.Nodes, Glyph);
      if (m_tree.SelectedNode == null)
      {
        m_tree.SelectedNode = tbn;
      }
      m_tree.SelectedNode.Expand();
      _refresh();
      m_tree.AfterSelect += new TreeViewEventHandler(m_tree_AfterSelect);
      m_tree.AfterCheck += new TreeViewEventHandler(m_tree_AfterCheck);
      m_lnkResetToolbars.LinkClicked += new LinkLabelLinkClickedEventHandler(m_lblResetToDefault_LinkClicked);
      EndUpdate();
    }

    //--------------------------------------------------------------------------
    private ToolNodeBase _findNode(TreeNodeCollection nodes, GlyphBase glyph)
    {
      foreach (ToolNodeBase n in nodes)
      {
        if (n.Glyph == glyph)
        {
          return n;
        }
        ToolNodeBase childNode = _findNode(n.Nodes, glyph);
        if (childNode != null)
        {
          return childNode;
        }
      }
      return null;
    }

    //--------------------------------------------------------------------------
    void m_tree_AfterCheck(object sender, TreeViewEventArgs e)
    {
      if (UpdateLocked || Glyph == null)
      {
        return;
      }
      Glyph.Manager.GlyphUnderMouse = null;
      if (!_setDirty())
        return;
      ((ToolNodeBase)e.Node).ToolVisible = e.Node.Checked;
      this.BeginUpdate();
      Glyph.Manager.UpdateGlyphsPositions();
      this.RefreshControlsValues();
      this.RefreshControlsState();
      Glyph.Manager.GlyphUnderMouse = _findVisibleGlyph(e.Node as ToolNodeBase);
      this.EndUpdate();
    }
    private GlyphBase _findVisibleGlyph(ToolNodeBase node)
    {
      if (node == null)
      {
        return null;
      }
      if (node.ToolVisible)
      {
        return node.Glyph;
      }
      return _findVisibleGlyph(node.Parent as ToolNodeBase);
    }
    //--------------------------------------------------------------------------
    void m_tree_AfterSelect(object sender, TreeViewEventArgs e)
    {
      GlyphManager glyphManager = Glyph != null ? Glyph.Manager : null;
      GlyphBase gb = _findVisibleGlyph(e.Node as ToolNodeBase);
      if (gb == null)
      {
        gb = ((ToolNodeBase)m_tree.Nodes[0]).Glyph;
      }
      if (gb != null)
      {
        Glyph = gb;
      }
      if (glyphManager == null && Glyph != null)
      {
        glyphManager = Glyph.Manager;
      }
      if (glyphManager != null)
      {
        glyphManager.GlyphUnderMouse = Glyph;
      }
      this.RefreshControlsState();
    }
    


    //--------------------------------------------------------------------------
    private void _refresh()
    {
      this.m_pnlCaption.SuspendLayout();
      this.m_pnlContent.SuspendLayout();
      this.SuspendLayout();

      RefreshControlsValues();

      this.m_pnlCaption.ResumeLayout(true);
      this.m_pnlContent.ResumeLayout(true);
      this.ResumeLayout(true);
    }
    //--------------------------------------------------------------------------
    private void _commit()
    {
      if (_ccs!=null)
      {
        _ccs.Dispose();
        _ccs = null;
      }
    }
    //--------------------------------------------------------------------------
    protected override void OnClosed(EventArgs e)
    {
      base.OnClosed(e);
      this._commit();
    }
    //--------------------------------------------------------------------------
    protected override void RefreshControlsState()
    {
      base.RefreshControlsState();
      if (Control != null)
      {
        m_lnkResetToolbars.Enabled = (Control.AvailablePreviewActions != C1.Win.FenleVel.FenleVelActionFlags.All);

      }
      if (!m_lnkResetToolbars.Enabled) 
      {
        // Reset links may still be visible if toolbar items have been modified individually
        m_lnkResetToolbars.Enabled = _toolBars.File.ShouldSerialize() || _toolBars.Page.ShouldSerialize() || _toolBars.Navigation.ShouldSerialize() || _toolBars.Zoom.ShouldSerialize() || _toolBars.Text.ShouldSerialize();
      }
    }
    //--------------------------------------------------------------------------
    protected override void RefreshControlsValues()
    {
      base.RefreshControlsValues();
      this._refreshTreeNodes(m_tree.Nodes);
    }
    void _refreshTreeNodes(TreeNodeCollection nodes)
    {
      if (nodes == null) return;
      foreach (ToolNodeBase n in nodes)
      {
        n.Checked = n.ToolVisible;
        _refreshTreeNodes(n.Nodes);
      }
    }
    //--------------------------------------------------------------------------
    private bool _setDirty()
    {
      if (!UpdateLocked && _ccs == null)
      {
        try
        {
          _ccs = Designer.CreateChangeComponentSection(Control, DesignStrings.PrintPreviewControl.Design.ChangeToolbarsSectionName);
        }
        catch (Exception exc)
        {
          MessageBox.Show(exc.Message);
          return false;
        }
      }
      return true;
    }
    //--------------------------------------------------------------------------
    private void _resetToolBars()
    {
      if (!_setDirty()) return;

      SetValue("AvailablePreviewActions", C1.Win.FenleVel.FenleVelActionFlags.File | C1.Win.FenleVel.FenleVelActionFlags.Navigation |
              C1.Win.FenleVel.FenleVelActionFlags.Page | C1.Win.FenleVel.FenleVelActionFlags.Zoom |
              C1.Win.FenleVel.FenleVelActionFlags.Text);

      _toolBars.File.Reset();
      _toolBars.Page.Reset();
      _toolBars.Navigation.Reset();
      _toolBars.Zoom.Reset();
      _toolBars.Text.Reset();
    }
    //--------------------------------------------------------------------------
    void m_lblResetToDefault_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
      _resetToolBars();
      FullRefresh();
    }
    private void _setValue(string propName, object value)
    {
      ToolStripItemGlyphBase g = Glyph as ToolStripItemGlyphBase;
      if (g == null)
      {
        return;
      }
      ToolStripItem item = g.Item;
      if (item == null)
      {
        return;
      }
      PropertyDescriptor pd = null;
      object origValue = null;
      try
      {
        pd = TypeDescriptor.GetProperties(item)[propName];
        origValue = pd.GetValue(item);
      }
      catch
      {
         
      }
      if (pd != null)
      {
        if (value == null || !value.Equals(origValue))
        {
          try
          {
            using (Designer.CreateChangePropertySection(item, propName, null))
            {
              pd.SetValue(item, value);
            }
            this.RefreshControlsState();
          }
          catch (Exception exc)
          {
            MessageBox.Show(exc.Message);
          }
        }

      }
    }
    //--------------------------------------------------------------------------
    #region Component Designer generated code
    //--------------------------------------------------------------------------
    protected override void Dispose( bool disposing )
    {
      if( disposing && components != null )
        components.Dispose();
      base.Dispose( disposing );
    }
    //--------------------------------------------------------------------------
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
      this.m_lnkResetToolbars.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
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
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(279, 298);
      this.Name = "ToolBarForm2";
      this.m_pnlCaption.ResumeLayout(false);
      this.m_pnlContent.ResumeLayout(false);
      this.m_pnlContent.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.m_pbxImage)).EndInit();
      this.ResumeLayout(false);

    }
    //---------------------------------------------
    #endregion
  }
}
