namespace C1.Util.Licensing
{
    using System.ComponentModel;
    /// <summary>
    /// This class contains the identification of the product.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
    internal static class ProductInfo
    {
        /// <summary>
        /// The NameSpace of the product.
        /// </summary>
        public const string AssemblyName = @"C1.Win.C1BarCode";
        /// <summary>
        /// The Title of the product.
        /// </summary>
        public const string ProductDisplayName = @"BarCode for .NET";
    }
    /// <summary>
    /// This class contains the version number of the product
    /// </summary>
    internal static class VersionInfo
    {
        private const string _buildFillerString = @".20203.457";
        private const string _versionFillerString = @"2.0";
        /// <summary>
        /// Both versions join the version and build parts, giving "2.0.20203.457".
        /// </summary>
        internal const string FullVersion = _versionFillerString + _buildFillerString;
        internal const string FileVersion = _versionFillerString + _buildFillerString;
    }
}
