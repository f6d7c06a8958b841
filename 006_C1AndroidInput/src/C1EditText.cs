// The Android editors that the input controls build on: C1EditText, and C1ClearableEditText, which shows a clear
// button while it holds a real value. No Android part declares them: written from their callers (C1MaskedTextView,
// C1DropDown, ComboBoxHeaderView), with the members they use.
using Android.Content;
using Android.Util;
using Android.Widget;
using C1.Android.Core;

namespace C1.Android.Input
{
    /// <summary>An editor of one line of text.</summary>
    public class C1EditText : EditText
    {
        public C1EditText(Context context) : base(context) { SetSingleLine(true); }
        public C1EditText(Context context, IAttributeSet attrs) : base(context, attrs) { SetSingleLine(true); }

        /// <summary>Clears the text, as the clear button does.</summary>
        internal virtual void ClearText() => Text = string.Empty;

        /// <summary>The pointer travel, in pixels, under which a gesture is a tap.</summary>
        protected int TouchSlop { get; set; }

        /// <summary>Whether a clear button shows: it is wanted and the editor is editable.</summary>
        internal bool ShowsClearButton { get; private set; }
        internal void UpdateClearButton(bool showClearButton, bool isEditable) => ShowsClearButton = showClearButton && isEditable;

        /// <summary>Lays the editor out in the direction: its layout direction and its gravity's side.</summary>
        public virtual void UpdateLayoutDirection(FlowDirection layoutDirection)
        {
            LayoutDirection = layoutDirection == FlowDirection.RightToLeft ? global::Android.Views.LayoutDirection.Rtl : global::Android.Views.LayoutDirection.Ltr;
        }
    }

    /// <summary>An editor that can show a button clearing its text while it holds a real value.</summary>
    public class C1ClearableEditText : C1EditText
    {
        /// <summary>Whether the clear button is wanted.</summary>
        protected internal bool showClearButton;
        /// <summary>Whether the text holds a value of the user's (the button shows only then).</summary>
        protected internal bool hasRealValue;

        public C1ClearableEditText(Context context) : this(context, false) { }
        public C1ClearableEditText(Context context, bool showClearButton) : base(context) { this.showClearButton = showClearButton; }
        /// <summary>The width, in pixels, kept for the button at the editor's end.</summary>
        public int ButtonWidth { get; }
        public C1ClearableEditText(Context context, bool showClearButton, int buttonWidth) : this(context, showClearButton) { ButtonWidth = buttonWidth; }
        public C1ClearableEditText(Context context, bool showClearButton, IAttributeSet attrs) : base(context, attrs) { this.showClearButton = showClearButton; }

        /// <summary>Whether the clear button shows now.</summary>
        public bool IsClearButtonVisible => showClearButton && hasRealValue && Enabled;

    }
}
