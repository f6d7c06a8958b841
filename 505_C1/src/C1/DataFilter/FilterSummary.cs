using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using C1.DataCollection;
using C1.Win.DataFilter.Localization;

namespace C1.DataFilter
{
    /// <summary>
    /// Represents summary that displayed in the <see cref="FilterWithSummary"/>.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class FilterSummary: INotifyPropertyChanged
    {
        private AggregateType _aggType;
        string _label = string.Empty;
        string _customFormat = string.Empty;
        string _propertyName = string.Empty;

        /// <summary>
        /// Initialize new instance of <see cref="FilterSummary" />.
        /// </summary>
        /// <param name="owner">Filter that contain this summary.</param>
        public FilterSummary(FilterWithSummary owner)
        {
            // The owner is fixed for the summary's lifetime, because the property is get-only.
            Owner = owner;
        }

        /// <summary>
        /// Filter (<see cref="Filter"/>) that contain this summary
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public FilterWithSummary Owner { get; }

        /// <summary>
        /// Gets or sets text on l eft of summary.
        /// </summary>
        [C1Description("FilterSummary.Label", "The text on the left side of the summary.")]
        [DefaultValue("")]
        public string Label
        {
            get
            {
                return _label;
            }
            set
            {
                // Every setter goes through SetField, so PropertyChanged fires only on a real
                // change. The event carries the calling property's name.
                SetField(ref _label, value);
            }
        }

        /// <summary>
        /// Gets or sets a type of the aggregation function that used to calculate summary data.
        /// </summary>
        [C1Description("FilterSummary.AggregateType", "The type of aggregate expression.")]
        [DefaultValue(AggregateType.None)]
        public AggregateType AggregateType
        {
            get
            {
                return _aggType;
            }
            set
            {
                SetField(ref _aggType, value);
            }
        }

        /// <summary>
        /// Gets or sets a property name of a product property.
        /// </summary>
        /// <remarks>
        /// The aggregate functions will not be calculated if the PropertyName property is null or empty string.
        /// </remarks>
        [C1Description("FilterSummary.PropertyName", "The name of the property for which the aggregate function is applied.")]
        [DefaultValue("")]
        public string PropertyName
        {
            get 
            { 
                return _propertyName; 
            }
            set
            {
                SetField(ref _propertyName, value);
            }
        }

        /// <summary>
        /// Gets or sets a value that indicates the format to be used for displaying a result of aggregate.
        /// </summary>
        [C1Description("FilterSummary.CustomFormat", "The expression result format.")]
        [DefaultValue("")]
        public string CustomFormat 
        {
            get
            {
                return _customFormat;
            }
            set
            {
                SetField(ref _customFormat, value);
            }
        }

        /// <summary>
        /// Gets a text to show in summary.
        /// </summary>
        /// <param name="summaryValue">The value of aggregate function.</param>
        /// <returns></returns>
        public string GetText(object summaryValue)
        {
            // Nothing is shown for a null value or when no aggregate is chosen, even if Label is
            // set.
            if ((null == summaryValue) || (this.AggregateType == AggregateType.None))
                return string.Empty;
            // Without a format, Label and value are joined by one space: Label "Total" and 42 give
            // "Total 42". An empty Label leaves a leading space. With CustomFormat "N2", 1234.5
            // gives "Total 1,234.50" under an en-US current culture.
            if (string.IsNullOrEmpty(this.CustomFormat))
                return string.Format("{0} {1}", Label, summaryValue);
            else            
                return Label + " " + string.Format("{0:" + this.CustomFormat + "}", summaryValue);
        }

        /// <summary>
        /// Occurs when a property value changes. Part of the <see cref="INotifyPropertyChanged" /> implementation.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises the <see cref="PropertyChanged"/> event. Part of the <see cref="INotifyPropertyChanged" /> implementation.
        /// </summary>
        /// <param name="propertyName">The name of the changed property.</param>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        internal bool SetField<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            // This uses the default equality for T, so strings compare by value and an equal
            // assignment raises nothing. It returns whether the field changed.
            if (EqualityComparer<T>.Default.Equals(storage, value))
            {
                return false;
            }

            storage = value;
            OnPropertyChanged(propertyName);
            return true;
        }
    }
}
