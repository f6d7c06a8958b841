/*
 * Declares enumerations of visual states for ribbon parts, such as Normal, Hot, Pressed or
 * Disabled, some split by right-to-left layout, position or direction. Every enum is internal
 * except ComboBoxAutoCompleteMode. Values are int, numbered from 0 in declaration order. Several
 * enums share member names but not numbers, so a state must be converted between enums by name,
 * not by cast.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Windows.Forms.Design;
using System.ComponentModel.Design.Serialization;
using System.Windows.Forms.VisualStyles;
using System.CodeDom;
using C1.Util.Design;
using System.Drawing.Printing;
using C1.Util.Licensing;
using C1.Util.Win;
using C1.Util.Design.Floaties;
using System.Drawing.Imaging;
using System.ComponentModel.Design;


namespace C1.Win.C1Ribbon
{   
    /// <summary>
    /// Normal 0, Hot 1 and Pressed 2 are laid out the same way here and in
    /// AppMenuBottomButtonState, CollapsedGroupState, GroupOnQatState and ToolBarButtonState.
    /// </summary>
    internal enum AppButtonState
    {                
        Normal,        
        Hot,        
        Pressed
    }

    internal enum AppMenuBorder
    {                
        LeftBorder,        
        RightBorder
    }

    internal enum AppMenuBottomButtonState
    {                
        Normal,        
        Hot,        
        Pressed
    }

    /// <summary>
    /// There is no Normal member: Hot is 0, so default(ButtonState) is Hot. Inside this namespace
    /// the name also hides System.Windows.Forms.ButtonState brought in by the using directive.
    /// </summary>
    internal enum ButtonState
    {        
        Hot,        
        Pressed
    }

    internal enum CollapsedGroupState
    {                
        Normal,        
        Hot,        
        Pressed
    }

    /// <summary>
    /// This is the only public enum in the file. None is 0 and the default.
    /// </summary>
    public enum ComboBoxAutoCompleteMode
    {                
        None,        
        Suggest,        
        Append
    }

    internal enum ComboBoxDropDownState
    {                
        Normal,        
        Hot,        
        EditorHot,        
        Pressed,        
        Disabled
    }

    internal enum FormButtonStyle
    {        
        None,        
        Minimize,        
        Maximize,        
        Close,        
        Help
    }

    /// <summary>
    /// Has the same members and values, 0 to 3, as DialogLauncherState.
    /// </summary>
    internal enum GalleryButtonState
    {                
        Normal,        
        Hot,        
        Pressed,        
        Disabled
    }

    internal enum GalleryBackgroundState
    {                
        Normal,        
        Hot
    }

    /// <summary>
    /// Bottom is 0 and Top is 1, as in GripPanelStyle.
    /// </summary>
    internal enum GalleryResizeGripperStyle
    {                
        Bottom,        
        Top
    }

    internal enum GripPanelStyle
    {                
        Bottom,        
        Top
    }

    internal enum GroupOnQatState
    {                
        Normal,        
        Hot,        
        Pressed
    }

    /// <summary>
    /// Each right-to-left member sits three places after its left-to-right twin: HotPressed is 1
    /// and HotPressedRtl is 4.
    /// </summary>
    internal enum DatePickerDropDownArrowState
    {                
        Normal,        
        HotPressed,        
        Disabled,        
        NormalRtl,        
        HotPressedRtl,        
        DisabledRtl
    }

    /// <summary>
    /// Members are single values, not flags, so a cell that is both hot and selected uses its own
    /// HotSelected value, 2. Focused, 0, is the default.
    /// </summary>
    internal enum DayCellState
    {                
        Focused,        
        Hot,        
        HotSelected,       
        Selected,       
        Today
    }

    internal enum DialogLauncherState
    {        
        Normal,        
        Hot,        
        Pressed,        
        Disabled
    }

    /// <summary>
    /// The collapsed states run 5 to 7. ComboBoxHotPressed, 8, is last.
    /// </summary>
    internal enum DropDownArrowState
    {                
        Normal,        
        HotPressed,        
        HotPressedOnToolBar,        
        SplitButtonHotOnQat,        
        Disabled,        
        CollapsedNormal,        
        CollapsedHot,        
        CollapsedPressed,        
        ComboBoxHotPressed
    }

    internal enum ExpandedGroupState
    {                
        Normal,        
        Hot
    }

    /// <summary>
    /// Normal is 0 and the twelve Pressed members run 1 to 12. Right-to-left variants exist only
    /// for NoImage members.
    /// </summary>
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
        PressedRtlDisabledNoImage,        
        PressedDisabledButtonImage,        
        PressedDisabledButtonNoImage,        
        PressedRtlDisabledButtonNoImage
    }

    internal enum KeyTipBackgroundState
    {                
        Normal,        
        Disabled,        
        Layered
    }

    /// <summary>
    /// Starts at Minimize = 0 with no None member, and has Restore where FormButtonStyle has
    /// Maximize. Minimize is 0 here but 1 in FormButtonStyle.
    /// </summary>
    internal enum MaximizedMdiButton
    {                
        Minimize,        
        Restore,        
        Close
    }

    /// <summary>
    /// Each Hot member directly follows its plain one: Prev 0, PrevHot 1, Next 2, NextHot 3.
    /// </summary>
    internal enum MonthYearButtonState
    {                
        Prev,        
        PrevHot,        
        Next,        
        NextHot
    }

    internal enum ProgressBarProgressState
    {                
        Normal,        
        Disabled
    }

    internal enum QatStyle
    {                
        Aero,        
        Black,        
        Blue,        
        Silver
    }

    internal enum QatDropDownArrowState
    {                
        Normal,        
        Pressed
    }

    internal enum QatItem
    {                
        AppButtonQatBackground,        
        QatBackground,        
        QatLeft,        
        QatLeftWin7,        
        QatRight
    }

    internal enum QatShevronArrowState
    {                
        Normal,        
        Pressed
    }

    internal enum RibbonMinimizeButtonState
    {                
        Normal,        
        Pressed
    }

    internal enum RibbonTabState
    {                
        Hot,        
        Highlighted,        
        Selected,        
        HotSelected,        
        PostSelected
    }

    internal enum ScrollBarArrowState
    {                
        UpNormal,        
        UpDisabled,        
        DownNormal,        
        DownDisabled
    }

    /// <summary>
    /// This enum, ScrollBarGripperState and ScrollBarThumbState agree on Normal 0, ScrollBarHot 2
    /// and Pressed 3. Value 1 is Hot or ThumbHot, and only this enum has Disabled, at 4.
    /// </summary>
    internal enum ScrollBarButtonState
    {                
        Normal,        
        Hot,        
        ScrollBarHot,        
        Pressed,        
        Disabled
    }

    internal enum ScrollBarGripperState
    {                
        Normal,        
        ThumbHot,        
        ScrollBarHot,        
        Pressed
    }

    internal enum ScrollBarThumbState
    {                
        Normal,        
        Hot,        
        ScrollBarHot,        
        Pressed
    }

    internal enum ScrollBarTrackState
    {                
        Normal,        
        Pressed
    }

    /// <summary>
    /// Each Next member is its Prev twin plus 4: PrevHot is 1 and NextHot is 5.
    /// </summary>
    internal enum SliderButtonState
    {                
        PrevNormal,        
        PrevHot,        
        PrevPressed,        
        PrevDisabled,        
        NextNormal,        
        NextHot,        
        NextPressed,        
        NextDisabled
    }

    /// <summary>
    /// Combines three positions with three states. Value = 3 × position (Top 0, Bottom 1, Both 2) +
    /// state (Normal 0, Hot 1, Pressed 2), so BottomPressed is 3 + 2 = 5.
    /// </summary>
    internal enum SliderThumbState
    {                
        TopNormal,        
        TopHot,        
        TopPressed,        
        BottomNormal,        
        BottomHot,        
        BottomPressed,        
        BothNormal,        
        BothHot,        
        BothPressed
    }

    /// <summary>
    /// Each Down member is its Up twin plus 3: UpDisabled is 2 and DownDisabled is 5.
    /// </summary>
    internal enum SpinUpDownArrowState
    {                
        UpNormal,        
        UpHot,       
        UpDisabled,        
        DownNormal,        
        DownHot,        
        DownDisabled
    }

    /// <summary>
    /// Also offsets Down by 3 from Up, but has no Normal member, so UpHot is 0 and the default.
    /// </summary>
    internal enum SpinUpDownButtonState
    {                
        UpHot,        
        UpEditorHot,        
        UpPressed,        
        DownHot,        
        DownEditorHot,        
        DownPressed
    }

    internal enum SplitButtonState
    {                
        Hot,        
        LightHot,        
        Pressed
    }

    /// <summary>
    /// Pressed is 1 here but 2 in SplitLargeDropDownState, which adds LightHot. The two enums
    /// cannot be cast into each other. ToolBarSplitDropDownState repeats this layout.
    /// </summary>
    internal enum SplitDropDownState
    {                
        Hot,        
        Pressed,        
        Releasing
    }

    internal enum SplitLargeDropDownState
    {                
        Hot,        
        LightHot,        
        Pressed,        
        Releasing
    }

    /// <summary>
    /// Near states are 0 and 1, Far states 2 and 3.
    /// </summary>
    internal enum StackScrollArrowState
    {                
        NearNormal,        
        NearHot,        
        FarNormal,        
        FarHot
    }

    internal enum StackScrollButtonState
    {                
        Normal,        
        Hot
    }

    internal enum SubMenuArrowState
    {                
        Normal,        
        Disabled
    }

    internal enum TextAreaState
    {                
        Normal,        
        Active,        
        Disabled
    }

    internal enum ThemeBrushColor
    {                
        InnerText,        
        OuterText,        
        TextBoxText,        
        DisabledText,        
        GroupLabelText,        
        TextArea,        
        TextAreaHot,        
        TextAreaDisabled,        
        ParentFormText,        
        ChildFormText,        
        InactiveFormText,        
        FormBackground,        
        AppMenuLeftPane,        
        AppMenuRightPane
    }

    /// <summary>
    /// Follows ThemeBrushColor up to TextArea, 5, then swaps the last two. TextAreaHot is 7 here
    /// but 6 there.
    /// </summary>
    internal enum ThemeTextBrush
    {                
        DefaultInner,        
        DefaultOuter,        
        DefaultTextBox,        
        Disabled,        
        GroupLabel,        
        TextArea,        
        TextAreaDisabled,        
        TextAreaHot
    }

    /// <summary>
    /// Hot is 0 and there is no Normal member. ToolBarToggleButtonState adds Normal at the front,
    /// so each shared member is one higher there: Pressed is 2 here and 3 there.
    /// </summary>
    internal enum ToggleButtonState
    {                
        Hot,        
        Pressing,        
        Pressed,        
        PressedHot,        
        PressedDisabled
    }

    internal enum ToolBarButtonState
    {                
        Normal,        
        Hot,        
        Pressed
    }

    internal enum ToolBarItemPosition
    {        
        Default,        
        Single,        
        First,        
        Last,        
        Middle
    }

    /// <summary>
    /// Has the same members and values as SplitButtonState.
    /// </summary>
    internal enum ToolBarSplitButtonState
    {                
        Hot,        
        LightHot,        
        Pressed
    }

    internal enum ToolBarSplitDropDownState
    {                
        Hot,        
        Pressed,        
        Releasing
    }

    internal enum ToolBarSplitOuterState
    {                
        Normal,        
        LightHot
    }

    internal enum ToolBarToggleButtonState
    {                
        Normal,        
        Hot,        
        Pressing,        
        Pressed,        
        PressedHot,        
        PressedDisabled
    }
}
