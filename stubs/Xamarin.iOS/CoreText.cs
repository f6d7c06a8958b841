// Stand-in for Xamarin.iOS's CoreText: the font traits and descriptor keys that the iOS parts name, and an empty
// CoreMedia (its namespace is imported, none of its types called).
using System;
using Foundation;

namespace CoreText
{
    [Flags]
    public enum CTFontSymbolicTraits : uint { None = 0, Italic = 1, Bold = 2 }

    public static class CTFontDescriptorAttributeKey
    {
        public static readonly NSString FamilyName = new NSString("NSFontFamilyAttribute");
        public static readonly NSString Traits = new NSString("NSCTFontTraitsAttribute");
    }

    public static class CTFontTraitKey
    {
        public static readonly NSString Symbolic = new NSString("NSCTFontSymbolicTrait");
    }
}

namespace CoreMedia
{
    /// <summary>Placeholder: makes the imported namespace exist.</summary>
    public static class CoreMediaNamespace { }
}
