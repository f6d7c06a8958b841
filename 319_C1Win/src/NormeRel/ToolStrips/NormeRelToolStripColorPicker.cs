/*
 * Provides a tool-strip color picker bound to a NormeRel editor, plus the static adapter that
 * carries out its commands. The picker holds a Command and an Editor. Changing the editor moves
 * the SelectionChanged, DocumentChanged and ModeChanged subscriptions from the old editor to the
 * new one, and each of those events recomputes Enabled through
 * ColorPickerAdapter.GetButtonEnabled. Clicking the button or changing its color sends the current
 * Color to ColorPickerAdapter.DoColorAction, which runs the command's registered handler to set
 * foreground, background or paragraph background color inside an editor transaction. The adapter's
 * table also supplies each command's text, tooltip, image and initial swatch color.
 */
using System;
using System.Collections.Generic;

using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;

using C1.Win.Xhtml;

namespace C1.Win.NormeRel.ToolStrips
{
  [global::System.ComponentModel.ToolboxItem(false)]
  public class NormeRelToolStripColorPicker : C1ToolStripColorPicker
  {
    private CommandColorPicker _command;
    private NormeRel _editor;

    [Browsable(true)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public CommandColorPicker Command
    {
      get { return _command; }
      set
      {
        // Assigning the same command again does nothing. A new command restyles the button and
        // recomputes its enabled state.
        if (_command != value)
        {
          _command = value;
          OnCommandChanged();
        }
      }
    }

    [Browsable(true)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public NormeRel Editor
    {
      get { return _editor; }
      set
      {
        // The old editor's handlers are removed before the field changes, because
        // UnhookEditorHandlers works on _editor. Swapping first would leave the old editor still
        // calling into this picker.
        if (_editor != value)
        {
          OnEditorChanging();
          _editor = value;
          OnEditorChanged();
        }
      }
    }

    protected virtual void OnCommandChanged()
    {
      SetButtonLook();
      SetButtonState();
    }

    protected virtual void OnEditorChanging()
    {
      UnhookEditorHandlers();
    }

    protected virtual void OnEditorChanged()
    {
      HookEditorHandlers();
      SetButtonState();
    }

    protected override void OnButtonClick(EventArgs e)
    {
      // A click applies the color the picker currently holds to the editor's selection.
      base.OnButtonClick(e);
      ColorPickerAdapter.DoColorAction(_editor, this.Color, _command);
    }

    protected override void OnColorChanged(EventArgs e)
    {
        // A color change is applied right away, without waiting for a click.
        base.OnColorChanged(e);
        ColorPickerAdapter.DoColorAction(_editor, this.Color, _command);
    }

    private void SetButtonLook()
    {
      ColorPickerAdapter.SetButtonLook(this, _command);
    }

    private void UnhookEditorHandlers()
    {
      if (_editor != null)
      {
        // New delegates compare equal to the ones added in HookEditorHandlers because they wrap
        // the same instance method, so the removal succeeds.
        _editor.SelectionChanged -= new System.EventHandler(HandleEditorSelectionChanged);
        _editor.DocumentChanged -= new System.EventHandler(HandleEditorDocumentChanged);
        _editor.ModeChanged -= new System.EventHandler(HandleEditorModeChanged);
      }
    }

    private void HookEditorHandlers()
    {
      if (_editor != null)
      {
        _editor.SelectionChanged += new System.EventHandler(HandleEditorSelectionChanged);
        _editor.DocumentChanged += new System.EventHandler(HandleEditorDocumentChanged);
        _editor.ModeChanged += new System.EventHandler(HandleEditorModeChanged);
      }
    }

    private void HandleEditorSelectionChanged(object sender, System.EventArgs e)
    {
      SetButtonState();
    }

    private void HandleEditorDocumentChanged(object sender, System.EventArgs e)
    {
      SetButtonState();
    }

    private void HandleEditorModeChanged(object sender, System.EventArgs e)
    {
      SetButtonState();
    }

    private void SetButtonState()
    {
      // Disabled when no editor is attached. An unregistered command makes GetButtonEnabled throw
      // NotSupportedException here.
      this.Enabled = ColorPickerAdapter.GetButtonEnabled(_editor, _command);
    }
  }

  /// <summary>
  /// Table-driven handler for the color commands, keyed by CommandColorPicker.
  /// </summary>
  internal static class ColorPickerAdapter
  {
    #region Init Adapter
    private delegate bool GetButtonState(NormeRel editor);
    private delegate void DoColorCommand(NormeRel editor, System.Drawing.Color value);

    /// <summary>
    /// Data for one command. A null action makes DoColorAction a no-op, and a null enabled delegate
    /// counts as enabled.
    /// </summary>
    private class ButtonInfo
    {
      readonly string _text;
      readonly string _toolTip;
      readonly string _imageName;
      readonly GetButtonState _getButtonEnabled;
      readonly DoColorCommand _commandAction;

      public ButtonInfo(string text, string toolTip, string imageName, 
        DoColorCommand commandAction, GetButtonState getButtonEnabled)
      {
        _text = text;
        _toolTip = toolTip;
        _imageName = imageName;
        _getButtonEnabled = getButtonEnabled;
        _commandAction = commandAction;
      }

      public string Text
      {
        get { return _text; }
      }

      public string ToolTip
      {
        get { return _toolTip; }
      }

      public string ImageName
      {
        get { return _imageName; }
      }

      public GetButtonState GetButtonEnabled
      {
        get { return _getButtonEnabled; }
      }

      public DoColorCommand CommandAction
      {
        get { return _commandAction; }
      }
    }

    /// <summary>
    /// Registers four commands. None gets empty strings and null delegates, so its button has no
    /// image, is enabled whenever an editor is set, and does nothing. Any other unregistered value
    /// makes the public methods throw.
    /// </summary>
    static ColorPickerAdapter()
    {
      AddInfo(CommandColorPicker.None, "", "", "", null, null);
      AddInfo(
        CommandColorPicker.ForeColor, "", Strings.ToolStrips.Style.ForeColorTooltip, "ToolStrip_ForeColor", 
        SetForeColor, IsButtonEnabled
        );
      AddInfo(
        CommandColorPicker.BackColor, "", Strings.ToolStrips.Style.BackColorTooltip, "ToolStrip_BackColor", 
        SetBackColor, IsButtonEnabled
        );
      AddInfo(
        CommandColorPicker.ParagraphBackColor, "", Strings.ToolStrips.Style.ParagraphBackColorTooltip, "ToolStrip_FillColor", 
        SetParagraphBackColor, IsButtonEnabled
        );
    }

    private static void AddInfo(
      CommandColorPicker command, string text, string toolTip, string imageName, 
      DoColorCommand commandAction, GetButtonState getButtonEnabled)
    {
      _infos.Add(command, new ButtonInfo(text, toolTip, imageName,  commandAction, getButtonEnabled));
    }
    #endregion Init Adapter

    #region CommandHandlers
    private static bool IsButtonEnabled(NormeRel editor)
    {
      return editor.Mode == EditorMode.Design;
    }

    /// <summary>
    /// Clears the color in two ways before applying the new one as a character style, and an empty
    /// color only clears. ColorTranslator.ToHtml gives a known color's name and #RRGGBB otherwise;
    /// for example, Color.FromArgb(255, 0, 128) becomes "#FF0080".
    /// </summary>
    private static void SetForeColor(NormeRel editor, System.Drawing.Color value)
    {
      editor.BeginTransaction(Strings.Transactions.ApplyFormatting);
      try
      {
        editor.Selection.RemoveStyle("color");

        // color may be set for the selection through "style.color" property with non-empty value
        var rule = new System.Collections.Generic.Dictionary<string, string>();
        rule.Add("color", null);
        editor.Selection.RemoveFormatting(rule);

        if (!value.IsEmpty)
        {
          string color = System.Drawing.ColorTranslator.ToHtml(value);
          editor.Selection.ApplyStyle("color", color, C1StyleType.Character);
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
    /// An empty color removes background-color from the selection. Any other color replaces it as a
    /// character style.
    /// </summary>
    private static void SetBackColor(NormeRel editor, System.Drawing.Color value)
    {
      editor.BeginTransaction(Strings.Transactions.ApplyFormatting);
      try
      {
        if (value.IsEmpty)
        {
          editor.Selection.RemoveStyle("background-color");
        }
        else
        {
          string color = System.Drawing.ColorTranslator.ToHtml(value);
          editor.Selection.ApplyStyle("background-color", color, C1StyleType.Character);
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
    /// Applies background-color at paragraph level and also writes it into the style attribute of
    /// each caption element found under the tables in the selection. The captions are gathered
    /// before the paragraph style is applied. Unlike the other two handlers, it uses its own
    /// transaction name and, on failure, rolls back without rethrowing, so the caller sees no
    /// exception.
    /// </summary>
    private static void SetParagraphBackColor(NormeRel editor, System.Drawing.Color value)
    {
      // Converted before the transaction starts; the same string is used for the paragraph style
      // and for every caption.
      string color = System.Drawing.ColorTranslator.ToHtml(value);
      editor.BeginTransaction(C1.Win.NormeRel.Internal.StringResources.sTransactionApplyStyle);
      try
      {
        List<System.Xml.XmlNode> nodes = editor.Selection.GetTags(C1StyleType.Table, true).GetChildrenWithNames(new List<string>(new string[] { "caption" }));
        editor.Selection.ApplyStyle("background-color", color, C1StyleType.Paragraph);

        foreach (System.Xml.XmlNode node in nodes)
        {
          System.Xml.XmlElement element = node as System.Xml.XmlElement;

          const string TABLE_STYLE_ATTRIBUTE = "style";
          string tableBackColorRule = "background-color:" + color;
          string tableStyleRule = element.GetAttribute(TABLE_STYLE_ATTRIBUTE);

          // Both the caption's current style text and the single new rule are parsed, and each
          // declaration of the new rule is set on the parsed caption style.
          InlineStyleSupport tableStyleRuleManipulator = new InlineStyleSupport(tableStyleRule);
          InlineStyleSupport tableBackColorRuleManipulator = new InlineStyleSupport(tableBackColorRule);

          foreach (string rule in tableBackColorRuleManipulator.Attributes)
          {
            tableStyleRuleManipulator.SetAttribute(rule, tableBackColorRuleManipulator.GetAttribute(rule));
          }

          tableBackColorRule = tableStyleRuleManipulator.ToString();

          // The attribute is written only when the merged text differs from what was already
          // there.
          if (tableStyleRule != tableBackColorRule)
          {
            element.SetAttribute(TABLE_STYLE_ATTRIBUTE, tableBackColorRule);
          }
        }
        editor.CommitTransaction();
      }
      catch
      {
        editor.RollbackTransaction();
      }
    }
    #endregion CommandHandlers

    /// <summary>
    /// Throws NotImplementedException for an unregistered command. With an image name, the image is
    /// loaded from the resources unscaled and centered, and the swatch starts at the command's
    /// color from GetImageColor; without one, the image is cleared.
    /// </summary>
    internal static void SetButtonLook(C1ToolStripColorPicker button, CommandColorPicker command)
    {
      ButtonInfo info = (ButtonInfo)_infos[command];
      if (info == null)
      {
        throw new NotImplementedException(command.ToString());
      }

      if (info.ImageName != "")
      {
        button.ImageScaling = ToolStripItemImageScaling.None;
        button.ImageAlign = ContentAlignment.MiddleCenter;
        button.Image = GetImage(info.ImageName);
        button.InitColor(GetImageColor(command));
      }
      else
      {
        button.Image = null;
      }
      button.Text = info.Text;
      button.ToolTipText = info.ToolTip;
    }

    internal static bool GetButtonEnabled(NormeRel editor, CommandColorPicker command)
    {
      if (editor == null)
      {
        return false;
      }
      ButtonInfo info = (ButtonInfo)_infos[command];
      if (info == null)
      {
        throw new System.NotSupportedException("This command is not supported");
      }
      if (info.GetButtonEnabled == null)
      {
        return true;
      }
      return info.GetButtonEnabled(editor);
    }

    /// <summary>
    /// Does nothing without an editor. An unregistered command throws, and a registered command
    /// with no action (None) is ignored.
    /// </summary>
    internal static void DoColorAction(NormeRel editor, System.Drawing.Color value, CommandColorPicker command)
    {
      if (editor == null)
      {
        return;
      }
      ButtonInfo info = (ButtonInfo)_infos[command];
      if (info == null)
      {
        throw new System.NotSupportedException("This command is not supported");
      }
      if (info.CommandAction == null)
      {
        return;
      }
      info.CommandAction(editor, value);
    }

    private static System.Drawing.Bitmap GetImage(string name)
    {
      return (System.Drawing.Bitmap)C1.Win.NormeRel.Resources.Resources.ResourceManager.GetObject(name, null);
    }

    /// <summary>
    /// Red for foreground, yellow for both background commands, and Color.Empty for anything else.
    /// It is only reached for commands that have an image name.
    /// </summary>
    private static System.Drawing.Color GetImageColor(CommandColorPicker command)
    {
      switch (command)
      {
        case CommandColorPicker.ForeColor:
          return System.Drawing.Color.Red;
        case CommandColorPicker.BackColor:
        case CommandColorPicker.ParagraphBackColor:
          return System.Drawing.Color.Yellow;
        default:
          return System.Drawing.Color.Empty;
      }
    }

    /// <summary>
    /// Maps CommandColorPicker to ButtonInfo and is filled only by the static constructor.
    /// </summary>
    private static System.Collections.Hashtable _infos = new System.Collections.Hashtable();
  }
}
