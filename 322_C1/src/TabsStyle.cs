/*
 * Collects the tab styles for six tab states under one path, along with tab spacing, text
 * alignment and the tab drawing style. The constructor checks high contrast once and gives each
 * state's TabItemStyle start colors and a margin. Load reads the shared settings and then calls
 * each tab style's Load, which replaces part of what the constructor set. States are looked up
 * through the indexer.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.CalviNix;
using C1.Win.CalviNix.Docking;
using C1.Win.CalviNix.Docking.Style;
using C1.Win.CalviNix.Docking.Drawing;

internal sealed class TabsStyle:
    ITabsStyle
{
    readonly IDictionary<State, ITabStyle> tabStyles;

    public TabsStyle(string parent, string name, IFontOwner fontOwner)
    {
        this.Key = string.Format("{0}\\{1}", parent, name);
        // In high contrast, every state uses Window for the back color and BorderColor3 and
        // ControlLight for the border. The margin is (0, 2), except for Selected, SelectedHot and
        // Pressed, which use (0, 0).
        if (SystemInformation.HighContrast)
        {
            // State.Normal's style is named "Default", so its keys read like
            // "P\Tabs\Default\ForeColor"; the other styles use their state's own name.
            this.tabStyles = new Dictionary<State, ITabStyle>
                                  {
                                      { State.Normal, new TabItemStyle(this.Key, "Default", fontOwner) { DefaultBackColor = SystemColors.Window, TabMargin = new Point(0, 2), BorderColor = SystemColors.ControlLight, BorderColor3 = SystemColors.Window } }, 
                                      { State.Hot, new TabItemStyle(this.Key, "Hot", fontOwner) { DefaultBackColor = SystemColors.Window, TabMargin = new Point(0, 2), BorderColor = SystemColors.ControlLight, BorderColor3 = SystemColors.Window } }, 
                                      { State.Selected, new TabItemStyle(this.Key, "Selected", fontOwner) { DefaultBackColor = SystemColors.Window, TabMargin = new Point(0, 0), BorderColor = SystemColors.ControlLight, BorderColor3 = SystemColors.Window } }, 
                                      { State.SelectedHot, new TabItemStyle(this.Key, "SelectedHot", fontOwner) { DefaultBackColor = SystemColors.Window, TabMargin = new Point(0, 0), BorderColor = SystemColors.ControlLight, BorderColor3 = SystemColors.Window } }, 
                                      { State.Pressed, new TabItemStyle(this.Key, "Pressed", fontOwner) { DefaultBackColor = SystemColors.Window, TabMargin = new Point(0, 0), BorderColor = SystemColors.ControlLight, BorderColor3 = SystemColors.Window } }, 
                                      { State.Disabled, new TabItemStyle(this.Key, "Disabled", fontOwner) { DefaultBackColor = SystemColors.Window, TabMargin = new Point(0, 2), BorderColor = SystemColors.ControlLight, BorderColor3 = SystemColors.Window } }
                                  };
        }
        else
        {
            // Otherwise each state has its own system back color, repeated in BorderColor3.
            // Selected, SelectedHot and Pressed leave BorderColor unset, so it keeps BoxStyle's
            // Color.Empty until Load, and they use a (0, 0) margin where the other three use (0,
            // 2).
            this.tabStyles = new Dictionary<State, ITabStyle>
                                  {
                                      { State.Normal, new TabItemStyle(this.Key, "Default", fontOwner) { DefaultBackColor = SystemColors.ButtonFace, TabMargin = new Point(0, 2), BorderColor = SystemColors.ControlLight, BorderColor3 = SystemColors.ButtonFace } }, 
                                      { State.Hot, new TabItemStyle(this.Key, "Hot", fontOwner) { DefaultBackColor = SystemColors.GradientInactiveCaption, TabMargin = new Point(0, 2), BorderColor = SystemColors.ControlLight, BorderColor3 = SystemColors.GradientInactiveCaption } }, 
                                      { State.Selected, new TabItemStyle(this.Key, "Selected", fontOwner) { DefaultBackColor = SystemColors.ButtonHighlight, TabMargin = new Point(0, 0), BorderColor3 = SystemColors.ButtonHighlight } }, 
                                      { State.SelectedHot, new TabItemStyle(this.Key, "SelectedHot", fontOwner) { DefaultBackColor = SystemColors.ButtonHighlight, TabMargin = new Point(0, 0), BorderColor3 = SystemColors.ButtonHighlight } }, 
                                      { State.Pressed, new TabItemStyle(this.Key, "Pressed", fontOwner) { DefaultBackColor = SystemColors.ButtonHighlight, TabMargin = new Point(0, 0), BorderColor3 = SystemColors.ButtonHighlight } }, 
                                      { State.Disabled, new TabItemStyle(this.Key, "Disabled", fontOwner) { DefaultBackColor = SystemColors.InactiveCaption, TabMargin = new Point(0, 2), BorderColor = SystemColors.ControlLight, BorderColor3 = SystemColors.InactiveCaption } }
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

    public ITabStyle this[State state]
    {
        get
        {
            // Holds Normal, Hot, Selected, SelectedHot, Pressed and Disabled; any other State
            // throws KeyNotFoundException.
            return tabStyles[state];
        }
    }

    /// <summary>
    /// Starts at -1, and Load passes -1 as the reader fallback too.
    /// </summary>
    int spacing = -1;

    public int Spacing
    {
        get
        {
            return spacing;
        }
        set
        {
            spacing = value;
        }
    }

    /// <summary>
    /// Load reads TabStyle and TextAlignment from the reader, with this initializer's value and
    /// StringAlignment.Near as the fallbacks.
    /// </summary>
    public TabStyleEnum TabStyle { get; set; } = TabStyleEnum.Office2010;
    public StringAlignment TextAlignment { get; set; }

    internal void Load(IConfigurationReader reader)
    {
        spacing = reader.GetInt(Key + "\\Spacing", -1);
        TextAlignment = reader.GetEnum<StringAlignment>(string.Format("{0}\\TextAlignment", Key), System.Drawing.StringAlignment.Near);
        TabStyle = reader.GetEnum<TabStyleEnum>(string.Format("{0}\\TabStyle", Key), TabStyleEnum.Office2010);

        // Shared settings are read before the per-state styles. Each cast holds because the
        // constructor stores only TabItemStyle instances.
        foreach (ITabStyle item in tabStyles.Values)
        {
            ((TabItemStyle)item).Load(reader);
        }
    }

    public override string ToString()
    {
        return Key;
    }
}
