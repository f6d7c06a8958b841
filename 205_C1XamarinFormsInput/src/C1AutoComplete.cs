// Written from its callers: no part holds the Xamarin.Forms auto-complete (the Android, iOS and UWP ones are the native
// controls its renderers 206/207/208 bind it to). A combo box that filters its items as text is typed: the settings
// the renderers bind (MinLength, Delay, AutoCompleteMode, HighlightedColor), the filter string read from the native
// control, and the Filtering event the renderers raise, which a handler may cancel.
using System;
using C1.Xamarin.Forms.Core;
using Xamarin.Forms;

namespace C1.Xamarin.Forms.Input
{
    /// <summary>
    /// A combo box that suggests the items matching the typed text.
    /// </summary>
    public class C1AutoComplete : C1ComboBox
    {
        public C1AutoComplete()
        {
            IsEditable = true;
        }

        /// <summary>The fewest typed characters that start filtering (at least 1).</summary>
        public static readonly BindableProperty MinLengthProperty = BindablePropertyEx.Register<C1AutoComplete, int>(nameof(MinLength), 1,
            coerceValue: (c, n) => Math.Max(1, n));
        /// <summary>The pause after typing before filtering (not negative).</summary>
        public static readonly BindableProperty DelayProperty = BindablePropertyEx.Register<C1AutoComplete, TimeSpan>(nameof(Delay), TimeSpan.FromMilliseconds(100),
            coerceValue: (c, d) => d < TimeSpan.Zero ? TimeSpan.Zero : d);
        public static readonly BindableProperty AutoCompleteModeProperty = BindablePropertyEx.Register<C1AutoComplete, AutoCompleteMode>(nameof(AutoCompleteMode), AutoCompleteMode.StartsWith);
        public static readonly BindableProperty HighlightedColorProperty = BindablePropertyEx.Register<C1AutoComplete, Color>(nameof(HighlightedColor), Color.Default);

        public int MinLength { get => (int)GetValue(MinLengthProperty); set => SetValue(MinLengthProperty, value); }
        public TimeSpan Delay { get => (TimeSpan)GetValue(DelayProperty); set => SetValue(DelayProperty, value); }
        public AutoCompleteMode AutoCompleteMode { get => (AutoCompleteMode)GetValue(AutoCompleteModeProperty); set => SetValue(AutoCompleteModeProperty, value); }
        public Color HighlightedColor { get => (Color)GetValue(HighlightedColorProperty); set => SetValue(HighlightedColorProperty, value); }

        /// <summary>Reads the filter string from the native control (set by the renderer while it shows this control).</summary>
        internal Func<string> GetFilterStringAction { get; set; }

        /// <summary>The string the items are filtered by: the native control's, else the text.</summary>
        public string FilterString => GetFilterStringAction?.Invoke() ?? Text;

        /// <summary>Occurs before the items are filtered; a handler may cancel it or defer it.</summary>
        public event EventHandler<AutoCompleteFilteringEventArgs> Filtering;

        protected internal virtual void OnFiltering(AutoCompleteFilteringEventArgs e) => Filtering?.Invoke(this, e);
    }
}
