using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

/// <summary>
/// Written from its callers (the localizer's design storage, LocalizableTypeRules): resource file names and the
/// end-user localization options that a component's type carries. Each control assembly declares its own internal
/// EndUserLocalizeOptionsAttribute, so the attribute is read by name.
/// </summary>
static class NodeAttributes
{
    const string OptionsAttributeName = "EndUserLocalizeOptionsAttribute";

    /// <summary>
    /// Splits a resource file name such as "C1.Win.4.8.de-DE.resx" into its name and culture (the invariant culture
    /// when the name has no culture part); false when the file is not a .resx file.
    /// </summary>
    public static bool GetFileAndCulture(string fileName, out string file, out CultureInfo info)
    {
        file = null;
        info = null;
        if (string.IsNullOrEmpty(fileName) || !string.Equals(Path.GetExtension(fileName), ".resx", StringComparison.OrdinalIgnoreCase))
            return false;
        string name = Path.GetFileNameWithoutExtension(fileName);
        int dot = name.LastIndexOf('.');
        if (dot > 0)
        {
            try
            {
                CultureInfo culture = CultureInfo.GetCultureInfo(name.Substring(dot + 1));
                if (!string.IsNullOrEmpty(culture.Name))
                {
                    file = name.Substring(0, dot);
                    info = culture;
                    return true;
                }
            }
            catch (ArgumentException)
            {
                // not a culture name: the dot belongs to the file's own name
            }
        }
        file = name;
        info = CultureInfo.InvariantCulture;
        return true;
    }

    /// <summary>True when the value's type is marked as left out of end-user localization.</summary>
    public static bool IsTypeRemovedFromLocalization(object value)
    {
        object options = GetOptions(value);
        return options != null && Equals(options.GetType().GetProperty("Exclude")?.GetValue(options, null), true);
    }

    /// <summary>The property names that the value's type names for localization, or null.</summary>
    public static string[] GetCustomValueNames(object value)
    {
        object options = GetOptions(value);
        return options == null ? null : options.GetType().GetProperty("Properties")?.GetValue(options, null) as string[];
    }

    static object GetOptions(object value)
    {
        if (value == null)
            return null;
        foreach (object attribute in value.GetType().GetCustomAttributes(true))
            if (attribute.GetType().Name == OptionsAttributeName)
                return attribute;
        return null;
    }

    /// <summary>The localizer's context menu: the node icons (blank placeholders: the art stands in no part).</summary>
    public static class DesignContextMenu
    {
        static ImageList _images;

        public static ImageList.ImageCollection Images
        {
            get
            {
                if (_images == null)
                {
                    _images = new ImageList();
                    for (int i = 0; i < 8; i++)
                        _images.Images.Add(new Bitmap(16, 16));
                }
                return _images.Images;
            }
        }
    }
}
