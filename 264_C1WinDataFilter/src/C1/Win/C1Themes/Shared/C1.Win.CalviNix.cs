/*
 * Declares the named value sets and member contracts that theming, the data filter's view and
 * value editors, and license data share; every type here is an enum or an interface, so there are
 * no method bodies. The enums carry no explicit numbers except PaletteType, so their values come
 * from declaration order. The interfaces link to one another and to the enums:
 * IDataFilterView.SetPresenter takes a DataFilterPresenter, IValueEditor.ApplyStyle takes a
 * FilterEditorTheme, and ILicenseData exposes its state as an ActivationState. IElementWithStyle
 * and IElementWithTheme split styling in two: one takes a BaseTheme, the other a
 * BaseThemeProvider.
 */
namespace C1.Win.C1Themes.Shared
{
    // ----------------------------------------
    // C1.Win.C1Themes.Shared.ImageScaling
    [System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
    [SmartAssembly.Attributes.DoNotObfuscateType()]
    internal enum ImageScaling
    {
        /// <summary>
        /// Numbered by order from Clip = 0 to Hide = 7, so an unset field of this type reads as
        /// Clip. Inserting a member shifts the number of every later one.
        /// </summary>
        Clip,
        Stretch,
        Scale,
        Tile,
        TileStretch,
        TileStretchHorizontal,
        TileStretchVertical,
        Hide,
    }
    // ----------------------------------------
    // C1.Win.C1Themes.Shared.ImageSetEnum
    [System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
    [SmartAssembly.Attributes.DoNotObfuscateType()]
    internal enum ImageSetEnum
    {
        /// <summary>
        /// Classic is 0 and therefore the default; the eight members run 0 to 7 in the order shown.
        /// </summary>
        Classic,
        Flat,
        XP,
        XP2,
        XP3,
        Adobe,
        OsX,
        Original,
    }
    // ----------------------------------------
    // C1.Win.C1Themes.Shared.LineStyle
    [System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
    [SmartAssembly.Attributes.DoNotObfuscateType()]
    internal enum LineStyle
    {
        /// <summary>
        /// None = 0 makes "no line" the default of an unset field; Inset is the highest value, 4.
        /// </summary>
        None,
        Single,
        Double,
        Raised,
        Inset,
    }
    // ----------------------------------------
    // C1.Win.C1Themes.Shared.PaletteType
    [System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
    [SmartAssembly.Attributes.DoNotObfuscateType()]
    internal enum PaletteType
    {
        /// <summary>
        /// Numbering starts at 2 here and Office2010 follows implicitly as 3, so 0 and 1 name no
        /// member. An unset PaletteType field holds 0 and matches none of these names.
        /// </summary>
        Office2007 = 2,
        Office2010,
        /// <summary>
        /// The explicit 5 skips 4, and Office2016Dark becomes 6; a switch over this type needs a
        /// fallback case for unnamed values such as 0 or 4.
        /// </summary>
        Office2016 = 5,
        Office2016Dark,
    }
    // ----------------------------------------
    // C1.Win.C1Themes.Shared.RadialMenuTooltipPosition
    [System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
    [SmartAssembly.Attributes.DoNotObfuscateType()]
    internal enum RadialMenuTooltipPosition : byte
    {
        /// <summary>
        /// Backed by byte, so each value is stored in one byte; None is 0 and the default, and
        /// Bottom is 4.
        /// </summary>
        None,
        Left,
        Top,
        Right,
        Bottom,
    }
    // ----------------------------------------
    // C1.Win.C1Themes.Shared.Ribbon365_ThemeLightness
    [System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
    [SmartAssembly.Attributes.DoNotObfuscateType()]
    internal enum Ribbon365_ThemeLightness
    {
        /// <summary>
        /// Here DarkGray is 2 and White is 3, while Ribbon_ThemeLightness gives the same names 0
        /// and 2.
        /// </summary>
        Colorful,
        Black,
        DarkGray,
        White,
    }
    // ----------------------------------------
    // C1.Win.C1Themes.Shared.Ribbon_ThemeColor
    [System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
    [SmartAssembly.Attributes.DoNotObfuscateType()]
    internal enum Ribbon_ThemeColor
    {
        Azure,
        Blue,
        Green,
        Orange,
        Orchid,
        Red,
        Teal,
        Violet,
    }
    // ----------------------------------------
    // C1.Win.C1Themes.Shared.Ribbon_ThemeLightness
    [System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
    [SmartAssembly.Attributes.DoNotObfuscateType()]
    internal enum Ribbon_ThemeLightness
    {
        /// <summary>
        /// A numeric cast from Ribbon365_ThemeLightness would not land on the like-named member:
        /// Ribbon365 White (3) has no counterpart here, and Ribbon365 DarkGray (2) becomes White.
        /// Mapping by name avoids this.
        /// </summary>
        DarkGray,
        LightGray,
        White,
    }
    // ----------------------------------------
    // C1.Win.C1Themes.Shared.TextDirection
    [System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
    [SmartAssembly.Attributes.DoNotObfuscateType()]
    internal enum TextDirection : byte
    {
        /// <summary>
        /// Byte-backed like RadialMenuTooltipPosition; Normal is 0, so an unset field means Normal.
        /// </summary>
        Normal,
        Up,
        Down,
    }
    // ----------------------------------------
    // C1.Win.C1Themes.Shared.ThemeVisualStyle
    [System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
    [SmartAssembly.Attributes.DoNotObfuscateType()]
    internal enum ThemeVisualStyle
    {
        /// <summary>
        /// Twenty-one members numbered 0 to 20: Custom is the default 0, System is 1, and WindowsXP
        /// is 20.
        /// </summary>
        Custom,
        System,
        Office2007Blue,
        Office2007Black,
        Office2007Silver,
        Office2010Blue,
        Office2010Black,
        Office2010Silver,
        Windows7,
        WinXPBlue,
        WinXPSilver,
        WinXPOlive,
        Royale,
        Yahoo,
        Aero,
        Office2003Blue,
        Office2003Olive,
        Office2003Silver,
        OfficeXP,
        Classic,
        WindowsXP,
    }
    // ----------------------------------------
    // C1.Win.C1Themes.Shared.TreeViewBorderStyleEnum
    [System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
    [SmartAssembly.Attributes.DoNotObfuscateType()]
    internal enum TreeViewBorderStyleEnum
    {
        /// <summary>
        /// The default value 0 is ColumnsHeaderOnly, not None; None is 1 and Full is 3, so a check
        /// for "no border" must compare by name, not against zero.
        /// </summary>
        ColumnsHeaderOnly,
        None,
        ColumnsLineOnly,
        Full,
    }
    // ----------------------------------------
    // C1.Win.C1Themes.Shared.WeekTabStyle
    [System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
    [SmartAssembly.Attributes.DoNotObfuscateType()]
    internal enum WeekTabStyle
    {
        /// <summary>
        /// These numbers (Office2007 = 0, Office2016 = 1) differ from PaletteType's Office2007 = 2
        /// and Office2016 = 5, so the two types cannot be cast into each other by value.
        /// </summary>
        Office2007,
        Office2016,
    }
}

namespace C1.Win.DataFilter
{
    // ----------------------------------------
    // C1.Win.DataFilter.GlyphSize
    public enum GlyphSize
    {
        /// <summary>
        /// Public, unlike the themed enums above; Small is 0 and the default.
        /// </summary>
        Small,
        Medium,
        Large,
    }
    // ----------------------------------------
    // C1.Win.DataFilter.Glyphs
    internal enum Glyphs
    {
        /// <summary>
        /// Values come from declaration order. The check box glyphs take 0 to 11 in three groups of
        /// four states, in the order plain, hot, pressed, disabled. For example, CheckBoxUnchecked
        /// is 4 and CheckBoxIndeterminateDisabled is 11.
        /// </summary>
        CheckBoxChecked,
        CheckBoxCheckedHot,
        CheckBoxCheckedPressed,
        CheckBoxCheckedDisabled,
        CheckBoxUnchecked,
        CheckBoxUncheckedHot,
        CheckBoxUncheckedPressed,
        CheckBoxUncheckedDisabled,
        CheckBoxIndeterminate,
        CheckBoxIndeterminateHot,
        CheckBoxIndeterminatePressed,
        CheckBoxIndeterminateDisabled,
        /// <summary>
        /// The radio glyphs continue at 12, with RadioUnchecked at 16, and follow the same
        /// four-state order up to 19.
        /// </summary>
        RadioChecked,
        RadioCheckedHot,
        RadioCheckedPressed,
        RadioCheckedDisabled,
        RadioUnchecked,
        RadioUncheckedHot,
        RadioUncheckedPressed,
        RadioUncheckedDisabled,
        /// <summary>
        /// The tree glyphs have three states each and no disabled state: Collapsed is 20, and
        /// Expanded is 23.
        /// </summary>
        Collapsed,
        CollapsedHot,
        CollapsedPressed,
        Expanded,
        ExpandedHot,
        ExpandedPressed,
        SpinArrowDown,
        SpinArrowUp,
        /// <summary>
        /// The spin arrows take 26 and 27, and ClearFilter through AddExpression take 28 to 31.
        /// </summary>
        ClearFilter,
        RemoveExpression,
        DragExpression,
        AddExpression,
        /// <summary>
        /// The operator glyphs run from Equal = 32 to IsOneOf = 43, so there are 44 members in all.
        /// </summary>
        Equal,
        NotEqual,
        GreaterThan,
        GreaterThanOrEqual,
        LessThan,
        LessThanOrEqual,
        EqualText,
        NotEqualText,
        Contains,
        StartsWith,
        EndsWith,
        IsOneOf,
    }

    // ----------------------------------------
    // C1.Win.DataFilter.IValueEditor
    public interface IValueEditor
    {
        // ----------------------------------------
        // C1.Win.DataFilter.IValueEditor.Enabled{get;set;}
        bool Enabled
        {
            // Enabled is read and written through the interface, so an implementation sets its own
            // input state when this changes.
            get;
            set;
        }

        // ----------------------------------------
        // C1.Win.DataFilter.IValueEditor.Value{get;set;}
        object Value
        {
            // Value is typed as object, so callers must cast it to the column's data type. The
            // ValueChanged event declared below reports edits. Dispose is declared directly rather
            // than inherited from IDisposable, so callers holding only an IValueEditor call it by
            // name.
            get;
            set;
        }

        // ----------------------------------------
        // C1.Win.DataFilter.IValueEditor.ValueChanged
        event System.EventHandler ValueChanged;

        // ----------------------------------------
        // C1.Win.DataFilter.IValueEditor.Dispose()
        void Dispose();

        // ----------------------------------------
        // C1.Win.DataFilter.IValueEditor.ApplyStyle(theme)
        void ApplyStyle(C1.Win.DataFilter.Styles.FilterEditorTheme theme);

    }
}
namespace C1.Win.DataFilter.Model
{
    // ----------------------------------------
    // C1.Win.DataFilter.Model.NodeType
    [System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
    [SmartAssembly.Attributes.DoNotObfuscateType()]
    internal enum NodeType
    {
        /// <summary>
        /// Combination is 0 and Operation is 1; an unset NodeType field reads as Combination.
        /// </summary>
        Combination,
        Operation,
    }
}
namespace C1.Win.DataFilter.Util
{
    // ----------------------------------------
    // C1.Win.DataFilter.Util.DateTimeKeyPressResult
    internal enum DateTimeKeyPressResult
    {
        /// <summary>
        /// Three outcomes of a date-time key press: Unhandled is 0 and the default, Handled is 1,
        /// and NextField is 2.
        /// </summary>
        Unhandled,
        Handled,
        NextField,
    }
}
namespace C1.Win.DataFilter.View
{
    // ----------------------------------------
    // C1.Win.DataFilter.View.IDataFilterView
    internal interface IDataFilterView
    {
        // ----------------------------------------
        // C1.Win.DataFilter.View.IDataFilterView.ShowHeader{get;set;}
        bool ShowHeader
        {
            // The rest of the view is driven through methods that work by position: AddFilter
            // inserts at a given position, and RemoveFilter and MoveFilter take indices. Callers
            // keep those indices consistent with the view's filter order.
            get;
            set;
        }

        // ----------------------------------------
        // C1.Win.DataFilter.View.IDataFilterView.BeforeTooltipShow
        event System.EventHandler<C1.DataFilter.BeforeTooltipShowEventArgs> BeforeTooltipShow;

        // ----------------------------------------
        // C1.Win.DataFilter.View.IDataFilterView.SetAutoWidthMode(autoWidthMode)
        void SetAutoWidthMode(C1.DataFilter.AutoWidthMode autoWidthMode);

        // ----------------------------------------
        // C1.Win.DataFilter.View.IDataFilterView.SetClearFilterButtonsVisible(visible)
        void SetClearFilterButtonsVisible(bool visible);

        // ----------------------------------------
        // C1.Win.DataFilter.View.IDataFilterView.SetPresenter(DataFilterPresenter)
        void SetPresenter(C1.Win.DataFilter.View.DataFilterPresenter presenter);

        // ----------------------------------------
        // C1.Win.DataFilter.View.IDataFilterView.AddFilter(filter,position)
        void AddFilter(C1.DataFilter.Filter filter, int position);

        // ----------------------------------------
        // C1.Win.DataFilter.View.IDataFilterView.RemoveFilter(index)
        void RemoveFilter(int index);

        // ----------------------------------------
        // C1.Win.DataFilter.View.IDataFilterView.MoveFilter(oldIndex,newIndex)
        void MoveFilter(int oldIndex, int newIndex);

        // ----------------------------------------
        // C1.Win.DataFilter.View.IDataFilterView.ResetFilters()
        void ResetFilters();

        // ----------------------------------------
        // C1.Win.DataFilter.View.IDataFilterView.SetHeaderText(text)
        void SetHeaderText(string text);

        // ----------------------------------------
        // C1.Win.DataFilter.View.IDataFilterView.ApplyStyle(provider,theme)
        void ApplyStyle(C1.Win.C1Themes.BaseThemeProvider provider, bool theme);

    }
    // ----------------------------------------
    // C1.Win.DataFilter.View.IElementWithStyle
    internal interface IElementWithStyle
    {
        // ----------------------------------------
        // C1.Win.DataFilter.View.IElementWithStyle.ApplyStyle(baseTheme)
        void ApplyStyle(C1.Win.C1Themes.BaseTheme baseTheme);

    }
    // ----------------------------------------
    // C1.Win.DataFilter.View.IElementWithTheme
    internal interface IElementWithTheme
    {
        // ----------------------------------------
        // C1.Win.DataFilter.View.IElementWithTheme.ApplyTheme(provider)
        void ApplyTheme(C1.Win.C1Themes.BaseThemeProvider provider);

    }
    // ----------------------------------------
    // C1.Win.DataFilter.View.IFocusContainer
    internal interface IFocusContainer
    {
        // ----------------------------------------
        // C1.Win.DataFilter.View.IFocusContainer.GetFocusableElements()
        System.Collections.Generic.List<C1.Framework.Element> GetFocusableElements();

    }
}
namespace GrapeCity.Common
{
    // ----------------------------------------
    // GrapeCity.Common.ActivationState
    internal enum ActivationState
    {
        /// <summary>
        /// NoLicense is 0, so an ActivationState that has never been assigned reads as NoLicense;
        /// TrialExpired is the last value, 5.
        /// </summary>
        NoLicense,
        InvalidLicense,
        ProductActivated,
        ProductExpired,
        TrialActivated,
        TrialExpired,
    }

    // ----------------------------------------
    // GrapeCity.Common.ILicenseData`1<T>
    internal interface ILicenseData<out T> where T: Product, new()
    {

        // ----------------------------------------
        // GrapeCity.Common.ILicenseData`1.BaseDate{get;}
        System.DateTime BaseDate
        {
            // The out modifier on T lets ILicenseData of a type derived from Product stand where
            // one of the base type is expected. This is allowed because T appears only as the
            // Product getter's result. The new() constraint requires T to have a public
            // parameterless constructor.
            get;
        }

        // ----------------------------------------
        // GrapeCity.Common.ILicenseData`1.Domains{get;}
        string Domains
        {
            get;
        }

        // ----------------------------------------
        // GrapeCity.Common.ILicenseData`1.Edition{get;}
        string Edition
        {
            get;
        }

        // ----------------------------------------
        // GrapeCity.Common.ILicenseData`1.Features{get;}
        string Features
        {
            get;
        }

        // ----------------------------------------
        // GrapeCity.Common.ILicenseData`1.IsRuntime{get;}
        bool IsRuntime
        {
            get;
        }

        // ----------------------------------------
        // GrapeCity.Common.ILicenseData`1.IsValid{get;}
        bool IsValid
        {
            get;
        }

        // ----------------------------------------
        // GrapeCity.Common.ILicenseData`1.LicenseText{get;}
        string LicenseText
        {
            get;
        }

        // ----------------------------------------
        // GrapeCity.Common.ILicenseData`1.MachineName{get;}
        string MachineName
        {
            get;
        }

        // ----------------------------------------
        // GrapeCity.Common.ILicenseData`1.Product{get;}
        T Product
        {
            // The only member typed T, which keeps the interface valid for covariance.
            get;
        }

        // ----------------------------------------
        // GrapeCity.Common.ILicenseData`1.SerialKey{get;}
        string SerialKey
        {
            get;
        }

        // ----------------------------------------
        // GrapeCity.Common.ILicenseData`1.ShouldNag{get;set;}
        bool ShouldNag
        {
            // ShouldNag is the only property with a setter; every other member here is read-only.
            get;
            set;
        }

        // ----------------------------------------
        // GrapeCity.Common.ILicenseData`1.State{get;}
        GrapeCity.Common.ActivationState State
        {
            // State reports an ActivationState. VerifyLicense below returns a state and a license
            // text through out parameters, and any implementation must assign both before it
            // returns.
            get;
        }

        // ----------------------------------------
        // GrapeCity.Common.ILicenseData`1.Trial{get;}
        bool Trial
        {
            get;
        }

        // ----------------------------------------
        // GrapeCity.Common.ILicenseData`1.GetLeftDays()
        int GetLeftDays();

        // ----------------------------------------
        // GrapeCity.Common.ILicenseData`1.VerifyLicense(state,licenseText)
        void VerifyLicense(out GrapeCity.Common.ActivationState state, out string licenseText);

    }
}
namespace GrapeCity.Common.Resources
{
    // ----------------------------------------
    // GrapeCity.Common.Resources.LicenseDialogKind
    internal enum LicenseDialogKind
    {
        /// <summary>
        /// Info is 0 and the default, followed by Warning (1) and Error (2).
        /// </summary>
        Info,
        Warning,
        Error,
    }
    // ----------------------------------------
    // GrapeCity.Common.Resources.LicenseDialogWebLinkTarget
    internal enum LicenseDialogWebLinkTarget
    {
        /// <summary>
        /// None is 0 and the default, and GotoLicenseRenewal is 5; an unset field of this type
        /// names no target.
        /// </summary>
        None,
        GotoWebFAQ,
        GotoWebActivation,
        GotoWebShop,
        GotoHowToActivate,
        GotoLicenseRenewal,
    }
}
