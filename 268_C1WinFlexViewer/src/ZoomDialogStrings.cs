using C1.Win.FlexViewer.Localization;

namespace C1.Win.FlexViewer
{
    /// <summary>
    /// Contains strings that are used in the "Zoom" dialog.
    /// </summary>
    public class ZoomDialogStrings
    {
        /// <summary>
        /// The constructor is internal, so only this library creates instances. Each Reset goes
        /// through the property setter, so every caption starts at its default and none is null.
        /// </summary>
        internal ZoomDialogStrings()
        {
            ResetDialogCaption();
            ResetAutoZoomGroupBox();
            ResetActualSizeOption();
            ResetPageWidthOption();
            ResetWholePageOption();
            ResetCustomZoomOption();
            ResetZoomLabel();
            ResetWideLayoutCheck();
            ResetFacingPagesCheck();
            ResetContinuousCheck();
            ResetPageColumnsLabel();
            ResetPageRowsLabel();
            ResetNoRotationItem();
            ResetRotate90ClockwiseItem();
            ResetRotate90CounterClockwiseItem();
            ResetRotate180Item();
            ResetCloseButton();
        }

        #region Public

        /// <summary>
        /// Gets or sets the text displayed in Zoom dialog caption.
        /// </summary>
        [C1Description("ZoomDialogStrings.DialogCaption", "Gets or sets the text displayed in Zoom dialog caption.")]
        public string DialogCaption
        {
            get { return _dialogCaption; }
            // Null is stored as an empty string, so this getter never returns null. The value
            // becomes the dialog's window caption.
            set { _dialogCaption = value ?? string.Empty; }
        }
        private string _dialogCaption;

        /// <summary>
        /// Gets or sets the caption text for the "Auto Zoom" group box.
        /// </summary>
        [C1Description("ZoomDialogStrings.AutoZoomGroupBox", "Gets or sets the caption text for the \"Auto Zoom\" group box.")]
        public string AutoZoomGroupBox
        {
            get { return _autoZoomGroupBox; }
            // Null is stored as an empty string. The value is the caption of the box holding the
            // four zoom-mode buttons.
            set { _autoZoomGroupBox = value ?? string.Empty; }
        }
        private string _autoZoomGroupBox;

        /// <summary>
        /// Gets or sets the text displayed for the "100%" option.
        /// </summary>
        [C1Description("ZoomDialogStrings.ActualSizeOption", "Gets or sets the text displayed for the \"100%\" option.")]
        public string ActualSizeOption
        {
            get { return _actualSizeOption; }
            // Null is stored as an empty string. The value labels the button that selects
            // ActualSize mode.
            set { _actualSizeOption = value ?? string.Empty; }
        }
        private string _actualSizeOption;

        /// <summary>
        /// Gets or sets the text displayed for the "Page Width" option.
        /// </summary>
        [C1Description("ZoomDialogStrings.PageWidthOption", "Gets or sets the text displayed for the \"Page Width\" option.")]
        public string PageWidthOption
        {
            get { return _pageWidthOption; }
            // Null is stored as an empty string. The value labels the button that selects
            // PageWidth mode.
            set { _pageWidthOption = value ?? string.Empty; }
        }
        private string _pageWidthOption;

        /// <summary>
        /// Gets or sets the text displayed for the "Whole Page" option.
        /// </summary>
        [C1Description("ZoomDialogStrings.WholePageOption", "Gets or sets the text displayed for the \"Whole Page\" option.")]
        public string WholePageOption
        {
            get { return _wholePageOption; }
            // Null is stored as an empty string. The value labels the button that selects
            // WholePage mode.
            set { _wholePageOption = value ?? string.Empty; }
        }
        private string _wholePageOption;

        /// <summary>
        /// Gets or sets the text displayed for the "Custom" option.
        /// </summary>
        [C1Description("ZoomDialogStrings.CustomZoomOption", "Gets or sets the text displayed for the \"Custom\" option.")]
        public string CustomZoomOption
        {
            get { return _customZoomOption; }
            // Null is stored as an empty string. The value labels the button that selects Custom
            // mode, one of the two modes that enable the percentage box.
            set { _customZoomOption = value ?? string.Empty; }
        }
        private string _customZoomOption;

