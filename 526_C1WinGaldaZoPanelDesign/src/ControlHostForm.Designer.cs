namespace C1.Win.GaldaZoPanel.Design
{
#pragma warning disable 1591 // disables warning CS1591: Missing XML comment for publicly visible type or member 'Type_or_Member'
#pragma warning disable 1573 // disables warning CS1573: Parameter 'Parameter' has no matching param tag in the XML comment for 'Parameter'

    partial class ControlHostForm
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            label1 = new System.Windows.Forms.Label();
            classesComboBox = new System.Windows.Forms.ComboBox();
            btnOK = new System.Windows.Forms.Button();
            btnCancel = new System.Windows.Forms.Button();
            SuspendLayout();
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(10, 13);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(254, 13);
            label1.TabIndex = 0;
            label1.Text = "The class name of an InputControlHost to be added:";
            // 
            // classesComboBox
            // 
            classesComboBox.FormattingEnabled = true;
            classesComboBox.Location = new System.Drawing.Point(12, 38);
            classesComboBox.Name = "classesComboBox";
            classesComboBox.Size = new System.Drawing.Size(333, 21);
            classesComboBox.TabIndex = 1;
            // 
            // btnOK
            // 
            btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
            btnOK.Location = new System.Drawing.Point(171, 73);
            btnOK.Name = "btnOK";
            btnOK.Size = new System.Drawing.Size(84, 26);
            btnOK.TabIndex = 2;
            btnOK.Text = "OK";
            btnOK.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            btnCancel.Location = new System.Drawing.Point(261, 73);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(84, 26);
            btnCancel.TabIndex = 3;
            btnCancel.Text = "Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            // 
            // ControlHostForm
            // 
            AcceptButton = btnOK;
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            CancelButton = btnCancel;
            ClientSize = new System.Drawing.Size(357, 111);
            Controls.Add(btnCancel);
            Controls.Add(btnOK);
            Controls.Add(classesComboBox);
            Controls.Add(label1);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "ControlHostForm";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = "Adding InputControlHost";
            FormClosing += ControlHostForm_FormClosing;
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox classesComboBox;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
    }
}
