/*
 * Holds one border color per caption state under a configuration path and lets a reader replace
 * each color. The constructor picks system colors once, depending on whether high contrast is on.
 * Load later overwrites every entry through the reader.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.CalviNix.Docking;
using C1.Win.CalviNix.Docking.Style;
using C1.Win.CalviNix.Docking.Drawing;

internal sealed class BorderColorsStyle:
    IBorderColors
{
    /// <summary>
    /// Filled with exactly the three states Active, Inactive and Disabled. The indexer getter
    /// throws KeyNotFoundException for any other state, while the setter adds or replaces an entry.
    /// </summary>
    readonly IDictionary<CaptionState, Color> colors;

    public BorderColorsStyle(string parent, string name)
    {
        this.Key = string.Format("{0}\\{1}", parent, name);
        // Read only at construction, so a later switch into or out of high contrast does not
        // change this instance.
        if (SystemInformation.HighContrast)
        {
            this.colors = new Dictionary<CaptionState, Color>
                                  {
                                      { CaptionState.Active, SystemColors.ControlLight },
                                      { CaptionState.Inactive, SystemColors.ControlLight },
                                      { CaptionState.Disabled, SystemColors.ControlLight }
                                  };
        }
        else
        {
            this.colors = new Dictionary<CaptionState, Color>
                                  {
                                      { CaptionState.Active, SystemColors.ActiveBorder },
                                      { CaptionState.Inactive, SystemColors.ActiveBorder },
                                      { CaptionState.Disabled, SystemColors.ActiveBorder }
                                  };
        }
    }

    string key;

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

    public Color this[CaptionState state]
    {
        get
        {
            return colors[state];
        }
        set
        {
            colors[state] = value; 
        }
    }

    internal void Load(IConfigurationReader reader)
    {
        // Walks every CaptionState value and passes the existing entry as the reader's fallback,
        // so every enum value must already have an entry. Keys look like "P\Borders\Active" for
        // parent "P" and name "Borders".
        foreach (CaptionState enumValue in Enum.GetValues(typeof(CaptionState)))
        {
            colors[enumValue] = reader.GetColor(string.Format("{0}\\{1}", Key, enumValue.ToString()), colors[enumValue]);
        }
    }
}
