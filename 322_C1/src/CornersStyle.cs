/*
 * Holds five integer corner settings (outer, tab, caption, button and unpinned) under a
 * configuration path. They start from fixed defaults, and Load replaces all of them from the
 * reader.
 */
using System.Windows.Forms;
using C1.Win.CalviNix.Docking;
using C1.Win.CalviNix.Docking.Style;
using C1.Win.CalviNix.Docking.Drawing;

internal sealed class CornersStyle:
    ICorners
{
    /// <summary>
    /// These defaults serve both the constructor and the reader fallbacks in Load: 0 for outer, 3
    /// for tab, 2 for caption, and 1 for button and unpinned.
    /// </summary>
    private const int DefaultOuter = 0;
    private const int DefaultTab = 3;
    private const int DefaultCaption = 2;
    private const int DefaultButton = 1;
    private const int DefaultUnpinned = 1;
    
    int outer;
    int tab;
    int button;
    int caption;
    int unpinned;

    string key;

    public CornersStyle(string parent, string name)
    {
        this.Key = string.Format("{0}\\{1}", parent, name);
        outer = DefaultOuter;
        tab = DefaultTab;
        button = DefaultButton;
        caption = DefaultCaption;
        unpinned = DefaultUnpinned;
    }

    public string Key
    {
        get
        {
            return key;
        }
        private set
        {
            key = value;
        }
    }

    public int Outer
    {
        get
        {
            return outer;
        }
        set
        {
            outer = value;
        }
    }

    public int Tab
    {
        get
        {
            return tab;
        }
        set
        {
            tab = value;
        }
    }

    public int Button
    {
        get
        {
            return button;
        }
        set
        {
            button = value;
        }
    }

    public int Caption
    {
        get
        {
            return caption;
        }
        set
        {
            caption = value;
        }
    }

    public int Unpinned
    {
        get
        {
            return unpinned;
        }
        set
        {
            unpinned = value;
        }
    }

    internal void Load(IConfigurationReader reader)
    {
        // Each value is read from Key plus a suffix, e.g. "P\Corners\Tab". The fallback is the
        // constant default rather than the current field, so values assigned through the
        // properties before Load are not offered to the reader.
        outer = reader.GetInt(Key + "\\Outer", DefaultOuter);
        tab = reader.GetInt(Key + "\\Tab", DefaultTab);
        caption = reader.GetInt(Key + "\\Caption", DefaultCaption);
        button = reader.GetInt(Key + "\\Button", DefaultButton);
        unpinned = reader.GetInt(Key + "\\Unpinned", DefaultUnpinned);
    }

    public override string ToString()
    {
        return Key;
    }
}
