// Written from its callers (the docking tab loads its style from its theme through IConfigurationReader, which nothing
// implemented): the configuration reader over a theme's reader.
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.CalviNix;

internal sealed class ThemeConfigurationReader : IConfigurationReader
{
    private readonly ThemeReader _reader;

    internal ThemeConfigurationReader(ThemeReader reader)
    {
        _reader = reader;
    }

    public bool HasValue(string path) { return _reader.HasValue(path); }

    public bool IsTreeEmpty(string path) { return _reader.IsTreeEmpty(path); }

    public Font GetFont(string path) { return _reader.GetFont(path); }

    public Font GetFont(string path, Font defaultValue) { return _reader.GetFont(path, defaultValue); }

    public Color GetColor(string path) { return _reader.GetColor(path); }

    public Color GetColor(string path, Color defaultValue) { return _reader.GetColor(path, defaultValue); }

    public int GetInt(string path) { return _reader.GetInt(path); }

    public int GetInt(string path, int defaultValue) { return _reader.GetInt(path, defaultValue); }

    public bool GetBool(string path, bool defaultValue) { return _reader.GetBool(path, defaultValue); }

    public T GetEnum<T>(string path, T defaultValue) { return _reader.GetEnum(path, defaultValue); }

    /// <summary>
    /// Reads an enumeration, a number, a flag or a colour by the type asked for; another type gives the default.
    /// </summary>
    public T GetValue<T>(string path, T defaultValue)
    {
        object value = defaultValue;
        if (typeof(T).IsEnum)
            value = _reader.GetEnum(path, defaultValue);
        else if (typeof(T) == typeof(int))
            value = _reader.GetInt(path, (int)(object)defaultValue);
        else if (typeof(T) == typeof(bool))
            value = _reader.GetBool(path, (bool)(object)defaultValue);
        else if (typeof(T) == typeof(Color))
            value = _reader.GetColor(path, (Color)(object)defaultValue);
        return (T)value;
    }

    public ThemeBrush GetNode(string path) { return _reader.GetBackground(path); }

    public Padding GetThickness(string path, Padding defaultValue) { return _reader.GetPadding(path, defaultValue); }

    public Image GetImage(string path) { return _reader.GetImage(path); }
}