        /// <summary>
        /// Gets or sets the text displayed for the "Zoom %" label.
        /// </summary>
        [C1Description("ZoomDialogStrings.ZoomLabel", "Gets or sets the text displayed for the \"Zoom %\" label.")]
        public string ZoomLabel
        {
            get { return _zoomLabel; }
            // Null is stored as an empty string. The value labels the zoom percentage box.
            set { _zoomLabel = value ?? string.Empty; }
        }
        private string _zoomLabel;

        /// <summary>
        /// Gets or sets the text displayed on the "Wide Layout" check box.
        /// </summary>
        [C1Description("ZoomDialogStrings.WideLayoutCheck", "Gets or sets the text displayed on the \"Wide Layout\" check box.")]
        public string WideLayoutCheck
        {
            get { return _wideLayoutCheck; }
            // Null is stored as an empty string. The value labels the check box that is enabled
            // only when the document has wide pages.
            set { _wideLayoutCheck = value ?? string.Empty; }
        }
        private string _wideLayoutCheck;

        /// <summary>
        /// Gets or sets the text displayed on the "Facing Pages" check box.
        /// </summary>
        [C1Description("ZoomDialogStrings.FacingPagesCheck", "Gets or sets the text displayed on the \"Facing Pages\" check box.")]
        public string FacingPagesCheck
        {
            get { return _facingPagesCheck; }
            // Null is stored as an empty string. The value labels the check box that, when
            // checked, locks the page-column count.
            set { _facingPagesCheck = value ?? string.Empty; }
        }
        private string _facingPagesCheck;

        /// <summary>
        /// Gets or sets the text displayed on the "Continuous" check box.
        /// </summary>
        [C1Description("ZoomDialogStrings.ContinuousCheck", "Gets or sets the text displayed on the \"Continuous\" check box.")]
        public string ContinuousCheck
        {
            get { return _continuousCheck; }
            // Null is stored as an empty string. The value labels the check box that, when
            // checked, locks the page-row count.
            set { _continuousCheck = value ?? string.Empty; }
        }
        private string _continuousCheck;

        /// <summary>
        /// Gets or sets the "Page Columns" label text.
        /// </summary>
        [C1Description("ZoomDialogStrings.PageColumnsLabel", "Gets or sets the \"Page Columns\" label text.")]
        public string PageColumnsLabel
        {
            get { return _pageColumnsLabel; }
            // Null is stored as an empty string.
            set { _pageColumnsLabel = value ?? string.Empty; }
        }
        private string _pageColumnsLabel;

        /// <summary>
        /// Gets or sets the "Page Rows" label text.
        /// </summary>
        [C1Description("ZoomDialogStrings.PageRowsLabel", "Gets or sets the \"Page Rows\" label text.")]
        public string PageRowsLabel
        {
            get { return _pageRowsLabel; }
            // Null is stored as an empty string.
            set { _pageRowsLabel = value ?? string.Empty; }
        }
        private string _pageRowsLabel;

        /// <summary>
        /// Gets or sets the text of 'No Rotation' combobox item.
        /// </summary>
        [C1Description("ZoomDialogStrings.NoRotationItem", "Gets or sets the text of 'No Rotation' combobox item.")]
        public string NoRotationItem
        {
            get { return _noRotationItem; }
            // Null is stored as an empty string. The dialog adds this as the first rotation item,
            // index 0.
            set { _noRotationItem = value ?? string.Empty; }
        }
        private string _noRotationItem;

        /// <summary>
        /// Gets or sets the text of 'Rotate 90° Clockwise' combobox item.
        /// </summary>
        [C1Description("ZoomDialogStrings.Rotate90ClockwiseItem", "Gets or sets the text of 'Rotate 90° Clockwise' combobox item.")]
        public string Rotate90ClockwiseItem
        {
            get { return _rotate90ClockwiseItem; }
            // Null is stored as an empty string. The dialog adds this as rotation item index 1.
            set { _rotate90ClockwiseItem = value ?? string.Empty; }
        }
        private string _rotate90ClockwiseItem;

