/*
 * Shows a fixed-size dialog that describes a product's license state. It has a colored header with
 * an icon and headline, a top-down body of text, links and details, and a footer with About and OK
 * buttons. The constructor stores the product, its license source and an optional About callback,
 * builds the controls, then fills them through UpdateLicenseView. Every text, image and status
 * comes from LicenseResources, chosen by activation state, license kind and remaining days. An
 * unactivated license gets an activation link, sometimes a web link and an About button; an
 * activated one gets a read-only detail box instead.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using System.Resources;
using GrapeCity.Common.Resources;

namespace GrapeCity.Common
{
    internal class LicenseDialog<T0> : Form where T0 : LicenseTarget, new()
    {
        /// <summary>
        /// Disposed in Dispose only when non-null.
        /// </summary>
        private IContainer components;

        /// <summary>
        /// Passed to the LicenseResources text builders so the header, body and detail texts can
        /// name the product.
        /// </summary>
        private T0 product;

        /// <summary>
        /// Queried for activation state, kind, remaining days and, once activated, the activation
        /// date, key and host name.
        /// </summary>
        private LicenseSource<T0> license;

        /// <summary>
        /// Optional; when null the About button stays hidden and OnAboutButtonClick is never wired.
        /// </summary>
        private Action aboutAction;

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

        /// <summary>
        /// The fields must be set before UpdateLicenseView runs, and the controls must already
        /// exist, because that method reads the license and aboutAction and writes into the
        /// controls.
        /// </summary>
        public LicenseDialog(T0 product, LicenseSource<T0> license, Action aboutAction)
        {
            this.product = product;
            this.license = license;
            this.aboutAction = aboutAction;
            this.InitializeComponent();
            this.UpdateLicenseView();
        }

        protected override void OnActivated(EventArgs e)
        {
            // Focus returns to OK on every activation, so pressing Enter closes the dialog through
            // its OK DialogResult.
            this.okButton.Focus();
            base.OnActivated(e);
        }

        /// <summary>
        /// Chooses between two layouts by activation state and subscribes the link and button
        /// handlers that layout needs.
        /// </summary>
        protected virtual void UpdateLicenseView()
        {
            T0 target = this.product;
            bool activated = this.license.IsActivated();
            LicenseKind kind = this.license.Kind();
            int remainingDays = this.license.RemainingDays();
            // The status is taken from the kind alone; Warning and Error share the orange header
            // and black text and differ only in their image.
            GrapeCity.Common.Resources.LicenseStatus status = GrapeCity.Common.Resources.LicenseResources.GetStatus(this.license.Kind());
            switch (status)
            {
                case GrapeCity.Common.Resources.LicenseStatus.Valid:
                    this.headerIcon.Image = new Bitmap(GrapeCity.Common.Resources.LicenseResources.GetValidImage());
                    this.headerPanel.BackColor = Color.Green;
                    this.headerText.ForeColor = Color.White;
                    break;
                case GrapeCity.Common.Resources.LicenseStatus.Warning:
                    this.headerIcon.Image = new Bitmap(GrapeCity.Common.Resources.LicenseResources.GetWarningImage());
                    this.headerPanel.BackColor = Color.Orange;
                    this.headerText.ForeColor = Color.Black;
                    break;
                case GrapeCity.Common.Resources.LicenseStatus.Error:
                    this.headerIcon.Image = new Bitmap(GrapeCity.Common.Resources.LicenseResources.GetErrorImage());
                    this.headerPanel.BackColor = Color.Orange;
                    this.headerText.ForeColor = Color.Black;
                    break;
            }
            base.Icon = new Icon(GrapeCity.Common.Resources.LicenseResources.GetIcon());
            this.Text = GrapeCity.Common.Resources.LicenseResources.GetTitle();
            this.headerText.Text = GrapeCity.Common.Resources.LicenseResources.GetHeaderText(target, activated, kind, remainingDays);
            // The headline is drawn at 1.25 times the default font size, e.g. 8.25pt becomes about
            // 10.3pt.
            this.headerText.Font = new Font(Control.DefaultFont.FontFamily, Control.DefaultFont.Size * 1.25f);
            GrapeCity.Common.Resources.SupportLinkKind linkType;
            // linkType is an output of the body text lookup and later decides both the web link
            // caption and which URL handler it gets.
            this.bodyText.Text = GrapeCity.Common.Resources.LicenseResources.GetBodyText(target, activated, kind, remainingDays, out linkType);
            if (!activated)
            {
                this.bodyDetailHeader.Visible = false;
                this.bodyDetail.Visible = false;
                this.bodyActivateLink.Visible = true;
                this.bodyActivateLink.Text = GrapeCity.Common.Resources.LicenseResources.GetActivateLinkText();
                this.bodyActivateLink.LinkClicked += new LinkLabelLinkClickedEventHandler(this.OnActivateLinkClicked);
                // None and Trial kinds never show the web link; other kinds show it with the
                // handler picked by linkType, and a linkType outside the three cases gets no
                // handler.
                if (kind != LicenseKind.None && kind != LicenseKind.Trial)
                {
                    this.bodyWebLink.Visible = true;
                    this.bodyWebLink.Text = GrapeCity.Common.Resources.LicenseResources.GetSupportLinkText(linkType);
                    switch (linkType)
                    {
                        case GrapeCity.Common.Resources.SupportLinkKind.Support:
                            this.bodyWebLink.LinkClicked += new LinkLabelLinkClickedEventHandler(this.OpenSupportLink);
                            break;
                        case GrapeCity.Common.Resources.SupportLinkKind.SupportPortal:
                            this.bodyWebLink.LinkClicked += new LinkLabelLinkClickedEventHandler(this.OpenSupportPortalLink);
                            break;
                        case GrapeCity.Common.Resources.SupportLinkKind.Product:
                            this.bodyWebLink.LinkClicked += new LinkLabelLinkClickedEventHandler(this.OpenProductLink);
                            break;
                    }
                }
                else
                {
                    this.bodyWebLink.Visible = false;
                }
                this.aboutButton.Text = GrapeCity.Common.Resources.LicenseResources.GetAboutButtonText();
                if (this.aboutAction == null)
                {
                    this.aboutButton.Visible = false;
                }
                else
                {
                    this.aboutButton.Visible = true;
                    this.aboutButton.Click += new EventHandler(this.OnAboutButtonClick);
                }
            }
            else
            {
                // Activated licenses show only the details and OK: both links and the About button
                // are hidden.
                this.bodyDetailHeader.Visible = true;
                this.bodyDetail.Visible = true;
                this.bodyWebLink.Visible = false;
                this.bodyActivateLink.Visible = false;
                this.aboutButton.Visible = false;
                this.bodyDetailHeader.Text = GrapeCity.Common.Resources.LicenseResources.GetDetailHeaderText();
                // The activation date is wrapped as a nullable value, so this path always passes a
                // date, even DateTime.MinValue.
                this.bodyDetail.Text = GrapeCity.Common.Resources.LicenseResources.GetDetailText(target, activated, kind, new DateTime?(this.license.ActivationDate()), this.license.LicenseKey(), this.license.HostName());
            }
            this.okButton.Text = GrapeCity.Common.Resources.LicenseResources.GetOkButtonText();
        }

        protected void OnActivateLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Activation is delegated entirely to LicenseActivator for the same T0; the dialog
            // itself is not refreshed here.
            LicenseActivator<T0>.Activate();
        }

        protected void OpenSupportLink(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The URL is opened through the shell so the default browser handles it; any
            // exception, such as no registered browser, is swallowed and the click does nothing.
            try
            {
                ProcessStartInfo startInfo = new ProcessStartInfo
                {
                    FileName = "http://www.vendor.example/support/portal/",
                    UseShellExecute = true
                };
                Process.Start(startInfo);
            }
            catch
            {
            }
        }

        protected void OpenSupportPortalLink(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                ProcessStartInfo startInfo = new ProcessStartInfo
                {
                    FileName = "http://www.vendor.example/support/portal/",
                    UseShellExecute = true
                };
                Process.Start(startInfo);
            }
            catch
            {
            }
        }

        protected void OpenProductLink(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                ProcessStartInfo startInfo = new ProcessStartInfo
                {
                    FileName = "http://www.vendor.example/products/",
                    UseShellExecute = true
                };
                Process.Start(startInfo);
            }
            catch
            {
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Header is docked top, footer bottom and the body panel fills the rest; the body panel is
        /// added to the form before footer and header so that its Fill docking takes only the space
        /// the two edge panels leave.
        /// </summary>
        private void InitializeComponent()
        {
            this.headerPanel = new Panel();
            this.headerText = new Label();
            this.headerIcon = new PictureBox();
            this.footerPanel = new Panel();
            this.aboutButton = new Button();
            this.okButton = new Button();
            this.bodyPanel = new FlowLayoutPanel();
            this.bodyText = new Label();
            this.bodyWebLink = new LinkLabel();
            this.bodyActivateLink = new LinkLabel();
            this.bodyDetailHeader = new Label();
            this.bodyDetail = new TextBox();
            this.headerPanel.SuspendLayout();
            ((ISupportInitialize)this.headerIcon).BeginInit();
            this.footerPanel.SuspendLayout();
            this.bodyPanel.SuspendLayout();
            this.SuspendLayout();
            this.headerPanel.AutoSize = true;
            this.headerPanel.Controls.Add(this.headerText);
            this.headerPanel.Controls.Add(this.headerIcon);
            this.headerPanel.Dock = DockStyle.Top;
            this.headerPanel.Location = new Point(0, 0);
            this.headerPanel.Name = "headerPanel";
            this.headerPanel.Padding = new Padding(2);
            this.headerPanel.Size = new Size(400, 50);
            this.headerPanel.TabIndex = 0;
            this.headerText.AutoSize = true;
            this.headerText.Location = new Point(48, 7);
            this.headerText.Margin = new Padding(0, 5, 5, 5);
            this.headerText.MaximumSize = new Size(345, 0);
            this.headerText.MinimumSize = new Size(345, 0);
            this.headerText.Name = "headerText";
            this.headerText.Size = new Size(345, 13);
            this.headerText.TabIndex = 0;
            this.headerIcon.Location = new Point(7, 7);
            this.headerIcon.Margin = new Padding(5);
            this.headerIcon.Name = "headerIcon";
            this.headerIcon.Size = new Size(36, 36);
            this.headerIcon.SizeMode = PictureBoxSizeMode.StretchImage;
            this.headerIcon.TabIndex = 0;
            this.headerIcon.TabStop = false;
            this.footerPanel.AutoSize = true;
            this.footerPanel.Controls.Add(this.aboutButton);
            this.footerPanel.Controls.Add(this.okButton);
            this.footerPanel.Dock = DockStyle.Bottom;
            this.footerPanel.Location = new Point(0, 286);
            this.footerPanel.Name = "footerPanel";
            this.footerPanel.Size = new Size(400, 38);
            this.footerPanel.TabIndex = 2;
            this.aboutButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.aboutButton.AutoSize = true;
            this.aboutButton.Location = new Point(7, 7);
            this.aboutButton.Margin = new Padding(5);
            this.aboutButton.Name = "aboutButton";
            this.aboutButton.Size = new Size(80, 24);
            this.aboutButton.TabIndex = 0;
            this.aboutButton.UseVisualStyleBackColor = true;
            this.okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.okButton.AutoSize = true;
            this.okButton.DialogResult = DialogResult.OK;
            this.okButton.Location = new Point(313, 7);
            this.okButton.Margin = new Padding(5);
            this.okButton.Name = "okButton";
            this.okButton.Size = new Size(80, 24);
            this.okButton.TabIndex = 1;
            this.okButton.UseVisualStyleBackColor = true;
            this.bodyPanel.AutoSize = true;
            this.bodyPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.bodyPanel.Controls.Add(this.bodyText);
            this.bodyPanel.Controls.Add(this.bodyWebLink);
            this.bodyPanel.Controls.Add(this.bodyActivateLink);
            this.bodyPanel.Controls.Add(this.bodyDetailHeader);
            this.bodyPanel.Controls.Add(this.bodyDetail);
            this.bodyPanel.Dock = DockStyle.Fill;
            this.bodyPanel.FlowDirection = FlowDirection.TopDown;
            this.bodyPanel.Location = new Point(0, 50);
            this.bodyPanel.Name = "flowLayoutPanel1";
            this.bodyPanel.Padding = new Padding(2);
            this.bodyPanel.Size = new Size(400, 236);
            this.bodyPanel.TabIndex = 1;
            this.bodyPanel.WrapContents = false;
            this.bodyText.AutoSize = true;
            this.bodyText.Location = new Point(7, 7);
            this.bodyText.Margin = new Padding(5);
            this.bodyText.MaximumSize = new Size(386, 0);
            this.bodyText.MinimumSize = new Size(386, 70);
            this.bodyText.Name = "bodyText";
            this.bodyText.Size = new Size(386, 70);
            this.bodyText.TabIndex = 0;
            this.bodyWebLink.AutoSize = true;
            this.bodyWebLink.Location = new Point(12, 82);
            this.bodyWebLink.Margin = new Padding(10, 0, 10, 0);
            this.bodyWebLink.Name = "bodyWebLink";
            this.bodyWebLink.Size = new Size(0, 13);
            this.bodyWebLink.TabIndex = 1;
            this.bodyActivateLink.AutoSize = true;
            this.bodyActivateLink.Location = new Point(12, 95);
            this.bodyActivateLink.Margin = new Padding(10, 0, 10, 0);
            this.bodyActivateLink.Name = "bodyActivateLink";
            this.bodyActivateLink.Size = new Size(0, 13);
            this.bodyActivateLink.TabIndex = 2;
            this.bodyDetailHeader.AutoSize = true;
            this.bodyDetailHeader.Location = new Point(7, 113);
            this.bodyDetailHeader.Margin = new Padding(5, 5, 5, 0);
            this.bodyDetailHeader.Name = "bodyDetailHeader";
            this.bodyDetailHeader.Size = new Size(0, 13);
            this.bodyDetailHeader.TabIndex = 3;
            this.bodyDetail.Location = new Point(7, 131);
            this.bodyDetail.Margin = new Padding(5);
            this.bodyDetail.Multiline = true;
            this.bodyDetail.Name = "bodyDetail";
            this.bodyDetail.ReadOnly = true;
            this.bodyDetail.Size = new Size(386, 100);
            this.bodyDetail.TabIndex = 4;
            this.bodyDetail.WordWrap = false;
            base.AcceptButton = this.okButton;
            base.AutoSize = true;
            base.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            base.BackColor = SystemColors.Window;
            base.ClientSize = new Size(400, 324);
            base.Controls.Add(this.bodyPanel);
            base.Controls.Add(this.footerPanel);
            base.Controls.Add(this.headerPanel);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "LicenseDialog";
            base.StartPosition = FormStartPosition.CenterScreen;
            this.headerPanel.ResumeLayout(false);
            this.headerPanel.PerformLayout();
            ((ISupportInitialize)this.headerIcon).EndInit();
            this.footerPanel.ResumeLayout(false);
            this.footerPanel.PerformLayout();
            this.bodyPanel.ResumeLayout(false);
            this.bodyPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Only subscribed when aboutAction is non-null, so the delegate is not null here.
        /// </summary>
        private void OnAboutButtonClick(object sender, EventArgs e)
        {
            this.aboutAction();
        }
    }
}
