using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace C1.Win.FenleVel.Design
{
#if C1_SMARTASSEMBLY
  [SmartAssembly.Attributes.DoNotObfuscateTypeAttribute]
  [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
#endif
  internal class ToolBarItemBaseForm : DropDownFormBase
  {
    private IContainer components;
    protected LinkLabel m_lblResetToDefault;

    //--------------------------------------------------------------------------

    public ToolBarItemBaseForm() 
    {
      InitializeComponent();
    }

    //--------------------------------------------------------------------------

    public new C1.Win.FenleVel.C1PrintPreviewControl Control
    {
      get { return (C1.Win.FenleVel.C1PrintPreviewControl)base.Control; }
    }
    //--------------------------------------------------------------------------
    protected C1.Win.FenleVel.C1PrintPreviewControl.PreviewToolBar.ToolStripItemInfo _itemInfo;
    
    //--------------------------------------------------------------------------
    protected override void OnLoad(EventArgs e)
    {
      this.BeginUpdate();
      base.OnLoad(e);
      this.RefreshControlsValues();

      this.m_lblResetToDefault.LinkClicked += this.m_lblResetToDefault_LinkClicked;
      this.EndUpdate();
    }

    protected virtual void ResetToDefault()
    {
      ((ToolStripItemGlyph)Glyph).Reset();
    }

    protected bool _shouldSerializeProperty(string propName)
    {
      if (this._itemInfo == null || this._itemInfo.Item == null)
      {
        return true;
      }

      try
      {
        PropertyDescriptor pd = TypeDescriptor.GetProperties(this._itemInfo.Item)[propName];

        return pd.ShouldSerializeValue(this._itemInfo.Item);
      }
      catch
      {

      }
      return true;
    }
    protected void _resetProperty(string propName)
    {
      if (this._itemInfo == null || this._itemInfo.Item == null)
      {
        return;
      }
      try
      {
        PropertyDescriptor pd = TypeDescriptor.GetProperties(this._itemInfo.Item)[propName];

        pd.ResetValue(this._itemInfo.Item);
      }
      catch
      {

      }
    }
    /// <summary>
    /// Helper method for calling within the EnumValue_DropDownItemClicked event. Sets selected value in drop down list to property of the target object (_itemInfo.Item)
    /// </summary>
    /// <param name="name">Target object property</param>
    /// <param name="value">Value to set</param>
    protected void _setPropertyValue(string name, object value)
    {
      if (this._itemInfo == null || this._itemInfo.Item == null)
      {
        return;
      }
      if (UpdateLocked)
      {
        return;
      }
      // Determine whether the new value differs from the current one
      PropertyDescriptor pd = null;
      object prevValue = null;
      try
      {
        pd = TypeDescriptor.GetProperties(this._itemInfo.Item)[name];

        prevValue = pd.GetValue(this._itemInfo.Item);
      }
      catch
      {

      }
      if (pd != null)
      {
        bool wasChanged;
        if (pd.PropertyType == typeof(string))
        {
          wasChanged = (string.IsNullOrEmpty(value as string)) ? !string.IsNullOrEmpty(prevValue as string) : !value.Equals(prevValue);
        }
        else
        {
          wasChanged = (value == null) ? prevValue != null : !value.Equals(prevValue);
        }
        if (wasChanged && _setDirty())
        {
          // Setting the property value because we need to set the value before refreshing
          try
          {
            using (Designer.CreateChangePropertySection(this._itemInfo.Item, name, null))
            {
              pd.SetValue(this._itemInfo.Item, value);
            }
            this.BeginUpdate();
            this.RefreshControlsValues();
            this.RefreshControlsState();
            this.EndUpdate();
          }
          catch (Exception ex)
          {
            MessageBox.Show(ex.Message);
          }
        }
      }
    }
    private ChangeComponentSection _ccs;
    //--------------------------------------------------------------------------
    private void _commit()
    {
      if (_ccs != null)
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
    }
    //--------------------------------------------------------------------------
    protected override void RefreshControlsValues()
    {
      base.RefreshControlsValues();
    }
    //--------------------------------------------------------------------------
    protected bool _setDirty()
    {
      if (!UpdateLocked && _ccs == null)
      {
        try
        {
          _ccs = Designer.CreateChangeComponentSection(
            Control,
            string.Format(DesignStrings.PrintPreviewControl.Design.ChangeToolbarTransactionFmt, _itemInfo.PreviewAction));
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
    protected void m_lblResetToDefault_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
      if (!_setDirty()) return;
      this.ResetToDefault();
      this.FullRefresh();
    }
    /// <summary>
    /// Handles clicked event for drop down item in combo box. Binding items need to have their Tag property set to correct value and Text property set to a human readable value.
    /// This also updates the Text property for the ComboBox to that of the selected item
    /// </summary>
    /// <param name="clickedItem">Item that was clicked</param>
    /// <param name="name">Property name of target object (_itemInfo.Item)</param>
    protected void EnumValue_DropDownItemClicked(ToolStripItem clickedItem, string name)
    {
      PropertyDescriptor pd;
      object origValue;
      try
      {
        pd = TypeDescriptor.GetProperties(this._itemInfo.Item)[name];
        
        origValue = pd.GetValue(this._itemInfo.Item);
        _setPropertyValue(name, clickedItem.Tag);
        if (clickedItem.OwnerItem.Text == origValue as string)
        {
          clickedItem.OwnerItem.Text = clickedItem.Tag.ToString();
        }
      }
      catch
      {

      }

    }

    /// <summary>
    /// Automatically calls AddToDropDownList method to populate the dropdown list items based on an Enum type. Items are populated with properly named strings and Tag properties to be set/read on click event
    /// </summary>
    /// <param name="combo">ComboBox to populate</param>
    /// <param name="enumType">Type of the Enum that should be used</param>
    /// <param name="name">Property name of target object (_itemInfo.Item)</param>
    protected void EnumValue_ComboInit(ToolStripComboBox combo, Type enumType, string name)
    {
      DropDownFormBase.EnumValue_ComboInit(_itemInfo.Item, combo, enumType, name);
    }
    /// <summary>
    /// Automatically calls AddToDropDownList method to populate the dropdown list items based on an Enum type. Items are populated with properly named strings and Tag properties to be set/read on click event
    /// </summary>
    /// <param name="combo">ComboBox to populate</param>
    /// <param name="enumType">Type of the Enum that should be used</param>
    /// <param name="name">Property name of target object (_itemInfo.Item)</param>
    protected void EnumValue_ComboInit(ComboBox combo, Type enumType, string name)
    {
      DropDownFormBase.EnumValue_ComboInit(this._itemInfo.Item, combo, enumType, name);
    }

    //--------------------------------------------------------------------------
    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      if( disposing && components != null )
        components.Dispose();
      base.Dispose( disposing );
    }

    //--------------------------------------------------------------------------
    private void InitializeComponent()
    {
      this.m_lblResetToDefault = new System.Windows.Forms.LinkLabel();
      this.m_pnlCaption.SuspendLayout();
      this.m_pnlContent.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.m_pbxImage)).BeginInit();
      this.SuspendLayout();
      // 
      // m_pnlContent
      // 
      this.m_pnlContent.Controls.Add(this.m_lblResetToDefault);
      this.m_pnlContent.Size = new System.Drawing.Size(279, 435);
      // 
      // m_lblResetToDefault
      // 
      this.m_lblResetToDefault.AutoSize = true;
      this.m_lblResetToDefault.Location = new System.Drawing.Point(12, 413);
      this.m_lblResetToDefault.Name = "m_lblResetToDefault";
      this.m_lblResetToDefault.Size = new System.Drawing.Size(131, 13);
      this.m_lblResetToDefault.TabIndex = 2;
      this.m_lblResetToDefault.TabStop = true;
      this.m_lblResetToDefault.Text = "Reset properties to default";
      this.m_lblResetToDefault.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.m_lblResetToDefault_LinkClicked);
      // 
      // ToolBarItemBaseForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(279, 458);
      this.Name = "ToolBarItemBaseForm";
      this.m_pnlCaption.ResumeLayout(false);
      this.m_pnlCaption.PerformLayout();
      this.m_pnlContent.ResumeLayout(false);
      this.m_pnlContent.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.m_pbxImage)).EndInit();
      this.ResumeLayout(false);

    }
    //--------------------------------------------------------------------------
  }
}
