namespace C1.TorveRex
{
    /// <summary>
    /// Specifies the check style of the checkbox in check state.
    /// </summary>
    public enum CheckmarkType
    {
        // Summary:
        //     Default
        Default = 0,
        //
        // Summary:
        //      Check
        Check = 1,
        //
        // Summary:
        //     Circle
        Circle = 2,
        //
        // Summary:
        //     Cross
        Cross = 3,
        //
        // Summary:
        //     Diamond
        Diamond = 4,
        //
        // Summary:
        //     Square
        Square = 5,
        //
        // Summary:
        //     Star
        Star = 6
    }
}
