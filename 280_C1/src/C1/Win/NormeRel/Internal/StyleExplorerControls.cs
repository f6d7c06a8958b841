/*
 * Holds two small editor controls. ValueStateHost shows a 16x16 picture whose image and tooltip
 * follow a ValidationState, and raises StateChanged when the picture is clicked in one of the
 * three non-None states. UnitEditor pairs a spin control with a unit drop-down over a ParsedValue:
 * spinning changes the value's number, choosing a unit changes its unit, and the value's own
 * ValueChanged is forwarded as the editor's ValueChanged. Synchronize copies the current unit into
 * the drop-down under a guard flag, so that this programmatic selection is not written back to the
 * value.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace C1.Win.NormeRel.Internal
{
    /// <summary>
    /// The state images come from outside through the StateImage properties; a state whose image
    /// was never set shows an empty picture.
    /// </summary>
    internal class ValueStateHost : UserControl
    {
        /// <summary>
        /// Backing delegate for the explicit add/remove accessors of StateChanged; it is null while
        /// nobody subscribes.
        /// </summary>
        EventHandler _stateChanged;

        /// <summary>
        /// Occurs when the picture is clicked while a non-default <see cref="State"/> is shown.
        /// </summary>
        public event EventHandler StateChanged
        {
            add
            {
                _stateChanged += value;
            }
            remove
            {
                _stateChanged -= value;
            }
        }

        Image _stateImageNone;
        Image _stateImageD;
        Image _stateImageB;
        Image _stateImageC;

        ValidationState _state;
        ToolTip _toolTip;
        bool _pictureVisible;
        /// <summary>
        /// Upper bound checked by EnsureImageSize; it matches the 16x16 picture box and control
        /// size set in InitializeComponent.
        /// </summary>
        Size _iconSize = new Size(16, 16);

        public ValueStateHost()
        {
            // InitializeComponent must run first because it creates _pictureBox, which the click
            // subscription below needs.
            InitializeComponent();
            _toolTip = new ToolTip();
            _pictureVisible = true;
            _pictureBox.Click += new EventHandler(_pictureBox_Click);
        }

        public bool PictureVisible
        {
            get
            {
                return _pictureVisible;
            }
            set
            {
                // Hiding the picture also stops clicks on it, so StateChanged cannot be raised
                // while it is hidden.
                _pictureVisible = value;
                _pictureBox.Visible = _pictureVisible;
            }
        }

        public ValidationState State
        {
            get
            {
                return _state;
            }
            set
            {
                // The field is assigned before the switch, so an undefined enum value is stored
                // even though the setter then throws ArgumentOutOfRangeException.
                _state = value;
                switch (_state)
                {
                    case ValidationState.None:
                        {
                            // None shows the StateImageNone picture and clears the tooltip with an
                            // empty string.
                            _pictureBox.Image = _stateImageNone;
                            _toolTip.SetToolTip(_pictureBox, string.Empty);
                        }
                        break;
                    // The image letters do not follow the enum order: LocalRestoreInheritedValue
                    // uses B, InheritedRestoreInheritedValue uses C, and Inherited uses D.
                    case ValidationState.LocalRestoreInheritedValue:
                        {
                            _pictureBox.Image = _stateImageB;
                            _toolTip.SetToolTip(_pictureBox, EditorConstants.MessageStrings.ThirdMessage);
                        }
                        break;
                    case ValidationState.InheritedRestoreInheritedValue:
                        {
                            _pictureBox.Image = _stateImageC;
                            _toolTip.SetToolTip(_pictureBox, EditorConstants.MessageStrings.FirstMessage);
                        }
                        break;
                    case ValidationState.Inherited:
                        {
                            _pictureBox.Image = _stateImageD;
                            _toolTip.SetToolTip(_pictureBox, EditorConstants.MessageStrings.SecondMessage);
                        }
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }

            }
        }

        public Image StateImageNone
        {
            get
            {
                return _stateImageNone;
            }
            set
            {
                // Validation runs before assignment, so an oversized image leaves the previous one
                // in place. Storing an image does not refresh the picture until State is set
                // again.
                EnsureImageSize(value);
                _stateImageNone = value;
            }
        }

        public Image StateImageD
        {
            get
            {
                return _stateImageD;
            }
            set
            {
                EnsureImageSize(value);
                _stateImageD = value;
            }
        }

        public Image StateImageB
        {
            get
            {
                return _stateImageB;
            }
            set
            {
                EnsureImageSize(value);
                _stateImageB = value;
            }
        }

        public Image StateImageC
        {
            get
            {
                return _stateImageC;
            }
            set
            {
                EnsureImageSize(value);
                _stateImageC = value;
            }
        }

        private void EnsureImageSize(Image value)
        {
            // A null image is accepted and simply clears that state's picture.
            if (value == null)
            {
                return;
            }
            // Either dimension above 16 fails, so 16x17 is rejected while 16x16 or 8x16 pass.
            if (value.Size.Height > _iconSize.Height || value.Size.Width > _iconSize.Width)
            {
                throw new ArgumentException("Image size must be less or equal 16x16", "image");
            }
        }

        private void RaiseStateChanged()
        {
            // Clicks in the None state are ignored; only the three states that carry an
            // inheritance image notify listeners.
            if (_state == ValidationState.LocalRestoreInheritedValue || _state == ValidationState.Inherited || _state == ValidationState.InheritedRestoreInheritedValue)
            {
                if (_stateChanged != null)
                {
                    _stateChanged(this, EventArgs.Empty);
                }
            }
        }        

        #region Component Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private PictureBox _pictureBox;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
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
            this._pictureBox = new PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this._pictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // _pictureBox
            // 
            this._pictureBox.Location = new System.Drawing.Point(0, 0);
            this._pictureBox.Name = "_pictureBox";
            this._pictureBox.Size = new System.Drawing.Size(16, 16);
            this._pictureBox.TabIndex = 0;
            this._pictureBox.TabStop = false;
            // 
            // ValueStateHost
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;       
            this.Controls.Add(this._pictureBox);
            this.Name = "InheritedStylePropertyStateBox";
            this.Size = new System.Drawing.Size(16, 16);
            ((System.ComponentModel.ISupportInitialize)(this._pictureBox)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// Wired in the constructor rather than in InitializeComponent; this is the only route to
        /// RaiseStateChanged.
        /// </summary>
        private void _pictureBox_Click(object sender, EventArgs e)
        {
            RaiseStateChanged();
        }

        #endregion
    }

    /// <summary>
    /// The editor does not store the number itself: it changes Value.Value and Value.Unit in place
    /// and relies on the value's ValueChanged to report back.
    /// </summary>
    internal class UnitEditor : UserControl
    {

        #region  Items classes helper

        /// <summary>
        /// Pairs a display label with a unit; ToString returns the label so the ComboBox shows it.
        /// </summary>
        private class UnitItem
        {
            private string _text;
            StyleUnitType _type;

            public UnitItem(string text,StyleUnitType type)
            {
                _text = text;
                _type = type;
            }

            public string Label
            {
                get
                {
                    return _text;
                }
            }

            public StyleUnitType UnitType
            {
                get
                {
                    return _type;
                }
            }

            public override string ToString()
            {
                return Label;
            }
        }
        #endregion       

        bool _allowNegative;
        /// <summary>
        /// True only while Synchronize runs, so selection changes made there are not written back
        /// to the value.
        /// </summary>
        bool _ignoreIndexChanging;
        ParsedValue _value;
        /// <summary>
        /// Unit given to a ParsedValue that the spin buttons create when none exists; it never
        /// converts an existing value.
        /// </summary>
        StyleUnitType _styleType = StyleUnitType.px;
        
        #region Ctors and Destructor
        public UnitEditor()
        {
            InitializeComponent();
            this._comboBoxUnit.Items.AddRange(_items);
        }
        #endregion


        /// <summary>
        /// Value of current <see cref="ParsedValue">ParsedValue</see>.
        /// </summary>
        public ParsedValue Value
        {
            set
            {
                // Unsubscribes from the old value before replacing it. Assigning the same instance
                // again unsubscribes and resubscribes, leaving exactly one handler.
                if (_value != null)
                {
                    _value.ValueChanged -= _value_ChangeValue;
                }
                _value = value;

                if (_value != null)
                {
                    _value.ValueChanged += _value_ChangeValue;
                }
                // Refreshes the drop-down from the new value, or disables it when the value is
                // null.
                Synchronize();
            }
            get
            {
                return _value;
            }
        }

        /// <summary>
        /// Gets or sets a value that determines whether the value may be decreased below zero.
        /// </summary>
        public bool AllowNegative
        {
            get { return _allowNegative; }
            set { _allowNegative = value; }
        }

        public StyleUnitType UnitType
        {
            get
            {
                return _styleType;
            }
            set
            {
                _styleType = value;
            }
        }

        #region Event handlers

        public event EventHandler ValueChanged
        {
            add
            {
                // Delegate.Combine and Remove work like += and -= on the private delegate.
                _changeValue = (EventHandler)Delegate.Combine(_changeValue, value);
            }
            remove
            {
                _changeValue = (EventHandler)Delegate.Remove(_changeValue, value);
            }
        }

        private EventHandler _changeValue;

        private void udButtons_BoundValueChanged(object sender, SpinEventArgs e)
        {
            // With no value yet, a spin creates one at 0 in _styleType through the Value setter,
            // which also subscribes to it and synchronizes the drop-down.
            if (Value == null)
            {
                Value = new ParsedValue(0, _styleType);
            }

            SpinDirection action = e.Direction;
            switch (action)
            {
                case SpinDirection.Up:
                    // Reads Value.Value, adds one and writes the result back through the
                    // ParsedValue property setter.
                    ++Value.Value;
                    break;
                case SpinDirection.Down:
                    // Down stops at zero unless negatives are allowed: 1 becomes 0, while 0 stays
                    // 0. With AllowNegative, 0 becomes -1.
                    if (Value.Value > 0 || _allowNegative)
                    {
                        --Value.Value;
                    }
                    else
                    {
                        // At the floor, the current number is written back unchanged instead of
                        // being decremented.
                        Value.Value = Value.Value;
                    }
                    break;
                default:
                    break;
            }


        }

        private void _comboBoxUnit_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Returns while Synchronize is selecting an item, so that selection is not pushed back
            // into the value.
            if (_ignoreIndexChanging)
            {
                return;
            }
            if (Value == null)
            {
                // Assigned to the field rather than through Value, so no ValueChanged subscription
                // is made for this new value.
                _value = new ParsedValue();
            }
            UnitItem item = _comboBoxUnit.SelectedItem as UnitItem;
            if (item != null)
            {
                // The unit change goes straight to the ParsedValue; the editor hears of it only
                // through its ValueChanged subscription.
                Value.Unit = item.UnitType;                
            }
        }
        #endregion

        void _value_ChangeValue(object sender, EventArgs e)
        {
            // Re-raises the value's change as this editor's ValueChanged, with the editor as
            // sender and empty arguments.
            if (_changeValue != null)
            {
                _changeValue(this, EventArgs.Empty);
            }
        }

        #region Synchronize

        private void Synchronize()
        {
            // The guard is set before any selection change, and the finally block clears it even
            // if selecting throws.
            _ignoreIndexChanging = true;
            try
            {
                bool found = false;
                if (_value != null)
                {
                    // Linear search over the fixed items; the first item whose unit matches is
                    // selected and the drop-down is enabled.
                    foreach (UnitItem item in _items)
                    {
                        if (_value.Unit == item.UnitType)
                        {
                            _comboBoxUnit.SelectedItem = item;
                            _comboBoxUnit.Enabled = true;
                            found = true;
                            break;
                        }
                    }
                }
                // With no value, or a unit not in the list, the drop-down is disabled and its text
                // cleared.
                if (!found)
                {
                    _comboBoxUnit.Enabled = false;
                    _comboBoxUnit.Text = null;
                }
            }
            finally
            {
                _ignoreIndexChanging = false;
            }
        }
        #endregion

        #region Component Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private ComboBox _comboBoxUnit;
        private SpinEditor _upDownButtons;        
        /// <summary>
        /// Static and shared by every UnitEditor; the constructor adds these items to each
        /// drop-down in this order, which is the order shown.
        /// </summary>
        private static UnitItem[] _items = new UnitItem[] {                                                                                                                                
        new UnitItem(EditorConstants.ToolbarStrings.EighthLabel,StyleUnitType.pt),                                                                
        new UnitItem(EditorConstants.ToolbarStrings.SeventhLabel,StyleUnitType.px),                                                                       
        new UnitItem(EditorConstants.ToolbarStrings.FirstLabel,StyleUnitType.cm),                                                                    
        new UnitItem(EditorConstants.ToolbarStrings.FourthLabel,StyleUnitType.mm),                                                                     
        new UnitItem(EditorConstants.ToolbarStrings.ThirdLabel,StyleUnitType.@in),                                                                        
        new UnitItem(EditorConstants.ToolbarStrings.SixthLabel,StyleUnitType.pc),                                                                        
        new UnitItem(EditorConstants.ToolbarStrings.SecondLabel,StyleUnitType.em),                                                                        
        new UnitItem(EditorConstants.ToolbarStrings.NinthLabel,StyleUnitType.ex),                                                                        
        new UnitItem(EditorConstants.ToolbarStrings.FifthLabel,StyleUnitType.Percentage)};                                                                               

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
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
            this._comboBoxUnit = new ComboBox();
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
            this._comboBoxUnit.SelectedIndexChanged += new EventHandler(this._comboBoxUnit_SelectedIndexChanged);
            // 
            // _upDownButtons
            // 
            this._upDownButtons.Location = new System.Drawing.Point(0, 0);
            this._upDownButtons.Name = "_upDownButtons";
            this._upDownButtons.Size = new System.Drawing.Size(18, 20);
            this._upDownButtons.TabIndex = 0;
            this._upDownButtons.TabStop = false;
            this._upDownButtons.SpinRequested += new EventHandler<SpinEventArgs>(this.udButtons_BoundValueChanged);
            // 
            // UnitEditor
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this._upDownButtons);
            this.Controls.Add(this._comboBoxUnit);
            this.Name = "NumericUnitControl";
            this.Size = new System.Drawing.Size(114, 110);

            this.ResumeLayout(false);

        }

        #endregion

        #endregion
    }


}
