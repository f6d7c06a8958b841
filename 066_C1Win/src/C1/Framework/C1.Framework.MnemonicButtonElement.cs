/*
 * Button element that pushes its HotkeyPrefix setting into the style of its text and image
 * children whenever they are fetched or the setting changes, marks its text and icon hot while it
 * is focused, and clicks itself when its mnemonic is handled while it is visible and enabled.
 */
using System;

#pragma warning disable 1591 // ignore missing doc comments
namespace C1.Framework
{
  public class MnemonicButtonElement : ButtonElement, IMnemonicElement
  {
    /// <summary>
    /// Hide is the starting value until HotkeyPrefix is set.
    /// </summary>
    private System.Drawing.Text.HotkeyPrefix _hotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Hide;

    public MnemonicButtonElement(Style style, params Object[] content)
      : base(style, content)
    {
    }

    public MnemonicButtonElement(Style style)
      : this(style, null)
    {
    }

    public MnemonicButtonElement(params Object[] content)
      : this(null, content)
    {
    }

    public MnemonicButtonElement()
      : this(null, null)
    {
    }

    /// <summary>
    /// Every fetch of the text element reapplies the prefix, so a text element created later still
    /// gets the current setting.
    /// </summary>
    public override TextElement GetTextElement(bool force)
    {
      TextElement te = base.GetTextElement(force);
      if (te == null)
        return null;
      UpdateMnemonicStyle(te);
      return te;
    }

    /// <summary>
    /// Writes into the element's existing style, or into a new one when it has none, then marks
    /// this button dirty.
    /// </summary>
    internal void UpdateMnemonicStyle(Element element)
    {
      if (element == null)
        return;
      Style cs = element.Style != null ? element.Style : new Style();
      cs.HotkeyPrefix = this.HotkeyPrefix;
      element.Style = cs;
      SetDirty();
    }

    /// <summary>
    /// Applies the same prefix style to the image element on each fetch.
    /// </summary>
    public ImageElement GetImageElement(bool force)
    {
      ImageElement te = base.GetImageElement(force);
      if (te == null)
        return null;
      UpdateMnemonicStyle(te);
      return te;

    }

    public IconElement GetIconElement()
    {
      foreach (object eb in Children)
      {
        IconElement ie = eb as IconElement;
        if (ie != null)
          return ie;
      }
      return null;
    }
    /// <summary>
    /// Raises the GotFocus event.
    /// </summary>
    /// <param name="e">Event arguments.</param>
    public override void OnGotFocus(EventArgs e)
    {
      base.OnGotFocus(e);
      TextElement text = GetTextElement();
      if (text != null)
      {
        text.IsHot = true;
      }
      IconElement icon = GetIconElement();
      if (icon != null)
      {
        icon.IsHot = true;
      }
    }

    /// <summary>
    /// Raises the LostFocus event.
    /// </summary>
    /// <param name="e">Event arguments.</param>
    public override void OnLostFocus(EventArgs e)
    {
      base.OnLostFocus(e);
      TextElement text = GetTextElement();
      if (text != null)
      {
        text.IsHot = false;
      }
      IconElement icon = GetIconElement();
      if (icon != null)
      {
        icon.IsHot = false;
      }
    }

    /// <summary>
    /// Handle mnemonic character for buttons
    /// </summary>
    /// <returns>true if mnemonic character is handled</returns>
    public bool HandleMnemonic()
    {
      if (Visible && Enabled)
      {
        PerformClick();
        return true;
      }
      return false;
    }

    public System.Drawing.Text.HotkeyPrefix HotkeyPrefix
    {
      get
      {
        return _hotkeyPrefix;
      }
      set
      {
        // An unchanged value skips restyling; a change updates both the text and the image
        // children.
        if (_hotkeyPrefix == value)
          return;
        _hotkeyPrefix = value;

        UpdateMnemonicStyle(this.GetTextElement());
        UpdateMnemonicStyle(this.GetImageElement());
      }
    }
  }
}
