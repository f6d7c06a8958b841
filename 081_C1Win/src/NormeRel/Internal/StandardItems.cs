/*
 * Holds the standard values offered by a combo-box style-property editor and defines the item type
 * it contains. Each item pairs display text, which ToString returns and so the combo box shows,
 * with the Value that the editor reports when the item is selected.
 */
using System.Collections.Generic;

namespace C1.Win.NormeRel.Internal
{
    internal class StylePropertyStandartValueItems : List<StylePropertyStandartValueItem>
    {
        private ComboBoxStylePropertyControl _parent;

        public StylePropertyStandartValueItems(ComboBoxStylePropertyControl parent)
        {
            _parent = parent;
        }

        /// <summary>
        /// Hides List.Add rather than overriding it, so the combo box is updated only when Add is
        /// called through this type. Calls made through List&lt;T&gt; or its interfaces store the
        /// item without adding it to the box.
        /// </summary>
        public new void Add(StylePropertyStandartValueItem item)
        {
            base.Add(item);
            _parent.Combobox.Items.Add(item);
        }
    }
    
    internal class StylePropertyStandartValueItem
    {
        private string _displayValueName;
        private string _value;

        /// <summary>
        /// With one argument, the value also serves as the display text.
        /// </summary>
        public StylePropertyStandartValueItem(string value)
            : this(value, value)
        {
        }

        public StylePropertyStandartValueItem(string displayValueName, string value)
        {
            _displayValueName = displayValueName;
            _value = value;
        }


        public string DisplayValueName
        {
            get
            {
                return _displayValueName;
            }
            set
            {
                _displayValueName = value;
            }
        }
        public string Value
        {
            get
            {
                return _value;
            }
            set
            {
                _value = value;
            }
        }

        public override string ToString()
        {
            return _displayValueName;
        }
    }
}
