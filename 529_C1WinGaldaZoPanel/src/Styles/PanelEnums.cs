namespace C1.Win.GaldaZoPanel
{
    // The panel's own versions of enums the input editors (383_C1WinGaldaZo) hold under the same names with
    // fewer members: the editors' members first, in their order, then those only the panel's files name.

    /// <summary>CoreStyles: the built-in themes' general element styles (InputTheme.StyleSet).</summary>
    internal enum CoreStyles
    {
        ButtonImageCell,
        ButtonInner,
        ButtonTextCell,
        ImageElement,
        InnerText,
        InputSeparator,
        OuterElement,
        CenterAlignedElement,
        OuterText,
        ButtonImage,
        ButtonImageRtl,
        CheckRadio,
        CheckRadioImage,
        CheckRadioLeft,
        CheckRadioRight,
        CheckRadioTop,
        DropDownDateArrow,
        DropDownDateElement,
        ImageCell,
        ImageElementFlip,
        InnerPanel,
        InputImage,
        InputLabel,
        InputPanel,
        ProgressBar,
        ProgressBarElement,
        ProgressBarProgress,
        SpinDownArrow,
        SpinDownButton,
        SpinUpArrow,
        SpinUpButton,
        TextBoxElement,
        TopAlignedElement,
        UpDownTextBox,
        UpDownTextBoxElement,
        UpDownTextBoxElementNoUpDown
    }

    /// <summary>MenuStyles: the built-in themes' menu styles (InputTheme.StyleSet).</summary>
    internal enum MenuStyles
    {
        ImageCell,
        TextCell,
        ArrowUp,
        ArrowDown,
        DropDownArrow,
        DropDownElement,
        DockPanel,
        ItemInner,
        ItemImageCell,
        ToggleButtonImageCell,
        ToggleButtonNoImageCell,
        ItemTextCell,
        ItemArrowCell,
        ArrowElement,
        ItemSeparator,
        Pane,
        ItemImage,
        ItemSplitButton,
        ItemSplitDropDown,
        ItemSplitOuter,
        MenuGripHandle,
        MenuGripPanel,
        MenuGripTopPanel,
        ScrollableStackV,
        SplitButton,
        SplitDockPanel,
        SplitDropDown,
        SplitOuter,
        StackScrollArrowVNext,
        StackScrollArrowVPrev,
        StackScrollButton,
        TextElement,
        ToggleButtonRtlNoImageCell
    }

    /// <summary>InputThemeBrush: the built-in themes' brushes (InputTheme.GetBrush).</summary>
    internal enum InputThemeBrush
    {
        DefaultInner,
        DefaultOuter,
        Disabled,
        InputSeparator,
        ImageBarSeparator,
        ImageBarBackground,
        ArrowBackground,
        Arrow,
        Highlight,
        HighlightText,
        ComboBoxOption,
        GroupHeader,
        InputPanel,
        MenuGroupHeader,
        TextArea,
        TextAreaDisabled,
        TextAreaHot
    }

    /// <summary>NewItemType: the item types the collection editor and the designers add.</summary>
    internal enum NewItemType
    {
        InputButton,
        InputCheckBox,
        InputComboBox,
        InputControlHost,
        InputDataNavigator,
        InputDatePicker,
        InputGroupHeader,
        InputHtmlLabel,
        InputImage,
        InputLabel,
        InputMaskedTextBox,
        InputMenu,
        InputNumericBox,
        InputOption,
        InputProgressBar,
        InputRadioButton,
        InputSeparator,
        InputSplitButton,
        InputTextBox,
        InputTimePicker,
        InputTrackBar,
        Button,
        CheckBox,
        ComboBox,
        ControlHost,
        DataNavigator,
        DatePicker,
        GroupHeader,
        HtmlLabel,
        Image,
        InputFlowPanel,
        InputGridPanel,
        Label,
        MaskedTextBox,
        Menu,
        NumericBox,
        Option,
        ProgressBar,
        RadioButton,
        Separator,
        SplitButton,
        TextBox,
        TimePicker,
        TrackBar
    }

    /// <summary>ImageSellaRex: the frames of the menu's toggle-button image cells (ThemeImages).</summary>
    internal enum ImageSellaRex
    {
        Normal,
        PressedHotImage,
        PressedImage,
        PressedDisabledImage,
        PressedHotNoImage,
        PressedNoImage,
        PressedDisabledNoImage,
        PressedRtlHotNoImage,
        PressedRtlNoImage,
        PressedRtlDisabledNoImage
    }

    /// <summary>
    /// Specifies the visual style of an input panel: the built-in themes, or Custom (the panel's InputStyle).
    /// The input editors' members, in their order, then the panel's Windows7.
    /// </summary>
    public enum VisualStyle
    {
        /// <summary>The look comes from the panel's InputStyle.</summary>
        Custom = 0,
        /// <summary>The system colours.</summary>
        System,
        /// <summary>Office 2007 blue.</summary>
        Office2007Blue,
        /// <summary>Office 2007 black.</summary>
        Office2007Black,
        /// <summary>Office 2007 silver.</summary>
        Office2007Silver,
        /// <summary>Office 2010 blue.</summary>
        Office2010Blue,
        /// <summary>Office 2010 black.</summary>
        Office2010Black,
        /// <summary>Office 2010 silver.</summary>
        Office2010Silver,
        /// <summary>Windows 7.</summary>
        Windows7
    }

    /// <summary>The common properties a component's Load/SaveCommonProperties leave to the component itself
    /// (the editors' flags, and the panel's AutoAjustWidth).</summary>
    [System.Flags]
    internal enum ExcludedProperties
    {
        None = 0,
        Height = 1,
        Width = 2,
        Padding = 4,
        Break = 8,
        TabStop = 16,
        Text = 32,
        Font = 64,
        Data = 128,
        AutoAjustWidth = 256
    }
}
