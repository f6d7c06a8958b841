/*
 * Builds the search strip: a dock panel with search and clear icon buttons docked right and a text
 * box filling the rest. Only one icon shows at a time: the search icon while the text is blank or
 * whitespace, and the clear icon otherwise. Clicking clear empties the inner text box.
 */
namespace C1.Win.BrateTra.ColumnPicker
{
  using System;
  using System.Windows.Forms;
  using C1.Framework;

  internal class ColumnPickerSearch : DockPanel
  {
    /// <summary>
    /// Logical pixel values; RescaleConstantsForDpi scales them again for each DPI.
    /// </summary>
    private int _defaultBorder = 1;
    private int _defaultMargins = 5;

    #region ** properties
    internal SearchTextBox TextBoxSearch { get; private set; }
    #endregion

    #region ** private fields
    VectorButton _btnSearch;
    VectorButton _btnClear;
    #endregion

    internal void Initialize()
    {
      Style = new C1.Framework.Style
      {
        Margins = new Thickness(_defaultMargins),
        Border = new Thickness(_defaultBorder)
      };

      _btnSearch = new VectorButton(C1.Framework.C1IconTemplate.ColumnPickerSearchIcon, new System.Drawing.Size());
      this.AddChild(_btnSearch, DockStyle.Right);

      _btnClear = new VectorButton(C1.Framework.C1IconTemplate.ColumnPickerClearIcon, new System.Drawing.Size());
      // Hidden at first because the box starts empty.
      _btnClear.Visible = false;
      this.AddChild(_btnClear, DockStyle.Right);
      _btnClear.Click += new EventHandler(_btnClear_Click);

      TextBoxSearch = new SearchTextBox() { Style = new C1.Framework.Style { WordWrap = false }, AutoHeight = true, Focusable = true };
      this.AddChild(TextBoxSearch, DockStyle.Fill);
      TextBoxSearch.TextChanged += new EventHandler(_textSearch_TextChanged);
    }

    private void _btnClear_Click(object sender, EventArgs e)
    {
      TextBoxSearch.TextBox.Clear();
    }

    private void _textSearch_TextChanged(object sender, EventArgs e)
    {
      // Whitespace-only text counts as empty.
      if (TextBoxSearch.Text.Trim().Length == 0)
      {
        _btnSearch.Visible = true;
        _btnClear.Visible = false;
      }
      else
      {
        _btnSearch.Visible = false;
        _btnClear.Visible = true;
      }
    }

    /// <summary>
    /// Margins and border are scaled from the fixed logical values, not from the current scaled
    /// ones.
    /// </summary>
    protected override void RescaleConstantsForDpi(int deviceDpiOld, int deviceDpiNew)
    {
      base.RescaleConstantsForDpi(deviceDpiOld, deviceDpiNew);
      Style.Margins = (Thickness)ScaleToDeviceDPI(_defaultMargins);
      Style.Border = (Thickness)ScaleToDeviceDPI(_defaultBorder);
    }
  }
}
