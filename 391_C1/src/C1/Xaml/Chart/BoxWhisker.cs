using System.Collections.Generic;
using Windows.UI.Xaml;

namespace C1.Xaml.Chart
{
    /// <summary>
    /// Represents a series of type box-and-whisker.
    /// </summary>
    public class BoxWhisker : Series, DorviRo.IBoxWhisker
    {
        /// <summary>
        /// Identifies the <see cref="ShowMeanLine"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowMeanLineProperty = DependencyProperty.Register(
            "ShowMeanLine", typeof(bool), typeof(BoxWhisker), new PropertyMetadata(false, OnPropertyChanged));

        /// <summary>
        /// Identifies the <see cref="QuartileCalculation"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty QuartileCalculationProperty = DependencyProperty.Register(
            "QuartileCalculation", typeof(DorviRo.QuartileCalculation), typeof(BoxWhisker), new PropertyMetadata(DorviRo.QuartileCalculation.InclusiveMedian, OnQuartileCalculationChanged));

        /// <summary>
        /// Identifies the <see cref="ShowOutliers"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowOutliersProperty = DependencyProperty.Register(
            "ShowOutliers", typeof(bool), typeof(BoxWhisker), new PropertyMetadata(true, OnPropertyChanged));

        /// <summary>
        /// Identifies the <see cref="GapWidth"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty GapWidthProperty = DependencyProperty.Register(
            "GapWidth", typeof(double), typeof(BoxWhisker), new PropertyMetadata(0.1, OnPropertyChanged));

        /// <summary>
        /// Identifies the <see cref="GroupWidth"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty GroupWidthProperty = DependencyProperty.Register(
            "GroupWidth", typeof(double), typeof(BoxWhisker), new PropertyMetadata(0.8, OnPropertyChanged));

        /// <summary>
        /// Identifies the <see cref="ShowMeanMarks"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowMeanMarksProperty = DependencyProperty.Register(
            "ShowMeanMarks", typeof(bool), typeof(BoxWhisker), new PropertyMetadata(true, OnPropertyChanged));

        /// <summary>
        /// Identifies the <see cref="ShowInnerPoints"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowInnerPointsProperty = DependencyProperty.Register(
            "ShowInnerPoints", typeof(bool), typeof(BoxWhisker), new PropertyMetadata(false, OnPropertyChanged));

        /// <summary>
        /// Built lazily from the bound data by Helper and dropped (set to null) whenever that data
        /// or the quartile rule changes, so the next read rebuilds it.
        /// </summary>
        private BoxWhiskerHelper _helper;

        /// <summary>
        /// Gets or sets a value that indicates whether to show a line at the mean value of each box in the series.
        /// </summary>
        public bool ShowMeanLine
        {
            get
            {
                return (bool)GetValue(ShowMeanLineProperty);
            }
            set
            {
                SetValue(ShowMeanLineProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a value that determines how the first and third quartiles are calculated.
        /// </summary>
        public DorviRo.QuartileCalculation QuartileCalculation
        {
            get
            {
                return (DorviRo.QuartileCalculation)GetValue(QuartileCalculationProperty);
            }
            set
            {
                SetValue(QuartileCalculationProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether to show outliers.
        /// </summary>
        /// <remarks>
        /// Outliers are defined as values that are more than 1.5 times the interquartile range away from Q1 and Q3.
        /// For example, when the value of Q1 is 2 and the value of Q3 is 8, then the interquartile range (Q3-Q1) is 6, and
        /// any data below 2 - (6*1.5) = -7 or above 8 + (6*1.5) = 17 is considered an outlier.
        /// </remarks>
        public bool ShowOutliers
        {
            get
            {
                return (bool)GetValue(ShowOutliersProperty);
            }
            set
            {
                SetValue(ShowOutliersProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the space between the elements inside each group, specified as a percentage of the maximum possible width.
        /// </summary>
        public double GapWidth
        {
            get
            {
                return (double)GetValue(GapWidthProperty);
            }
            set
            {
                SetValue(GapWidthProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the width of each group, specified as a percentage of the maximum possible width.
        /// </summary>
        public double GroupWidth
        {
            get
            {
                return (double)GetValue(GroupWidthProperty);
            }
            set
            {
                SetValue(GroupWidthProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether to show a rectangle at the mean point of each box in the series.
        /// </summary>
        public bool ShowMeanMarks
        {
            get
            {
                return (bool)GetValue(ShowMeanMarksProperty);
            }
            set
            {
                SetValue(ShowMeanMarksProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether to show inner points.
        /// </summary>
        public bool ShowInnerPoints
        {
            get
            {
                return (bool)GetValue(ShowInnerPointsProperty);
            }
            set
            {
                SetValue(ShowInnerPointsProperty, value);
            }
        }

        /// <summary>
        /// The helper is created on first use from a snapshot of the data taken by GetData. Later
        /// edits to the items are not seen until ClearData or an items-source change resets
        /// _helper.
        /// </summary>
        private DorviRo.BoxWhiskerHelper Helper
        {
            get
            {
                if (_helper == null)
                {
                    _helper = new DorviRo.BoxWhiskerHelper(this, GetData());
                }
                return _helper;
            }
        }

        /// <summary>
        /// Reads one (x, y) pair per item, using the actual X binding and the actual value binding.
        /// If there is no source or no X binding, the result is an empty list, not null.
        /// </summary>
        internal List<System.Tuple<object, double>> GetData()
        {
            var itemsSource = ActualItemsSource;
            var bindingX = ActualBindingX;
            var binding = ActualBinding;
            var data = new List<System.Tuple<object, double>>();
            if (itemsSource != null && !string.IsNullOrEmpty(bindingX))
            {
                // A source that is not enumerable gives an empty list as well.
                var list = itemsSource as System.Collections.IEnumerable;
                if (list != null)
                {
                    foreach (var item in list)
                    {
                        var x = DorviRo.DataUtils.GetValue(item, bindingX);
                        // X is kept as the raw object so that equal category values can be
                        // grouped. Y is converted to double for the box statistics.
                        var y = DorviRo.DataUtils.ToDouble(DorviRo.DataUtils.GetValue(item, binding));
                        data.Add(new System.Tuple<object, double>(x, y));
                    }
                }
            }
            return data;
        }

        internal void ClearData()
        {
            _helper = null;
        }

        /// <summary>
        /// The quartiles are computed when the helper is built, so a new calculation mode has to
        /// discard it before the redraw that the shared handler triggers.
        /// </summary>
        private static void OnQuartileCalculationChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            var bw = obj as BoxWhisker;
            if (bw != null)
            {
                bw.ClearData();
            }
            OnPropertyChanged(obj, args);
        }

        protected override void OnItemsSourceChanged()
        {
            // The cached helper still holds the previous source's data. It is cleared before the
            // base handler runs, so any rebuild triggered from there reads the new source.
            _helper = null;
            base.OnItemsSourceChanged();
        }

        List<object> DorviRo.IBoxWhisker.UpdateXItems(List<object> items)
        {
            return Helper.UpdateXItems(items);
        }

        int DorviRo.IBoxWhisker.GetXItemCount()
        {
            return Helper.GetXItemCount();
        }

        List<DorviRo.BoxData> DorviRo.IBoxWhisker.GetBoxData()
        {
            return Helper.GetBoxData();
        }

        protected override object GetItem(int index)
        {
            return Helper.GetItem(index);
        }

        /// <summary>
        /// Only dimension 0 (the box values) comes from the helper. Other dimensions use the plain
        /// series values.
        /// </summary>
        public override double[] GetValues(int dim)
        {
            return dim == 0 ? Helper.GetValues() : base.GetValues(dim);
        }
    }
}
