/*
 * Drives a toolstrip split button that shows and toggles the CSS borders of an editor selection. A
 * static table maps each CommandSplitButton to a record holding a label, a tooltip, an icon and
 * four delegates, and the static constructor fills it once. RefreshSplitButton fills the drop-down
 * from that record. SyncBorderChecks reads the selection's border properties through GetBorders
 * and mirrors them as checks on the items and the button. ExecuteBorderItem calls ApplyBorders and
 * then re-syncs. Each menu item's bit is tied to its position in the drop-down, so
 * PopulateBorderMenu's order must match the BorderFlags values.
 */
using System;
using System.Linq;
using System.Collections;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Design;
using C1.Win.NormeRel;
using C1.Win.NormeRel;
using C1.Win.NormeRel.ToolStrips;

[ToolboxItem(false)]
static class BorderSplitButtons
{
    /// <summary>
    /// Keyed by CommandSplitButton, with BorderCommandInfo values. The Hashtable indexer returns
    /// null for a command that was never registered, and every lookup below checks for that.
    /// </summary>
    static Hashtable commands = new Hashtable();
    /// <summary>
    /// Checked by ExecuteBorderItem; while it is true, clicks change nothing.
    /// </summary>
    static bool suppressExecution = false;
    /// <summary>
    /// Runs once before the class is first used. None gets an entry with empty text and no
    /// delegates, so lookups for it succeed but nothing populates, reads or applies. Border gets
    /// the full set, with IsDesignMode as its enabled test.
    /// </summary>
    static BorderSplitButtons()
    {
        Register(
            CommandSplitButton.None,
            "", "", "",
            null, null, null, null);
        Register(
            CommandSplitButton.Border, 
            Strings.ToolStrips.Style.BorderAll, Strings.ToolStrips.Style.BorderAllTooltip, "BorderAll",
            PopulateBorderMenu, GetBorders, ApplyBorders, IsDesignMode);
    }

    /// <summary>
    /// Immutable record of one split-button command. Any delegate may be null. Callers treat a null
    /// delegate as no behavior, except IsEnabled, where null means always enabled.
    /// </summary>
    private class BorderCommandInfo
    {
        private readonly string label;
        private readonly string tooltip;
        private readonly string iconName;
        private readonly MenuPopulator populateMenu;
        private readonly EnabledPredicate isEnabled;
        private readonly StateGetter getState;
        private readonly StyleApplier applyStyle;

        public BorderCommandInfo(
            string label,
            string tooltip,
            string iconName,
            MenuPopulator populateMenu,
            StateGetter getState,
            StyleApplier applyStyle,
            EnabledPredicate isEnabled)
        {
            this.label = label;
            this.tooltip = tooltip;
            this.iconName = iconName;
            this.populateMenu = populateMenu;
            this.isEnabled = isEnabled;
            this.getState = getState;
            this.applyStyle = applyStyle;
        }
        public string Label { get { return label; } }
        public string Tooltip { get { return tooltip; } }
        public string IconName { get { return iconName; } }
        public MenuPopulator PopulateMenu { get { return populateMenu; } }
        public EnabledPredicate IsEnabled { get { return isEnabled; } }
        public StateGetter GetState { get { return getState; } }
        public StyleApplier ApplyStyle { get { return applyStyle; } }
    }
    
    // icon names
    private static class BorderIconNames
    {
        internal const string BorderAll = "BorderAll";
        internal const string BorderTop = "BorderTop";
        internal const string BorderRight = "BorderRight";
        internal const string BorderBottom = "BorderBottom";
        internal const string BorderLeft = "BorderLeft";
        internal const string BorderNone = "BorderNone";
    }

    /// <summary>
    /// Each value is one bit and matches a drop-down position: item i carries 1 &lt;&lt; i, so
    /// All=1 is item 0 and None=32 is item 5. None has a bit of its own rather than zero, so
    /// GetBorders always includes it.
    /// </summary>
    [Flags]
    internal enum BorderFlags
    {
        All = 1,
        Top = 2,
        Right = 4,
        Bottom = 8,
        Left = 16,
        None = 32,
    }
    /// <summary>
    /// StateGetter returns a BorderFlags bit set as an int. StyleApplier takes one such value and
    /// whether to add the border (true) or only clear it (false).
    /// </summary>
    private delegate void MenuPopulator(ToolStripSplitButton button);
    private delegate int StateGetter(NormeRel editor);
    private delegate void StyleApplier(NormeRel editor, int borders, bool set);
    private delegate bool EnabledPredicate(NormeRel editor);

