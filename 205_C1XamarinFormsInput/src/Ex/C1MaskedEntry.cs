// Written from its callers: no part holds the Xamarin.Forms masked entry (the Android C1MaskedTextView, the iOS
// C1MaskedTextField and the UWP one are the native controls its renderers 206/207/208 bind it to). An Entry whose
// text is laid into the Mask (the mask characters of the native editors: 0 9 # L l A a & ? C, \ escapes, < > |
// case), with Value the characters typed into the mask's places, and the events the renderers raise.
using System;
using System.Text;
using C1.Xamarin.Forms.Core;
using Xamarin.Forms;

namespace C1.Xamarin.Forms.Input
{
    /// <summary>
    /// An entry that lays its text into a mask.
    /// </summary>
    public class C1MaskedEntry : Entry
    {
        public static readonly BindableProperty MaskProperty = BindablePropertyEx.Register<C1MaskedEntry, string>(nameof(Mask),
            null, propertyChanged: (c, o, n) => c.ApplyMask(c.Text));
        public static readonly BindableProperty ValueProperty = BindablePropertyEx.Register<C1MaskedEntry, string>(nameof(Value),
            string.Empty, propertyChanged: (c, o, n) => c.OnValueChanged(n));
        public static readonly BindableProperty PromptCharProperty = BindablePropertyEx.Register<C1MaskedEntry, char>(nameof(PromptChar),
            '_', propertyChanged: (c, o, n) => c.ApplyMask(c.Text?.Replace(o, n)));
        public static readonly BindableProperty ShowClearButtonProperty = BindablePropertyEx.Register<C1MaskedEntry, bool>(nameof(ShowClearButton), false);

        /// <summary>The mask; null or empty leaves the text as typed.</summary>
        public string Mask { get => (string)GetValue(MaskProperty); set => SetValue(MaskProperty, value); }

        /// <summary>The characters in the mask's places, without its literals and prompts.</summary>
        public string Value { get => (string)GetValue(ValueProperty); set => SetValue(ValueProperty, value); }

        public char PromptChar { get => (char)GetValue(PromptCharProperty); set => SetValue(PromptCharProperty, value); }
        public bool ShowClearButton { get => (bool)GetValue(ShowClearButtonProperty); set => SetValue(ShowClearButtonProperty, value); }

        /// <summary>True when every required place of the mask holds a character.</summary>
        public bool IsMaskFull { get; private set; }

        /// <summary>Occurs when the masked text changes (raised by the renderers from the native editor).</summary>
        public event EventHandler<TextChangedEventArgs> MaskedTextChanged;

        /// <summary>Occurs when the input is completed, with the masked text.</summary>
        public new event EventHandler<CompletedEventArgs> Completed;

        protected internal virtual void OnTextChanged(TextChangedEventArgs e) => MaskedTextChanged?.Invoke(this, e);
        protected internal virtual void OnCompleted(CompletedEventArgs e) => Completed?.Invoke(this, e);

        bool _applying;

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == TextProperty.PropertyName)
                ApplyMask(Text);
        }

        void OnValueChanged(string value)
        {
            if (!_applying)
                ApplyMask(value);
        }

        /// <summary>Lays the input into the mask: Text becomes the masked text, Value its typed characters.</summary>
        void ApplyMask(string input)
        {
            if (_applying)
                return;
            _applying = true;
            try
            {
                string text, value;
                bool full;
                if (string.IsNullOrEmpty(Mask))
                {
                    text = value = input ?? string.Empty;
                    full = true;
                }
                else
                {
                    Format(Mask, PromptChar, input ?? string.Empty, out text, out value, out full);
                }
                IsMaskFull = full;
                if (Text != text)
                    Text = text;
                if (Value != value)
                    Value = value;
            }
            finally
            {
                _applying = false;
            }
        }

        /// <summary>
        /// Each input character goes to the next place that takes it: a literal of the mask in turn is passed
        /// (and the same character in the input with it), a character the place refuses is dropped, the prompt
        /// leaves the place empty. Places left over show the prompt.
        /// </summary>
        internal static void Format(string mask, char prompt, string input, out string text, out string value, out bool full)
        {
            var sb = new StringBuilder();
            var raw = new StringBuilder();
            full = true;
            int next = 0;
            int shift = 0; // -1 lower, 1 upper
            for (int m = 0; m < mask.Length; m++)
            {
                char mc = mask[m];
                if (mc == '<' || mc == '>' || mc == '|')
                {
                    shift = mc == '<' ? -1 : mc == '>' ? 1 : 0;
                    continue;
                }
                if (mc == '\\' && m + 1 < mask.Length)
                    mc = mask[++m];
                else if (IsPlace(mc))
                {
                    char put = prompt;
                    while (next < input.Length)
                    {
                        char c = input[next++];
                        if (c == prompt)
                            break;
                        if (Accepts(mc, c))
                        {
                            put = shift < 0 ? char.ToLowerInvariant(c) : shift > 0 ? char.ToUpperInvariant(c) : c;
                            break;
                        }
                    }
                    sb.Append(put);
                    if (put != prompt)
                        raw.Append(put);
                    else if (IsRequired(mc))
                        full = false;
                    continue;
                }
                // a literal: the input's same character is taken with it
                sb.Append(mc);
                if (next < input.Length && input[next] == mc)
                    next++;
            }
            text = sb.ToString();
            value = raw.ToString();
        }

        static bool IsPlace(char mc) => "09#LlAa&?C".IndexOf(mc) >= 0;

        static bool IsRequired(char mc) => "0LA&".IndexOf(mc) >= 0;

        static bool Accepts(char mc, char c)
        {
            switch (mc)
            {
                case '0': return char.IsDigit(c);
                case '9': return char.IsDigit(c) || c == ' ';
                case '#': return char.IsDigit(c) || c == ' ' || c == '+' || c == '-';
                case 'L': return char.IsLetter(c);
                case 'l':
                case '?': return char.IsLetter(c) || c == ' ';
                case 'A': return char.IsLetterOrDigit(c);
                case 'a': return char.IsLetterOrDigit(c) || c == ' ';
                default: return true; // & and C take any character
            }
        }
    }
}
