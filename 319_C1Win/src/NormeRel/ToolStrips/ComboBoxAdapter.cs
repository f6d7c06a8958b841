/*
 * Drives the style, font-family and font-size tool-strip combo boxes of a NormeRel editor through
 * a static table keyed by CommandComboBox. The static constructor registers four delegates for
 * each of the three commands: one fills the list, one reflects the current selection into the box,
 * one applies a chosen value to the editor, and one decides whether the box is enabled. Init
 * populates a box, Update mirrors the editor's state into it, DoAction applies a picked or typed
 * value, and GetControlEnabled reports whether the box is usable. The update routines raise the
 * shared _isUpdating flag while they set the box's index or text, and DoAction does nothing while
 * it is raised, so values written by code are not applied back to the document. Each apply routine
 * wraps its edits in one editor transaction, which is rolled back and rethrown on failure.
 */
using System;

using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;


using C1.Win.NormeRel.Internal;

namespace C1.Win.NormeRel.ToolStrips
{
  [global::System.ComponentModel.ToolboxItem(false)]
  internal static class ComboBoxAdapter
  {
    #region Init Adapter
    /// <summary>
    /// The four delegate shapes stored per command are: fill the list, reflect editor state into
    /// the box, apply a chosen value, and report enabled state. The apply delegate also receives
    /// every item string, which only the style handler reads.
    /// </summary>
    private delegate void InitItems(ToolStripComboBox comboBox);
    private delegate void UpdateComboBox(NormeRel editor, ToolStripComboBox comboBox);
    private delegate void ApplyCommand(NormeRel editor, string value, String[] allPossibleValues);
    private delegate bool GetControlState(NormeRel editor);

    /// <summary>
    /// Read-only bundle of one command's delegates. Any of them may be null: the public entry
    /// points skip a null InitItems, UpdateComboBox or ApplyCommand, and treat a null
    /// GetControlEnabled as enabled.
    /// </summary>
    private class ComboBoxInfo
    {
      readonly InitItems _initItems;
      readonly ApplyCommand _applyCommand;
      readonly UpdateComboBox _updateComboBox;
      readonly GetControlState _getControlEnabled;

      /// <summary>
      /// This overload leaves GetControlEnabled null, which GetControlEnabled(editor, command)
      /// reports as enabled whenever an editor is given.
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
        get { return _applyCommand; }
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
    /// Registers only Style, FontFamily and FontSize. For any other command, Init leaves the box
    /// empty, DoAction does nothing and GetControlEnabled returns false. Update clears the box for
    /// None and does nothing for other unregistered commands.
    /// </summary>
    static ComboBoxAdapter()
    {
      AddInfo(CommandComboBox.Style, new InitItems(SetStyleItems), new UpdateComboBox(UpdateStyleComboBox), new ApplyCommand(ApplyStyleCommand), new GetControlState(GetControlEnabled));
      AddInfo(CommandComboBox.FontFamily, new InitItems(SetFontFamilyItems), new UpdateComboBox(UpdateFontFamilyComboBox), new ApplyCommand(ApplyFontFamilyCommand), new GetControlState(GetControlEnabled));
      AddInfo(CommandComboBox.FontSize, new InitItems(SetFontSizeItems), new UpdateComboBox(UpdateFontSizeComboBox), new ApplyCommand(ApplyFontSizeCommand), new GetControlState(GetControlEnabled));
    }

    private static void AddInfo(CommandComboBox command, InitItems initItems, UpdateComboBox updateComboBox, ApplyCommand applyCommand)
    {
      _infos.Add(command, new ComboBoxInfo(initItems, applyCommand, updateComboBox));
    }

    /// <summary>
    /// Takes the update delegate before the apply delegate, the reverse of the ComboBoxInfo
    /// constructor, so the two are swapped back here. Hashtable.Add throws if a command is
    /// registered twice.
    /// </summary>
    private static void AddInfo(CommandComboBox command, InitItems initItems, UpdateComboBox updateComboBox, ApplyCommand applyCommand, GetControlState getControlEnabled)
    {
      _infos.Add(command, new ComboBoxInfo(initItems, applyCommand, updateComboBox, getControlEnabled));
    }
    #endregion Init Adapter

