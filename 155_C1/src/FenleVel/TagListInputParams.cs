// In no part under C1.FenleVel (104's C1.FenleVelClient.TagListInputParams is the client's, over its own input
// parameters' base): a tag whose value the tags input form asks for by a choice from a list, a list box or a combo
// box (TagListInputParamsTypeEnum), of named values (TagListInputParamsItem), over the engine's TagInputParams
// (src/FenleVel/TagInputParams.cs). 019's document registers both under their aliases 127 and 132.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace C1.FenleVel
{
    /// <summary>One value of a tag's list: its text in the list (its value's where it has no name) and the value.</summary>
    public class TagListInputParamsItem
    {
        public TagListInputParamsItem()
        {
        }

        public TagListInputParamsItem(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; set; }

        public object Value { get; set; }

        public override string ToString()
        {
            return string.IsNullOrEmpty(Name) ? (Value != null ? Value.ToString() : string.Empty) : Name;
        }
    }

    /// <summary>A tag's value chosen from a list of values, in a list box or a combo box.</summary>
    public class TagListInputParams : TagInputParams
    {
        internal const TagListInputParamsTypeEnum c_DefType = TagListInputParamsTypeEnum.ComboBox;
        internal const int c_DefVisibleItemCount = 8;

        private readonly List<TagListInputParamsItem> _items = new List<TagListInputParamsItem>();

        public TagListInputParams()
        {
            Type = c_DefType;
            VisibleItemCount = c_DefVisibleItemCount;
        }

        public TagListInputParams(TagListInputParamsTypeEnum type, params TagListInputParamsItem[] items)
            : this()
        {
            Type = type;
            if (items != null)
                _items.AddRange(items);
        }

        public TagListInputParamsTypeEnum Type { get; set; }

        /// <summary>How many items the list shows without scrolling.</summary>
        public int VisibleItemCount { get; set; }

        public List<TagListInputParamsItem> Items
        {
            get { return _items; }
        }

        public override Control CreateControl(Tag tag, int maxWidth)
        {
            ListControl control;
            if (Type == TagListInputParamsTypeEnum.ListBox)
            {
                ListBox list = new ListBox();
                list.Items.AddRange(_items.ToArray());
                list.Height = list.ItemHeight * Math.Max(1, Math.Min(VisibleItemCount, _items.Count)) + 4;
                control = list;
            }
            else
            {
                ComboBox combo = new ComboBox();
                combo.DropDownStyle = ComboBoxStyle.DropDownList;
                combo.Items.AddRange(_items.ToArray());
                combo.MaxDropDownItems = Math.Max(1, VisibleItemCount);
                control = combo;
            }
            control.Width = maxWidth;
            return control;
        }

        /// <summary>Selects the item whose value is the tag's (none where no item has it).</summary>
        public override void TagValueToControl(Control control, Tag tag)
        {
            SetSelectedIndex(control, IndexOfValue(tag.Value));
        }

        public override void ControlValueToTag(Control control, Tag tag)
        {
            int index = GetSelectedIndex(control);
            if (index >= 0 && index < _items.Count)
                tag.Value = _items[index].Value;
        }

        /// <summary>A value must be chosen from the list.</summary>
        public override bool CheckValue(Control control, Tag tag, ref string message)
        {
            if (GetSelectedIndex(control) >= 0)
                return true;
            message = string.Format("Choose a value of {0} from the list.", tag.LabelText);
            return false;
        }

        /// <summary>The index of the item whose value equals <paramref name="value"/>, or -1.</summary>
        internal int IndexOfValue(object value)
        {
            for (int i = 0; i < _items.Count; i++)
                if (object.Equals(_items[i].Value, value))
                    return i;
            return -1;
        }

        private static int GetSelectedIndex(Control control)
        {
            ListBox list = control as ListBox;
            if (list != null)
                return list.SelectedIndex;
            ComboBox combo = control as ComboBox;
            return combo != null ? combo.SelectedIndex : -1;
        }

        private static void SetSelectedIndex(Control control, int index)
        {
            ListBox list = control as ListBox;
            if (list != null)
                list.SelectedIndex = index;
            ComboBox combo = control as ComboBox;
            if (combo != null)
                combo.SelectedIndex = index;
        }
    }
}
