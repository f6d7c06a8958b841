/*
 * Immutable key combination tied to one command. It holds three modifier flags and a key, and
 * gives a readable text form.
 */
using System.Windows.Forms;
using C1.Win.NormeRel.ToolStrips;

class KeyShortcut
{
    readonly bool ctrl;
    readonly bool alt;
    readonly bool shift;
    readonly Keys key;
    readonly CommandButton command;
    public KeyShortcut(bool control, bool alt, bool shift, Keys value, CommandButton button)
    {
        this.ctrl = control;
        this.alt = alt;
        this.shift = shift;
        this.key = value;
        this.command = button;
    }
    public bool Ctrl { get { return ctrl; } }
    public bool Alt { get { return alt; } }
    public bool Shift { get { return shift; } }
    public Keys Key { get { return key ; } }
    public CommandButton Command { get { return command; } }
    /// <summary>
    /// Joins the set modifiers with plus signs and appends the key name. For example, Ctrl and
    /// Shift with Insert give Ctrl+Shift+Insert.
    /// </summary>
    public override string ToString()
    {
        string result = "";
        if (this.Ctrl)
            result = "Ctrl";
        if (this.Alt)
        {
            if (result != "")
                result += "+";
            result += "Alt";
        }
        if (this.Shift)
        {
            if (result != "")
                result += "+";
            result += "Shift";
        }
        result += "+" + key.ToString();
        return result;
    }
}
