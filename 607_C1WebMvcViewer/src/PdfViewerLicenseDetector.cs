namespace C1.Web.Mvc.Viewer
{
	using System.ComponentModel;
    using C1.Util.Licensing;


    /// <summary>
    /// Detector used for licensing.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class PdfViewerLicenseDetector : BaseLicenseDetector
	{
		/// <summary>
		/// Creates new instance of license detector.
		/// </summary>
		public PdfViewerLicenseDetector()
		{
		}

        /// <summary>
        /// Gets a value indicating whether the control is BETA.
        /// </summary>
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal override bool IsBeta
        {
            get
            {
                // Always true, so the licensing check treats this viewer as a beta product;
                // returning false makes it apply the non-beta rules.
                return true;
            }
        }
    }
}
