// Written from their callers (184's C1TabControl, C1TabItem, tab item border and presenter): the enums of the tab
// control that stand in no C1.WPF.TabControl part, with the members C1.WPF.4 (618_C1WPF/src/Enums.cs) gives them
// and those the tab control's code adds (TabItemClose; Unset and Unloaded).
namespace C1.WPF.TabControl
{
    /// <summary>Where a tab item shows its close button.</summary>
    public enum C1TabItemCloseOptions
    {
        None = 0,
        InEachTab = 1,
        GlobalClose = 2,
        TabItemClose = 3,
    }

    /// <summary>The outline of a tab header.</summary>
    public enum C1TabItemShape
    {
        Rectangle = 0,
        Rounded = 1,
        Sloped = 2,
        Ribbon = 3,
    }

    /// <summary>Which way the tab headers overlap.</summary>
    public enum C1TabPanelOverlapDirection
    {
        Right = 1,
        Left = 2,
        RightLeftFromSelected = 3,
    }

    /// <summary>What becomes of the content of the tabs that are not selected.</summary>
    public enum UnselectedContentMode
    {
        Unset = 0,
        Default = 1,
        OutsideVisualTree = 2,
        Unloaded = 3,
    }

    /// <summary>Whether a tab is pinned.</summary>
    public enum PinMode
    {
        Unpinned = 0,
        Pinned = 1,
    }
}
