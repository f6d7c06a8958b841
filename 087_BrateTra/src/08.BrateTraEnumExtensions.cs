/// <summary>
/// Answers yes/no questions about a CellFlags value through Enum.HasFlag, which is true when every
/// bit of the tested flag is set in the value; the methods are independent and share no state.
/// </summary>
internal static class CellFlagExtensions
{
    public static bool IsVisible(this CellFlags a) =>
        a.HasFlag(CellFlags.Visible);

    public static bool IsReadOnly(this CellFlags a) =>
        a.HasFlag(CellFlags.ReadOnly);

    public static bool IsFixed(this CellFlags a) =>
        a.HasFlag(CellFlags.Fixed);

    public static bool IsSelected(this CellFlags a) =>
        a.HasFlag(CellFlags.Selected);

    /// <summary>
    /// Requires Movable set with ReadOnly and Visible clear; no other flag is checked, so
    /// Movable|Sortable still returns true.
    /// </summary>
    public static bool IsMovableOnly(this CellFlags a) =>
        a.HasFlag(CellFlags.Movable) &&
        !a.HasFlag(CellFlags.ReadOnly) &&
        !a.HasFlag(CellFlags.Visible);

    public static bool IsSortableOnly(this CellFlags a) =>
        a.HasFlag(CellFlags.Sortable) &&
        !a.HasFlag(CellFlags.ReadOnly) &&
        !a.HasFlag(CellFlags.Fixed);

    /// <summary>
    /// Same pattern: Frozen set, Selected and Visible clear, all other flags ignored.
    /// </summary>
    public static bool IsFrozenOnly(this CellFlags a) =>
        a.HasFlag(CellFlags.Frozen) &&
        !a.HasFlag(CellFlags.Selected) &&
        !a.HasFlag(CellFlags.Visible);

    public static bool IsResizableOnly(this CellFlags a) =>
        a.HasFlag(CellFlags.Resizable) &&
        !a.HasFlag(CellFlags.Selected) &&
        !a.HasFlag(CellFlags.Fixed);

    /// <summary>
    /// Either flag is enough; a value carrying both also returns true.
    /// </summary>
    public static bool IsMovableOrFrozen(this CellFlags a) =>
        a.HasFlag(CellFlags.Movable) ||
        a.HasFlag(CellFlags.Frozen);

    public static bool IsMovableOrSortable(this CellFlags a) =>
        a.HasFlag(CellFlags.Movable) ||
        a.HasFlag(CellFlags.Sortable);

    public static bool IsSortableOrResizable(this CellFlags a) =>
        a.HasFlag(CellFlags.Sortable) ||
        a.HasFlag(CellFlags.Resizable);

    public static bool IsFrozenOrResizable(this CellFlags a) =>
        a.HasFlag(CellFlags.Frozen) ||
        a.HasFlag(CellFlags.Resizable);
}
