/*
 * Style for a single tab in one state, built on BoxStyle so it shares ForeColor, BorderColor and
 * the background node. It adds a font, two more border colors, a fallback back color, a margin and
 * four button styles. TabsStyle creates one per tab state and sets the fallback colors and margin
 * through object initializers.
 */
using System.Drawing;
using System.Collections.Generic;
using C1.Win.CalviNix.Docking;
using C1.Win.CalviNix.Docking.Drawing;
using C1.Win.CalviNix.Docking.Style;

internal sealed class TabItemStyle:
    BoxStyle,
    ITabStyle,
    IButtonStyles
{
    readonly IFontOwner fontOwner;
    Font font;
    readonly IDictionary<State, IBoxStyle> buttonStyles;
    public TabItemStyle(string parent, string name, IFontOwner fontOwner):
        base(parent, name)
    {
        this.fontOwner = fontOwner;
        // Built after the base constructor has set Name, so the buttons' paths nest under this
        // tab's path.
        this.buttonStyles = new Dictionary<State, IBoxStyle>
                              {
                                  { State.Normal, new BoxStyle(this.Name, "Buttons\\Normal") }, 
                                  { State.Hot, new BoxStyle(this.Name, "Buttons\\Hot") }, 
                                  { State.Pressed, new BoxStyle(this.Name, "Buttons\\Pressed") }, 
                                  { State.Disabled, new BoxStyle(this.Name, "Buttons\\Disabled") }
                              };
    }

    public Font Font
    {
        get
        {
            return font ?? fontOwner.Font;
        }
        set
        {
            font = value;
        }
    }

    public Color BorderColor2 { get; set; }

    public Color BorderColor3 { get; set; }

    public Color DefaultBackColor { get; set; }

    public Point TabMargin { get; set; }

    public override Brush GetBackgroundBrush(Rectangle bounds)
    {
        // When no background node is loaded, the base returns null, and a new SolidBrush of
        // DefaultBackColor is returned instead.
        return base.GetBackgroundBrush(bounds) ?? new SolidBrush(DefaultBackColor);
    }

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

    internal override void Load(IConfigurationReader reader)
    {
        base.Load(reader);
        // Passes null as the fallback; whenever this field is null, the Font getter answers with
        // the owner's font.
        this.font = reader.GetFont(string.Format("{0}\\Font", Name), (Font)null);
        this.BorderColor2 = reader.GetColor(string.Format("{0}\\BorderColor2", Name), Color.Empty);
        this.BorderColor3 = reader.GetColor(string.Format("{0}\\BorderColor3", Name), Color.Empty);
        // Resets the values TabsStyle put in its initializers, so after Load DefaultBackColor is
        // Color.Empty and TabMargin is (0, 0) for every state.
        this.DefaultBackColor = Color.Empty;
        TabMargin = new Point();
        foreach (IBoxStyle style in this.buttonStyles.Values)
        {
            ((BoxStyle)style).Load(reader);
        }
    }

    public override string ToString()
    {
        return Name;
    }
}
