using System;

using C1.Win.C1RibbonPreview.Localization;

namespace C1.Win.C1RibbonPreview
{
    /// <summary>
    /// This class holds the zoom dialog captions. Each value starts from
    /// Localization.Strings.ZoomDialog and is persisted only when it differs from that default.
    /// </summary>
    public class ZoomDialogStrings
    {
        private string _dialogCaption;
        private string _zoomLabel;
        private string _actualSizeOption;
        private string _fitWindowOption;
        private string _fitWidthOption;
        private string _fitTextWidthOption;
        private string _autoZoomGroupBox;
        private string _pageRowsLabel;
        private string _pageColumnsLabel;
        private string _continuousCheck;
        private string _facingPagesCheck;
        private string _closeButton;

        /// <summary>
        /// The constructor calls every Reset method so that no field is left null. After
        /// construction, each caption equals its localized default and its ShouldSerialize method
        /// returns false.
        /// </summary>
        internal ZoomDialogStrings()
        {
            this.ResetDialogCaption();
            this.ResetZoomLabel();
            this.ResetActualSizeOption();
            this.ResetFitWindowOption();
            this.ResetFitWidthOption();
            this.ResetFitTextWidthOption();
            this.ResetAutoZoomGroupBox();
            this.ResetPageRowsLabel();
            this.ResetPageColumnsLabel();
            this.ResetContinuousCheck();
            this.ResetFacingPagesCheck();
            this.ResetCloseButton();
        }

        [C1Description("ZoomDialogStrings.DialogCaption", "Gets or sets the text displayed in Zoom dialog caption.")]
        public string DialogCaption
        {
            get { return this._dialogCaption; }
            // A null value is stored as an empty string, so the getter never returns null. This
            // means assigning null does not restore the default; only ResetDialogCaption does. All
            // setters in this class follow the same rule.
            set
            {
                this._dialogCaption = value ?? String.Empty;
            }
        }
        /// <summary>
        /// Indicates whether the <see cref="DialogCaption"/> property should be serialized.
        /// </summary>
        protected internal bool ShouldSerializeDialogCaption()
        {
            // The string comparison is ordinal and against the current localized default. For
            // example, if a user sets the caption to exactly the default text, it is not
            // serialized. An empty caption always is, unless the localized default is also empty.
            return this.DialogCaption != C1.Win.C1RibbonPreview.Localization.Strings.ZoomDialog.DialogCaption;
        }
        /// <summary>
        /// Resets the <see cref="DialogCaption"/> property to its default value.
        /// </summary>
        protected internal void ResetDialogCaption()
        {
            // Resetting goes through the property setter, so a null localized string would still
            // be stored as an empty string.
            this.DialogCaption = C1.Win.C1RibbonPreview.Localization.Strings.ZoomDialog.DialogCaption;
        }

        [C1Description("ZoomDialogStrings.ZoomLabel", "Gets or sets the text displayed for the \"Zoom %\" label.")]
        public string ZoomLabel
        {
            get { return this._zoomLabel; }
            set
            {
                this._zoomLabel = value ?? String.Empty;
            }
        }
        /// <summary>
        /// Indicates whether the <see cref="ZoomLabel"/> property should be serialized.
        /// </summary>
        protected internal bool ShouldSerializeZoomLabel()
        {
            return this.ZoomLabel != C1.Win.C1RibbonPreview.Localization.Strings.ZoomDialog.ZoomLabel;
        }
        /// <summary>
        /// Resets the <see cref="ZoomLabel"/> property to its default value.
        /// </summary>
        protected internal void ResetZoomLabel()
        {
            this.ZoomLabel = C1.Win.C1RibbonPreview.Localization.Strings.ZoomDialog.ZoomLabel;
        }

        [C1Description("ZoomDialogStrings.ActualSizeOption", "Gets or sets the text displayed for the \"100%\" option.")]
        public string ActualSizeOption
        {
            get { return this._actualSizeOption; }
            set
            {
                this._actualSizeOption = value ?? String.Empty;
            }
        }
        /// <summary>
        /// Indicates whether the <see cref="ActualSizeOption"/> property should be serialized.
        /// </summary>
        protected internal bool ShouldSerializeActualSizeOption()
        {
            return this.ActualSizeOption != C1.Win.C1RibbonPreview.Localization.Strings.ZoomDialog.ActualSizeOption;
        }
        /// <summary>
        /// Resets the <see cref="ActualSizeOption"/> property to its default value.
        /// </summary>
        protected internal void ResetActualSizeOption()
        {
            this.ActualSizeOption = C1.Win.C1RibbonPreview.Localization.Strings.ZoomDialog.ActualSizeOption;
        }


