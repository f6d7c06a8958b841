/*
 * Base for app-bar buttons that run a one-shot edit: OnClick hands the editor, the TrimRuns flag
 * and the subclass's Do to ButtonToolAction.OnButtonClick.
 */
using C1.Xaml.RichTextBox.Documents;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.RichTextBox
{
  public abstract class C1ButtonTool : AppBarButton
  {
    private C1RichTextBox _rtb;

    protected abstract void Do(C1TextRange range);

    protected virtual void OnClick()
    {
      ButtonToolAction.OnButtonClick(this.RichTextBox, this.TrimRuns, Do);
    }

    /// <summary>
    /// Defaults to false; subclasses set it in their constructors.
    /// </summary>
    protected bool TrimRuns { get; set; }

    public C1RichTextBox RichTextBox
    {
      get { return _rtb; }
      set
      {
        if (_rtb != value)
        {
          // Unlike the toggle base, this only stores the editor and hooks no events.
          _rtb = value;
        }
      }
    }

    private void Button_Click(object s, RoutedEventArgs a)
    {
      this.OnClick();
    }
  }
}