    /// <summary>
    /// Adds the six items in bit order, and each Tag holds the item's BorderFlags value.
    /// SyncBorderChecks pairs item i with bit 1 &lt;&lt; i, so reordering these lines would check
    /// the wrong items.
    /// </summary>
    private static void PopulateBorderMenu(ToolStripSplitButton button)
    {
        button.DropDownItems.Add(Strings.ToolStrips.Style.BorderAll, GetIcon(BorderIconNames.BorderAll.ToString())).Tag = BorderFlags.All;
        button.DropDownItems.Add(Strings.ToolStrips.Style.BorderTop, GetIcon(BorderIconNames.BorderTop.ToString())).Tag = BorderFlags.Top;
        button.DropDownItems.Add(Strings.ToolStrips.Style.BorderRight, GetIcon(BorderIconNames.BorderRight.ToString())).Tag = BorderFlags.Right;
        button.DropDownItems.Add(Strings.ToolStrips.Style.BorderBottom, GetIcon(BorderIconNames.BorderBottom.ToString())).Tag = BorderFlags.Bottom;
        button.DropDownItems.Add(Strings.ToolStrips.Style.BorderLeft, GetIcon(BorderIconNames.BorderLeft.ToString())).Tag = BorderFlags.Left;
        button.DropDownItems.Add(Strings.ToolStrips.Style.BorderNone, GetIcon(BorderIconNames.BorderNone.ToString())).Tag = BorderFlags.None;
    }

    /// <summary>
    /// Builds the bit set from the selection. A side's bit is set when its shorthand or any of its
    /// style, width or color properties has a non-empty value. The result starts at None, so it
    /// always contains 32. For example, a selection with only top and left properties yields 32 | 2
    /// | 16 = 50.
    /// </summary>
    private static int GetBorders(NormeRel editor)
    {
        BorderFlags value = BorderFlags.None;
        Selection sel = editor.Selection;
        if (sel.GetStyleValue(EditorConstants.CssPropertyNames.Border) != "" || sel.GetStyleValue(EditorConstants.CssPropertyNames.BorderStyle) != "" || sel.GetStyleValue(EditorConstants.CssPropertyNames.BorderWidth) != "" || sel.GetStyleValue(EditorConstants.CssPropertyNames.BorderColor) != "")
            value |= BorderFlags.All;
        if (sel.GetStyleValue(EditorConstants.CssPropertyNames.BorderTop) != "" || sel.GetStyleValue(EditorConstants.CssPropertyNames.BorderTopStyle) != "" || sel.GetStyleValue(EditorConstants.CssPropertyNames.BorderTopWidth) != "" || sel.GetStyleValue(EditorConstants.CssPropertyNames.BorderTopColor) != "")
            value |= BorderFlags.Top;
        if (sel.GetStyleValue(EditorConstants.CssPropertyNames.BorderRight) != "" || sel.GetStyleValue(EditorConstants.CssPropertyNames.BorderRightStyle) != "" || sel.GetStyleValue(EditorConstants.CssPropertyNames.BorderRightWidth) != "" || sel.GetStyleValue(EditorConstants.CssPropertyNames.BorderRightColor) != "")
            value |= BorderFlags.Right;
        if (sel.GetStyleValue(EditorConstants.CssPropertyNames.BorderBottom) != "" || sel.GetStyleValue(EditorConstants.CssPropertyNames.BorderBottomStyle) != "" || sel.GetStyleValue(EditorConstants.CssPropertyNames.BorderBottomWidth) != "" || sel.GetStyleValue(EditorConstants.CssPropertyNames.BorderBottomColor) != "")
            value |= BorderFlags.Bottom;
        if (sel.GetStyleValue(EditorConstants.CssPropertyNames.BorderLeft) != "" || sel.GetStyleValue(EditorConstants.CssPropertyNames.BorderLeftStyle) != "" || sel.GetStyleValue(EditorConstants.CssPropertyNames.BorderLeftWidth) != "" || sel.GetStyleValue(EditorConstants.CssPropertyNames.BorderLeftColor) != "")
            value |= BorderFlags.Left;
        return (int)value;
    }

