namespace C1.TorveRex
{
    /// <summary>
    /// Specifies the look of an attachment icon.
    /// </summary>
    public enum AttachmentIconEnum
    {
        /// <summary>
        /// A paper clip.
        /// </summary>
        Paperclip = 0,

        /// <summary>
        /// A pin.
        /// </summary>
        PushPin = 1,

        /// <summary>
        /// A tag.
        /// </summary>
        Tag = 2,

        /// <summary>
        /// A graph.
        /// </summary>
        Graph = 3,
    }
}
