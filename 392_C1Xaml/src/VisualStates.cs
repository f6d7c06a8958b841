// The names of the common visual states, which C1HierarchicalPresenter's states and attributes name; the class stands in
// no part: written from its callers, with the state and group names the other controls' attributes give
// (C1HeaderedContentControl's "Normal", "MouseOver", "Disabled" in "CommonStates").
namespace C1.Xaml
{
    internal static class VisualStates
    {
        internal const string GroupCommon = "CommonStates";
        internal const string StateNormal = "Normal";
        internal const string StateMouseOver = "MouseOver";
        internal const string StateDisabled = "Disabled";
    }
}
