/*
 * A numeric spin editor made of a text box child and up and down repeat buttons that step a double
 * Value by Incriment. The arrow buttons, the mouse wheel and the Up and Down keys all go through
 * IncValue and DecValue. Typed text is parsed back into Value only on Enter or when focus leaves.
 * Each real change rewrites the text in the current culture and raises ValueChanged. The buttons
 * share one strip at the right (at the left in right-to-left layout), each half the editor's
 * height. ButtonsVisible hides the buttons and also turns off wheel and arrow-key stepping.
 */
using C1.Framework;
using C1.Win.DataFilter.Localization.RtStrings;
using C1.Win.DataFilter.Styles;
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace C1.Win.DataFilter.View.FilterElements.RangeFilter
{
  /// <summary>
  /// Lowers the owner's value before the base click handling runs.
  /// </summary>
  internal class DownArrowButtonElement : ArrowButtonElement
  {
    public DownArrowButtonElement(EditorElement owner) : base(owner)
    {
    }

    protected override void OnClick()
    {
      Owner.DecValue();
      base.OnClick();
    }
  }

  internal class UpArrowButtonElement : ArrowButtonElement
  {
    public UpArrowButtonElement(EditorElement owner) : base(owner)
    {
    }

    protected override void OnClick()
    {
      Owner.IncValue();
      base.OnClick();
    }
  }

  /// <summary>
  /// Base for both spin buttons. It keeps the editor whose value the button steps.
  /// </summary>
  internal class ArrowButtonElement : RepeatButtonElement
  {
    public ArrowButtonElement(EditorElement editor)
    {
      Owner = editor;
    }

    protected EditorElement Owner
    {
      get; private set;
    }
  }

  internal class EditorElement : BasePanel
  {
    /// <summary>
    /// Backing field for Value. The setter compares against it so that assigning an equal value
    /// triggers no text refresh and no event.
    /// </summary>
    private double _value;
    private ArrowButtonElement _upArrow;
    private ArrowButtonElement _downArrow;
    /// <summary>
    /// Off by default, so the buttons take zero width and wheel and key stepping do nothing.
    /// </summary>
    private bool _buttonsVisible = false;

    /// <summary>
    /// Button strip width in pixels. It is used only while ButtonsVisible is true.
    /// </summary>
    public int ButtonsWidth
    {
      get;
      set;
    } = 15;

    public EditorElement()
    {
      Style = new Style();
      Editor = new NumericEditor(this) { Style = new Style { WordWrap = false } };

      // The style names are the keys UpdateStyle matches to pick each glyph. The up button has
      // only a left border; the down button also has a top border that separates it from the up
      // button.
      _upArrow = new UpArrowButtonElement(this) { Style = new Style(this) { Name = "SpinArrowUp", BackImageAlignment = ImageAlignment.CenterCenter, BackImageScaling = ImageScaling.None } };
      _upArrow.Style.Border = new Thickness(1, 0, 0, 0);
      _downArrow = new DownArrowButtonElement(this) { Style = new Style(this) { Name = "SpinArrowDown", BackImageAlignment = ImageAlignment.CenterCenter, BackImageScaling = ImageScaling.None } };
      _downArrow.Style.Border = new Thickness(1, 1, 0, 0);

      Children.Add(Editor);
      Children.Add(_upArrow);
      Children.Add(_downArrow);
      // Shows the initial value 0 as text before any assignment.
      UpdateEditor();
    }

    protected DataFilterTheme Theme => ((DataFilterView)GetParentOfType(typeof(DataFilterView))).Theme;

    public bool ButtonsVisible
    {
      get
      {
        return _buttonsVisible;
      }
      set
      {
        if (_buttonsVisible != value)
        {
          _buttonsVisible = value;
          SetDirty();
        }
      }
    }

    /// <summary>
    /// Step size for IncValue and DecValue. It defaults to 0, so stepping changes nothing until it
    /// is set.
    /// </summary>
    public double Incriment { get; set; }

    public event EventHandler ValueChanged;

    public double Value
    {
      get
      {
        return _value;
      }
      set
      {
        if (_value != value)
        {
          _value = value;
          UpdateEditor();
          OnValueChanged();
        }
      }
    }

    public NumericEditor Editor { get; }

    protected override bool UpdateStyle(DynamicStyle ds, Element targetElement)
    {
      GetArrowStyle(targetElement, out var backColor, out var borderColor, out var innerColor);
      if (ds.Name == "SpinArrowUp")
      {
        var view = (DataFilterView)GetParentOfType(typeof(DataFilterView));
        ds.BackImage = view.GetImage(Glyphs.SpinArrowUp, backColor, borderColor, innerColor, GlyphSize.Small);
        return true;
      }
      if (ds.Name == "SpinArrowDown")
      {
        var view = (DataFilterView)GetParentOfType(typeof(DataFilterView));
        ds.BackImage = view.GetImage(Glyphs.SpinArrowDown, backColor, borderColor, innerColor, GlyphSize.Small);
        return true;
      }
      return base.UpdateStyle(ds, targetElement);
    }

    public override void Layout(Graphics g)
    {
      // Layout work runs only while the panel is dirty, and the flag is cleared afterwards.
      if (IsDirty)
      {
        SizeToParent();
        LayoutChildren(g);
        SetDirty(false);
      }
    }

    protected override void LayoutChildren(Graphics g)
    {
      bool rtl = RightToLeft;
      Rectangle rect = Bounds;

      int buttonsWidth = ButtonsVisible ? ButtonsWidth : 0;

      // The editor's natural size is measured only when the editor is dirty, then grown by this
      // panel's render style.
      if (Editor.IsDirty)
      {
        Editor.Layout(g);
        Style style = RenderStyle;
        Size editorSize = Editor.Size;
        editorSize = style.Inflate(editorSize);
        Editor.SetSize(editorSize);
        Editor.SetDirty(false);
      }
      // The panel's height follows the editor's height, while its width stays as SizeToParent set
      // it.
      rect.Height = Editor.Height;
      // Example: a width of 120 with buttons shown gives an editor 105 wide at x=0 and arrows at
      // x=105. In right-to-left layout the editor sits at x=15 and the arrows at x=0.
      Editor.SetSize(rect.Width - buttonsWidth, rect.Height);
      if (rtl)
        Editor.Location = new Point(buttonsWidth, 0);
      else
        Editor.Location = new Point(0, 0);

      // Integer halving: with a height of 21, each arrow is 10 high and the down arrow starts at
      // y=10.
      int h = rect.Height / 2;
			_upArrow.Layout(g);
      _upArrow.SetSize(buttonsWidth, h);
      if (rtl)
        _upArrow.Location = new Point(0, 0);
      else
        _upArrow.Location = new Point(Editor.Bounds.Right, 0);

      _downArrow.Layout(g);
      _downArrow.SetSize(buttonsWidth, h);
      if (rtl)
        _downArrow.Location = new Point(0, h);
      else
        _downArrow.Location = new Point(Editor.Bounds.Right, h);
      
			SetSize(rect.Size);

      Editor.SetDirty(false);
      _upArrow.SetDirty(false);
      _downArrow.SetDirty(false);
    }

    public void IncValue()
    {
      // Goes through the Value setter, so the text updates and ValueChanged fires.
      Value += Incriment;
    }

    public void DecValue()
    {
      Value -= Incriment;
    }

    /// <summary>
    /// Formats with the current culture, the same culture SetValue parses with.
    /// </summary>
    private void UpdateEditor() { Editor.Text = Value.ToString(CultureInfo.CurrentCulture); }

    public void ApplyStyle(DataFilterTheme theme)
    {
      theme.Editor.ApplyToStyle(Style);
      if (Style.Hot == null) Style.Hot = new Style();
      theme.Editor.ApplyToStyle(Style.Hot);
      theme.Editor.Hot.ApplyToStyle(Style.Hot);
      if (Style.Pressed == null) Style.Pressed = new Style();
      theme.Editor.ApplyToStyle(Style.Pressed);
      theme.Editor.Selected.ApplyToStyle(Style.Pressed);
      if (Style.HotPressed == null) Style.HotPressed = new Style();
      theme.Editor.ApplyToStyle(Style.HotPressed);
      theme.Editor.HotSelected.ApplyToStyle(Style.HotPressed);
      SetDirty();
    }

    private void GetArrowStyle(Element arrow, out Color backColor, out Color borderColor, out Color innerColor)
    {
      Style style;
      if(arrow.IsPressed)
      {
        style = Theme.Editor.Arrow.Pressed.GetStyle();
      }
      else if (arrow.IsHot)
      {
        style = Theme.Editor.Arrow.Hot.GetStyle();
      }
      else
      {
        style = Theme.Editor.Arrow.GetStyle();
      }
      backColor = style.BackColor;
      borderColor = style.BorderColor;
      innerColor = style.ForeColor;
    }

    protected void OnValueChanged()
    {
      ValueChanged?.Invoke(this, EventArgs.Empty);
    }
  }

  internal class NumericEditor : TextBoxElement
  {
    private EditorElement _owner;
    public NumericEditor(EditorElement editor)
    {
      _owner = editor;
      // Lets the editor receive mouse hits and keyboard focus.
      HitTestable = true;
      Focusable = true;
    }

    protected override TextBox CreateTextBoxControl()
    {
      return new NumericTextBox();
    }

    public override void OnGotFocus(EventArgs e)
    {
      base.OnGotFocus(e);
      ((XView)HostControl).ScrollIntoView(this);
      // Scrolls the host so the editor is visible, then moves focus into the inner control.
      Control.Focus();
    }

    public override void OnLostFocus(EventArgs e)
    {
      base.OnLostFocus(e);
      // Commits whatever was typed when focus leaves.
      SetValue();
    }

    public override bool OnMouseWheel(MouseEventArgs e)
    {
      if (_owner.ButtonsVisible)
      {
        // Any delta that is not positive steps down. The wheel counts as consumed only while the
        // buttons are shown.
        if (e.Delta > 0)
          _owner.IncValue();
        else
          _owner.DecValue();
        return true;
      }
      return false;
    }

    public override void OnKeyDown(KeyEventArgs e)
    {
      base.OnKeyDown(e);
      switch (e.KeyCode)
      {
        // Enter commits the text. Up and Down step only while the buttons are shown; otherwise the
        // keys stay unhandled.
        case Keys.Return:
          SetValue();
          e.Handled = true;
          break;
        case Keys.Up:
          if (_owner.ButtonsVisible)
          { 
            _owner.IncValue();
            e.Handled = true;
          }
          break;
        case Keys.Down:
          if (_owner.ButtonsVisible)
          {
            _owner.DecValue();
            e.Handled = true;
          }
          break;
      }
    }

    private void SetValue()
    {
      double val = _owner.Value;
      NumberStyles style = NumberStyles.Number;
      // NumberStyles.Number accepts a sign, whitespace, group separators and a decimal point; for
      // example, "1,234.5" under an English culture gives 1234.5. If parsing fails, Value is left
      // unchanged.
      if (double.TryParse(Text, style, CultureInfo.CurrentCulture.NumberFormat, out val))
      {
        _owner.Value = val;
      }
    }

    private class NumericTextBox : InnerTextBox
    {
      /// <summary>
      /// Digits and control characters always pass. A decimal separator passes only if the text has
      /// none yet. A minus passes only at position 0, and only when no minus exists or a selection
      /// is being replaced. Every other key is swallowed.
      /// </summary>
      protected override void OnKeyPress(KeyPressEventArgs e)
      {
        string decimalSeparator = CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalSeparator;
        bool decimalSeparatorWasPressed = Text.Contains(decimalSeparator);
        bool requestToAddDecimalSeparator = e.KeyChar.ToString() == decimalSeparator;
        bool requestToAddMinus = e.KeyChar == '-';
        bool minusCouldBeAdded = SelectionStart == 0 && (!Text.Contains("-") || SelectionLength > 0);

        if (!char.IsControl(e.KeyChar) && !char.IsNumber(e.KeyChar))
          if (!requestToAddDecimalSeparator || decimalSeparatorWasPressed)
            if (!(requestToAddMinus & minusCouldBeAdded))
              e.Handled = true;
        base.OnKeyPress(e);
      }
    }
  }
}