        /// <summary>
        /// Gets or sets the text of 'Rotate 90° Counter-Clockwise' combobox item.
        /// </summary>
        [C1Description("ZoomDialogStrings.Rotate90CounterClockwiseItem", "Gets or sets the text of 'Rotate 90° Counter-Clockwise' combobox item.")]
        public string Rotate90CounterClockwiseItem
        {
            get { return _rotate90CounterClockwiseItem; }
            // Null is stored as an empty string. The dialog adds this as rotation item index 2.
            set { _rotate90CounterClockwiseItem = value ?? string.Empty; }
        }
        private string _rotate90CounterClockwiseItem;

        /// <summary>
        /// Gets or sets the text of 'Rotate 180°' combobox item.
        /// </summary>
        [C1Description("ZoomDialogStrings.Rotate180Item", "Gets or sets the text of 'Rotate 180°' combobox item.")]
        public string Rotate180Item
        {
            get { return _rotate180Item; }
            // Null is stored as an empty string. The dialog adds this as rotation item index 3.
            set { _rotate180Item = value ?? string.Empty; }
        }
        private string _rotate180Item;

        /// <summary>
        /// Gets or sets the text displayed on the Close button.
        /// </summary>
        [C1Description("ZoomDialogStrings.CloseButton", "Gets or sets the text displayed on the Close button.")]
        public string CloseButton
        {
            get { return _closeButton; }
            // Null is stored as an empty string. The value replaces the button's designer text,
            // including its access-key marker.
            set { _closeButton = value ?? string.Empty; }
        }
        private string _closeButton;
        #endregion

        #region ShouldSerialize / Reset


        /// <summary>
        /// Compares _dialogCaption field with default value.
        /// </summary>
        /// <returns>True if _dialogCaption value is NOT equal to default value; otherwise false.</returns>
        internal protected bool ShouldSerializeDialogCaption()
        {
            // The string != operator compares by value and is case-sensitive, so a caption
            // differing only in case counts as changed. The designer and PropertyGrid find this
            // method by its ShouldSerialize name prefix.
            return DialogCaption != Strings.ZoomDialog.DialogCaption;
        }

        /// <summary>
        /// Sets _dialogCaption field with default value.
        /// </summary> 
        internal protected void ResetDialogCaption()
        {
            // The designer and PropertyGrid find this method by its Reset name prefix. The default
            // is read from Strings on every call, so a reset picks up the currently resolved text.
            DialogCaption = Strings.ZoomDialog.DialogCaption;
        }


        /// <summary>
        /// Compares _autoZoomGroupBox field with default value.
        /// </summary>
        /// <returns>True if _autoZoomGroupBox value is NOT equal to default value; otherwise false.</returns>
        internal protected bool ShouldSerializeAutoZoomGroupBox()
        {
            // Same value comparison as ShouldSerializeDialogCaption; only a caption differing from
            // the Strings default is persisted.
            return AutoZoomGroupBox != Strings.ZoomDialog.AutoZoomGroupBox;
        }

        /// <summary>
        /// Sets _autoZoomGroupBox field with default value.
        /// </summary> 
        internal protected void ResetAutoZoomGroupBox()
        {
            AutoZoomGroupBox = Strings.ZoomDialog.AutoZoomGroupBox;
        }


        /// <summary>
        /// Compares _actualSizeOption field with default value.
        /// </summary>
        /// <returns>True if _actualSizeOption value is NOT equal to default value; otherwise false.</returns>
        internal protected bool ShouldSerializeActualSizeOption()
        {
            return ActualSizeOption != Strings.ZoomDialog.ActualSizeOption;
        }

        /// <summary>
        /// Sets _actualSizeOption field with default value.
        /// </summary> 
        internal protected void ResetActualSizeOption()
        {
            ActualSizeOption = Strings.ZoomDialog.ActualSizeOption;
        }


        /// <summary>
        /// Compares _pageWidthOption field with default value.
        /// </summary>
        /// <returns>True if _pageWidthOption value is NOT equal to default value; otherwise false.</returns>
        internal protected bool ShouldSerializePageWidthOption()
        {
            return PageWidthOption != Strings.ZoomDialog.PageWidthOption;
        }

