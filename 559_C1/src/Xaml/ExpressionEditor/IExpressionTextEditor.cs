using Windows.UI.Text;
using Windows.UI.Xaml.Input;

namespace C1.Xaml.ExpressionEditor
{
	interface IExpressionTextEditor
	{

    #region events
    event WordLocationEventHandler WordMouseEnter;
    event PointerEventHandler WordMouseLeave;
    event KeyEventHandler KeyPressed;
    #endregion

    #region methods
    string Text
    {
      get;
      set;
    }

    /// <summary>
    /// Text the item list is filtered by, distinct from the full Text.
    /// </summary>
    string SearchString { get; }
    ITextRange Selection { get; }

    /// <summary>
    /// Displays tooltip for associated EmbeddedExpressionEditor items
    /// </summary>
    /// <param name="item">Instance of the ExpressionItem class </param>   
    void ShowDescriptionToolTip(C1.ExpressionEditor.Engine.ExpressionItem item, double x, double y);
    /// <summary>
    /// argNum selects the argument to point out in the tooltip for the function item.
    /// </summary>
    void ShowDescriptionToolTip(C1.ExpressionEditor.Engine.ExpressionItem item, double x, double y, int argNum);
    /// <summary>
    /// Hides tooltip fro mthe EmbededExpressionEditor
    /// </summary>
    void HideDescriptionToolTip();
    #endregion
  }

}
