/*
 * Binds a small designer panel to one ribbon item's text-area width, alignment, maximum length,
 * editability and enabled state. AttachHost looks up a PropertyDescriptor for each property
 * through the design support. LoadPropertyValues copies the item's current values into the
 * controls. Each control's change handler then writes its new value back through the matching
 * descriptor. AttachHost must run before LoadPropertyValues, because the descriptors it fills are
 * read there, and the _noEvent flag keeps the handlers from writing back while the controls are
 * being filled.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.Ribbon;
using C1.Win.Ribbon.Localization;

//Use for: Properties
// RibbonComboBox: TextAreaWidth
// RibbonNumericBox: TextAreaWidth
// RibbonTextBox: TextAreaWidth
// RibbonDatePicker: TextAreaWidth
// RibbonTimePicker: TextAreaWidth

// RibbonComboBox:    TextAlign, MaxLength, DropDownStyle, Enabled
// RibbonNumericBox:  TextAlign, MaxLength, Enabled
// RibbonTextBox:     TextAlign, MaxLength, Enabled
// RibbonDatePicker:  TextAlign, MaxLength, Enabled
// RibbonTimePicker:  TextAlign, MaxLength, Enabled

/// <summary>
/// This form is used to show "Miscellaneous" part of the floatie window.
/// </summary>
internal class ComboEditMiscFloatie : FloatieFormBase
{
    /// <summary>
    /// The item being edited; every descriptor below reads and writes this same object.
    /// </summary>
    private RibbonItem _item;
    private PropertyDescriptor _textAreaWidthProperty;
    private PropertyDescriptor _textAlignProperty;
    private PropertyDescriptor _maxLengthProperty;
    private PropertyDescriptor _dropDownStyleProperty;
    private PropertyDescriptor _enabledProperty;
    /// <summary>
    /// True only while LoadPropertyValues fills the controls; every change handler checks it and
    /// does nothing while it is set.
    /// </summary>
    private bool _noEvent;

    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.GroupBox _groupBoxProperties;
    private System.Windows.Forms.Label _labelTextAreaWidth;
    private System.Windows.Forms.NumericUpDown _numTextAreaWidth;
    private System.Windows.Forms.Label _labelAlignment;
    private System.Windows.Forms.ComboBox _cbAlignment;
    private System.Windows.Forms.Label _labelMaxLength;
    private System.Windows.Forms.NumericUpDown _numMaxLength;
    private System.Windows.Forms.CheckBox _chkEditable;
    private System.Windows.Forms.CheckBox _chkEnabled;

    public ComboEditMiscFloatie()
    {
        InitializeComponent();
        //
        // Language resource
        //
        this.captionLabel.Text = DesignStrings.MiscStrings.Miscellaneous;
        this._groupBoxProperties.Text = DesignStrings.MiscStrings.Properties;
        this._labelTextAreaWidth.Text = DesignStrings.MiscStrings.TextAreaWidth;
        this._labelAlignment.Text = DesignStrings.MiscStrings.HorizontalAlignment;
        this._labelMaxLength.Text = DesignStrings.MiscStrings.MaxTextLength;
        this._chkEditable.Text = DesignStrings.MiscStrings.Editable;
    }

    /// <summary>
    /// The parameterless constructor leaves _item null, so this overload is the one that gives the
    /// form something to edit.
    /// </summary>
    public ComboEditMiscFloatie(RibbonItem item)
        : this()
    {
        _item = item;
    }

    internal override void AttachHost(RibbonDesignSupport designSupport)
    {
        _textAreaWidthProperty = designSupport.FindProperty(_item, "TextAreaWidth");
        _textAlignProperty = designSupport.FindProperty(_item, "TextAlign");
        _maxLengthProperty = designSupport.FindProperty(_item, "MaxLength");

        // A RibbonTextBox gets no DropDownStyle descriptor and its Editable box is hidden, so
        // _dropDownStyleProperty stays null for it and both LoadPropertyValues and
        // OnChkEditableCheckedChanged skip that property.
        if (_item is RibbonTextBox)
        {
            this._chkEditable.Visible = false;
        }
        else
        {
            _dropDownStyleProperty = designSupport.FindProperty(_item, "DropDownStyle");
        }

        _enabledProperty = designSupport.FindProperty(_item, "Enabled");

        base.AttachHost(designSupport);
    }

    protected override void LoadPropertyValues()
    {
        // Setting Value, SelectedIndex or Checked below raises the controls' change events, and
        // without this flag each handler would write the value just read straight back to the
        // item. The item's width must lie in 2..10000 and its max length in 0..32767, the ranges
        // the NumericUpDown controls accept.
        _noEvent = true;

        //Misc part
        this._numTextAreaWidth.Value = (int)this._textAreaWidthProperty.GetValue(_item);
        // Indices follow the order of _cbAlignment's items: 0 Left, 1 Right, 2 Center. Any other
        // value leaves the previous selection in place.
        switch ((HorizontalAlignment)_textAlignProperty.GetValue(_item))
        {
            case HorizontalAlignment.Left:
                this._cbAlignment.SelectedIndex = 0;
                break;
            case HorizontalAlignment.Right:
                this._cbAlignment.SelectedIndex = 1;
                break;
            case HorizontalAlignment.Center:
                this._cbAlignment.SelectedIndex = 2;
                break;
        }
        this._numMaxLength.Value = (int)_maxLengthProperty.GetValue(_item);
        // The box is checked only for DropDown; any other style shows it unchecked.
        if (_dropDownStyleProperty != null)
            _chkEditable.Checked = ((RibbonComboBoxStyle)_dropDownStyleProperty.GetValue(_item)) == RibbonComboBoxStyle.DropDown;
        _chkEnabled.Checked = (bool)_enabledProperty.GetValue(_item);
        _noEvent = false;
    }

    private void OnTextAreaWidthValueChanged(object sender, EventArgs e)
    {
        if (!_noEvent) _textAreaWidthProperty.SetValue(_item, (int)_numTextAreaWidth.Value);
    }

    private void OnTextAlignSelectedIndexChanged(object sender, EventArgs e)
    {
        if (!_noEvent)
        {
            HorizontalAlignment align;
            // Reverses the mapping in LoadPropertyValues. The default branch covers index 2 and
            // also -1 when nothing is selected, so both write Center.
            switch (_cbAlignment.SelectedIndex)
            {
                case 0:
                    align = HorizontalAlignment.Left;
                    break;
                case 1:
                    align = HorizontalAlignment.Right;
                    break;
                default:
                    align = HorizontalAlignment.Center;
                    break;
            }
            _textAlignProperty.SetValue(_item, align);
        }
    }

    private void OnMaxLengthValueChanged(object sender, EventArgs e)
    {
        if (!_noEvent) _maxLengthProperty.SetValue(_item, (int)_numMaxLength.Value);
    }

    private void OnChkEditableCheckedChanged(object sender, EventArgs e)
    {
        if (!_noEvent)
        {
            // Checked writes DropDown and unchecked writes DropDownList; the null-conditional
            // skips the write when no descriptor was found, as for a RibbonTextBox.
            _dropDownStyleProperty?.SetValue(_item, (_chkEditable.Checked ? RibbonComboBoxStyle.DropDown : RibbonComboBoxStyle.DropDownList));
        }
    }

    private void OnChkEnabledCheckedChanged(object sender, EventArgs e)
    {
        if (!_noEvent)
            _enabledProperty.SetValue(_item, _chkEnabled.Checked);
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Builds the controls, lays them out and hooks each one's change event to its handler. Most
    /// label texts are left empty here and filled from DesignStrings in the constructor.
    /// </summary>
    private void InitializeComponent()
    {
        this._groupBoxProperties = new System.Windows.Forms.GroupBox();
        this._labelTextAreaWidth = new System.Windows.Forms.Label();
        this._numTextAreaWidth = new System.Windows.Forms.NumericUpDown();
        this._labelAlignment = new System.Windows.Forms.Label();
        this._cbAlignment = new System.Windows.Forms.ComboBox();
        this._labelMaxLength = new System.Windows.Forms.Label();
        this._numMaxLength = new System.Windows.Forms.NumericUpDown();
        this._chkEditable = new System.Windows.Forms.CheckBox();
        this._chkEnabled = new System.Windows.Forms.CheckBox();
        this.captionPanel.SuspendLayout();
        this.contentPanel.SuspendLayout();
        this._groupBoxProperties.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this._numTextAreaWidth)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this._numMaxLength)).BeginInit();
        this.SuspendLayout();
        //
        // captionPanel
        //
        this.captionPanel.Size = new System.Drawing.Size(310, 19);
        //
        // contentPanel
        //
        this.contentPanel.Controls.Add(this._groupBoxProperties);
        this.contentPanel.Size = new System.Drawing.Size(310, 144);
        this.contentPanel.TabIndex = 0;
        this.contentPanel.Controls.SetChildIndex(this.resetLink, 0);
        this.contentPanel.Controls.SetChildIndex(this._groupBoxProperties, 0);
        //
        // resetLink
        //
        this.resetLink.Visible = false;
        //
        // captionLabel
        //
        this.captionLabel.Size = new System.Drawing.Size(292, 15);
        this.captionLabel.TabIndex = 0;
        //
        // _groupBoxProperties
        //
        this._groupBoxProperties.Controls.Add(this._labelTextAreaWidth);
        this._groupBoxProperties.Controls.Add(this._numTextAreaWidth);
        this._groupBoxProperties.Controls.Add(this._labelAlignment);
        this._groupBoxProperties.Controls.Add(this._cbAlignment);
        this._groupBoxProperties.Controls.Add(this._labelMaxLength);
        this._groupBoxProperties.Controls.Add(this._numMaxLength);
        this._groupBoxProperties.Controls.Add(this._chkEditable);
        this._groupBoxProperties.Controls.Add(this._chkEnabled);
        this._groupBoxProperties.FlatStyle = System.Windows.Forms.FlatStyle.System;
        this._groupBoxProperties.Location = new System.Drawing.Point(12, 6);
        this._groupBoxProperties.Name = "groupBox1";
        this._groupBoxProperties.Size = new System.Drawing.Size(284, 124);
        this._groupBoxProperties.TabIndex = 0;
        this._groupBoxProperties.TabStop = false;
        //
        // _labelTextAreaWidth
        //
        this._labelTextAreaWidth.AutoSize = true;
        this._labelTextAreaWidth.Location = new System.Drawing.Point(11, 17);
        this._labelTextAreaWidth.Name = "labelTextAreaWidth";
        this._labelTextAreaWidth.Size = new System.Drawing.Size(0, 13);
        this._labelTextAreaWidth.TabIndex = 0;
        //
        // _numTextAreaWidth
        //
        this._numTextAreaWidth.Increment = new decimal(new int[] { 2, 0, 0, 0 });
        this._numTextAreaWidth.Location = new System.Drawing.Point(14, 33);
        this._numTextAreaWidth.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
        this._numTextAreaWidth.Minimum = new decimal(new int[] { 2, 0, 0, 0 });
        this._numTextAreaWidth.Name = "numTextAreaWidth";
        this._numTextAreaWidth.Size = new System.Drawing.Size(121, 21);
        this._numTextAreaWidth.TabIndex = 1;
        this._numTextAreaWidth.Value = new decimal(new int[] { 2, 0, 0, 0 });
        this._numTextAreaWidth.ValueChanged += new System.EventHandler(this.OnTextAreaWidthValueChanged);
        //
        // _labelAlignment
        //
        this._labelAlignment.AutoSize = true;
        this._labelAlignment.Location = new System.Drawing.Point(147, 17);
        this._labelAlignment.Name = "labelAlignment";
        this._labelAlignment.Size = new System.Drawing.Size(0, 13);
        this._labelAlignment.TabIndex = 2;
        //
        // _cbAlignment
        //
        this._cbAlignment.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this._cbAlignment.FormattingEnabled = true;
        this._cbAlignment.Items.AddRange(new object[] {
            "Left",
            "Right",
            "Center"});
        this._cbAlignment.Location = new System.Drawing.Point(150, 33);
        this._cbAlignment.Name = "cbAlignment";
        this._cbAlignment.Size = new System.Drawing.Size(121, 21);
        this._cbAlignment.TabIndex = 3;
        this._cbAlignment.SelectedIndexChanged += new System.EventHandler(this.OnTextAlignSelectedIndexChanged);
        //
        // _labelMaxLength
        //
        this._labelMaxLength.AutoSize = true;
        this._labelMaxLength.Location = new System.Drawing.Point(11, 69);
        this._labelMaxLength.Name = "labelMaxLength";
        this._labelMaxLength.Size = new System.Drawing.Size(0, 13);
        this._labelMaxLength.TabIndex = 4;
        //
        // _numMaxLength
        //
        this._numMaxLength.Location = new System.Drawing.Point(14, 85);
        this._numMaxLength.Maximum = new decimal(new int[] { 32767, 0, 0, 0 });
        this._numMaxLength.Name = "numMaxLength";
        this._numMaxLength.Size = new System.Drawing.Size(121, 21);
        this._numMaxLength.TabIndex = 5;
        this._numMaxLength.ValueChanged += new System.EventHandler(this.OnMaxLengthValueChanged);
        //
        // _chkEditable
        //
        this._chkEditable.AutoSize = true;
        this._chkEditable.Location = new System.Drawing.Point(150, 69);
        this._chkEditable.Name = "chkEditable";
        this._chkEditable.Size = new System.Drawing.Size(15, 14);
        this._chkEditable.TabIndex = 6;
        this._chkEditable.UseVisualStyleBackColor = true;
        this._chkEditable.CheckedChanged += new System.EventHandler(this.OnChkEditableCheckedChanged);
        //
        // _chkEnabled
        //
        this._chkEnabled.AutoSize = true;
        this._chkEnabled.Location = new System.Drawing.Point(150, 92);
        this._chkEnabled.Name = "chkEnabled";
        this._chkEnabled.Size = new System.Drawing.Size(64, 17);
        this._chkEnabled.TabIndex = 7;
        this._chkEnabled.Text = "Enabled";
        this._chkEnabled.UseVisualStyleBackColor = true;
        this._chkEnabled.CheckedChanged += new System.EventHandler(this.OnChkEnabledCheckedChanged);
        //
        // ComboEditMiscFloatie
        //
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(310, 163);
        this.Name = "ComboEditMiscFloatieForm";
        this.captionPanel.ResumeLayout(false);
        this.contentPanel.ResumeLayout(false);
        this.contentPanel.PerformLayout();
        this._groupBoxProperties.ResumeLayout(false);
        this._groupBoxProperties.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this._numTextAreaWidth)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this._numMaxLength)).EndInit();
        this.ResumeLayout(false);
    }
}
