// The localized category and description attributes under this assembly's localization namespace, which the report's
// classes name: 122's shared attributes (linked into this project) under the names these files use.
namespace Metafile.Util.Localization
{
    internal class C1CategoryAttribute : C1.Util.Localization.C1CategoryAttribute
    {
        public C1CategoryAttribute(string name) : base(name) { }
    }

    internal class C1DescriptionAttribute : C1.Util.Localization.C1DescriptionAttribute
    {
        public C1DescriptionAttribute(string key) : base(key) { }
        public C1DescriptionAttribute(string key, string description) : base(key, description) { }
    }
}
