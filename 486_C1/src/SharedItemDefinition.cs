/*
 * Keeps one copy of a backstage item's text, hotkey, pressed state and hosted control, and pushes
 * each change to every BackstageItem in SyncElements. ApplySettings copies the stored values onto
 * a newly attached element before the base settings run. The mouse events are exposed as raw
 * delegates through getter methods.
 */
using System;
using System.Windows.Forms;
using System.Globalization;
using C1.Framework;
using C1.Win.Ribbon;

internal class SharedItemDefinition : SharedItem
{
    string m_text = String.Empty;
    string hotkey = String.Empty;
    bool pressed;
    Control hst;

    internal SharedItemDefinition(BackstageItem syncer)
        : base(syncer)
    {
    }

    internal override void ApplySettings(XRibbonElement element)
    {
        BackstageItem o = (BackstageItem)element;
        o.Pressed = pressed;
        o.Text = m_text;
        o.Hotkey = hotkey;
        o.HostedControl = hst;
        base.ApplySettings(element);
    }

    internal event EventHandler MouseEntered;
    internal event EventHandler MouseLeft;

    internal string Text
    {
        set
        {
            if (m_text != value)
            {
                m_text = value;
                foreach (XRibbonElement e in SyncElements)
                    ((BackstageItem)e).Text = value;
            }
        }
        get
        {
            return m_text;
        }
    }
    /// <summary>
    /// Holds the hotkey string, not a flag; input is uppercased with the current culture, and null
    /// becomes empty before the comparison, so repeated null assignments do nothing.
    /// </summary>
    internal string IsRemovingFromQat
    {
        set
        {
            if (value != null) value = value.ToUpper(CultureInfo.CurrentCulture);
            else value = String.Empty;

            if (hotkey != value)
            {
                hotkey = value;
                foreach (XRibbonElement e in SyncElements)
                    ((BackstageItem)e).Hotkey = value;
            }
        }
        get
        {
            return hotkey;
        }
    }
    /// <summary>
    /// Stores the pressed state and forwards it to each synchronized item.
    /// </summary>
    internal bool Caption
    {
        get
        {
            return pressed;
        }
        set
        {
            if (pressed != value)
            {
                pressed = value;
                foreach (XRibbonElement e in SyncElements)
                    ((BackstageItem)e).Pressed = value;
            }
        }
    }

    /// <summary>
    /// Stores the hosted control; elements are updated only when a different control reference is
    /// assigned.
    /// </summary>
    internal Control KeyTip
    {
        set
        {
            if (hst != value)
            {
                hst = value;
                foreach (XRibbonElement e in SyncElements)
                {
                    ((BackstageItem)e).HostedControl = hst;
                }
            }
        }
        get
        {
            return hst;
        }
    }

    /// <summary>
    /// Returns the subscriber delegate, possibly null, so outside code can invoke the event
    /// directly.
    /// </summary>
    internal EventHandler GetMouseEntered()
    {
        return MouseEntered;
    }
    internal EventHandler GetMouseLeft()
    {
        return MouseLeft;
    }
}
