namespace C1.Win.C1TrueDBGrid
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Collections.Generic;

using Grid.Editing;
using App.Drag;

    /// <summary>
    /// Editor for a column filter.
    /// </summary>
    internal class ColumnFilterEditor : UserControl, IC1ColumnFilterEditor
    {
        private ColumnFilter _cf;

        public ColumnFilterEditor()
        {
            InitializeComponent();
        }

        #region IFilterEditor Members

        void IC1ColumnFilterEditor.Initialize(IGridBase editedItem, int editedIndex, IC1ColumnFilter valuesProvider)
        {
            Font = editedItem.FilterEditorFont;

            _cf = valuesProvider as ColumnFilter;

            Type valueType = GridFilterHandler.GetColumnDataType(editedItem.ColByIndex(editedIndex));

            // The split button takes the label and image of the numeric or date/time button, so it
            // matches the column type. Any other type keeps "Text Filter".
            if (ValueConverter.IsNumericType(valueType))
            {
                _btnTextFilter.Text = _mnuNumericFilter.Text;
                _btnTextFilter.Image = _mnuNumericFilter.Image;
            }
            else if (valueType == typeof(DateTime))
            {
                _btnTextFilter.Text = _mnuDateTimeFilter.Text;
                _btnTextFilter.Image = _mnuDateTimeFilter.Image;
            }
            ToolStripMenuItem item0 = _mnuDoesNotContain;
            ToolStripMenuItem item1 = _mnuEndsWith;
            bool visible;
            // The Begins With, Ends With, Contains and Does Not Contain items are shown only for
            // string columns.
            _mnuBeginsWith.Visible = visible = _mnuContains.Visible = valueType == typeof(string);
            item1.Visible = visible;
            item0.Visible = visible;

            ToolStripMenuItem item2 = _mnuLessThanOrEqualTo;
            ToolStripMenuItem item3 = _mnuLessThan;
            // The relational and Between items are hidden for string columns and shown for all
            // other types.
            _mnuGreaterThanOrEqualTo.Visible = visible = _mnuGreaterThan.Visible = _mnuBetween.Visible = !(valueType == typeof(string));
            item3.Visible = visible;
            item2.Visible = visible;

            // This separator is hidden for every column type.
            _mnuSep2.Visible = false;

            IC1ColumnFilterEditor valueEditor = _valueFilterEditor;
            IC1ColumnFilterEditor conditionEditor = _conditionFilterEditor;
            valueEditor.Initialize(editedItem, editedIndex, _cf.ValueFilter);
            conditionEditor.Initialize(editedItem, editedIndex, _cf.ConditionFilter);

            // The condition editor opens when a condition filter is already set. Otherwise the
            // value list opens.
            ActiveEditor = _cf.ConditionFilter.IsActive ? conditionEditor : valueEditor;
        }

        /// <summary>
        /// Only one filter kind stays in effect. After the visible editor applies its changes, the
        /// state behind the other editor is cleared.
        /// </summary>
        void IC1ColumnFilterEditor.ApplyChanges()
        {
            ActiveEditor.ApplyChanges();

            if (ActiveEditor == _valueFilterEditor)
            {
                _cf.ConditionFilter.Reset();
            }
            else
            {
                _cf.ValueFilter.Reset();
            }
        }

        bool IC1ColumnFilterEditor.KeepFormOpen
        {
            get { return false; }
        }
        #endregion

        public IC1ColumnFilterEditor ActiveEditor
        {
            get
            {
                // Visibility of the value list decides which editor is active.
                return _valueFilterEditor.Visible ? _valueFilterEditor : (IC1ColumnFilterEditor)_conditionFilterEditor;
            }
            set
            {
                SuspendLayout();
                bool useValueFilter = value == _valueFilterEditor;

                _valueFilterEditor.Visible = useValueFilter;
                _conditionFilterEditor.Visible = !useValueFilter;

                // Both editors fill the client area, and only the visible one takes up the space.
                _valueFilterEditor.Dock = DockStyle.Fill;
                _conditionFilterEditor.Dock = DockStyle.Fill;

                // The toolbar offers a switch to the editor that is not shown: the filter button
                // while the value list is visible, and the value button while conditions are
                // visible.
                _btnTextFilter.Visible = useValueFilter;
                _mnuValueFilter.Visible = !useValueFilter;
                ResumeLayout();
            }
        }

        protected override void OnParentChanged(EventArgs e)
        {
            Form form = TopLevelControl as Form;
            if (form != null)
            {
                foreach (Control c in form.Controls)
                {
                    ToolStrip strip = c as ToolStrip;
                    if (strip != null)
                    {
                        // Move our _toolStrip items to the tool strip on the host form.
                        _toolStrip.Visible = false;
                       // Items are taken from index 0 until the strip is empty, so the collection
                       // is never changed while it is being enumerated.
                       while(_toolStrip.Items.Count > 0)
                       {
                           ToolStripItem item = _toolStrip.Items[0];
                           _toolStrip.Items.RemoveAt(0);
                           item.Font = strip.Font;
                           strip.Items.Add(item);
                       }
                        break;
                    }
                }
                // When the host form loses activation, any open operator drop-down is closed.
                form.Deactivate += new EventHandler(OnFormDeactivate);
            }
            base.OnParentChanged(e);
        }

        private void OnFormDeactivate(object sender, EventArgs e)
        {
            _btnTextFilter.DropDown.Close();
        }

        private void OnTextFilterButtonClick(object sender, EventArgs e)
        {
            ActiveEditor = _conditionFilterEditor;
        }

        /// <summary>
        /// Each menu Tag holds the ConditionOperator number as a string, for example "3" for
        /// Greater than. Items whose Tag does not parse as an int, such as the separators, are
        /// ignored.
        /// </summary>
        private void OnDropDownItemClicked(object sender,
            ToolStripItemClickedEventArgs e)
        {
            int tag;
            if (int.TryParse(e.ClickedItem.Tag as string, out tag))
            {
                _conditionFilterEditor.SetOperator((ConditionOperator)tag);
                ActiveEditor = _conditionFilterEditor;
            }
        }

        private void OnValueListButtonClick(object sender, EventArgs e)
        {
            ActiveEditor = _valueFilterEditor;
        }

        protected override void Dispose(bool disposing)
        {
            if ( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ColumnFilterEditor));
            _toolStrip = new ToolStrip();
            _btnTextFilter = new ToolStripSplitButton();
            _mnuEquals = new ToolStripMenuItem();
            _mnuDoesNotEqual = new ToolStripMenuItem();
            _mnuSep1 = new ToolStripSeparator();
            _mnuBeginsWith = new ToolStripMenuItem();
            _mnuEndsWith = new ToolStripMenuItem();
            _mnuContains = new ToolStripMenuItem();
            _mnuDoesNotContain = new ToolStripMenuItem();
            _mnuSep2 = new ToolStripSeparator();
            _mnuGreaterThan = new ToolStripMenuItem();
            _mnuGreaterThanOrEqualTo = new ToolStripMenuItem();
            _mnuLessThan = new ToolStripMenuItem();
            _mnuLessThanOrEqualTo = new ToolStripMenuItem();
            _mnuBetween = new ToolStripMenuItem();
            _mnuDateTimeFilter = new ToolStripSplitButton();
            _mnuNumericFilter = new ToolStripSplitButton();
            _mnuValueFilter = new ToolStripButton();
            _conditionFilterEditor = new ConditionFilterEditor();
            _valueFilterEditor = new ValueFilterEditor();
            _toolStrip.SuspendLayout();
            SuspendLayout();
            // 
            // _toolStrip
            // 
            _toolStrip.Dock = DockStyle.Bottom;
            _toolStrip.GripStyle = ToolStripGripStyle.Hidden;
            _toolStrip.Items.AddRange(new ToolStripItem[] {
            _btnTextFilter,
            _mnuDateTimeFilter,
            _mnuNumericFilter,
            _mnuValueFilter});
            _toolStrip.Location = new Point(0, 169);
            _toolStrip.Name = "_toolStrip";
            _toolStrip.RenderMode = ToolStripRenderMode.System;
            _toolStrip.Size = new Size(489, 25);
            _toolStrip.TabIndex = 2;
            // 
            // _btnTextFilter
            // 
            _btnTextFilter.AutoToolTip = false;
            _btnTextFilter.DropDownItems.AddRange(new ToolStripItem[] {
            _mnuEquals,
            _mnuDoesNotEqual,
            _mnuSep1,
            _mnuBeginsWith,
            _mnuEndsWith,
            _mnuContains,
            _mnuDoesNotContain,
            _mnuSep2,
            _mnuGreaterThan,
            _mnuGreaterThanOrEqualTo,
            _mnuLessThan,
            _mnuLessThanOrEqualTo,
            _mnuBetween});
            _btnTextFilter.Image = (Image)resources.GetObject("_btnTextFilter.Image");
            _btnTextFilter.ImageTransparentColor = Color.Magenta;
            _btnTextFilter.Name = "_btnTextFilter";
            _btnTextFilter.Size = new Size(106, 22);
            _btnTextFilter.Text = "Text &Filter";
            _btnTextFilter.ButtonClick += new EventHandler(OnTextFilterButtonClick);
            _btnTextFilter.DropDownItemClicked += new ToolStripItemClickedEventHandler(OnDropDownItemClicked);
            // 
            // _mnuEquals
            // 
            _mnuEquals.Name = "_mnuEquals";
            _mnuEquals.Size = new Size(249, 22);
            _mnuEquals.Tag = "1";
            _mnuEquals.Text = "&Equals...";
            // 
            // _mnuDoesNotEqual
            // 
            _mnuDoesNotEqual.Name = "_mnuDoesNotEqual";
            _mnuDoesNotEqual.Size = new Size(249, 22);
            _mnuDoesNotEqual.Tag = "2";
            _mnuDoesNotEqual.Text = "Does &Not Equal...";
            // 
            // _mnuSep1
            // 
            _mnuSep1.Name = "_mnuSep1";
            _mnuSep1.Size = new Size(246, 6);
            // 
            // _mnuBeginsWith
            // 
            _mnuBeginsWith.Name = "_mnuBeginsWith";
            _mnuBeginsWith.Size = new Size(249, 22);
            _mnuBeginsWith.Tag = "9";
            _mnuBeginsWith.Text = "Begins W&ith...";
            // 
            // _mnuEndsWith
            // 
            _mnuEndsWith.Name = "_mnuEndsWith";
            _mnuEndsWith.Size = new Size(249, 22);
            _mnuEndsWith.Tag = "10";
            _mnuEndsWith.Text = "Ends Wi&th...";
            // 
            // _mnuContains
            // 
            _mnuContains.Name = "_mnuContains";
            _mnuContains.Size = new Size(249, 22);
            _mnuContains.Tag = "7";
            _mnuContains.Text = "Cont&ains...";
            // 
            // _mnuDoesNotContain
            // 
            _mnuDoesNotContain.Name = "_mnuDoesNotContain";
            _mnuDoesNotContain.Size = new Size(249, 22);
            _mnuDoesNotContain.Tag = "8";
            _mnuDoesNotContain.Text = "&Does Not Contain...";
            // 
            // _mnuSep2
            // 
            _mnuSep2.Name = "_mnuSep2";
            _mnuSep2.Size = new Size(246, 6);
            // 
            // _mnuGreaterThan
            // 
            _mnuGreaterThan.Name = "_mnuGreaterThan";
            _mnuGreaterThan.Size = new Size(249, 22);
            _mnuGreaterThan.Tag = "3";
            _mnuGreaterThan.Text = "&Greater than...";
            // 
            // _mnuGreaterThanOrEqualTo
            // 
            _mnuGreaterThanOrEqualTo.Name = "_mnuGreaterThanOrEqualTo";
            _mnuGreaterThanOrEqualTo.Size = new Size(249, 22);
            _mnuGreaterThanOrEqualTo.Tag = "5";
            _mnuGreaterThanOrEqualTo.Text = "Greater than &or Equal to...";
            // 
            // _mnuLessThan
            // 
            _mnuLessThan.Name = "_mnuLessThan";
            _mnuLessThan.Size = new Size(249, 22);
            _mnuLessThan.Tag = "4";
            _mnuLessThan.Text = "&Less than...";
            // 
            // _mnuLessThanOrEqualTo
            // 
            _mnuLessThanOrEqualTo.Name = "_mnuLessThanOrEqualTo";
            _mnuLessThanOrEqualTo.Size = new Size(249, 22);
            _mnuLessThanOrEqualTo.Tag = "6";
            _mnuLessThanOrEqualTo.Text = "Less than or E&qual to...";
            // 
            // _mnuBetween
            // 
            _mnuBetween.Name = "_mnuBetween";
            _mnuBetween.Size = new Size(249, 22);
            _mnuBetween.Tag = "-1";
            _mnuBetween.Text = "Bet&ween...";
            // 
            // _mnuDateTimeFilter
            // 
            _mnuDateTimeFilter.AutoToolTip = false;
            _mnuDateTimeFilter.Image = (Image)resources.GetObject("_btnDateTimeFilter.Image");
            _mnuDateTimeFilter.ImageTransparentColor = Color.Magenta;
            _mnuDateTimeFilter.Name = "_btnDateTimeFilter";
            _mnuDateTimeFilter.Size = new Size(145, 22);
            _mnuDateTimeFilter.Text = "Date/Time &Filter";
            _mnuDateTimeFilter.Visible = false;
            _mnuDateTimeFilter.ButtonClick += new EventHandler(OnTextFilterButtonClick);
            // 
            // _mnuNumericFilter
            // 
            _mnuNumericFilter.AutoToolTip = false;
            _mnuNumericFilter.Image = (Image)resources.GetObject("_btnNumericFilter.Image");
            _mnuNumericFilter.ImageTransparentColor = Color.Magenta;
            _mnuNumericFilter.Name = "_btnNumericFilter";
            _mnuNumericFilter.Size = new Size(128, 22);
            _mnuNumericFilter.Text = "Numeric &Filter";
            _mnuNumericFilter.Visible = false;
            _mnuNumericFilter.ButtonClick += new EventHandler(OnTextFilterButtonClick);
            // 
            // _mnuValueFilter
            // 
            _mnuValueFilter.AutoToolTip = false;
            _mnuValueFilter.Image = (Image)resources.GetObject("_btnValueFilter.Image");
            _mnuValueFilter.ImageTransparentColor = Color.Magenta;
            _mnuValueFilter.Name = "_btnValueFilter";
            _mnuValueFilter.Size = new Size(98, 22);
            _mnuValueFilter.Text = "&Value Filter";
            _mnuValueFilter.Click += new EventHandler(OnValueListButtonClick);
            // 
            // _conditionFilterEditor
            // 
            _conditionFilterEditor.AutoSize = true;
            _conditionFilterEditor.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _conditionFilterEditor.BackColor = Color.Transparent;
            _conditionFilterEditor.Location = new Point(0, 10);
            _conditionFilterEditor.Margin = new Padding(0);
            _conditionFilterEditor.Name = "_conditionFilterEditor";
            _conditionFilterEditor.Size = new Size(391, 117);
            _conditionFilterEditor.TabIndex = 1;
            // 
            // _valueFilterEditor
            // 
            _valueFilterEditor.Dock = DockStyle.Fill;
            _valueFilterEditor.Location = new Point(0, 0);
            _valueFilterEditor.Margin = new Padding(2);
            _valueFilterEditor.Name = "_valueFilterEditor";
            _valueFilterEditor.Size = new Size(489, 169);
            _valueFilterEditor.TabIndex = 0;
            // 
            // ColumnFilterEditor
            // 
            AutoScaleDimensions = new SizeF(120F, 120F);
            AutoScaleMode = AutoScaleMode.Dpi;
            AutoSize = true;
            BackColor = Color.Transparent;
            Controls.Add(_conditionFilterEditor);
            Controls.Add(_valueFilterEditor);
            Controls.Add(_toolStrip);
            Margin = new Padding(2);
            Name = "ColumnFilterEditor";
            Size = new Size(489, 194);
            _toolStrip.ResumeLayout(false);
            _toolStrip.PerformLayout();
            ResumeLayout(false);
            PerformLayout();

        }
        #endregion

        #region Component Designer generated fields

        private IContainer components;
        private ValueFilterEditor _valueFilterEditor;
        private ConditionFilterEditor _conditionFilterEditor;
        private ToolStrip _toolStrip;
        private ToolStripSplitButton _btnTextFilter;
        private ToolStripSplitButton _mnuDateTimeFilter;
        private ToolStripSplitButton _mnuNumericFilter;
        private ToolStripButton _mnuValueFilter;
        private ToolStripMenuItem _mnuEquals;
        private ToolStripMenuItem _mnuDoesNotEqual;
        private ToolStripSeparator _mnuSep1;
        private ToolStripMenuItem _mnuLessThanOrEqualTo;
        private ToolStripMenuItem _mnuLessThan;
        private ToolStripMenuItem _mnuGreaterThanOrEqualTo;
        private ToolStripMenuItem _mnuGreaterThan;
        private ToolStripSeparator _mnuSep2;
        private ToolStripMenuItem _mnuDoesNotContain;
        private ToolStripMenuItem _mnuContains;
        private ToolStripMenuItem _mnuBeginsWith;
        private ToolStripMenuItem _mnuEndsWith;
        private ToolStripMenuItem _mnuBetween;

        #endregion
    }


    /// <summary>
    /// Editor to specify filter criteria comprised of up to two relational
    /// operator conditions along with an intervening Or or And operator.
    /// </summary>
    // 131's ConditionFilterEditor (built) joined with what only this older copy adds (SetOperator, which the menu calls);
    // the rest of the copy stays out under CONDITION_FILTER_EDITOR_OLDER_COPY
    internal partial class ConditionFilterEditor
    {
#if CONDITION_FILTER_EDITOR_OLDER_COPY
        private Type _type;
        private IConditionFilter _cf;

        public ConditionFilterEditor()
        {
            InitializeComponent();
        }
#endif

        /// <summary>
        /// Tag "-1" (Between) arrives here as a negative value and becomes two conditions joined by
        /// And: index 5 (Is Greater than or Equal to) and index 6 (Is Less than or Equal to). Any
        /// other value is used directly as a combo index, so the enum values must follow the order
        /// of the _cmbOp1 items.
        /// </summary>
        internal void SetOperator(ConditionOperator selectedOperator)
        {
            if ((int)selectedOperator <0)
            {
                _cmbOp1.SelectedIndex = 5;
                _cmbOp2.SelectedIndex = 6;
                _btnAnd.Checked = true;
            }
            else 
            {
                _cmbOp1.SelectedIndex = (int)selectedOperator;
                _cmbOp2.SelectedIndex = (int)ConditionOperator.None;
            }
        }

#if CONDITION_FILTER_EDITOR_OLDER_COPY
        #region IFilterEditor Members

        void IFilterEditor.Initialize(IViewHost editedItem, int editedIndex, IFilterState valuesProvider)
        {
            ControlBinder.SetFonts(this, editedItem.Font);
            _type = ColumnClickHandler.GetDataType(editedItem.Columns[editedIndex]);
            _cf = valuesProvider as IConditionFilter;

            // Op2 gets the same items as Op1.
            foreach (object o in _cmbOp1.Items)
            {
                _cmbOp2.Items.Add(o);
            }

            Suggest(_cf.Operator1, _cmbOp1, _txtParm1);
            Suggest(_cf.Operator2, _cmbOp2, _txtParm2);

            // Or is checked whenever the stored criteria are not And, so exactly one option is
            // always selected.
            _btnAnd.Checked = _cf.IsAndConditionCriteria;
            _btnOr.Checked = !(_btnAnd.Checked);
        }

        /// <summary>
        /// Both conditions are written back even when the second one is (Not Set). The And/Or
        /// choice is written last.
        /// </summary>
        void IFilterEditor.Apply()
        {
            Accept(_cf.Operator1, _cmbOp1, _txtParm1);
            Accept(_cf.Operator2, _cmbOp2, _txtParm2);
            _cf.IsAndConditionCriteria = _btnAnd.Checked;
        }

        bool IFilterEditor.DroppedDown
        {
            get {return false;}
        }
        #endregion

        /// <summary>
        /// With no operator chosen, focus goes to the first operator combo. Otherwise it goes to
        /// the first parameter box.
        /// </summary>
        protected override void OnEnter(EventArgs e)
        {
            if (_cmbOp1.SelectedIndex == 0)
            {
                _cmbOp1.Focus();
            }
            else
            {
                _txtParm1.Focus();
            }
        }

        /// <summary>
        /// The selected index is read as a ConditionOperator. With (Not Set), the matching
        /// parameter box stays disabled.
        /// </summary>
        private void OnOperatorSelected(object sender, EventArgs e)
        {
            ComboBox comboBox = sender as ComboBox;
            ConditionOperator op = (ConditionOperator)comboBox.SelectedIndex;
            TextBox txt = (comboBox == _cmbOp1 ? _txtParm1 : _txtParm2);
            if (op == ConditionOperator.None)
            {
                txt.Enabled = false;
            }
            else
            {
                txt.Enabled = true;
                txt.Focus();
            }
        }

        /// <summary>
        /// Empty text is accepted and clears any error. Text that does not convert to the column
        /// type cancels validation, which keeps focus in the box, and shows the exception message
        /// beside it.
        /// </summary>
        private void OnParameterValidating(object sender, CancelEventArgs e)
        {
            TextBox txt = sender as TextBox;
            if( string.IsNullOrEmpty(txt.Text) )
            {
                _error.SetError(txt, null);
                return;
            }

            try
            {
                ValidateText(txt.Text);
                _error.SetError(txt, null);
            }
            catch (Exception ex)
            {
                e.Cancel = true;
                _error.SetError(txt, ex.Message);
            }
        }

        private void OnTextBoxEnter(object sender, EventArgs e)
        {
            ((TextBox)sender).SelectAll();
        }

        /// <summary>
        /// The combo index equals the ConditionOperator value. For example, Contains (7) selects
        /// "Contains".
        /// </summary>
        private void Suggest(Condition sourceOperator, ComboBox comboBox, TextBox textBox)
        {
            comboBox.SelectedIndex = (int)sourceOperator.Operator;
            textBox.Text = sourceOperator.ParameterText;
        }

        /// <summary>
        /// None stores a null parameter. If the text does not convert to the column type, the raw
        /// text is kept as the parameter instead of failing, so Apply never throws on bad input.
        /// </summary>
        private void Accept(Condition targetOperator, ComboBox comboBox, TextBox textBox)
        {
            targetOperator.Operator = (ConditionOperator)comboBox.SelectedIndex;
            if (targetOperator.Operator == ConditionOperator.None)
            {
                targetOperator.Parameter = null;
                return;
            }
            try
            {
                targetOperator.ParameterText = textBox.Text;
                targetOperator.Parameter = ValidateText(textBox.Text);
            }
            catch
            {
                targetOperator.Parameter = textBox.Text;
            }
        }

        /// <summary>
        /// Returns the text converted to the column type and throws if it cannot be converted. A
        /// column with no type, or of type Object, accepts any text unchanged. Enum names match
        /// without regard to case.
        /// </summary>
        private object ValidateText(string text)
        {
            if (_type == null || _type == typeof(Object))
            {
                return text;
            }

            // Validate parameter string against column type
            // which throws an exception if invalid
            if( _type.IsEnum )
            {
                return System.Enum.Parse(_type, text, true);
            }
            else
            {
                return Convert.ChangeType(text, _type);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if ( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            _cmbOp1 = new System.Windows.Forms.ComboBox();
            _btnOr = new System.Windows.Forms.RadioButton();
            _btnAnd = new System.Windows.Forms.RadioButton();
            _txtParm2 = new System.Windows.Forms.TextBox();
            _cmbOp2 = new System.Windows.Forms.ComboBox();
            _txtParm1 = new System.Windows.Forms.TextBox();
            _label = new System.Windows.Forms.Label();
            _error = new System.Windows.Forms.ErrorProvider(components);
            ((System.ComponentModel.ISupportInitialize)(_error)).BeginInit();
            SuspendLayout();
            // 
            // _cmbOp1
            // 
            _cmbOp1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            _cmbOp1.FormattingEnabled = true;
            _cmbOp1.Items.AddRange(new object[] {
                "(Not Set)",
                "Equals",
                "Does Not Equal",
                "Is Greater than",
                "Is Less than",
                "Is Greater than or Equal to",
                "Is Less than or Equal to",
                "Contains",
                "Does Not Contain",
                "Begins with",
                "Ends with"});
            _cmbOp1.Location = new System.Drawing.Point(15, 28);
            _cmbOp1.Margin = new System.Windows.Forms.Padding(4);
            _cmbOp1.Name = "_cmbOp1";
            _cmbOp1.Size = new System.Drawing.Size(212, 24);
            _cmbOp1.TabIndex = 1;
            _cmbOp1.SelectedIndexChanged += new System.EventHandler(OnOperatorSelected);
            // 
            // _btnOr
            // 
            _btnOr.AutoSize = true;
            _btnOr.Location = new System.Drawing.Point(77, 60);
            _btnOr.Margin = new System.Windows.Forms.Padding(4);
            _btnOr.Name = "_btnOr";
            _btnOr.Size = new System.Drawing.Size(45, 21);
            _btnOr.TabIndex = 4;
            _btnOr.TabStop = true;
            _btnOr.Text = "&Or";
            _btnOr.UseVisualStyleBackColor = true;
            // 
            // _btnAnd
            // 
            _btnAnd.AutoSize = true;
            _btnAnd.Location = new System.Drawing.Point(15, 60);
            _btnAnd.Margin = new System.Windows.Forms.Padding(4);
            _btnAnd.Name = "_btnAnd";
            _btnAnd.Size = new System.Drawing.Size(54, 21);
            _btnAnd.TabIndex = 3;
            _btnAnd.TabStop = true;
            _btnAnd.Text = "A&nd";
            _btnAnd.UseVisualStyleBackColor = true;
            // 
            // _txtParm2
            // 
            _txtParm2.Enabled = false;
            _txtParm2.Location = new System.Drawing.Point(235, 89);
            _txtParm2.Margin = new System.Windows.Forms.Padding(4, 4, 25, 4);
            _txtParm2.Name = "_txtParm2";
            _txtParm2.Size = new System.Drawing.Size(131, 22);
            _txtParm2.TabIndex = 6;
            _txtParm2.Enter += new System.EventHandler(OnTextBoxEnter);
            _txtParm2.Validating += new System.ComponentModel.CancelEventHandler(OnParameterValidating);
            // 
            // _cmbOp2
            // 
            _cmbOp2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            _cmbOp2.FormattingEnabled = true;
            _cmbOp2.Location = new System.Drawing.Point(15, 89);
            _cmbOp2.Margin = new System.Windows.Forms.Padding(4);
            _cmbOp2.Name = "_cmbOp2";
            _cmbOp2.Size = new System.Drawing.Size(212, 24);
            _cmbOp2.TabIndex = 5;
            _cmbOp2.SelectedIndexChanged += new System.EventHandler(OnOperatorSelected);
            // 
            // _txtParm1
            // 
            _txtParm1.Enabled = false;
            _txtParm1.Location = new System.Drawing.Point(235, 28);
            _txtParm1.Margin = new System.Windows.Forms.Padding(4, 4, 25, 4);
            _txtParm1.Name = "_txtParm1";
            _txtParm1.Size = new System.Drawing.Size(131, 22);
            _txtParm1.TabIndex = 2;
            _txtParm1.Enter += new System.EventHandler(OnTextBoxEnter);
            _txtParm1.Validating += new System.ComponentModel.CancelEventHandler(OnParameterValidating);
            // 
            // _label
            // 
            _label.AutoSize = true;
            _label.Location = new System.Drawing.Point(1, 4);
            _label.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            _label.Name = "_label";
            _label.Size = new System.Drawing.Size(179, 17);
            _label.TabIndex = 0;
            _label.Text = "Show rows where the value";
            // 
            // _error
            // 
            _error.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            _error.ContainerControl = this;
            // 
            // ConditionFilterEditor
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
            AutoScaleMode = AutoScaleMode.Dpi;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            BackColor = Color.Transparent;
            Controls.Add(_label);
            Controls.Add(_cmbOp1);
            Controls.Add(_btnOr);
            Controls.Add(_btnAnd);
            Controls.Add(_txtParm2);
            Controls.Add(_cmbOp2);
            Controls.Add(_txtParm1);
            Name = "ConditionFilterEditor";
            Size = new Size(391, 117);
            ((System.ComponentModel.ISupportInitialize)(_error)).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion

        #region Component Designer generated fields

        private IContainer components;
        private System.Windows.Forms.ComboBox _cmbOp1;
        private System.Windows.Forms.RadioButton _btnOr;
        private System.Windows.Forms.RadioButton _btnAnd;
        private System.Windows.Forms.TextBox _txtParm2;
        private System.Windows.Forms.ComboBox _cmbOp2;
        private System.Windows.Forms.TextBox _txtParm1;
        private System.Windows.Forms.Label _label;
        private System.Windows.Forms.ErrorProvider _error;

        #endregion
#endif
    }
}
