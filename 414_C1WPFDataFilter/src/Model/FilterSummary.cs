// Written from its callers (FilterWithSummary, DataFilterModelBase, the checklist presenters): no part holds the WPF
// one; the members are those of the Windows Forms data filter's C1.DataFilter.FilterSummary (505_C1).
using System.ComponentModel;

namespace C1.WPF.DataFilter
{
    /// <summary>
    /// Describes the aggregate that a checklist filter shows beside each of its items.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class FilterSummary : NotifyPropertyChanged
    {
        private AggregateType _aggregateType;
        private string _label = string.Empty;
        private string _customFormat = string.Empty;
        private string _propertyName = string.Empty;

        /// <summary>
        /// Initializes a new instance of the <see cref="FilterSummary"/> class for its filter.
        /// </summary>
        public FilterSummary(FilterWithSummary owner)
        {
            Owner = owner;
        }

        /// <summary>
        /// Gets the filter the summary belongs to.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public FilterWithSummary Owner { get; }

        /// <summary>
        /// Gets or sets the text before the summary's value.
        /// </summary>
        [DefaultValue("")]
        public string Label
        {
            get => _label;
            set => SetField(ref _label, value);
        }

        /// <summary>
        /// Gets or sets the aggregate computed.
        /// </summary>
        [DefaultValue(AggregateType.None)]
        public AggregateType AggregateType
        {
            get => _aggregateType;
            set => SetField(ref _aggregateType, value);
        }

        /// <summary>
        /// Gets or sets the name of the property the aggregate is computed over.
        /// </summary>
        [DefaultValue("")]
        public string PropertyName
        {
            get => _propertyName;
            set => SetField(ref _propertyName, value);
        }

        /// <summary>
        /// Gets or sets the format of the aggregate's value.
        /// </summary>
        [DefaultValue("")]
        public string CustomFormat
        {
            get => _customFormat;
            set => SetField(ref _customFormat, value);
        }

        /// <summary>
        /// Gets the text shown for a summary value: the label and the (formatted) value; empty without a value or
        /// an aggregate.
        /// </summary>
        public string GetText(object summaryValue)
        {
            if (summaryValue == null || AggregateType == AggregateType.None)
                return string.Empty;
            if (string.IsNullOrEmpty(CustomFormat))
                return string.Format("{0} {1}", Label, summaryValue);
            return Label + " " + string.Format("{0:" + CustomFormat + "}", summaryValue);
        }
    }
}
