/*
 * Common base for the reader's font objects. It holds the font dictionary and its /BaseFont name,
 * picks the concrete class from /Subtype, and derives family, weight, stretch and italic
 * attributes from the descriptor and the base font name. A static constructor fills, once, a list
 * of style hints and two tables of installed family names read through DirectWrite.
 * GetFontAttributes uses those tables to map a font name taken from /BaseFont onto an installed
 * family.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using C1.Util.DX.DirectWrite;
using DWriteFactory = C1.Util.DX.DirectWrite.Factory;

namespace C1.Xaml.Pdf.Reader.Font
{
    internal abstract class FontBase
    {
        public PdfObject PdfObject;
        public string BaseFont;

        public abstract FontAttributes GetAttributes();

        /// <summary>
        /// Substrings searched for, case-sensitively, in the style part of a base font name, each
        /// paired with the attribute it sets.
        /// </summary>
        private static readonly List<FontStyleAbbreviation> s_StyleAbbreviations = new List<FontStyleAbbreviation>();
        /// <summary>
        /// Installed family names, matched without regard to case.
        /// </summary>
        private static readonly Dictionary<string, bool> s_KnownFonts = new Dictionary<string, bool>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Maps a family name with its spaces removed back to the real name, so a run-together name
        /// can still find its family.
        /// </summary>
        private static readonly Dictionary<string, string> s_KnownFontsNoSpaces = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        static FontBase()
        {
            s_StyleAbbreviations.Add(new FontStyleAbbreviation("Bold", PdfFontWeight.Bold));
            s_StyleAbbreviations.Add(new FontStyleAbbreviation("Gras", PdfFontWeight.Bold));
            s_StyleAbbreviations.Add(new FontStyleAbbreviation("-Bd", PdfFontWeight.Bold));
            s_StyleAbbreviations.Add(new FontStyleAbbreviation("It", null, null, true));
            s_StyleAbbreviations.Add(new FontStyleAbbreviation("Ob", null, null, true));

            // Get system fonts, to try to match family name when parsing PDF FontDescriptor (to ensure correct font when rendering back to .pdf)
            try
            {
                // Any exception in this block is caught and ignored, so the tables may end up
                // empty or partly filled, and matching then simply finds fewer fonts.
                using (var factory = DWriteFactory.Create(FactoryType.Shared))
                using (var collection = factory.GetSystemFontCollection(checkForUpdates: false))
                {
                    var count = collection.GetFontFamilyCount();
                    for (var i = 0; i < count; i++)
                    {
                        using (var family = collection.GetFontFamily(i))
                        using (var names = family.GetFamilyNames())
                        {
                            int index;
                            // Prefers the family name localized for the current culture and falls
                            // back to the en-us name.
                            if (!names.FindLocaleName(CultureInfo.CurrentCulture.Name, out index))
                            {
                                names.FindLocaleName("en-us", out index);
                            }
                            var s = names.GetString(index);
                            // A name that repeats across families just overwrites the same key.
                            s_KnownFonts[s]                          = true;
                            s_KnownFontsNoSpaces[s.Replace(" ", "")] = s; // e.g. ArialMT -> Arial MT
                        }
                    }
                }
            }
            catch
            {
                // Fails in UWP simulator
            }
        }

        /// <summary>
        /// One style hint; a null field means the hint leaves that attribute alone.
        /// </summary>
        private class FontStyleAbbreviation
        {
            public string Name;
            public PdfFontWeight? Weight;
            public PdfFontStretch? Stretch;
            public bool? Italic;

            public FontStyleAbbreviation(string name, PdfFontWeight? weight, PdfFontStretch? stretch = null, bool? italic = null)
            {
                Name = name;
                Weight = weight;
                Stretch = stretch;
                Italic = italic;
            }
        }


        /// <summary>
        /// BaseFont may come back null or empty, and GetFontAttributes then returns the
        /// descriptor's attributes without parsing a name.
        /// </summary>
        public FontBase(PdfObject pdfObject)
        {
            PdfObject = pdfObject;
            BaseFont = pdfObject.GetString("/BaseFont");
        }

        /// <summary>
        /// Horizontal writing by default; subclasses may override this.
        /// </summary>
        public virtual bool Vertical
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Try to complement FontDescriptor with FamilyName, Style, Stretch, Weight from BaseFont
        /// </summary>
        public static FontAttributes GetFontAttributes(string baseFont, FontDescriptor fontDescriptor)
        {
            // Descriptor values always win, and the base font name only fills gaps. When the
            // descriptor already gives a family and all three style attributes, the name is not
            // parsed at all.
            var attributes = fontDescriptor != null ? fontDescriptor.GetFontAttributes() : new FontAttributes();
            if (!string.IsNullOrEmpty(attributes.FamilyName) && attributes.Italic.HasValue && attributes.Stretch.HasValue && attributes.Weight.HasValue)
            {
                return attributes;
            }
            if (string.IsNullOrEmpty(baseFont))
            {
                return attributes;
            }
            // A subset tag ends at '+', so everything up to and including it is dropped; a leading
            // slash is removed only when there is no '+'.
            var plus = baseFont.IndexOf('+');
            if (plus >= 0)
            {
                baseFont = baseFont.Substring(plus + 1);
            }
            else if (baseFont.StartsWith("/"))
            {
                baseFont = baseFont.Substring(1);
            }
            int i = 0;
            // The family part is the leading run of letters and digits, and the rest holds style
            // hints. For ABCDEF+Arial-BoldItalic this gives the family Arial; Bold sets the weight
            // and It sets italic, while stretch stays unset because no hint sets one.
            while (i < baseFont.Length && (char.IsLetterOrDigit(baseFont[i])))
            {
                i++;
            }
            if (i < baseFont.Length)
            {
                var rest = baseFont.Substring(i);
                baseFont = baseFont.Substring(0, i);

                if (!attributes.Italic.HasValue || !attributes.Stretch.HasValue || !attributes.Weight.HasValue)
                {
                    foreach (var abbrev in s_StyleAbbreviations)
                    {
                        // Every matching hint is applied, but a hint never overwrites an attribute
                        // that is already set.
                        if (rest.Contains(abbrev.Name))
                        {
                            if (abbrev.Italic.HasValue && !attributes.Italic.HasValue)
                            {
                                attributes.Italic = abbrev.Italic;
                            }
                            if (abbrev.Stretch.HasValue && !attributes.Stretch.HasValue)
                            {
                                attributes.Stretch = abbrev.Stretch;
                            }
                            if (abbrev.Weight.HasValue && !attributes.Weight.HasValue)
                            {
                                attributes.Weight = abbrev.Weight;
                            }
                        }
                    }
                }
            }

            // Only a family name taken from the base font goes on to system-font matching; a name
            // from the descriptor stops after the two substitutions below.
            var noFamilyName = string.IsNullOrEmpty(attributes.FamilyName);
            if (noFamilyName)
            {
                attributes.FamilyName = baseFont;
            }
            // Times and Helvetica are replaced by common system families and returned at once,
            // whatever their source.
            if (string.Compare(attributes.FamilyName, "Times", true) == 0)
            {
                attributes.FamilyName = "Times New Roman";
                return attributes;
            }
            if (string.Compare(attributes.FamilyName, "Helvetica", true) == 0)
            {
                attributes.FamilyName = "Arial";
                return attributes;
            }
            if (!noFamilyName)
            {
                return attributes;
            }
            // Try to match with system font
            bool persist;
            string font;
            // Tries a case-insensitive exact match against installed families first, then the
            // space-free form, then a substring search.
            if (s_KnownFonts.TryGetValue(attributes.FamilyName, out persist))
            {
                return attributes;
            }
            if (s_KnownFontsNoSpaces.TryGetValue(attributes.FamilyName, out font))
            {
                // e.g ArialMT -> Arial MT
                attributes.FamilyName = font;
                return attributes;
            }
            // Guess font using substring compare
            foreach (var item in s_KnownFonts)
            {
                var key = item.Key;
                if (!string.IsNullOrWhiteSpace(key))
                {
                    if (attributes.FamilyName.IndexOf(key, StringComparison.OrdinalIgnoreCase) >= 0 || key.IndexOf(attributes.FamilyName, StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        attributes.FamilyName = key;
                        return attributes;
                    }

                    var keyNoSpace = key.Replace(" ", "");
                    if (attributes.FamilyName.IndexOf(keyNoSpace, StringComparison.OrdinalIgnoreCase) >= 0 || keyNoSpace.IndexOf(attributes.FamilyName, StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        attributes.FamilyName = key;
                        return attributes;
                    }
                }
            }
            return attributes;
        }

        /// <summary>
        /// Picks the font class from /Subtype; a missing or unlisted subtype throws
        /// NotImplementedException.
        /// </summary>
        public static FontBase CreateFont(PdfObject pdfObject)
        {
            var subtype = pdfObject.GetString("/Subtype");

            switch (subtype)
            {
                case "/Type1":
                    return new Type1Font(pdfObject);
                case "/MMType1":
                    return new MMType1Font(pdfObject);
                case "/TrueType":
                    return new TrueTypeFont(pdfObject);
                case "/Type0":
                    return new Type0Font(pdfObject);
                case "/CIDFontType0":
                    return new CIDFontType0(pdfObject);
                case "/CIDFontType2":
                    return new CIDFontType2(pdfObject);
                case "/Type3":
                    return new Type3Font(pdfObject);
                default:
                    throw new NotImplementedException();
            }
        }

        public abstract string GetString(byte[] str);
        public abstract void MeasureString(byte[] str, out double width, out int charCount, out int spaceCount);
    }
}
