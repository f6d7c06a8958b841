// A plain stand-in for the text editing of the device platform (Mono.Android): the text watchers and their events,
// the editable text, the input types, a text layout, and Java strings as character sequences. Called members only.
using System;

namespace Java.Lang
{
    /// <summary>A Java string: a character sequence over a .NET string.</summary>
    public sealed class String : Object, ICharSequence
    {
        readonly string _value;
        public String(string value) { _value = value ?? string.Empty; }
        public override string ToString() => _value;
        public static string ValueOf(char c) => c.ToString();
    }

    public static class CharSequenceExtensions
    {
        public static string SubSequence(this ICharSequence s, int start, int end) => s.ToString().Substring(start, end - start);
    }
}

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute { }
    public enum JniHandleOwnership { DoNotTransfer = 0, TransferLocalRef = 1, TransferGlobalRef = 2 }
}

namespace Android.Views.Accessibility { public sealed class AccessibilityEvent { } }

namespace Android.Text
{
    public interface INoCopySpan { }
    public interface IEditable : Java.Lang.ICharSequence { IEditable Insert(int where, string text); }

    public interface ITextWatcher
    {
        void AfterTextChanged(IEditable s);
        void BeforeTextChanged(Java.Lang.ICharSequence s, int start, int count, int after);
        void OnTextChanged(Java.Lang.ICharSequence s, int start, int before, int count);
    }

    public static class TextWatcherExtensions
    {
        public static void BeforeTextChanged(this ITextWatcher w, string s, int start, int count, int after) => w.BeforeTextChanged(new Java.Lang.String(s), start, count, after);
        public static void OnTextChanged(this ITextWatcher w, string s, int start, int before, int count) => w.OnTextChanged(new Java.Lang.String(s), start, before, count);
    }

    /// <summary>The text of an editor as its watchers and its keyboard see it: an insertion goes into the editor.</summary>
    public sealed class Editable : Java.Lang.Object, IEditable
    {
        readonly Android.Widget.TextView _owner;
        internal Editable(Android.Widget.TextView owner) { _owner = owner; }
        public IEditable Insert(int where, string text) { _owner.Replace(where, where, text); return this; }
        public override string ToString() => _owner.Text;
    }

    public class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(Java.Lang.ICharSequence text, int start, int beforeCount, int afterCount) { Text = text; Start = start; BeforeCount = beforeCount; AfterCount = afterCount; }
        public Java.Lang.ICharSequence Text { get; }
        public int Start { get; }
        public int BeforeCount { get; }
        public int AfterCount { get; }
    }

    public class AfterTextChangedEventArgs : EventArgs
    {
        public AfterTextChangedEventArgs(IEditable editable) { Editable = editable; }
        public IEditable Editable { get; }
    }

    [Flags]
    public enum InputTypes { Null = 0, ClassText = 1, ClassNumber = 2, ClassPhone = 3, ClassDatetime = 4, TextVariationUri = 16, NumberVariationPassword = 16, TextVariationPassword = 128, TextVariationEmailAddress = 32, NumberFlagDecimal = 8192 }

    public class Layout
    {
        public enum Alignment { AlignNormal, AlignOpposite, AlignCenter }
    }

    /// <summary>A one-line layout of a text with a paint: its baseline, left edge and height.</summary>
    public class DynamicLayout : Layout
    {
        readonly TextPaint _paint;
        public DynamicLayout(string text, TextPaint paint, int width, Alignment align, float spacingMult, float spacingAdd, bool includePad) { _paint = paint; }
        public int Height => (int)Math.Ceiling(_paint.TextSize * 1.25f);
        public int GetLineBaseline(int line) => (int)Math.Ceiling(_paint.TextSize);
        public float GetLineLeft(int line) => 0;
    }
}

namespace Android.Text.Method
{
    public abstract class BaseKeyListener : Java.Lang.Object
    {
        public abstract InputTypes InputType { get; }
        public virtual bool Backspace(Android.Views.View view, IEditable content, Android.Views.Keycode keyCode, Android.Views.KeyEvent e) => false;
        public virtual bool ForwardDelete(Android.Views.View view, IEditable content, Android.Views.Keycode keyCode, Android.Views.KeyEvent e) => false;
        public virtual bool OnKeyDown(Android.Views.View view, IEditable content, Android.Views.Keycode keyCode, Android.Views.KeyEvent e) => false;
        public virtual bool OnKeyOther(Android.Views.View view, IEditable content, Android.Views.KeyEvent e) => false;
    }
}

namespace Java.Util
{
    /// <summary>A locale: the .NET culture of the same name.</summary>
    public sealed class Locale : Java.Lang.Object
    {
        internal Locale(System.Globalization.CultureInfo culture) { Culture = culture; }
        internal System.Globalization.CultureInfo Culture { get; }
        public static Locale Default => new Locale(System.Globalization.CultureInfo.CurrentCulture);
    }

    public sealed class Currency : Java.Lang.Object
    {
        internal Currency(string symbol) { Symbol = symbol; }
        public string Symbol { get; }
    }
}

namespace Java.Text
{
    /// <summary>The number format of a locale, read from its .NET culture.</summary>
    public class NumberFormat : Java.Lang.Object
    {
        internal NumberFormat(System.Globalization.NumberFormatInfo info) { Info = info; }
        internal System.Globalization.NumberFormatInfo Info { get; }
        public Java.Util.Currency Currency => new Java.Util.Currency(Info.CurrencySymbol);
        public static NumberFormat GetInstance(Java.Util.Locale locale) => new DecimalFormat(locale.Culture.NumberFormat);
    }

    public class DecimalFormat : NumberFormat
    {
        internal DecimalFormat(System.Globalization.NumberFormatInfo info) : base(info) { }
        public DecimalFormatSymbols DecimalFormatSymbols => new DecimalFormatSymbols(Info);
    }

    public class DecimalFormatSymbols : Java.Lang.Object
    {
        internal DecimalFormatSymbols(System.Globalization.NumberFormatInfo info) { GroupingSeparator = info.NumberGroupSeparator[0]; DecimalSeparator = info.NumberDecimalSeparator[0]; }
        public char GroupingSeparator { get; }
        public char DecimalSeparator { get; }
    }

    /// <summary>The default date and time format of the current culture (short date and short time).</summary>
    public sealed class SimpleDateFormat : Java.Lang.Object
    {
        public string Format(Java.Util.Date date) => DateTimeOffset.FromUnixTimeMilliseconds(date.Time).LocalDateTime.ToString("g", System.Globalization.CultureInfo.CurrentCulture);
    }
}
