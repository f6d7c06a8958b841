/*
 * Style for the area that holds the tabs: a background color, the spacing between tabs, and box
 * styles for the area's buttons in four states. Each button style lives under a path such as
 * "P\TabArea\Buttons\Hot". Load reads the area's own values before loading the button styles.
 */
using System.Drawing;
using System.Collections.Generic;
using C1.Win.CalviNix.Docking;
using C1.Win.CalviNix.Docking.Drawing;
using C1.Win.CalviNix.Docking.Style;

internal sealed class TabAreaStyle:
    ITabAreaStyle, 
    IButtonStyles
{
    readonly IDictionary<State, IBoxStyle> buttonStyles;
    
    public TabAreaStyle(string parent, string name)
    {
        this.Key = string.Format("{0}\\{1}", parent, name);
        // All four states are present, so the indexer covers Normal, Hot, Pressed and Disabled;
        // any other state throws KeyNotFoundException.
        this.buttonStyles = new Dictionary<State, IBoxStyle>
                              {
                                  { State.Normal, new BoxStyle(this.Key, "Buttons\\Normal") }, 
                                  { State.Hot, new BoxStyle(this.Key, "Buttons\\Hot") }, 
                                  { State.Pressed, new BoxStyle(this.Key, "Buttons\\Pressed") }, 
                                  { State.Disabled, new BoxStyle(this.Key, "Buttons\\Disabled") }
                              };
        this.BackColor = Color.Transparent;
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

    public Color BackColor { get; set; }

    public int TabsSpacing { get; set; }

    public IButtonStyles Button
    {
        get
        {
            return this;
        }
    }

    public IBoxStyle this[State state]
    {
        get
        {
            return buttonStyles[state];
        }
    }

    internal void Load(IConfigurationReader reader)
    {
        // Fallbacks match the start values: Transparent for the back color, and 0 for tab spacing,
        // which is also where the auto-property starts.
        BackColor = reader.GetColor(string.Format("{0}\\BackColor", Key), Color.Transparent);
        TabsSpacing = reader.GetInt(string.Format("{0}\\TabsSpacing", Key), 0);
        foreach (IBoxStyle style in buttonStyles.Values)
        {
            ((BoxStyle)style).Load(reader);
        }
    }

    public override string ToString()
    {
        return Key;
    }
}
