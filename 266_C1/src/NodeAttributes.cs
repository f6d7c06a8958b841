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
        return value == null ? null : FindEndUserLocalizeAttribute(value.GetType().GetCustomAttributes(true));
    }

    /// <summary>The end-user localization options among a member's attributes, or null.</summary>
    public static object FindEndUserLocalizeAttribute(object[] attributes)
    {
        foreach (object attribute in attributes)
            if (attribute != null && attribute.GetType().Name == OptionsAttributeName)
                return attribute;
        return null;
    }

    /// <summary>True when the options leave their member out of localization.</summary>
    public static bool ShouldExclude(object attribute)
    {
        return attribute != null && Equals(attribute.GetType().GetProperty("Exclude")?.GetValue(attribute, null), true);
    }

    /// <summary>
    /// The options' description: the string that their strings type holds under their key, else their own text.
    /// </summary>
    public static string GetLocalizedDescription(object attribute)
    {
        Type type = attribute.GetType();
        Type stringsType = type.GetProperty("StringsType")?.GetValue(attribute, null) as Type;
        string key = type.GetProperty("Key")?.GetValue(attribute, null) as string;
        if (stringsType != null && !string.IsNullOrEmpty(key))
        {
            var property = stringsType.GetProperty(key, System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
            if (property != null && property.PropertyType == typeof(string))
                return (string)property.GetValue(null, null);
        }
        return type.GetProperty("Description")?.GetValue(attribute, null) as string ?? string.Empty;
    }

    /// <summary>The culture that a resource file name holds (the invariant culture when it holds none), or null.</summary>
    public static CultureInfo GetCultureFromFileName(string fileName)
    {
        string file;
        CultureInfo info;
        return GetFileAndCulture(fileName, out file, out info) ? info : null;
    }

    static ImageList _images;

    /// <summary>The localizer tree's node icons (blank placeholders: the art stands in no part).</summary>
    public static ImageList Images
    {
        get
        {
            if (_images == null)
            {
                _images = new ImageList();
                for (int i = 0; i < 9; i++)
                    _images.Images.Add(new Bitmap(16, 16));
            }
            return _images;
        }
    }

    /// <summary>The localizer's context menu: the node icons (blank placeholders: the art stands in no part).</summary>
    public static class DesignContextMenu
    {
        public static ImageList.ImageCollection Images
        {
            get { return NodeAttributes.Images.Images; }
        }
    }
}
