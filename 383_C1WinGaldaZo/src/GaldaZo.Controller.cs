using System;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Globalization;
using System.Security.Cryptography;
using System.Security.Permissions;
using C1.Util;
using C1.Util.Localization;
using C1.Util.Win;
using C1.Framework;

namespace C1.Win.GaldaZo
{
    using C1.Framework.Text.Lexicons;

    /// <summary>
    /// Receives a bound value and returns the value to use in its place.
    /// </summary>
    internal delegate object BindingValueChangeDelegate(object value);

    /// <exclude/>
    [Flags]
    internal enum ButtonStateFlags
    {
        /// <summary>
        /// Each button (combo, up, down, modal, custom) has three consecutive bits in the order
        /// hovered, pushed, captured. For example, the up button uses 0x0008, 0x0010 and 0x0020.
        /// </summary>
        Nothing = 0,
        ComboHovered = 0x0001,
        ComboPushed = 0x0002,
        ComboCaptured = 0x0004,
        UpHovered = 0x0008,
        UpPushed = 0x0010,
        UpCaptured = 0x0020,
        DownHovered = 0x0040,
        DownPushed = 0x0080,
        DownCaptured = 0x0100,
        ModalHovered = 0x0200,
        ModalPushed = 0x0400,
        ModalCaptured = 0x0800,
        CustomHovered = 0x1000,
        CustomPushed = 0x2000,
        CustomCaptured = 0x4000,
        /// <summary>
        /// Masks that test one state across every button; for example, (flags &amp; AllPushed) != 0
        /// means some button is pushed.
        /// </summary>
        AllHovered = ComboHovered | UpHovered | DownHovered | ModalHovered | CustomHovered,
        AllPushed = ComboPushed | UpPushed | DownPushed | ModalPushed | CustomPushed,
        AllCaptured = ComboCaptured | UpCaptured | DownCaptured | ModalCaptured | CustomCaptured,
        /// <summary>
        /// Composite masks. Clearing one with flags &amp;= ~mask resets those states on all buttons
        /// at once.
        /// </summary>
        AllPushedAndHovered = AllPushed | AllHovered,
        AllPushedAndCaptured = AllPushed | AllCaptured
    }

    /// <summary>An enumeration that specifies a button element in the calculator control.</summary>
    /// <exclude/>
    [Flags, SmartAssembly.Attributes.DoNotObfuscateType]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal enum CalcCommandEnum {
        /// <summary>Invalid in the calculator control.</summary>
        None = 0,
        /// <summary>"1" key.</summary>
        One = 1,
        /// <summary>"2" key.</summary>       
        Two = 2,
        /// <summary>"3" key.</summary> 
        Three = 4,
        /// <summary>"4" key.</summary>
        Four = 8,
        /// <summary>"5" key.</summary>      
        Five = 16,
        /// <summary>"6" key.</summary> 
        Six = 32,
        /// <summary>"7" key.</summary>        
        Seven = 64,
        /// <summary>"8" key.</summary> 
        Eight = 128,
        /// <summary>"9" key.</summary>        
        Nine= 256,
        /// <summary>"0" key.</summary>       
        Zero = 512,
        /// <summary>"." key.</summary>
        Point = 1024,
        /// <summary>"+/-" key.</summary>        
        ChangeSign = 2048,
        /// <summary>"+" key.</summary>
        Plus = 4096,
        /// <summary>"-" key.</summary>
        Minus = 8192,
        /// <summary>"*" key.</summary>
        Multiply= 16384,
        /// <summary>"/" key.</summary>
        Divide = 32768,
        /// <summary>"=" key.</summary>
        Equal = 65536,
        /// <summary>"%" key.</summary>
        Percent = 131072,
        /// <summary>"1/x" key.</summary>
        Reciprocal = 262144,
        /// <summary>"sqrt" key.</summary>
        Sqrt = 524288,
        /// <summary>"MS" key.</summary>
        MS = 1048576,
        /// <summary>"M+" key.</summary>
        MPlus = 2097152,
        /// <summary>"MR" key.</summary>
        MR = 4194304,
        /// <summary>"MC" key.</summary>
        MC = 8388608,
        /// <summary>"C" key.</summary>
        Clear = 16777216,
        /// <summary>"CE" key.</summary>
        CE = 33554432,
        /// <summary>Backspace key.</summary>
        Backspace = 67108864,
        /// <summary>Format the result text.</summary>
        Format = 134217728,

        /// <summary>
        /// Every key is its own bit, from One = 1 to Format = 1 &lt;&lt; 27, so a command's
        /// category is tested with a mask; for example, (cmd &amp; Digit) != 0. Digit spans bits 1
        /// to 512, and Operation spans 4096 to 32768.
        /// </summary>
        Digit = One | Two | Three | Four | Five | Six | Seven | Eight | Nine | Zero,
        Operation = Plus | Minus | Multiply | Divide,
        /// <summary>
        /// Function includes Format but not Percent or ChangeSign.
        /// </summary>
        Function = Reciprocal | Sqrt | Format,
        /// <summary>
        /// ChangeMemory covers MS, M+ and MC but not MR.
        /// </summary>
        ChangeMemory = MS | MPlus | MC
    }
    /// <exclude/>
    internal enum CalcStateEnum {
        /// <summary>
        /// Implicit ordinals 0–6 in declaration order. Inserting a member renumbers those after it
        /// wherever states are stored or compared as numbers.
        /// </summary>
        Init,
        EditN1,
        FirstOperand,
        EditN2,
        SecondOperand,
        Complete,

