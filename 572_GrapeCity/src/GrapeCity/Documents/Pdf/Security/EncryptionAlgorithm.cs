namespace GrapeCity.Documents.Pdf.Security
{
    /// <summary>
    /// Specifies a possible encryption algorithm for PDF file security.
    /// </summary>
    /// <remarks>
    /// <para class="subHeading"><b>Additional information</b></para>
    /// <para>For more details, please refer to Encryption/Decryption in PDF Reference.</para>
    /// </remarks>
    /// <seealso cref="PdfSecurityOptions"/>
    internal enum EncryptionAlgorithm
    {
        /// <summary>
        /// RC4 based encryption algorithm. 
        /// </summary>
        RC4 = 0,
        /// <summary>
        /// AES based encryption algorithm.
        /// </summary>
        AES
    }
}