        /// <summary>
        /// FitWindowOption follows the same null-to-empty, compare-to-default and reset pattern as
        /// DialogCaption. Changing its localized key requires updating the ShouldSerialize and
        /// Reset methods together. Otherwise a mismatch makes the value always serialize, or makes
        /// Reset leave the property marked as changed.
        /// </summary>
        [C1Description("ZoomDialogStrings.FitWindowOption", "Gets or sets the text displayed for the \"Fit Window\" option.")]
        public string FitWindowOption
        {
            get { return this._fitWindowOption; }
            set
            {
                this._fitWindowOption = value ?? String.Empty;
            }
        }
        /// <summary>
        /// Indicates whether the <see cref="FitWindowOption"/> property should be serialized.
        /// </summary>
        protected internal bool ShouldSerializeFitWindowOption()
        {
            return this.FitWindowOption != C1.Win.C1RibbonPreview.Localization.Strings.ZoomDialog.FitWindowOption;
        }
        /// <summary>
        /// Resets the <see cref="FitWindowOption"/> property to its default value.
        /// </summary>
        protected internal void ResetFitWindowOption()
        {
            this.FitWindowOption = C1.Win.C1RibbonPreview.Localization.Strings.ZoomDialog.FitWindowOption;
        }

        [C1Description("ZoomDialogStrings.FitWidthOption", "Gets or sets the text displayed for the \"Fit Width\" option.")]
        public string FitWidthOption
        {
            get { return this._fitWidthOption; }
            set
            {
                this._fitWidthOption = value ?? String.Empty;
            }
        }
        /// <summary>
        /// Indicates whether the <see cref="FitWidthOption"/> property should be serialized.
        /// </summary>
        protected internal bool ShouldSerializeFitWidthOption()
        {
            return this.FitWidthOption != C1.Win.C1RibbonPreview.Localization.Strings.ZoomDialog.FitWidthOption;
        }
        /// <summary>
        /// Resets the <see cref="FitWidthOption"/> property to its default value.
        /// </summary>
        protected internal void ResetFitWidthOption()
        {
            this.FitWidthOption = C1.Win.C1RibbonPreview.Localization.Strings.ZoomDialog.FitWidthOption;
        }

        /// <summary>
        /// FitTextWidthOption has its own localized default, separate from FitWidthOption. The two
        /// values must not be compared to each other's Strings entry.
        /// </summary>
        [C1Description("ZoomDialogStrings.FitTextWidthOption", "Gets or sets the text displayed for the \"Fit Text Width\" option.")]
        public string FitTextWidthOption
        {
            get { return this._fitTextWidthOption; }
            set
            {
                this._fitTextWidthOption = value ?? String.Empty;
            }
        }
        /// <summary>
        /// Indicates whether the <see cref="FitTextWidthOption"/> property should be serialized.
        /// </summary>
        protected internal bool ShouldSerializeFitTextWidthOption()
        {
            return this.FitTextWidthOption != C1.Win.C1RibbonPreview.Localization.Strings.ZoomDialog.FitTextWidthOption;
        }
        /// <summary>
        /// Resets the <see cref="FitTextWidthOption"/> property to its default value.
        /// </summary>
        protected internal void ResetFitTextWidthOption()
        {
            this.FitTextWidthOption = C1.Win.C1RibbonPreview.Localization.Strings.ZoomDialog.FitTextWidthOption;
        }

        /// <summary>
        /// AutoZoomGroupBox is the group box caption, not an option label. It still uses the same
        /// persistence rule as the other captions.
        /// </summary>
        [C1Description("ZoomDialogStrings.AutoZoomGroupBox", "Gets or sets the caption text for the \"Auto Zoom\" group box.")]
        public string AutoZoomGroupBox
        {
            get { return this._autoZoomGroupBox; }
            set
            {
                this._autoZoomGroupBox = value ?? String.Empty;
            }
        }
        /// <summary>
        /// Indicates whether the <see cref="AutoZoomGroupBox"/> property should be serialized.
        /// </summary>
        protected internal bool ShouldSerializeAutoZoomGroupBox()
        {
            return this.AutoZoomGroupBox != C1.Win.C1RibbonPreview.Localization.Strings.ZoomDialog.AutoZoomGroupBox;
        }
        /// <summary>
        /// Resets the <see cref="AutoZoomGroupBox"/> property to its default value.
        /// </summary>
        protected internal void ResetAutoZoomGroupBox()
        {
            this.AutoZoomGroupBox = C1.Win.C1RibbonPreview.Localization.Strings.ZoomDialog.AutoZoomGroupBox;
        }

