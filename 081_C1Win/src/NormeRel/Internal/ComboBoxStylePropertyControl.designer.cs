using System.Windows.Forms;

namespace C1.Win.NormeRel.Internal
{
    partial class ComboBoxStylePropertyControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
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
            this._panelCommon = new System.Windows.Forms.Panel();
            this._panelLeft = new System.Windows.Forms.Panel();
            this._comboBoxStyleProperty = new System.Windows.Forms.ComboBox();
            this._panelRight = new System.Windows.Forms.Panel();
            this._numericUnitControl = new C1.Win.NormeRel.Internal.NumericUnitControl();
            this._labelPropertyName = new System.Windows.Forms.Label();
            this._panelTop = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this._inheritedStylePropertyStateBox = new C1.Win.NormeRel.Internal.InheritedStylePropertyStateBox();
            this._panelCommon.SuspendLayout();
            this._panelLeft.SuspendLayout();
            this._panelRight.SuspendLayout();
            this._panelTop.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // _panelCommon
            // 
            this._panelCommon.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right));
            this._panelCommon.Controls.Add(this._panelLeft);
            this._panelCommon.Controls.Add(this._panelRight);
            this._panelCommon.Location = new System.Drawing.Point(21, 0);
            this._panelCommon.Name = "_panelCommon";
            this._panelCommon.Size = new System.Drawing.Size(235, 23);
            this._panelCommon.TabIndex = 1;
            // 
            // _panelLeft
            // 
            this._panelLeft.Controls.Add(this._comboBoxStyleProperty);
            this._panelLeft.Dock = System.Windows.Forms.DockStyle.Fill;
            this._panelLeft.Location = new System.Drawing.Point(0, 0);
            this._panelLeft.Name = "_panelLeft";
            this._panelLeft.Size = new System.Drawing.Size(111, 23);
            this._panelLeft.TabIndex = 0;
            // 
            // _comboBoxStyleProperty
            // 
            this._comboBoxStyleProperty.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right));
            this._comboBoxStyleProperty.FormattingEnabled = true;
            this._comboBoxStyleProperty.Location = new System.Drawing.Point(0, 0);
            this._comboBoxStyleProperty.Name = "_comboBoxStyleProperty";
            this._comboBoxStyleProperty.Size = new System.Drawing.Size(111, 21);
            this._comboBoxStyleProperty.TabIndex = 0;
            // 
            // _panelRight
            // 
            this._panelRight.Controls.Add(this._numericUnitControl);
            this._panelRight.Dock = System.Windows.Forms.DockStyle.Right;
            this._panelRight.Location = new System.Drawing.Point(111, 0);
            this._panelRight.Name = "_panelRight";
            this._panelRight.Size = new System.Drawing.Size(134, 23);
            this._panelRight.TabIndex = 1;
            // 
            // _numericUnitControl
            // 
            this._numericUnitControl.AllowNegativeNumbers = false;
            this._numericUnitControl.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right));
            this._numericUnitControl.Location = new System.Drawing.Point(0, 0);
            this._numericUnitControl.Name = "_numericUnitControl";
            this._numericUnitControl.Size = new System.Drawing.Size(134, 21);
            this._numericUnitControl.TabIndex = 0;
            // 
            // _labelPropertyName
            // 
            this._labelPropertyName.AutoSize = true;
            this._labelPropertyName.Location = new System.Drawing.Point(18, 0);
            this._labelPropertyName.Name = "_labelPropertyName";
            this._labelPropertyName.Size = new System.Drawing.Size(115, 13);
            this._labelPropertyName.TabIndex = 0;
            this._labelPropertyName.Text = "__PROPERTY NAME:";
            // 
            // _panelTop
            // 
            this._panelTop.Controls.Add(this._labelPropertyName);
            this._panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this._panelTop.Location = new System.Drawing.Point(0, 0);
            this._panelTop.Name = "_panelTop";
            this._panelTop.Size = new System.Drawing.Size(256, 16);
            this._panelTop.TabIndex = 0;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this._inheritedStylePropertyStateBox);
            this.panel1.Controls.Add(this._panelCommon);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 16);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(256, 24);
            this.panel1.TabIndex = 1;
            // 
            // _inheritedStylePropertyStateBox
            // 
            this._inheritedStylePropertyStateBox.ImageInherited = global::C1.Win.NormeRel.Resources.Resources.StylePropertyInherited;
            this._inheritedStylePropertyStateBox.ImageNone = null;
            this._inheritedStylePropertyStateBox.ImageOverridden = global::C1.Win.NormeRel.Resources.Resources.StylePropertyOverridden;
            this._inheritedStylePropertyStateBox.ImageSpecified = global::C1.Win.NormeRel.Resources.Resources.StylePropertySpecified;
            this._inheritedStylePropertyStateBox.Location = new System.Drawing.Point(3, 3);
            this._inheritedStylePropertyStateBox.Name = "_inheritedStylePropertyStateBox";
            this._inheritedStylePropertyStateBox.Size = new System.Drawing.Size(16, 16);
            this._inheritedStylePropertyStateBox.State = C1.Win.NormeRel.Internal.InheritedStylePropertyStateBoxState.None;
            this._inheritedStylePropertyStateBox.TabIndex = 0;
            this._inheritedStylePropertyStateBox.TabStop = false;
            // 
            // ComboBoxStylePropertyControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this._panelTop);
            this.Name = "ComboBoxStylePropertyControl";
            this.Size = new System.Drawing.Size(256, 40);
            this._panelCommon.ResumeLayout(false);
            this._panelLeft.ResumeLayout(false);
            this._panelRight.ResumeLayout(false);
            this._panelTop.ResumeLayout(false);
            this._panelTop.PerformLayout();
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private Panel _panelCommon;
        private Panel _panelLeft;
        private ComboBox _comboBoxStyleProperty;
        [C1.Win.Localization.EndUserLocalizeOptions(true)]
        private System.Windows.Forms.Label _labelPropertyName;
        private Panel _panelRight;
        private NumericUnitControl _numericUnitControl;
        private Panel _panelTop;
        private Panel panel1;
        private InheritedStylePropertyStateBox _inheritedStylePropertyStateBox;
        private bool _displayPropertyName = true;
    }
}
