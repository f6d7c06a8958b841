namespace C1.TorveRex
{
    /// <summary>
    /// Specifies cryptographic scheme.
    /// </summary>
    public enum PdfEncryptionType
    {
        /// <summary>
        /// Permission to open documnet not granted; Permission to change permissions 
        /// or encryption forbidden.
        /// </summary>
        NotPermit = 0,

        /// <summary>
        /// 40 bit Acrobat 3.x encryption
        /// </summary>
        Standard40 = 2,

        /// <summary>
        /// 128 bit Acrobat 5.x encryption
        /// </summary>
        Standard128 = 3,

        /// <summary>
        /// 128 bit Acrobat 7.x encryption
        /// </summary>
        Aes128 = 4,
    }
}
