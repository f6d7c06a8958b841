/*
 * Description attribute whose single constructor forwards a key and the description text to the
 * shared base class, together with typeof(DesignStrings).
 */
namespace C1.Win.C1Win7Pack.Localization
{
    [System.AttributeUsage(System.AttributeTargets.All)]
    internal class C1DescriptionAttribute : C1.Win.Localization.C1DescriptionAttribute
    {
        public C1DescriptionAttribute(string key, string description)
            : base(typeof(DesignStrings), key, description)
        {
        }
    }
}
