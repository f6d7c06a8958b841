namespace C1.Win.Ribbon
{
    /// <summary>
    /// Specifies that the <see cref="C1Ribbon"/> can support sizing.
    /// </summary>
    public enum SupportedGroupSizing
    {
        /// <summary>
        /// The group can take any reduced state of small or iconic. The groups with this style will have
        /// three states of "Text + Small Images", "Small Images Only", "Large Images Only".
        /// The group size states are shown in the state order of Large Images, Small Images and Text. 
        /// The default mode.
        /// </summary>
        Any,
        /// <summary>
        /// The group can take any reduced state of small or iconic. The groups with this style will have
        /// four states of "Large Images + Text", "Text + Small Images", "Small Images Only", 
        /// "Large Images Only". The group size states are shown in the state order of Large Images + Text, 
        /// Text + Small Images, Small Images and Text. It is recommended for all groups to use this style.
        /// </summary>
        TextAlwaysVisible,
        /// <summary>
        /// The group can take either large images + text, or large image iconic state. This style 
        /// is typically reserved for primary commands which are absolutely critical to the overall experience 
        /// of the product. Note that, because priority is derived from the spatial position of the 
        /// header, "Large Images + Text" is never used if higher priority groups are using the 
        /// "FontAlwaysInline" style.
        /// </summary>
        LargeImageOnly,
    }

}
