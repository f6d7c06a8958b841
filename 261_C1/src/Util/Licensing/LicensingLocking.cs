namespace C1.Util.Licensing
{
    /// <summary>
    /// Attribute used to specify product support URLs.
    /// </summary>
    /// <remarks>
    /// urlWhatsNew: page describing what is new in the product;
    /// urlFree: page for the free edition of the product;
    /// urlPurchase: page for purchasing the product.
    /// </remarks>
    [System.Obsolete("This is no longer used, just remove it.", true)]
    [System.AttributeUsage(System.AttributeTargets.Assembly | System.AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
    internal class C1ProductSupportAttribute : System.Attribute
    {
        /// <summary>
        /// The fields are never read by these attribute classes; with error-level Obsolete, any use
        /// of the attribute fails to compile.
        /// </summary>
        internal readonly string urlWhatsNew;
        internal readonly string urlFree;
        internal readonly string urlPurchase;

        public C1ProductSupportAttribute(string whatsNew, string free, string purchase)
        {
            // A null or empty argument is stored as string.Empty, so each field is never null and
            // holds either the given text or an empty string.
            urlWhatsNew = string.IsNullOrEmpty(whatsNew) ? string.Empty : whatsNew;
            urlFree = string.IsNullOrEmpty(free) ? string.Empty : free;
            urlPurchase = string.IsNullOrEmpty(purchase) ? string.Empty : purchase;
        }
    }

    /// <summary>
    /// Attribute used to specify Studio key info.
    /// </summary>
    /// <remarks>
    /// This attribute has been deprecated.
    /// Use <see cref="C1ProductInfoAttribute"/> instead.
    /// </remarks>
    [System.Obsolete("Replace with a C1ProductInfoAttribute.", true)]
    [System.AttributeUsage(System.AttributeTargets.Assembly | System.AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
    internal class ZenleRenKeyAttribute : C1ProductInfoAttribute
    {
        /// <summary>
        /// Passes null as the product code, so only the key reaches the base attribute.
        /// </summary>
        public ZenleRenKeyAttribute(string key)
            : base(null, key)
        {
        }
    }

    /// <summary>
    /// Attribute used to specify product extra info.
    /// </summary>
    /// <remarks>
    /// This attribute has been deprecated.
    /// Use <see cref="C1ProductInfoAttribute"/> instead.
    /// </remarks>
    [System.Obsolete("Replace with a C1ProductInfoAttribute.", true)]
    [System.AttributeUsage(System.AttributeTargets.Assembly | System.AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
    internal class C1ProductExtraCodeAttribute : C1ProductInfoAttribute
    {
        /// <summary>
        /// Both arguments go unchanged to the base constructor in the same order.
        /// </summary>
        public C1ProductExtraCodeAttribute(string productCode, string key) : base(productCode, key) { }
    }
}
