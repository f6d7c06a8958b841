/*
 * Resolves a requested family, weight, stretch and italic flag to a font loaded from the system
 * font collection through DirectWrite. GetSystemFont first strips a recognised suffix such as
 * Narrow or Black from the family name and turns it into a stretch or weight. GetSystemFont2 then
 * finds a matching family, picks the first matching face, and copies its single font file into
 * memory for Font.FromArray. If that produces nothing, the names in
 * DefaultSystemFontProvider.s_RenderFontNames are tried in order with the same style. The factory
 * and collection are created once in the constructor, shared by all lookups, and released by
 * Dispose.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using C1.Util.DX.DirectWrite;
using GrapeCity.Documents.Pdf.Text;
using SysEnc = System.Text.Encoding;
using SysDI = System.Drawing.Imaging;
using Font = GrapeCity.Documents.Text.Font;
using FontWeight = GrapeCity.Documents.Pdf.Text.FontWeight;
using FontStretch = GrapeCity.Documents.Pdf.Text.FontStretch;
using FontStyle = C1.Util.DX.DirectWrite.FontStyle;
using FontFamily = C1.Util.DX.DirectWrite.FontFamily;

namespace GrapeCity.Documents.Pdf.Util
{
    internal class DWSystemFontProvider : IDisposable, ISystemFontProvider
    {
        /// <summary>
        /// Both live from the constructor until Dispose, which sets them to null.
        /// </summary>
        private C1.Util.DX.DirectWrite.Factory _factory;
        private FontCollection _systemFontCollection;

        /// <summary>
        /// One name-suffix rule: the text to look for in a family name and the weight and/or
        /// stretch it implies; a null property leaves the requested value unchanged.
        /// </summary>
        class FontSuffix
        {
            public string Alias;
            public FontWeight? Weight;
            public FontStretch? Stretch;
        }

        /// <summary>
        /// Maps this library's weights onto DirectWrite weights, with DemiBold becoming SemiBold;
        /// the indexer in GetSystemFont2 throws KeyNotFoundException for any weight not listed
        /// here.
        /// </summary>
        private static readonly Dictionary<FontWeight, C1.Util.DX.DirectWrite.FontWeight> s_FontWeight = new Dictionary<FontWeight, C1.Util.DX.DirectWrite.FontWeight>()
        {
            { FontWeight.Black, C1.Util.DX.DirectWrite.FontWeight.Black },
            { FontWeight.Bold, C1.Util.DX.DirectWrite.FontWeight.Bold },
            { FontWeight.DemiBold, C1.Util.DX.DirectWrite.FontWeight.SemiBold },
            { FontWeight.ExtraBold, C1.Util.DX.DirectWrite.FontWeight.ExtraBold },
            { FontWeight.Light, C1.Util.DX.DirectWrite.FontWeight.Light },
            { FontWeight.Medium, C1.Util.DX.DirectWrite.FontWeight.Medium },
            { FontWeight.Normal, C1.Util.DX.DirectWrite.FontWeight.Normal },
            { FontWeight.Thin, C1.Util.DX.DirectWrite.FontWeight.Thin },
            { FontWeight.ExtraLight, C1.Util.DX.DirectWrite.FontWeight.ExtraLight },
        };

        private static readonly Dictionary<FontStretch, C1.Util.DX.DirectWrite.FontStretch> s_FontStretch = new Dictionary<FontStretch, C1.Util.DX.DirectWrite.FontStretch>()
        {
            { FontStretch.Condensed, C1.Util.DX.DirectWrite.FontStretch.Condensed },
            { FontStretch.Expanded, C1.Util.DX.DirectWrite.FontStretch.Expanded },
            { FontStretch.ExtraCondensed, C1.Util.DX.DirectWrite.FontStretch.ExtraCondensed },
            { FontStretch.ExtraExpanded, C1.Util.DX.DirectWrite.FontStretch.ExtraExpanded },
            { FontStretch.Normal, C1.Util.DX.DirectWrite.FontStretch.Normal },
            { FontStretch.SemiCondensed, C1.Util.DX.DirectWrite.FontStretch.SemiCondensed },
            { FontStretch.SemiExpanded, C1.Util.DX.DirectWrite.FontStretch.SemiExpanded },
            { FontStretch.UltraCondensed, C1.Util.DX.DirectWrite.FontStretch.UltraCondensed },
            { FontStretch.UltraExpanded, C1.Util.DX.DirectWrite.FontStretch.UltraExpanded },
        };

        /// <summary>
        /// Checked in array order, and the first alias found anywhere in the name wins; Condenced
        /// and Narrow both map to Condensed stretch.
        /// </summary>
        private static readonly FontSuffix[] s_FontSuffixAliases = new[]
        {
            new FontSuffix()
            {
                Alias = " Condenced",
                Stretch = FontStretch.Condensed
            },
            new FontSuffix()
            {
                Alias = " Narrow",
                Stretch = FontStretch.Condensed
            },
            new FontSuffix()
            {
                Alias = " Black",
                Weight = FontWeight.Black
            }
        };

        public DWSystemFontProvider()
        {
            // The system collection is taken as it stands now, without asking DirectWrite to check
            // for newly installed fonts.
            _factory = C1.Util.DX.DirectWrite.Factory.Create(FactoryType.Shared);
            _systemFontCollection = _factory.GetSystemFontCollection(checkForUpdates: false);
        }

        private FontFamily? FindFontFamily(string fontFamily)
        {
            // An exact family-name lookup is tried first; the scan below is a looser fallback.
            if (_systemFontCollection.FindFamilyName(fontFamily, out int index))
            {
                return _systemFontCollection.GetFontFamily(index);
            }

            int count = _systemFontCollection.GetFontFamilyCount();
            // noSpace is true when the requested name has a space after its first character, and
            // in that case the space-stripped comparison below is skipped.
            bool noSpace = fontFamily.IndexOf(" ") > 0;
            for (int i = 0; i < count; i++)
            {
                var family = _systemFontCollection.GetFontFamily(i);

                string familyName;
                using (var familyNames = family.GetFamilyNames())
                {
                    // Each family is compared under its name for the current culture, falling back
                    // to its en-us name.
                    if (!familyNames.FindLocaleName(System.Globalization.CultureInfo.CurrentCulture.Name, out index))
                    {
                        familyNames.FindLocaleName("en-us", out index);
                    }
                    familyName = familyNames.GetString(index);
                }

                // Containment is tested both ways and ignores case, so a request "Foo" matches a
                // family "Foo Bold" and a request "Foo Bold" matches "Foo"; the first hit in
                // collection order is returned.
                if (familyName.IndexOf(fontFamily, StringComparison.CurrentCultureIgnoreCase) >= 0 ||
                    fontFamily.IndexOf(familyName, StringComparison.CurrentCultureIgnoreCase) >= 0)
                {
                    return family;
                }

                if (!noSpace)
                {
                    // Handles a requested name written without spaces, such as "FooBar" against a
                    // family named "Foo Bar".
                    var familyName2 = familyName.Replace(" ", "");
                    if (familyName2.IndexOf(fontFamily, StringComparison.CurrentCultureIgnoreCase) >= 0 ||
                        fontFamily.IndexOf(familyName2, StringComparison.CurrentCultureIgnoreCase) >= 0)
                    {
                        return family;
                    }
                }
            }

            return null;
        }

        private FontSuffix CheckFontSuffix(string name, out string familyName)
        {
            // Aliases carry a leading space, so they only match after a word. For "Foo Narrow
            // Bold", the Narrow rule matches, familyName becomes "Foo", and everything from the
            // suffix on, including " Bold", is dropped; with no match both results are null.
            foreach (var suffix in s_FontSuffixAliases)
            {
                var index = name.IndexOf(suffix.Alias, StringComparison.OrdinalIgnoreCase);
                if (index >= 0)
                {
                    familyName = name.Substring(0, index);
                    return suffix;
                }
            }
            familyName = null;
            return null;
        }

        private Font? GetSystemFont2(GcPdfDocument doc, string fontFamily, FontWeight fontWeight, FontStretch fontStretch, bool fontItalic)
        {
            Font? font = null;
            using (var family = FindFontFamily(fontFamily))
            {
                if (family == null)
                {
                    return null;
                }

                // Weight and stretch are translated through the tables above before the face
                // query.
                var weight = s_FontWeight[fontWeight];
                var stretch = s_FontStretch[fontStretch];

                // Italic requests try an Italic face and fall back to Oblique; non-italic requests
                // ask only for a Normal face.
                using (var ft = fontItalic
                    ? (family.GetFirstMatchingFont(weight, stretch, FontStyle.Italic)
                    ?? family.GetFirstMatchingFont(weight, stretch, FontStyle.Oblique))
                    : family.GetFirstMatchingFont(weight, stretch, FontStyle.Normal))
                {

                    if (ft == null)
                    {
                        return null;
                    }

                    using (var fontFace = ft.CreateFontFace())
                    {
                        var files = fontFace.GetFiles();
                        // A face without files cannot be copied into memory, so no font is
                        // produced.
                        if (files == null || files.Length == 0)
                        {
                            return null;
                        }
                        try
                        {
                            // Only single-file faces are loaded; a face made of several files
                            // gives null, but every file is still disposed in the finally block.
                            if (files.Length == 1)
                            {
                                using (var fontFile = files[0])
                                {
                                    using (var fontFileLoader = fontFile.GetLoader())
                                    {
                                        var refKey = fontFile.GetReferenceKey();
                                        using (var fileStream = fontFileLoader.CreateStreamFromKey(refKey))
                                        {
                                            // The whole file is requested as one fragment from
                                            // offset 0; start points at memory owned by the
                                            // loader, which stays valid only until
                                            // ReleaseFileFragment.
                                            fileStream.ReadFileFragment(out var start, 0, fileStream.GetFileSize(), out var context);

                                            byte[] ba = new byte[fileStream.GetFileSize()];
                                            // Copying into a managed array lets the font outlive
                                            // the loader's memory once the fragment is released.
                                            Marshal.Copy(start, ba, 0, (int)fileStream.GetFileSize());

                                            try
                                            {
                                                // Data that Font.FromArray rejects yields null
                                                // instead of an exception, and the fragment is still
                                                // released afterwards.
                                                font = Font.FromArray(ba, false);
                                            }
                                            catch
                                            {
                                                font = null;
                                            }

                                            fileStream.ReleaseFileFragment(context);
                                        }
                                    }
                                }
                      
                            }
                        }
                        finally
                        {
                            // Disposes every file object returned by GetFiles, whether or not a
                            // font was built.
                            for (int i = 0; i < files.Length; i++)
                            {
                                files[i].Dispose();
                            }
                        }
                    }
                }
            }

            return font;
        }

        public void Dispose()
        {
            // The null checks let Dispose run more than once; the collection is released before
            // the factory that created it.
            if(_systemFontCollection != null)
            {
                _systemFontCollection.Dispose();
                _systemFontCollection = null;
            }
            if(_factory != null)
            {
                _factory.Dispose();
                _factory = null;
            }
        }

        public Font? GetSystemFont(GcPdfDocument doc, string fontFamily, FontWeight fontWeight, FontStretch fontStretch, bool fontItalic)
        {
            // A recognised suffix replaces the family name with the text before it and overrides
            // weight or stretch; for example, "Foo Black" becomes family "Foo" with weight Black
            // even when Normal was requested.
            var suffix = CheckFontSuffix(fontFamily, out var familyName);
            if (suffix != null)
            {
                fontFamily = familyName;
                var weight = suffix.Weight;
                if (weight.HasValue)
                {
                    fontWeight = weight.Value;
                }
                var stretch = suffix.Stretch;
                if (stretch.HasValue)
                {
                    fontStretch = stretch.Value;
                }
            }

            var font = GetSystemFont2(doc, fontFamily, fontWeight, fontStretch, fontItalic);
            if (font == null)
            {
                // Fallback families are tried in list order with the adjusted weight, stretch and
                // italic flag; the first one that loads is returned, and if none loads the result
                // is null.
                foreach (var name in DefaultSystemFontProvider.s_RenderFontNames)
                {
                    font = GetSystemFont2(doc, name, fontWeight, fontStretch, fontItalic);
                    if (font != null)
                    {
                        break;
                    }
                }
            }

            return font;
        }
    }
}
