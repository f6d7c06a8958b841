/*
 * Keeps a hex text box and a Color dependency property in step. A change to Color,
 * ShowAlphaChannel or ShowSharpPrefix rewrites Text through FormatColor. The text-changed handler
 * filters typed input down to hex digits and an optional leading "#", caps its length, and writes
 * Color back once the text has the full digit count. The alpha byte of the last Color is kept in
 * _alpha and passed along whenever text is turned back into a color.
 */
using System;
using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Input;

namespace C1.Xaml.Extended
{
    /// <summary>
    /// Allows users to enter and edit a color value formatted as a hexadecimal string.
    /// </summary>
    public class C1HexColorBox : C1TextBoxBase
    {
        /// <summary>
        /// Gets or sets the color to display in the <see cref="C1HexColorBox"/>.
        /// </summary>
        public Color Color
        {
            get { return (Color)GetValue(ColorProperty); }
            set { SetValue(ColorProperty, value); }
        }

        /// <summary>
        /// Identifies the Color dependency property.
        /// </summary>
        public static readonly DependencyProperty ColorProperty =
            DependencyProperty.Register("Color",
                typeof(Color),
                typeof(C1HexColorBox),
                new PropertyMetadata(default(Color), OnColorPropertyChanged));


        /// <summary>
        /// Raised when the property <see cref="C1HexColorBox.Color"/> changed.
        /// </summary>
        public event EventHandler<PropertyChangedEventArgs<Color>> ColorChanged;
        /// <summary>
        /// Alpha byte taken from Color on each change and handed to WebColor.ToColor with the typed
        /// text, so the conversion gets the alpha last seen on Color.
        /// </summary>
        private byte _alpha = 255;

        /// <summary>
        /// Refreshes _alpha and Text first, then raises ColorChanged, so handlers already see the
        /// new text.
        /// </summary>
        private static void OnColorPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var sender = d as C1HexColorBox;
            var oldValue = (Color)e.OldValue;
            sender.OnColorChanged(oldValue);
            // ColorChanged is raised only while _throwColorChanged is true and someone is
            // subscribed.
            if (sender.ColorChanged != null && sender._throwColorChanged)
            {
                sender.ColorChanged(sender, new PropertyChangedEventArgs<Color> { OldValue = (Color)e.OldValue, NewValue = (Color)e.NewValue });
            }
        }

        private void OnColorChanged(Color oldValue)
        {
            this._alpha = this.Color.A;
            UpdateText();
        }

        /// <summary>
        /// Gets or sets whether the alpha channel of the <see cref="C1HexColorBox.Color"/> is displayed in the text box or not.
        /// </summary>
        public bool ShowAlphaChannel
        {
            get { return (bool)GetValue(ShowAlphaChannelProperty); }
            set { SetValue(ShowAlphaChannelProperty, value); }
        }

        /// <summary>
        /// Identifies the ShowAlphaChannel dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowAlphaChannelProperty =
            DependencyProperty.Register("ShowAlphaChannel",
                typeof(bool),
                typeof(C1HexColorBox),
                new PropertyMetadata(true, OnShowAlphaChannelPropertyChanged));

        private static void OnShowAlphaChannelPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var sender = d as C1HexColorBox;
            var oldValue = (bool)e.OldValue;

