/*
 * Single-line text box element whose native TextBox is a subclass that hands clipboard and
 * context-menu messages to overridable handlers before default processing. When auto-sized, its
 * size comes from a fixed sample string rather than the current text. Its colors and font are
 * reapplied whenever the enabled state changes. Focus and mouse events drive its hot and pressed
 * flags.
 */
using System;
using C1.Framework;
using System.Windows.Forms;
using System.Drawing;
using System.Security.Permissions;

namespace C1.Win.GaldaZo
{
  internal partial class InputTextBoxElement : TextBoxElement
  {
    private XInputElement _owner;
    /// <summary>
    /// Eight-digit sample text, so an auto-sized box has the same width whatever text it holds.
    /// </summary>
    private static readonly string _defaultText = "00000000";

    internal InputTextBoxElement(XInputElement owner) : base()
    {
      _owner = owner;
      HitTestable = true;
    }

    protected override TextBox CreateTextBoxControl()
    {
      return new TextBoxWithTabHandlingAndCustomCopyPaste();
    }

    internal void SelectAll()
    {
      // Selection is skipped while the element is hidden.
      if (this.Visible)
      {
        TextBox.SelectAll();
      }
    }

    internal void FocusAndSelectAll()
    {
      if (this.Visible)
      {
        TextBox.Focus();
        TextBox.SelectAll();
      }
    }

    public override void Layout(Graphics g)
    {
      if (IsDirty) 
      {
        if (AutoSize) 
        {
          Style style = RenderStyle;
          Rectangle measureRect;
          measureRect = Rectangle.Empty;
          // Measures the sample text with no width limit (-1), then adds the style's padding and
          // borders through Inflate.
          measureRect.Size = Measure(style, g, _defaultText, -1);
          measureRect = style.Inflate(measureRect);
          this.SetSize(measureRect.Size);
        }
        SetDirty(false);
      }
      ApplyStyle();
    }

    public override void UpdateControlBounds()
    {
      // Checked before the base call, so we can tell whether this call is what attached the
      // control to a parent.
      bool hadNoControlParent = Control.Parent == null;
      base.UpdateControlBounds();
      if (this._owner.Focused && hadNoControlParent && Control.Parent != null)
      {
        // If the owner already has focus, focus moves to the native text box once it has a parent
        // to live in.
        Control.Focus();
      }
    }

    public override void ApplyStyle()
    {
      if (TextBox != null)
      {
        // Alpha is forced to 255 because a standard TextBox does not accept transparent colors.
        TextBox.ForeColor = Color.FromArgb(255, GetForeColor(this));
        Style style = GetRenderStyle();
        if (style != null)
        {
          TextBox.BackColor = Color.FromArgb(255, style.BackColor);
        }
        TextBox.Font = GetFont(this);
        UpdateAlignment();
      }
    }

    public override void OnGotFocus(EventArgs e)
    {
      // Sets the hot flag on focus and repaints only when setting it succeeds and the style has a
      // hot variant.
      if (!IsHot && SetFlags(ElementFlags.Hot, true) && Style != null && Style.Hot != null)
      {
        Invalidate();
      }
      base.OnGotFocus(e);
    }

    public override void OnLostFocus(EventArgs e)
    {
      IsHot = IsPressed = false;
    }

    public override void OnMouseEnter(EventArgs e)
    {
      IsHot = true;
    }
    
    public override void OnMouseLeave(EventArgs e)
    {
      IsHot = false;
    }

    protected override void OnStateChanged(ElementFlags oldFlags)
    {
      bool changed;
      // True when the enabled state now differs from before. For example, now enabled and formerly
      // flagged Disabled gives true == true.
      changed = Enabled == (((int)oldFlags & (int)ElementFlags.Disabled) == (int)ElementFlags.Disabled);
      if (changed)
      {
        ApplyStyle();
      }
    }

    private partial class TextBoxWithTabHandlingAndCustomCopyPaste : TextBoxElement.TextBoxWithTabHandling
    {
      private XInputElement Owner
      {
        get
        {
          // The element stores itself in the text box's Tag, so this yields null before that is
          // set.
          InputTextBoxElement textBoxElement = (InputTextBoxElement)Tag;
          return textBoxElement != null ? (XInputElement)textBoxElement._owner : null;
        }
      }

      [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
      protected override void WndProc(ref Message m)
      {
        const int WM_COPY = 0x301;
        const int WM_PASTE = 0x302;
        const int WM_CUT = 0x0300;
        const int WM_CLEAR = 0x303;
        const int WM_CONTEXTMENU = 0x7B;
        switch (m.Msg)
        {
          case WM_CONTEXTMENU:
            // LParam of WM_CONTEXTMENU carries the packed screen position, which is passed on
            // unsigned.
            if (OnWmContextMenu((UInt32)(int)m.LParam))
            {
              // Each handler returns true to swallow the message. Otherwise it falls through to
              // the default TextBox processing below.
              return;
            }
            break;
          case WM_PASTE:
            if (OnWmPaste())
            {
              return;
            }
            break;
          case WM_CUT:
            if (OnWmCut())
            {
              return;
            }
            break;
          case WM_COPY:
            if (OnWmCopy())
            {
              return;
            }
            break;
          case WM_CLEAR:
            if (OnWmClear())
            {
              return;
            }
            break;
        }
        base.WndProc(ref m);
      }
    }
  }
}