        Error
    }
    /// <summary>An enumeration that specifies the calendar used when GaldaZo is bound to a date/time type data.</summary>
    public enum CalendarType {
        /// <summary>
        /// System specified default calendar.
        /// </summary>
        Default,

        /// <summary>
        /// The Chinese lunisolar calendar.
        /// </summary>
        ChineseLunisolarCalendar,

        /// <summary>
        /// The East Asian lunisolar calendar.
        /// </summary>
        EastAsianLunisolarCalendar,

        /// <summary>
        /// The present day Gregorian calendar.
        /// </summary>
        GregorianCalendar,

        /// <summary>
        /// The calendar used in Israel.
        /// </summary>
        HebrewCalendar,

        /// <summary>
        /// The calendar used throughout the Middle East.
        /// </summary>
        HijriCalendar,

        /// <summary>
        /// Japanese calendar.
        /// </summary>
        JapaneseCalendar,

        /// <summary>
        /// Japanese luni-solar calendar.
        /// </summary>
        JapaneseLunisolarCalendar,

        /// <summary>
        /// Julian calendar.
        /// </summary>
        JulianCalendar,

        /// <summary>
        /// Korean dangi calendar.
        /// </summary>
        KoreanCalendar,

        /// <summary>
        /// Korean lunisolar calendar.
        /// </summary>
        KoreanLunisolarCalendar,

        /// <summary>
        /// The Taiwanese calendar (T'ai-wan).
        /// </summary>
        TaiwanCalendar,

        /// <summary>
        /// Taiwanese lunisolar calendar.
        /// </summary>
        TaiwanLunisolarCalendar,

        /// <summary>
        /// Thai Buddhist calendar.
        /// </summary>
        ThaiBuddhistCalendar,

        /// <summary>
        /// Umm Al Qura calendar.
        /// </summary>
        UmAlQuraCalendar,

        /// <summary>
        /// Persian calendar.
        /// </summary>
        PersianCalendar,
    }

