/*
 * A TextBox that serves as the combo box's editable header. It copies the combo box's text and
 * font in Update and remembers the last key pressed. That key decides where the caret goes and
 * whether a text edit is copied straight back or sent through the combo box's text handling. Keys
 * are also forwarded to the combo box.
 */
using C1.UWP.Core;
using Windows.System;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;

namespace C1.UWP.Input
{
  internal class ComboBoxHeaderView : TextBox
  {
   
    internal C1ComboBox _comboBox;
    internal C1KeyEventArgs lastKey;

    /// <summary>
    /// Initializes a new instance of the ComboBoxHeaderView class.
    /// </summary>
    internal ComboBoxHeaderView()
    {
      this._comboBox = null;
    }

    protected override void OnApplyTemplate()
    {
      base.OnApplyTemplate();

      var textView = base.GetTemplateChild("ContentElement") as ScrollViewer;
      if (textView != null)
      {
        textView.VerticalAlignment = VerticalAlignment.Center;
      }
    }

    internal void Update()
    {
      this.SetFont(this, this._comboBox._textFont);
      this.Text = this._comboBox.Text;
      // The caret moves to the end when no key has been pressed or the last key was Up, Down,
      // Enter or Escape. After letter or digit typing it is left in place.
      if (lastKey == null || (lastKey != null  && (lastKey.Key == VirtualKey.Up || lastKey.Key == VirtualKey.Down || lastKey.Key == VirtualKey.Enter || lastKey.Key == VirtualKey.Escape)))
      {
        this.Select(this.Text.Length, 0);
      }
    }

    private void SetFont(TextBox text, C1Font font)
    {
      // A non-finite size or a blank family clears the local value, so the template's value
      // applies.
      if (!font.FontSize.IsFinite())
      {
        text.ClearValue(FontSizeProperty);
      }
      else
      {
        text.FontSize = font.FontSize;
      }

      if (string.IsNullOrWhiteSpace(font.FontFamily))
      {
        text.ClearValue(FontFamilyProperty);
      }
      else
      {
        text.FontFamily = new FontFamily(font.FontFamily);
      }

      text.FontWeight = font.FontWeight;
      text.FontStyle = font.FontStyle;
    }

    private void headerView_KeyDown(object sender, Windows.UI.Xaml.Input.KeyRoutedEventArgs e)
    {
      lastKey = new C1KeyEventArgs(e);
      // Only the key is kept; the routed event args are dropped.
      lastKey.Args = null;
      if (_comboBox != null)
      {
        _comboBox.ProcessKeyboardHandling(e.GetKey());
      }
    }

    internal void HeaderView_TextChanged(object sender, Windows.UI.Xaml.Controls.TextChangedEventArgs e)
    {
      var ctr = sender as ComboBoxHeaderView;
      if(lastKey != null)
      {
        if(IskeyValid(lastKey.Key) || lastKey.Key == VirtualKey.Back || lastKey.Key == VirtualKey.Delete || lastKey.Key == VirtualKey.Z && KeyboardUtil.Ctrl)
        {
          // With AutoComplete, Backspace and Delete copy the text straight to the combo box and
          // skip HandleTextChanged. The last key is then reset.
          if(lastKey.Key == VirtualKey.Back || lastKey.Key == VirtualKey.Delete)
          {
            if(_comboBox.AutoComplete)
            {
              _comboBox.Text = ctr.Text;
              lastKey = null;
              return;
            }
          }
        }
      }

      if (_comboBox.DropDownListItemClicked)
      {
        _comboBox.DropDownListItemClicked = false;
        return;
      }

      if (_comboBox.Text != ctr.Text)
      {
        // The handler is detached while the combo box processes the text, so any text it writes
        // back here does not re-enter this method.
        this.TextChanged -= HeaderView_TextChanged;
        _comboBox.HandleTextChanged(ctr, ctr.Text);
        this.TextChanged += HeaderView_TextChanged;

        // When the list has entries but nothing is selected, the first item is scrolled to the
        // top.
        if (_comboBox._dropdownView != null && _comboBox.CollectionView != null && _comboBox.DisplayList != null && _comboBox.DisplayList.Count > 0 && _comboBox.SelectedIndex == -1)
        {
          _comboBox._dropdownView.ScrollIntoView(_comboBox._dropdownView.Items[0], ScrollIntoViewAlignment.Leading);
        }
      }
    }

    private bool IskeyValid(VirtualKey key)
    {
      // Accepts digits on the main row or number pad, and the letters A to Z.
      if((key >= VirtualKey.Number0 && key <= VirtualKey.Number9) || (key >= VirtualKey.A && key <= VirtualKey.Z) || (key >= VirtualKey.NumberPad0 && key <= VirtualKey.NumberPad9))
      {
        return true;
      }
      return false;
    }
  }
}
