namespace C1.Win.SuperTooltip
{
    /// <summary>
    /// Defines the type of gradients to be used in painting the SuperTooltip background.
    /// </summary>
    public enum BackgroundGradient
    {
        /// <summary>
        /// Do not draw a gradient over the background.
        /// </summary>
        None,
        /// <summary>
        /// Automatically determines the gradient based on the current system theme.
        /// </summary>
        Automatic,

        //Provide Predefined BackgroundGradient types:
        /// <summary>
        /// Specifies Silver type BackgroundGradient.
        /// </summary>
        Silver,
        /// <summary>
        /// Specifies Blue type BackgroundGradient.
        /// </summary>
        Blue,
        /// <summary>
        /// Specifies Gold type BackgroundGradient.
        /// </summary>
        Gold,
        /// <summary>
        /// Specifies Olive type BackgroundGradient
        /// </summary>
        Olive,
        /// <summary>
        /// Specifies Vista type BackgroundGradient.
        /// </summary>
        Vista
    }
}
