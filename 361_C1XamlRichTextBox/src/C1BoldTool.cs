/*
 * Bold toggle for the app bar: it shows the Bold symbol and a localized label, and reads and
 * writes the range's weight through C1BoldAction.
 */
using C1.Xaml.RichTextBox.Documents;
using Windows.UI.Text;
using Windows.UI.Xaml.Controls;

namespace C1.Xaml.RichTextBox
{
  public class C1BoldTool : C1ApplicationBarToggleButton<FontWeight?>
  {
    public C1BoldTool()
      : base()
    {
      this.Icon = new SymbolIcon() { Symbol = Symbol.Bold };
      this.Label = Silverlight.RichTextBox.Resources.C1_Silverlight_RichTextBox_Toolbar.Font_Bold;
    }

    protected override void SetValue(C1TextRange range, FontWeight? value)
    {
      C1BoldAction.SetFontWeight(range, value);
    }

    protected override FontWeight? GetValue(C1TextRange range)
    {
      return C1BoldAction.GetFontWeight(range);
    }

    /// <summary>
    /// Only Bold counts as checked, so a range with any other weight shows unchecked; toggling off
    /// writes Normal.
    /// </summary>
    protected override FontWeight? CheckedValue
    {
      get { return FontWeights.Bold; }
    }

    protected override FontWeight? UnCheckedValue
    {
      get { return FontWeights.Normal; }
    }
  }
}
