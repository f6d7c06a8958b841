/*
 * Provides the text box and image parts of a drop-down item. DropDownTextElement hosts a WinForms
 * TextBox subclass, sizes itself from an eight-character sample, copies colors and font from its
 * element style, and tracks hot state from focus and the mouse. EditorTextBox passes context-menu
 * and clipboard messages to handlers that can consume them before the default TextBox processing.
 * DropDownImageElement takes a clone of a theme style and sets its alignment, scaling and size
 * from an image layout.
 */
using C1.Framework;
using System;
using System.Drawing;
using System.Security.Permissions;
using System.Windows.Forms;
using C1.Win.GaldaZo;

internal partial class DropDownTextElement : TextBoxElement
{
    private DropDownItemElementBase _owner;

    internal DropDownTextElement(DropDownItemElementBase owner)
      : base()
    {
      this._owner = owner;
      this.HitTestable = true;
    }

    /// <summary>
    /// Supplies EditorTextBox so that clipboard and context-menu messages go through its WndProc.
    /// </summary>
    protected override TextBox CreateTextBoxControl()
    {
      return new DropDownTextElement.EditorTextBox();
    }

    internal void SelectAllText()
    {
      if (this.Visible)
      {
        this.TextBox.SelectAll();
      }
    }

    /// <summary>
    /// Does nothing while the element is hidden; the text box is focused before its text is
    /// selected.
    /// </summary>
    internal void FocusAndSelectAll()
    {
        if (this.Visible)
        {
            TextBox txt = this.TextBox;
            txt.Focus();
            txt.SelectAll();
        }
    }

    /// <summary>
    /// With AutoSize on, the size comes from SampleText, so the box fits eight '0' characters
    /// whatever its current text, and the style then inflates that size. ApplyStyle runs on every
    /// layout, whether or not the element is dirty.
    /// </summary>
    public override void Layout(System.Drawing.Graphics g)
    {
      if (this.IsDirty)
      {
        if (this.AutoSize)
        {
          Style s = this.RenderStyle;
          Rectangle r = Rectangle.Empty;
          r.Size = this.Measure(s, g, SampleText, -1);
          r = s.Inflate(r);
          this.SetSize(r.Size);
        }
        this.SetDirty(false);
      }
      this.ApplyStyle();
    }

    public override void UpdateControlBounds()
    {
      // Focus moves into the text box only when it first gains a parent while the owning item is
      // focused.
      bool isNewToParent = this.Control.Parent == null;
      base.UpdateControlBounds();
      if (_owner.Focused && isNewToParent && this.Control.Parent != null)
      {
        this.Control.Focus();
      }
    }

    public override void ApplyStyle()
    {
      if (this.TextBox != null)
      {
        // Alpha is forced to 255 because a TextBox does not accept transparent colors.
        this.TextBox.ForeColor = System.Drawing.Color.FromArgb(0xff, Element.GetForeColor(this, false));
        Style renderStyle = this.GetRenderStyle();
        if (renderStyle != null)
        {
          this.TextBox.BackColor = System.Drawing.Color.FromArgb(0xff, renderStyle.BackColor);
        }
        this.TextBox.Font = Element.GetFont(this);
        this.UpdateAlignment();
      }
    }

    public override void OnGotFocus(System.EventArgs e)
    {
      // Invalidates only when SetFlags reports the hot flag was set and a Hot style exists to
      // draw.
      if (!this.IsHot && this.SetFlags(ElementFlags.Hot, true))
      {
        if (this.Style != null && this.Style.Hot != null)
        {
          this.Invalidate();
        }
      }
      base.OnGotFocus(e);
    }

    public override void OnLostFocus(System.EventArgs e)
    {
      this.IsHot = this.IsPressed = false;
    }

    public override void OnMouseEnter(System.EventArgs e)
    {
      this.IsHot = true;
    }

    public override void OnMouseLeave(System.EventArgs e)
    {
      this.IsHot = false;
    }

    protected override void OnStateChanged(ElementFlags changes)
    {
      // Reapplies the style when Enabled is true and changes lacks the Disabled bit, or when
      // Enabled is false and changes has it.
      if ((this.Enabled) ^ (((ElementFlags)changes & ElementFlags.Disabled) == ElementFlags.Disabled))
      {
        this.ApplyStyle();
      }
    }

    static readonly string SampleText = "00000000";
    private partial class EditorTextBox : TextBoxWithTabHandling
    {
      private const int WM_CONTEXTMENU = 0x007B;
      private const int WM_CUT = 0x0300;
      private const int WM_COPY = 0x0301;
      private const int WM_PASTE = 0x0302;
      private const int WM_CLEAR = 0x0303;

      private DropDownItemElementBase Owner
      {
          get
          {
              // Tag must hold the owning DropDownTextElement; a null Tag gives a null owner.
              DropDownTextElement el = (DropDownTextElement)Tag;
              if (el == null)
                  return null;
              return el._owner;
          }
      }

      [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
      protected override void WndProc(ref Message m)
      {
          // Each intercepted message goes to its handler; a true result consumes the message, and
          // otherwise the base TextBox processes it.
          switch (m.Msg)
          {
              case WM_CONTEXTMENU:
                  if (HandleContextMenu((uint)(int)m.LParam))
                      return;
                  break;
              case WM_PASTE:
                  if (HandlePaste())
                      return;
                  break;
              case WM_CLEAR:
                  if (HandleClear())
                      return;
                  break;
              case WM_CUT:
                  if (HandleCut())
                      return;
                  break;
              case WM_COPY:
                  if (HandleCopy())
                      return;
                  break;
          }

          base.WndProc(ref m);
      }

    }

}

internal class DropDownImageElement : ImageElement
{
    private IImageLayout _layout;

    internal DropDownImageElement(IImageLayout layout)
      : base()
    {
      this._layout = layout;
    }

    /// <summary>
    /// Works on a clone of the theme's image style, casts the layout's values to the alignment and
    /// scaling enums, and copies the layout's size.
    /// </summary>
    internal void ApplyImageStyle(SplitButtonTheme theme)
    {
      Style = theme[CoreStyles.ImageElement].Clone();
      Style.ImageAlignment = (C1.Framework.ImageAlignment)(_layout.Flag2048);
      Style.ImageScaling = (C1.Framework.ImageScaling)(_layout.Flag4096);
      Size = _layout.Flag1024;
    }
}
