using System;

namespace C1.Win.GaldaZo
{
    public partial class C1ColorPickerDropDownForm
    {
        private System.ComponentModel.IContainer components = null;
        private C1.Win.Command.C1DockingTab _tabMain;
        private C1.Win.Command.C1DockingTabPage _tabWebColors;
        private ColorListBox _clbWebColors;
        private C1.Win.Command.C1DockingTabPage _tabSystemColors;
        private ColorListBox _clbSystemColors;
        private C1CustomColorEditor _customColorEditor;
        private C1.Win.Command.C1DockingTabPage _tabCustom;

        /// <summary>
        /// Releases the unmanaged resources used by the C1ColorPickerDropDownForm and optionally releases the managed resources.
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
            this._tabMain = new C1.Win.Command.C1DockingTab();
            this._tabWebColors = new C1.Win.Command.C1DockingTabPage();
            this._clbWebColors = new ColorListBox();
            this._tabSystemColors = new C1.Win.Command.C1DockingTabPage();
            this._clbSystemColors = new ColorListBox();
            this._tabCustom = new C1.Win.Command.C1DockingTabPage();
            this._customColorEditor = new C1CustomColorEditor();
            ((System.ComponentModel.ISupportInitialize)(this._tabMain)).BeginInit();
            this._tabMain.SuspendLayout();
            this._tabWebColors.SuspendLayout();
            this._tabSystemColors.SuspendLayout();
            this._tabCustom.SuspendLayout();
            this.SuspendLayout();
            // 
            // dtMain
            // 
            this._tabMain.Controls.Add(this._tabWebColors);
            this._tabMain.Controls.Add(this._tabSystemColors);
            this._tabMain.Controls.Add(this._tabCustom);
            this._tabMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tabMain.Location = new System.Drawing.Point(0, 0);
            this._tabMain.Name = "dtMain";
            this._tabMain.SelectedIndex = 3;
            this._tabMain.Size = new System.Drawing.Size(300, 380);
            this._tabMain.TabIndex = 1;
            this._tabMain.TabsCanFocus = false;
            this._tabMain.TabsSpacing = 0;
            this._tabMain.VisualStyle = C1.Win.Command.VisualStyle.System;
            this._tabMain.VisualStyleBase = C1.Win.Command.VisualStyle.System;
            // 
            // dtpWebColors
            // 
            this._tabWebColors.Controls.Add(this._clbWebColors);
            this._tabWebColors.Location = new System.Drawing.Point(2, 25);
            this._tabWebColors.Name = "dtpWebColors";
            this._tabWebColors.Size = new System.Drawing.Size(294, 351);
            this._tabWebColors.TabIndex = 0;
            this._tabWebColors.Text = "Web";
            // 
            // clbWebColors
            // 
            this._clbWebColors.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._clbWebColors.Dock = System.Windows.Forms.DockStyle.Fill;
            this._clbWebColors.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this._clbWebColors.FormattingEnabled = true;
            this._clbWebColors.IntegralHeight = false;
            this._clbWebColors.ItemHeight = 18;
            this._clbWebColors.Location = new System.Drawing.Point(0, 0);
            this._clbWebColors.Name = "clbWebColors";
            this._clbWebColors.Size = new System.Drawing.Size(294, 351);
            this._clbWebColors.TabIndex = 0;
            this._clbWebColors.SelectedIndexChanged += new System.EventHandler(this._clbWebColors_SelectedIndexChanged);
            this._clbWebColors.MouseUp += new System.Windows.Forms.MouseEventHandler(this._clbWebList_MouseUp);
            // 
            // dtpSystemColors
            // 
            this._tabSystemColors.Controls.Add(this._clbSystemColors);
            this._tabSystemColors.Location = new System.Drawing.Point(2, 25);
            this._tabSystemColors.Name = "dtpSystemColors";
            this._tabSystemColors.Size = new System.Drawing.Size(294, 351);
            this._tabSystemColors.TabIndex = 1;
            this._tabSystemColors.Text = "System";
            // 
            // clbSystemColors
            // 
            this._clbSystemColors.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._clbSystemColors.Dock = System.Windows.Forms.DockStyle.Fill;
            this._clbSystemColors.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this._clbSystemColors.FormattingEnabled = true;
            this._clbSystemColors.IntegralHeight = false;
            this._clbSystemColors.ItemHeight = 18;
            this._clbSystemColors.Location = new System.Drawing.Point(0, 0);
            this._clbSystemColors.Name = "clbSystemColors";
            this._clbSystemColors.Size = new System.Drawing.Size(294, 351);
            this._clbSystemColors.TabIndex = 0;
            this._clbSystemColors.SelectedIndexChanged += new System.EventHandler(this._clbSystemColors_SelectedIndexChanged);
            this._clbSystemColors.MouseUp += new System.Windows.Forms.MouseEventHandler(this._clbSystemList_MouseUp);
            // 
            // dtpCustom
            // 
            this._tabCustom.BackColor = System.Drawing.SystemColors.Control;
            this._tabCustom.Controls.Add(this._customColorEditor);
            this._tabCustom.Location = new System.Drawing.Point(2, 25);
            this._tabCustom.Name = "dtpCustom";
            this._tabCustom.Size = new System.Drawing.Size(294, 351);
            this._tabCustom.TabIndex = 2;
            this._tabCustom.Text = "Custom";
            // 
            // customColorEditor1
            // 
            this._customColorEditor.Dock = System.Windows.Forms.DockStyle.Fill;
            this._customColorEditor.Location = new System.Drawing.Point(0, 0);
            this._customColorEditor.Name = "customColorEditor1";
            this._customColorEditor.Size = new System.Drawing.Size(294, 351);
            this._customColorEditor.TabIndex = 0;
            this._customColorEditor.VisualStyle = VisualStyle.System;
            this._customColorEditor.ColorSelected += new System.EventHandler(this._customColorEditor_ColorSelected);
            this._customColorEditor.ColorChanged += new System.EventHandler(this._customColorEditor_ColorChanged);
            // 
            // ColorDropDownForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(300, 380);
            this.Controls.Add(this._tabMain);
            this.Name = "ColorDropDownForm";
            this.Text = "ColorPickerDropDownForm";
            ((System.ComponentModel.ISupportInitialize)(this._tabMain)).EndInit();
            this._tabMain.ResumeLayout(false);
            this._tabWebColors.ResumeLayout(false);
            this._tabSystemColors.ResumeLayout(false);
            this._tabCustom.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
