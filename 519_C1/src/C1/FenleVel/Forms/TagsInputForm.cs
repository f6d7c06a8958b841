/*
 * Builds a modal dialog at run time for editing a document's tags. BuildForm sizes the form,
 * collects tags marked ShowInDialog that have input params, measures their labels and stacks one
 * label and editor per tag in a scrolling panel. Leaving an editor validates it; OK validates
 * every tag before copying any control value back. EditTags must set the document before BuildForm
 * runs, because the layout reads its tags.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using C1.FenleVel.Localization;

namespace C1.FenleVel.Forms
{
	public class TagsInputForm : TagsInputFormBase
	{
    private const int c_TopOffset = 4;
    private const int c_LeftOffset = 4;
    private const int c_RightOffset = 4;
    private const int c_HorizontalSpace = 4;
    private const int c_VerticalSpace = 4;

    private C1PrintDocument _document;

    /// <summary>
    /// Pairs a tag with its input params and, after layout, its editor control, optional label and
    /// measured label width.
    /// </summary>
    private class TagInfo
    {
      public Control Control;
      public Label Label;
      public Tag Tag;
      public TagInputParams InputParams;
      public int LabelWidth;

      public TagInfo(Tag tag, TagInputParams inputParams)
      {
        Tag = tag;
        InputParams = inputParams;
      }

      /// <summary>
      /// Creates the editor no wider than maxWidth and loads the tag's current value into it.
      /// </summary>
      public Control CreateControl(int maxWidth)
      {
        TagInputParams tip = Tag.GetTagInputParams();
        Control = tip.CreateControl(Tag, maxWidth);
        tip.TagValueToControl(Control, Tag);
        return Control;
      }
    }

    private List<TagInfo> _tags;

    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Panel pnlBottom;
    private System.Windows.Forms.Panel pnlParams;
		#region Windows Form Designer generated code

    protected System.Windows.Forms.Button btnCancel;
    protected System.Windows.Forms.Button btnOk;

		public TagsInputForm()
		{
      InitializeComponent();

      // Localize the form.
      C1.Win.Localization.StringsManager.LocalizeControl(typeof(C1.FenleVel.Localization.Strings), this, typeof(TagsInputForm));
    }

    /// <summary>
    /// Finds the row of the control losing focus. It marks that row's label red if the value fails
    /// CheckValue, or the control itself when there is no label, and resets it to normal text color
    /// otherwise; the message is not shown here.
    /// </summary>
    private void ControlLeave(object sender, EventArgs e)
    {
      foreach (TagInfo ti in _tags)
      {
        if (ti.Control == sender)
        {
          Control targetControl = ti.Label == null ? ti.Control : ti.Label;
          string msg = string.Empty;
          bool res = ti.InputParams.CheckValue(ti.Control, ti.Tag, ref msg);
          if (res)
            targetControl.ForeColor = SystemColors.ControlText;
          else
            targetControl.ForeColor = Color.Red;
          break;
        }
      }
    }

    private void BuildForm()
    {
      Rectangle sr = Screen.PrimaryScreen.WorkingArea;
      // Starts at two thirds of the primary working area, centered; for example, 1920x1040 gives
      // 1280x693 at x 320. Setting the bounds first resizes the docked pnlParams, whose width the
      // layout below depends on.
      int newWidth = sr.Width * 2 / 3;
      int newHeight = sr.Height * 2 / 3;
      SetBounds(sr.X + (sr.Width - newWidth) / 2, sr.Y + (sr.Height - newHeight) / 2, newWidth, newHeight);
      _tags = new List<TagInfo>();

      // Collect the tags to show in the dialog.
      foreach (Tag t in _document.Tags)
      {
        if (t.ShowInDialog)
        {
          TagInputParams tip = t.GetTagInputParams();
          if (tip != null)
            _tags.Add(new TagInfo(t, tip));
        }
      }

      // calculate max width and max height
      int maxWidth = 0;
      int prefHeight = 0;

      // A temporary auto-sized label, parented to the form so it uses the form's font, measures
      // each label's natural width; the widest width sets the label column.
      using (Label lbl = new Label())
      {
        lbl.UseCompatibleTextRendering = true;
        lbl.TextAlign = ContentAlignment.MiddleRight;
        lbl.AutoSize = true;
        lbl.Parent = this;
        foreach (TagInfo ti in _tags)
        {
          if (ti.InputParams.IsShowLabel())
          {
            lbl.Text = ti.Tag.Label;
            ti.LabelWidth = lbl.Width;
            maxWidth = Math.Max(maxWidth, ti.LabelWidth);
          }
        }

        // Determine preferred height of a two-line label.
        lbl.Text = "1\r\n2";
        // Height of a two-line label, given later to labels that must wrap.
        prefHeight = lbl.Height;
        lbl.Parent = null;
      }

      // layout controls
      int top = c_TopOffset;
      // The label column is capped at a third of the panel width, so long labels wrap instead of
      // squeezing the editors.
      maxWidth = Math.Min(maxWidth, pnlParams.ClientSize.Width / 3);

      foreach (TagInfo ti in _tags)
      {
        int controlLeft;
        Label lbl;
        if (ti.InputParams.IsShowLabel())
        {
          lbl = new Label();
          lbl.Left = c_LeftOffset;
          lbl.Top = top;
          lbl.UseCompatibleTextRendering = true;
          lbl.AutoSize = true;
          lbl.TextAlign = ContentAlignment.MiddleRight;
          lbl.Text = ti.Tag.Label;
          lbl.Parent = pnlParams;
          int labelWidth = lbl.Width;
          lbl.AutoSize = false;
          lbl.Width = maxWidth;
          if (labelWidth > maxWidth)
            lbl.Height = prefHeight;
          controlLeft = lbl.Right + c_HorizontalSpace;
        }
        else
        {
          lbl = null;
          controlLeft = maxWidth + c_HorizontalSpace;
        }

        ti.Label = lbl;

        // The editor fills the rest of the row, leaving the right margin and room for a vertical
        // scroll bar. For example, a panel width of 592, controlLeft of 128 and a 17-pixel scroll
        // bar give 592-128-4-4-17 = 439.
        int width = pnlParams.ClientSize.Width - controlLeft - c_LeftOffset - c_RightOffset - SystemInformation.VerticalScrollBarWidth;
        Control control = ti.CreateControl(width);
        control.Top = top;
        control.Left = controlLeft;
        control.Leave += new EventHandler(ControlLeave);

        if (lbl != null)
        {
          // The row takes the taller of label and control: a taller control stretches the label,
          // and a shorter control is centered against the label.
          if (control.Height >= lbl.Height)
          {
            lbl.Height = control.Height;
            top += control.Height;
          }
          else
          {
            // Center control at mid of label.
            control.Top += (lbl.Height - control.Height) / 2;
            top += lbl.Height;
          }
        }
        else
        {
          top += control.Height;
        }

        control.Parent = pnlParams;
        top += c_VerticalSpace;
      }

      // Shrinks the form to the rows plus the bottom panel and the window frame (Height minus
      // ClientSize.Height), but never past the first two-thirds height; taller content scrolls in
      // pnlParams.
      newHeight = Math.Min(newHeight, top + pnlBottom.Height + Height - ClientSize.Height);
      SetBounds(sr.X + (sr.Width - newWidth) / 2, sr.Y + (sr.Height - newHeight) / 2, newWidth, newHeight);
    }

    // Show edit parameters dialog for the given tags and return true if the user pressed OK.
	  public override bool EditTags(C1PrintDocument document)
    {
      _document = document;
      BuildForm();
      ActiveControl = _tags[0].Control;
      return ShowDialog() == DialogResult.OK;
  	}

  	[Browsable(false)]
    public C1PrintDocument Document
    {
      get
      {
        return _document;
      }
    }
    
    /// <summary>
    /// Every tag is checked before any is written, so a failure leaves all tags unchanged. The
    /// first failing row shows its message and gets focus, and the dialog stays open because btnOk
    /// has no DialogResult of its own.
    /// </summary>
    private void btnOk_Click(object sender, EventArgs e)
    {
      // check values and tags for the validity
      foreach (TagInfo ti in _tags)
      {
        string msg = string.Empty;
        bool ok = ti.InputParams.CheckValue(ti.Control, ti.Tag, ref msg);
        if (!ok)
        {
          MessageBox.Show(msg, Strings.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
          ActiveControl = ti.Control;
          return;
        }
      }

      // copy all control values into tags
      foreach (TagInfo ti in _tags)
      {
        ti.InputParams.ControlValueToTag(ti.Control, ti.Tag);
      }

      DialogResult = DialogResult.OK;
    }

    /// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
        if (components != null)
        {
					components.Dispose();
        }
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
      this.pnlBottom = new System.Windows.Forms.Panel();
      this.btnCancel = new System.Windows.Forms.Button();
      this.btnOk = new System.Windows.Forms.Button();
      this.pnlParams = new System.Windows.Forms.Panel();
      this.pnlBottom.SuspendLayout();
      this.SuspendLayout();
      // 
      // pnlBottom
      // 
      this.pnlBottom.Controls.Add(this.btnCancel);
      this.pnlBottom.Controls.Add(this.btnOk);
      this.pnlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.pnlBottom.Location = new System.Drawing.Point(0, 335);
      this.pnlBottom.Name = "pnlBottom";
      this.pnlBottom.Size = new System.Drawing.Size(592, 38);
      this.pnlBottom.TabIndex = 0;
      // 
      // btnCancel
      // 
      this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.btnCancel.Location = new System.Drawing.Point(505, 8);
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.Size = new System.Drawing.Size(75, 23);
      this.btnCancel.TabIndex = 1;
      this.btnCancel.Text = "Cancel";
      this.btnCancel.UseVisualStyleBackColor = true;
      // 
      // btnOk
      // 
      this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.btnOk.Location = new System.Drawing.Point(424, 8);
      this.btnOk.Name = "btnOk";
      this.btnOk.Size = new System.Drawing.Size(75, 23);
      this.btnOk.TabIndex = 0;
      this.btnOk.Text = "OK";
      this.btnOk.UseVisualStyleBackColor = true;
      this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
      // 
      // pnlParams
      // 
      this.pnlParams.AutoScroll = true;
      this.pnlParams.Dock = System.Windows.Forms.DockStyle.Fill;
      this.pnlParams.Location = new System.Drawing.Point(0, 0);
      this.pnlParams.Name = "pnlParams";
      this.pnlParams.Size = new System.Drawing.Size(592, 335);
      this.pnlParams.TabIndex = 1;
      // 
      // TagsInputForm
      // 
      this.AcceptButton = this.btnOk;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.btnCancel;
      this.ClientSize = new System.Drawing.Size(592, 373);
      this.Controls.Add(this.pnlParams);
      this.Controls.Add(this.pnlBottom);
      this.Name = "TagsInputForm";
      this.Text = "Tags";
      this.pnlBottom.ResumeLayout(false);
      this.ResumeLayout(false);

    }
		#endregion
  }
}
