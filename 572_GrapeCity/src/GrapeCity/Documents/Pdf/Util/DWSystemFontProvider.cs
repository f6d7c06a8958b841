/*
 * Looks up installed fonts through DirectWrite. GetSystemFont first strips a known style suffix
 * from the requested family name and turns it into a weight or stretch. It then calls
 * GetSystemFont2, and if that gives null it retries with each name in
 * DefaultSystemFontProvider.s_RenderFontNames until one succeeds. FindFontFamily resolves a family
 * by exact name and otherwise by loose, case-insensitive substring matching. The factory and
 * system font collection created in the constructor serve every lookup and are released by
 * Dispose.
 */
using C1.Util.DX.DirectWrite;
using GrapeCity.Documents.Pdf.Text;
using GrapeCity.Documents.Text;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using DirectWrite = C1.Util.DX.DirectWrite;
using FontWeight = GrapeCity.Documents.Pdf.Text.FontWeight;
using FontStretch = GrapeCity.Documents.Pdf.Text.FontStretch;
using Font = GrapeCity.Documents.Text.Font;
using FontFamily = C1.Util.DX.DirectWrite.FontFamily;

namespace GrapeCity.Documents.Pdf.Util
{
  internal partial class DWSystemFontProvider : IDisposable, ISystemFontProvider
  {
    /// <summary>
    /// Translates the library's weight values to DirectWrite's; DemiBold corresponds to SemiBold.
    /// </summary>
    private static readonly Dictionary<FontWeight, DirectWrite.FontWeight> s_FontWeight = new Dictionary<FontWeight, DirectWrite.FontWeight>()
    {
      { FontWeight.Black, DirectWrite.FontWeight.Black },
      { FontWeight.Bold, DirectWrite.FontWeight.Bold },
      { FontWeight.DemiBold, DirectWrite.FontWeight.SemiBold },
      { FontWeight.ExtraBold, DirectWrite.FontWeight.ExtraBold },
      { FontWeight.Light, DirectWrite.FontWeight.Light },
      { FontWeight.Medium, DirectWrite.FontWeight.Medium },
      { FontWeight.Normal, DirectWrite.FontWeight.Normal },
      { FontWeight.Thin, DirectWrite.FontWeight.Thin },
      { FontWeight.ExtraLight, DirectWrite.FontWeight.ExtraLight }
    };

    /// <summary>
    /// Translates stretch values one to one by name.
    /// </summary>
    private static readonly Dictionary<FontStretch, DirectWrite.FontStretch> s_FontStretch = new Dictionary<FontStretch, DirectWrite.FontStretch>()
    {
      { FontStretch.Condensed, DirectWrite.FontStretch.Condensed },
      { FontStretch.Expanded, DirectWrite.FontStretch.Expanded },
      { FontStretch.ExtraCondensed, DirectWrite.FontStretch.ExtraCondensed },
      { FontStretch.ExtraExpanded, DirectWrite.FontStretch.ExtraExpanded },
      { FontStretch.Normal, DirectWrite.FontStretch.Normal },
      { FontStretch.SemiCondensed, DirectWrite.FontStretch.SemiCondensed },
      { FontStretch.SemiExpanded, DirectWrite.FontStretch.SemiExpanded },
      { FontStretch.UltraCondensed, DirectWrite.FontStretch.UltraCondensed },
      { FontStretch.UltraExpanded, DirectWrite.FontStretch.UltraExpanded },
    };

    /// <summary>
    /// Style implied by a name suffix; a null Weight or Stretch leaves the requested value
    /// unchanged.
    /// </summary>
    private class FontSuffix
    {
      public string Alias;
      public FontWeight? Weight;
      public FontStretch? Stretch;
    }

    /// <summary>
    /// Checked in array order, and the first alias found wins.
    /// </summary>
    private static readonly FontSuffix[] s_FontSuffixAliases = {
      new FontSuffix(){Alias = " Condenced", Stretch = FontStretch.Condensed },
      new FontSuffix(){Alias = " Narrow", Stretch = FontStretch.Condensed },
      new FontSuffix(){Alias = " Black", Weight = FontWeight.Black }
    };