        /// <summary>
        /// Sets _pageWidthOption field with default value.
        /// </summary> 
        internal protected void ResetPageWidthOption()
        {
            PageWidthOption = Strings.ZoomDialog.PageWidthOption;
        }


        /// <summary>
        /// Compares _wholePageOption field with default value.
        /// </summary>
        /// <returns>True if _wholePageOption value is NOT equal to default value; otherwise false.</returns>
        internal protected bool ShouldSerializeWholePageOption()
        {
            return WholePageOption != Strings.ZoomDialog.WholePageOption;
        }

        /// <summary>
        /// Sets _wholePageOption field with default value.
        /// </summary> 
        internal protected void ResetWholePageOption()
        {
            WholePageOption = Strings.ZoomDialog.WholePageOption;
        }


        /// <summary>
        /// Compares _customZoomOption field with default value.
        /// </summary>
        /// <returns>True if _customZoomOption value is NOT equal to default value; otherwise false.</returns>
        internal protected bool ShouldSerializeCustomZoomOption()
        {
            return CustomZoomOption != Strings.ZoomDialog.CustomZoomOption;
        }

        /// <summary>
        /// Sets _customZoomOption field with default value.
        /// </summary> 
        internal protected void ResetCustomZoomOption()
        {
            CustomZoomOption = Strings.ZoomDialog.CustomZoomOption;
        }


        /// <summary>
        /// Compares _zoomLabel field with default value.
        /// </summary>
        /// <returns>True if _zoomLabel value is NOT equal to default value; otherwise false.</returns>
        internal protected bool ShouldSerializeZoomLabel()
        {
            return ZoomLabel != Strings.ZoomDialog.ZoomLabel;
        }

        /// <summary>
        /// Sets _zoomLabel field with default value.
        /// </summary> 
        internal protected void ResetZoomLabel()
        {
            ZoomLabel = Strings.ZoomDialog.ZoomLabel;
        }


        /// <summary>
        /// Compares _wideLayoutCheck field with default value.
        /// </summary>
        /// <returns>True if _wideLayoutCheck value is NOT equal to default value; otherwise false.</returns>
        internal protected bool ShouldSerializeWideLayoutCheck()
        {
            return WideLayoutCheck != Strings.ZoomDialog.WideLayoutCheck;
        }

        /// <summary>
        /// Sets _wideLayoutCheck field with default value.
        /// </summary> 
        internal protected void ResetWideLayoutCheck()
        {
            WideLayoutCheck = Strings.ZoomDialog.WideLayoutCheck;
        }


        /// <summary>
        /// Compares _facingPagesCheck field with default value.
        /// </summary>
        /// <returns>True if _facingPagesCheck value is NOT equal to default value; otherwise false.</returns>
        internal protected bool ShouldSerializeFacingPagesCheck()
        {
            return FacingPagesCheck != Strings.ZoomDialog.FacingPagesCheck;
        }

        /// <summary>
        /// Sets _facingPagesCheck field with default value.
        /// </summary> 
        internal protected void ResetFacingPagesCheck()
        {
            FacingPagesCheck = Strings.ZoomDialog.FacingPagesCheck;
        }


        /// <summary>
        /// Compares _continuousCheck field with default value.
        /// </summary>
        /// <returns>True if _continuousCheck value is NOT equal to default value; otherwise false.</returns>
        internal protected bool ShouldSerializeContinuousCheck()
        {
            return ContinuousCheck != Strings.ZoomDialog.ContinuousCheck;
        }

        /// <summary>
        /// Sets _continuousCheck field with default value.
        /// </summary> 
        internal protected void ResetContinuousCheck()
        {
            ContinuousCheck = Strings.ZoomDialog.ContinuousCheck;
        }


        /// <summary>
        /// Compares _pageColumnsLabel field with default value.
        /// </summary>
        /// <returns>True if _pageColumnsLabel value is NOT equal to default value; otherwise false.</returns>
        internal protected bool ShouldSerializePageColumnsLabel()
        {
            return PageColumnsLabel != Strings.ZoomDialog.PageColumnsLabel;
        }

