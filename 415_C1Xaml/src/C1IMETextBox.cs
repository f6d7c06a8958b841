/*
 * Forwards IME composition events from a TextServiceEditor, built over a TextBoxTextView of this
 * box, as the box's own TextInputStart, TextInputUpdate and TextInput events. OnLoaded builds the
 * view and the editor only when IsTextCompositionEnabled is true, so that flag must be set before
 * it runs. OnUnloaded detaches, disposes and clears both, and Dispose reuses it once.
 */
using System;
using System.ComponentModel;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;

namespace C1.Xaml
{
  /// <summary>
  /// Represents a modified version of TextBox
  /// In this version we support IME TextInput Control
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public partial class C1IMETextBox : TextBox, IDisposable
  {
    private TextServiceEditor _textServiceEditor;
    private TextBoxTextView _textView;
    private Canvas _adornerLayer;

    internal bool IsTextCompositionEnabled
    {
      get;
      set;
    }

    /// <summary>
    /// Occurs before a TextInput action, but after a composition has been started.
    /// </summary>
    public event EventHandler<TextCompositionEventArgs> TextInputStart;
   
    /// <summary>
    /// Occurs when composition is updated with a symbol/character.
    /// </summary>
    public event EventHandler<TextCompositionEventArgs> TextInputUpdate;

    public event EventHandler<TextCompositionEventArgs> TextInput;

    /// <summary>
    /// Re-raises the event with this control as sender instead of the editor, so subscribers see
    /// the text box.
    /// </summary>
    private void OnTextInput(object sender, TextCompositionEventArgs e)
    {
      if (TextInput != null)
      {
        TextInput(this,e);
      }
    }

    private void OnTextInputStart(object sender, TextCompositionEventArgs e)
    {
      if (TextInputStart != null)
      {
        TextInputStart(this, e);
      }
    }

    private void OnTextInputUpdate(object sender, TextCompositionEventArgs e)
    {
      if (TextInputUpdate != null)
      {
        TextInputUpdate(this, e);
      }
    }

    private void OnLoaded(object sender, RoutedEventArgs e)
    {
      // When false, no editor is created and none of the three events is raised.
      if (IsTextCompositionEnabled)
      {
        _textView = new TextBoxTextView(this);
        _textView.InitializeAdornerLayer(_adornerLayer);
        _textServiceEditor = new TextServiceEditor(_textView);
        _textServiceEditor.TextInput += OnTextInput;
        _textServiceEditor.TextInputStart += OnTextInputStart;
        _textServiceEditor.TextInputUpdate += OnTextInputUpdate;
      }
    }

    /// <summary>
    /// The null checks make repeated calls harmless, because both fields are null after the first
    /// call. Handlers are removed before disposal.
    /// </summary>
    private void OnUnloaded(object sender, RoutedEventArgs e)
    {
      if (_textServiceEditor != null)
      {
        _textServiceEditor.TextInput -= OnTextInput;
        _textServiceEditor.TextInputStart -= OnTextInputStart;
        _textServiceEditor.TextInputUpdate -= OnTextInputUpdate;        
        _textServiceEditor.Dispose();
        _textServiceEditor = null;
      }
      if (_textView != null)
      {
        _textView.Dispose();
        _textView = null;
      }
    }

    #region Dispose related

    private bool _disposed;

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// The disposing flag is not read, so cleanup is the same either way and runs at most once.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
      if (!_disposed)
      {
        // Null event args are passed because OnUnloaded does not read them.
        OnUnloaded(this, null);
        _disposed = true;
      }
    }

    #endregion
  }
}
