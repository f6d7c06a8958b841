/*
 * Declares the dependency properties the template uses for header and condition content, plus
 * Filter, whose change callback moves the presenter's subscription from the old filter to the new
 * one.
 */
using System.Windows;

namespace C1.WPF.DataFilter
{
    public partial class ThreeStateFilterPresenter
        {
        #region Dependency properties
        public static readonly DependencyProperty FilterProperty;
        public static readonly DependencyProperty HeaderContentProperty;
        public static readonly DependencyProperty HeaderTemplateProperty;
        public static readonly DependencyProperty TrueConditionContentProperty;
        public static readonly DependencyProperty TrueConditionContentTemplateProperty;
        public static readonly DependencyProperty FalseConditionContentProperty;
        public static readonly DependencyProperty FalseConditionContentTemplateProperty;
        public static readonly DependencyProperty NullConditionContentProperty;
        public static readonly DependencyProperty NullConditionContentTemplateProperty;

        public ThreeStateFilter Filter
        {
            get => (ThreeStateFilter) GetValue(FilterProperty);
            set => SetValue(FilterProperty, value);
        }

        /// <summary>
        /// Ignored until the UI is initialized, since InitializeUI subscribes to whatever Filter
        /// holds at that point. Otherwise it detaches from the old filter, refreshes select-all and
        /// the elements from the new one, then subscribes to it.
        /// </summary>
        private void OnFilterChanged(ThreeStateFilter oldValue, ThreeStateFilter newValue)
        {
            if (!IsUIInitialized) return;
            if (oldValue != null)
            {
                oldValue.AttachedStateChanged -= FilterOnAttachedStateChanged;
                oldValue.PropertyChanged -= FilterOnPropertyChanged;
            }
            // Recomputed before InvalidateElements because that method writes the cached flag into
            // the select-all box.
            InvalidateSelectAllFlag();
            InvalidateElements();
            SubscribeFilterEvents();
        }

        /// <summary>
        /// Replaced with the filter's ActualHeaderText whenever the filter reports a HeaderText
        /// change.
        /// </summary>
        public object HeaderContent
        {
            get => GetValue(HeaderContentProperty);
            set => SetValue(HeaderContentProperty, value);
        }

        public DataTemplate HeaderTemplate
        {
            get => (DataTemplate) GetValue(HeaderTemplateProperty);
            set => SetValue(HeaderTemplateProperty, value);
        }

        public object TrueConditionContent
        {
            get => GetValue(TrueConditionContentProperty);
            set => SetValue(TrueConditionContentProperty, value);
        }

        public object TrueConditionContentTemplate
        {
            get => GetValue(TrueConditionContentTemplateProperty);
            set => SetValue(TrueConditionContentTemplateProperty, value);
        }

        public object FalseConditionContent
        {
            get => GetValue(FalseConditionContentProperty);
            set => SetValue(FalseConditionContentProperty, value);
        }

        public object FalseConditionContentTemplate
        {
            get => GetValue(FalseConditionContentTemplateProperty);
            set => SetValue(FalseConditionContentTemplateProperty, value);
        }

        public object NullConditionContent
        {
            get => GetValue(NullConditionContentProperty);
            set => SetValue(NullConditionContentProperty, value);
        }

        public object NullConditionContentTemplate
        {
            get => GetValue(NullConditionContentTemplateProperty);
            set => SetValue(NullConditionContentTemplateProperty, value);
        }
        #endregion Dependency properties
    }
}