    #region HandleStyleComboBox
    /// <summary>
    /// AutoSize is turned off so the fixed width of 150 holds. The list gets eleven entries in this
    /// order: none, paragraph, headings 1 through 6 (the loop formats i = 1..6 into the heading
    /// label), unordered list, ordered list, preformatted text. The order matters because
    /// UpdateStyleComboBox selects the first entry whose tag is applied and falls back to index 0.
    /// </summary>
    private static void SetStyleItems(ToolStripComboBox comboBox)
    {
      comboBox.AutoSize = false;
      comboBox.Width = 150;

      comboBox.Items.Add(Strings.ToolStrips.Style.StyleNone);
      comboBox.Items.Add(Strings.ToolStrips.Style.StyleParagraph);
      for (int i = 1; i < 7; i++)
      {
        comboBox.Items.Add(String.Format(Strings.ToolStrips.Style.StyleHeading, i));
      }
      comboBox.Items.Add(Strings.ToolStrips.Style.StyleUnorderedList);
      comboBox.Items.Add(Strings.ToolStrips.Style.StyleOrderedList);
      comboBox.Items.Add(Strings.ToolStrips.Style.StylePreformattedText);
    }

    private static void UpdateStyleComboBox(NormeRel editor, ToolStripComboBox comboBox)
    {
      // Leaves the box alone while its list is open, so the user's pending choice is not
      // overwritten.
      if (comboBox.DroppedDown)
      {
        return;
      }
      // Stays raised until the finally block, so setting SelectedIndex below cannot feed back into
      // DoAction.
      _isUpdating = true;
      try
      {
        string currentTag = "";

        // Scans in list order and stops at the first entry whose tag the selection carries.
        // Entries without a tag yield "" and are skipped.
        foreach (string comboItem in comboBox.Items)
        {
          string tagName = GetTagName(comboItem);
          if (tagName != "" && editor.Selection.IsTagApplied(tagName))
          {
            currentTag = comboItem;
            break;
          }
        }

        int index = 0;
        if (currentTag != "")
        {
          index = comboBox.Items.IndexOf(currentTag);
        }
        // currentTag came from Items, so IndexOf should find it, but -1 is still mapped to the
        // first entry.
        if (index == -1)
        {
          index = 0;
        }
        comboBox.SelectedIndex = index;
      }
      finally
      {
        _isUpdating = false;
      }
    }

    /// <summary>
    /// Returns the text between the first '&lt;' and the first '&gt;', or "" when there is no
    /// '&gt;' or it precedes the '&lt;'. For "Heading 1 &lt;h1&gt;" the indexes are 10 and 13,
    /// giving Substring(11, 2) = "h1". With no '&lt;' at all, startTag is -1, so "ab&gt;" yields
    /// "ab".
    /// </summary>
    private static string GetTagName(string value)
    {
      string tagName = "";

      int startTag = value.IndexOf('<');
      int endTag = value.IndexOf('>');
      if (endTag > -1 && endTag > startTag)
      {
        tagName = value.Substring(startTag + 1, endTag - startTag - 1);
      }
      return tagName;
    }

    /// <summary>
    /// Returns true only when no direct child of the selection's node is named "br", which includes
    /// a node with no children. ApplyStyleCommand clears competing tags only in that case.
    /// </summary>
    private static bool ContainBr(Selection selection)
    {
      return selection.Node.ChildNodes.Cast<XmlNode>().All(x => x.Name != "br");
    }

    /// <summary>
    /// Switches the block style inside one transaction. It first clears the other applied tags
    /// parsed from allPossibleTags with GetTagName, then applies the chosen tag if it is not
    /// already present.
    /// </summary>
    private static void ApplyStyleCommand(NormeRel editor, string value, String[] allPossibleTags)
    {
      editor.BeginTransaction(Strings.Transactions.ApplyFormatting);
      try
      {
        var tagName = GetTagName(value);
        // unapply only appliced tags with the same TextFlow (except default "P" - it should be removed by TL)
        if (ContainBr(editor.Selection))
        {
          foreach (string comboItem in allPossibleTags)
          {
            if (comboItem != value)
            {
              string tag = GetTagName(comboItem);
              // Entries without a tag are skipped. A paragraph-level tag is replaced by applying
              // "p" rather than removed, while any other tag is removed outright.
              if (tag != "" && editor.Selection.IsTagApplied(tag) && tag != "p")
              {
                if (editor.IsParagraphElement(tag))
                {
                  editor.Selection.ApplyTag("p");
                }
                else
                {
                  editor.Selection.RemoveTag(tag);
                }
              }
            }
          }
        }

        // Choosing an entry without a tag only does the clearing above. A tag that is already
        // applied is not applied a second time.
        if (tagName != "" && !editor.Selection.IsTagApplied(tagName))
        {
          editor.Selection.ApplyTag(tagName);
        }

        editor.CommitTransaction();
      }
      catch
      {
        // Undoes every edit made since BeginTransaction, then passes the exception on to the
        // caller.
        editor.RollbackTransaction();
        throw;
      }
    }
    #endregion HandleStyleComboBox