    private Factory _factory;
    private FontCollection _systemFontCollection;

    public DWSystemFontProvider()
    {
      _factory = Factory.Create(FactoryType.Shared);
      _systemFontCollection = _factory.GetSystemFontCollection(false);
    }

    /// <summary>
    /// Returns the exact match if there is one. Otherwise it scans every family and returns the
    /// first whose name, in the current culture or else en-us, contains the request or is contained
    /// in it, ignoring case. If the request has no space after its first character, spaces are also
    /// stripped from family names, so "AbcDef" matches "Abc Def". Families that don't match are
    /// disposed, the caller owns the returned one, and null means no match.
    /// </summary>
    private FontFamily FindFontFamily(string fontFamily)
    {
      if (_systemFontCollection.FindFamilyName(fontFamily, out int index))
        return _systemFontCollection.GetFontFamily(index);

      int count = _systemFontCollection.GetFontFamilyCount();
      bool isKeepSpace = fontFamily.IndexOf(" ") > 0;

      for (int i = 0; i < count; i++)
      {
        FontFamily ff = _systemFontCollection.GetFontFamily(i);
        string familyName;
        using (LocalizedStrings fns = ff.GetFamilyNames())
        {
          if (!fns.FindLocaleName(CultureInfo.CurrentCulture.Name, out int nameIndex))
            fns.FindLocaleName("en-us", out nameIndex);
          familyName = fns.GetString(nameIndex);
        }
        if (familyName.IndexOf(fontFamily, StringComparison.CurrentCultureIgnoreCase) >= 0
         || fontFamily.IndexOf(familyName, StringComparison.CurrentCultureIgnoreCase) >= 0)
          return ff;
        else if (!isKeepSpace)
        {
          string s = familyName.Replace(" ", "");
          if (s.IndexOf(fontFamily, StringComparison.CurrentCultureIgnoreCase) >= 0
           || fontFamily.IndexOf(s, StringComparison.CurrentCultureIgnoreCase) >= 0)
            return ff;
        }
        ff.Dispose();
      }
      return null;
    }

    /// <summary>
    /// Finds an alias anywhere in the name and returns the text before it as the family; for
    /// example, "Sans Narrow Bold" gives "Sans" with Condensed stretch, and any text after the
    /// alias is dropped.
    /// </summary>
    private FontSuffix CheckFontSuffix(string name, out string familyName)
    {
      foreach (FontSuffix fs in s_FontSuffixAliases)
      {
        int i = name.IndexOf(fs.Alias, StringComparison.OrdinalIgnoreCase);
        if (i >= 0)
        {
          familyName = name.Substring(0, i);
          return fs;
        }
      }
      familyName = null;
      return null;
    }

    /// <summary>
    /// Releases the collection before the factory and nulls both fields, so a repeated call does
    /// nothing.
    /// </summary>
    public void Dispose()
    {
      if(_systemFontCollection != null)
      {
        _systemFontCollection.Dispose();
        _systemFontCollection = null;
      }
      if (_factory != null)
      {
        _factory.Dispose();
        _factory = null;
      }
    }

    /// <summary>
    /// A weight or stretch taken from a suffix overrides the requested one; for example, "X Black"
    /// asked for at Normal weight is searched as "X" at Black.
    /// </summary>
    public Font GetSystemFont(GcPdfDocument doc, string fontFamily, FontWeight fontWeight, FontStretch fontStretch, bool fontItalic)
    {
      FontSuffix fsa = CheckFontSuffix(fontFamily, out string fff);
      if(fsa != null)
      {
        fontFamily = fff;
        if (fsa.Weight.HasValue)
          fontWeight = fsa.Weight.Value;
        if (fsa.Stretch.HasValue)
          fontStretch = fsa.Stretch.Value;
      }
      Font font = GetSystemFont2(doc, fontFamily, fontWeight, fontStretch, fontItalic);
      if (font == null)
      {
        foreach (string rfn in DefaultSystemFontProvider.s_RenderFontNames)
        {
          font = GetSystemFont2(doc, rfn, fontWeight, fontStretch, fontItalic);
          if (font != null)
            break;
        }
      }
      return font;
    }
  }
}