        [C1Description("ZoomDialogStrings.PageRowsLabel", "Gets or sets the \"Page Rows\" label text.")]
        public string PageRowsLabel
        {
            get { return this._pageRowsLabel; }
            set
            {
                this._pageRowsLabel = value ?? String.Empty;
            }
        }
        /// <summary>
        /// Indicates whether the <see cref="PageRowsLabel"/> property should be serialized.
        /// </summary>
        protected internal bool ShouldSerializePageRowsLabel()
        {
            return this.PageRowsLabel != C1.Win.C1RibbonPreview.Localization.Strings.ZoomDialog.PageRowsLabel;
        }
        /// <summary>
        /// Resets the <see cref="PageRowsLabel"/> property to its default value.
        /// </summary>
        protected internal void ResetPageRowsLabel()
        {
            this.PageRowsLabel = C1.Win.C1RibbonPreview.Localization.Strings.ZoomDialog.PageRowsLabel;
        }

        [C1Description("ZoomDialogStrings.PageColumnsLabel", "Gets or sets the \"Page Columns\" label text.")]
        public string PageColumnsLabel
        {
            get { return this._pageColumnsLabel; }
            set
            {
                this._pageColumnsLabel = value ?? String.Empty;
            }
        }
        /// <summary>
        /// Indicates whether the <see cref="PageColumnsLabel"/> property should be serialized.
        /// </summary>
        protected internal bool ShouldSerializePageColumnsLabel()
        {
            return this.PageColumnsLabel != C1.Win.C1RibbonPreview.Localization.Strings.ZoomDialog.PageColumnsLabel;
        }
        /// <summary>
        /// Resets the <see cref="PageColumnsLabel"/> property to its default value.
        /// </summary>
        protected internal void ResetPageColumnsLabel()
        {
            this.PageColumnsLabel = C1.Win.C1RibbonPreview.Localization.Strings.ZoomDialog.PageColumnsLabel;
        }

        [C1Description("ZoomDialogStrings.ContinuousCheck", "Gets or sets the text displayed on the \"Continuous\" check box.")]
        public string ContinuousCheck
        {
            get { return this._continuousCheck; }
            set
            {
                this._continuousCheck = value ?? String.Empty;
            }
        }
        /// <summary>
        /// Indicates whether the <see cref="ContinuousCheck"/> property should be serialized.
        /// </summary>
        protected internal bool ShouldSerializeContinuousCheck()
        {
            return this.ContinuousCheck != C1.Win.C1RibbonPreview.Localization.Strings.ZoomDialog.ContinuousCheck;
        }
        /// <summary>
        /// Resets the <see cref="ContinuousCheck"/> property to its default value.
        /// </summary>
        protected internal void ResetContinuousCheck()
        {
            this.ContinuousCheck = C1.Win.C1RibbonPreview.Localization.Strings.ZoomDialog.ContinuousCheck;
        }

        [C1Description("ZoomDialogStrings.FacingPagesCheck", "Gets or sets the text displayed on the \"Facing Pages\" check box.")]
        public string FacingPagesCheck
        {
            get { return this._facingPagesCheck; }
            set
            {
                this._facingPagesCheck = value ?? String.Empty;
            }
        }
        /// <summary>
        /// Indicates whether the <see cref="FacingPagesCheck"/> property should be serialized.
        /// </summary>
        protected internal bool ShouldSerializeFacingPagesCheck()
        {
            return this.FacingPagesCheck != C1.Win.C1RibbonPreview.Localization.Strings.ZoomDialog.FacingPagesCheck;
        }
        /// <summary>
        /// Resets the <see cref="FacingPagesCheck"/> property to its default value.
        /// </summary>
        protected internal void ResetFacingPagesCheck()
        {
            this.FacingPagesCheck = C1.Win.C1RibbonPreview.Localization.Strings.ZoomDialog.FacingPagesCheck;
        }

        [C1Description("ZoomDialogStrings.CloseButton", "Gets or sets the text displayed on the Close button.")]
        public string CloseButton
        {
            get { return this._closeButton; }
            set
            {
                this._closeButton = value ?? String.Empty;
            }
        }
        /// <summary>
        /// Indicates whether the <see cref="CloseButton"/> property should be serialized.
        /// </summary>
        protected internal bool ShouldSerializeCloseButton()
        {
            // These methods are protected internal, so the owning control and designer code in
            // this assembly can call them directly, not only through reflection.
            return this.CloseButton != C1.Win.C1RibbonPreview.Localization.Strings.ZoomDialog.CloseButton;
        }
        /// <summary>
        /// Resets the <see cref="CloseButton"/> property to its default value.
        /// </summary>
        protected internal void ResetCloseButton()
        {
            this.CloseButton = C1.Win.C1RibbonPreview.Localization.Strings.ZoomDialog.CloseButton;
        }

    }
}
