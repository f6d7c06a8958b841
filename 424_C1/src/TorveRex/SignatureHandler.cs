namespace C1.TorveRex
{
    /// <summary>
    /// Specifies signing handler.
    /// </summary>
    public enum SignatureHandler
    {
        /// <summary>
        /// Standard security handler
        /// </summary>
        PPKMS = 0,

        /// <summary>
        /// PPK Lite
        /// </summary>
        PPKLite = 1
    }
}