    /// <summary>
    /// Hashtable.Add throws ArgumentException if the command is already present, so each command
    /// can be registered only once.
    /// </summary>
    private static void Register(CommandSplitButton command, string label, string tooltip, string icon, MenuPopulator populateMenu, StateGetter getState, StyleApplier applyStyle, EnabledPredicate isEnabled)
    {
        commands.Add(command, new BorderCommandInfo(label, tooltip, icon, populateMenu, getState, applyStyle, isEnabled));
    }

    /// <summary>
    /// Used as the enabled test for Border, so the button is enabled only while the editor is in
    /// Design mode.
    /// </summary>
    private static bool IsDesignMode(NormeRel editor)
    {
        return editor.Mode == EditorMode.Design;
    }

    /// <summary>
    /// Clears border properties, and optionally sets them, inside one editor transaction. Values
    /// are compared with ==, so only a single flag has an effect. A combined value such as 2 | 16
    /// matches no branch, and nothing changes.
    /// </summary>
    private static void ApplyBorders(NormeRel editor, int borders, bool set)
    {
        Selection sel = editor.Selection;
        BorderFlags borderActions = (BorderFlags)borders;
        try
        {
            editor.BeginTransaction(LocalizedStrings.TransactionApplyFormatting);
            // All and None clear the four shorthand properties. Each side block below also runs
            // for All and None, so either of them removes every border property.
            if (borderActions == BorderFlags.None || borderActions == BorderFlags.All)
            {
                sel.RemoveStyle(EditorConstants.CssPropertyNames.Border, null);
                sel.RemoveStyle(EditorConstants.CssPropertyNames.BorderStyle, null);
                sel.RemoveStyle(EditorConstants.CssPropertyNames.BorderWidth, null);
                sel.RemoveStyle(EditorConstants.CssPropertyNames.BorderColor, null);
            }
            // A single side clears only that side's four properties and leaves the shorthand and
            // the other sides as they were.
            if (borderActions == BorderFlags.None || borderActions == BorderFlags.All || borderActions == BorderFlags.Top)
            {
                sel.RemoveStyle(EditorConstants.CssPropertyNames.BorderTop, null);
                sel.RemoveStyle(EditorConstants.CssPropertyNames.BorderTopStyle, null);
                sel.RemoveStyle(EditorConstants.CssPropertyNames.BorderTopWidth, null);
                sel.RemoveStyle(EditorConstants.CssPropertyNames.BorderTopColor, null);
            }
            if (borderActions == BorderFlags.None || borderActions == BorderFlags.All || borderActions == BorderFlags.Right)
            {
                sel.RemoveStyle(EditorConstants.CssPropertyNames.BorderRight, null);
                sel.RemoveStyle(EditorConstants.CssPropertyNames.BorderRightStyle, null);
                sel.RemoveStyle(EditorConstants.CssPropertyNames.BorderRightWidth, null);
                sel.RemoveStyle(EditorConstants.CssPropertyNames.BorderRightColor, null);
            }
            if (borderActions == BorderFlags.None || borderActions == BorderFlags.All || borderActions == BorderFlags.Bottom)
            {
                sel.RemoveStyle(EditorConstants.CssPropertyNames.BorderBottom, null);
                sel.RemoveStyle(EditorConstants.CssPropertyNames.BorderBottomStyle, null);
                sel.RemoveStyle(EditorConstants.CssPropertyNames.BorderBottomWidth, null);
                sel.RemoveStyle(EditorConstants.CssPropertyNames.BorderBottomColor, null);
            }
            if (borderActions == BorderFlags.None || borderActions == BorderFlags.All || borderActions == BorderFlags.Left)
            {
                sel.RemoveStyle(EditorConstants.CssPropertyNames.BorderLeft, null);
                sel.RemoveStyle(EditorConstants.CssPropertyNames.BorderLeftStyle, null);
                sel.RemoveStyle(EditorConstants.CssPropertyNames.BorderLeftWidth, null);
                sel.RemoveStyle(EditorConstants.CssPropertyNames.BorderLeftColor, null);
            }

            // With set false this is a pure removal. With set true, All applies the shorthand
            // style, width and color, and each single side applies its own three properties. None
            // has no branch here, so it only clears. Because everything was cleared first, a
            // re-applied side keeps no stale values.
            if (set)
            {
                if (borderActions == BorderFlags.All)
                {
                    sel.ApplyStyle(EditorConstants.CssPropertyNames.BorderStyle, EditorConstants.CssValues.Solid);
                    sel.ApplyStyle(EditorConstants.CssPropertyNames.BorderWidth, EditorConstants.CssValues.OnePt);
                    sel.ApplyStyle(EditorConstants.CssPropertyNames.BorderColor, EditorConstants.CssValues.Black);
                }
                else if (borderActions == BorderFlags.Top)
                {
                    sel.ApplyStyle(EditorConstants.CssPropertyNames.BorderTopStyle, EditorConstants.CssValues.Solid);
                    sel.ApplyStyle(EditorConstants.CssPropertyNames.BorderTopWidth, EditorConstants.CssValues.OnePt);
                    sel.ApplyStyle(EditorConstants.CssPropertyNames.BorderTopColor, EditorConstants.CssValues.Black);
                }
                else if (borderActions == BorderFlags.Right)
                {
                    sel.ApplyStyle(EditorConstants.CssPropertyNames.BorderRightStyle, EditorConstants.CssValues.Solid);
                    sel.ApplyStyle(EditorConstants.CssPropertyNames.BorderRightWidth, EditorConstants.CssValues.OnePt);
                    sel.ApplyStyle(EditorConstants.CssPropertyNames.BorderRightColor, EditorConstants.CssValues.Black);
                }
                else if (borderActions == BorderFlags.Bottom)
                {
                    sel.ApplyStyle(EditorConstants.CssPropertyNames.BorderBottomStyle, EditorConstants.CssValues.Solid);
                    sel.ApplyStyle(EditorConstants.CssPropertyNames.BorderBottomWidth, EditorConstants.CssValues.OnePt);
                    sel.ApplyStyle(EditorConstants.CssPropertyNames.BorderBottomColor, EditorConstants.CssValues.Black);
                }
                else if (borderActions == BorderFlags.Left)
                {
                    sel.ApplyStyle(EditorConstants.CssPropertyNames.BorderLeftStyle, EditorConstants.CssValues.Solid);
                    sel.ApplyStyle(EditorConstants.CssPropertyNames.BorderLeftWidth, EditorConstants.CssValues.OnePt);
                    sel.ApplyStyle(EditorConstants.CssPropertyNames.BorderLeftColor, EditorConstants.CssValues.Black);
                }
            }

            editor.CommitTransaction();
        }
        catch
        {
            // Any exception from the style calls rolls the transaction back and is not rethrown.
            // The caller sees no error, and the selection stays as it was before the call.
            editor.RollbackTransaction();
        }
    }

