// Written from their callers (464's popup, numeric box and multi-select, 171's tag editor): the enums of
// C1.WPF.Input that stand in no C1.WPF.Input part. Anchor, RangeValidationMode and SelectOnFocusCondition carry the
// members C1.WPF.4 (618_C1WPF/src/Enums.cs) gives them
// (the range validation only the two modes the numeric box reads).
using System;

namespace C1.WPF.Input
{
    /// <summary>The corner (or centre) of an element that a popup is placed against.</summary>
    public enum Anchor
    {
        TopLeft = 0,
        TopRight = 1,
        BottomLeft = 2,
        BottomRight = 3,
        Center = 4,
    }

    /// <summary>When a numeric box brings its value into its range.</summary>
    public enum RangeValidationMode
    {
        OnLostFocus,
        OnTextModification,
    }

    /// <summary>When a text box selects its text on getting the focus.</summary>
    public enum SelectOnFocusCondition
    {
        Never = 0,
        Always = 1,
        OnDefaultSelection = 2,
    }

    /// <summary>How a tag editor or multi-select shows the chosen items: as tags or as plain text.</summary>
    public enum DisplayMode
    {
        Tag,
        Text,
    }

    /// <summary>How the typed text is matched against the items' text.</summary>
    public enum SuggestMode
    {
        None,
        Contains,
        StartsWith,
    }

    /// <summary>What the auto-completion does with a match: list it, append its rest, or both.</summary>
    [Flags]
    public enum AutoCompleteMode
    {
        None = 0,
        Suggest = 1,
        Append = 2,
        SuggestAppend = Suggest | Append,
    }

    /// <summary>A pending select-all or unselect-all of a multi-select, applied once its items are loaded.</summary>
    internal enum SelectedState
    {
        None,
        SelectedAll,
        UnSelectedAll,
    }
}
