/*
 * Lets the designer edit a ribbon item's label, text, tooltip and cue banner in four text boxes.
 * LoadPropertyValues copies the current values from the item, and typing only marks the form
 * dirty. ApplyTextChanged writes all four edits back together when a box is validated, when Enter
 * is pressed, or when the form deactivates. Writes go through property descriptors found on the
 * base form's host, while reads go straight to the item's properties.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.Ribbon;
using C1.Win.Ribbon.Localization;

// Use for:
// RibbonComboBox: Label, Text, CueBanner
// RibbonNumericBox: Label, Text, CueBanner
// RibbonTextBox: Label, Text,CueBanner
// RibbonDatePicker: Label, Text, CueBanner
// RibbonTimePicker: Label, Text, CueBanner
/// <summary>
/// This form is used to show "Text" part of the floatie window.
/// </summary>
internal class TextFloatieForm : FloatieFormBase
{
    private RibbonItem _item;
    /// <summary>
    /// Set by any TextChanged in the four boxes and cleared when values are loaded or applied; it
    /// decides whether a pending edit still needs writing.
    /// </summary>
    private bool _dirty; //When TextChanged, shouldn't update the control.

    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.GroupBox _groupBoxText;
    private System.Windows.Forms.Label _labelLabel;
    private System.Windows.Forms.TextBox _txtItemLabel;
    private System.Windows.Forms.Label _labelText;
    private System.Windows.Forms.TextBox _txtItemText;
    private System.Windows.Forms.Label _labelToolTip;
    private System.Windows.Forms.TextBox _txtItemToolTip;
    private System.Windows.Forms.Label _labelCue;
    private System.Windows.Forms.TextBox _txtItemCue;

    public TextFloatieForm()
    {
        InitializeComponent();
        //
        // Language resource
        //
        this.captionLabel.Text = DesignStrings.MiscStrings.TextSettings;
        this._labelLabel.Text = DesignStrings.MiscStrings.LabelColon;
        this._labelText.Text = DesignStrings.MiscStrings.TextColon;
        this._labelToolTip.Text = DesignStrings.MiscStrings.ToolTipColon;
        this._labelCue.Text = DesignStrings.MiscStrings.CueBannerColon;
    }

    public TextFloatieForm(RibbonItem item)
        : this()
    {
        _item = item;
    }

    /// <summary>
    /// Each of the five item types is read through its own cast. An item of any other type gets
    /// only its ToolTip loaded, and the other boxes keep their previous text.
    /// </summary>
    protected override void LoadPropertyValues()
    {
        if (_item is RibbonComboBox)
        {
            RibbonComboBox comboBox = (RibbonComboBox)_item;
            this._txtItemLabel.Text = comboBox.Label;
            this._txtItemText.Text = comboBox.Text;
            this._txtItemCue.Text = comboBox.CueBanner;
        }
        else if (_item is RibbonDatePicker)
        {
            RibbonDatePicker datePicker = (RibbonDatePicker)_item;
            this._txtItemLabel.Text = datePicker.Label;
            this._txtItemText.Text = datePicker.Text;
            this._txtItemCue.Text = datePicker.CueBanner;
        }
        else if (_item is RibbonNumericBox)
        {
            RibbonNumericBox numericPicker = (RibbonNumericBox)_item;
            this._txtItemLabel.Text = numericPicker.Label;
            this._txtItemText.Text = numericPicker.Text;
            this._txtItemCue.Text = numericPicker.CueBanner;
        }
        else if (_item is RibbonTextBox)
        {
            RibbonTextBox textBox = (RibbonTextBox)_item;
            this._txtItemLabel.Text = textBox.Label;
            this._txtItemText.Text = textBox.Text;
            this._txtItemCue.Text = textBox.CueBanner;
        }
        else if (_item is RibbonTimePicker)
        {
            RibbonTimePicker timePicker= (RibbonTimePicker)_item;
            this._txtItemLabel.Text = timePicker.Label;
            this._txtItemText.Text = timePicker.Text;
            this._txtItemCue.Text = timePicker.CueBanner;
        }
        this._txtItemToolTip.Text = _item.ToolTip;
        // Filling the boxes above raised TextChanged and set _dirty; clearing it here keeps loaded
        // values from being written back as if they had been edited.
        _dirty = false;
    }


    protected override void OnDeactivate(EventArgs e)
    {
        if (_dirty) ApplyTextChanged();
        base.OnDeactivate(e);
    }

    private void OnControlValidated(object sender, EventArgs e)
    {
        if (_dirty) ApplyTextChanged();
    }

    private void OnControlKeyPress(object sender, KeyPressEventArgs e)
    {
        // '\r' is the Enter key; marking it handled stops the text box from processing it further.
        if (_dirty && e.KeyChar == '\r')
        {
            ApplyTextChanged();
            e.Handled = true;
        }
    }

    private void OnControlTextChanged(object sender, EventArgs e)
    {
        _dirty = true;
    }

    private void ApplyTextChanged()
    {
        // Cleared before writing, so it stays false even when the Label write fails and the method
        // returns early.
        _dirty = false;

        PropertyDescriptor p = this.host.FindProperty(_item, "Label");

        // Only the Label write is guarded. On an InvalidOperationException the error is shown
        // through the designer client, and the Text, ToolTip and CueBanner edits are not written.
        try
        {
            p.SetValue(_item, this._txtItemLabel.Text);
        }
        catch (InvalidOperationException exp)
        {
            this.host.DesignerClient.ShowError(exp);
            return;
        }

        p = this.host.FindProperty(_item, "Text");
        p.SetValue(_item, this._txtItemText.Text);

        p = this.host.FindProperty(_item, "ToolTip");
        p.SetValue(_item, this._txtItemToolTip.Text);

        // The CueBanner write is skipped when FindProperty returns null for it.
        p = this.host.FindProperty(_item, "CueBanner");
        if (p!=null)
            p.SetValue(_item, this._txtItemCue.Text);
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
    /// Each text box wires KeyPress, Validated and TextChanged to the same three shared handlers,
    /// so any box can trigger an apply of all four.
    /// </summary>
    private void InitializeComponent()
    {
        this._groupBoxText = new System.Windows.Forms.GroupBox();
        this._labelLabel = new System.Windows.Forms.Label();
        this._txtItemLabel = new System.Windows.Forms.TextBox();
        this._labelText = new System.Windows.Forms.Label();
        this._txtItemText = new System.Windows.Forms.TextBox();
        this._labelToolTip = new System.Windows.Forms.Label();
        this._txtItemToolTip = new System.Windows.Forms.TextBox();
        this._labelCue = new System.Windows.Forms.Label();
        this._txtItemCue = new System.Windows.Forms.TextBox();
        this.captionPanel.SuspendLayout();
        this.contentPanel.SuspendLayout();
        this._groupBoxText.SuspendLayout();
        this.SuspendLayout();
        //
        // captionPanel
        //
        this.captionPanel.Size = new System.Drawing.Size(380, 19);
        //
        // contentPanel
        //
        this.contentPanel.Controls.Add(this._groupBoxText);
        this.contentPanel.Size = new System.Drawing.Size(380, 187);
        this.contentPanel.TabIndex = 0;
        this.contentPanel.Controls.SetChildIndex(this.resetLink, 0);
        this.contentPanel.Controls.SetChildIndex(this._groupBoxText, 0);
        //
        // resetLink
        //
        this.resetLink.Visible = false;
        //
        // captionLabel
        //
        this.captionLabel.Size = new System.Drawing.Size(362, 15);
        this.captionLabel.TabIndex = 1;
        //
        // _groupBoxText
        //
        this._groupBoxText.Controls.Add(this._labelLabel);
        this._groupBoxText.Controls.Add(this._txtItemLabel);
        this._groupBoxText.Controls.Add(this._labelText);
        this._groupBoxText.Controls.Add(this._txtItemText);
        this._groupBoxText.Controls.Add(this._labelToolTip);
        this._groupBoxText.Controls.Add(this._txtItemToolTip);
        this._groupBoxText.Controls.Add(this._labelCue);
        this._groupBoxText.Controls.Add(this._txtItemCue);
        this._groupBoxText.FlatStyle = System.Windows.Forms.FlatStyle.System;
        this._groupBoxText.Location = new System.Drawing.Point(12, 6);
        this._groupBoxText.Name = "groupBox1";
        this._groupBoxText.Size = new System.Drawing.Size(355, 168);
        this._groupBoxText.TabIndex = 1;
        this._groupBoxText.TabStop = false;
        //
        // _labelLabel
        //
        this._labelLabel.AutoSize = true;
        this._labelLabel.Location = new System.Drawing.Point(6, 21);
        this._labelLabel.Name = "labelLabel";
        this._labelLabel.Size = new System.Drawing.Size(33, 13);
        this._labelLabel.TabIndex = 0;
        //
        // _txtItemLabel
        //
        this._txtItemLabel.Location = new System.Drawing.Point(74, 19);
        this._txtItemLabel.Name = "txtItemLabel";
        this._txtItemLabel.Size = new System.Drawing.Size(266, 21);
        this._txtItemLabel.TabIndex = 1;
        this._txtItemLabel.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnControlKeyPress);
        this._txtItemLabel.Validated += new System.EventHandler(this.OnControlValidated);
        this._txtItemLabel.TextChanged += new System.EventHandler(this.OnControlTextChanged);
        //
        // _labelText
        //
        this._labelText.AutoSize = true;
        this._labelText.Location = new System.Drawing.Point(6, 59);
        this._labelText.Name = "labelText";
        this._labelText.Size = new System.Drawing.Size(64, 13);
        this._labelText.TabIndex = 2;
        //
        // _txtItemText
        //
        this._txtItemText.Location = new System.Drawing.Point(74, 56);
        this._txtItemText.Name = "txtItemText";
        this._txtItemText.Size = new System.Drawing.Size(265, 21);
        this._txtItemText.TabIndex = 3;
        this._txtItemText.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnControlKeyPress);
        this._txtItemText.Validated += new System.EventHandler(this.OnControlValidated);
        this._txtItemText.TextChanged += new System.EventHandler(this.OnControlTextChanged);
        //
        // _labelToolTip
        //
        this._labelToolTip.AutoSize = true;
        this._labelToolTip.Location = new System.Drawing.Point(6, 97);
        this._labelToolTip.Name = "labelToolTip";
        this._labelToolTip.Size = new System.Drawing.Size(45, 13);
        this._labelToolTip.TabIndex = 4;
        //
        // _txtItemToolTip
        //
        this._txtItemToolTip.Location = new System.Drawing.Point(74, 94);
        this._txtItemToolTip.Name = "txtItemToolTip";
        this._txtItemToolTip.Size = new System.Drawing.Size(266, 21);
        this._txtItemToolTip.TabIndex = 5;
        this._txtItemToolTip.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnControlKeyPress);
        this._txtItemToolTip.Validated += new System.EventHandler(this.OnControlValidated);
        this._txtItemToolTip.TextChanged += new System.EventHandler(this.OnControlTextChanged);
        //
        // _labelCue
        //
        this._labelCue.AutoSize = true;
        this._labelCue.Location = new System.Drawing.Point(6, 135);
        this._labelCue.Name = "labelCue";
        this._labelCue.Size = new System.Drawing.Size(68, 13);
        this._labelCue.TabIndex = 6;
        //
        // _txtItemCue
        //
        this._txtItemCue.Location = new System.Drawing.Point(74, 132);
        this._txtItemCue.Name = "txtItemCue";
        this._txtItemCue.Size = new System.Drawing.Size(266, 21);
        this._txtItemCue.TabIndex = 7;
        this._txtItemCue.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnControlKeyPress);
        this._txtItemCue.Validated += new System.EventHandler(this.OnControlValidated);
        this._txtItemCue.TextChanged += new System.EventHandler(this.OnControlTextChanged);
        //
        // TextFloatieForm
        //
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(380, 206);
        this.Name = "TextFloatieForm";
        this.captionPanel.ResumeLayout(false);
        this.contentPanel.ResumeLayout(false);
        this.contentPanel.PerformLayout();
        this._groupBoxText.ResumeLayout(false);
        this._groupBoxText.PerformLayout();
        this.ResumeLayout(false);
    }
}