    /// <summary>
    /// Maps one flag to its tooltip. Combined or unknown values fall to the default and yield an
    /// empty string.
    /// </summary>
    private static string GetBorderTooltip(BorderFlags action)
    {
        switch (action)
        {
            case BorderFlags.All:      return Strings.ToolStrips.Style.BorderAllTooltip;
            case BorderFlags.Top:      return Strings.ToolStrips.Style.BorderTopTooltip;
            case BorderFlags.Right:    return Strings.ToolStrips.Style.BordersRightTooltip;
            case BorderFlags.Bottom:   return Strings.ToolStrips.Style.BorderBottomTooltip;
            case BorderFlags.Left:     return Strings.ToolStrips.Style.BorderLeftTooltip;
            case BorderFlags.None:     return Strings.ToolStrips.Style.BorderNoneTooltip;
            default: return "";
        }
    }

    /// <summary>
    /// Rebuilds the drop-down from the registered record. The button's Tag starts as int 1, the All
    /// value, so clicking the button part before any sync acts on all borders. For None, or an
    /// unregistered command, the items are cleared and the image and tooltip are left as they were.
    /// </summary>
    internal static void RefreshSplitButton(ToolStripSplitButton button, CommandSplitButton command)
    {
        BorderCommandInfo info = (BorderCommandInfo)commands[command];
        button.DropDownItems.Clear();
        if (info != null && info.PopulateMenu != null)
        {
            info.PopulateMenu(button);
            button.Tag = 1;
            button.Image = GetIcon(info.IconName);
            button.ToolTipText = info.Tooltip;
        }
    }
    /// <summary>
    /// Mirrors the selection's borders onto the drop-down. Example: GetBorders returns 50. Item 0
    /// (bit 1) is unchecked. Item 1 (bit 2, Top) is checked and, being the first checked item,
    /// gives the button its image, Tag and tooltip. Item 4 (bit 16, Left) is checked only. Item 5
    /// is skipped.
    /// </summary>
    internal static void SyncBorderChecks(NormeRel editor, NormeRelToolStripSplitButton button, CommandSplitButton command)
    {
        if (editor != null && command != CommandSplitButton.None)
        {
            BorderCommandInfo info = (BorderCommandInfo)commands[command];
            if (info != null && info.GetState != null)
            {
                int value = info.GetState(editor);
                int itemValue = 1;
                bool foundChecked = false;
                for (int i = 0; i < button.DropDownItems.Count; i++)
                {
                    ToolStripMenuItem menuItem = button.DropDownItems[i] as ToolStripMenuItem;
                    if (menuItem != null)
                    {
                        // Bit 32 is excluded because GetBorders always sets None, which would
                        // otherwise check the None item for every selection.
                        if ((value & itemValue) != 0 && itemValue != 32)
                        {
                            menuItem.Checked = true;
                            if (!foundChecked)
                            {
                                button.Checked = true;
                                if (button.Image != menuItem.Image)
                                    button.Image = menuItem.Image;
                                button.Tag = menuItem.Tag;
                                button.ToolTipText = GetBorderTooltip((BorderFlags)menuItem.Tag);
                                foundChecked = true;
                            }
                        }
                        else
                        {
                            menuItem.Checked = false;
                        }
                    }
                    // itemValue advances for every item, whether or not it is a menu item, so
                    // position alone decides the bit.
                    itemValue *= 2;
                }
                // When no side bit is set, the button is unchecked but keeps the image, Tag and
                // tooltip from the last checked item.
                if (!foundChecked)
                    button.Checked = false;
            }
        }
    }
    /// <summary>
    /// Applies a border toggle and then re-syncs the checks. A null menuItem means the button part
    /// was clicked. The value then comes from the button's Tag, which is either the first checked
    /// item from the last sync or 1 from RefreshSplitButton.
    /// </summary>
    internal static void ExecuteBorderItem(NormeRel editor, NormeRelToolStripSplitButton button, ToolStripMenuItem menuItem, CommandSplitButton command)
    {
        if (editor == null || suppressExecution)
            return;
        BorderCommandInfo info = (BorderCommandInfo)commands[command];
        if (info != null && info.ApplyStyle != null)
        { 
            // The set flag is the negation of the current check. A checked item clears its border;
            // an unchecked item clears it and then sets it.
            if (menuItem == null)
                info.ApplyStyle(editor, (int)button.Tag, !button.Checked);
            else
                info.ApplyStyle(editor, (int)menuItem.Tag, !menuItem.Checked);

            // Re-reading the selection after the change keeps the checks, image and Tag consistent
            // with what ApplyBorders actually left.
            SyncBorderChecks(editor, button, command);
        }
    }
    /// <summary>
    /// Returns false for a null editor or an unregistered command, and true when no predicate is
    /// registered, as for None. Otherwise the predicate decides, which for Border means the editor
    /// must be in Design mode.
    /// </summary>
    internal static bool IsBorderEnabled(NormeRel editor, CommandSplitButton command)
    {
        if (editor == null)
            return false;

        BorderCommandInfo info = (BorderCommandInfo)commands[command];
        if (info == null)
            return false;

        if (info.IsEnabled == null)
            return true;

        return info.IsEnabled(editor);
    }

    /// <summary>
    /// ResourceManager.GetObject returns null for a missing resource name, and the cast passes null
    /// through, so the item or button gets no image.
    /// </summary>
    private static Bitmap GetIcon(string icon)
    {
        return (Bitmap)C1.Win.NormeRel.Resources.Resources.ResourceManager.GetObject(icon);
    }
}
