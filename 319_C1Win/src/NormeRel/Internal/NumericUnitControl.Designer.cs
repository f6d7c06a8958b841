using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Win.NormeRel.Internal
{
    partial class NumericUnitControl
    {
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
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
            this._comboBoxUnit = new System.Windows.Forms.ComboBox();
            this._upDownButtons = new UpDownButtons();
            this.SuspendLayout();
            // 
            // _comboBoxUnit
            // 
            this._comboBoxUnit.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
            this._comboBoxUnit.DropDownStyle = ComboBoxStyle.DropDownList;
            this._comboBoxUnit.Enabled = false;
            this._comboBoxUnit.FormattingEnabled = true;
            this._comboBoxUnit.Location = new System.Drawing.Point(24, 0);
            this._comboBoxUnit.Name = "_comboBoxUnit";
            this._comboBoxUnit.Size = new System.Drawing.Size(90, 21);
            this._comboBoxUnit.TabIndex = 1;
            this._comboBoxUnit.SelectedIndexChanged += new System.EventHandler(this.OnComboBoxUnitSelectedIndexChanged);
            // 
            // _upDownButtons
            // 
            this._upDownButtons.Location = new System.Drawing.Point(0, 0);
            this._upDownButtons.Name = "_upDownButtons";
            this._upDownButtons.Size = new System.Drawing.Size(18, 20);
            this._upDownButtons.TabIndex = 0;
            this._upDownButtons.TabStop = false;
            this._upDownButtons.ButtonClick += new System.EventHandler<UpDownButtonClickEventArgs>(this.OnUpDownButtonsClick);
            // 
            // NumericUnitControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this._upDownButtons);
            this.Controls.Add(this._comboBoxUnit);
            this.Name = "NumericUnitControl";
            this.Size = new System.Drawing.Size(114, 110);
            this.ResumeLayout(false);
        }

        #endregion

        #region Component Designer variables

        private ComboBox _comboBoxUnit;
        private UpDownButtons _upDownButtons;

        #endregion
    }
}
