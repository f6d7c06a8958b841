/*
 * Category attribute for this pack's designer metadata. Both constructors pass
 * typeof(DesignStrings) to the shared base class, together with the category name and, in the
 * second constructor, a key.
 */
namespace C1.Win.C1Win7Pack.Localization
{
    [System.AttributeUsage(System.AttributeTargets.All)]
    internal class C1CategoryAttribute : C1.Win.Localization.C1CategoryAttribute
    {
        public C1CategoryAttribute(string categoryName)
            : base(typeof(DesignStrings), categoryName)
        {
        }

        public C1CategoryAttribute(string key, string categoryName)
            : base(typeof(DesignStrings), key, categoryName)
        {
        }
    }
}
