// The core's toggle button, written from its callers (196's toggle button renderer; 006's drop-downs) after the iOS
// core's (032): it stands in no part in its Android form. A tap toggles IsChecked; it shows the content, else the
// image, else the text of its current state.
using System;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;

namespace C1.Android.Core
{
    public partial class C1ToggleButton : FrameLayout, IDependencyObject
    {
        public static readonly DependencyProperty IsCheckedProperty = DependencyPropertyEx.Register<C1ToggleButton, bool>(x => x.IsChecked, true, onPropertyChanged: (s, o, n) => s.OnChecked(EventArgs.Empty));
        public static readonly DependencyProperty ColorProperty = DependencyPropertyEx.Register<C1ToggleButton, Color>(x => x.Color, default(Color), onPropertyChanged: (s, o, n) => s.UpdateContent());
        public static readonly DependencyProperty CheckedTextProperty = DependencyPropertyEx.Register<C1ToggleButton, string>(x => x.CheckedText, "", onPropertyChanged: (s, o, n) => s.UpdateContent());
        public static readonly DependencyProperty UncheckedTextProperty = DependencyPropertyEx.Register<C1ToggleButton, string>(x => x.UncheckedText, "", onPropertyChanged: (s, o, n) => s.UpdateContent());

        private View _checkedContent, _uncheckedContent;
        private Bitmap _checkedImageSource, _uncheckedImageSource;

        public C1ToggleButton(Context context) : base(context)
        {
            Touch += (s, e) =>
            {
                if (e.Event.Action == MotionEventActions.Up && Enabled)
                    IsChecked = !IsChecked;
            };
            UpdateContent();
        }

        public bool IsChecked
        {
            get { return (bool)IsCheckedProperty.GetValue(this); }
            set { IsCheckedProperty.SetValue(this, value); }
        }

        public event EventHandler Checked;

        protected virtual void OnChecked(EventArgs e)
        {
            UpdateContent();
            Checked?.Invoke(this, e);
        }

        public Color Color
        {
            get { return (Color)ColorProperty.GetValue(this); }
            set { ColorProperty.SetValue(this, value); }
        }

        public string CheckedText
        {
            get { return (string)CheckedTextProperty.GetValue(this); }
            set { CheckedTextProperty.SetValue(this, value); }
        }

        public string UncheckedText
        {
            get { return (string)UncheckedTextProperty.GetValue(this); }
            set { UncheckedTextProperty.SetValue(this, value); }
        }

        public View CheckedContent { get { return _checkedContent; } set { _checkedContent = value; UpdateContent(); } }

        public View UncheckedContent { get { return _uncheckedContent; } set { _uncheckedContent = value; UpdateContent(); } }

        public Bitmap CheckedImageSource { get { return _checkedImageSource; } set { _checkedImageSource = value; UpdateContent(); } }

        public Bitmap UncheckedImageSource { get { return _uncheckedImageSource; } set { _uncheckedImageSource = value; UpdateContent(); } }

        /// <summary>Exactly one child or none: the state's content, else its image, else its text when not blank.</summary>
        private void UpdateContent()
        {
            RemoveAllViews();
            var content = IsChecked ? CheckedContent : UncheckedContent;
            var image = IsChecked ? CheckedImageSource : UncheckedImageSource;
            var text = IsChecked ? CheckedText : UncheckedText;
            if (content != null)
            {
                AddView(content);
            }
            else if (image != null)
            {
                AddView(new C1BitmapIcon(Context) { Source = image });
            }
            else if (!string.IsNullOrWhiteSpace(text))
            {
                var label = new TextView(Context) { Text = text, Gravity = GravityFlags.Center };
                label.SetTextColor(Color == default(Color) ? ThemeEx.ForegroundColor : Color);
                label.SetSingleLine(true);
                AddView(label);
            }
            RequestLayout();
        }
    }
}
