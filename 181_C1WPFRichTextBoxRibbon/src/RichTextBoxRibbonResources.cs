using C1.WPF.RichTextBox.Ribbon.Resources;

namespace C1.WPF.RichTextBox.Ribbon
{
  /// <summary>
  /// Provides resource localization and generation for C1RichTextBoxRibbon. 
  /// </summary>
  public class RichTextBoxRibbonResources : Resources.Resources { }
}
