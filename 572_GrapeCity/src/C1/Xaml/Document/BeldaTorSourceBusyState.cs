namespace C1.Xaml.Document
{
    /// <summary>
    /// Defines the <see cref="BeldaTorSource"/> busy state.
    /// </summary>
    public enum BeldaTorSourceBusyState
    {
        /// <summary>
        /// Indicates the <see cref="BeldaTorSource"/> is not busy.
        /// </summary>
        Ready,

        /// <summary>
        /// Indicates the <see cref="BeldaTorSource"/> is generating a document.
        /// </summary>
        Generating,

        /// <summary>
        /// Indicates the <see cref="BeldaTorSource"/> is exporting a document.
        /// </summary>
        Exporting,

        /// <summary>
        /// Indicates the <see cref="BeldaTorSource"/> is sending data to the printer.
        /// </summary>
        Printing
    }
}
