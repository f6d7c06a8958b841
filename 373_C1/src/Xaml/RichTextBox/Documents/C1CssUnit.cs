/*
 * Lists the CSS length units, plus percentages and plain unitless numbers.
 */
namespace C1.Xaml.RichTextBox.Documents
{
  internal enum C1CssUnit
  {
    Em,
    Ex,
    Px,
    In,
    Cm,
    Mm,
    Pt,
    Pc,
    Percent,
    Number
  }
}
