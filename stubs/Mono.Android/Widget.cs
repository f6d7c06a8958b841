// A plain stand-in for Android.Widget, Android.Text and Android.Text.Style of the device platform (Mono.Android):
// text views and editors keep their text, colours, font, alignment and padding; a text view draws its text.
using System;
using System.Collections.Generic;
using System.Text;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;

namespace Android.Text
{
    public interface ISpannable { }

    public class TextPaint : Paint
    {
        public TextPaint() { }
        public TextPaint(PaintFlags flags) : base(flags) { }
    }

    public static class TextUtils
    {
        public enum TruncateAt { Start, Middle, End, Marquee }

        /// <summary>Cuts text that is wider than avail at its end and marks the cut with "…".</summary>
        public static string Ellipsize(string text, TextPaint paint, float avail, TruncateAt where)
        {
            if (paint.MeasureText(text) <= avail)
                return text;
            var s = text;
            while (s.Length > 0 && paint.MeasureText(s + "\u2026") > avail)
                s = s.Substring(0, s.Length - 1);
            return s + "\u2026";
        }
        public static string Ellipsize(string text, TextPaint paint, float avail, TruncateAt where, bool preserveLength, object callback)
            => Ellipsize(text, paint, avail, where);
    }

    /// <summary>Formatted text: the text and its spans (start, end, span object).</summary>
    public class SpannableStringBuilder : Java.Lang.Object, ISpannable
    {
        readonly StringBuilder _text = new StringBuilder();
        public readonly List<Tuple<int, int, object>> Spans = new List<Tuple<int, int, object>>();
        public int Length() => _text.Length;
        public SpannableStringBuilder Append(string text) { _text.Append(text); return this; }
        public void SetSpan(object what, int start, int end, SpanTypes flags) => Spans.Add(Tuple.Create(start, end, what));
        public override string ToString() => _text.ToString();
    }

    [Flags]
    public enum SpanTypes { ExclusiveExclusive = 33 }

    public class ClipboardManager : Java.Lang.Object
    {
        static readonly ClipboardManager Instance = new ClipboardManager();
        public static ClipboardManager FromContext(Context context) => Instance;
        public string Text { get; set; }
        public bool HasText => !string.IsNullOrEmpty(Text);
    }
}

namespace Android.Text.Style
{
    public class ForegroundColorSpan : Java.Lang.Object
    {
        public ForegroundColorSpan(Color color) { ForegroundColor = color; }
        public Color ForegroundColor { get; }
    }
    public class AbsoluteSizeSpan : Java.Lang.Object
    {
        public AbsoluteSizeSpan(int size, bool dip) { Size = size; Dip = dip; }
        public int Size { get; }
        public bool Dip { get; }
    }
    public class StyleSpan : Java.Lang.Object
    {
        public StyleSpan(TypefaceStyle style) { Style = style; }
        public TypefaceStyle Style { get; }
    }
}