            sender.OnShowAlphaChannelChanged(oldValue);
        }

        private void OnShowAlphaChannelChanged(bool oldValue)
        {
            UpdateText();
        }

        /// <summary>
        /// Gets or sets whether the sharp prefix "#" is displayed in the text box or not.
        /// </summary>
        public bool ShowSharpPrefix
        {
            get { return (bool)GetValue(ShowSharpPrefixProperty); }
            set { SetValue(ShowSharpPrefixProperty, value); }
        }

        /// <summary>
        /// Identifies the ShowSharpPrefix dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowSharpPrefixProperty =
            DependencyProperty.Register("ShowSharpPrefix",
                typeof(bool),
                typeof(C1HexColorBox),
                new PropertyMetadata(false, OnShowSharpPrefixPropertyChanged));

        private static void OnShowSharpPrefixPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var sender = d as C1HexColorBox;
            var oldValue = (bool)e.OldValue;

            sender.OnShowSharpPrefixChanged(oldValue);
        }

        private void OnShowSharpPrefixChanged(bool oldValue)
        {
            UpdateText();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1HexColorBox"/> class.
        /// </summary>
        public C1HexColorBox()
        {
            // Uses the C1TextBoxBase style key, so this box takes the base text box's default
            // template.
            DefaultStyleKey = typeof(C1TextBoxBase);
        }

        /// <summary>
        /// Invoked whenever application code or internal processes call ApplyTemplate.
        /// </summary>
        protected override void OnApplyTemplate()
        {
            string errors = string.Empty;
            base.OnApplyTemplate();

            if (!string.IsNullOrEmpty(errors))
            {
                if (Template == null)
                    return;
                if (!PlatformIndependent.IsInDesignMode(this))
                    throw new InvalidOperationException(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Template cannot be applied to C1HexColorBox.\nDetails: {0}", errors));
            }
            else
            {
                OnAfterApplyTemplate();
            }
        }

		/// <summary>
		/// Example with ShowSharpPrefix true and ShowAlphaChannel false: "ff00" becomes "FF00",
		/// then "#FF00". Its length 5 is under the cap of 7, and it is longer than the old text, so
		/// it is accepted. A "#" survives only when the prefix is shown and it is the first kept
		/// character.
		/// </summary>
		private void C1HexColorBox_TextChanged(object sender, TextChangedEventArgs e)
		{
			string text = Text.Trim().ToUpper(), newText = "";
			bool firstTime = true;
			foreach (char c in text.ToCharArray())
			{
				if ((((c >= '0') && (c <= '9')) || ((c >= 'A') && (c <= 'F'))) || (c == '#' && ShowSharpPrefix && firstTime))
				{
					newText += c.ToString();
					firstTime = false;
				}
			}

		  // The prefix is forced back in, so deleting the "#" cannot leave the text without it.
		  if (ShowSharpPrefix && !newText.StartsWith("#"))
		    newText = "#" + newText;
		  // Cap is 6 digits for RGB or 8 with alpha, plus 1 when the prefix is shown.
		  int maximumLength = (ShowSharpPrefix ? 1 : 0) + (ShowAlphaChannel ? 8 : 6);
		  if (newText.Length > maximumLength)
		    newText = newText.Substring(0, maximumLength);
		  if (Text != newText)
		  {
		    int selStart = SelectionStart;
		    // The caret moves one place right to make room for the "#" that was just inserted in
		    // front.
		    if (ShowSharpPrefix && !Text.StartsWith("#"))
		      selStart++;
		    // A filtered text shorter than the current one means an invalid character was typed or
		    // the cap was exceeded. The last accepted text is then restored instead of a trimmed
		    // one.
		    if (Text.Length > newText.Length)
		      Text = _lastText;
		    else
		      Text = newText;
		    // The caret is clamped so it never sits before the "#" or past the cap.
		    SelectionStart = Math.Max(ShowSharpPrefix ? 1 : 0, Math.Min(maximumLength, selStart));
		  }
		  else
		  {
		    // Reached only when the text is already in canonical form; it becomes the fallback
		    // used above to undo a bad edit.
		    _lastText = Text;
		    // Color is written only for a full-length value, so partial input while typing leaves
		    // Color unchanged. The equality check skips a redundant set.
		    if (Text.Length == (ShowSharpPrefix ? 1 : 0) + (ShowAlphaChannel ? 8 : 6))
		    {
		      if (Color != WebColor.ToColor(Text, _alpha))
		        Color = WebColor.ToColor(Text, _alpha);
		    }
		  }
    }

    private void UpdateText()
    {
        Text = FormatColor(Color, ShowSharpPrefix, ShowAlphaChannel);
    }

        private void C1HexColorBox_LostFocus(object sender, RoutedEventArgs e)
        {
            UpdateText();
        }

    /// <summary>
    /// Writes ARGB order, two uppercase hex digits per channel. Example: A 0x80, R 0xFF, G 0, B
    /// 0x10 with both flags on gives "#80FF0010"; with both off it gives "FF0010".
    /// </summary>
    private static string FormatColor(Windows.UI.Color color, bool showSharpPrefix, bool showAlphaChannel)
    {
      return (showSharpPrefix ? "#" : "") +
        (showAlphaChannel ? string.Format("{0:X2}", color.A) : "") +
        string.Format("{0:X2}{1:X2}{2:X2}", color.R, color.G, color.B);
    }

    private bool _throwColorChanged = true;
    private string _lastText = string.Empty;

    internal override void DoSelectOnFocus()
    {
      if (SelectOnFocus == SelectOnFocusCondition.Always || (SelectOnFocus == SelectOnFocusCondition.WhenUnselected && SelectionStart == 0 && SelectionLength == 0))
      {
        try
        {
          // Selection starts after the "#" when the prefix is shown. Any exception from Select is
          // swallowed, so focusing the box never throws from here.
          Select(ShowSharpPrefix ? 1 : 0, Text.Length);
        }
        catch (Exception)
        {
        }
      }
    }
  }
}
