// Written from its callers (464's C1NumericBox and C1AutoCompleteTextBox, 171's C1Tag and C1TagEditor): the
// text box the input controls edit through, after the WPF one of C1.WPF.4 (618_C1WPF/src/C1TextBoxBase.cs) and
// UWP's (511_C1), with the members these callers use: change notification, disposal, the placeholder state,
// select-on-focus and the text translation event that the numeric box parses each edit in.
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace C1.WPF.Input
{
    /// <summary>A text box that tells each edit of its text through <see cref="TextTranslation"/>.</summary>
    public class C1TextBoxBase : TextBox, INotifyPropertyChanged, IDisposable
    {
        public static readonly DependencyProperty SelectOnFocusProperty = DependencyProperty.Register(
            nameof(SelectOnFocus), typeof(SelectOnFocusCondition), typeof(C1TextBoxBase),
            new PropertyMetadata(SelectOnFocusCondition.OnDefaultSelection));

        /// <summary>When the text is selected on getting the focus.</summary>
        public SelectOnFocusCondition SelectOnFocus
        {
            get { return (SelectOnFocusCondition)GetValue(SelectOnFocusProperty); }
            set { SetValue(SelectOnFocusProperty, value); }
        }

        /// <summary>Whether the placeholder shows (no text).</summary>
        public virtual bool IsPlaceholderVisible => string.IsNullOrEmpty(Text);

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>Occurs after each change of the text, typed or set.</summary>
        internal event EventHandler TextTranslation;

        internal virtual void OnTextTranslation()
        {
            TextTranslation?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            OnTextTranslation();
            OnPropertyChanged(nameof(IsPlaceholderVisible));
        }

        protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnGotKeyboardFocus(e);
            if (IsEnabled)
                DoSelectOnFocus();
        }

        /// <summary>Selects the whole text as <see cref="SelectOnFocus"/> says.</summary>
        internal virtual void DoSelectOnFocus()
        {
            if (SelectOnFocus == SelectOnFocusCondition.Always
                || SelectOnFocus == SelectOnFocusCondition.OnDefaultSelection && SelectionStart == 0 && SelectionLength == 0)
            {
                SelectAll();
            }
        }

        /// <summary>Makes the text box follow the source's input method settings.</summary>
        internal void BindInputMethodProperties(FrameworkElement source)
        {
            SetBinding(InputMethod.IsInputMethodEnabledProperty, new System.Windows.Data.Binding { Source = source, Path = new PropertyPath(InputMethod.IsInputMethodEnabledProperty) });
            SetBinding(InputMethod.PreferredImeStateProperty, new System.Windows.Data.Binding { Source = source, Path = new PropertyPath(InputMethod.PreferredImeStateProperty) });
        }

        public bool IsDisposed { get; private set; }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            IsDisposed = true;
        }
    }

    /// <summary>The text box of the input controls (the numeric box's editor, the auto-complete text box's base).</summary>
    public class C1TextBox : C1TextBoxBase
    {
        static C1TextBox()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1TextBox), new FrameworkPropertyMetadata(typeof(C1TextBox)));
        }

        /// <summary>Identifies the <see cref="Placeholder"/> dependency property.</summary>
        public static readonly DependencyProperty PlaceholderProperty = DependencyProperty.Register(
            nameof(Placeholder), typeof(string), typeof(C1TextBox),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>The text shown, greyed, while the box is empty (the rich text box's find dialog names its boxes so).</summary>
        public string Placeholder
        {
            get { return (string)GetValue(PlaceholderProperty); }
            set { SetValue(PlaceholderProperty, value); }
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            InvalidateVisual();
        }

        /// <summary>Draws the placeholder inside the padding while there is no text.</summary>
        protected override void OnRender(System.Windows.Media.DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);
            if (!IsPlaceholderVisible || string.IsNullOrEmpty(Placeholder)) return;
            var text = new System.Windows.Media.FormattedText(Placeholder, System.Globalization.CultureInfo.CurrentUICulture,
                FlowDirection, new System.Windows.Media.Typeface(FontFamily, FontStyle, FontWeight, FontStretch), FontSize,
                System.Windows.Media.Brushes.Gray, 96d);
            drawingContext.DrawText(text, new Point(Padding.Left + BorderThickness.Left + 2, Padding.Top + BorderThickness.Top));
        }
    }
}
