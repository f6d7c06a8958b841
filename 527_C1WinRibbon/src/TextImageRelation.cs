namespace C1.Win.Ribbon
{
    /// <summary>
    /// Specifies how a Text and Image are to be layout when they are displayed in a Ribbon item or a Status item. 
    /// </summary>
    public enum TextImageRelation
    {
        /// <summary>
        /// The <see cref="Text"/> will be placed alongside the <see cref="Image"/> based on the ratio 
        /// according to the width and height of the Image.
        /// </summary>
        Automatic,
        /// <summary>
        /// The <see cref="Text"/> will be placed above the <see cref="Image"/> belonging to CommandItem.
        /// </summary>
        ImageAboveText,
        /// <summary>
        /// The <see cref="Text"/> will be placed beside the <see cref="Image"/> belonging to CommandItem.
        /// </summary>
        ImageBeforeText,
    }
}
