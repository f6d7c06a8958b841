/*
 * Hosts a text box for a style string and an Edit button that opens a StyleEditorForm dialog. The
 * dialog is seeded with the current text, and the text is replaced only when the dialog returns
 * OK. Edits in the text box are raised as this control's own TextChanged event.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Design;
using C1.Win.Localization;

namespace C1.Win.NormeRel.Internal
{
    [EndUserLocalizeOptions]
    internal class StyleEditor : UserControl
    {
        public StyleEditor()
        {
            InitializeComponent();
            _btnEditStyle.Click += _btnEditStyle_Click;
            _tbStyle.TextChanged += _tbStyle_TextChanged;
            // Runs after InitializeComponent, because localization needs the child controls to
            // exist.
            StringsManager.LocalizeControl(typeof(Strings), this, typeof(StyleEditor));
        }

        /// <summary>
        /// Reads and writes the inner text box directly, so Text and the displayed style always
        /// match.
        /// </summary>
        public override string Text
        {
            get
            {
                return _tbStyle.Text;
            }
            set
            {
                _tbStyle.Text = value;
            }
        }

        /// <summary>
        /// Copied to the dialog only when it is first created at the first click. Setting Mode
        /// after that does not change the dialog that is already built.
        /// </summary>
        public StyleEditorMode Mode
        {
            get { return _mode; }
            set { _mode = value; }
        }

        private void _btnEditStyle_Click(object sender, EventArgs e)
        {
            // One dialog instance is created on demand and kept for later clicks.
            if (_styleEditor == null)
            {
                _styleEditor = new StyleEditorForm();
                _styleEditor.Mode = _mode;
            }

            _styleEditor.Style = _tbStyle.Text;

            if (_styleEditor.ShowDialog(this) == DialogResult.OK)
            {
                _tbStyle.Text = _styleEditor.Style;
            }
        }

        /// <summary>
        /// Raises this control's TextChanged, so subscribers to the UserControl see edits typed
        /// into the inner text box.
        /// </summary>
        private void _tbStyle_TextChanged(object sender, EventArgs e)
        {
            OnTextChanged(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components;

        private StyleEditorForm _styleEditor;
        private StyleEditorMode _mode;

        private CollapsibleGroupBox _gbxStyle;
        private Button _btnEditStyle;
        private TextBox _tbStyle;
        private Label _lblValue;

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this._gbxStyle = new CollapsibleGroupBox();
            this._btnEditStyle = new Button();
            this._tbStyle = new TextBox();
            this._lblValue = new Label();
            this._gbxStyle.SuspendLayout();
            this.SuspendLayout();
            // 
            // _gbxStyle
            // 
            this._gbxStyle.AutoSizeParent = true;
            this._gbxStyle.Controls.Add(this._btnEditStyle);
            this._gbxStyle.Controls.Add(this._tbStyle);
            this._gbxStyle.Controls.Add(this._lblValue);
            this._gbxStyle.Dock = System.Windows.Forms.DockStyle.Top;
            this._gbxStyle.Location = new System.Drawing.Point(0, 0);
            this._gbxStyle.Name = "_gbxStyle";
            this._gbxStyle.Size = new System.Drawing.Size(427, 57);
            this._gbxStyle.TabIndex = 7;
            this._gbxStyle.TabStop = false;
            this._gbxStyle.Text = "Style";
            // 
            // _btnEditStyle
            // 
            this._btnEditStyle.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this._btnEditStyle.Anchor |= System.Windows.Forms.AnchorStyles.Right;
            this._btnEditStyle.Location = new System.Drawing.Point(337, 22);
            this._btnEditStyle.Name = "_btnEditStyle";
            this._btnEditStyle.Size = new System.Drawing.Size(79, 23);
            this._btnEditStyle.TabIndex = 5;
            this._btnEditStyle.Text = "Edit...";
            this._btnEditStyle.UseVisualStyleBackColor = true;
            // 
            // _tbStyle
            // 
            this._tbStyle.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this._tbStyle.Anchor |= System.Windows.Forms.AnchorStyles.Left;
            this._tbStyle.Anchor |= System.Windows.Forms.AnchorStyles.Right;
            this._tbStyle.Location = new System.Drawing.Point(86, 22);
            this._tbStyle.Name = "_tbStyle";
            this._tbStyle.Size = new System.Drawing.Size(244, 20);
            this._tbStyle.TabIndex = 4;
            // 
            // _lblValue
            // 
            this._lblValue.AutoSize = true;
            this._lblValue.Location = new System.Drawing.Point(20, 25);
            this._lblValue.Name = "_lblValue";
            this._lblValue.Size = new System.Drawing.Size(37, 13);
            this._lblValue.TabIndex = 0;
            this._lblValue.Text = "Va&lue:";
            // 
            // StyleEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._gbxStyle);
            this.Name = "StyleEditor";
            this.Size = new System.Drawing.Size(427, 66);
            this._gbxStyle.ResumeLayout(false);
            this._gbxStyle.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

    }
}
