/*
 * Style for one caption state: font, colors, background, trail image and the styles of the
 * caption's buttons, which it exposes by acting as its own IButtonStyles. CaptionsStyle constructs
 * it with a path such as "P\Captions\Active". It creates its button box styles beneath that path
 * and forwards Load to each of them.
 */
using System.Drawing;
using System.Collections.Generic;
using C1.Win.CalviNix.Docking;
using C1.Win.CalviNix.Docking.Drawing;
using C1.Win.CalviNix.Docking.Style;

internal sealed class CaptionStyle:
    ICaptionStyle,
    IBoxStyle,
    IButtonStyles
{
    readonly IFontOwner fontOwner;
    ThemeBrush background;
    Font font;
    /// <summary>
    /// Keyed by button state; which states exist depends on the caption's name (see the
    /// constructor).
    /// </summary>
    readonly IDictionary<State, IBoxStyle> buttonStyles;

    public CaptionStyle(string parent, string name, IFontOwner fontOwner)
    {
        this.Name = string.Format("{0}\\{1}", parent, name);
        this.fontOwner = fontOwner;
        this.buttonStyles = new Dictionary<State, IBoxStyle>();
        // A name ending in "Disabled" gets only a Disabled button style; Active and Inactive get
        // Normal, Hot and Pressed. Asking the indexer for a state that was not added throws
        // KeyNotFoundException.
        if (!name.EndsWith("Disabled"))
        {
            this.buttonStyles.Add(
                State.Normal,
                new BoxStyle(this.Name, "Buttons\\Normal"));
            this.buttonStyles.Add(
                State.Hot,
                new BoxStyle(this.Name, "Buttons\\Hot"));
            this.buttonStyles.Add(
                State.Pressed,
                new BoxStyle(this.Name, "Buttons\\Pressed"));
        }
        else
        {
            this.buttonStyles.Add(
                State.Disabled,
                new BoxStyle(this.Name, "Buttons\\Disabled"));
        }
        this.ForeColor = SystemColors.ControlText;
        this.BorderColor = SystemColors.ActiveBorder;
    }
 
    public string Name { get; private set; }

    public Font Font
    {
        get
        {
            // While no font has been set or loaded, the owner's font is returned, so changes to
            // the owner's font show through.
            return font ?? fontOwner.Font;
        }
        set
        {
            font = value;
        }
    }

    public Color ForeColor { get; set; }

    public Color BorderColor { get; set; }

    internal ThemeBrush Background
    {
        get
        {
            return background;
        }
        set
        {
            background = value;
        }
    }

    public Image TrailImage { get; set; }

    public Brush GetBackgroundBrush(Rectangle bounds)
    {
        if (this.background != null)
            return this.background.CreateBrush(bounds);
        return null;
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

    internal void Load(IConfigurationReader reader)
    {
        // Each value is read from a key under Name, e.g. "P\Captions\Active\Font". The border
        // color fallback here is ControlText, not the ActiveBorder set in the constructor.
        this.font = reader.GetFont(string.Format("{0}\\Font", Name), fontOwner.Font);
        this.ForeColor = reader.GetColor(string.Format("{0}\\ForeColor", Name), SystemColors.ControlText);
        this.BorderColor = reader.GetColor(string.Format("{0}\\BorderColor", Name), SystemColors.ControlText);
        this.background = reader.GetNode(string.Format("{0}\\Background", Name));
        // The cast holds because the constructor stores only BoxStyle instances.
        foreach (IBoxStyle item in this.buttonStyles.Values)
        {
            ((BoxStyle)item).Load(reader);
        }
        TrailImage = reader.GetImage(Name + "\\TrailImage");
    }

    public override string ToString()
    {
        return Name;
    }
}
