/*
 * Builds and shows a fixed-size license status form. Each constructor first wraps its arguments
 * into _textResource. InitializeComponentInternal then creates and lays out a docked header (icon
 * and title), a top-down flow body and a footer with two buttons. Finally ApplyLicenseStyle fills
 * in the fonts, severity icon and colours, all texts, a link label per entry and an optional
 * details box, and decides whether the About button is shown. ApplyLicenseStyle reads the controls
 * the layout step creates, so this order is required, and every text on the form comes from
 * _textResource.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

internal class LicenseDialog : Form
{
    /// <summary>
    /// Set once in each constructor before any control exists. ApplyLicenseStyle and AddDetailsBox
    /// read their titles, messages, links, alert level and debug flag from it.
    /// </summary>
    private SA3.LicenseResource _textResource;
    /// <summary>
    /// May be null. When it is null, or when debug information is shown, the About button is hidden
    /// and never wired.
    /// </summary>
    private Action _licenseManagementAction;

    #region ** constructor

    internal LicenseDialog(LicenseSource sourceInfo, LicenseErrorInfo errorInfo, Action licenseManagementAction = null)
    {
        _textResource = new SA3.LicenseResource(sourceInfo, errorInfo);
        _licenseManagementAction = licenseManagementAction;

        // ApplyLicenseStyle is virtual, and an override called here runs before a derived
        // constructor's own body, so it sees derived fields only at their initial values.
        InitializeComponentInternal();
        ApplyLicenseStyle();
    }

    internal LicenseDialog(LicenseSource sourceInfo, string licenseKey, bool isRuntimeKey, string runtimeKey, SeverityLevel messageLevel, bool validationFailed, int daysLeft, string productName, string productVersion, string productCode, DateTimeOffset validationTime, string categoryKey, Action licenseManagementAction = null)
    {
        _textResource = new SA3.LicenseResource(
            sourceInfo,
            licenseKey,
            isRuntimeKey,
            runtimeKey,
            messageLevel,
            validationFailed,
            daysLeft,
            productName,
            productVersion,
            productCode,
            validationTime,
            categoryKey
        );
        _licenseManagementAction = licenseManagementAction;

        InitializeComponentInternal();
        ApplyLicenseStyle();
    }

    /// <summary>
    /// Form design code.
    /// </summary>
    private void InitializeComponentInternal()
    {
        this.HeaderPanel = new Panel();
        this.HeaderText = new Label();
        this.HeaderIcon = new PictureBox();
        this.FooterPanel = new Panel();
        this.AboutButton = new Button();
        this.OkButton = new Button();
        this.BodyPanel = new FlowLayoutPanel();
        this.BodyText = new Label();
        // Layout is suspended on every container, and the icon's init begun, until all properties
        // are set; the matching ResumeLayout/EndInit calls at the end then lay everything out
        // once.
        this.HeaderPanel.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.HeaderIcon)).BeginInit();
        this.FooterPanel.SuspendLayout();
        this.BodyPanel.SuspendLayout();
        this.SuspendLayout();
        //
        // headerPanel
        //
        this.HeaderPanel.AutoSize = true;
        this.HeaderPanel.Controls.Add(this.HeaderText);
        this.HeaderPanel.Controls.Add(this.HeaderIcon);
        this.HeaderPanel.Dock = DockStyle.Top;
        this.HeaderPanel.Location = new Point(0, 0);
        this.HeaderPanel.Name = "headerPanel";
        this.HeaderPanel.Size = new Size(600, 52);
        this.HeaderPanel.TabIndex = 0;
        //
        // headerText
        //
        this.HeaderText.AutoSize = true;
        this.HeaderText.Location = new Point(52, 8);
        this.HeaderText.Margin = new Padding(4, 8, 8, 8);
        // Equal minimum and maximum widths fix the label at 540 wide, and height 0 lets it grow as
        // the title wraps. Starting at x = 52 (icon at 8, 36 wide, plus margin 8) with a right
        // margin of 8, it ends exactly at the 600 px header width.
        this.HeaderText.MaximumSize = new Size(540, 0);
        this.HeaderText.MinimumSize = new Size(540, 0);
        this.HeaderText.Name = "headerText";
        this.HeaderText.Size = new Size(345, 13);
        this.HeaderText.TabIndex = 0;
        //
        // headerIcon
        //
        this.HeaderIcon.Location = new Point(8, 8);
        this.HeaderIcon.Margin = new Padding(8);
        this.HeaderIcon.Name = "headerIcon";
        this.HeaderIcon.Size = new Size(36, 36);
        this.HeaderIcon.SizeMode = PictureBoxSizeMode.StretchImage;
        this.HeaderIcon.TabIndex = 0;
        this.HeaderIcon.TabStop = false;
        //
        // footerPanel
        //
        this.FooterPanel.AutoSize = true;
        this.FooterPanel.Controls.Add(this.AboutButton);
        this.FooterPanel.Controls.Add(this.OkButton);
        this.FooterPanel.Dock = DockStyle.Bottom;
        this.FooterPanel.Location = new Point(0, 360);
        this.FooterPanel.Name = "footerPanel";
        this.FooterPanel.Size = new Size(600, 40);
        this.FooterPanel.TabIndex = 100;
        //
        // aboutButton
        //
        this.AboutButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        this.AboutButton.AutoSize = true;
        this.AboutButton.Location = new Point(8, 8);
        this.AboutButton.Margin = new Padding(8);
        this.AboutButton.Name = "aboutButton";
        this.AboutButton.Size = new Size(80, 24);
        this.AboutButton.TabIndex = 101;
        this.AboutButton.UseVisualStyleBackColor = true;
        //
        // okButton
        //
        this.OkButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        this.OkButton.AutoSize = true;
        // Besides closing with DialogResult.OK, this button is also set as both AcceptButton and
        // CancelButton below, so Enter and Esc both trigger it.
        this.OkButton.DialogResult = DialogResult.OK;
        this.OkButton.Location = new Point(512, 8);
        this.OkButton.Margin = new Padding(8);
        this.OkButton.Name = "okButton";
        this.OkButton.Size = new Size(80, 24);
        this.OkButton.TabIndex = 102;
        this.OkButton.UseVisualStyleBackColor = true;
        //
        // flowLayoutPanel1
        //
        this.BodyPanel.AutoSize = true;
        // GrowAndShrink with Fill docking lets the body take whatever height its flowing children
        // need between header and footer.
        this.BodyPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        this.BodyPanel.Controls.Add(this.BodyText);
        this.BodyPanel.Dock = DockStyle.Fill;
        this.BodyPanel.FlowDirection = FlowDirection.TopDown;
        this.BodyPanel.Location = new Point(0, 52);
        this.BodyPanel.Name = "flowLayoutPanel1";
        this.BodyPanel.Size = new Size(600, 300);
        this.BodyPanel.Padding = new Padding(8);
        this.BodyPanel.TabIndex = 1;
        // With WrapContents off and top-down flow, children are stacked in the order they are
        // added: body text, then links, then details. The Location values set on them are ignored
        // by the flow panel.
        this.BodyPanel.WrapContents = false;
        //
        // bodyText
        //
        this.BodyText.AutoSize = true;
        this.BodyText.Location = new Point(8, 8);
        this.BodyText.Margin = new Padding(8);
        this.BodyText.MaximumSize = new Size(584, 0);
        // The width is pinned to 584 by equal minimum and maximum, and the height never drops
        // below 100 even for a short message.
        this.BodyText.MinimumSize = new Size(584, 100);
        this.BodyText.Name = "bodyText";
        this.BodyText.Size = new Size(584, 100);
        this.BodyText.TabIndex = 0;
        //
        // LicenseDialog
        //
        this.AcceptButton = this.OkButton;
        this.AutoSize = true;
        this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        this.BackColor = SystemColors.Window;
        this.CancelButton = this.OkButton;
        this.ClientSize = new Size(600, 400);
        // The Fill-docked body is added first so it sits at the front of the z-order and is docked
        // last, taking only the space left by the Top header and Bottom footer added after it.
        this.Controls.Add(this.BodyPanel);
        this.Controls.Add(this.FooterPanel);
        this.Controls.Add(this.HeaderPanel);
        this.FormBorderStyle = FormBorderStyle.FixedDialog;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        // AutoSize with GrowAndShrink sizes the form to its content, but never below 600 x 300,
        // and FixedDialog stops the user resizing it.
        this.MinimumSize = new Size(600, 300);
        this.Name = "LicenseDialog";
        this.StartPosition = FormStartPosition.CenterScreen;
        this.HeaderPanel.ResumeLayout(false);
        this.HeaderPanel.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.HeaderIcon)).EndInit();
        this.FooterPanel.ResumeLayout(false);
        this.FooterPanel.PerformLayout();
        this.BodyPanel.ResumeLayout(false);
        this.BodyPanel.PerformLayout();
        this.ResumeLayout(false);
        // All pixel sizes above are in 96-DPI units and are scaled by the ratio to the current
        // DPI; at 144 DPI, for example, the 600 px width becomes 900.
        this.AutoScaleDimensions = new SizeF(96F, 96F);
        this.AutoScaleMode = AutoScaleMode.Dpi;
        this.PerformLayout();
    }

    #endregion

    #region ** Embedded controls

    protected Panel HeaderPanel;
    protected Panel FooterPanel;
    protected Button AboutButton;
    protected Button OkButton;
    protected Label HeaderText;
    protected PictureBox HeaderIcon;
    protected FlowLayoutPanel BodyPanel;
    protected Label BodyText;

    #endregion

    #region ** event handlers

    protected override void OnActivated(EventArgs e)
    {
        // Focus moves to OK each time the form becomes active, so a keypress or Enter hits that
        // button rather than a link; the Activated event is raised afterwards by the base call.
        OkButton.Focus();

        base.OnActivated(e);
    }

    #endregion

    #region ** control builder

    /// <summary>
    /// Create and append controls for license documents links.
    /// </summary>
    /// <param name="linkTextInfos">The infos to create controls.</param>
    protected void AddLinkLabels(IEnumerable<LinkInfo> linkTextInfos)
    {
        // Prepare to build UI controls
        var tabIndex = 20;

        // Create and append controls for link texts
        foreach (var linkTextInfoInner in linkTextInfos)
        {
            // Tab indexes start at 20 and count up, so three links get 20, 21 and 22. These stay
            // below the details box (80, 81) as long as there are fewer than 60 links.
            var control = new LinkLabel();
            control.AutoSize = true;
            control.Text = linkTextInfoInner.Text;
            control.UseCompatibleTextRendering = true;
            control.Margin = new Padding(12, 2, 12, 0);
            control.Padding = new Padding(0);
            control.TabIndex = tabIndex++;

            // The foreach variable is a fresh variable on each iteration, so each handler calls
            // the Action of its own LinkInfo, not the last one.
            control.LinkClicked += (sender, e) =>
            {
                linkTextInfoInner.Action();
            };

            BodyPanel.Controls.Add(control);
        }
    }

    /// <summary>
    /// Create and append detailed information editor.
    /// </summary>
    protected void AddDetailsBox(string debugInformation)
    {
        // Create and append controls for detailed information
        var detailedInfoLabel = new Label();
        detailedInfoLabel.AutoSize = true;
        detailedInfoLabel.Location = new Point(8, 200);
        detailedInfoLabel.Margin = new Padding(8, 16, 8, 0);
        detailedInfoLabel.Size = new Size(0, 13);
        detailedInfoLabel.TabIndex = 80;
        // This label text comes from _textResource, while the box content is the debugInformation
        // argument.
        detailedInfoLabel.Text = _textResource.GetMessageForDetailedInformation();

        var detailedInfoTextBox = new System.Windows.Forms.TextBox();
        detailedInfoTextBox.Location = new Point(8, 220);
        detailedInfoTextBox.Margin = new Padding(8);
        detailedInfoTextBox.Multiline = true;
        detailedInfoTextBox.ReadOnly = true;
        detailedInfoTextBox.Size = new Size(584, 100);
        detailedInfoTextBox.TabIndex = 81;
        // The read-only, multiline box keeps long lines unwrapped at 584 x 100 so the detail text
        // can be selected and copied as it is.
        detailedInfoTextBox.WordWrap = false;
        detailedInfoTextBox.Text = debugInformation;

        BodyPanel.Controls.Add(detailedInfoLabel);
        BodyPanel.Controls.Add(detailedInfoTextBox);
    }

    #endregion

    #region common dialog features

    /// <summary>
    /// Localize embedded controls.
    /// </summary>
    protected virtual void ApplyLicenseStyle()
    {
        // Initialize font
        var fontSize = Control.DefaultFont.Size;
        // Rounds the default font size up to a whole point; a default size of 8.25 becomes 9.
        Font = new Font(Control.DefaultFont.FontFamily, (float)Math.Ceiling(fontSize));

        // Initialize icon
        switch (_textResource.AlertLevel)
        {
            // Error and Unauthorized share the error icon, Warning and Invalid share the warning
            // icon; both pairs use an orange header with black text. Any other value matches no
            // case and leaves the icon empty and the colours at their defaults.
            case SeverityLevel.Error:
            case SeverityLevel.Unauthorized:
                HeaderIcon.Image = SystemIcons.Error.ToBitmap();
                HeaderPanel.BackColor = Color.Orange;
                HeaderText.ForeColor = Color.Black;
                break;
            case SeverityLevel.Warning:
            case SeverityLevel.Invalid:
                HeaderIcon.Image = SystemIcons.Warning.ToBitmap();
                HeaderPanel.BackColor = Color.Orange;
                HeaderText.ForeColor = Color.Black;
                break;
            case SeverityLevel.Information:
                HeaderIcon.Image = SystemIcons.Information.ToBitmap();
                HeaderPanel.BackColor = Color.Green;
                HeaderText.ForeColor = Color.White;
                break;
        }
        Icon = new Icon(LicenseImages.IconStream);

        // Set title
        Text = _textResource.GetTextForTitle();

        // Set header
        HeaderText.Text = _textResource.GetTextForTitleMessage();
        // The header font is 1.25 times the default size, rounded up; 8.25 gives 10.3125 and then
        // 11.
        HeaderText.Font = new Font(Control.DefaultFont.FontFamily, (float)Math.Ceiling(Control.DefaultFont.Size * 1.25f));

        // Set body
        BodyText.Text = string.Concat(_textResource.GetTextForBody().Select(textPart =>
            string.IsNullOrEmpty(textPart.LinkText) ? textPart.Text : textPart.Text + "(" + textPart.LinkText + ")"));
        AddLinkLabels(_textResource.GetLinks());
        // The same flag is read again below, so showing debug information also hides the About
        // button.
        if (_textResource.ShowDebugInformation)
        {
            AddDetailsBox(_textResource.GetDebugInformation());
        }

        // Set buttons
        AboutButton.Text = _textResource.GetTextForLicenseButton();
        OkButton.Text = _textResource.GetTextForClose();

        // The About button is shown and wired only when debug information is off and an action was
        // supplied; clicking it runs that action without closing the dialog.
        if (!_textResource.ShowDebugInformation && _licenseManagementAction != null)
        {
            AboutButton.Visible = true;
            AboutButton.Click += (sender, e) =>
            {
                _licenseManagementAction();
            };
        }
        else
        {
            AboutButton.Visible = false;
        }
    }

    #endregion
}
