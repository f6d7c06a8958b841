using C1.UWP.Core;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq.Expressions;
using Windows.UI.Xaml;

namespace C1.UWP.Input
{
  /// <summary>
  /// Represents the masked text box control.
  /// </summary>
  [C1LicensedControl]
  public class C1MaskedTextBox : C1TextBoxBase
  {
    #region Fields
    /// <summary>
    /// Identifies the <see cref="Mask"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty MaskProperty = DependencyPropertyEx.Register<C1MaskedTextBox, string>(
      p => p.Mask, string.Empty,
      null, (g, o, n) => g.OnMaskPropertyChanged("Mask", o, n, true));

    /// <summary>
    /// Identifies the <see cref="PromptChar"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty PromptCharProperty = DependencyPropertyEx.Register<C1MaskedTextBox, char>(
      p => p.PromptChar, '_',
      null, (g, o, n) => g.OnPromptCharPropertyChanged("PromptChar", o, n, true));

    /// <summary>
    /// Identifies the <see cref="Value"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty ValueProperty = DependencyPropertyEx.Register<C1MaskedTextBox, string>(
      p => p.Value, string.Empty,
      null, (g, o, n) => g.OnValuePropertyChanged("Value", o, n, true));

    /// <summary>
    /// Identifies the <see cref="TextMaskFormat"/> dependency property.
    /// </summary>
    internal static readonly DependencyProperty TextMaskFormatProperty = DependencyPropertyEx.Register<C1MaskedTextBox, MaskFormat>(
      p => p.TextMaskFormat, MaskFormat.ExcludePromptAndLiterals,
      null,
      (bindable, oldValue, newValue) => bindable.OnTextMaskFormatChanged(oldValue));

    /// <summary>
    /// Identifies the <see cref="ReplaceMode"/> dependency property.
    /// </summary>
    internal static readonly DependencyProperty ReplaceModeProperty = DependencyPropertyEx.Register<C1MaskedTextBox, bool>(
      p => p.ReplaceMode, false);

    private readonly TokenizedMask _tokenizedMask = new TokenizedMask();

    private System.Collections.Generic.IList<string> _prevTextSymbols;
    private int _lastCorrectCursorPosition;
    private Flags _flags;
    private string _lastLoadedMask;

    /// <summary>
    /// Identifies the <see cref="Culture"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty CultureProperty = DependencyProperty.Register(nameof(Culture),
      typeof(CultureInfo),
      typeof(C1MaskedTextBox),
      new PropertyMetadata(CultureInfo.CurrentCulture, OnCulturePropertyChanged));

    private const string MaskPropertyName = "Mask";
    private const string PromptCharPropertyName = "PromptChar";
    private const string ValuePropertyName = "Value";
    private const string PaddingPropertyName = "Padding";
    private const string PlaceholderPropertyName = "Placeholder";
    private const string PlaceholderColorPropertyName = "PlaceholderColor";

    internal string initMaskedString;

    #endregion

    /// <summary>
    /// Initializes a new instance of the <see cref="C1MaskedTextBox"/> class.
    /// </summary>
    public C1MaskedTextBox() 
    {
      DefaultStyleKey = typeof(C1TextBoxBase);

      SetCustomDefaultValues();
    }

    private void SetCustomDefaultValues()
    {
      // reset components to their default state
      _flags = 0;
      _lastCorrectCursorPosition = 0;
      _prevTextSymbols = new List<string>();
      _lastLoadedMask = "";

      this.SelectionChanged += C1MaskedTextBox_SelectionChanged;

      Culture = CultureInfo.CurrentCulture;
    }

    #region Public properties

    /// <summary>
    /// Gets or sets a string that specifies what characters are valid for editing and the character casing.
    /// </summary>
    /// <value>A Value that specifies the mask.</value>
    /// <example>
    /// The following example demonstrates the use of the <see cref="Mask"/> property.
    /// <code>
    /// C++  
    /// auto g = new C1MaskedTextBox();  
    /// g-&gt;MaskedTextChanged += new EventHandler&lt;C1::UWP::Input::TextChangedEventArgs^&gt;(this, &amp;C1Game::OnTextChanged);  
    /// g-&gt;Mask = "00/00/0000";  
    /// g-&gt;Value = "12312011";  
    /// 
    /// void C1Game::OnTextChanged(Platform::Object object^, C1::UWP::Input::TextChangedEventArgs^ e)
    /// {
    ///    MessageDialog^ dlg = ref new MessageDialog("Text = " + e-&gt;NewText);  
    ///    dlg-&gt;ShowAsync();  
    /// }  
    /// </code>
    /// </example>
    public string Mask
    {
      get { return (string)GetValue(MaskProperty); }
      set { SetValue(MaskProperty, value); }
    }

    /// <summary>
    /// Gets or sets a symbol that is displayed in the missing positions of input characters.
    /// </summary>
    /// <value>A symbol that is displayed in the missing positions of input characters.</value>
    /// <example>
    /// The following example demonstrates the use of the <see cref="PromptChar"/> property.
    /// <code>
    /// C++  
    /// auto g = new C1MaskedTextBox();  
    /// g-&gt;MaskedTextChanged += new EventHandler&lt;C1::UWP::Input::TextChangedEventArgs^&gt;(this, &amp;C1Game::OnTextChanged);  
    /// g-&gt;Mask = "00/00/0000";  
    /// g-&gt;PromptChar = '.';
    /// g-&gt;Value = "12312011";  
    /// 
    /// void C1Game::OnTextChanged(Platform::Object object^, C1::UWP::Input::TextChangedEventArgs^ e)
    /// {
    ///    MessageDialog^ dlg = ref new MessageDialog("Text = " + e-&gt;NewText);  
    ///    dlg-&gt;ShowAsync();  
    /// }  
    /// </code>
    /// </example>
    public char PromptChar
    {
      get { return (char)GetValue(PromptCharProperty); }
      set { SetValue(PromptCharProperty, value); }
    }
    #endregion

    #region Value Property
    /// <summary>
    /// Gets or sets the masked text.
    /// </summary>
    /// <value>The masked text.</value>
    /// <example>
    /// The following example demonstrates the use of the <see cref="Value"/> property.
    /// <code>
    /// C++  
    /// auto g = new C1MaskedTextBox();  
    /// g-&gt;MaskedTextChanged += new EventHandler&lt;C1::UWP::Input::TextChangedEventArgs^&gt;(this, &amp;C1Game::OnTextChanged);  
    /// g-&gt;Mask = "00/00/0000";  
    /// g-&gt;Value = "12312011";  
    /// 
    /// void C1Game::OnTextChanged(Platform::Object object^, C1::UWP::Input::TextChangedEventArgs^ e)
    /// {
    ///    MessageDialog^ dlg = ref new MessageDialog("Text = " + e-&gt;NewText);  
    ///    dlg-&gt;ShowAsync();  
    /// }  
    /// </code>
    /// </example>
    public string Value
    {
      get { return (string)GetValue(ValueProperty); }
      set { SetValue(ValueProperty, value); }
    }
    #endregion

    #region Watermark and IsWatermarked Properties

    /// <summary>
    /// Gets a value that indicates whether watermark should be shown in the control.
    /// </summary>
    /// <value>A value that indicates whether watermark should be shown in the control.</value>
    public override bool IsWatermarked
    {
      get
      {
        var isEmty = _tokenizedMask.IsEmpty
          ? string.IsNullOrEmpty(Text)
          : _tokenizedMask.GetTextSymbols(MaskFormat.ExcludePromptAndLiterals).Count == 0;

        var isZero = isEmty && Watermark != null && Watermark.ToString().Length > 0;

        if (IsReadOnly)
          return isZero;

        return (!IsFocused) && isZero;
      }
    }

    internal override void OnWatermarkChanged(object oldValue)
    {
      base.OnWatermarkChanged(oldValue);
      UpdateIsWatermarked();
    }

    #endregion

    #region IsValid property

    /// <summary>
    /// Gets a value indicating whether the input matches the assigned mask.
    /// </summary>
    /// <value>A value indicating whether the input matches the assigned mask.</value>
    public bool IsValid { get { return _tokenizedMask.GetIsValid(); } }
    #endregion

    #region Culture property

    /// <summary>
    /// Gets or sets a value specifying characters available.
    /// </summary>
    /// <value>A value specifying characters available.</value>
    public CultureInfo Culture
    {
      get { return (CultureInfo)GetValue(CultureProperty); }
      set { SetValue(CultureProperty, value); }
    }

    private static void OnCulturePropertyChanged(
        DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var maskTextBox = d as C1MaskedTextBox;
      var oldCulture = (CultureInfo)e.OldValue;
      maskTextBox.OnCultureChanged(oldCulture);
    }

    #endregion

    internal MaskFormat TextMaskFormat
    {
      get { return (MaskFormat)GetValue(TextMaskFormatProperty); }
      set { SetValue(TextMaskFormatProperty, value); }
    }
    internal bool ReplaceMode
    {
      get { return (bool)GetValue(ReplaceModeProperty); }
      set { SetValue(ReplaceModeProperty, value); }
    }

    #region Events

    /// <summary>
    /// Occurs when the selected mask string is changed.
    /// </summary>
    public event EventHandler<TextChangedEventArgs> MaskedTextChanged;

    internal virtual void OnTextChanged(TextChangedEventArgs e)
    {
      if (MaskedTextChanged != null)
      {
        MaskedTextChanged(this, e);
      }
    }
    #endregion

    #region Private implementation
    #region Property Change Handlers
    private void OnMaskPropertyChanged(string propertyName, string oldValue, string newValue, bool needRefresh)
    {
      // Captured before the mask is replaced, because the old text can only be read through the
      // old mask; trailing spaces are trimmed so the plain text keeps no tail padding.
      var wasEmpty = _tokenizedMask.IsEmpty;

      // !! masked string should has no Tail literals
      var oldString = CompositeTextUtils
          .ConvertSymbolListToString(_tokenizedMask.GetTextSymbols(MaskFormat.IncludePrompt, true))
          .TrimEnd(new char[] { ' ' });

      _tokenizedMask.UpdateMask(CompositeTextUtils.ConvertToSymbolList(Mask), true);
      UpdatePromptFromMask();

      // Removing the mask turns the control into a plain text box, so the text is restored from
      // the old masked content without prompts and no further masking is applied.
      if (!wasEmpty && _tokenizedMask.IsEmpty)
      {
        Text = oldString;
        return;
      }

      // Going from no mask to a mask: the current plain text is fed through the new mask as one
      // insertion at offset 0, so typed characters are kept where the mask accepts them.
      if (wasEmpty && !_tokenizedMask.IsEmpty)
      {
        int cursorPosition;
        _tokenizedMask.ProcessTextChange(0, null, CompositeTextUtils.ConvertToSymbolList(Text), 0, false, out cursorPosition);
      }

      // Always resynchronises Text, Value and the change event from the tokenized mask, with the
      // cursor reset to 0.
      UpdateText(0, true);
    }

    private void OnPromptCharPropertyChanged(string propertyName, char oldValue, char newValue, bool needRefresh)
    {
      // A null character cannot be shown as a prompt, so it is rejected before any state changes.
      if (newValue == char.MinValue)
        throw new InvalidCastException("Invalid value for property PromptChar.");

      // Set while UpdatePromptFromMask writes PromptChar back from the mask; without this check
      // the write would feed straight back into the mask and redraw the text.
      if (GetFlag(Flags.IgnorePromptChange))
        return;

      _tokenizedMask.PromptPresenter = PromptChar.ToString();

      UpdateText(0, true);
    }

    private void OnValuePropertyChanged(string propertyName, string oldValue, string newValue, bool needRefresh)
    {
      // Set while UpdateValueProperty writes Value; without it, storing the computed value would
      // reassign Text and start another processing pass.
      if (GetFlag(Flags.IgnoreValueChange))
        return;

      Text = Value ?? "";
    }

    private void OnPlaceholderPropertyChanged(string oldValue, string newValue)
    {
      if (newValue != null && string.Equals(this.Text, this.initMaskedString))
        this.Text = null;
    }

    internal override void OnTextTranslation()
    {
      base.OnTextTranslation();
      // Text assigned by UpdateText itself arrives here too; skipping it stops the mask from
      // processing its own output as user input.
      if (GetFlag(Flags.IgnoreTextChange))
        return;

      ProcessTextChangeAndUpdate();
    }
    #endregion

    #region Auxiliary members

    #region Text processing

    private void ProcessTextChangeAndUpdate()
    {
      var textInfo = ProcessTextChange();
      UpdateText(textInfo.CursorPosition, textInfo.IsSuccess);
    }

    /// <summary>
    /// Diffs the current text against the last committed symbols, then hands the mask the replaced
    /// symbols, the inserted extra symbols and the count of deleted symbols. Example: offset 2,
    /// added 3, removed 1 gives one replaced symbol, two added and zero deleted.
    /// </summary>
    private TextProcessingInfo ProcessTextChange()
    {
      var replaceMode = ReplaceMode;

      // With no mask, the text is accepted as it is.
      if (_tokenizedMask.IsEmpty)
        return new TextProcessingInfo(Text, this.SelectionStart, true);

      var current = CompositeTextUtils.ConvertToSymbolList(Text);
      var textChange = CompositeTextUtils.GetTextChange(_prevTextSymbols, current, SelectionStart);

      IList<string> removed = new List<string>();
      IList<string> added = new List<string>();
      var deletedLength = 0;

      // The overlap of added and removed lengths is treated as replacement; only the surplus
      // counts as insertion or deletion.
      var count = Math.Min(textChange.AddedLength, textChange.RemovedLength);

      // Replaced positions are read from the current text, so these hold the new symbols at those
      // positions, not the old ones.
      for (var index = textChange.Offset; index < textChange.Offset + count; index++)
        removed.Add(current[index]);

      if (textChange.AddedLength > textChange.RemovedLength)
      {
        var offset = textChange.Offset + count;
        var extra = textChange.AddedLength - textChange.RemovedLength;

        for (var index = offset; index < offset + extra; index++)
          added.Add(current[index]);
      }
      else
        deletedLength = textChange.RemovedLength - textChange.AddedLength;

      int cp;
      var success = _tokenizedMask.ProcessTextChange(textChange.Offset, removed, added, deletedLength,
          replaceMode, out cp);

      return new TextProcessingInfo(CompositeTextUtils.ConvertSymbolListToString(_tokenizedMask.GetTextSymbols()),
          cp,
          success);
    }

    /// <summary>
    /// Reentrancy guard: a call made while an update is already running returns at once, and the
    /// flag is always cleared afterwards, even if an exception is thrown.
    /// </summary>
    internal void UpdateValue()
    {
      if (GetFlag(Flags.IsLoaded))
        return;

      SetFlag(Flags.IsLoaded, true);

      try
      {
        UpdateAfterdDeferment();
      }
      finally
      {
        SetFlag(Flags.IsLoaded, false);
      }
    }

    private void UpdateAfterdDeferment()
    {
      var textChanged = CompositeTextUtils.ConvertSymbolListToString(_prevTextSymbols) != Text;

      // A non-short-circuit "|" is used; both sides are plain bool reads, so the result matches
      // "||".
      if (_lastLoadedMask != Mask | textChanged)
      {
        _tokenizedMask.UpdateMask(CompositeTextUtils.ConvertToSymbolList(Mask), false);
        UpdatePromptFromMask();
        // After a mask reload the text is reprocessed only when a mask exists; with an empty mask
        // the text is left as it is.
        textChanged = !_tokenizedMask.IsEmpty;
      }

      if (textChanged)
      {
        int cursorPosition;
        _tokenizedMask.ProcessTextChange(0, null, CompositeTextUtils.ConvertToSymbolList(Text), 0, false, out cursorPosition);

        UpdateText(0, true);
      }

      _lastLoadedMask = Mask;
    }

    /// <summary>
    /// Commits the mask's text to the control. With no mask it only records the text; otherwise it
    /// writes the masked text with IgnoreTextChange set. After a failed edit the caret goes back to
    /// the last good position; after a successful one it moves to the position the mask returned.
    /// Value is updated and MaskedTextChanged is raised only after the flags are cleared and only
    /// when the text differs from the last committed text.
    /// </summary>
    private void UpdateText(int cursorPosition, bool success)
    {
      TextChangedEventArgs args = null;
      var oldText = CompositeTextUtils.ConvertSymbolListToString(_prevTextSymbols);

      if (_tokenizedMask.IsEmpty)
      {
        _prevTextSymbols = CompositeTextUtils.ConvertToSymbolList(Text);
        if (oldText != Text)
          args = new TextChangedEventArgs(oldText, Text);

        UpdateValueProperty();
      }
      else
      {
        var selStart = SelectionStart;
        SetFlag(Flags.IgnoreTextChange, true);

        try
        {
          var symbols = _tokenizedMask.GetTextSymbols();
          var newText = CompositeTextUtils.ConvertSymbolListToString(symbols);
          if (Text != newText)
          {
            Text = newText;

            if (!success)
              SelectionStart = _lastCorrectCursorPosition;
            else
            {
              // When the caret was at 0 the mask's cursor is not applied, so the caret stays at
              // the start after a reset such as a mask change.
              if (selStart != 0 && cursorPosition >= 0)
                SelectionStart = cursorPosition;

              _lastCorrectCursorPosition = SelectionStart;
            }
          }

          // Stored even when Text did not change, because it is the baseline the next keystroke is
          // diffed against.
          _prevTextSymbols = symbols;

          if (oldText != newText)
            args = new TextChangedEventArgs(oldText, newText);

          UpdateValueProperty();
        }
        finally
        {
          SetFlag(Flags.IgnoreTextChange, false);
        }
      }

      if (args != null)
        OnTextChanged(args);
    }

    private void UpdateValueProperty()
    {
      SetFlag(Flags.IgnoreValueChange, true);

      try
      {
        // Value follows TextMaskFormat, so by default it holds only the typed characters, without
        // prompts or literals.
        var newValue = _tokenizedMask.IsEmpty
                ? Text
                : CompositeTextUtils.ConvertSymbolListToString(_tokenizedMask.GetTextSymbols(TextMaskFormat));

        if (Value != newValue)
          Value = newValue;
      }
      finally
      {
        SetFlag(Flags.IgnoreValueChange, false);
      }
    }

    /// <summary>
    /// Keeps PromptChar in line with the mask's prompt; only the first character of the mask's
    /// prompt string is used.
    /// </summary>
    private void UpdatePromptFromMask()
    {
      if (_tokenizedMask.PromptPresenter[0] == PromptChar)
        return;

      SetFlag(Flags.IgnorePromptChange, true);

      try
      {
        PromptChar = _tokenizedMask.PromptPresenter.ToCharArray()[0];
      }
      finally
      {
        SetFlag(Flags.IgnorePromptChange, false);
      }
    }
    #endregion

    #region Flags management

    /// <summary>
    /// Bit values. IgnoreValueChange and LASTCOMMON share the value 2, so testing one also tests
    /// the other.
    /// </summary>
    private enum Flags
    {
      IgnoreTextChange = 1,
      IgnoreValueChange = 2,
      IgnorePromptChange = 32,
      LASTCOMMON = 2,

      IsLoaded = 4,
    }

    private bool GetFlag(Flags flag)
    {
      return (_flags & flag) == flag;
    }

    private void SetFlag(Flags flag, bool on)
    {
      if (on)
        _flags |= flag;
      else
        _flags &= ~flag;
    }
    #endregion
    private void OnTextMaskFormatChanged(MaskFormat old)
    {
      UpdateValueProperty();
    }

    #endregion

    #region TextProcessingInfo help class.

    /// <summary>
    /// Result of one text processing pass: the resulting text, the cursor position and whether the
    /// mask accepted the edit.
    /// </summary>
    private class TextProcessingInfo
    {
      /// <summary>
      /// Initializes a new instance of the TextProcessingInfo class.
      /// </summary>
      /// <param name="text">The text in the text box after text processing.</param>
      /// <param name="cursorPosition">The cursor position in the text box after text processing.</param>
      /// <param name="isSuccess">Whether the text processing is successful.</param>
      public TextProcessingInfo(string text, int cursorPosition, bool isSuccess)
      {
        Text = text;
        CursorPosition = cursorPosition;
        IsSuccess = isSuccess;
      }

      /// <summary>
      /// Gets the text in the text box after text processing.
      /// </summary>
      /// <value>The text in the text box after text processing.</value>
      public string Text { get; private set; }

      /// <summary>
      /// Gets the cursor position in the text box after text processing.
      /// </summary>
      /// <value>The cursor position in the text box after text processing.</value>
      public int CursorPosition { get; private set; }

      /// <summary>
      /// Gets a value indicating whether the text processing is successful.
      /// </summary>
      /// <value>Value indicating whether the text processing is successful.</value>
      public bool IsSuccess { get; private set; }
    }
    #endregion

    /// <summary>
    /// Every selection move becomes the fallback caret position for a rejected edit.
    /// </summary>
    private void C1MaskedTextBox_SelectionChanged(object sender, RoutedEventArgs e)
    {
      _lastCorrectCursorPosition = this.SelectionStart;
    }

    /// <summary>
    /// A null culture is reverted to the previous one, which calls this handler again with a
    /// non-null value. The text is redrawn only when the mask's culture actually changes.
    /// </summary>
    private void OnCultureChanged(CultureInfo oldValue)
    {
      // keep default value
      if (Culture == null)
      {
        Culture = oldValue;
        return;
      }

      if (_tokenizedMask.Culture != Culture)
      {
        _tokenizedMask.Culture = Culture;
        UpdateText(0, true);
      }
    }

    /// <summary>
    /// Stores the mask at unload so that, on the next load, UpdateAfterdDeferment reloads the mask
    /// only if it changed in between or the text changed.
    /// </summary>
    private void C1MaskedTextBox_Unloaded(object sender, RoutedEventArgs e)
    {
      SetFlag(Flags.IsLoaded, false);
      _lastLoadedMask = Mask;
    }

    private void C1MaskedTextBox_Loaded(object sender, RoutedEventArgs e)
    {
      SetFlag(Flags.IsLoaded, true);
      UpdateAfterdDeferment();
    }
    #endregion
  }
}
