// Written from the callers (443's PdfFilter names properties' category and description by key alone; BarcodeOptions and
// EllipsePartShape pass the strings class, key and English text): the library's localized property attributes, looked
// up under AttrStrings through 266's C1.Win.Localization attributes. The library's own, internal; 266's C1.Win
// attributes bind to 266's design strings and are not visible here.
using System;

namespace C1.Win.BeldaTor
{
    [AttributeUsage(AttributeTargets.All)]
    internal sealed class C1CategoryAttribute : C1.Win.Localization.C1CategoryAttribute
    {
        /// <summary>A key "Category.Name": the English category is the part after the dot.</summary>
        public C1CategoryAttribute(string key)
            : base(typeof(AttrStrings), key, key.Substring(key.LastIndexOf('.') + 1))
        {
        }

        public C1CategoryAttribute(Type stringsType, string categoryName)
            : base(stringsType, categoryName)
        {
        }
    }

    [AttributeUsage(AttributeTargets.All)]
    internal sealed class C1DescriptionAttribute : C1.Win.Localization.C1DescriptionAttribute
    {
        /// <summary>A description known by its key alone: the key stands for the text until a translation is found.</summary>
        public C1DescriptionAttribute(string key)
            : base(typeof(AttrStrings), key, key)
        {
        }

        public C1DescriptionAttribute(Type stringsType, string key, string description)
            : base(stringsType, key, description)
        {
        }
    }
}
