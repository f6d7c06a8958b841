/*
 * Groups the three caption state styles under one path and adds the padding, margin and alignment
 * shared by all captions. The constructor builds an Active, an Inactive and a Disabled
 * CaptionStyle, each named under Key and sharing the font owner. Load reads the shared values
 * first and then loads each caption style in turn. Callers pick a state's style through the
 * indexer.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using C1.Win.CalviNix.Docking;
using C1.Win.CalviNix.Docking.Style;
using C1.Win.CalviNix.Docking.Drawing;

internal sealed class CaptionsStyle:
    ICaptionsStyle
{
    readonly IDictionary<CaptionState, ICaptionStyle> captionStyles;

    string key;

    System.Windows.Forms.Padding padding;
    System.Windows.Forms.Padding margin;
    /// <summary>
    /// Set by neither Load nor the constructor, so it stays StringAlignment.Near unless assigned
    /// through the property.
    /// </summary>
    StringAlignment alignment;
    public CaptionsStyle(string parent, string name, IFontOwner fontOwner)
    {
        this.Key = string.Format("{0}\\{1}", parent, name);
        this.captionStyles = new Dictionary<CaptionState, ICaptionStyle>
                              {
                                  { 
                                      CaptionState.Active, 
                                      new CaptionStyle(this.Key, "Active", fontOwner)
                                  }, 
                                  { 
                                      CaptionState.Inactive, 
                                      new CaptionStyle(this.Key, "Inactive", fontOwner)
                                  }, 
                                  { 
                                      CaptionState.Disabled, 
                                      new CaptionStyle(this.Key, "Disabled", fontOwner)
                                  }
                              };
        // A thickness of 1 on every side for padding and 2 for margin. Load passes these current
        // values to the reader as fallbacks.
        Padding = new System.Windows.Forms.Padding(1);
        Margin = new System.Windows.Forms.Padding(2);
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

    public ICaptionStyle this[CaptionState state]
    {
        get
        {
            // Only the three states added in the constructor are present; any other CaptionState
            // throws KeyNotFoundException.
            return captionStyles[state];
        }
    }

    public System.Windows.Forms.Padding Padding
    { 
        get
        {
            return padding;
        }
        set
        {
            padding = value;
        }
    }

    public System.Windows.Forms.Padding Margin 
    { 
        get
        {
            return margin;
        }
        set
        {
            margin = value;
        }
    }

    public System.Drawing.StringAlignment Alignment
    {
        get
        {
            return alignment;
        }
        set
        {
            alignment = value;
        }
    }

    internal void Load(IConfigurationReader reader)
    {
        Padding = reader.GetThickness(Key + "\\Padding", Padding);
        Margin = reader.GetThickness(Key + "\\Margin", Margin);
        // Every stored style is a CaptionStyle, which is what makes the cast valid.
        foreach (ICaptionStyle style in captionStyles.Values)
        {
            ((CaptionStyle)style).Load(reader);
        }
    }

    public override string ToString()
    {
        return Key;
    }
}
