/*
 * Base dialog for tag editing. DoEditTags creates the document's TagsInputDialogClass, or
 * TagsInputForm when that is null, runs its EditTags and disposes the dialog even when EditTags
 * throws.
 */
using System;
using System.ComponentModel;
using C1.FenleVel.Export;
using System.Drawing;

namespace C1.FenleVel.Forms
{
  public class TagsInputFormBase : BaseForm
	{
    private System.ComponentModel.IContainer components;

		public TagsInputFormBase()
		{
			InitializeComponent();
		}

    /// <summary>
    /// Returns false, meaning nothing was edited; derived dialogs override it.
    /// </summary>
    public virtual bool EditTags(C1PrintDocument document)
    {
      return false;
    }

    static public bool DoEditTags(C1PrintDocument document)
    {
      TagsInputFormBase dlg = null;
      try
      {
        if (document.TagsInputDialogClass == null)
        {
          dlg = new TagsInputForm();
        }
        else
        {
          // The type needs a public parameterless constructor and must derive from
          // TagsInputFormBase, or the cast throws.
          dlg = (TagsInputFormBase)Activator.CreateInstance(document.TagsInputDialogClass);
        }
        return dlg.EditTags(document);
      }
      finally
      {
        if (dlg != null)
        {
          dlg.Dispose();
        }
      }
    }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
      // 
      // TagsInputFormBase
      // 
      this.SuspendLayout();
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(292, 273);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "TagsInputFormBase";
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
      this.Text = "TagsInputFormBase";
      this.ResumeLayout(false);
    }
  }
}
