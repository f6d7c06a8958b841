namespace C1.Win.Ribbon
{
    /// <summary>
    /// Described ToolTip Gradient Colors.
    /// </summary>
    /// <seealso cref="StyleConst.TooltipGradient"/>
    /// <seealso cref="StyleFlag.TooltipUseFading"/>
    /// <seealso cref="StyleColor.TooltipBackground"/>
    /// <seealso cref="StyleFlag.TooltipBorder"/>
    /// <seealso cref="StyleFlag.TooltipShadow"/>
    public enum ToolTipGradient
    {
        /// <summary>
        /// No Gradient is visible.
        /// </summary>
        None,
        /// <summary>
        /// Gradient is determined based on ThemeColor set.
        /// </summary>
        Automatic,
        /// <summary>
        /// Silver Gradient is used.
        /// </summary>
        Silver,
        /// <summary>
        /// Blue Gradient is used.
        /// </summary>
        Blue,        
        /// <summary>
        /// Gold Gradient is used.
        /// </summary>
        Gold,        
        /// <summary>
        /// Olive Gradient is used.
        /// </summary>
        Olive,   
        /// <summary>
        /// Vista Gradient is used.
        /// </summary>
        Vista,
    }
}
