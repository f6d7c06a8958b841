namespace C1.WPF.DataFilter
{
    using System.ComponentModel;

    /// <summary>
    /// Defines a checklist item used by <see cref="ListFilter"/> and <see cref="ValueFilter"/> controls.
    /// </summary>
    public class ChecklistItem : NotifyPropertyChanged
    {
        private object _value;
        private string _displayValue;
        private bool _selected;
        private string _summaryText;

        /// <summary>
        /// Initializes a new instance of the <see cref="ChecklistItem"/> class.
        /// </summary>
        public ChecklistItem()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ChecklistItem"/> class.
        /// </summary>
        public ChecklistItem(object value, string displayValue)
        {
            // Fields are set directly, so construction raises no notifications. Selected starts
            // false.
            _value = value;
            _displayValue = displayValue;
        }
        /// <summary>
        /// Gets or sets the value associated with the list item.
        /// </summary>
        [TypeConverter(typeof(StringConverter))]
        [DefaultValue(null)]
        public object Value
        {
            get => _value;

            set => SetField(ref _value, value);
        }

        /// <summary>
        /// Gets or sets the string displayed in the filter UI.
        /// </summary>
        [DefaultValue("")]
        public string DisplayValue
        {
            get => _displayValue;

            set => SetField(ref _displayValue, value);
        }

        /// <summary>
        /// Gets or sets whether the item is selected.
        /// </summary>
        [DefaultValue(false)]
        public bool Selected
        {
            get => _selected;

            // Setting the property never asks for the filter to be applied. SetSelected(value,
            // true) is needed for that.
            set => SetSelected(value, false);
        }

        internal object SummaryValue { get; set; }

        /// <summary>
        /// Gets the string, which indicates number of selected items.
        /// </summary>
        public string SummaryText
        {
            get => _summaryText;

            internal set => SetField(ref _summaryText, value);
        }

        /// <summary>
        /// Sets the selected state of the list item.
        /// </summary>
        /// <remarks>
        /// This method overrides the scenario when UI changes should not trigger an explicit filter
        /// evaluation by calling ApplyFilter directly afterwards.
        /// </remarks>
        /// <param name="selected">A value indicating whether the item is selected.</param>
        /// <param name="applyFilter">A value indicating whether the filter should be applied.</param>
        public void SetSelected(bool selected, bool applyFilter)
        {
            // Nothing is raised when the state is unchanged. The derived event args carry
            // ApplyFilter to the owning filter's Item_PropertyChanged.
            if (_selected != selected)
            {
                _selected = selected;
                OnPropertyChanged(new ItemPropertyChangedEventArgs(nameof(Selected)) { ApplyFilter = applyFilter });
            }
        }
    }
}
