/*
 * Edits a CSS measurement held in a Number object: a drop-down list picks the unit and spin
 * buttons step the value by one. The editor subscribes to the assigned Number's NumberChanged
 * event and re-raises it as ValueChanged. LoadValue brings the combo box in line with the Number's
 * unit and flags its own selection change, so OnSelectedIndexChanged does not write that unit
 * back. Spinning with no Number assigned first creates one with value zero in the unit held by the
 * Unit property.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.NormeRel.Internal;

/// <summary>
/// Control used to input css measurement units.
/// </summary>
internal class NumericUnitEditor : UserControl
{
    /// <summary>
    /// Shared list of unit choices; its order is the drop-down order, and LoadValue matches a
    /// Number's unit against these entries.
    /// </summary>
    private static readonly UnitItem[] _items = new UnitItem[]
    {
        new UnitItem(EditorConstants.ElementNames.Name8, StyleUnitType.pt),
        new UnitItem(EditorConstants.ElementNames.Name7, StyleUnitType.px),
        new UnitItem(EditorConstants.ElementNames.Name1, StyleUnitType.cm),
        new UnitItem(EditorConstants.ElementNames.Name4, StyleUnitType.mm),
        new UnitItem(EditorConstants.ElementNames.Name3, StyleUnitType.@in),
        new UnitItem(EditorConstants.ElementNames.Name6, StyleUnitType.pc),
        new UnitItem(EditorConstants.ElementNames.Name2, StyleUnitType.em),
        new UnitItem(EditorConstants.ElementNames.Name9, StyleUnitType.ex),
        new UnitItem(EditorConstants.ElementNames.Name5, StyleUnitType.Percentage)
    };

    private bool _allowNegativeValues;
    /// <summary>
    /// True while LoadValue changes the combo box, so the selection events raised by that change
    /// are ignored.
    /// </summary>
    private bool _notifyChangeInProgress;
    private Number _srcObject;
    /// <summary>
    /// Used only when a spin has to create a new Number because none is assigned; px unless set
    /// otherwise.
    /// </summary>
    private StyleUnitType _unit = StyleUnitType.px;

    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.ComboBox _comboBoxUnit;
    private SpinEditor _upDownButtons;

    /// <summary>
    /// Initializes a new instance of the <see cref="NumericUnitEditor"/> class.
    /// </summary>
    public NumericUnitEditor()
    {
        InitializeComponent();
        // Items are added after InitializeComponent creates the combo box, and each one shows its
        // ToString text.
        _comboBoxUnit.Items.AddRange(_items);
    }

    /// <summary>
    /// Gets or sets the source of the measurement unit and value.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Number Value
    {
        get
        {
            return this._srcObject;
        }
        set
        {
            // Unsubscribing before switching stops the previous Number from still raising
            // ValueChanged on this editor.
            if (this._srcObject != null)
            {
                this._srcObject.NumberChanged -= OnSrcObjectChanged;
            }
            this._srcObject = value;
            if (this._srcObject != null)
            {
                this._srcObject.NumberChanged += OnSrcObjectChanged;
            }
            LoadValue();
        }
    }
    /// <summary>
    /// Gets or sets a value indicating whether is allowed to input a negative values.
    /// </summary>
    public bool AllowNegative
    {
        get
        {
            return this._allowNegativeValues;
        }
        set
        {
            this._allowNegativeValues = value;
        }
    }
    /// <summary>
    /// Gets or sets a value of the measurement unit.
    /// </summary>
    public StyleUnitType Unit
    {
        get
        {
            return this._unit;
        }
        set
        {
            this._unit = value;
        }
    }
    /// <summary>
    /// Occurs when the value changes.
    /// </summary>
    public event EventHandler ValueChanged;

    private void OnSrcObjectChanged(object sender, EventArgs e)
    {
        if (ValueChanged != null)
        {
            ValueChanged(this, EventArgs.Empty);
        }
    }
    private void LoadValue()
    {
        this._notifyChangeInProgress = true;
        try
        {
            bool validSelectedObject = false;
            if (Value != null)
            {
                foreach (UnitItem item in _items)
                {
                    if (Value.Unit == item.Unit)
                    {
                        this._comboBoxUnit.SelectedItem = item;
                        this._comboBoxUnit.Enabled = true;
                        validSelectedObject = true;
                        break;
                    }
                }
            }
            // With no Number, or a unit missing from the list, the combo box is disabled and its
            // text cleared.
            if (!validSelectedObject)
            {
                this._comboBoxUnit.Enabled = false;
                this._comboBoxUnit.Text = null;
            }
        }
        finally
        {
            this._notifyChangeInProgress = false;
        }
    }
    private void OnUpDownBttons(object sender, SpinEventArgs args)
    {
        if (this.Value == null)
        {
            // Assigning through Value instead of the field subscribes to the new Number and loads
            // its unit into the combo box.
            this.Value = new Number(0d, this._unit);
        }
        switch (args.Direction)
        {
            case SpinDirection.Up:
                this._srcObject.Value = this._srcObject.Value + 1;
                break;
            case SpinDirection.Down:
                // Stepping down is refused at zero or below unless negatives are allowed; a value
                // of 0.5 is above zero, so it still steps to -0.5.
                if (this._srcObject.Value > 0d || this._allowNegativeValues)
                {
                    this._srcObject.Value = this._srcObject.Value - 1;
                }
                else
                {
                    this._srcObject.Value = this._srcObject.Value;
                }
                break;
        }
    }

    private void OnSelectedIndexChanged(object sender, EventArgs e)
    {
        // Skips selection changes made by LoadValue, so loading a Number does not assign its own
        // unit back to it.
        if (!this._notifyChangeInProgress)
        {
            if (this._srcObject == null)
            {
                this._srcObject = new Number();
            }

            UnitItem selectedItem = this._comboBoxUnit.SelectedItem as UnitItem;
            if (selectedItem != null)
            {
                this._srcObject.Unit = selectedItem.Unit;
            }
        }
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (null != components))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Component Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        this._comboBoxUnit = new System.Windows.Forms.ComboBox();
        this._upDownButtons = new SpinEditor();
        this.SuspendLayout();
        // 
        // _comboBoxUnit
        //  
        this._comboBoxUnit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                    | System.Windows.Forms.AnchorStyles.Right)));
        this._comboBoxUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this._comboBoxUnit.Enabled = false;
        this._comboBoxUnit.FormattingEnabled = true;
        this._comboBoxUnit.Location = new System.Drawing.Point(24, 0);
        this._comboBoxUnit.Name = "_comboBoxUnit";
        this._comboBoxUnit.Size = new System.Drawing.Size(90, 21);
        this._comboBoxUnit.TabIndex = 1;
        this._comboBoxUnit.SelectedIndexChanged += new EventHandler(this.OnSelectedIndexChanged);
        // 
        // _upDownButtons
        // 
        this._upDownButtons.Location = new System.Drawing.Point(0, 0);
        this._upDownButtons.Name = "_upDownButtons";
        this._upDownButtons.Size = new System.Drawing.Size(18, 20);
        this._upDownButtons.TabIndex = 0;
        this._upDownButtons.TabStop = false;
        this._upDownButtons.SpinRequested += new EventHandler<SpinEventArgs>(this.OnUpDownBttons);
        // 
        // NumericUnitEditor
        // 
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
        this.Controls.Add(this._upDownButtons);
        this.Controls.Add(this._comboBoxUnit);
        this.Name = "NumericUnitControl";
        this.Size = new System.Drawing.Size(114, 110);
        this.ResumeLayout(false);

    }
    #endregion

    #region Nested types

    /// <summary>
    /// Pairs a display suffix with its StyleUnitType; ToString returns the suffix, which is the
    /// text the combo box shows for the item.
    /// </summary>
    private class UnitItem
    {
        private readonly string _sufix;
        private readonly StyleUnitType _unitType;

        public UnitItem(string sufix, StyleUnitType unitType)
        {
            this._sufix = sufix;
            this._unitType = unitType;
        }

        public string Text
        {
            get
            {
                return this._sufix;
            }
        }

        public StyleUnitType Unit
        {
            get
            {
                return this._unitType;
            }
        }

        public override string ToString()
        {
            return Text;
        }
    }
    #endregion
}
