namespace C1.Framework
{
    /// <summary>
    /// Indicates how to align a drop down, which is positioned relative to its owner.
    /// </summary>
    public enum DropDownAlignment
    {
        /// <summary>
        /// <para>Owner-specific default value. Depending of owner decides how to align
        /// its drop down. E.g. <see cref="C1.Win.ElementStyle"/> pops its drop down
        /// up (which is useful for drop downs which are positioned under their owner)
        /// or left (which is useful for drop down which are located in a toolbar item).</para>
        /// </summary>
        Default = 0,
        /// <summary>
        /// Left alignment of the drop down relative to its owner.
        /// </summary>
        Left = 1,
        /// <summary>
        /// Central alignment of the drop down relative to its owner.
        /// </summary>
        Center = 2,
        /// <summary>
        /// Right alignment of the drop down relative to its owner.
        /// </summary>
        Right = 3,
    }
}