namespace Android.Widget
{
    public partial class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context) { }
        public FrameLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }

        /// <summary>Measures each shown child (match parent, the default, takes the frame's size; wrap content at most
        /// that), then takes the spec's size, or the largest child's where the spec leaves it open.</summary>
        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            int maxWidth = 0, maxHeight = 0;
            for (int i = 0; i < ChildCount; i++)
            {
                var child = GetChildAt(i);
                if (child.Visibility == ViewStates.Gone) continue;
                child.Measure(ChildSpec(widthMeasureSpec, child.LayoutParameters?.Width ?? LayoutParams.MatchParent),
                    ChildSpec(heightMeasureSpec, child.LayoutParameters?.Height ?? LayoutParams.MatchParent));
                maxWidth = Math.Max(maxWidth, child.MeasuredWidth);
                maxHeight = Math.Max(maxHeight, child.MeasuredHeight);
            }
            SetMeasuredDimension(Resolve(maxWidth, widthMeasureSpec), Resolve(maxHeight, heightMeasureSpec));
        }

        /// <summary>Places each child at the frame's top left corner (inside its padding), at its measured size.</summary>
        protected override void OnLayout(bool changed, int left, int top, int right, int bottom)
        {
            for (int i = 0; i < ChildCount; i++)
            {
                var child = GetChildAt(i);
                if (child.Visibility == ViewStates.Gone) continue;
                child.Layout(PaddingLeft, PaddingTop, PaddingLeft + child.MeasuredWidth, PaddingTop + child.MeasuredHeight);
            }
        }

        static int ChildSpec(int parentSpec, int dimension)
        {
            int size = MeasureSpec.GetSize(parentSpec);
            if (dimension >= 0) return MeasureSpec.MakeMeasureSpec(dimension, MeasureSpecMode.Exactly);
            if (dimension == LayoutParams.MatchParent && MeasureSpec.GetMode(parentSpec) != MeasureSpecMode.Unspecified)
                return MeasureSpec.MakeMeasureSpec(size, MeasureSpecMode.Exactly);
            return MeasureSpec.MakeMeasureSpec(size, MeasureSpec.GetMode(parentSpec) == MeasureSpecMode.Unspecified ? MeasureSpecMode.Unspecified : MeasureSpecMode.AtMost);
        }

        static int Resolve(int size, int spec)
        {
            switch (MeasureSpec.GetMode(spec))
            {
                case MeasureSpecMode.Exactly: return MeasureSpec.GetSize(spec);
                case MeasureSpecMode.AtMost: return Math.Min(size, MeasureSpec.GetSize(spec));
                default: return size;
            }
        }

        public new class LayoutParams : ViewGroup.LayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public int LeftMargin;
            public int TopMargin;
        }
    }

    public partial class TextView : View
    {
        public TextView(Context context) : base(context) { }
        public TextView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public TextView(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(null) { }
        string _text;
        /// <summary>Setting the text tells the watchers and the change events, as the device does.</summary>
        public string Text
        {
            get => _text ?? string.Empty;
            set
            {
                var old = _text ?? string.Empty;
                var now = value ?? string.Empty;
                foreach (var w in _watchers.ToArray()) w.BeforeTextChanged(new Java.Lang.String(old), 0, old.Length, now.Length);
                BeforeTextChanged?.Invoke(this, new Text.TextChangedEventArgs(new Java.Lang.String(old), 0, old.Length, now.Length));
                _text = value; TextFormatted = null;
                OnTextChanged(new Java.Lang.String(now), 0, old.Length, now.Length);
                foreach (var w in _watchers.ToArray()) w.OnTextChanged(new Java.Lang.String(now), 0, old.Length, now.Length);
                TextChanged?.Invoke(this, new Text.TextChangedEventArgs(new Java.Lang.String(now), 0, old.Length, now.Length));
                foreach (var w in _watchers.ToArray()) w.AfterTextChanged(EditableText);
                AfterTextChanged?.Invoke(this, new Text.AfterTextChangedEventArgs(EditableText));
            }
        }
        public PaintFlags PaintFlags { get; set; } = PaintFlags.AntiAlias;
        readonly List<Text.ITextWatcher> _watchers = new List<Text.ITextWatcher>();
        public void AddTextChangedListener(Text.ITextWatcher watcher) => _watchers.Add(watcher);
        public event EventHandler<Text.TextChangedEventArgs> BeforeTextChanged;
        public event EventHandler<Text.TextChangedEventArgs> TextChanged;
        public event EventHandler<Text.AfterTextChangedEventArgs> AfterTextChanged;
        public event EventHandler<EditorActionEventArgs> EditorAction;
        protected virtual void OnTextChanged(Java.Lang.ICharSequence text, int start, int lengthBefore, int lengthAfter) { }
        public virtual void OnEditorAction(Android.Views.InputMethods.ImeAction actionCode) => EditorAction?.Invoke(this, new EditorActionEventArgs(false, actionCode, null));
        public class EditorActionEventArgs : EventArgs
        {
            public EditorActionEventArgs(bool handled, Android.Views.InputMethods.ImeAction actionId, KeyEvent e) { Handled = handled; ActionId = actionId; Event = e; }
            public bool Handled { get; set; }
            public Android.Views.InputMethods.ImeAction ActionId { get; }
            public KeyEvent Event { get; }
        }
        public string Hint { get; set; }
        public Color CurrentHintTextColor { get; private set; } = Color.Gray;
        public void SetHintTextColor(Color color) => CurrentHintTextColor = color;
        public Text.InputTypes InputType { get; set; }
        public void SetRawInputType(Text.InputTypes type) => InputType = type;
        public virtual void SetTextSize(ComplexUnitType unit, float size) => TextSize = size;
        public void Append(string text) => Replace(Text.Length, Text.Length, text);
        /// <summary>The text as an editor edits it: what the keyboard types goes in through it.</summary>
        public Text.IEditable EditableText => new Text.Editable(this);
        /// <summary>Replaces the characters from start to end with text, the watchers and change events told where and how much.</summary>
        internal void Replace(int start, int end, string text)
        {
            var old = Text;
            var now = old.Substring(0, start) + text + old.Substring(end);
            foreach (var w in _watchers.ToArray()) w.BeforeTextChanged(new Java.Lang.String(old), start, end - start, text.Length);
            BeforeTextChanged?.Invoke(this, new Text.TextChangedEventArgs(new Java.Lang.String(old), start, end - start, text.Length));
            _text = now; TextFormatted = null;
            if (this is EditText edit) edit.SetSelection(start + text.Length);
            OnTextChanged(new Java.Lang.String(now), start, end - start, text.Length);
            foreach (var w in _watchers.ToArray()) w.OnTextChanged(new Java.Lang.String(now), start, end - start, text.Length);
            TextChanged?.Invoke(this, new Text.TextChangedEventArgs(new Java.Lang.String(now), start, end - start, text.Length));
            foreach (var w in _watchers.ToArray()) w.AfterTextChanged(EditableText);
            AfterTextChanged?.Invoke(this, new Text.AfterTextChangedEventArgs(EditableText));
        }
        public Text.SpannableStringBuilder TextFormatted { get; set; }
        public float TextSize { get; set; } = 14;
        public Typeface Typeface { get; set; }
        public Color CurrentTextColor { get; private set; } = Color.Black;
        public GravityFlags Gravity { get; set; }
        public virtual new TextAlignment TextAlignment { get; set; }
        public Text.TextUtils.TruncateAt? Ellipsize { get; set; }
        public bool SingleLine { get; private set; }
        public void SetTextColor(Color color) => CurrentTextColor = color;
        public enum BufferType { Normal, Spannable, Editable }
        public void SetText(string text, BufferType type) => Text = text;
        public void SetTypeface(Typeface typeface, TypefaceStyle style) => Typeface = typeface;
        public void SetWidth(int pixels) => LayoutParameters = new ViewGroup.LayoutParams(pixels, LayoutParameters?.Height ?? ViewGroup.LayoutParams.WrapContent);
        public void SetHeight(int pixels) => LayoutParameters = new ViewGroup.LayoutParams(LayoutParameters?.Width ?? ViewGroup.LayoutParams.WrapContent, pixels);
        public void SetSingleLine(bool singleLine) => SingleLine = singleLine;
        Paint TextPaint()
        {
            var paint = new Paint { Color = CurrentTextColor, TextSize = TypedValue.ApplyDimension(ComplexUnitType.Sp, TextSize, Content.Res.Resources.System.DisplayMetrics) };
            paint.SetTypeface(Typeface);
            return paint;
        }
        /// <summary>Its text on one line, with its padding; within what the specs allow.</summary>
        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            var paint = TextPaint();
            int w = (int)Math.Ceiling(paint.MeasureText(TextFormatted?.ToString() ?? Text ?? string.Empty)) + PaddingLeft + PaddingRight;
            int h = (int)Math.Ceiling(paint.TextSize * 1.25f) + PaddingTop + PaddingBottom;
            SetMeasuredDimension(Resolve(widthMeasureSpec, w), Resolve(heightMeasureSpec, h));
        }
        static int Resolve(int spec, int desired)
        {
            switch (MeasureSpec.GetMode(spec))
            {
                case MeasureSpecMode.Exactly: return MeasureSpec.GetSize(spec);
                case MeasureSpecMode.AtMost: return Math.Min(desired, MeasureSpec.GetSize(spec));
                default: return desired;
            }
        }
        protected override void OnDraw(Canvas canvas)
        {
            var paint = TextPaint();
            canvas.DrawText(TextFormatted?.ToString() ?? Text ?? string.Empty, PaddingLeft, PaddingTop + paint.TextSize, paint);
        }
    }

    public partial class EditText : TextView
    {
        public EditText(Context context) : base(context) { }
        public EditText(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public EditText(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public int SelectionStart { get; private set; }
        public int SelectionEnd { get; private set; }
        public void SetSelection(int start, int stop) { SelectionStart = start; SelectionEnd = stop; }
        public void SetSelection(int index) => SetSelection(index, index);
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context) { }
        public Button(Context context, IAttributeSet attrs) : base(context, attrs) { }
        /// <summary>A touch lifted on the button clicks it.</summary>
        public override bool OnTouchEvent(MotionEvent e)
        {
            if (e.Action == MotionEventActions.Up && Enabled)
                PerformClick();
            return true;
        }
    }

    public class CompoundButton : TextView
    {
        public CompoundButton(Context context) : base(context) { Clickable = true; }
        bool _checked;
        public void Toggle() => Checked = !Checked;
        /// <summary>A touch lifted on a clickable, enabled button toggles it.</summary>
        public override bool OnTouchEvent(MotionEvent e)
        {
            if (!Clickable || !Enabled)
                return false;
            if (e.Action == MotionEventActions.Up)
                Toggle();
            return true;
        }
        public bool Checked
        {
            get => _checked;
            set { if (_checked == value) return; _checked = value; CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value)); }
        }
        public event EventHandler<CheckedChangeEventArgs> CheckedChange;
        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(bool isChecked) { IsChecked = isChecked; }
            public bool IsChecked { get; }
        }
    }

    public class CheckBox : CompoundButton
    {
        public CheckBox(Context context) : base(context) { }
    }
}
