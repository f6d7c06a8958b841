/*
 * Drives the toolbar combo boxes for block style, font family and font size. A static table maps
 * each CommandComboBox value to four delegates: a filler that lists the choices, a syncer that
 * shows the selection's current value, an applier that writes a picked value into the document,
 * and an enabled check. FillComboBox fills a box's items, SyncComboBoxWithSelection reads the
 * editor selection into it, and ApplyComboBoxValue writes a picked value back inside an editor
 * transaction. The shared updating flag is set while a syncer or ClearComboBox writes to a box.
 * Any ApplyComboBoxValue call made during that write is ignored, so a display update is not turned
 * into an edit.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.NormeRel.Internal;
using C1.Win.NormeRel.Resources;
using CssPropertyNames = EditorConstants.CssPropertyNames;
using CssKeywordValues = EditorConstants.CssValues;

namespace C1.Win.NormeRel.ToolStrips
{
    [ToolboxItem(false)]
    internal static class ComboBoxCommands
    {
        /// <summary>
        /// Shows the selection's current value in the combo box; it sets only the box, never the
        /// document.
        /// </summary>
        private delegate void ComboSelectionSync(NormeRel editor, ToolStripComboBox comboBox);
		
        /// <summary>
        /// Applies the picked text; items is the full entry list, which the style applier uses to
        /// find tags to take off.
        /// </summary>
        private delegate void ComboValueApplier(NormeRel editor, string value, string[] items);
		
        /// <summary>
        /// Adds the command's entries and sets the box width; FillComboBox clears the items before
        /// calling it.
        /// </summary>
        private delegate void ComboFiller(ToolStripComboBox comboBox);
		
        /// <summary>
        /// Decides whether a combo command may run for the given editor; a null check counts as
        /// always enabled.
        /// </summary>
        private delegate bool ComboEnabledCheck(NormeRel editor);

        /// <summary>
        /// Holds the four delegates of one command; the three-argument constructor leaves
        /// EnabledCheck null, which CanExecuteComboCommand treats as always enabled.
        /// </summary>
        private class ComboBoxCommandInfo
        {
            private readonly ComboFiller filler;

            private readonly ComboSelectionSync syncer;

            private readonly ComboValueApplier applier;

            private readonly ComboEnabledCheck enabledCheck;

            public ComboBoxCommandInfo(ComboFiller filler, ComboValueApplier applier, ComboSelectionSync syncer)
            {
                this.filler = filler;
                this.applier = applier;
                this.syncer = syncer;
            }

            public ComboBoxCommandInfo(ComboFiller filler, ComboValueApplier applier, ComboSelectionSync syncer, ComboEnabledCheck enabledCheck)
            {
                this.filler = filler;
                this.applier = applier;
                this.syncer = syncer;
                this.enabledCheck = enabledCheck;
            }

            public ComboFiller Filler
            {
                get
                {
                    return this.filler;
                }
            }

            public ComboValueApplier Applier
            {
                get
                {
                    return this.applier;
                }
            }

            public ComboSelectionSync Syncer
            {
                get
                {
                    return this.syncer;
                }
            }

            public ComboEnabledCheck EnabledCheck
            {
                get
                {
                    return this.enabledCheck;
                }
            }
        }

        /// <summary>
        /// Keyed by CommandComboBox and filled in the static constructor; CommandComboBox.None is
        /// not registered, so it looks up as null.
        /// </summary>
        private static Hashtable commands;

        /// <summary>
        /// True only while a syncer or ClearComboBox sets SelectedIndex or Text; each reset sits in
        /// a finally block, so an exception cannot leave it set. Being static, it is shared by
        /// every combo box.
        /// </summary>
        private static bool updating;

        static ComboBoxCommands()
        {
            ComboBoxCommands.commands = new Hashtable();
            ComboBoxCommands.updating = false;

            // Register takes the filler, syncer, applier and check in that order and passes them
            // to the info constructor as filler, applier, syncer, check, so the two argument
            // orders differ.
            ComboBoxCommands.Register(CommandComboBox.Style, new ComboFiller(ComboBoxCommands.FillStyleCombo), new ComboSelectionSync(ComboBoxCommands.SyncStyleCombo), new ComboValueApplier(ComboBoxCommands.ApplyStyleValue), new ComboEnabledCheck(ComboBoxCommands.IsDesignMode));
            ComboBoxCommands.Register(CommandComboBox.FontFamily, new ComboFiller(ComboBoxCommands.FillFontFamilyCombo), new ComboSelectionSync(ComboBoxCommands.SyncFontFamilyCombo), new ComboValueApplier(ComboBoxCommands.ApplyFontFamily), new ComboEnabledCheck(ComboBoxCommands.IsDesignMode));
            ComboBoxCommands.Register(CommandComboBox.FontSize, new ComboFiller(ComboBoxCommands.FillFontSizeCombo), new ComboSelectionSync(ComboBoxCommands.SyncFontSizeCombo), new ComboValueApplier(ComboBoxCommands.ApplyFontSize), new ComboEnabledCheck(ComboBoxCommands.IsDesignMode));
        }

        
        /// <summary>
        /// Items are always cleared first, so refilling never duplicates entries; an unregistered
        /// command leaves the box empty.
        /// </summary>
        internal static void FillComboBox(ToolStripComboBox comboBox, CommandComboBox command)
        {
            ComboBoxCommandInfo info = (ComboBoxCommandInfo)ComboBoxCommands.commands[command];
            comboBox.Items.Clear();
            if (info != null && info.Filler != null)
            {
                info.Filler(comboBox);
            }
        }

        
        /// <summary>
        /// A null editor or None blanks the box instead of syncing; an unregistered command with an
        /// editor leaves the box as it is.
        /// </summary>
        internal static void SyncComboBoxWithSelection(NormeRel editor, ToolStripComboBox comboBox, CommandComboBox command)
        {
            if (editor == null || command == CommandComboBox.None)
            {
                ComboBoxCommands.ClearComboBox(comboBox);
                return;
            }
            ComboBoxCommandInfo info = (ComboBoxCommandInfo)ComboBoxCommands.commands[command];
            if (info != null && info.Syncer != null)
            {
                info.Syncer(editor, comboBox);
            }
        }

        
        /// <summary>
        /// Returns early while updating is set, so values written by a syncer are not reapplied to
        /// the document.
        /// </summary>
        internal static void ApplyComboBoxValue(NormeRel editor, string value, string[] items, CommandComboBox command)
        {
            if (editor == null)
            {
                return;
            }
            if (ComboBoxCommands.updating)
            {
                return;
            }
            ComboBoxCommandInfo info = (ComboBoxCommandInfo)ComboBoxCommands.commands[command];
            if (info != null && info.Applier != null)
            {
                info.Applier(editor, value, items);
            }
        }

        
        /// <summary>
        /// Unlike the color commands, a command missing from the table gives false here instead of
        /// an exception.
        /// </summary>
        internal static bool CanExecuteComboCommand(NormeRel editor, CommandComboBox command)
        {
            if (editor == null)
            {
                return false;
            }
            ComboBoxCommandInfo info = (ComboBoxCommandInfo)ComboBoxCommands.commands[command];
            if (info == null)
            {
                return false;
            }
            if (info.EnabledCheck == null)
            {
                return true;
            }
            return info.EnabledCheck(editor);
        }

        private static Bitmap GetBitmap(string name)
        {
            return (Bitmap)Resources.Resources.ResourceManager.GetObject(name);
        }

        /// <summary>
        /// A command registered through this overload has no enabled check and counts as always
        /// enabled.
        /// </summary>
        private static void Register(CommandComboBox command, ComboFiller filler, ComboSelectionSync syncer, ComboValueApplier applier)
        {
            ComboBoxCommands.commands.Add(command, new ComboBoxCommandInfo(filler, applier, syncer));
        }

        private static void Register(CommandComboBox command, ComboFiller filler, ComboSelectionSync syncer, ComboValueApplier applier, ComboEnabledCheck enabledCheck)
        {
            ComboBoxCommands.commands.Add(command, new ComboBoxCommandInfo(filler, applier, syncer, enabledCheck));
        }

        /// <summary>
        /// Builds the style list: none, paragraph, headings 1 to 6 from the loop (i runs from 1
        /// through 6), then unordered list, ordered list and preformatted text. The sync and apply
        /// methods find each entry's tag with ExtractTagName on its text, and the list order
        /// decides which applied tag wins in SyncStyleCombo.
        /// </summary>
        private static void FillStyleCombo(ToolStripComboBox comboBox)
        {
            comboBox.AutoSize = false;
            comboBox.Width = 150;
            comboBox.Items.Add(Strings.ToolStrips.Style.StyleNone);
            comboBox.Items.Add(Strings.ToolStrips.Style.StyleParagraph);
            for (int i = 1; i < 7; i++)
            {
                comboBox.Items.Add(string.Format(Strings.ToolStrips.Style.StyleHeading, i));
            }
            comboBox.Items.Add(Strings.ToolStrips.Style.StyleUnorderedList);
            comboBox.Items.Add(Strings.ToolStrips.Style.StyleOrderedList);
            comboBox.Items.Add(Strings.ToolStrips.Style.StylePreformattedText);
        }

        private static void SyncStyleCombo(NormeRel editor, ToolStripComboBox comboBox)
        {
            // While the list is dropped down the box is left unchanged; the other syncers and
            // ClearComboBox follow the same rule.
            if (comboBox.DroppedDown)
            {
                return;
            }
            ComboBoxCommands.updating = true;
            try
            {
                string appliedItem = "";
                // The first entry in list order whose tag is applied to the selection wins;
                // entries whose text holds no tag are skipped.
                foreach (string str in comboBox.Items)
                {
                    string tag = ComboBoxCommands.ExtractTagName(str);
                    if (tag != "" && editor.Selection.IsTagApplied(tag))
                    {
                        appliedItem = str;
                        break;
                    }
                }
                // Falls back to index 0, the first entry FillStyleCombo adds, when no tag matched;
                // the -1 check covers an entry that IndexOf cannot find.
                int index = 0;
                if (appliedItem != "")
                {
                    index = comboBox.Items.IndexOf(appliedItem);
                }
                if (index == -1)
                {
                    index = 0;
                }
                comboBox.SelectedIndex = index;
            }
            finally
            {
                ComboBoxCommands.updating = false;
            }
        }

        /// <summary>
        /// Lists a default entry and then the name of every font family installed on the system.
        /// </summary>
        private static void FillFontFamilyCombo(ToolStripComboBox comboBox)
        {
            comboBox.AutoSize = false;
            comboBox.Width = 180;
            comboBox.Items.Add(Strings.ToolStrips.Style.DefaultFontFamily);
            foreach (FontFamily fontFamily in FontFamily.Families)
            {
                comboBox.Items.Add(fontFamily.Name);
            }
        }

        private static void SyncFontFamilyCombo(NormeRel editor, ToolStripComboBox comboBox)
        {
            if (comboBox.DroppedDown)
            {
                return;
            }
            ComboBoxCommands.updating = true;
            try
            {
                // A null CSS value becomes empty; the value is lower-cased and trimmed before
                // matching.
                string family = (editor.Selection.GetStyleValue(CssPropertyNames.FontFamily) ?? "").ToLowerInvariant().Trim();
                // unresolved is true when a font family is present but was not resolved to one value,
                // which shows as empty text instead of the default entry.
                bool unresolved = string.IsNullOrEmpty(family) ? editor.Selection.IsStyleAppliedToAnyRangePart(CssPropertyNames.FontFamily) : true;
                string shown = "";
                if (!string.IsNullOrEmpty(family))
                {
                    // Matches the value against the entries ignoring case, e.g. "arial" shows the
                    // "Arial" entry. A value that matches no entry, such as a list of several
                    // families, leaves shown empty.
                    foreach (string str in comboBox.Items)
                    {
                        if (string.Compare(str, family, true) == 0)
                        {
                            shown = str;
                            break;
                        }
                    }
                }
                // A match shows that entry. A non-empty unmatched value, or no value while some
                // part of the range has a family, shows empty text. No family anywhere shows the
                // default entry.
                if (shown != "")
                {
                    comboBox.Text = shown;
                }
                else
                {
                    if (unresolved)
                    {
                        comboBox.Text = "";
                    }
                    else
                    {
                        comboBox.Text = Strings.ToolStrips.Style.DefaultFontFamily;
                    }
                }
            }
            finally
            {
                ComboBoxCommands.updating = false;
            }
        }

        private static void FillFontSizeCombo(ToolStripComboBox comboBox)
        {
			comboBox.AutoSize = false;
			comboBox.Width = 100;
            // A default entry followed by seven fixed sizes, which SyncFontSizeCombo and
            // ApplyFontSize map to and from the CSS keyword constants.
            comboBox.Items.Add(Strings.ToolStrips.Style.DefaultFontSize);
            comboBox.Items.Add(Strings.ToolStrips.Style.FontSize8pt);
            comboBox.Items.Add(Strings.ToolStrips.Style.FontSize10pt);
            comboBox.Items.Add(Strings.ToolStrips.Style.FontSize12pt);
            comboBox.Items.Add(Strings.ToolStrips.Style.FontSize14pt);
            comboBox.Items.Add(Strings.ToolStrips.Style.FontSize18pt);
            comboBox.Items.Add(Strings.ToolStrips.Style.FontSize24pt);
            comboBox.Items.Add(Strings.ToolStrips.Style.FontSize36pt);
        }

        private static void SyncFontSizeCombo(NormeRel editor, ToolStripComboBox comboBox)
        {
            if (comboBox.DroppedDown)
            {
                return;
            }
            ComboBoxCommands.updating = true;
            try
            {
                // Spaces are also removed so the value can be compared directly with the keyword
                // constants.
                string size = (editor.Selection.GetStyleValue(CssPropertyNames.FontSize) ?? "").ToLowerInvariant().Trim().Replace(" ", "");
                bool unresolved = string.IsNullOrEmpty(size) ? editor.Selection.IsStyleAppliedToAnyRangePart(CssPropertyNames.FontSize) : true;
                string shown = "";
                // Any non-empty value ends with shown set, either to a listed label or to the raw
                // value; e.g. an unlisted "13px" shows as typed. So unresolved only matters when
                // the value is empty.
                if (!string.IsNullOrEmpty(size))
                {
                    if (size == CssKeywordValues.EightPt)
                    {
                        shown = Strings.ToolStrips.Style.FontSize8pt;
                    }
                    else
                    {
                        if (size == CssKeywordValues.TenPt)
                        {
                            shown = Strings.ToolStrips.Style.FontSize10pt;
                        }
                        else
                        {
                            if (size == CssKeywordValues.TwelvePt)
                            {
                                shown = Strings.ToolStrips.Style.FontSize12pt;
                            }
                            else
                            {
                                if (size == CssKeywordValues.FourteenPt)
                                {
                                    shown = Strings.ToolStrips.Style.FontSize14pt;
                                }
                                else
                                {
                                    if (size == CssKeywordValues.EighteenPt)
                                    {
                                        shown = Strings.ToolStrips.Style.FontSize18pt;
                                    }
                                    else
                                    {
                                        if (size == CssKeywordValues.TwentyFourPt)
                                        {
                                            shown = Strings.ToolStrips.Style.FontSize24pt;
                                        }
                                        else
                                        {
                                            if (size == CssKeywordValues.ThirtySixPt)
                                            {
                                                shown = Strings.ToolStrips.Style.FontSize36pt;
                                            }
                                            else
                                            {
                                                shown = size;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // With no value, the box shows empty text if some part of the range has a size,
                // and the default entry otherwise.
                if (shown != "")
                {
                    comboBox.Text = shown;
                }
                else
                {
                    if (unresolved)
                    {
                        comboBox.Text = "";
                    }
                    else
                    {
                        comboBox.Text = Strings.ToolStrips.Style.DefaultFontSize;
                    }
                }
            }
            finally
            {
                ComboBoxCommands.updating = false;
            }
        }

        /// <summary>
        /// Setting SelectedIndex to -1 and Text to empty while the updating flag is set blanks the
        /// box without applying anything.
        /// </summary>
        private static void ClearComboBox(ToolStripComboBox comboBox)
        {
            if (comboBox.DroppedDown)
            {
                return;
            }
            try
            {
                ComboBoxCommands.updating = true;
                comboBox.SelectedIndex = -1;
                comboBox.Text = "";
            }
            finally
            {
                ComboBoxCommands.updating = false;
            }
        }

        /// <summary>
        /// Returns the text between the first '&lt;' and the first '&gt;', for example "Heading 1
        /// &lt;h1&gt;" gives "h1"; with no '&gt;' or with '&gt;' before '&lt;' it returns empty.
        /// With '&gt;' but no '&lt;', open is -1 and the result starts at index 0.
        /// </summary>
        private static string ExtractTagName(string item)
        {
            string result = "";
            int open = item.IndexOf('<');
            int close = item.IndexOf('>');
            if (close > -1 && close > open)
            {
                result = item.Substring(open + 1, close - open - 1);
            }
            return result;
        }

        /// <summary>
        /// Turns the selection into the block the picked entry names. Every other entry whose tag
        /// is applied is taken off first: a tag that IsParagraphElement accepts is replaced by p,
        /// and any other tag is removed. Then the picked tag is applied. Example: picking the h3
        /// entry while h2 is applied handles h2 in the loop, then applies h3. Picking an entry with
        /// no tag only does the taking off.
        /// </summary>
        private static void ApplyStyleValue(NormeRel editor, string value, string[] items)
        {
            editor.BeginTransaction(Strings.Transactions.ApplyFormatting);
            try
            {
                string tag = ComboBoxCommands.ExtractTagName(value);
                foreach (string str in items)
                {
                    if (str != value)
                    {
                        string otherTag = ComboBoxCommands.ExtractTagName(str);
                        if (otherTag != "" && editor.Selection.IsTagApplied(otherTag))
                        {
                            // The p tag is neither removed nor reapplied in this loop.
                            if (otherTag != "p")
                            {
                                if (editor.IsParagraphElement(otherTag))
                                {
                                    editor.Selection.ApplyTag("p");
                                }
                                else
                                {
                                    editor.Selection.RemoveTag(otherTag);
                                }
                            }
                        }
                    }
                }
                // The picked tag is applied only when it is not already present.
                if (tag != "" && !editor.Selection.IsTagApplied(tag))
                {
                    editor.Selection.ApplyTag(tag);
                }
                editor.CommitTransaction();
            }
            catch
            {
                editor.RollbackTransaction();
                throw;
            }
        }

        /// <summary>
        /// Always removes the current family first. The default entry, compared ignoring case,
        /// stops there and leaves no family; any other text is applied as typed.
        /// </summary>
        private static void ApplyFontFamily(NormeRel editor, string value, string[] items)
        {
            editor.BeginTransaction(Strings.Transactions.ApplyFormatting);
            try
            {
                editor.Selection.RemoveStyle(CssPropertyNames.FontFamily, null);
                if (string.Compare(value, Strings.ToolStrips.Style.DefaultFontFamily, true) != 0)
                {
                    editor.Selection.ApplyStyle(CssPropertyNames.FontFamily, value);
                }
                editor.CommitTransaction();
            }
            catch
            {
                editor.RollbackTransaction();
                throw;
            }
        }

        private static void ApplyFontSize(NormeRel editor, string value, string[] items)
        {
            editor.BeginTransaction(Strings.Transactions.ApplyFormatting);
            try
            {
                // Listed sizes map to their CSS keyword values; any other non-empty text is
                // applied as typed, and empty text or the default entry just removes the size.
                editor.Selection.RemoveStyle(CssPropertyNames.FontSize, null);
                // Labels are compared ignoring case, and the seven listed sizes are checked in
                // order before the fallback.
                if (string.Compare(value, Strings.ToolStrips.Style.FontSize8pt, true) == 0)
                {
                    editor.Selection.ApplyStyle(CssPropertyNames.FontSize, CssKeywordValues.EightPt);
                }
                else
                {
                    if (string.Compare(value, Strings.ToolStrips.Style.FontSize10pt, true) == 0)
                    {
                        editor.Selection.ApplyStyle(CssPropertyNames.FontSize, CssKeywordValues.TenPt);
                    }
                    else
                    {
                        if (string.Compare(value, Strings.ToolStrips.Style.FontSize12pt, true) == 0)
                        {
                            editor.Selection.ApplyStyle(CssPropertyNames.FontSize, CssKeywordValues.TwelvePt);
                        }
                        else
                        {
                            if (string.Compare(value, Strings.ToolStrips.Style.FontSize14pt, true) == 0)
                            {
                                editor.Selection.ApplyStyle(CssPropertyNames.FontSize, CssKeywordValues.FourteenPt);
                            }
                            else
                            {
                                if (string.Compare(value, Strings.ToolStrips.Style.FontSize18pt, true) == 0)
                                {
                                    editor.Selection.ApplyStyle(CssPropertyNames.FontSize, CssKeywordValues.EighteenPt);
                                }
                                else
                                {
                                    if (string.Compare(value, Strings.ToolStrips.Style.FontSize24pt, true) == 0)
                                    {
                                        editor.Selection.ApplyStyle(CssPropertyNames.FontSize, CssKeywordValues.TwentyFourPt);
                                    }
                                    else
                                    {
                                        if (string.Compare(value, Strings.ToolStrips.Style.FontSize36pt, true) == 0)
                                        {
                                            editor.Selection.ApplyStyle(CssPropertyNames.FontSize, CssKeywordValues.ThirtySixPt);
                                        }
                                        else
                                        {
                                            // Example: "13px" matches no label and is applied as
                                            // is.
                                            if (!string.IsNullOrEmpty(value) && string.Compare(value, Strings.ToolStrips.Style.DefaultFontSize, true) != 0)
                                            {
                                                editor.Selection.ApplyStyle(CssPropertyNames.FontSize, value);
                                            }     
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                editor.CommitTransaction();
            }
            catch
            {
                editor.RollbackTransaction();
                throw;
            }
        }



        /// <summary>
        /// Shared enabled check of the three combo commands: they are available only in Design
        /// mode.
        /// </summary>
        private static bool IsDesignMode(NormeRel editor)
        {
            return (editor.Mode == EditorMode.Design);
        }
    }
}
