/*
 * C1FragmentHighlight keeps an untyped range together with a C1HighlightAttrs value holding back
 * and fore colors, and exposes both only through read-only properties.
 */
namespace C1.Xaml.Document
{
  public struct C1HighlightAttrs
  {
    Windows.UI.Color _backColor;
    Windows.UI.Color _foreColor;

    public Windows.UI.Color BackColor { get => _backColor; set => _backColor = value; }
    public Windows.UI.Color ForeColor { get => _foreColor; set => _foreColor = value; }
  }

  public class C1FragmentHighlight
  {
    object _range;
    C1HighlightAttrs _attrs;

    public C1FragmentHighlight(object range, C1HighlightAttrs attrs)
    {
      _range = range;
      _attrs = attrs;
    }
    public object Range => _range;
    public C1HighlightAttrs Attrs => _attrs;
  }
}
