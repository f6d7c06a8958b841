namespace C1.Xaml.Document
{
  /// <summary>
  /// Параметры поиска текста
  /// </summary>
  public class C1FindTextParams
  {
    #region Constructors

    /// <summary>
    /// Values are fixed at construction, so one instance describes a search for its whole lifetime.
    /// </summary>
    public C1FindTextParams(string text, bool wholeWord, bool matchCase)
    {
      _text = text;
      _wholeWord = wholeWord;
      _matchCase = matchCase;
    }

    #endregion

    #region Properties

    /// <summary>
    /// Искомый текст
    /// </summary>
    public string Text
    {
      get
      {
        return _text;
      }
    }

    /// <summary>
    /// Совпадать только на границах слов
    /// </summary>
    public bool WholeWord
    {
      get
      {
        return _wholeWord;
      }
    }

    /// <summary>
    /// Учитывать регистр
    /// </summary>
    public bool MatchCase
    {
      get
      {
        return _matchCase;
      }
    }

    #endregion

    #region Fields

    private string _text;
    private bool _wholeWord;
    private bool _matchCase;

    #endregion
  }
}
