/*
 * A fixed-size dialog that collects HTML export options, with each property reading or writing a
 * control directly. Two check boxes choose the link mode, outline or page numbers, and the
 * CheckedChanged handlers keep them exclusive. Six radio buttons choose where the links go, and
 * EnableControls keeps that choice consistent with the mode. Property setters call
 * EnableControls2, which refreshes enabled states without changing the selection, but a setter
 * that changes a mode check box still fires its handler, which can move the location. OK and
 * Cancel close the form through their DialogResult values.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

#pragma warning disable 0109

namespace C1.C1PrintDocument.Export
{
  /// <summary>
  /// Summary description for HtmlOptionsForm.
  /// </summary>
  public class HtmlOptionsForm : C1BaseExportDialogForm
  {
  #region ** fields

    /// <summary>
    /// Holds the six location radio buttons; because they share this container they are mutually
    /// exclusive, so checking one from code unchecks the others.
    /// </summary>
    protected System.Windows.Forms.GroupBox m_grpLinksLocation;
    protected System.Windows.Forms.RadioButton m_rbtnTopFrame;
    protected System.Windows.Forms.RadioButton m_rbtnRightFrame;
    protected System.Windows.Forms.RadioButton m_rbtnLeftFrame;
    protected System.Windows.Forms.RadioButton m_rbtnTopPage;
    /// <summary>
    /// Checked by default; EnableControls forces it on when neither link mode is selected and off
    /// when one is.
    /// </summary>
    protected System.Windows.Forms.RadioButton m_rbtnNone;
    protected System.Windows.Forms.RadioButton m_rbtnBottomFrame;
    protected System.Windows.Forms.CheckBox m_chkPageNumbers;
    protected System.Windows.Forms.CheckBox m_chkOutline;
    protected System.Windows.Forms.CheckBox m_chkPageDelims;
    protected System.Windows.Forms.CheckBox m_chkFilePerPage;
    protected System.Windows.Forms.Label m_lblImagesFolder;
    protected System.Windows.Forms.TextBox m_txtImagesFolder;
    protected System.Windows.Forms.Button m_btnOK;
    protected System.Windows.Forms.Button m_btnCancel;
    protected System.Windows.Forms.Label m_lblScaling;
    /// <summary>
    /// Spin box for the scaling percentage: 10 to 500 in steps of 10, starting at 100.
    /// </summary>
    protected System.Windows.Forms.NumericUpDown m_txtScaling;
    protected System.Windows.Forms.CheckBox m_chkPreview;
    protected System.Windows.Forms.CheckBox m_chkPreserveHeight;
    

    /// <summary>
    /// Required designer variable.
    /// </summary>
    protected System.ComponentModel.Container components = null;
    

    #endregion

  #region ** ctor

    public HtmlOptionsForm()
    {
      //
      // Required for Windows Form Designer support
      //
      InitializeComponent();
      // Runs after InitializeComponent, so every control already exists when the form is passed
      // on.
      C1.Util.Localization.Localizer.LocalizeForm(this, components);
    }
    #endregion

  #region ** designer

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

    #region ** Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.m_grpLinksLocation = new System.Windows.Forms.GroupBox();
      this.m_rbtnTopFrame = new System.Windows.Forms.RadioButton();
      this.m_rbtnRightFrame = new System.Windows.Forms.RadioButton();
      this.m_rbtnLeftFrame = new System.Windows.Forms.RadioButton();
      this.m_rbtnTopPage = new System.Windows.Forms.RadioButton();
      this.m_rbtnNone = new System.Windows.Forms.RadioButton();
      this.m_rbtnBottomFrame = new System.Windows.Forms.RadioButton();
      this.m_chkPageNumbers = new System.Windows.Forms.CheckBox();
      this.m_chkOutline = new System.Windows.Forms.CheckBox();
      this.m_chkPageDelims = new System.Windows.Forms.CheckBox();
      this.m_chkFilePerPage = new System.Windows.Forms.CheckBox();
      this.m_txtImagesFolder = new System.Windows.Forms.TextBox();
      this.m_lblImagesFolder = new System.Windows.Forms.Label();
      this.m_btnOK = new System.Windows.Forms.Button();
      this.m_btnCancel = new System.Windows.Forms.Button();
      this.m_lblScaling = new System.Windows.Forms.Label();
      this.m_txtScaling = new System.Windows.Forms.NumericUpDown();
      this.m_chkPreview = new System.Windows.Forms.CheckBox();
      this.m_chkPreserveHeight = new System.Windows.Forms.CheckBox();
      this.m_grpLinksLocation.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.m_txtScaling)).BeginInit();
      this.SuspendLayout();
      this.m_grpLinksLocation.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                     this.m_rbtnTopFrame,
                                                                                     this.m_rbtnRightFrame,
                                                                                     this.m_rbtnLeftFrame,
                                                                                     this.m_rbtnTopPage,
                                                                                     this.m_rbtnNone,
                                                                                     this.m_rbtnBottomFrame});
      this.m_grpLinksLocation.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.m_grpLinksLocation.Location = new System.Drawing.Point(15, 198);
      this.m_grpLinksLocation.Name = "m_grpLinksLocation";
      this.m_grpLinksLocation.Size = new System.Drawing.Size(209, 87);
      this.m_grpLinksLocation.TabIndex = 13;
      this.m_grpLinksLocation.TabStop = false;
      this.m_grpLinksLocation.Text = "Links Location";
      this.m_rbtnTopFrame.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.m_rbtnTopFrame.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.m_rbtnTopFrame.Location = new System.Drawing.Point(105, 40);
      this.m_rbtnTopFrame.Name = "m_rbtnTopFrame";
      this.m_rbtnTopFrame.Size = new System.Drawing.Size(96, 16);
      this.m_rbtnTopFrame.TabIndex = 4;
      this.m_rbtnTopFrame.Text = "Top frame";
      this.m_rbtnRightFrame.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.m_rbtnRightFrame.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.m_rbtnRightFrame.Location = new System.Drawing.Point(105, 16);
      this.m_rbtnRightFrame.Name = "m_rbtnRightFrame";
      this.m_rbtnRightFrame.Size = new System.Drawing.Size(96, 16);
      this.m_rbtnRightFrame.TabIndex = 3;
      this.m_rbtnRightFrame.Text = "Right frame";
      this.m_rbtnLeftFrame.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.m_rbtnLeftFrame.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.m_rbtnLeftFrame.Location = new System.Drawing.Point(8, 64);
      this.m_rbtnLeftFrame.Name = "m_rbtnLeftFrame";
      this.m_rbtnLeftFrame.Size = new System.Drawing.Size(88, 16);
      this.m_rbtnLeftFrame.TabIndex = 2;
      this.m_rbtnLeftFrame.Text = "Left frame";
      this.m_rbtnTopPage.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.m_rbtnTopPage.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.m_rbtnTopPage.Location = new System.Drawing.Point(8, 40);
      this.m_rbtnTopPage.Name = "m_rbtnTopPage";
      this.m_rbtnTopPage.Size = new System.Drawing.Size(88, 16);
      this.m_rbtnTopPage.TabIndex = 1;
      this.m_rbtnTopPage.Text = "Top of page";
      this.m_rbtnNone.Checked = true;
      this.m_rbtnNone.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.m_rbtnNone.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.m_rbtnNone.Location = new System.Drawing.Point(8, 16);
      this.m_rbtnNone.Name = "m_rbtnNone";
      this.m_rbtnNone.Size = new System.Drawing.Size(88, 16);
      this.m_rbtnNone.TabIndex = 0;
      this.m_rbtnNone.TabStop = true;
      this.m_rbtnNone.Text = "None";
      this.m_rbtnBottomFrame.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.m_rbtnBottomFrame.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.m_rbtnBottomFrame.Location = new System.Drawing.Point(105, 64);
      this.m_rbtnBottomFrame.Name = "m_rbtnBottomFrame";
      this.m_rbtnBottomFrame.Size = new System.Drawing.Size(96, 16);
      this.m_rbtnBottomFrame.TabIndex = 5;
      this.m_rbtnBottomFrame.Text = "Bottom frame";
      this.m_chkPageNumbers.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.m_chkPageNumbers.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.m_chkPageNumbers.Location = new System.Drawing.Point(15, 133);
      this.m_chkPageNumbers.Name = "m_chkPageNumbers";
      this.m_chkPageNumbers.Size = new System.Drawing.Size(249, 16);
      this.m_chkPageNumbers.TabIndex = 22;
      this.m_chkPageNumbers.Text = "Export page numbers";
      this.m_chkPageNumbers.CheckedChanged += new EventHandler(m_chkPageNumbers_CheckedChanged);
      this.m_chkOutline.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.m_chkOutline.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.m_chkOutline.Location = new System.Drawing.Point(15, 110);
      this.m_chkOutline.Name = "m_chkOutline";
      this.m_chkOutline.Size = new System.Drawing.Size(249, 16);
      this.m_chkOutline.TabIndex = 21;
      this.m_chkOutline.Text = "Export document outline";
      this.m_chkOutline.CheckedChanged += new EventHandler(m_chkOutline_CheckedChanged);
      this.m_chkPageDelims.Checked = true;
      this.m_chkPageDelims.CheckState = System.Windows.Forms.CheckState.Checked;
      this.m_chkPageDelims.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.m_chkPageDelims.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.m_chkPageDelims.Location = new System.Drawing.Point(15, 87);
      this.m_chkPageDelims.Name = "m_chkPageDelims";
      this.m_chkPageDelims.Size = new System.Drawing.Size(249, 16);
      this.m_chkPageDelims.TabIndex = 20;
      this.m_chkPageDelims.Text = "Generate delimiter lines between pages";
      this.m_chkFilePerPage.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.m_chkFilePerPage.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.m_chkFilePerPage.Location = new System.Drawing.Point(15, 64);
      this.m_chkFilePerPage.Name = "m_chkFilePerPage";
      this.m_chkFilePerPage.Size = new System.Drawing.Size(249, 16);
      this.m_chkFilePerPage.TabIndex = 19;
      this.m_chkFilePerPage.Text = "Generate one file per page";
      this.m_chkFilePerPage.CheckedChanged += new EventHandler(m_chkFilePerPage_CheckedChanged);
      this.m_txtImagesFolder.Location = new System.Drawing.Point(133, 8);
      this.m_txtImagesFolder.Name = "m_txtImagesFolder";
      this.m_txtImagesFolder.Size = new System.Drawing.Size(211, 20);
      this.m_txtImagesFolder.TabIndex = 18;
      this.m_txtImagesFolder.Text = "Images";
      this.m_lblImagesFolder.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.m_lblImagesFolder.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.m_lblImagesFolder.Location = new System.Drawing.Point(14, 10);
      this.m_lblImagesFolder.Name = "m_lblImagesFolder";
      this.m_lblImagesFolder.Size = new System.Drawing.Size(106, 18);
      this.m_lblImagesFolder.TabIndex = 17;
      this.m_lblImagesFolder.Text = "Images folder name:";
      this.m_lblImagesFolder.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      this.m_btnOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
      this.m_btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.m_btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.m_btnOK.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.m_btnOK.Location = new System.Drawing.Point(264, 232);
      this.m_btnOK.Name = "m_btnOK";
      this.m_btnOK.TabIndex = 23;
      this.m_btnOK.Text = "OK";
      this.m_btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
      this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.m_btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.m_btnCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.m_btnCancel.Location = new System.Drawing.Point(264, 264);
      this.m_btnCancel.Name = "m_btnCancel";
      this.m_btnCancel.TabIndex = 24;
      this.m_btnCancel.Text = "Cancel";
      this.m_lblScaling.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.m_lblScaling.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.m_lblScaling.Location = new System.Drawing.Point(14, 38);
      this.m_lblScaling.Name = "m_lblScaling";
      this.m_lblScaling.Size = new System.Drawing.Size(106, 18);
      this.m_lblScaling.TabIndex = 25;
      this.m_lblScaling.Text = "Scaling (in %%):";
      this.m_lblScaling.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      this.m_txtScaling.Increment = new Decimal(new int[] {
                                                            10,
                                                            0,
                                                            0,
                                                            0});
      this.m_txtScaling.Location = new System.Drawing.Point(133, 37);
      this.m_txtScaling.Maximum = new Decimal(new int[] {
                                                          500,
                                                          0,
                                                          0,
                                                          0});
      this.m_txtScaling.Minimum = new Decimal(new int[] {
                                                          10,
                                                          0,
                                                          0,
                                                          0});
      this.m_txtScaling.Name = "m_txtScaling";
      this.m_txtScaling.Size = new System.Drawing.Size(60, 20);
      this.m_txtScaling.TabIndex = 27;
      this.m_txtScaling.Value = new Decimal(new int[] {
                                                        100,
                                                        0,
                                                        0,
                                                        0});
      this.m_chkPreview.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.m_chkPreview.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.m_chkPreview.Location = new System.Drawing.Point(15, 179);
      this.m_chkPreview.Name = "m_chkPreview";
      this.m_chkPreview.Size = new System.Drawing.Size(249, 16);
      this.m_chkPreview.TabIndex = 28;
      this.m_chkPreview.Text = "Preview document in browser";
      this.m_chkPreserveHeight.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.m_chkPreserveHeight.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.m_chkPreserveHeight.Location = new System.Drawing.Point(15, 156);
      this.m_chkPreserveHeight.Name = "m_chkPreserveHeight";
      this.m_chkPreserveHeight.Size = new System.Drawing.Size(249, 16);
      this.m_chkPreserveHeight.TabIndex = 28;
      this.m_chkPreserveHeight.Text = "Preserve exact height of elements";
      this.AcceptButton = this.m_btnOK;
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
      this.CancelButton = this.m_btnCancel;
      this.ClientSize = new System.Drawing.Size(354, 293);
      this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                  this.m_chkPreview,
                                                                  this.m_chkPreserveHeight,
                                                                  this.m_txtScaling,
                                                                  this.m_lblScaling,
                                                                  this.m_btnCancel,
                                                                  this.m_btnOK,
                                                                  this.m_chkPageNumbers,
                                                                  this.m_chkOutline,
                                                                  this.m_chkPageDelims,
                                                                  this.m_chkFilePerPage,
                                                                  this.m_txtImagesFolder,
                                                                  this.m_lblImagesFolder,
                                                                  this.m_grpLinksLocation});
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "HtmlOptionsForm";
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = "Save As HTML";
      this.Load += new EventHandler(HtmlOptionsForm_Load);
      this.m_grpLinksLocation.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.m_txtScaling)).EndInit();
      this.ResumeLayout(false);

    }
    #endregion

    #endregion

  #region ** event handlers

    private void m_chkFilePerPage_CheckedChanged(object sender, System.EventArgs e)
    {
      // One file per page rules out delimiter lines, so that option is cleared and locked;
      // unchecking only re-enables it and leaves it cleared.
      if (m_chkFilePerPage.Checked)
        {
          m_chkPageDelims.Checked = false;
          m_chkPageDelims.Enabled = false;
        }
      else
        {
          m_chkPageDelims.Enabled = true;
        }
    }

    private void m_chkOutline_CheckedChanged(object sender, EventArgs e)
    {
      // Clearing page numbers fires that box's handler first. Only the left and right frames are
      // allowed with an outline, so with Top frame selected, checking the outline box ends on Left
      // frame.
      if (m_chkOutline.Checked)
      {
        m_chkPageNumbers.Checked = false;
        if (m_rbtnNone.Checked || m_rbtnTopPage.Checked || 
          m_rbtnTopFrame.Checked || m_rbtnBottomFrame.Checked)
          m_rbtnLeftFrame.Checked = true;
      }
      EnableControls();
    }

    private void m_chkPageNumbers_CheckedChanged(object sender, EventArgs e)
    {
      if (m_chkPageNumbers.Checked)
      {
        m_chkOutline.Checked = false;
        // Page numbers need a location, so None becomes Top frame; any other choice is kept
        // because every location except None is enabled in this mode.
        if (m_rbtnNone.Checked)
          m_rbtnTopFrame.Checked = true;
      }
      EnableControls();
    }

    private void HtmlOptionsForm_Load(object sender, EventArgs e)
    {
      // Brings the radio buttons in line with the check boxes when the form is shown; with neither
      // mode on, this re-checks None and replaces any location set earlier.
      EnableControls();
    }
    

    #endregion

  #region ** implementation

    private void EnableControls()
    {
      // None is enabled only with no link mode; the left and right frames with either mode; the
      // top frame, bottom frame and top of page only with page numbers.
      m_rbtnNone.Enabled = !m_chkPageNumbers.Checked && !m_chkOutline.Checked;
      // Forcing None on clears the other buttons through the group; forcing it off while a mode is
      // selected leaves the choice the handlers made.
      m_rbtnNone.Checked = !m_chkPageNumbers.Checked && !m_chkOutline.Checked;
      m_rbtnLeftFrame.Enabled = m_chkPageNumbers.Checked || m_chkOutline.Checked;
      m_rbtnRightFrame.Enabled = m_chkPageNumbers.Checked || m_chkOutline.Checked;
      m_rbtnTopFrame.Enabled = m_chkPageNumbers.Checked;
      m_rbtnBottomFrame.Enabled = m_chkPageNumbers.Checked;
      m_rbtnTopPage.Enabled = m_chkPageNumbers.Checked;
    }

    /// <summary>
    /// Applies the same enable rules as EnableControls but never changes which button is checked,
    /// so values assigned through properties are kept. It also disables delimiter lines while one
    /// file per page is chosen.
    /// </summary>
    private void EnableControls2()
    {
      m_rbtnNone.Enabled = !m_chkPageNumbers.Checked && !m_chkOutline.Checked;
      m_rbtnLeftFrame.Enabled = m_chkPageNumbers.Checked || m_chkOutline.Checked;
      m_rbtnRightFrame.Enabled = m_chkPageNumbers.Checked || m_chkOutline.Checked;
      m_rbtnTopFrame.Enabled = m_chkPageNumbers.Checked;
      m_rbtnBottomFrame.Enabled = m_chkPageNumbers.Checked;
      m_rbtnTopPage.Enabled = m_chkPageNumbers.Checked;
      m_chkPageDelims.Enabled = !m_chkFilePerPage.Checked;
    }
    
    #endregion

    #region ** object model

    public HtmlOptionsDialog OwnerDialog
    {
      get
      {
        return base.OwnerDialog as HtmlOptionsDialog;
      }
    }

    public bool PreviewInBrowser
    {
      get
      {
        return m_chkPreview.Checked;
      }
      set
      {
        m_chkPreview.Checked = value;
        EnableControls2();
      }
    }

    public HtmlExporter.LinksLocations LinksLocation
    {
      get
      {
        // The buttons are tested in a fixed order; if none is checked, for example after an
        // unknown value was assigned, the result is None.
        if (m_rbtnNone.Checked)
          return HtmlExporter.LinksLocations.None;
        if (m_rbtnTopPage.Checked)
          return HtmlExporter.LinksLocations.TopPage;
        if (m_rbtnTopFrame.Checked)
          return HtmlExporter.LinksLocations.TopFrame;
        if (m_rbtnLeftFrame.Checked)
          return HtmlExporter.LinksLocations.LeftFrame;
        if (m_rbtnRightFrame.Checked)
          return HtmlExporter.LinksLocations.RightFrame;
        if (m_rbtnBottomFrame.Checked)
          return HtmlExporter.LinksLocations.BottomFrame;
        return HtmlExporter.LinksLocations.None;
      }
      set
      {
        // Each button is set in turn: for LeftFrame, the first three are set false, LeftFrame true
        // and the rest false. An unknown value leaves all six unchecked.
        m_rbtnNone.Checked = value == HtmlExporter.LinksLocations.None;
        m_rbtnTopPage.Checked = value == HtmlExporter.LinksLocations.TopPage;
        m_rbtnTopFrame.Checked = value == HtmlExporter.LinksLocations.TopFrame;
        m_rbtnLeftFrame.Checked = value == HtmlExporter.LinksLocations.LeftFrame;
        m_rbtnRightFrame.Checked = value == HtmlExporter.LinksLocations.RightFrame;
        m_rbtnBottomFrame.Checked = value == HtmlExporter.LinksLocations.BottomFrame;
        EnableControls2();
      }
    }

    public string ImagesFolderName
    {
      get
      {
        return m_txtImagesFolder.Text;
      }
      set
      {
        m_txtImagesFolder.Text = value;
        EnableControls2();
      }
    }

    public float Scaling
    {
      get
      {
        return (float)m_txtScaling.Value;
      }
      set
      {
        // The spin box rejects values outside 10 to 500 with ArgumentOutOfRangeException; a value
        // of 150f shows as 150.
        m_txtScaling.Value = (decimal)value;
        EnableControls2();
      }
    }

    public bool PagePerFile
    {
      get
      {
        return m_chkFilePerPage.Checked;
      }
      set
      {
        m_chkFilePerPage.Checked = value;
        EnableControls2();
      }
    }

    public bool GeneratePageSeparators
    {
      get
      {
        return m_chkPageDelims.Checked;
      }
      set
      {
        m_chkPageDelims.Checked = value;
        EnableControls2();
      }
    }

    public HtmlExporter.LinksMode LinksMode
    {
      get
      {
        // Both boxes checked, or neither, maps to None; the handlers keep the user from checking
        // both.
        if (m_chkOutline.Checked && !m_chkPageNumbers.Checked)
          return HtmlExporter.LinksMode.DocumentOutline;
        if (!m_chkOutline.Checked && m_chkPageNumbers.Checked)
          return HtmlExporter.LinksMode.PageNumbers;
        return HtmlExporter.LinksMode.None;
      }
      set
      {
        // Each change fires the box's handler, which can move the location: PageNumbers with None
        // selected switches to Top frame.
        switch (value)
        {
          case HtmlExporter.LinksMode.DocumentOutline:
            m_chkOutline.Checked = true;
            m_chkPageNumbers.Checked = false;
            break;

          case HtmlExporter.LinksMode.PageNumbers:
            m_chkOutline.Checked = false;
            m_chkPageNumbers.Checked = true;
            break;

          default:
            m_chkOutline.Checked = false;
            m_chkPageNumbers.Checked = false;
            break;
        }
        EnableControls2();
      }
    }

    public bool PreserveExactHeight
    {
      get
      {
        return m_chkPreserveHeight.Checked;
      }
      set
      {
        m_chkPreserveHeight.Checked = value;
        EnableControls2();
      }
    }

    public bool DocumentHasOutlineEntries
    {
      get
      {
        // Reads and sets only the Enabled state; disabling leaves a checked outline box checked,
        // and no enable refresh runs.
        return m_chkOutline.Enabled;
      }
      set
      {
        m_chkOutline.Enabled = value;
      }
    }

    #endregion
  }

  }
