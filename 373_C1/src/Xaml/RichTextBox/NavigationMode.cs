namespace C1.Xaml.RichTextBox
{
  /// <summary>
  /// Specifies whether should pop up a dialog box to require user to confirm if open a hyperlink.
  /// </summary>
  public enum NavigationMode
  {
    /// <summary>
    /// A dialog box will be displayed to inform what will happen when navigates to a link. The known schemas include http and file.
    /// </summary>
    Never,
    /// <summary>
    /// A dialog box will be displayed to inform what will happen when navigates to a link even if the url scheme is known (http and file).
    /// </summary>
    Always
  }
}
