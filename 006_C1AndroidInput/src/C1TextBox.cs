/*
 * Provides an Android text box that shows a light gray completion suggestion behind the typed text
 * and lets handlers supply that suggestion asynchronously. Each text change in C1TextBox trims or
 * clears the current suggestion, repaints the background drawable with the typed text plus the
 * suggestion, and starts a delayed request that raises AutoComplete if the text has not changed by
 * the end of the Delay. A semaphore lets one request run its handlers at a time, and a flag stops
 * a new request from starting while the box writes a handler's text back. Dependency properties
 * for color, border, radius and padding are pushed onto the C1TexBoxBackgroundDrawable that serves
 * as the view's background, and that drawable paints the suggestion text at the view's padding.
 * The file also holds event-argument types and a key listener whose overridden handlers all return
 * false.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using C1.Android.Core;
using Java.Lang;

namespace C1.Android.Input
{
    /// <summary>
    /// The TextBox control allows the user to view, enter, and modify text.
    /// </summary>
    public class C1TextBox : global::Android.Widget.EditText, IDependencyObject, ITextWatcher
    {
        /// <summary>
        /// Four values of 4, 10, 4 and 11 dips, converted to pixels through the application context
        /// once when the type is first used; this is the default of PaddingProperty.
        /// </summary>
        private static readonly C1Thickness DEFAULT_PADDING = ThicknessEx.Create(
            ContextEx.ConvertDipsToPixels(global::Android.App.Application.Context, 4),
            ContextEx.ConvertDipsToPixels(global::Android.App.Application.Context, 10),
            ContextEx.ConvertDipsToPixels(global::Android.App.Application.Context, 4),
            ContextEx.ConvertDipsToPixels(global::Android.App.Application.Context, 11));

        /// <summary>
        /// Identifies the <see cref="Delay"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DelayProperty =
            DependencyPropertyEx.Register<C1TextBox, TimeSpan>(nameof(Delay), TimeSpan.Zero, null, null);

        /// <summary>
        /// Identifies the <see cref="BackgroundColor"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty BackgroundColorProperty =
            DependencyPropertyEx.Register<C1TextBox, Color?>(nameof(BackgroundColor), default(Color?),
                null,
                (t, o, n) => t.OnBackgroundColorChanged());

        /// <summary>
        /// Identifies the <see cref="Padding"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PaddingProperty =
            DependencyPropertyEx.Register<C1TextBox, C1Thickness>(nameof(Padding), DEFAULT_PADDING,
                null,
                (t, o, n) => t.OnPaddingChanged());

        /// <summary>
        /// Identifies the <see cref="BorderThickness"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty BorderThicknessProperty =
            DependencyPropertyEx.Register<C1TextBox, C1Thickness>(nameof(BorderThickness), default(C1Thickness),
                null,
                (t, o, n) => t.OnBackgroundStyleChanged());

        /// <summary>
        /// Identifies the <see cref="BorderColor"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty BorderColorProperty =
            DependencyPropertyEx.Register<C1TextBox, Color?>(nameof(BorderColor), ColorEx.Default,
                null,
                (t, o, n) => t.OnBackgroundStyleChanged());

        /// <summary>
        /// Identifies the <see cref="BorderRadius"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty BorderRadiusProperty =
            DependencyPropertyEx.Register<C1TextBox, C1CornerRadius>(nameof(BorderRadius), default(C1CornerRadius),
                null,
                (t, o, n) => t.OnBackgroundStyleChanged());

        /// <summary>
        /// Wraps _backgroundDrawable and is the view's actual Background; border changes set its
        /// bounds.
        /// </summary>
        private InsetDrawable _insetDrawable;
        /// <summary>
        /// Created in the field initializer, so it exists before the constructors reach Initialize.
        /// </summary>
        private C1TexBoxBackgroundDrawable _backgroundDrawable = new C1TexBoxBackgroundDrawable();
        /// <summary>
        /// Suggested text that follows the typed text; empty means no suggestion. BeforeTextChanged
        /// and OnTextChanged keep it in step with edits, and a finished completion request replaces
        /// it.
        /// </summary>
        public string AutoCompleteText { get; private set; } = "";
        /// <summary>
        /// A count of one lets only one completion request at a time run the handlers and write
        /// back their result.
        /// </summary>
        private SemaphoreSlim _autoCompleteSemaphore = new SemaphoreSlim(1);
        /// <summary>
        /// True only while a completion result is written to Text, so the OnTextChanged that the
        /// write triggers does not start another request.
        /// </summary>
        private bool _afterAutoComplete;

        public C1TextBox(Context context) : base(context)
        {
            Initialize();
        }

        public C1TextBox(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
        }

        /// <summary>
        /// The handle constructor is used by the Xamarin runtime to wrap an existing Java object;
        /// it too runs Initialize so the background and watcher are set up.
        /// </summary>
        public C1TextBox(IntPtr a, global::Android.Runtime.JniHandleOwnership b) : base(a, b)
        {
            Initialize();
        }

        private void Initialize()
        {
            _insetDrawable = new InsetDrawable(_backgroundDrawable, 0);
            // Copies the view's typeface, text size and padding so the gray text lines up with the
            // typed characters; later changes arrive through the SetTextSize and SetPadding
            // overrides.
            _backgroundDrawable.Typeface = Typeface;
            _backgroundDrawable.TextSize = TextSize;
            _backgroundDrawable.SetTextPadding(PaddingLeft, PaddingTop, PaddingRight, PaddingBottom);
            Background = _insetDrawable;

            // Registering the view as its own watcher is what makes ITextWatcher.BeforeTextChanged
            // run; the OnTextChanged override is called by the view itself.
            AddTextChangedListener(this);
        }

        private void SetValue(DependencyProperty dp, object value)
        {
            dp.SetValue(this, value, true);
        }

        private object GetValue(DependencyProperty dp)
        {
            return dp.GetValue(this);
        }

        /// <inheritdoc cref="global::Android.Widget.EditText.Hint"/>
        public string Placeholder
        {
            get { return Hint; }
            set { Hint = value; }
        }

        /// <inheritdoc cref="DependencyPropertyEx.Register"/>
        public Color? BackgroundColor
        {
            get { return (Color?)GetValue(BackgroundColorProperty); }
            set { SetValue(BackgroundColorProperty, value); }
        }

        /// <inheritdoc cref="DependencyPropertyEx.Register"/>
        public Color? BorderColor
        {
            get { return (Color?)GetValue(BorderColorProperty); }
            set { SetValue(BorderColorProperty, value); }
        }

        /// <inheritdoc cref="DependencyPropertyEx.Register"/>
        public C1Thickness BorderThickness
        {
            get { return (C1Thickness)GetValue(BorderThicknessProperty); }
            set { SetValue(BorderThicknessProperty, value); }
        }

        /// <inheritdoc cref="DependencyPropertyEx.Register"/>
        public C1CornerRadius BorderRadius
        {
            get { return (C1CornerRadius)GetValue(BorderRadiusProperty); }
            set { SetValue(BorderRadiusProperty, value); }
        }

        /// <inheritdoc cref="DependencyPropertyEx.Register"/>
        public C1Thickness Padding
        {
            get { return (C1Thickness)GetValue(PaddingProperty); }
            set { SetValue(PaddingProperty, value); }
        }

        /// <inheritdoc cref="DependencyPropertyEx.Register"/>
        public TimeSpan Delay
        {
            get { return (TimeSpan)GetValue(DelayProperty); }
            set { SetValue(DelayProperty, value); }
        }

        /// <summary>
        /// Occurs when the text of the TextBox is being completed.
        /// </summary>
        public event EventHandler<TextBoxAutoCompleteEventArgs> AutoComplete;

        /// <summary>
        /// Runs as async void, so callers never wait for it. The text it was started for is
        /// compared with Text after the delay, after the semaphore is taken and after the handlers
        /// finish, and the request is dropped at any point where they differ.
        /// </summary>
        private async void OnAutoComplete(string text)
        {
            await Task.Delay(Delay);

            // With Delay at 300 ms, typing "a" and then "p" 100 ms later starts requests for "a"
            // and "ap"; when the first wakes, Text is "ap", so only the second raises the event.
            if (text != Text)
                return;

            // Requests queue here, and the text is checked again because it may have changed while
            // an earlier request held the semaphore.
            await _autoCompleteSemaphore.WaitAsync();
            try
            {
                if (text != Text)
                    return;

                var e = new TextBoxAutoCompleteEventArgs(text);
                OnAutoComplete(e);
                // The handlers' results in e are read only after this await completes.
                await e.WaitDeferralsAsync();
                // Keys typed while the handlers worked are kept; the request for them follows.
                if (text != Text)
                    return;
                try
                {
                    // The flag makes the OnTextChanged triggered by this write skip starting a new
                    // request; finally clears it even if the write throws.
                    _afterAutoComplete = true;
                    Text = e.Text;
                }
                finally
                {
                    _afterAutoComplete = false;
                }
                // Assigned after the write because writing Text runs OnTextChanged, which trims or
                // clears AutoCompleteText; a null suggestion becomes empty.
                AutoCompleteText = e.AutoComplete ?? "";
                UpdateAutoCompleteText();
            }
            finally
            {
                _autoCompleteSemaphore.Release();
            }
        }

        /// <summary>
        /// With no subscribers the args keep the original text and a null suggestion, so the
        /// request writes back the same text and ends with no suggestion.
        /// </summary>
        internal void OnAutoComplete(TextBoxAutoCompleteEventArgs e)
        {
            AutoComplete?.Invoke(this, e);
        }

        /// <summary>
        /// The drawable paints this whole string beneath the typed text, so only the suggestion
        /// part shows in gray past the typed characters.
        /// </summary>
        private void UpdateAutoCompleteText()
        {
            SetSelection(Text.Length);
            _backgroundDrawable.Text = Text + AutoCompleteText;
        }

        private void OnBackgroundColorChanged()
        {
            // A null BackgroundColor paints transparent.
            _backgroundDrawable.SetColor((int)(BackgroundColor ?? Color.Transparent));
        }

        private void OnPaddingChanged()
        {
            // Values are truncated to whole pixels; SetPadding is the override below, so the
            // drawable's text padding follows as well.
            var left = (int)Padding.Left;
            var top = (int)Padding.Top;
            var right = (int)Padding.Right;
            var bottom = (int)Padding.Bottom;
            SetPadding(left, top, right, bottom);
        }

        private void OnBackgroundStyleChanged()
        {
            // GradientDrawable takes eight radii as x,y pairs in the order top-left, top-right,
            // bottom-right, bottom-left.
            _backgroundDrawable.SetCornerRadii(new float[] { (float)BorderRadius.TopLeft.Horizontal, (float)BorderRadius.TopLeft.Vertical, (float)BorderRadius.TopRight.Horizontal, (float)BorderRadius.TopRight.Vertical, (float)BorderRadius.BottomRight.Horizontal, (float)BorderRadius.BottomRight.Vertical, (float)BorderRadius.BottomLeft.Horizontal, (float)BorderRadius.BottomLeft.Vertical });
            // One stroke width serves all sides, taken from the thickest side.
            var maxBorderThickness = (int)MathEx.Max(BorderThickness.Left, BorderThickness.Top, BorderThickness.Right, BorderThickness.Bottom);
            _backgroundDrawable.SetStroke(maxBorderThickness, BorderColor ?? Color.Transparent);
            // Each value passed to the inset drawable's bounds is that side's thickness minus the
            // maximum, so it is zero or negative: thickness 1, 2, 1, 2 gives a stroke of 2 and
            // bounds -1, 0, -1, 0.
            var left = (int)BorderThickness.Left - maxBorderThickness;
            var top = (int)BorderThickness.Top - maxBorderThickness;
            var right = (int)BorderThickness.Right - maxBorderThickness;
            var bottom = (int)BorderThickness.Bottom - maxBorderThickness;
            _insetDrawable.SetBounds(left, top, right, bottom);
        }

        /// <inheritdoc cref="EditText.SetTextSize(ComplexUnitType, float)"/>
        public override void SetTextSize([GeneratedEnum] ComplexUnitType unit, float size)
        {
            base.SetTextSize(unit, size);
            // The paint's text size is in pixels, so the unit-based size is converted with the
            // display metrics.
            _backgroundDrawable.TextSize = TypedValue.ApplyDimension(unit, size, Context.Resources.DisplayMetrics);
        }

        /// <inheritdoc cref="EditText.SetPadding(int, int, int, int)"/>
        public override void SetPadding(int left, int top, int right, int bottom)
        {
            base.SetPadding(left, top, right, bottom);
            // Padding set by any path, including OnPaddingChanged, reaches the drawable so the
            // gray text starts at the same left offset as the typed text.
            _backgroundDrawable.SetTextPadding(left, top, right, bottom);
        }

        protected override void OnTextChanged(Java.Lang.ICharSequence text, int start, int lengthBefore, int lengthAfter)
        {
            // Inserted characters that match the front of the suggestion are consumed from it:
            // text "ap" with suggestion "ple" plus a typed "p" leaves "le", while a typed "x"
            // clears it. Shortening edits are handled earlier in BeforeTextChanged.
            if (lengthAfter > lengthBefore)
            {
                if (AutoCompleteText.Length > 0 && AutoCompleteText.StartsWith(text.SubSequence(start + lengthBefore, start + lengthAfter)))
                    AutoCompleteText = AutoCompleteText.Substring(lengthAfter - lengthBefore);
                else
                    AutoCompleteText = "";
            }
            // The caret and drawable are refreshed on every change, including deletions and
            // write-backs.
            UpdateAutoCompleteText();
            base.OnTextChanged(text, start, lengthBefore, lengthAfter);
            // Each change not made by a completion write-back starts a new delayed request.
            if (!_afterAutoComplete)
                OnAutoComplete(text.ToString());
        }

        void ITextWatcher.AfterTextChanged(IEditable s)
        {
        }

        /// <summary>
        /// Acts only on edits that shorten the text. A pure deletion clears the suggestion; a
        /// replacement by fewer characters moves the removed tail onto the front of the suggestion,
        /// so replacing "ab" at 0 with one character while the suggestion is "c" leaves "bc".
        /// </summary>
        void ITextWatcher.BeforeTextChanged(Java.Lang.ICharSequence s, int start, int count, int after)
        {
            if (after < count)
            {
                if (after > 0)
                    AutoCompleteText = Text.Substring(start + after, count - after) + AutoCompleteText;
                else
                    AutoCompleteText = "";
            }
        }

        void ITextWatcher.OnTextChanged(Java.Lang.ICharSequence s, int start, int before, int count)
        {
        }

        /// <summary>
        /// Done with a suggestion accepts it and is not passed on. The append runs OnTextChanged
        /// with the suggestion as inserted text, so "ap" plus "ple" becomes "apple" with an empty
        /// suggestion and starts a new request for "apple".
        /// </summary>
        public override void OnEditorAction([GeneratedEnum] global::Android.Views.InputMethods.ImeAction actionCode)
        {
            if (actionCode == global::Android.Views.InputMethods.ImeAction.Done && AutoCompleteText.Length > 0)
            {
                Text += AutoCompleteText;
                SetSelection(Text.Length);
            }
            else
                base.OnEditorAction(actionCode);
        }
    }

    /// <summary>
    /// Provides data for the <see cref="C1TextBox.AutoComplete"/> event.
    /// </summary>
    public class TextBoxAutoCompleteEventArgs : AsyncEventArgs
    {
        /// <summary>
        /// Text starts as the text the request was made for; handlers may replace it, and the box
        /// writes it back.
        /// </summary>
        internal TextBoxAutoCompleteEventArgs(string text)
        {
            Text = text;
        }

        /// <summary>
        /// Current text.
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// Proposed automatically completion.
        /// </summary>
        public string AutoComplete { get; set; }
    }

    /// <summary>
    /// Represents the background of the <see cref="C1TextBox"/>.
    /// </summary>
    public class C1TexBoxBackgroundDrawable : GradientDrawable
    {
        /// <summary>
        /// Paints only the text, in the light gray set by the constructor; its typeface and size
        /// follow the text box.
        /// </summary>
        private TextPaint _autoCompletePaint = new TextPaint();
        private string _text = "";

        /// <summary>
        /// Instantiates a new instance of the <see cref="C1TexBoxBackgroundDrawable"/>.
        /// </summary>
        public C1TexBoxBackgroundDrawable()
        {
            _autoCompletePaint.Color = Color.LightGray;
        }

        /// <summary>
        /// Text.
        /// </summary>
        public string Text
        {
            get { return _text; }
            // Null is stored as empty, and each change redraws.
            set { _text = value ?? ""; InvalidateSelf(); }
        }

        /// <summary>
        /// Typeface.
        /// </summary>
        public Typeface Typeface
        {
            get { return _autoCompletePaint.Typeface; }
            set { _autoCompletePaint.SetTypeface(value); InvalidateSelf(); }
        }

        /// <summary>
        /// A size of text.
        /// </summary>
        public float TextSize
        {
            get { return _autoCompletePaint.TextSize; }
            set { _autoCompletePaint.TextSize = value; InvalidateSelf(); }
        }

        /// <summary>
        /// Left padding
        /// </summary>
        public float PaddingLeft { get; private set; }

        /// <summary>
        /// Top padding.
        /// </summary>
        public float PaddingTop { get; private set; }

        /// <summary>
        /// Right padding.
        /// </summary>
        public float PaddingRight { get; private set; }

        /// <summary>
        /// Bottom padding.
        /// </summary>
        public float PaddingBottom { get; private set; }

        /// <inheritdoc cref="Drawable.Draw(Canvas)"/>
        public override void Draw(Canvas canvas)
        {
            base.Draw(canvas);
            // The base paints fill, stroke and corners first. The layout only measures the first
            // line; the string is drawn as one line at the left padding plus that line's left
            // offset, with the layout centered vertically in integer pixels: a 100-pixel canvas, a
            // 40-pixel layout and a baseline at 30 put the baseline at 60.
            var layout = new DynamicLayout(Text, _autoCompletePaint, canvas.Width, Layout.Alignment.AlignNormal, 1.0f, 0.0f, true);
            var y = layout.GetLineBaseline(0);
            canvas.DrawText(Text, PaddingLeft + layout.GetLineLeft(0), (canvas.Height - layout.Height) / 2 + y, _autoCompletePaint);
        }

        /// <summary>
        /// Called from Initialize and the SetPadding override; only PaddingLeft is read by Draw.
        /// </summary>
        internal void SetTextPadding(int left, int top, int right, int bottom)
        {
            PaddingLeft = left;
            PaddingTop = top;
            PaddingRight = right;
            PaddingBottom = bottom;
        }
    }

    /// <summary>
    /// Provides data for a completion event.
    /// </summary>
    public class CompletedEventArgs : EventArgs
    {
        /// <summary>
        /// Value.
        /// </summary>
        public string value { get; private set; }

        /// <summary>
        /// Instantiate a new instance of the <see cref="CompletedEventArgs"/>.
        /// </summary>
        /// <param name="value">Value.</param>
        public CompletedEventArgs(string value)
        {
            this.value = value;
        }
    }

    /// <summary>
    /// Provides data for a text change event.
    /// </summary>
    public class TextChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Old text.
        /// </summary>
        public string OldText { get; private set; }

        /// <summary>
        /// New text.
        /// </summary>
        public string NewText { get; private set; }

        /// <summary>
        /// Instantiate a new instance of the <see cref="TextChangedEventArgs"/>.
        /// </summary>
        /// <param name="oldText">Old text.</param>
        /// <param name="newText">New text.</param>
        public TextChangedEventArgs(string oldText, string newText)
        {
            OldText = oldText;
            NewText = newText;
        }
    }

    /// <summary>
    /// Every overridden key handler returns false, reporting the key as not handled without
    /// touching the content, and InputType reports Null.
    /// </summary>
    public class DummyKeyListener : global::Android.Text.Method.BaseKeyListener
    {
        public override global::Android.Text.InputTypes InputType
        {
            get
            {
                return global::Android.Text.InputTypes.Null;
            }
        }

        public override bool Backspace(
            global::Android.Views.View view, 
            global::Android.Text.IEditable content, 
            [global::Android.Runtime.GeneratedEnum] Keycode keyCode, 
            KeyEvent e)
        {
            return false;
        }

        public override bool ForwardDelete(
            global::Android.Views.View view, 
            global::Android.Text.IEditable content, 
            [global::Android.Runtime.GeneratedEnum] Keycode keyCode, 
            KeyEvent e)
        {
            return false;
        }

        public override bool OnKeyDown(
            global::Android.Views.View view, 
            IEditable content, 
            [global::Android.Runtime.GeneratedEnum] Keycode keyCode, 
            KeyEvent e)
        {
            return false;
        }

        public override bool OnKeyOther(global::Android.Views.View view, IEditable content, KeyEvent e)
        {
            return false;
        }
    }
}
