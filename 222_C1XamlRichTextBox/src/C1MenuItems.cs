using Windows.UI;
using Windows.UI.Text;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;
using Windows.Foundation;
#if !WPF && !MR
using Windows.UI.Xaml.Data;
#endif
using C1.Xaml.RichTextBox.Documents;

#if WPF || MR
using Color = System.Windows.Media.Color;
using Point = System.Windows.Point;
using FontFamily = System.Windows.Media.FontFamily;
#endif

namespace C1.Xaml.RichTextBox
{
  /// <summary>
  /// Represents the header of a color menu item.
  /// </summary>
  public class C1ApplyColorMenuToolHeader
  {
    /// <summary>
    /// Gets or sets the text.
    /// </summary>
    public string Text { get; set; }

    /// <summary>
    /// Gets or sets the color.
    /// </summary>
    public Brush Color { get; set; }

    /// <summary>
    /// C1ApplyColorMenuToolHeader constructor.
    /// </summary>
    public C1ApplyColorMenuToolHeader()
    {
    }
  }

  /// <summary>
  /// Represents a clear all formatting item in the <see cref="C1RichTextBoxMenu"/> control.
  /// </summary>
  public class C1ClearFormattingMenuTool : C1MenuTool
  {
    /// <summary>
    /// C1ClearFormattingMenuTool constructor.
    /// </summary>
    public C1ClearFormattingMenuTool()
    {
#if WPF || MR
#else
      this.DefaultStyleKey = typeof(C1ClearFormattingMenuTool);
#endif
    }

    /// <summary>
    /// Clears all formatting of the specified <see cref="C1TextRange"/>.
    /// </summary>
    /// <param name="range">The range in which the formating will be applied.</param>
    protected override void Do(C1TextRange range)
    {
      range.InlineBackground = null;
      range.Foreground = this.RichTextBox.Foreground;
      range.FontWeight = FontWeights.Normal;
      range.FontStyle = FontStyle.Normal;
      range.TextDecorations = null;
    }
  }

  /// <summary>
  /// Represents a select all item in the <see cref="C1RichTextBoxMenu"/> control.
  /// </summary>
  public class C1SelectAllMenuTool : C1MenuTool
  {
    /// <summary>
    /// C1SelectAllMenuTool constructor.
    /// </summary>
    public C1SelectAllMenuTool()
    {
#if WPF || MR
#else
      this.DefaultStyleKey = typeof(C1SelectAllMenuTool);
#endif
    }

    /// <summary>
    /// Selects all content of the <see cref="C1RichTextBox"/>.
    /// </summary>
    /// <param name="range">The range passed to the tool.</param>
    protected override void Do(C1TextRange range)
    {
      RichTextBox.SelectAll();
    }
  }
}