    /// <summary>Specifies categories of characters.</summary>
    [System.ComponentModel.TypeConverterAttribute(typeof(CharCategoryConverter))]
    [Flags]
    public enum CharCategory {
        /// <summary>No filter: any character is accepted.</summary>
        None = 0,
        /// <summary>Single-byte character set.</summary>
        SingleByte = 0x0001,
        /// <summary>Double-byte character set.</summary>
        DoubleByte = 0x0002,
        /// <summary>Letter.</summary>
        Letter = 0x0004,
        /// <summary>Number.</summary>
        Number = 0x0008,
        /// <summary>Symbol.</summary>
        Symbol = 0x0010,
        /// <summary>English upper case.</summary>
        UpperCase =0x0020, 
        /// <summary>English lower case.</summary>
        LowerCase = 0x0040, 
        /// <summary>Katakana.</summary>
        Katakana = 0x0080,
        /// <summary>Hiragana.</summary>
        Hiragana = 0x0100,
        /// <summary>Big kana.</summary>
        BigKana = 0x0200,
        /// <summary>Can auto convert.</summary>
        AutoConvert = 0x0400,
    }
    /// <exclude/>
    [Serializable]
    [Flags]
    public enum CharType {
        /// <exclude/>
        OtherChar          = 0,
        /// <exclude/>
        Control            = 0x1,
        /// <exclude/>
        Numeric            = 0x2,
        /// <exclude/>
        MathSymbol         = 0x3,
        /// <exclude/>
        Symbol             = 0x4,
        /// <exclude/>
        Punctuation        = 0x5,
        /// <exclude/>
        Space              = 0x6,
        /// <exclude/>
        UpperCase          = 0x7,
        /// <exclude/>
        LowerCase          = 0x8,
        /// <exclude/>
        Katakana           = 0x9,
        /// <exclude/>
        Hiragana           = 0xa,
        /// <exclude/>
        FarEastPunctation  = 0xb,
        /// <exclude/>
        Hangul             = 0xc,
        /// <exclude/>
        FullWidth = 0x8000,
	}
    /// <exclude/>
    [Flags] enum ColorButtonState { None = 0, Hot = 1, Selected = 2 }
    /// <exclude/>
    public enum ComboItemMode { 
        /// <summary>
        /// Default is 0, so an unset field reads as Default.
        /// </summary>
        Default   = 0,
        Html      = 1,
        HtmlPattern = 2
    }
    /// <exclude/>
    internal enum CoreStyles
    {
        /// <summary>
        /// Implicit ordinals, so inserting a member renumbers every member after it.
        /// </summary>
        ButtonImageCell,
        ButtonInner,
        ButtonTextCell,
        ImageElement,
        InnerText,
        InputSeparator,
        OuterElement,
        CenterAlignedElement,
        OuterText,
    }
#pragma warning disable 1591
    /// <summary>Specifies when the base class of <b>GaldaZo</b> should create the dropped down control.</summary>
    /// <remarks>Create the dropped down control on the first call might save time and save memory usage if the control is bigger.</remarks>
    public enum CreationTime {
        /// <summary>Uses .NET default way.</summary>
        Default,

        /// <summary>
        /// Delays the creation until the first time any one of the dropped down
        /// controls is requested.
        /// </summary>
        OnFirstCall
    }
    /// <summary>Sets up the culture information that will be used for formatting and parsing values.</summary>
    /// <remarks><b>GaldaZo</b> control uses <b>CultureInfo</b> properties for formatting and parsing values.</remarks>
    public delegate void CultureInfoSetupEventHandler(object sender, CultureInfoSetupEventArgs e);
    /// <summary>
    /// Internal counterpart of CultureInfoSetupEventHandler that takes no sender.
    /// </summary>
    internal delegate void CultureInfoSetupDelegate(CultureInfoSetupEventArgs e);
    /// <summary>
    /// NoWhere is 0, so default(DateHitTestArea) means no area was hit.
    /// </summary>
    internal enum DateHitTestArea {
        NoWhere,
        CurrentDays,
        LeadingDays,
        TrailingDays
    }

    /// <summary>Specifies the fields of a <b>System.DateTime</b> object that can be displayed and edited in the control.</summary>
    public enum DateTimeField {
        /// <summary>Manually specify the field order and position.</summary>
        Manual = 0,
        /// <summary>Day of month.</summary>
        DayOfMonth = 1,
        /// <summary>Month.</summary>
        Month = 2,
        /// <summary>Year.</summary>
        Year = 3,
        /// <summary>Era.</summary>
        Era = 4,
        /// <summary>AM/PM designator.</summary>
        AMPM = 5,
        /// <summary>Hour.</summary>
        Hour = 6,
        /// <summary>Minute.</summary>
        Minute = 7,
        /// <summary>Second.</summary>
        Second = 8
    }

