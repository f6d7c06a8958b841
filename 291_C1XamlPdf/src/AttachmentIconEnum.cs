namespace C1.Xaml.Pdf
{
    /// <summary>
    /// An <see cref="Annotation"/> attachment icon.
    /// </summary>
    public enum AttachmentIconEnum
    {
        /// <summary>
        /// As a Paperclip.
        /// </summary>
        Paperclip,

        /// <summary>
        /// As a PushPin.
        /// </summary>
        PushPin,

        /// <summary>
        /// As a Tag.
        /// </summary>
        Tag,

        /// <summary>
        /// As a Graph.
        /// </summary>
        Graph
    }
}
