using System.Collections.Generic;
using System.ComponentModel;

namespace C1.Xaml.Document
{
    /// <summary>
    /// Represents an item in the <see cref="LabeledValues"/> collection.
    /// </summary>
    public class LabeledValue
    {
        /// <summary>
        /// These fields are assigned only in the constructor, so a LabeledValue never changes.
        /// Either field may be null.
        /// </summary>
        object _val;
        string _label;
        /// <summary>
        /// Initializes a new instance of the <see cref="LabeledValue" /> class with specified <see cref="LabeledValue.Value"/> and <see cref="LabeledValue.Label"/> values.
        /// </summary>
        public LabeledValue(object value, string label)
        {
            _val = value;
            _label = label;
        }
        /// <summary>
        /// Gets the value of this labeled value.
        /// </summary>
        public object Value { get { return _val; } }
        /// <summary>
        /// Gets the label (displayed text) of this labeled value.
        /// </summary>
        public string Label { get { return _label; } }
    }

    //===============================================================================
    /// <summary>
    /// Represents a collection of labeled values.
    /// </summary>
    public class LabeledValues : System.Collections.ObjectModel.ReadOnlyCollection<LabeledValue>
    {
        /// <summary>
        /// Gets the empty <see cref="LabeledValues"/> collection.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static readonly LabeledValues Empty = new LabeledValues(new LabeledValue [0]);

        /// <summary>
        /// Initializes a new instance of the <see cref="LabeledValues" /> class with the specified list of labeled values.
        /// </summary>
        public LabeledValues(IList<LabeledValue> items)
            : base(items)
        {
        }

        /// <summary>
        /// Returns the index of the first occurrence of the specified value in the list of labeled values.
        /// </summary>
        public int IndexOfValue(object value)
        {
            // This is a linear scan that returns the first matching index. If values repeat, later
            // duplicates are never found. It returns -1 when the value is absent or the collection
            // is empty.
            for (int i = 0; i < Count; i++)
                if (Utils.AreObjectsEqual(this[i].Value, value))
                    return i;
            return -1;
        }
    }
}
