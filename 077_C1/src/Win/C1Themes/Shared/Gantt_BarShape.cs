namespace C1.Win.C1Themes.Shared
{
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum Gantt_BarShape : int
    {
        /// <summary>
        /// None at 0 means no bar is drawn.
        /// </summary>
        None = 0,
        ThickBar = 1,
        TopBar = 2,
        MiddleBar = 3,
        BottomBar = 4,
        TopLine = 5,
        MiddleLine = 6,
        BottomLine = 7,
        Frame = 8,
        HalfFrame = 9,
    }
}