    /// <summary>Specifies additional field(s) the <b>GaldaZo</b> controls can parse.</summary>
    [System.ComponentModel.TypeConverterAttribute(typeof(DateTimeStylesConverter))]
    [Flags]
    public enum DateTimeStyleFlags {
        /// <summary>Nothing additional parsed.</summary>
        None = 0x00,
        /// <summary>Allows internal space parsing.</summary>
        AllowInnerWhite = 0x04,
        /// <summary>Allows leading space parsing.</summary>
        AllowLeadingWhite = 0x01,
        /// <summary>Allows trailing space parsing.</summary>
        AllowTrailingWhite = 0x02,
        /// <summary>Allows all space parsing.</summary>
        AllowWhiteSpaces = 0x07,
        /// <summary>In order to make parsing behavior smarter. Since the GaldaZo control supports a partial parsing mode (allows partially editing of certain date/time fields)
        /// and a date/time field can be in any position, missing date/time values will be filled by current date/time when parsing if the editing text is lack 
        /// of the date/time value. Setting this flag will change its behavior slightly, avoiding pollution of current date/time. </summary>
        NoCurrentDateDefault = 0x08
    }

    /// <summary>Specifies whether to apply automatic daylight saving time.</summary>
    /// <remarks>
	/// <para>
    /// Occasionally, certain time zones enforce a clock change where twice a year,
	/// an hour is either added or subtracted from the local time.
    /// AdvanceGMTOffsetForTheDaylightSavingTime means advancing the local time GMT offset one hour when the time zone is in daylight saving duration,
	/// SetGMTOffsetBackForTheStandardTime means delaying the local time GMT offset one hour when the time zone is in the standard duration.
	/// </para>
	/// </remarks>
	public enum DaylightTimeAdjustmentEnum
	{
        /// <summary>
        /// Does not support automatic daylight saving adjustment.
        /// </summary>
		NoAdjustments,
        /// <summary>
        /// Advance local time one hour when the time zone is in daylight saving.
        /// </summary>
		AdvanceGMTOffsetForTheDaylightSavingTime,
        /// <summary>
        /// Delay local time one hour when the time zone is in the standard duration.
        /// </summary>
		SetGMTOffsetBackForTheStandardTime
	}
    /// <summary>
    /// Has the standard sender-plus-args shape, with DrawPreviewEventArgs.
    /// </summary>
    internal delegate void DrawPreviewEventHandler(object sender, DrawPreviewEventArgs e);
    /// <exclude/>
    internal enum DropDownArrowState
    {
        /// <summary>
        /// Explicit values 0–3, with Normal as the default.
        /// </summary>
        Normal = 0,
        HotPressed = 1,
        Disabled = 2,
        ComboBoxHotPressed = 3
    }
    /// <summary>The handler of <b>DropDownClosed</b> event.</summary>
    /// <param name="sender">The instance of <b>GaldaZo</b> control.</param>
    /// <param name="e">
    /// An instance of <see cref="DropDownClosedEventArgs"/>. The <b>DropDownClosedEventArgs</b> has an 
    /// additional <b>DialogResult</b> property which can be used to determine whether value assigned by user is valid. 
    /// </param>
    public delegate void DropDownClosedEventHandler(object sender, DropDownClosedEventArgs e);
    /// <summary>
    /// The flags to specify dropdown button(s).
    /// </summary>
    /// <exclude />
    [System.ComponentModel.TypeConverterAttribute(typeof(DropDownControlButtonConverter))]
    [Flags]
    public enum DropDownControlButtonFlags  
    {
        /// <summary>
        /// One bit per button. All (0x0f) is the OR of UpDown, DropDown, Modal and Custom; for
        /// example, UpDown | Modal = 0x05.
        /// </summary>
        None = 0x00,
        UpDown = 0x01,
        DropDown = 0x02,
        Modal = 0x04,
        Custom = 0x08,
        All = 0x0f
    }
    /// <summary>
    /// Specify the relative alignment between an editing control in <b>GaldaZo</b> and its dropped down form.
    /// </summary>
    public enum DropDownFormAlignmentEnum {
        /// <summary>The dropped down form's position depends on <b>DropDownFormPlacement</b>.</summary>
        Default,
        /// <summary>Aligns the left edge of the editing control in <b>GaldaZo</b> with the left edge of the dropped down form.</summary>
        Left,
        /// <summary>Aligns the center of the editing control in <b>GaldaZo</b> with the center of the dropped down form.</summary>
        Center,
        /// <summary>Aligns the right edge of the editing control in <b>GaldaZo</b> with the right edge of the dropped down form.</summary>
        Right
    }
    /// <summary>Specifies behaviors of the GaldaZo control when its dropped down form is being shown.</summary>
    /// <remarks>This enumeration can be combined using binary OR operator.</remarks>
    [System.ComponentModel.TypeConverterAttribute(typeof(DropDownOptionsConverter))]
    [Flags]
    public enum DropDownFormOptionsFlags { 
        /// <summary>No option specified.</summary>
        None = 0x00,
        /// <summary>Dropped down form is focusable (i.e. "owns" focus, user can edit it).
        /// With this option, the dropped form belongs to this GaldaZo control, and consumes its focus. </summary>
        /// <remarks>
        /// By default dropped down form is not focusable. Set this flag if you wish to embed
        /// interactive controls such as <b>TextBox</b> in the dropped down form. 
        /// With this option set, the dropped down form will also support keyboard navigation. In non-focusable mode, dropped down form must be controlled entirely with mouse.</remarks>
        Focusable = 0x01,
        /// <summary>Specifies the same width between the dropped down form and the GaldaZo control.</summary>
        /// <remarks>
        /// By default this option is unset and <b>DropDownFormSize</b> is used to determine the size of the dropped form.
        /// This option is ignored when <b>DropDownFormAlignment</b> is set to "Default".
        /// If the control is a <b>CurrencyEdit</b> control with right alignment, this option will be forced to set.
        /// </remarks>
        FixedWidth = 0x02,
        /// <summary>Specifies the same height between the drop down form and the control.</summary>
        /// <remarks>
        /// By default this option is unset and <b>DropDownFormSize</b> is used to determine the size of the dropped form.
        /// This option is ingored when <b>DropDownFormAlignment</b> is set to "Center".
        /// </remarks>
        FixedHeight = 0x04,
        /// <summary>When set, the associated GaldaZo always applies the value selected by user in the drop down form.</summary>
        /// <remarks>
        /// Normally a <b>GaldaZo</b> control applies the value only when the Escape (and the associated Custom, Cancel buttons)is not clicked. 
        /// With this option specified, the GaldaZo will always apply the value when the dropped down form is closed.
        /// <para>Note: Specifying this option might cause data validation errors, in this case the data validation error will
        /// be considered as a cancel action.</para>
        /// </remarks>
        AlwaysPostChanges = 0x08,
        /// <summary>
        /// When set, pressing Escape key or clicking Escape button (or Custom or Cancel buttons) will do the same as clicking the Modal (OK, Apply) button.
        /// This option basically always assign the value selected by the user to the GaldaZo control when the dropped down form is being closed.
        /// </summary>
        /// <remarks>
        /// When AlwaysPostChanges option is specified, this option is ignored.
        /// </remarks>
        NoCancelOnEscape = 0x10,
        /// <summary>
        /// When set, pressing the Enter key will not cause the dropped down form to close. (By default, when dropped down form is active, pressing ENTER key will do the same as the сlick of the Modal button.)
        /// </summary>
        NoPostOnEnter = 0x20,
        /// <summary>
        /// When set, make the dropped down form's height/width to be the same with preferred height/width.
        /// </summary>
        AutoResize = 0x40,
        /// <summary>Same width and height with the GaldaZo control.</summary>
        FixedSize = FixedWidth | FixedHeight,
    }

