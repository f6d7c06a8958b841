/*
 * Connects toolbar combo boxes to a NormeRel editor for paragraph style, font family and font
 * size. A static table keyed by CommandComboBox holds, for each command, delegates that fill the
 * item list, show the current selection's formatting, apply a chosen value and report whether the
 * box is enabled. Callers fill a box with Init, refresh it with Update, send a user's choice to
 * DoAction and query GetControlEnabled. The shared s_updating flag is raised while Update or
 * EmptyComboBox writes to a box, and DoAction does nothing while it is set. Every apply method
 * runs inside an editor transaction that is rolled back on any exception, which is then rethrown.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using static C1.Win.NormeRel.Internal.Const;
using C1.Win.NormeRel.Resources;

namespace C1.Win.NormeRel.ToolStrips
{
    [ToolboxItem(false)]
    internal static class ComboBoxAdapter
    {
        /// <summary>
        /// Delegates for the four roles a registered command can have: fill the items, write a
        /// value to the editor, read the editor back into the box, and decide whether the box is
        /// enabled.
        /// </summary>
        private delegate void InitItems(ToolStripComboBox comboBox);
        private delegate void ApplyCommand(NormeRel editor, string value, string[] allPossibleValues);
        private delegate void UpdateComboBox(NormeRel editor, ToolStripComboBox comboBox);
        private delegate bool GetControlState(NormeRel editor);

        /// <summary>
        /// Maps each CommandComboBox value to its ComboBoxInfo. A command with no entry is skipped
        /// by Init, Update and DoAction, and GetControlEnabled reports it as disabled.
        /// </summary>
        private static Hashtable s_comboBoxes;
        /// <summary>
        /// Set while code in this class writes to a combo box. DoAction returns early while it is
        /// set, so values written from the editor's state are not applied back to the editor.
        /// </summary>
        private static bool      s_updating;

        /// <summary>
        /// Immutable bundle of one command's delegates. Any of them may be null, and each caller
        /// checks for null before invoking it.
        /// </summary>
        private class ComboBoxInfo
        {
            private readonly InitItems _initItems;
            private readonly ApplyCommand _applyCommand;
            private readonly UpdateComboBox _updateComboBox;
            private readonly GetControlState _getControlEnabled;

            /// <summary>
            /// Leaves the enabled-state delegate null, and GetControlEnabled then treats the box as
            /// always enabled.
            /// </summary>
            public ComboBoxInfo(InitItems initItems, ApplyCommand applyCommand, UpdateComboBox updateComboBox)
            {
                _initItems = initItems;
                _applyCommand = applyCommand;
                _updateComboBox = updateComboBox;
            }

            public ComboBoxInfo(InitItems initItems, ApplyCommand applyCommand, UpdateComboBox updateComboBox, GetControlState getControlEnabled)
            {
                _initItems = initItems;
                _applyCommand = applyCommand;
                _updateComboBox = updateComboBox;
                _getControlEnabled = getControlEnabled;
            }

            public InitItems InitItems
            {
                get { return _initItems; }
            }

            public ApplyCommand ApplyCommand
            {
                get { return  _applyCommand; }
            }

            public UpdateComboBox UpdateComboBox
            {
                get { return _updateComboBox; }
            }

            public GetControlState GetControlEnabled
            {
                get { return _getControlEnabled; }
            }
        }

        /// <summary>
        /// Registers the three supported commands. Note that AddComboBox takes the update delegate
        /// before the apply delegate, while ComboBoxInfo takes them the other way round.
        /// Hashtable.Add throws on a duplicate key, so registering a command twice makes type
        /// initialization fail.
        /// </summary>
        static ComboBoxAdapter()
        {
            s_comboBoxes = new Hashtable();
            s_updating = false;

            AddComboBox(CommandComboBox.Style, new InitItems(InitStyleItems), new UpdateComboBox(UpdateStyle), new ApplyCommand(ApplyStyle), new GetControlState(GetDesignMode));
            AddComboBox(CommandComboBox.FontFamily, new InitItems(InitFontFamilyItems), new UpdateComboBox(UpdateFontFamily), new ApplyCommand(ApplyFontFamily), new GetControlState(GetDesignMode));
            AddComboBox(CommandComboBox.FontSize, new InitItems(InitFontSizeItems), new UpdateComboBox(UpdateFontSize), new ApplyCommand(ApplyFontSize), new GetControlState(GetDesignMode));
        }

        /// <summary>
        /// Clears the items even when the command has no entry, so an unregistered command leaves
        /// an empty list.
        /// </summary>
        internal static void Init(ToolStripComboBox comboBox, CommandComboBox command)
        {
            ComboBoxInfo info = (ComboBoxInfo)s_comboBoxes[command];
            comboBox.Items.Clear();
            if (info != null && info.InitItems != null)
                info.InitItems(comboBox);
        }

        internal static void Update(NormeRel editor, ToolStripComboBox comboBox, CommandComboBox command)
        {
            // A missing editor or the None command blanks the box rather than showing stale
            // formatting.
            if (editor == null || command == CommandComboBox.None)
            {
                EmptyComboBox(comboBox);
                return;
            }

            ComboBoxInfo info = (ComboBoxInfo)s_comboBoxes[command];
            if (info != null && info.UpdateComboBox != null)
                info.UpdateComboBox(editor, comboBox);
        }

        internal static void DoAction(NormeRel editor, string value, string[] allPossibleValues, CommandComboBox command)
        {
            // Ignores the call while s_updating is set, so a programmatic write to a box is never
            // treated as a user command.
            if (editor == null || s_updating)
                return;

            ComboBoxInfo info = (ComboBoxInfo)s_comboBoxes[command];
            if (info != null && info.ApplyCommand != null)
                info.ApplyCommand(editor, value, allPossibleValues);
        }

        /// <summary>
        /// A null editor or unregistered command gives false, and a registration without a state
        /// delegate gives true. For the three commands registered here, the result is true only in
        /// Design mode.
        /// </summary>
        internal static bool GetControlEnabled(NormeRel editor, CommandComboBox command)
        {
            if (editor == null)
                return false;

            ComboBoxInfo info = (ComboBoxInfo)s_comboBoxes[command];
            if (info == null)
                return false;
            if (info.GetControlEnabled == null)
                return true;
            return info.GetControlEnabled(editor);
        }

        private static Bitmap GetImage(string imageName)
        {
            // Looks the name up in the resource manager and casts the result to Bitmap.
            return (Bitmap)Resources.Resources.ResourceManager.GetObject(imageName);
        }

        private static void AddComboBox(CommandComboBox command, InitItems initItems, UpdateComboBox updateComboBox,
            ApplyCommand applyCommand)
        {
            s_comboBoxes.Add(command, new ComboBoxInfo(initItems, applyCommand, updateComboBox));
        }

        private static void AddComboBox(CommandComboBox command, InitItems initItems, UpdateComboBox updateComboBox,
            ApplyCommand applyCommand, GetControlState getControlEnabled)
        {
            s_comboBoxes.Add(command, new ComboBoxInfo(initItems, applyCommand, updateComboBox, getControlEnabled));
        }

        #region Styles
        /// <summary>
        /// Fixed width 150. The list holds the none and paragraph entries, headings 1 to 6 from the
        /// loop (i runs from 1 through 6), then unordered list, ordered list and preformatted text.
        /// Update and apply read each entry's tag from its angle brackets.
        /// </summary>
        private static void InitStyleItems(ToolStripComboBox comboBox)
        {
            comboBox.AutoSize = false;
            comboBox.Width = 150;

            comboBox.Items.Add(Strings.ToolStrips.Style.StyleNone);
            comboBox.Items.Add(Strings.ToolStrips.Style.StyleParagraph);
            for (int i = 1; i < 7; i++)
                comboBox.Items.Add(string.Format(Strings.ToolStrips.Style.StyleHeading, i));
            comboBox.Items.Add(Strings.ToolStrips.Style.StyleUnorderedList);
            comboBox.Items.Add(Strings.ToolStrips.Style.StyleOrderedList);
            comboBox.Items.Add(Strings.ToolStrips.Style.StylePreformattedText);
        }

        private static void UpdateStyle(NormeRel editor, ToolStripComboBox comboBox)
        {
            // Skipped while the list is open, so the user's choice in progress is not overwritten.
            if (comboBox.DroppedDown)
                return;

            s_updating = true;
            try
            {
                string value = "";
                // Scans the entries in list order and takes the first whose tag is applied to the
                // selection. When several tags apply, the earlier entry wins. Entries with no
                // bracketed tag are never chosen here.
                foreach (string v in comboBox.Items)
                {
                    string tag = GetTagNameFromString(v);
                    if (tag != "" && editor.Selection.IsTagApplied(tag))
                    {
                        value = v;
                        break;
                    }
                }
                // With no match, index 0 is selected, which is the first entry added by
                // InitStyleItems.
                int index = 0;
                if (value != "")
                    index = comboBox.Items.IndexOf(value);
                if (index == -1)
                    index = 0;
                comboBox.SelectedIndex = index;
            }
            finally
            {
                s_updating = false;
            }
        }
        #endregion

        #region FontFamily
        /// <summary>
        /// Fixed width 180. The default entry comes first, followed by the name of every font
        /// family installed on the system.
        /// </summary>
        private static void InitFontFamilyItems(ToolStripComboBox comboBox)
        {
            comboBox.AutoSize = false;
            comboBox.Width = 180;

            comboBox.Items.Add(Strings.ToolStrips.Style.DefaultFontFamily);
            foreach (System.Drawing.FontFamily family in System.Drawing.FontFamily.Families)
                comboBox.Items.Add(family.Name);
        }

        private static void UpdateFontFamily(NormeRel editor, ToolStripComboBox comboBox)
        {
            if (comboBox.DroppedDown)
                return;

            s_updating = true;
            try
            {
                // The style value is lower-cased and trimmed, and a null value becomes empty.
                string fontFamilyStyle = editor.Selection.GetStyleValue(HTMLStyleAttributes.FontFamily) ?? "";
                fontFamilyStyle = fontFamilyStyle.ToLowerInvariant().Trim();
                // A non-empty value counts as applied. An empty value means either no font family
                // is set anywhere or the range is mixed, so the selection is asked whether any
                // part carries the style.
                bool isStyleAppliedToAnyRangePart = String.IsNullOrEmpty(fontFamilyStyle)
                  ? editor.Selection.IsStyleAppliedToAnyRangePart(HTMLStyleAttributes.FontFamily)
                  : true;
                string value = "";
                if (!String.IsNullOrEmpty(fontFamilyStyle))
                {
                    // Case-insensitive match against the item texts, so "arial" would select an
                    // item named "Arial" and display it with the item's casing.
                    foreach (string v in comboBox.Items)
                    {
                        if (String.Compare(v, fontFamilyStyle, true) == 0)
                        {
                            value = v;
                            break;
                        }
                    }
                }
                // A matched item is shown as is. A value with no matching item, or a mixed range,
                // gives blank text. A selection with no font family shows the default entry.
                if (value != "")
                    comboBox.Text = value;
                else if (isStyleAppliedToAnyRangePart)
                    comboBox.Text = "";
                else
                    comboBox.Text = Strings.ToolStrips.Style.DefaultFontFamily;

            }
            finally
            {
                s_updating = false;
            }
        }
        #endregion

        #region FontSize
        /// <summary>
        /// Fixed width 100. The default entry comes first, then the preset sizes from 8 to 36
        /// points.
        /// </summary>
        private static void InitFontSizeItems(ToolStripComboBox comboBox)
        {
            comboBox.AutoSize = false;
            comboBox.Width = 100;

            comboBox.Items.Add(Strings.ToolStrips.Style.DefaultFontSize);
            comboBox.Items.Add(Strings.ToolStrips.Style.FontSize8pt);
            comboBox.Items.Add(Strings.ToolStrips.Style.FontSize10pt);
            comboBox.Items.Add(Strings.ToolStrips.Style.FontSize12pt);
            comboBox.Items.Add(Strings.ToolStrips.Style.FontSize14pt);
            comboBox.Items.Add(Strings.ToolStrips.Style.FontSize18pt);
            comboBox.Items.Add(Strings.ToolStrips.Style.FontSize24pt);
            comboBox.Items.Add(Strings.ToolStrips.Style.FontSize36pt);
        }

        private static void UpdateFontSize(NormeRel editor, ToolStripComboBox comboBox)
        {
            if (comboBox.DroppedDown)
                return;

            s_updating = true;
            try
            {
                string fontSizeStyle = editor.Selection.GetStyleValue(HTMLStyleAttributes.FontSize) ?? "";
                // Removes all spaces after lower-casing and trimming, so " 12 PT " becomes "12pt"
                // before it is compared with the style constants.
                fontSizeStyle = fontSizeStyle.ToLowerInvariant().Trim().Replace(" ", "");
                bool isStyleAppliedToAnyRangePart = String.IsNullOrEmpty(fontSizeStyle)
                  ? editor.Selection.IsStyleAppliedToAnyRangePart(HTMLStyleAttributes.FontSize)
                  : true;
                string value = "";
                if (!String.IsNullOrEmpty(fontSizeStyle))
                {
                    // A known constant is shown as its preset label. Any other non-empty value is
                    // shown as its normalized text, so the box is blank only when the range is
                    // mixed.
                    if (fontSizeStyle == HTMLStyleAttributeValue.Width8pt)
                        value = Strings.ToolStrips.Style.FontSize8pt;
                    else if (fontSizeStyle == HTMLStyleAttributeValue.Width10pt)
                        value = Strings.ToolStrips.Style.FontSize10pt;
                    else if (fontSizeStyle == HTMLStyleAttributeValue.Width12pt)
                        value = Strings.ToolStrips.Style.FontSize12pt;
                    else if (fontSizeStyle == HTMLStyleAttributeValue.Width14pt)
                        value = Strings.ToolStrips.Style.FontSize14pt;
                    else if (fontSizeStyle == HTMLStyleAttributeValue.Width18pt)
                        value = Strings.ToolStrips.Style.FontSize18pt;
                    else if (fontSizeStyle == HTMLStyleAttributeValue.Width24pt)
                        value = Strings.ToolStrips.Style.FontSize24pt;
                    else if (fontSizeStyle == HTMLStyleAttributeValue.Width36pt)
                        value = Strings.ToolStrips.Style.FontSize36pt;
                    else
                        value = fontSizeStyle;
                }
                // Same display rule as UpdateFontFamily. An empty value with the style on some
                // part of the range gives blank text, and a style found on no part shows the
                // default entry.
                if (value != "")
                    comboBox.Text = value;
                else if (isStyleAppliedToAnyRangePart)
                    comboBox.Text = "";
                else
                    comboBox.Text = Strings.ToolStrips.Style.DefaultFontSize;

            }
            finally
            {
                s_updating = false;
            }
        }
        #endregion

        private static void EmptyComboBox(ToolStripComboBox comboBox)
        {
            // Leaves an open list alone, as the update methods do.
            if (comboBox.DroppedDown)
                return;

            try
            {
                // The flag is raised before SelectedIndex and Text change, so DoAction ignores
                // these writes.
                s_updating = true;
                comboBox.SelectedIndex = -1;
                comboBox.Text = "";
            }
            finally
            {
                s_updating = false;
            }
        }

        /// <summary>
        /// Returns the text between the first '&lt;' and the first '&gt;'. For "Heading
        /// &lt;h1&gt;", '&lt;' is at 8 and '&gt;' at 11, so Substring(9, 2) gives "h1". If '&gt;'
        /// comes before '&lt;' or is missing, the result is empty. With no '&lt;', startIndex is -1
        /// and the text before '&gt;' is returned, so "ab&gt;" gives "ab".
        /// </summary>
        private static string GetTagNameFromString(string value)
        {
            string result = "";
            int startIndex = value.IndexOf('<');
            int endIndex = value.IndexOf('>');
            if (endIndex > -1 && endIndex > startIndex)
                result = value.Substring(startIndex + 1, endIndex - startIndex - 1);
            return result;
        }

        /// <summary>
        /// True when no direct child of the selection's node is a "br" element, and also true when
        /// the node has no children.
        /// </summary>
        private static bool CanRemoveStylesFromSelection(Selection selection)
        {
            return selection.Node.ChildNodes.Cast<System.Xml.XmlNode>().All(x => x.Name != "br");
        }

        /// <summary>
        /// Inside one transaction, when the selection allows it, every other listed style whose tag
        /// is currently applied is undone. A paragraph-level element is replaced by "p", an inline
        /// tag is removed, and "p" itself is never removed. The chosen tag is applied afterwards,
        /// unless it is already present.
        /// </summary>
        private static void ApplyStyle(NormeRel editor, string value, string[] allPossibleValuesList)
        {
            editor.BeginTransaction(Strings.Transactions.ApplyFormatting);
            try
            {
                string tag = GetTagNameFromString(value);
                if (CanRemoveStylesFromSelection(editor.Selection))
                {
                    foreach (string v in allPossibleValuesList)
                    {
                        if (v != value)
                        {
                            string removeTag = GetTagNameFromString(v);
                            if (removeTag != "" && editor.Selection.IsTagApplied(removeTag) && removeTag != "p")
                            {
                                if (editor.IsParagraphElement(removeTag))
                                    editor.Selection.ApplyTag("p");
                                else
                                    editor.Selection.RemoveTag(removeTag);
                            }
                        }
                    }
                }
                // A value with no bracketed tag skips this step, so choosing it only removes the
                // other styles.
                if (tag != "" && !editor.Selection.IsTagApplied(tag))
                    editor.Selection.ApplyTag(tag);

                editor.CommitTransaction();
            }
            catch
            {
                // Rolls back so that no partial formatting stays in the document, then rethrows so
                // the caller still sees the error.
                editor.RollbackTransaction();
                throw;
            }
        }

        /// <summary>
        /// Always clears the current font family first. It then applies the chosen name unless it
        /// is the default entry (compared ignoring case), so choosing the default leaves the family
        /// unset.
        /// </summary>
        private static void ApplyFontFamily(NormeRel editor, string value, string[] allPossibleValuesList)
        {
            editor.BeginTransaction(Strings.Transactions.ApplyFormatting);
            try
            {
                editor.Selection.RemoveStyle(HTMLStyleAttributes.FontFamily, null);
                if (String.Compare(value, Strings.ToolStrips.Style.DefaultFontFamily, true) != 0)
                    editor.Selection.ApplyStyle(HTMLStyleAttributes.FontFamily, value);
                editor.CommitTransaction();
            }
            catch
            {
                editor.RollbackTransaction();
                throw;
            }
        }

        private static void ApplyFontSize(NormeRel editor, string value, string[] allPossibleValuesList)
        {
            editor.BeginTransaction(Strings.Transactions.ApplyFormatting);
            try
            {
                // The existing size is always cleared. A preset label maps to its style constant,
                // any other non-empty text is applied as typed, and empty text or the default entry
                // only clears the size.
                editor.Selection.RemoveStyle(HTMLStyleAttributes.FontSize, null);
                // Labels are compared ignoring case, and each preset label is converted to its
                // style constant instead of being stored as label text.
                if (String.Compare(value, Strings.ToolStrips.Style.FontSize8pt, true) == 0)
                    editor.Selection.ApplyStyle(HTMLStyleAttributes.FontSize, HTMLStyleAttributeValue.Width8pt);
                else if (String.Compare(value, Strings.ToolStrips.Style.FontSize10pt, true) == 0)
                    editor.Selection.ApplyStyle(HTMLStyleAttributes.FontSize, HTMLStyleAttributeValue.Width10pt);
                else if (String.Compare(value, Strings.ToolStrips.Style.FontSize12pt, true) == 0)
                    editor.Selection.ApplyStyle(HTMLStyleAttributes.FontSize, HTMLStyleAttributeValue.Width12pt);
                else if (String.Compare(value, Strings.ToolStrips.Style.FontSize14pt, true) == 0)
                    editor.Selection.ApplyStyle(HTMLStyleAttributes.FontSize, HTMLStyleAttributeValue.Width14pt);
                else if (String.Compare(value, Strings.ToolStrips.Style.FontSize18pt, true) == 0)
                    editor.Selection.ApplyStyle(HTMLStyleAttributes.FontSize, HTMLStyleAttributeValue.Width18pt);
                else if (String.Compare(value, Strings.ToolStrips.Style.FontSize24pt, true) == 0)
                    editor.Selection.ApplyStyle(HTMLStyleAttributes.FontSize, HTMLStyleAttributeValue.Width24pt);
                else if (String.Compare(value, Strings.ToolStrips.Style.FontSize36pt, true) == 0)
                    editor.Selection.ApplyStyle(HTMLStyleAttributes.FontSize, HTMLStyleAttributeValue.Width36pt);
                else
                {
                    // Custom font size
                    if (!string.IsNullOrEmpty(value) && String.Compare(value, Strings.ToolStrips.Style.DefaultFontSize, true) != 0)
                        editor.Selection.ApplyStyle(HTMLStyleAttributes.FontSize, value);
                }
                // Reached only when every style call succeeded. Any exception rolls the whole
                // change back below.
                editor.CommitTransaction();
            }
            catch
            {
                editor.RollbackTransaction();
                throw;
            }
        }

        /// <summary>
        /// Used by all three registrations, so these boxes are enabled only while the editor is in
        /// Design mode.
        /// </summary>
        private static bool GetDesignMode(NormeRel editor)
        {
            return editor.Mode == EditorMode.Design;
        }

    }
}
