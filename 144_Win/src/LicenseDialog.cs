/*
 * Builds a top-most, fixed-border Windows Forms dialog that reports one product's license state.
 * The constructor stores the product, the license session and an optional about action. It then
 * runs InitializeComponent to create the header, body and footer controls, and ApplyLicenseState
 * to fill them from the session. The style from LicenseResource.a sets the header colours and
 * icon. The session flag n chooses between an activation layout, with links and an about button,
 * and a read-only detail layout. The link handlers open fixed URLs through the shell and swallow
 * any failure.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GrapeCity.Common.Resources;

// Dialog showing the license state of a product with links for activation and further actions.
internal class LicenseDialog<T> : Form where T : LicensedComponent, new()
{
    protected Panel headerPanel;
    protected Panel footerPanel;
    protected Button aboutButton;
    protected Button okButton;
    protected Label headerText;
    protected PictureBox headerIcon;
    protected FlowLayoutPanel bodyPanel;
    protected Label bodyText;
    protected LinkLabel bodyWebLink;
    protected LinkLabel bodyActivateLink;
    protected Label bodyDetailHeader;
    protected TextBox bodyDetail;

    private T m_productInfo;
    private LicenseSession<T> m_licenseInfo;
    private Action m_actionAbout;
    private IContainer components;

    public LicenseDialog(T productInfo, LicenseSession<T> licenseInfo, Action actionAbout)
    {
        m_productInfo = productInfo;
        m_licenseInfo = licenseInfo;
        m_actionAbout = actionAbout;

        // InitializeComponent must run first, because ApplyLicenseState writes to controls that
        // are still null until it has created them.
        InitializeComponent();
        ApplyLicenseState();

        // This runs after the virtual ApplyLicenseState, so a null about action leaves the button
        // hidden whatever that method set.
        if (m_actionAbout == null)
            aboutButton.Visible = false;
        TopMost = true;
    }

    /// <summary>
    /// Moves keyboard focus to OK each time the form becomes active, so a link is not the first
    /// focused control.
    /// </summary>
    protected override void OnActivated(EventArgs e)
    {
        okButton.Focus();

        base.OnActivated(e);
    }

    protected virtual void ApplyLicenseState()
    {
        T productInfo = m_productInfo;
        // True selects the detail layout below; false selects the activation layout with links.
        bool licenseInfo = m_licenseInfo.n;
        LicenseKind targetState = m_licenseInfo.e;
        // Passed to the text builders as the offered trial day count.
        int offeredTrialDays = m_licenseInfo.x();

        // UI Components determined by LicenseState
        DialogStyle resourceState = LicenseResource.a(m_licenseInfo.e);
        // A style not listed here leaves the header with its default colours and no icon.
        switch (resourceState)
        {
            case DialogStyle.Valid:
                headerIcon.Image = new Bitmap(LicenseResource.az);
                headerPanel.BackColor = Color.Green;
                headerText.ForeColor = Color.White;
                break;
            case DialogStyle.Expired:
                headerIcon.Image = new Bitmap(LicenseResource.ba);
                headerPanel.BackColor = Color.Orange;
                headerText.ForeColor = Color.Black;
                break;
            case DialogStyle.Invalid:
                headerIcon.Image = new Bitmap(LicenseResource.ay);
                headerPanel.BackColor = Color.Orange;
                headerText.ForeColor = Color.Black;
                break;
        }
        Icon = new Icon(LicenseResource.bb);
        Text = LicenseResource.b();

        headerText.Text = LicenseResource.g(productInfo, licenseInfo, targetState, offeredTrialDays);
        // The header font is 1.25 times the default size, so a default of 8 points gives 10.
        headerText.Font = new Font(Control.DefaultFont.FontFamily, Control.DefaultFont.Size * 1.25f);

        LinkAction actionLink;
        // Besides the body text, the out parameter returns which web link, if any, the activation
        // layout offers.
        bodyText.Text = LicenseResource.i(productInfo, licenseInfo, targetState, offeredTrialDays, out actionLink);

        if (!licenseInfo)
        {
            bodyDetailHeader.Visible = false;
            bodyDetail.Visible = false;
            bodyActivateLink.Visible = true;
            bodyActivateLink.Text = LicenseResource.k();
            // Handlers are attached with +=, so each further call of this method adds one more
            // subscription, and every subscription runs on a click.
            bodyActivateLink.LinkClicked += OnActivateLinkClicked;
            // With None, the web link keeps its designer state: empty text and no handler.
            if (actionLink != LinkAction.None)
            {
                bodyWebLink.Visible = true;
                bodyWebLink.Text = LicenseResource.l(actionLink);
                // Each LinkAction maps to exactly one URL handler; any other value gets link text
                // but no click handler.
                switch (actionLink)
                {
                    case LinkAction.Trial:
                        bodyWebLink.LinkClicked += OpenFirstLink;
                        break;
                    case LinkAction.Online:
                        bodyWebLink.LinkClicked += OpenSecondLink;
                        break;
                    case LinkAction.Renew:
                        bodyWebLink.LinkClicked += OpenThirdLink;
                        break;
                    case LinkAction.Sales:
                        bodyWebLink.LinkClicked += OpenFourthLink;
                        break;
                    case LinkAction.Buy:
                        bodyWebLink.LinkClicked += OpenFifthLink;
                        break;
                }
            }
            aboutButton.Text = LicenseResource.d();
            if (m_actionAbout == null)
                aboutButton.Visible = false;
            else
            {
                aboutButton.Visible = true;
                // The delegate reads the field at click time and calls the about action that the
                // host supplied.
                aboutButton.Click += delegate { m_actionAbout(); };
            }
        }
        else
        {
            bodyDetailHeader.Visible = true;
            bodyDetail.Visible = true;
            bodyWebLink.Visible = false;
            bodyActivateLink.Visible = false;
            aboutButton.Visible = false;
            bodyDetailHeader.Text = LicenseResource.f();
            // The detail text is built from the session's base date and its members m and l, as
            // well as the values read above.
            bodyDetail.Text = LicenseResource.m(productInfo, licenseInfo, targetState, m_licenseInfo.BaseDate, m_licenseInfo.m, m_licenseInfo.l);
        }

        // Set in both branches; OK is both the accept and the cancel button, so Enter and Escape
        // close the dialog.
        okButton.Text = LicenseResource.c();
    }

    protected void OnActivateLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
        // Activation is handed to the static ActivateKey of LicenseDialogBase; this dialog does
        // not refresh itself afterwards.
        LicenseDialogBase<T>.ActivateKey();
    }

    protected void OpenFirstLink(object sender, LinkLabelLinkClickedEventArgs e)
    {
        try
        {
            // UseShellExecute must be true for a URL to open in the default browser, because
            // without the shell a URL is not an executable; any launch failure is swallowed and
            // the click does nothing visible.
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo() { FileName = LicenseLinks.TrialUrl, UseShellExecute = true });
        }
        catch
        {
            // ignore it.
        }
    }

    protected void OpenSecondLink(object sender, LinkLabelLinkClickedEventArgs e)
    {
        try
        {
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo() { FileName = LicenseLinks.OnlineUrl, UseShellExecute = true });
        }
        catch
        {
            // ignore it.
        }
    }

    protected void OpenThirdLink(object sender, LinkLabelLinkClickedEventArgs e)
    {
        try
        {
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo() { FileName = LicenseLinks.RenewUrl, UseShellExecute = true });
        }
        catch
        {
            // ignore it.
        }
    }

    protected void OpenFourthLink(object sender, LinkLabelLinkClickedEventArgs e)
    {
        try
        {
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo() { FileName = LicenseLinks.SalesUrl, UseShellExecute = true });
        }
        catch
        {
            // ignore it.
        }
    }

    protected void OpenFifthLink(object sender, LinkLabelLinkClickedEventArgs e)
    {
        try
        {
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo() { FileName = LicenseLinks.BuyUrl, UseShellExecute = true });
        }
        catch
        {
            // ignore it.
        }
    }

    protected override void Dispose(bool disposing)
    {
        // Disposes the component container only when called from Dispose(true), and only if one
        // exists; the base class then releases the controls.
        if (disposing && (this.components != null))
        {
            this.components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// The header is docked top, the footer bottom, and the body panel fills the rest as a top-down
    /// flow without wrapping. The body panel is added to Controls before the footer and header;
    /// docking is applied from the last-added control backward, so the fill panel gets only the
    /// space the other two leave. Scaling is DPI-based from 96 dpi, and with AutoSize plus
    /// GrowAndShrink the form's size follows its content.
    /// </summary>
    private void InitializeComponent()
    {
        this.headerPanel = new System.Windows.Forms.Panel();
        this.headerText = new System.Windows.Forms.Label();
        this.headerIcon = new System.Windows.Forms.PictureBox();
        this.footerPanel = new System.Windows.Forms.Panel();
        this.aboutButton = new System.Windows.Forms.Button();
        this.okButton = new System.Windows.Forms.Button();
        this.bodyPanel = new System.Windows.Forms.FlowLayoutPanel();
        this.bodyText = new System.Windows.Forms.Label();
        this.bodyWebLink = new System.Windows.Forms.LinkLabel();
        this.bodyActivateLink = new System.Windows.Forms.LinkLabel();
        this.bodyDetailHeader = new System.Windows.Forms.Label();
        this.bodyDetail = new System.Windows.Forms.TextBox();
        this.headerPanel.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.headerIcon)).BeginInit();
        this.footerPanel.SuspendLayout();
        this.bodyPanel.SuspendLayout();
        this.SuspendLayout();
        // 
        // headerPanel
        // 
        this.headerPanel.AutoSize = true;
        this.headerPanel.Controls.Add(this.headerText);
        this.headerPanel.Controls.Add(this.headerIcon);
        this.headerPanel.Dock = System.Windows.Forms.DockStyle.Top;
        this.headerPanel.Location = new System.Drawing.Point(0, 0);
        this.headerPanel.Name = "headerPanel";
        this.headerPanel.Padding = new System.Windows.Forms.Padding(2);
        this.headerPanel.Size = new System.Drawing.Size(400, 50);
        this.headerPanel.TabIndex = 0;
        // 
        // headerText
        // 
        this.headerText.AutoSize = true;
        this.headerText.Location = new System.Drawing.Point(48, 7);
        this.headerText.Margin = new System.Windows.Forms.Padding(0, 5, 5, 5);
        this.headerText.MaximumSize = new System.Drawing.Size(345, 0);
        this.headerText.MinimumSize = new System.Drawing.Size(345, 0);
        this.headerText.Name = "headerText";
        this.headerText.Size = new System.Drawing.Size(345, 13);
        this.headerText.TabIndex = 0;
        // 
        // headerIcon
        // 
        this.headerIcon.Location = new System.Drawing.Point(7, 7);
        this.headerIcon.Margin = new System.Windows.Forms.Padding(5);
        this.headerIcon.Name = "headerIcon";
        this.headerIcon.Size = new System.Drawing.Size(36, 36);
        this.headerIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
        this.headerIcon.TabIndex = 0;
        this.headerIcon.TabStop = false;
        // 
        // footerPanel
        // 
        this.footerPanel.AutoSize = true;
        this.footerPanel.Controls.Add(this.aboutButton);
        this.footerPanel.Controls.Add(this.okButton);
        this.footerPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
        this.footerPanel.Location = new System.Drawing.Point(0, 286);
        this.footerPanel.Name = "footerPanel";
        this.footerPanel.Size = new System.Drawing.Size(400, 38);
        this.footerPanel.TabIndex = 2;
        // 
        // aboutButton
        // 
        this.aboutButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
        this.aboutButton.AutoSize = true;
        this.aboutButton.Location = new System.Drawing.Point(7, 7);
        this.aboutButton.Margin = new System.Windows.Forms.Padding(5);
        this.aboutButton.Name = "aboutButton";
        this.aboutButton.Size = new System.Drawing.Size(80, 24);
        this.aboutButton.TabIndex = 0;
        this.aboutButton.UseVisualStyleBackColor = true;
        // 
        // okButton
        // 
        this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        this.okButton.AutoSize = true;
        this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
        this.okButton.Location = new System.Drawing.Point(313, 7);
        this.okButton.Margin = new System.Windows.Forms.Padding(5);
        this.okButton.Name = "okButton";
        this.okButton.Size = new System.Drawing.Size(80, 24);
        this.okButton.TabIndex = 1;
        this.okButton.UseVisualStyleBackColor = true;
        // 
        // bodyPanel
        // 
        this.bodyPanel.AutoSize = true;
        this.bodyPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
        this.bodyPanel.Controls.Add(this.bodyText);
        this.bodyPanel.Controls.Add(this.bodyWebLink);
        this.bodyPanel.Controls.Add(this.bodyActivateLink);
        this.bodyPanel.Controls.Add(this.bodyDetailHeader);
        this.bodyPanel.Controls.Add(this.bodyDetail);
        this.bodyPanel.Dock = System.Windows.Forms.DockStyle.Fill;
        this.bodyPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
        this.bodyPanel.Location = new System.Drawing.Point(0, 50);
        this.bodyPanel.Name = "flowLayoutPanel1";
        this.bodyPanel.Padding = new System.Windows.Forms.Padding(2);
        this.bodyPanel.Size = new System.Drawing.Size(400, 236);
        this.bodyPanel.TabIndex = 1;
        this.bodyPanel.WrapContents = false;
        // 
        // bodyText
        // 
        this.bodyText.AutoSize = true;
        this.bodyText.Location = new System.Drawing.Point(7, 7);
        this.bodyText.Margin = new System.Windows.Forms.Padding(5);
        this.bodyText.MaximumSize = new System.Drawing.Size(386, 0);
        this.bodyText.MinimumSize = new System.Drawing.Size(386, 70);
        this.bodyText.Name = "bodyText";
        this.bodyText.Size = new System.Drawing.Size(386, 70);
        this.bodyText.TabIndex = 0;
        // 
        // bodyWebLink
        // 
        this.bodyWebLink.AutoSize = true;
        this.bodyWebLink.Location = new System.Drawing.Point(12, 82);
        this.bodyWebLink.Margin = new System.Windows.Forms.Padding(10, 0, 10, 0);
        this.bodyWebLink.Name = "bodyWebLink";
        this.bodyWebLink.Size = new System.Drawing.Size(0, 13);
        this.bodyWebLink.TabIndex = 1;
        // 
        // bodyActivateLink
        // 
        this.bodyActivateLink.AutoSize = true;
        this.bodyActivateLink.Location = new System.Drawing.Point(12, 95);
        this.bodyActivateLink.Margin = new System.Windows.Forms.Padding(10, 0, 10, 0);
        this.bodyActivateLink.Name = "bodyActivateLink";
        this.bodyActivateLink.Size = new System.Drawing.Size(0, 13);
        this.bodyActivateLink.TabIndex = 2;
        // 
        // bodyDetailHeader
        // 
        this.bodyDetailHeader.AutoSize = true;
        this.bodyDetailHeader.Location = new System.Drawing.Point(7, 113);
        this.bodyDetailHeader.Margin = new System.Windows.Forms.Padding(5, 5, 5, 0);
        this.bodyDetailHeader.Name = "bodyDetailHeader";
        this.bodyDetailHeader.Size = new System.Drawing.Size(0, 13);
        this.bodyDetailHeader.TabIndex = 3;
        // 
        // bodyDetail
        // 
        this.bodyDetail.Location = new System.Drawing.Point(7, 131);
        this.bodyDetail.Margin = new System.Windows.Forms.Padding(5);
        this.bodyDetail.Multiline = true;
        this.bodyDetail.Name = "bodyDetail";
        this.bodyDetail.ReadOnly = true;
        this.bodyDetail.Size = new System.Drawing.Size(386, 100);
        this.bodyDetail.TabIndex = 4;
        this.bodyDetail.WordWrap = false;
        // 
        // LicenseDialog
        // 
        this.AcceptButton = this.okButton;
        this.CancelButton = this.okButton;
        this.AutoSize = true;
        this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
        this.BackColor = System.Drawing.SystemColors.Window;
        this.ClientSize = new System.Drawing.Size(400, 324);
        this.Controls.Add(this.bodyPanel);
        this.Controls.Add(this.footerPanel);
        this.Controls.Add(this.headerPanel);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "LicenseDialog";
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        this.headerPanel.ResumeLayout(false);
        this.headerPanel.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.headerIcon)).EndInit();
        this.footerPanel.ResumeLayout(false);
        this.footerPanel.PerformLayout();
        this.bodyPanel.ResumeLayout(false);
        this.bodyPanel.PerformLayout();
        this.ResumeLayout(false);
        this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
        this.PerformLayout();
    }
}