    /// <exclude/>
    public delegate void DropDownItemClickedEventHandler(object sender, DropDownItemClickedEventArgs e);
#pragma warning restore 1591
    /// <summary>An enumeration that specifies the appearance and platform for a dropped down of GaldaZo.</summary>
    public enum DropDownStyle { 
        /// <summary>The GaldaZo relies on system default value.</summary>
        Default = 0,
        /// <summary>Displays a dropped down list and can show an editing control.</summary>
        DropDownList = 1
    }
    /// <exclude/>
    internal enum DropDownStyles { 
        /// <summary>
        /// Sole member; its value 0 is also default(DropDownStyles).
        /// </summary>
        DropDownCell = 0
    }
    /// <summary>
    /// Specifies an action for <b>GaldaZo</b> to take when it encounters an error.
    /// </summary>
    /// <remarks>
    /// <para>
    ///   Individual <b>GaldaZo</b> controls validate user input
    ///   while the control has input focus by raising an <b>GaldaZo.Validated</b> event. 
    ///   If any of the event handlers raises an <b>GaldaZo.ValidationError</b> event <b>ErrorActionEnum</b> specifies 
    ///   what to do when the error encountered at the data validation stage of the data binding process: type conversion
    ///   or data source error. </para>
    /// </remarks>
    public enum ErrorActionEnum {
	    /// <summary>Determines the control state by the other properties.</summary>
        None,
	    /// <summary>Set the control value to the previous value or the default value.</summary>  
        SetValueOnError,
	    /// <summary>Cancel the editing changes and reset the control value to the previous value.</summary>  
	    ResetValue,
	    /// <summary>Throws an exception.</summary>        
	    ThrowException
    }

