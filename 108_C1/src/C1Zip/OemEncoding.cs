namespace C1.C1Zip
{
	using System.Text;
	using System.Globalization;

    /// <summary>
    /// Static class that determines the <see cref="T:System.Text.Encoding"/> used
    /// to convert zip comments between strings and byte arrays.
    /// </summary>
	internal class OemEncoding
    {
        #region ** fields

        /// <summary>
        /// Cached on first use; later changes to the current culture do not change it.
        /// </summary>
        private	static Encoding encoding;

        #endregion, fields

        #region ** constructor / initialization

		private OemEncoding()
        {
		}

        #endregion, constructor / initialization

        #region ** methods is/get/set

        /// <summary>
        /// Gets the OEM encoding of the current culture, or the system default
        /// encoding if the OEM encoding is not available.
        /// </summary>
        internal static Encoding GetOemEncoding()
        {
			// Decided once per process, so comments are written and read with the same encoding.
			if (encoding == null)
			{
				// default: system code page
				encoding = System.Text.Encoding.Default;
	
				// OEM code page: may be better for non-Anglo cultures 
				try
				{
					// If the culture's OEM code page has no encoding available, the system default
					// chosen above is kept.
					int oemCodePage = CultureInfo.CurrentCulture.TextInfo.OEMCodePage;
					encoding = System.Text.Encoding.GetEncoding(oemCodePage);
				}
				catch
				{
					// keep the default encoding
				}
			}

			return encoding;
		}

        #endregion, methods is/has/get/set

    }
}
