using System;
using System.Collections.Generic;
using System.Linq;
using Windows.UI;

using XamlWindows = Windows.UI.Xaml;

namespace C1.Xaml.Pdf
{
    /// <summary>
    /// Represents PDF acro form base combo and list box field.
    /// </summary>
    public abstract class PdfComboListBase : PdfTextFieldBase
    {
        /// <summary>
        /// The selection colour is opaque and can be changed only from inside the assembly.
        /// </summary>
        internal Color _selectedColor = Color.FromArgb(255, 50, 154, 255);
        internal List<string> _list = new List<string>();

        /// <summary>
        /// Returns combo box input options.
        /// </summary>
        public List<string> Items
        {
            // This is the live item list. Field values refer to items by 1-based position.
            get { return _list; }
        }

        /// <summary>
        /// Gets or sets color which used for selected item.
        /// </summary>
        public Color SelectedColor
        {
            get { return _selectedColor; }
            internal set { _selectedColor = value; }
        }

        /// <summary>
        /// Gets or sets default value of the field.
        /// </summary>
        public override object DefaultValue
        {
            get
            {
                if (base.DefaultValue == null)
                {
                    // With no explicit default, the first item (1) is selected when items exist.
                    // An empty list gives null.
                    if (_list.Count <= 0)
                        return null;

                    return 1;
                }

                return base.DefaultValue;
            }
            set
            {
                base.DefaultValue = value;
            }
        }

        /// <summary>
        /// Gets or sets text of the field.
        /// </summary>
        public override string Text
        {
            get
            {
                return GetTextForValue(Value);
            }
            set
            {
                Value = GetValueForText(value);
            }
        }

        /// <summary>
        /// Gets or sets default text of the field.
        /// </summary>
        public override string DefaultText
        {
            get
            {
                return GetTextForValue(DefaultValue);
            }
            set
            {
                DefaultValue = GetValueForText(value);
            }
        }

        internal string GetTextForValue(object value)
        {
            if (value == null)
                return string.Empty;

            var str = value.ToString();

            int val;
            // A number from 1 to Count maps to its item, so 2 with items ["a", "b"] gives "b".
            // Zero, out-of-range and non-numeric values come back as their own text.
            if (int.TryParse(value.ToString(), out val))
            {
                if (val > 0 && val <= _list.Count)
                {
                    return _list[val - 1];
                }
            }

            return str;
        }

        internal object GetValueForText(string text)
        {
            if (string.IsNullOrEmpty(text))
                return null;

            int val;
            // Numeric text in range is taken as a position before any item lookup, so an item
            // literally named "2" is never matched by name.
            if (int.TryParse(text, out val))
            {
                if (val > 0 && val <= _list.Count)
                {
                    return val;
                }
            }

            var idx = _list.IndexOf(text);
            if (idx != -1)
            {
                // The first matching item wins, and its position is returned 1-based.
                return 1 + idx;
            }

            // Unknown text stores null, which makes Value fall back to DefaultValue.
            return null;
        }
    }
}