    /// <summary>Specifies the type of error that has occurred.</summary>
    public enum ErrorReasonEnum
    {
        /// <summary>
        /// No error has occurred.
        /// </summary>
        NoErrors = 0,
        /// <summary>    
        /// The value has not passed the edit mask requirements.
        /// </summary>
        EditMaskError,
        /// <summary>     
        /// The value has not passed the custom value validation.
        /// </summary>
        PreValidationError,
        /// <summary>
        /// The value has not been properly parsed.
        /// </summary>
        ParsingError,
        /// <summary>
        /// The value has not passed the post validation.
        /// </summary>
        PostValidationError,
        /// <summary>
        /// The value has not passed the data source error.
        /// </summary> 
        DataSourceError,

    }

    /// <summary>Specifies the behavior that causes the control to exit the editing mode when the left or right key is pressed. </summary>
    /// <remarks>
    /// When the control is in the editing mode, the left or right key presses cause an instance of <b>Win.GaldaZo</b> control to exit the editing mode and move to the previous or the next item. 
    /// This enumeration provides the control with ability to exit the editing mode even if the end of edit area is not reached. For example, if the left key is pressed and <b>Left</b> is specified, the control first exits the editing mode and moves to editing the previous item.
    /// </remarks>
    public enum ExitOnLeftRightKey {
        /// <summary>Does not exit editing mode when the left or right key is pressed.</summary>
        None,
        /// <summary>Exits editing mode when the left key is pressed.</summary>
        Left,
        /// <summary>Exits editing mode when the right key is pressed.</summary>
        Right,
        /// <summary>Exits editing mode when either left or right key is pressed.</summary>
        Both
    }
    
    /// <summary>
    /// Implicit ordinals 0–3, with Everywhere as the default value.
    /// </summary>
    internal enum FlagsItem {
	    Everywhere,
	    ExpandableList,
	    DropDownList,
	    Hide 
    }

    /// <summary>
    /// None (0) is the default value.
    /// </summary>
    internal enum FlagsSpecial {
	    None,
	    IsAll,
	    IsNone
    }
    /// <exclude/>
    [Flags]
    internal enum FontDirection { Normal = 0, Vertical = 1 }
    /// <exclude/>
    internal enum FontType{ Raster = 0, TrueType = 1, OpenType = 2 }
    /// <exclude/>
    [Flags]
    internal enum FontTypes { 
        /// <summary>
        /// All is 1 | 2 | 4 | 8 | 0x10 = 0x1F, every bit declared below. A new bit must also be
        /// added to All to be included in it.
        /// </summary>
        All         = 1 | 2 | 4 | 8 | 0x10, 
        Raster      = 1, 
        TrueType    = 2, 
        OpenType    = 4,
        FixedSize   = 8,
        VariableSize = 0x10 
    }
    /// <summary>
    /// Internal delegates that take only the event args, without a sender.
    /// </summary>
    internal delegate void FormatDelegate(FormatEventArgs e);
    internal delegate void FormatErrorDelegate(FormatErrorEventArgs e);
#pragma warning restore 1591

    /// <summary>Specifies how auto-suggest items are matched against the entered text.</summary>
    public enum AutoSuggestMode
    {
        /// <summary>
        /// Explicit values 0–2. Default (0) is neither StartsWith nor Contains.
        /// </summary>
        Default = 0x00,
        StartsWith = 0x01,
        Contains = 0x02,
    }
}
