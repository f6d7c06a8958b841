/*
 * Describes a box's foreground, border and background under a configuration path and reads those
 * values from a reader. TabItemStyle derives from it, and the caption, tab area and tab styles use
 * it for each button state.
 */
using System.Drawing;
using C1.Win.CalviNix.Docking.Style;
using C1.Win.CalviNix.Docking.Drawing;

internal class BoxStyle:
    IBoxStyle
{
    ThemeBrush background;

    public BoxStyle(string parent, string name)
    {
        this.Name = string.Format("{0}\\{1}", parent, name);
        this.ForeColor = SystemColors.ControlText;
    }

    public Color ForeColor { get; set; }

    public Color BorderColor { get; set; }

    /// <summary>
    /// Returns null while no background node has been loaded; otherwise the node creates a brush
    /// for the given bounds.
    /// </summary>
    public virtual Brush GetBackgroundBrush(Rectangle bounds)
    {
        if (this.background != null)
            return this.background.CreateBrush(bounds);
        return null;
    }

    public string Name { get; private set; }

    internal virtual void Load(IConfigurationReader reader)
    {
        this.ForeColor = reader.GetColor(string.Format("{0}\\ForeColor", Name), SystemColors.ControlText);
        this.BorderColor = reader.GetColor(string.Format("{0}\\BorderColor", Name), Color.Empty);
        this.background = reader.GetNode(string.Format("{0}\\Background", Name));
    }

    public override string ToString()
    {
        return Name;
    }
}
