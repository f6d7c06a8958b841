/*
 * Connects toolbar combo boxes to the editor. A static table maps each CommandComboBox value to a
 * binding of callbacks that fill the item list, show the selection's current value, apply a chosen
 * entry to the selection and decide whether the combo is enabled. The static constructor registers
 * the block style, font family and font size combos, and each entry point looks up the binding,
 * doing nothing when none exists. Refresh callbacks raise a shared static flag while writing to a
 * combo, and ApplyComboBoxValue returns early while it is set. Apply callbacks wrap their edits in
 * an editor transaction.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using C1.Win.NormeRel;
using C1.Win.NormeRel.ToolStrips;
using Localization = C1.Win.NormeRel.Localization;
using Resources = C1.Win.NormeRel.Resources;

/// <summary>
/// Static registry plus the callbacks it registers; ToolboxItem(false) keeps it out of the designer
/// toolbox.
/// </summary>
[ToolboxItem(false)]
internal static class EditorComboBoxBinder
{
  #region ** fields
  /// <summary>
  /// Callback shapes: PopulateItemsHandler fills an emptied item list, ApplyValueHandler writes a
  /// chosen entry to the selection, RefreshSelectionHandler shows the selection's value in the
  /// combo, CanApplyHandler reports whether the combo is enabled.
  /// </summary>
  private delegate void PopulateItemsHandler(ToolStripComboBox combo);
  private delegate void ApplyValueHandler(NormeRel editor, string selectedValue, string[] allValues);
  private delegate void RefreshSelectionHandler(NormeRel editor, ToolStripComboBox combo);
  private delegate bool CanApplyHandler(NormeRel editor);
  /// <summary>
  /// Holds the callbacks for one combo. Any of them may be null, and the entry points then skip it.
  /// </summary>
  private class ComboBoxBinding
  {
    private readonly PopulateItemsHandler _commandComboHandler;
    private readonly ApplyValueHandler _commandComboItemChangedHandler;
    private readonly RefreshSelectionHandler _commandComboValueChangedHandler;
    private readonly CanApplyHandler _commandComboEnabledHandler;

    /// <summary>
    /// Arguments come in populate, apply, refresh order, unlike AddCommandInfo, which takes refresh
    /// before apply. This constructor leaves CanApply null, which IsComboBoxEnabled treats as
    /// enabled.
    /// </summary>
    public ComboBoxBinding(PopulateItemsHandler commandComboHandler, ApplyValueHandler commandComboItemChangedHandler, RefreshSelectionHandler commandComboValueChangedHandler)
    {
      _commandComboHandler = commandComboHandler;
      _commandComboItemChangedHandler = commandComboItemChangedHandler;
      _commandComboValueChangedHandler = commandComboValueChangedHandler;
    }

    public ComboBoxBinding(PopulateItemsHandler commandComboHandler, ApplyValueHandler commandComboItemChangedHandler, RefreshSelectionHandler commandComboValueChangedHandler, CanApplyHandler commandComboEnabledHandler)
    {
      _commandComboHandler = commandComboHandler;
      _commandComboItemChangedHandler = commandComboItemChangedHandler;
      _commandComboValueChangedHandler = commandComboValueChangedHandler;
      _commandComboEnabledHandler = commandComboEnabledHandler;
    }

    public PopulateItemsHandler Populate
    {
      get { return _commandComboHandler; }
    }

    public ApplyValueHandler Apply
    {
      get { return _commandComboItemChangedHandler; }
    }

    public RefreshSelectionHandler Refresh
    {
      get { return _commandComboValueChangedHandler; }
    }

    public CanApplyHandler CanApply
    {
      get { return _commandComboEnabledHandler; }
    }
  }

  /// <summary>
  /// Maps each CommandComboBox to its ComboBoxBinding and is filled once by the static constructor.
  /// The Hashtable indexer yields null for an unregistered key, which every entry point checks for.
  /// </summary>
  private static Hashtable _commandInfos = new Hashtable();
  /// <summary>
  /// Shared by every combo and editor. It is true only while a refresh or clear writes to a combo,
  /// and the finally blocks reset it even if that write throws.
  /// </summary>
  private static bool _editorSelectionChanging = false;
  #endregion

  /// <summary>
  /// Runs once before first use. Hashtable.Add throws on a repeated key, so each CommandComboBox
  /// can be registered only once. All three combos share the Design-mode enable check.
  /// </summary>
  static EditorComboBoxBinder()
  {
    AddCommandInfo(CommandComboBox.Style, FillStyleCommandCombo, FillStyleCommandComboValue, ApplyStyleCommandCombo, IsApplyStyleCommandComboEnabled);
    AddCommandInfo(CommandComboBox.FontFamily, FillFontFamilyCommandCombo, FillFontFamilyCommandComboValue, ApplyFontFamilyCommandCombo, IsApplyStyleCommandComboEnabled);
    AddCommandInfo(CommandComboBox.FontSize, FillFontSizeCommandCombo, FillFontSizeCommandComboValue, ApplyFontSizeCommandCombo, IsApplyStyleCommandComboEnabled);
  }

  /// <summary>
  /// Items are cleared first, so an unregistered command leaves an empty list. The populate
  /// callback then adds entries and sets the width.
  /// </summary>
  internal static void PopulateComboBox(ToolStripComboBox toolStripComboBox, CommandComboBox commandComboBox)
  {
    ComboBoxBinding commandComboInfo = (ComboBoxBinding)_commandInfos[commandComboBox];
    toolStripComboBox.Items.Clear();
    if (commandComboInfo != null && commandComboInfo.Populate != null)
    {
      commandComboInfo.Populate(toolStripComboBox);
    }
  }

  /// <summary>
  /// A null editor or None blanks the combo through SetComboNoItemSelected instead of reading a
  /// selection.
  /// </summary>
  internal static void UpdateComboBox(NormeRel editor, ToolStripComboBox toolStripComboBox, CommandComboBox commandComboBox)
  {
    if (editor == null || commandComboBox == CommandComboBox.None)
    {
      SetComboNoItemSelected(toolStripComboBox);
      return;
    }
    ComboBoxBinding commandComboInfo = (ComboBoxBinding)_commandInfos[commandComboBox];
    if (commandComboInfo != null && commandComboInfo.Refresh != null)
    {
      commandComboInfo.Refresh(editor, toolStripComboBox);
    }
  }

  /// <summary>
  /// Ignored while _editorSelectionChanging is set, so a change raised while a refresh writes to
  /// the combo is not applied back to the editor.
  /// </summary>
  internal static void ApplyComboBoxValue(NormeRel editor, string selectedValue, string[] allValues, CommandComboBox commandComboBox)
  {
    if (editor == null || _editorSelectionChanging) return;

    ComboBoxBinding commandComboInfo = (ComboBoxBinding)_commandInfos[commandComboBox];
    if (commandComboInfo != null && commandComboInfo.Apply != null)
    {
      commandComboInfo.Apply(editor, selectedValue, allValues);
    }
  }

  /// <summary>
  /// Returns false for a null editor or an unregistered command. Returns true when the binding has
  /// no CanApply callback; otherwise the callback decides.
  /// </summary>
  internal static bool IsComboBoxEnabled(NormeRel editor, CommandComboBox commandComboBox)
  {
    if (editor == null)
    {
      return false;
    }
    ComboBoxBinding commandComboInfo = (ComboBoxBinding)_commandInfos[commandComboBox];
    if (commandComboInfo == null)
    {
      return false;
    }
    return commandComboInfo.CanApply == null || commandComboInfo.CanApply(editor);
  }

  #region ** Images
  /// <summary>
  /// Loads a named object from the resource manager and casts it. A missing name yields null, and
  /// the cast throws if the object is not a Bitmap.
  /// </summary>
  private static Bitmap GetImage(string imageName)
  {
    return (Bitmap)Resources.Resources.ResourceManager.GetObject(imageName);
  }
  #endregion

  #region ** Controls.
  /// <summary>
  /// Registration helpers. Parameters arrive as populate, refresh, apply and an optional enable
  /// check, and are passed to ComboBoxBinding in its own order.
  /// </summary>
  private static void AddCommandInfo(CommandComboBox commandComboBox,
    PopulateItemsHandler commandComboHandler, RefreshSelectionHandler commandComboValueChangedHandler,
    ApplyValueHandler commandComboItemChangedHandler)
  {
    _commandInfos.Add(commandComboBox, new ComboBoxBinding(commandComboHandler, commandComboItemChangedHandler, commandComboValueChangedHandler));
  }

  private static void AddCommandInfo(CommandComboBox commandComboBox,
    PopulateItemsHandler commandComboHandler, RefreshSelectionHandler commandComboValueChangedHandler,
    ApplyValueHandler commandComboItemChangedHandler, CanApplyHandler commandComboEnabledHandler)
  {
    _commandInfos.Add(commandComboBox, new ComboBoxBinding(commandComboHandler, commandComboItemChangedHandler, commandComboValueChangedHandler, commandComboEnabledHandler));
  }

  /// <summary>
  /// Builds 11 entries in a fixed order: none, paragraph, headings 1 to 6 (loop bound 7), then
  /// unordered list, ordered list and preformatted text. Order matters because
  /// FillStyleCommandComboValue takes the first entry whose tag is applied.
  /// </summary>
  private static void FillStyleCommandCombo(ToolStripComboBox toolStripComboBox)
  {
    toolStripComboBox.AutoSize = false;
    toolStripComboBox.Width = 150;
    toolStripComboBox.Items.Add(Localization.Strings.ToolStrips.Style.StyleNone);
    toolStripComboBox.Items.Add(Localization.Strings.ToolStrips.Style.StyleParagraph);
    for (int heading = 1; heading < 7; heading++)
    {
      toolStripComboBox.Items.Add(string.Format(Localization.Strings.ToolStrips.Style.StyleHeading, heading));
    }
    toolStripComboBox.Items.Add(Localization.Strings.ToolStrips.Style.StyleUnorderedList);
    toolStripComboBox.Items.Add(Localization.Strings.ToolStrips.Style.StyleOrderedList);
    toolStripComboBox.Items.Add(Localization.Strings.ToolStrips.Style.StylePreformattedText);
  }

  private static void FillStyleCommandComboValue(NormeRel editor, ToolStripComboBox toolStripComboBox)
  {
    // Skips while the list is dropped down, so the list the user is browsing is not changed.
    if (toolStripComboBox.DroppedDown) return;
    _editorSelectionChanging = true;
    try
    {
      string tagValue = "";
      // Scans entries in list order and picks the first whose bracketed tag is applied to the
      // selection; entries without a tag are skipped. When nothing matches, index 0 is selected.
      foreach (string tag in toolStripComboBox.Items)
      {
        string tagName = GetTagName(tag);
        if (tagName != "" && editor.Selection.IsTagApplied(tagName))
        {
          tagValue = tag;
          break;
        }
      }
      int itemIndex = 0;
      if (tagValue != "")
      {
        itemIndex = toolStripComboBox.Items.IndexOf(tagValue);
      }
      // Fallback for an entry text that IndexOf cannot find, so SelectedIndex is never set to -1
      // here.
      if (itemIndex == -1)
      {
        itemIndex = 0;
      }
      toolStripComboBox.SelectedIndex = itemIndex;
    }
    finally
    {
      _editorSelectionChanging = false;
    }
  }

  /// <summary>
  /// Adds the default entry first, then the name of every font family installed on the machine, in
  /// FontFamily.Families order.
  /// </summary>
  private static void FillFontFamilyCommandCombo(ToolStripComboBox toolStripComboBox)
  {
    toolStripComboBox.AutoSize = false;
    toolStripComboBox.Width = 180;
    toolStripComboBox.Items.Add(Localization.Strings.ToolStrips.Style.DefaultFontFamily);
    foreach (FontFamily ff in FontFamily.Families)
    {
      toolStripComboBox.Items.Add(ff.Name);
    }
  }

  private static void FillFontFamilyCommandComboValue(NormeRel editor, ToolStripComboBox toolStripComboBox)
  {
    if (toolStripComboBox.DroppedDown) return;
    _editorSelectionChanging = true;
    try
    {
      // The value is lowercased and trimmed, then matched case-insensitively to an entry. For
      // example, "Arial " becomes "arial" and selects an "Arial" entry, while a list such as
      // "arial, sans-serif" matches nothing.
      string fontFamily = (editor.Selection.GetStyleValue(EditorConstants.CssPropertyNames.FontFamily) ?? "").ToLowerInvariant().Trim();
      bool isStyleApplied = string.IsNullOrEmpty(fontFamily) ? editor.Selection.IsStyleApplied(EditorConstants.CssPropertyNames.FontFamily) : true;
      string newItem = "";
      if (!string.IsNullOrEmpty(fontFamily))
      {
        foreach (string item in toolStripComboBox.Items)
        {
          if (string.Compare(item, fontFamily, true) == 0)
          {
            newItem = item;
            break;
          }
        }
      }
      // Without a match, the text is blanked when a font family is set (an unmatched value, or an
      // empty value while the style is applied). The default entry is shown only when no font
      // family is applied.
      if (newItem != "")
      {
        toolStripComboBox.Text = newItem;
      }
      else
      {
        if (isStyleApplied)
        {
          toolStripComboBox.Text = "";
        }
        else
        {
          toolStripComboBox.Text = Localization.Strings.ToolStrips.Style.DefaultFontFamily;
        }
      }
    }
    finally
    {
      _editorSelectionChanging = false;
    }
  }

  /// <summary>
  /// Adds the default entry plus seven fixed sizes. The refresh and apply methods map these entries
  /// to and from the CssValues constants.
  /// </summary>
  private static void FillFontSizeCommandCombo(ToolStripComboBox toolStripComboBox)
  {
    toolStripComboBox.AutoSize = false;
    toolStripComboBox.Width = 100;
    toolStripComboBox.Items.Add(Localization.Strings.ToolStrips.Style.DefaultFontSize);
    toolStripComboBox.Items.Add(Localization.Strings.ToolStrips.Style.FontSize8pt);
    toolStripComboBox.Items.Add(Localization.Strings.ToolStrips.Style.FontSize10pt);
    toolStripComboBox.Items.Add(Localization.Strings.ToolStrips.Style.FontSize12pt);
    toolStripComboBox.Items.Add(Localization.Strings.ToolStrips.Style.FontSize14pt);
    toolStripComboBox.Items.Add(Localization.Strings.ToolStrips.Style.FontSize18pt);
    toolStripComboBox.Items.Add(Localization.Strings.ToolStrips.Style.FontSize24pt);
    toolStripComboBox.Items.Add(Localization.Strings.ToolStrips.Style.FontSize36pt);
  }

  private static void FillFontSizeCommandComboValue(NormeRel editor, ToolStripComboBox toolStripComboBox)
  {
    if (toolStripComboBox.DroppedDown) return;
    _editorSelectionChanging = true;
    try
    {
      // Spaces are also removed, so "12 PT" becomes "12pt" before it is compared exactly with each
      // CssValues constant.
      string fontSize = (editor.Selection.GetStyleValue(EditorConstants.CssPropertyNames.FontSize) ?? "").ToLowerInvariant().Trim().Replace(" ", "");
      bool isStyleApplied = string.IsNullOrEmpty(fontSize) ? editor.Selection.IsStyleApplied(EditorConstants.CssPropertyNames.FontSize) : true;
      string newItem = "";
      if (!string.IsNullOrEmpty(fontSize))
      {
        if (fontSize == EditorConstants.CssValues.EightPt)
        {
          newItem = Localization.Strings.ToolStrips.Style.FontSize8pt;
        }
        else if (fontSize == EditorConstants.CssValues.TenPt)
        {
          newItem = Localization.Strings.ToolStrips.Style.FontSize10pt;
        }
        else if (fontSize == EditorConstants.CssValues.TwelvePt)
        {
          newItem = Localization.Strings.ToolStrips.Style.FontSize12pt;
        }
        else if (fontSize == EditorConstants.CssValues.FourteenPt)
        {
          newItem = Localization.Strings.ToolStrips.Style.FontSize14pt;
        }
        else if (fontSize == EditorConstants.CssValues.EighteenPt)
        {
          newItem = Localization.Strings.ToolStrips.Style.FontSize18pt;
        }
        else if (fontSize == EditorConstants.CssValues.TwentyFourPt)
        {
          newItem = Localization.Strings.ToolStrips.Style.FontSize24pt;
        }
        else if (fontSize == EditorConstants.CssValues.ThirtySixPt)
        {
          newItem = Localization.Strings.ToolStrips.Style.FontSize36pt;
        }
        else
        {
          // A value matching no constant is shown as its normalized text, e.g. "1.5em", even
          // though no list entry has that text.
          newItem = fontSize;
        }
      }
      // Same blank-or-default rule as the font family refresh.
      if (newItem != "")
      {
        toolStripComboBox.Text = newItem;
      }
      else
      {
        if (isStyleApplied)
        {
          toolStripComboBox.Text = "";
        }
        else
        {
          toolStripComboBox.Text = Localization.Strings.ToolStrips.Style.DefaultFontSize;
        }
      }
    }
    finally
    {
      _editorSelectionChanging = false;
    }
  }

  /// <summary>
  /// Clears both index and text. The flag is raised inside the try, so the cleared selection is not
  /// passed to the editor.
  /// </summary>
  private static void SetComboNoItemSelected(ToolStripComboBox toolStripComboBox)
  {
    if (toolStripComboBox.DroppedDown) return;
    try
    {
      _editorSelectionChanging = true;
      toolStripComboBox.SelectedIndex = -1;
      toolStripComboBox.Text = "";
    }
    finally
    {
      _editorSelectionChanging = false;
    }
  }

  /// <summary>
  /// Returns the text between the first '&lt;' and the first '&gt;' when '&gt;' comes later. For
  /// example, "Heading 1 &lt;h1&gt;" gives "h1", while no '&gt;' or a '&gt;' before '&lt;' gives
  /// "". If '&lt;' is missing, startIndex is -1 and everything before '&gt;' is returned.
  /// </summary>
  private static string GetTagName(string tagNameValue)
  {
    string tagName = "";
    int startIndex = tagNameValue.IndexOf('<');
    int endIndex = tagNameValue.IndexOf('>');
    if (endIndex > -1 && endIndex > startIndex)
    {
      tagName = tagNameValue.Substring(startIndex + 1, endIndex - startIndex - 1);
    }
    return tagName;
  }

  /// <summary>
  /// True when no child of the selection node is a br element, including when the node has no
  /// children at all.
  /// </summary>
  private static bool IsSelectionChildEmpty(Selection selection)
  {
    return selection.Node.ChildNodes.Cast<System.Xml.XmlNode>().All(x => x.Name != "br");
  }

  /// <summary>
  /// When IsSelectionChildEmpty holds, every other entry's applied tag except "p" is cleared first:
  /// paragraph-level elements are turned back into "p" and other tags are removed. The chosen tag
  /// is then applied unless already present, so an entry without a tag only does the clearing.
  /// </summary>
  private static void ApplyStyleCommandCombo(NormeRel editor, string selectedValue, string[] allValues)
  {
    editor.BeginTransaction(Localization.DesignStrings.Transactions.ApplyFormatting);
    try
    {
      string newTag = GetTagName(selectedValue);
      if (IsSelectionChildEmpty(editor.Selection))
      {
        foreach (string tag in allValues)
        {
          if (tag != selectedValue)
          {
            string tagName = GetTagName(tag);
            if (tagName != "" && editor.Selection.IsTagApplied(tagName) && tagName != "p")
            {
              if (editor.IsParagraphElement(tagName))
                editor.Selection.ApplyTag("p");
              else
                editor.Selection.RemoveTag(tagName);
            }
          }
        }
      }
      if (newTag != "" && !editor.Selection.IsTagApplied(newTag))
      {
        editor.Selection.ApplyTag(newTag);
      }
      // Commits only after every change. Any exception rolls back the partial edits and is
      // rethrown.
      editor.CommitTransaction();
    }
    catch
    {
      editor.RollbackTransaction();
      throw;
    }
  }

  /// <summary>
  /// Any existing font family is removed first, so choosing the default entry (compared
  /// case-insensitively) leaves the selection with no font family. allValues is not read here.
  /// </summary>
  private static void ApplyFontFamilyCommandCombo(NormeRel editor, string selectedValue, string[] allValues)
  {
    editor.BeginTransaction(Localization.DesignStrings.Transactions.ApplyFormatting);
    try
    {
      editor.Selection.RemoveStyle(EditorConstants.CssPropertyNames.FontFamily, null);
      if (string.Compare(selectedValue, Localization.Strings.ToolStrips.Style.DefaultFontFamily, true) != 0)
      {
        editor.Selection.ApplyStyle(EditorConstants.CssPropertyNames.FontFamily, selectedValue);
      }
      editor.CommitTransaction();
    }
    catch
    {
      editor.RollbackTransaction();
      throw;
    }
  }

  private static void ApplyFontSizeCommandCombo(NormeRel editor, string selectedValue, string[] allValues)
  {
    editor.BeginTransaction(Localization.DesignStrings.Transactions.ApplyFormatting);
    try
    {
      // The old size is removed first. An empty or null value or the default entry leaves no size
      // at all, and unknown text is applied verbatim as the CSS value.
      editor.Selection.RemoveStyle(EditorConstants.CssPropertyNames.FontSize, null);
      // Localized entries are compared case-insensitively and mapped to the matching CssValues
      // constant, the reverse of the mapping in FillFontSizeCommandComboValue.
      if (string.Compare(selectedValue, Localization.Strings.ToolStrips.Style.FontSize8pt, true) == 0)
      {
        editor.Selection.ApplyStyle(EditorConstants.CssPropertyNames.FontSize, EditorConstants.CssValues.EightPt);
      }
      else if (string.Compare(selectedValue, Localization.Strings.ToolStrips.Style.FontSize10pt, true) == 0)
      {
        editor.Selection.ApplyStyle(EditorConstants.CssPropertyNames.FontSize, EditorConstants.CssValues.TenPt);
      }
      else if (string.Compare(selectedValue, Localization.Strings.ToolStrips.Style.FontSize12pt, true) == 0)
      {
        editor.Selection.ApplyStyle(EditorConstants.CssPropertyNames.FontSize, EditorConstants.CssValues.TwelvePt);
      }
      else if (string.Compare(selectedValue, Localization.Strings.ToolStrips.Style.FontSize14pt, true) == 0)
      {
        editor.Selection.ApplyStyle(EditorConstants.CssPropertyNames.FontSize, EditorConstants.CssValues.FourteenPt);
      }
      else if (string.Compare(selectedValue, Localization.Strings.ToolStrips.Style.FontSize18pt, true) == 0)
      {
        editor.Selection.ApplyStyle(EditorConstants.CssPropertyNames.FontSize, EditorConstants.CssValues.EighteenPt);
      }
      else if (string.Compare(selectedValue, Localization.Strings.ToolStrips.Style.FontSize24pt, true) == 0)
      {
        editor.Selection.ApplyStyle(EditorConstants.CssPropertyNames.FontSize, EditorConstants.CssValues.TwentyFourPt);
      }
      else if (string.Compare(selectedValue, Localization.Strings.ToolStrips.Style.FontSize36pt, true) == 0)
      {
        editor.Selection.ApplyStyle(EditorConstants.CssPropertyNames.FontSize, EditorConstants.CssValues.ThirtySixPt);
      }
      else if (!string.IsNullOrEmpty(selectedValue) && string.Compare(selectedValue, Localization.Strings.ToolStrips.Style.DefaultFontSize, true) != 0)
      {
        editor.Selection.ApplyStyle(EditorConstants.CssPropertyNames.FontSize, selectedValue);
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
  /// Shared enable check: the combos are usable only while the editor is in Design mode.
  /// </summary>
  private static bool IsApplyStyleCommandComboEnabled(NormeRel editor)
  {
    return editor.Mode == EditorMode.Design;
  }
  #endregion
}
