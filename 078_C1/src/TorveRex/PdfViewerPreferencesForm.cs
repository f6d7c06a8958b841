/*
 * A dialog that edits PDF viewer preferences, with no state of its own beyond its controls.
 * SetViewerPreferences copies a PdfViewerPreferences into two groups of radio buttons and four
 * check boxes, and BuildViewerPreferences reads those controls back into a new
 * PdfViewerPreferences. A caller typically creates the form (directly or through CreateForm),
 * calls SetViewerPreferences, shows it, and reads the result after OK; the OK and Cancel buttons
 * set the dialog result and are also the Enter and Escape buttons.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace TorveRex
{
    /// <summary>
    /// Pdf Viewer Preferences form.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [C1.Win.Localization.EndUserLocalizeOptions]
    public class PdfViewerPreferencesForm : Win.BeldaTor.Forms.BaseForm
    {
        /// <summary>
        /// Container for designer components; Dispose releases it only when it is set.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Radio buttons in the same group box uncheck one another, so the layout and mode choices
        /// each stay exclusive within their own box.
        /// </summary>
        protected GroupBox gbxPageLayout;
        private RadioButton rbPageLayoutTwoColumnRight;
        private RadioButton rbPageLayoutTwoColumnLeft;
        private RadioButton rbPageLayoutOneColumn;
        private RadioButton rbPageLayoutSinglePage;
        private RadioButton rbPageLayoutDefault;
        private RadioButton rbPageModeFullScreen;
        private RadioButton rbPageModeUseThumbs;
        private RadioButton rbPageModeUseOutlines;
        private RadioButton rbPageModeUseNone;
        private RadioButton rbPageModeAutomatic;
 
        /// <summary>
        /// These controls are protected so that a derived form, such as a custom type passed to
        /// CreateForm, can reach them.
        /// </summary>
        protected Label lblCaption;
        protected GroupBox gbxPageMode;
        protected CheckBox chkHideToolbar;
        protected CheckBox chkHideMenubar;
        protected CheckBox chkFitWindow;
        protected CheckBox chkCenterWindow;
        protected Button btnOk;
        protected Button btnCancel;

        /// <summary>
        /// Initializes a new instance of <see cref="PdfViewerPreferencesForm"/>.
        /// </summary>
        public PdfViewerPreferencesForm()
        {
            // The controls are created first so that the localization call below receives a
            // populated form.
            InitializeComponent();

            // Display texts are looked up in the Strings resources for this form type.
            C1.Win.Localization.StringsManager.LocalizeControl(
                typeof(C1.Win.BeldaTor.Strings),
                this, typeof(PdfViewerPreferencesForm));
        }

        /// <summary>
        /// Sets a new instance of <see cref="PdfViewerPreferences"/>.
        /// </summary>
        /// <param name="viewerPreferences">
        /// A new <see cref="PdfViewerPreferences"/> instance.
        /// </param>
        [CLSCompliant(false)]
        public void SetViewerPreferences(PdfViewerPreferences viewerPreferences)
        {
            // page layout
            this.rbPageLayoutDefault.Checked = viewerPreferences.PageLayout == PageLayout.Default;
            // Each button is set to whether the value matches it. If PageLayout matches none of
            // the five, all of them end unchecked, and BuildViewerPreferences would then fall
            // through to TwoColumnRight.
            this.rbPageLayoutOneColumn.Checked = viewerPreferences.PageLayout == PageLayout.OneColumn;
            this.rbPageLayoutSinglePage.Checked = viewerPreferences.PageLayout == PageLayout.SinglePage;
            this.rbPageLayoutTwoColumnLeft.Checked = viewerPreferences.PageLayout == PageLayout.TwoColumnLeft;
            this.rbPageLayoutTwoColumnRight.Checked = viewerPreferences.PageLayout == PageLayout.TwoColumnRight;

            // page mode
            this.rbPageModeAutomatic.Checked = viewerPreferences.PageMode == PageMode.Automatic;
            // The same matching is used for the mode. An unmatched PageMode leaves every button
            // unchecked, which BuildViewerPreferences reads back as UseThumbs.
            this.rbPageModeFullScreen.Checked = viewerPreferences.PageMode == PageMode.FullScreen;
            this.rbPageModeUseNone.Checked = viewerPreferences.PageMode == PageMode.UseNone;
            this.rbPageModeUseOutlines.Checked = viewerPreferences.PageMode == PageMode.UseOutlines;
            this.rbPageModeUseThumbs.Checked = viewerPreferences.PageMode == PageMode.UseThumbs;

            // other
            this.chkCenterWindow.Checked = viewerPreferences.CenterWindow;
            // Each check box maps one-to-one onto a boolean preference.
            this.chkFitWindow.Checked = viewerPreferences.FitWindow;
            this.chkHideMenubar.Checked = viewerPreferences.HideMenuBar;
            this.chkHideToolbar.Checked = viewerPreferences.HideToolBar;
        }

        /// <summary>
        /// Updates and returns <see cref="PdfViewerPreferences"/> based on current form settings.
        /// </summary>
        /// <returns>
        /// A new <see cref="PdfViewerPreferences"/> based on current form values.
        /// </returns>
        [CLSCompliant(false)]
        public PdfViewerPreferences BuildViewerPreferences()
        {
            // A fresh instance is built on every call, so the object given to SetViewerPreferences
            // is never modified by this form.
            PdfViewerPreferences theViewerPreferences = new PdfViewerPreferences();

            // page layout
            if (this.rbPageLayoutDefault.Checked)
                theViewerPreferences.PageLayout = PageLayout.Default;
            else if (this.rbPageLayoutOneColumn.Checked)
                theViewerPreferences.PageLayout = PageLayout.OneColumn;
            else if (this.rbPageLayoutSinglePage.Checked)
                theViewerPreferences.PageLayout = PageLayout.SinglePage;
            else if (this.rbPageLayoutTwoColumnLeft.Checked)
                theViewerPreferences.PageLayout = PageLayout.TwoColumnLeft;
            else
                theViewerPreferences.PageLayout = PageLayout.TwoColumnRight;

            // page mode
            if (this.rbPageModeAutomatic.Checked)
                theViewerPreferences.PageMode = PageMode.Automatic;
            else if (this.rbPageModeFullScreen.Checked)
                theViewerPreferences.PageMode = PageMode.FullScreen;
            else if (this.rbPageModeUseNone.Checked)
                theViewerPreferences.PageMode = PageMode.UseNone;
            else if (this.rbPageModeUseOutlines.Checked)
                theViewerPreferences.PageMode = PageMode.UseOutlines;
            else
                theViewerPreferences.PageMode = PageMode.UseThumbs;

            // other
            theViewerPreferences.CenterWindow = chkCenterWindow.Checked;
            // The check boxes are copied directly, with no dependency between them.
            theViewerPreferences.FitWindow = chkFitWindow.Checked;
            theViewerPreferences.HideMenuBar = chkHideMenubar.Checked;
            theViewerPreferences.HideToolBar = chkHideToolbar.Checked;

            return theViewerPreferences;
        }

        /// <summary>
        /// Creates a new instance of <see cref="PdfViewerPreferencesForm"/>.
        /// </summary>
        /// <param name="customType">
        /// The custom type.
        /// </param>
        /// <param name="defaultType">
        /// The default type.
        /// </param>
        /// <returns>
        /// A <see cref="PdfViewerPreferencesForm"/> created new instance
        /// based on current user settings.
        /// </returns>
        public static PdfViewerPreferencesForm CreateForm(Type customType, Type defaultType)
        {
            // A non-null customType takes precedence. It needs a public parameterless constructor,
            // or CreateInstance throws, and it must derive from this form, or the cast throws
            // InvalidCastException.
            if (customType != null)
                return (PdfViewerPreferencesForm)Activator.CreateInstance(customType);

            // If both types are null, CreateInstance throws ArgumentNullException.
            return (PdfViewerPreferencesForm)Activator.CreateInstance(defaultType);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">
        /// true if managed resources should be disposed; otherwise, false.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            // When disposing is false (the finalizer path), managed components are left alone.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            // Base disposal runs on both paths.
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblCaption = new System.Windows.Forms.Label();
            this.gbxPageLayout = new System.Windows.Forms.GroupBox();
            this.rbPageLayoutTwoColumnRight = new System.Windows.Forms.RadioButton();
            this.rbPageLayoutTwoColumnLeft = new System.Windows.Forms.RadioButton();
            this.rbPageLayoutOneColumn = new System.Windows.Forms.RadioButton();
            this.rbPageLayoutSinglePage = new System.Windows.Forms.RadioButton();
            this.rbPageLayoutDefault = new System.Windows.Forms.RadioButton();
            this.gbxPageMode = new System.Windows.Forms.GroupBox();
            this.rbPageModeFullScreen = new System.Windows.Forms.RadioButton();
            this.rbPageModeUseThumbs = new System.Windows.Forms.RadioButton();
            this.rbPageModeUseOutlines = new System.Windows.Forms.RadioButton();
            this.rbPageModeUseNone = new System.Windows.Forms.RadioButton();
            this.rbPageModeAutomatic = new System.Windows.Forms.RadioButton();
            this.chkHideToolbar = new System.Windows.Forms.CheckBox();
            this.chkHideMenubar = new System.Windows.Forms.CheckBox();
            this.chkFitWindow = new System.Windows.Forms.CheckBox();
            this.chkCenterWindow = new System.Windows.Forms.CheckBox();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.gbxPageLayout.SuspendLayout();
            this.gbxPageMode.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblCaption
            // 
            this.lblCaption.AutoSize = true;
            this.lblCaption.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 204);
            this.lblCaption.Location = new System.Drawing.Point(18, 14);
            this.lblCaption.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblCaption.Name = "lblCaption";
            this.lblCaption.Size = new System.Drawing.Size(530, 24);
            this.lblCaption.TabIndex = 0;
            this.lblCaption.Text = "Viewer preferences to be used when displaying the PDF document.";
            this.lblCaption.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblCaption.UseCompatibleTextRendering = true;
            // 
            // gbxPageLayout
            // 
            this.gbxPageLayout.Controls.Add(this.rbPageLayoutTwoColumnRight);
            this.gbxPageLayout.Controls.Add(this.rbPageLayoutTwoColumnLeft);
            this.gbxPageLayout.Controls.Add(this.rbPageLayoutOneColumn);
            this.gbxPageLayout.Controls.Add(this.rbPageLayoutSinglePage);
            this.gbxPageLayout.Controls.Add(this.rbPageLayoutDefault);
            this.gbxPageLayout.Location = new System.Drawing.Point(18, 57);
            this.gbxPageLayout.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.gbxPageLayout.Name = "gbxPageLayout";
            this.gbxPageLayout.Padding = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.gbxPageLayout.Size = new System.Drawing.Size(442, 208);
            this.gbxPageLayout.TabIndex = 1;
            this.gbxPageLayout.TabStop = false;
            this.gbxPageLayout.Text = " Page layout: ";
            // 
            // rbPageLayoutTwoColumnRight
            // 
            this.rbPageLayoutTwoColumnRight.AutoSize = true;
            this.rbPageLayoutTwoColumnRight.Location = new System.Drawing.Point(9, 171);
            this.rbPageLayoutTwoColumnRight.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.rbPageLayoutTwoColumnRight.Name = "rbPageLayoutTwoColumnRight";
            this.rbPageLayoutTwoColumnRight.Size = new System.Drawing.Size(370, 24);
            this.rbPageLayoutTwoColumnRight.TabIndex = 4;
            this.rbPageLayoutTwoColumnRight.TabStop = true;
            this.rbPageLayoutTwoColumnRight.Text = "Two columns, odd-numbered pages on the right";
            this.rbPageLayoutTwoColumnRight.UseVisualStyleBackColor = true;
            // 
            // rbPageLayoutTwoColumnLeft
            // 
            this.rbPageLayoutTwoColumnLeft.AutoSize = true;
            this.rbPageLayoutTwoColumnLeft.Location = new System.Drawing.Point(9, 135);
            this.rbPageLayoutTwoColumnLeft.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.rbPageLayoutTwoColumnLeft.Name = "rbPageLayoutTwoColumnLeft";
            this.rbPageLayoutTwoColumnLeft.Size = new System.Drawing.Size(361, 24);
            this.rbPageLayoutTwoColumnLeft.TabIndex = 3;
            this.rbPageLayoutTwoColumnLeft.TabStop = true;
            this.rbPageLayoutTwoColumnLeft.Text = "Two columns, odd-numbered pages on the left";
            this.rbPageLayoutTwoColumnLeft.UseVisualStyleBackColor = true;
            // 
            // rbPageLayoutOneColumn
            // 
            this.rbPageLayoutOneColumn.AutoSize = true;
            this.rbPageLayoutOneColumn.Location = new System.Drawing.Point(9, 100);
            this.rbPageLayoutOneColumn.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.rbPageLayoutOneColumn.Name = "rbPageLayoutOneColumn";
            this.rbPageLayoutOneColumn.Size = new System.Drawing.Size(119, 24);
            this.rbPageLayoutOneColumn.TabIndex = 2;
            this.rbPageLayoutOneColumn.TabStop = true;
            this.rbPageLayoutOneColumn.Text = "One column";
            this.rbPageLayoutOneColumn.UseVisualStyleBackColor = true;
            // 
            // rbPageLayoutSinglePage
            // 
            this.rbPageLayoutSinglePage.AutoSize = true;
            this.rbPageLayoutSinglePage.Location = new System.Drawing.Point(9, 65);
            this.rbPageLayoutSinglePage.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.rbPageLayoutSinglePage.Name = "rbPageLayoutSinglePage";
            this.rbPageLayoutSinglePage.Size = new System.Drawing.Size(118, 24);
            this.rbPageLayoutSinglePage.TabIndex = 1;
            this.rbPageLayoutSinglePage.TabStop = true;
            this.rbPageLayoutSinglePage.Text = "Single page";
            this.rbPageLayoutSinglePage.UseVisualStyleBackColor = true;
            // 
            // rbPageLayoutDefault
            // 
            this.rbPageLayoutDefault.AutoSize = true;
            this.rbPageLayoutDefault.Location = new System.Drawing.Point(9, 29);
            this.rbPageLayoutDefault.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.rbPageLayoutDefault.Name = "rbPageLayoutDefault";
            this.rbPageLayoutDefault.Size = new System.Drawing.Size(86, 24);
            this.rbPageLayoutDefault.TabIndex = 0;
            this.rbPageLayoutDefault.TabStop = true;
            this.rbPageLayoutDefault.Text = "Default";
            this.rbPageLayoutDefault.UseVisualStyleBackColor = true;
            // 
            // gbxPageMode
            // 
            this.gbxPageMode.Controls.Add(this.rbPageModeFullScreen);
            this.gbxPageMode.Controls.Add(this.rbPageModeUseThumbs);
            this.gbxPageMode.Controls.Add(this.rbPageModeUseOutlines);
            this.gbxPageMode.Controls.Add(this.rbPageModeUseNone);
            this.gbxPageMode.Controls.Add(this.rbPageModeAutomatic);
            this.gbxPageMode.Location = new System.Drawing.Point(471, 57);
            this.gbxPageMode.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.gbxPageMode.Name = "gbxPageMode";
            this.gbxPageMode.Padding = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.gbxPageMode.Size = new System.Drawing.Size(442, 208);
            this.gbxPageMode.TabIndex = 2;
            this.gbxPageMode.TabStop = false;
            this.gbxPageMode.Text = " Page mode: ";
            // 
            // rbPageModeFullScreen
            // 
            this.rbPageModeFullScreen.AutoSize = true;
            this.rbPageModeFullScreen.Location = new System.Drawing.Point(9, 171);
            this.rbPageModeFullScreen.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.rbPageModeFullScreen.Name = "rbPageModeFullScreen";
            this.rbPageModeFullScreen.Size = new System.Drawing.Size(111, 24);
            this.rbPageModeFullScreen.TabIndex = 4;
            this.rbPageModeFullScreen.TabStop = true;
            this.rbPageModeFullScreen.Text = "Full screen";
            this.rbPageModeFullScreen.UseVisualStyleBackColor = true;
            // 
            // rbPageModeUseThumbs
            // 
            this.rbPageModeUseThumbs.AutoSize = true;
            this.rbPageModeUseThumbs.Location = new System.Drawing.Point(9, 135);
            this.rbPageModeUseThumbs.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.rbPageModeUseThumbs.Name = "rbPageModeUseThumbs";
            this.rbPageModeUseThumbs.Size = new System.Drawing.Size(208, 24);
            this.rbPageModeUseThumbs.TabIndex = 3;
            this.rbPageModeUseThumbs.TabStop = true;
            this.rbPageModeUseThumbs.Text = "Thumbnail images visible";
            this.rbPageModeUseThumbs.UseVisualStyleBackColor = true;
            // 
            // rbPageModeUseOutlines
            // 
            this.rbPageModeUseOutlines.AutoSize = true;
            this.rbPageModeUseOutlines.Location = new System.Drawing.Point(9, 100);
            this.rbPageModeUseOutlines.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.rbPageModeUseOutlines.Name = "rbPageModeUseOutlines";
            this.rbPageModeUseOutlines.Size = new System.Drawing.Size(205, 24);
            this.rbPageModeUseOutlines.TabIndex = 2;
            this.rbPageModeUseOutlines.TabStop = true;
            this.rbPageModeUseOutlines.Text = "Document outline visible";
            this.rbPageModeUseOutlines.UseVisualStyleBackColor = true;
            // 
            // rbPageModeUseNone
            // 
            this.rbPageModeUseNone.AutoSize = true;
            this.rbPageModeUseNone.Location = new System.Drawing.Point(9, 65);
            this.rbPageModeUseNone.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.rbPageModeUseNone.Name = "rbPageModeUseNone";
            this.rbPageModeUseNone.Size = new System.Drawing.Size(391, 24);
            this.rbPageModeUseNone.TabIndex = 1;
            this.rbPageModeUseNone.TabStop = true;
            this.rbPageModeUseNone.Text = "Document outline and thumbnail images not visible";
            this.rbPageModeUseNone.UseVisualStyleBackColor = true;
            // 
            // rbPageModeAutomatic
            // 
            this.rbPageModeAutomatic.AutoSize = true;
            this.rbPageModeAutomatic.Location = new System.Drawing.Point(9, 29);
            this.rbPageModeAutomatic.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.rbPageModeAutomatic.Name = "rbPageModeAutomatic";
            this.rbPageModeAutomatic.Size = new System.Drawing.Size(282, 24);
            this.rbPageModeAutomatic.TabIndex = 0;
            this.rbPageModeAutomatic.TabStop = true;
            this.rbPageModeAutomatic.Text = "Document outline visible if available";
            this.rbPageModeAutomatic.UseVisualStyleBackColor = true;
            // 
            // chkHideToolbar
            // 
            this.chkHideToolbar.AutoSize = true;
            this.chkHideToolbar.Location = new System.Drawing.Point(20, 284);
            this.chkHideToolbar.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.chkHideToolbar.Name = "chkHideToolbar";
            this.chkHideToolbar.Size = new System.Drawing.Size(121, 24);
            this.chkHideToolbar.TabIndex = 3;
            this.chkHideToolbar.Text = "Hide toolbar";
            this.chkHideToolbar.UseVisualStyleBackColor = true;
            // 
            // chkHideMenubar
            // 
            this.chkHideMenubar.AutoSize = true;
            this.chkHideMenubar.Location = new System.Drawing.Point(253, 284);
            this.chkHideMenubar.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.chkHideMenubar.Name = "chkHideMenubar";
            this.chkHideMenubar.Size = new System.Drawing.Size(135, 24);
            this.chkHideMenubar.TabIndex = 4;
            this.chkHideMenubar.Text = "Hide menubar";
            this.chkHideMenubar.UseVisualStyleBackColor = true;
            // 
            // chkFitWindow
            // 
            this.chkFitWindow.AutoSize = true;
            this.chkFitWindow.Location = new System.Drawing.Point(471, 284);
            this.chkFitWindow.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.chkFitWindow.Name = "chkFitWindow";
            this.chkFitWindow.Size = new System.Drawing.Size(109, 24);
            this.chkFitWindow.TabIndex = 5;
            this.chkFitWindow.Text = "Fit window";
            this.chkFitWindow.UseVisualStyleBackColor = true;
            // 
            // chkCenterWindow
            // 
            this.chkCenterWindow.AutoSize = true;
            this.chkCenterWindow.Location = new System.Drawing.Point(681, 284);
            this.chkCenterWindow.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.chkCenterWindow.Name = "chkCenterWindow";
            this.chkCenterWindow.Size = new System.Drawing.Size(139, 24);
            this.chkCenterWindow.TabIndex = 6;
            this.chkCenterWindow.Text = "Center window";
            this.chkCenterWindow.UseVisualStyleBackColor = true;
            // 
            // btnOk
            // 
            this.btnOk.DialogResult = DialogResult.OK;
            this.btnOk.Location = new System.Drawing.Point(681, 330);
            this.btnOk.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(112, 35);
            this.btnOk.TabIndex = 7;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(801, 329);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(112, 35);
            this.btnCancel.TabIndex = 8;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // PdfViewerPreferencesForm
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(923, 379);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.chkCenterWindow);
            this.Controls.Add(this.chkFitWindow);
            this.Controls.Add(this.chkHideMenubar);
            this.Controls.Add(this.chkHideToolbar);
            this.Controls.Add(this.gbxPageMode);
            this.Controls.Add(this.gbxPageLayout);
            this.Controls.Add(this.lblCaption);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(6, 8, 6, 8);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PdfViewerPreferencesForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Viewer preferences";
            this.gbxPageLayout.ResumeLayout(false);
            this.gbxPageLayout.PerformLayout();
            this.gbxPageMode.ResumeLayout(false);
            this.gbxPageMode.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
