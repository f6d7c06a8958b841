// Written for the build from its callers (MethodBox's visual state attributes): the names of the common and focus
// visual states, which stand in no C1.WPF part (UWP's 392_C1Xaml holds the common ones for C1.Xaml), as the grid's
// own attributes name them ("Normal", "MouseOver", "Disabled" in "CommonStates"; "Focused", "Unfocused" in
// "FocusStates").
namespace C1.WPF.Extended
{
    internal static class VisualStates
    {
        internal const string GroupCommon = "CommonStates";
        internal const string StateNormal = "Normal";
        internal const string StateMouseOver = "MouseOver";
        internal const string StateDisabled = "Disabled";
        internal const string GroupFocus = "FocusStates";
        internal const string StateFocused = "Focused";
        internal const string StateUnfocused = "Unfocused";
    }
}
