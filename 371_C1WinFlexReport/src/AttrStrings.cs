// Written from its callers (the report's objects: BehaviorOptions, CheckMark, FieldBase, Layout, Section, Watermark and
// the others name it in their C1Category/C1Description attributes): the strings class under which the report's
// property categories and descriptions are looked up (C1.Win.Localization's StringsManager reads its ResourceManager and
// UICulture); the report assembly keeps no translations, so the English texts the attributes carry are shown.
using System.Globalization;
using System.Resources;

namespace C1.Win.FlexReport
{
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal static class AttrStrings
    {
        public static ResourceManager ResourceManager { get; set; }

        public static CultureInfo UICulture
        {
            get { return CultureInfo.CurrentUICulture; }
        }
    }
}