    #region HandleFontFamilyComboBox
    /// <summary>
    /// Fixed width of 180. The first entry is the default label, followed by the name of every font
    /// family that FontFamily.Families enumerates on this system.
    /// </summary>
    private static void SetFontFamilyItems(ToolStripComboBox comboBox)
    {
      comboBox.AutoSize = false;
      comboBox.Width = 180;

      comboBox.Items.Add(Strings.ToolStrips.Style.DefaultFontFamily);
      foreach (FontFamily fontFamily in FontFamily.Families)
      {
        comboBox.Items.Add(fontFamily.Name);
      }
    }

    private static void UpdateFontFamilyComboBox(NormeRel editor, ToolStripComboBox comboBox)
    {
      if (comboBox.DroppedDown)
      {
        return;
      }
      _isUpdating = true;
      try
      {
        // A null value becomes "", then the value is lower-cased and trimmed. The match below is
        // case-insensitive, so the box keeps the item's own casing.
        string fontFamilyValue = (editor.Selection.GetStyleValue(C1.Win.NormeRel.Internal.Const.HTMLStyleAttributes.FontFamily) ?? "").ToLowerInvariant().Trim();
        // An empty value can still mean the selection mixes families, so the range is asked
        // whether any part carries font-family. This flag later chooses between a blank box and
        // the default label.
        bool modifiedStyleDetected = !string.IsNullOrEmpty(fontFamilyValue)
          ? true
          : editor.Selection.IsStyleAppliedToAnyRangePart(C1.Win.NormeRel.Internal.Const.HTMLStyleAttributes.FontFamily);

        // set initiall default name
        string item = "";
        if (!string.IsNullOrEmpty(fontFamilyValue))
        {
          foreach (string comboItem in comboBox.Items)
          {
            if (String.Compare(comboItem, fontFamilyValue, true) == 0)
            {
              item = comboItem;
              break;
            }
          }
        }

        // There are three outcomes. A listed family shows its item text, an unlisted value or a
        // mixed selection blanks the box, and no font-family anywhere shows the default label.
        if (item != "")
        {
          comboBox.Text = item;
        }
        else
        {
          if (modifiedStyleDetected)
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
        _isUpdating = false;
      }
    }

    /// <summary>
    /// Always removes the existing font-family first, so picking the default label (compared
    /// case-insensitively) leaves the selection with no font-family style. Any other text is
    /// applied as given, whether or not it is in the list.
    /// </summary>
    private static void ApplyFontFamilyCommand(NormeRel editor, string value, String[] allPossibleValues)
    {
      editor.BeginTransaction(Strings.Transactions.ApplyFormatting);
      try
      {
        editor.Selection.RemoveStyle(C1.Win.NormeRel.Internal.Const.HTMLStyleAttributes.FontFamily);
        if (String.Compare(value, Strings.ToolStrips.Style.DefaultFontFamily, true) != 0)
        {

          editor.Selection.ApplyStyle(C1.Win.NormeRel.Internal.Const.HTMLStyleAttributes.FontFamily, value);
        }
        editor.CommitTransaction();
      }
      catch
      {
        editor.RollbackTransaction();
        throw;
      }
    }
    #endregion HandleFontFamilyComboBox

    #region HandleFontSizeComboBox
    /// <summary>
    /// Fixed width of 100, with the default label followed by seven preset size labels.
    /// UpdateFontSizeComboBox and ApplyFontSizeCommand translate between these labels and the HTML
    /// style constants.
    /// </summary>
    private static void SetFontSizeItems(ToolStripComboBox comboBox)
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

    private static void UpdateFontSizeComboBox(NormeRel editor, ToolStripComboBox comboBox)
    {
      if (comboBox.DroppedDown)
      {
        return;
      }
      _isUpdating = true;
      try
      {
        // Normalized so it can be compared with the style constants: null becomes "", and
        // lower-casing, trimming and removing inner spaces turn " 12 PT " into "12pt".
        string fontSizeValue = (editor.Selection.GetStyleValue(C1.Win.NormeRel.Internal.Const.HTMLStyleAttributes.FontSize) ?? "").ToLowerInvariant().Trim().Replace(" ", "");
        bool modifiedStyleDetected = !string.IsNullOrEmpty(fontSizeValue)
          ? true
          : editor.Selection.IsStyleAppliedToAnyRangePart(C1.Win.NormeRel.Internal.Const.HTMLStyleAttributes.FontSize);

        // map to known default name
        string predefinedName = "";
        // Each known style value is mapped back to its preset label. Any other non-empty value is
        // shown as it stands, so the box can display sizes that are not in the list.
        if (!string.IsNullOrEmpty(fontSizeValue))
        {
          if (fontSizeValue == C1.Win.NormeRel.Internal.Const.HTMLStyleAttributeValue.Width8pt)
          {
            predefinedName = Strings.ToolStrips.Style.FontSize8pt;
          }
          else if (fontSizeValue == C1.Win.NormeRel.Internal.Const.HTMLStyleAttributeValue.Width10pt)
          {
            predefinedName = Strings.ToolStrips.Style.FontSize10pt;
          }
          else if (fontSizeValue == C1.Win.NormeRel.Internal.Const.HTMLStyleAttributeValue.Width12pt)
          {
            predefinedName = Strings.ToolStrips.Style.FontSize12pt;
          }
          else if (fontSizeValue == C1.Win.NormeRel.Internal.Const.HTMLStyleAttributeValue.Width14pt)
          {
            predefinedName = Strings.ToolStrips.Style.FontSize14pt;
          }
          else if (fontSizeValue == C1.Win.NormeRel.Internal.Const.HTMLStyleAttributeValue.Width18pt)
          {
            predefinedName = Strings.ToolStrips.Style.FontSize18pt;
          }
          else if (fontSizeValue == C1.Win.NormeRel.Internal.Const.HTMLStyleAttributeValue.Width24pt)
          {
            predefinedName = Strings.ToolStrips.Style.FontSize24pt;
          }
          else if (fontSizeValue == C1.Win.NormeRel.Internal.Const.HTMLStyleAttributeValue.Width36pt)
          {
            predefinedName = Strings.ToolStrips.Style.FontSize36pt;
          }
          else
          {
            predefinedName = fontSizeValue; // custom value
          }
        }

        // An empty value blanks the box for a mixed selection and otherwise shows the default
        // label.
        if (predefinedName != "")
        {
          comboBox.Text = predefinedName;
        }
        else
        {
          if (modifiedStyleDetected)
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
        _isUpdating = false;
      }
    }

    /// <summary>
    /// After removing the current font-size, a preset label (matched case-insensitively) becomes
    /// its style constant. Any other non-empty text is applied as the raw style value, and an empty
    /// value leaves the selection with no font-size.
    /// </summary>
    private static void ApplyFontSizeCommand(NormeRel editor, string value, String[] allPossibleValues)
    {
      editor.BeginTransaction(Strings.Transactions.ApplyFormatting);
      try
      {
        editor.Selection.RemoveStyle(C1.Win.NormeRel.Internal.Const.HTMLStyleAttributes.FontSize);

        if (String.Compare(value, Strings.ToolStrips.Style.FontSize8pt, true) == 0)
        {
          editor.Selection.ApplyStyle(C1.Win.NormeRel.Internal.Const.HTMLStyleAttributes.FontSize, C1.Win.NormeRel.Internal.Const.HTMLStyleAttributeValue.Width8pt);
        }
        else if (String.Compare(value, Strings.ToolStrips.Style.FontSize10pt, true) == 0)
        {
          editor.Selection.ApplyStyle(C1.Win.NormeRel.Internal.Const.HTMLStyleAttributes.FontSize, C1.Win.NormeRel.Internal.Const.HTMLStyleAttributeValue.Width10pt);
        }
        else if (String.Compare(value, Strings.ToolStrips.Style.FontSize12pt, true) == 0)
        {
          editor.Selection.ApplyStyle(C1.Win.NormeRel.Internal.Const.HTMLStyleAttributes.FontSize, C1.Win.NormeRel.Internal.Const.HTMLStyleAttributeValue.Width12pt);
        }
        else if (String.Compare(value, Strings.ToolStrips.Style.FontSize14pt, true) == 0)
        {
          editor.Selection.ApplyStyle(C1.Win.NormeRel.Internal.Const.HTMLStyleAttributes.FontSize, C1.Win.NormeRel.Internal.Const.HTMLStyleAttributeValue.Width14pt);
        }
        else if (String.Compare(value, Strings.ToolStrips.Style.FontSize18pt, true) == 0)
        {
          editor.Selection.ApplyStyle(C1.Win.NormeRel.Internal.Const.HTMLStyleAttributes.FontSize, C1.Win.NormeRel.Internal.Const.HTMLStyleAttributeValue.Width18pt);
        }
        else if (String.Compare(value, Strings.ToolStrips.Style.FontSize24pt, true) == 0)
        {
          editor.Selection.ApplyStyle(C1.Win.NormeRel.Internal.Const.HTMLStyleAttributes.FontSize, C1.Win.NormeRel.Internal.Const.HTMLStyleAttributeValue.Width24pt);
        }
        else if (String.Compare(value, Strings.ToolStrips.Style.FontSize36pt, true) == 0)
        {
          editor.Selection.ApplyStyle(C1.Win.NormeRel.Internal.Const.HTMLStyleAttributes.FontSize, C1.Win.NormeRel.Internal.Const.HTMLStyleAttributeValue.Width36pt);
        }
        else if (!string.IsNullOrEmpty(value))
        {
          // This branch writes a custom size such as "11px", shown raw by UpdateFontSizeComboBox,
          // back unchanged.
          editor.Selection.ApplyStyle(C1.Win.NormeRel.Internal.Const.HTMLStyleAttributes.FontSize, value);
        }
        editor.CommitTransaction();
      }
      catch
      {
        editor.RollbackTransaction();
        throw;
      }
    }
    #endregion HandleFontSizeComboBox

    /// <summary>
    /// Enabled state shared by all three boxes: a box is usable only while the editor is in design
    /// mode.
    /// </summary>
    private static bool GetControlEnabled(NormeRel editor)
    {
      return editor.Mode == EditorMode.Design;
    }

    /// <summary>
    /// Clears the items before the fill delegate runs, so calling Init again rebuilds the list
    /// instead of appending duplicates. An unregistered command leaves the box empty, because
    /// Hashtable yields null for a missing key.
    /// </summary>
    internal static void Init(ToolStripComboBox comboBox, CommandComboBox command)
    {
      ComboBoxInfo info = (ComboBoxInfo)_infos[command];
      comboBox.Items.Clear();
      if ((info != null) && (info.InitItems != null))
      {
        info.InitItems(comboBox);
      }
    }

    internal static void Update(NormeRel editor, ToolStripComboBox comboBox, CommandComboBox command)
    {
      // With no editor or the None command, the box is blanked instead of keeping stale state.
      if (editor == null || command == CommandComboBox.None)
      {
        ClearComboBox(comboBox);
        return;
      }

      ComboBoxInfo info = (ComboBoxInfo)_infos[command];
      if ((info != null) && (info.UpdateComboBox != null))
      {
        info.UpdateComboBox(editor, comboBox);
      }
    }

    internal static void DoAction(NormeRel editor, string value, string[] allPossibleValues, CommandComboBox command)
    {
      // Ignored when no editor is attached, and while an update routine is writing to a box, so
      // programmatic changes never reach the document.
      if (editor == null || _isUpdating)
      {
        return;
      }

      ComboBoxInfo info = (ComboBoxInfo)_infos[command];
      if ((info != null) && (info.ApplyCommand != null))
      {
        info.ApplyCommand(editor, value, allPossibleValues);
      }
    }

    /// <summary>
    /// Returns false without an editor or for an unregistered command, true when the command
    /// registered no enabled delegate, and otherwise the delegate's answer.
    /// </summary>
    internal static bool GetControlEnabled(NormeRel editor, CommandComboBox command)
    {
      if (editor == null)
      {
        return false;
      }

      ComboBoxInfo info = (ComboBoxInfo)_infos[command];
      if (info == null)
      {
        return false;
      }

      if (info.GetControlEnabled == null)
      {
        return true;
      }

      return info.GetControlEnabled(editor);
    }

    private static Bitmap GetImage(string name)
    {
      return (Bitmap)C1.Win.NormeRel.Resources.Resources.ResourceManager.GetObject(name, null);
    }

    /// <summary>
    /// Follows the same open-list and _isUpdating rules as the update routines. Index -1 plus empty
    /// text leaves the box showing nothing.
    /// </summary>
    private static void ClearComboBox(ToolStripComboBox comboBox)
    {
      if (comboBox.DroppedDown)
      {
        return;
      }
      try
      {
        _isUpdating = true;
        comboBox.SelectedIndex = -1;
        comboBox.Text = "";
      }
      finally
      {
        _isUpdating = false;
      }
    }

    /// <summary>
    /// Maps CommandComboBox to ComboBoxInfo. It is filled only by the static constructor, and
    /// looking up an absent key yields null.
    /// </summary>
    private static Hashtable _infos = new Hashtable();
    /// <summary>
    /// A single flag shared by every combo box this adapter serves, not one per box.
    /// </summary>
    private static bool _isUpdating = false;
  }
}