        /// <summary>
        /// Sets _pageColumnsLabel field with default value.
        /// </summary> 
        internal protected void ResetPageColumnsLabel()
        {
            PageColumnsLabel = Strings.ZoomDialog.PageColumnsLabel;
        }


        /// <summary>
        /// Compares _pageRowsLabel field with default value.
        /// </summary>
        /// <returns>True if _pageRowsLabel value is NOT equal to default value; otherwise false.</returns>
        internal protected bool ShouldSerializePageRowsLabel()
        {
            return PageRowsLabel != Strings.ZoomDialog.PageRowsLabel;
        }

        /// <summary>
        /// Sets _pageRowsLabel field with default value.
        /// </summary> 
        internal protected void ResetPageRowsLabel()
        {
            PageRowsLabel = Strings.ZoomDialog.PageRowsLabel;
        }


        /// <summary>
        /// Compares _noRotationItem field with default value.
        /// </summary>
        /// <returns>True if _noRotationItem value is NOT equal to default value; otherwise false.</returns>
        internal protected bool ShouldSerializeNoRotationItem()
        {
            return NoRotationItem != Strings.ZoomDialog.NoRotationItem;
        }

        /// <summary>
        /// Sets _noRotationItem field with default value.
        /// </summary> 
        internal protected void ResetNoRotationItem()
        {
            NoRotationItem = Strings.ZoomDialog.NoRotationItem;
        }


        /// <summary>
        /// Compares _rotate90ClockwiseItem field with default value.
        /// </summary>
        /// <returns>True if _rotate90ClockwiseItem value is NOT equal to default value; otherwise false.</returns>
        internal protected bool ShouldSerializeRotate90ClockwiseItem()
        {
            return Rotate90ClockwiseItem != Strings.ZoomDialog.Rotate90ClockwiseItem;
        }

        /// <summary>
        /// Sets _rotate90ClockwiseItem field with default value.
        /// </summary> 
        internal protected void ResetRotate90ClockwiseItem()
        {
            Rotate90ClockwiseItem = Strings.ZoomDialog.Rotate90ClockwiseItem;
        }


        /// <summary>
        /// Compares _rotate90CounterClockwiseItem field with default value.
        /// </summary>
        /// <returns>True if _rotate90CounterClockwiseItem value is NOT equal to default value; otherwise false.</returns>
        internal protected bool ShouldSerializeRotate90CounterClockwiseItem()
        {
            return Rotate90CounterClockwiseItem != Strings.ZoomDialog.Rotate90CounterClockwiseItem;
        }

        /// <summary>
        /// Sets _rotate90CounterClockwiseItem field with default value.
        /// </summary> 
        internal protected void ResetRotate90CounterClockwiseItem()
        {
            Rotate90CounterClockwiseItem = Strings.ZoomDialog.Rotate90CounterClockwiseItem;
        }


        /// <summary>
        /// Compares _rotate180Item field with default value.
        /// </summary>
        /// <returns>True if _rotate180Item value is NOT equal to default value; otherwise false.</returns>
        internal protected bool ShouldSerializeRotate180Item()
        {
            return Rotate180Item != Strings.ZoomDialog.Rotate180Item;
        }

        /// <summary>
        /// Sets _rotate180Item field with default value.
        /// </summary> 
        internal protected void ResetRotate180Item()
        {
            Rotate180Item = Strings.ZoomDialog.Rotate180Item;
        }


        /// <summary>
        /// Compares _closeButton field with default value.
        /// </summary>
        /// <returns>True if _closeButton value is NOT equal to default value; otherwise false.</returns>
        internal protected bool ShouldSerializeCloseButton()
        {
            // Same value comparison as ShouldSerializeDialogCaption.
            return CloseButton != Strings.ZoomDialog.CloseButton;
        }

        /// <summary>
        /// Sets _closeButton field with default value.
        /// </summary> 
        internal protected void ResetCloseButton()
        {
            // Through the setter, a null default would be stored as an empty string.
            CloseButton = Strings.ZoomDialog.CloseButton;
        }
        #endregion ShouldSerialize / Reset
    }
}
