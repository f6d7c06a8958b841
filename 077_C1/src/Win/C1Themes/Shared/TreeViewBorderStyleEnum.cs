namespace C1.Win.C1Themes.Shared
{
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum TreeViewBorderStyleEnum : int
    {
        /// <summary>
        /// ColumnsHeaderOnly at 0 is the default, not None.
        /// </summary>
        ColumnsHeaderOnly = 0,
        None = 1,
        ColumnsLineOnly = 2,
        Full = 3,
    }
}
