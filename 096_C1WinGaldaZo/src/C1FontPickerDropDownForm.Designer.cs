using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
namespace C1.Win.GaldaZo
{
    partial class C1FontPickerDropDownForm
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
            this.fontListBox1 = new C1.Win.GaldaZo.C1FontListBox();
            this.SuspendLayout();
            // 
            // fontListBox1
            // 
            this.fontListBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.fontListBox1.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.fontListBox1.FormattingEnabled = true;
            this.fontListBox1.IntegralHeight = false;
            this.fontListBox1.Location = new System.Drawing.Point(0, 0);
            this.fontListBox1.Name = "fontListBox1";
            this.fontListBox1.Size = new System.Drawing.Size(300, 350);
            this.fontListBox1.TabIndex = 0;
            this.fontListBox1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.fontListBox1_MouseUp);
            // 
            // FontPickerDropDownForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(300, 350);
            this.Controls.Add(this.fontListBox1);
            this.Name = "FontPickerDropDownForm";
            this.Text = "FontPickerDropDownForm";
            this.ResumeLayout(false);
        }

        #endregion

        internal C1.Win.GaldaZo.C1FontListBox fontListBox1;
    }
}
