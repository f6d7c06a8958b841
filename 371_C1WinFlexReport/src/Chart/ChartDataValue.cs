using System;
using System.ComponentModel;
using C1.Win.Localization;

namespace C1.Win.FlexReport.Chart
{
    /// <summary>
    /// Represents a collection of <see cref="ChartDataValue"/> objects.
    /// </summary>
    public class ChartDataValuesCollection : ChartObjectCollection<ChartDataValue>
    {
        /// <summary>
        /// Unlike the series collection, nothing is generated on load; an item is added just as it
        /// was read.
        /// </summary>
        internal override void SerializeAdd(object obj)
        {
            ChartDataValue dataValue = (ChartDataValue)obj;
            InternalAdd(dataValue);
        }

        internal override void OnInsertComplete(int index, ChartDataValue dataValue)
        {
            // A data value can belong to only one collection at a time; adding one that already
            // has an owner throws.
            if (dataValue.Parent != null)
                throw new ArgumentException(string.Format(DevStrings.ChartFieldExceptionItemNotBelong, "DataValue"));

            base.OnInsertComplete(index, dataValue);
            dataValue.Parent = this;
        }

        /// <summary>
        /// The parent is cleared in OnRemove, before the removal finishes, whereas the series
        /// collection clears it in OnRemoveComplete.
        /// </summary>
        internal override void OnRemove(int index, ChartDataValue dataValue)
        {
            base.OnRemove(index, dataValue);

            dataValue.Parent = null;
        }

        internal override void OnClear()
        {
            base.OnClear();

            // The loop runs after base.OnClear, so it depends on the items still being enumerable
            // then to detach each value.
            foreach (ChartDataValue dataValue in this)
                dataValue.Parent = null;
        }

        /// <summary>
        /// Appends a <see cref="ChartDataValue"/> object to the end of this collection.
        /// </summary>
        /// <param name="dataValue">The object to be added to the end of the collection. The value can't be null.</param>
        public void Add(ChartDataValue dataValue)
        {
            InternalAdd(dataValue);
        }

        /// <summary>
        /// Create a new ChartDataValue object and append it to the end of this collection.
        /// Then set ValueExpression property.
        /// </summary>
        /// <param name="valueExpression">The value of ValueExpressionProperty.</param>
        public ChartDataValue AddNewValue(string valueExpression)
        {
            ChartDataValue value = new ChartDataValue();
            // The expression is set before the value is added, so it is already present when the
            // insert callback runs.
            value.ValueExpression = valueExpression;
            Add(value);
            return value;
        }

        /// <summary>
        /// Creates a new <see cref="ChartDataValue"/> object and appends it to the end of this collection.
        /// </summary>
        public ChartDataValue AddNewValue()
        {
            ChartDataValue value = new ChartDataValue();
            Add(value);
            return value;
        }

        /// <summary>
        /// Removes the <see cref="ChartDataValue"/> at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the object to remove.</param>
        /// <exception cref="ArgumentOutOfRangeException"><paramref name="index"/>is less than zero, or is greater than <see cref="ChartObjectCollection{T}.Count"/></exception>
        public void RemoveAt(int index)
        {
            InternalRemoveAt(index);
        }

        /// <summary>
        /// Removes the first occurrence of a specified <see cref="ChartDataValue"/> from this collection.
        /// </summary>
        /// <param name="dataValue">The <see cref="ChartDataValue"/> to remove from the collection.</param>
        public void Remove(ChartDataValue dataValue)
        {
            int index = IndexOf(dataValue);
            if (index >= 0)
                RemoveAt(index);
        }

        /// <summary>
        /// Removes all elements from this collection.
        /// </summary>
        public void Clear()
        {
            InternalClear();
        }
    }

    /// <summary>
    /// Represents a object, has the specific name which denotes the chart expression
    /// used in the legend.
    /// </summary>
    public class ChartDataValue : ChartObject
    {
        private const string c_Name = "Name";
        private const string c_ValueExpression = "ValueExpression";
        private const string c_DefName = "";
        private const string c_DefValueExpression = "";

        private string _name = c_DefName;
        private string _valueExpression = c_DefValueExpression;

        internal ChartDataValuesCollection Parent { get; set; }

        /// <summary>
        /// Gets or sets the name of the data value.
        /// </summary>
        [DefaultValue(c_DefName)]
        [C1Description(typeof(AttrStrings), "ChartDataValue.Name", "The name of the data value.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public string Name
        {
            get { return _name; }
            set
            {
                // The defaults are empty strings. Setting null is allowed, and a null value is no
                // longer equal to the default, so the value stops counting as default.
                if (_name == value)
                    return;
                _name = value;
                OnPropertyChanged(c_Name);
            }
        }

        /// <summary>
        /// Gets or sets the expression of the data value.
        /// </summary>
        [DefaultValue(c_DefValueExpression)]
        [C1Description(typeof(AttrStrings), "ChartDataValue.ValueExpression", "The expression of the data value.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public string ValueExpression
        {
            get { return _valueExpression; }
            set
            {
                if (_valueExpression == value)
                    return;
                _valueExpression = value;
                OnPropertyChanged(c_ValueExpression);
            }
        }

        internal override bool IsDefault
        {
            get
            {
                // The name and expression must both equal their empty defaults for the value to
                // count as default.
                return base.IsDefault
                    && _name == c_DefName
                    && _valueExpression == c_DefValueExpression;
            }
        }

        /// <summary>
        /// Copies the properties from the specified source.
        /// </summary>
        /// <param name="source">The source object that contains the properties you want to copy.</param>
        public override void AssignFrom(ChartObject source)
        {
            base.AssignFrom(source);

            ChartDataValue s = source as ChartDataValue;
            if (s == null) return;
            // Fields are set directly, so copying raises no property change notifications.
            _name = s._name;
            _valueExpression = s._valueExpression;
        }

        private static readonly PropsTable s_PropsTable = new PropsTable();
        internal override C1.Win.BeldaTor.Serialization.IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        private class PropsTable : C1.Win.BeldaTor.Serialization.C1PropsTable<ChartDataValue>
        {
            public PropsTable()
            {
                // A null or empty string is not written. On load a missing entry leaves the field
                // at its empty default.
                RegisterProp(c_Name,
                    (w, o) => { w.WriteIfNotNullOrEmpty(c_Name, o._name); },
                    (r, o) => { o._name = r.ReadString(); });
                RegisterProp(c_ValueExpression,
                    (w, o) => { w.WriteIfNotNullOrEmpty(c_ValueExpression, o._valueExpression); },
                    (r, o) => { o._valueExpression = r.ReadString(); });
            }
        }
    }
}
