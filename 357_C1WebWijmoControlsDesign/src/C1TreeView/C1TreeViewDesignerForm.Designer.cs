namespace C1.Web.Wijmo.Controls.Design.C1TreeView
{
  partial class C1TreeViewDesignerForm
  {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Clean-up resources being used.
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
        this.SuspendLayout();
        // 
        // C1TreeViewDesignerForm
        // 
        this.Load += new System.EventHandler(this.C1TreeViewDesignerForm_Load);
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(492, 516);
        this.Name = "TreeViewDesignerForm";
        this.Text = C1.Web.Wijmo.Controls.Design.Localization.C1Localizer.GetString("C1TreeView.DesignerForm.Title");
        this.ResumeLayout(false);
        this.PerformLayout();

    }
    #endregion
  }

}
