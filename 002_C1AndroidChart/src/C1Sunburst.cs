/*
 * Shows hierarchical data as a sunburst on top of the pie chart base. Bind passes the items source
 * and the binding paths to a SunburstRenderer, which flattens the hierarchy into parallel name,
 * legend-label and value lists. The IPieChart members hand those lists back as arrays.
 * CreateChartRenderer must create the renderer before Bind, GetItem or GetSunburstItem run. During
 * design-time layout, when IsXF is false, the control fills itself with random Year/Quarter/Month
 * sample data.
 */
using C1.Android.Core;
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Runtime;
using C1.Android.Chart.Interface;
using Android.OS;
using System.Linq;
using C1.DataCollection;
using Android.Graphics;

namespace C1.Android.Chart
{
    /// <summary>
    /// The C1Sunburst control displays hierarchical data as concentric rings.
    /// </summary>
    public class C1Sunburst : FlexPie, ISunburst, IPieChart
    {
        /// <summary>
        /// Set by CreateChartRenderer and shared by Bind, GetItem and GetSunburstItem.
        /// </summary>
        internal SunburstRenderer _render;

        /// <summary>
        /// These three lists are filled together by Bind through out parameters. They stay null
        /// until the first bind, and the IPieChart getters return null in that case.
        /// </summary>
        List<string> _names;
        List<string> _legendLabels;
        List<double> _values;

        private void LoadDesignTimeData()
        {
            Binding = "Value";
            // Comma-separated paths name one hierarchy level each, from Year down to Month, and
            // match the SunburstDataItem properties.
            BindingName = "Year,Quarter,Month";
            ItemsSource = CreateSunburstChartData();
        }

        private static List<SunburstDataItem> CreateSunburstChartData()
        {
            var random = new System.Random();
            var years = new List<string>();
            var monthNames = new List<List<string>>
                {
                    new List<string>{ "Jan", "Feb", "Mar" },
                    new List<string>{ "Apr", "May", "June" },
                    new List<string>{ "Jul", "Aug", "Sep" },
                    new List<string>{ "Oct", "Nov", "Dec" }
                };

            var data = new List<SunburstDataItem>();

            // 5 - r*10 lies in (-5, 5], so the rounded absolute value is 0 to 5, and Math.Max
            // raises it to 3 to 5 years. For example, r = 0.12 gives |3.8|, which rounds to 4.
            int n = Math.Max((int)Math.Round(Math.Abs(5 - random.NextDouble() * 10)), 3);
            int currentYear = System.DateTime.Now.Year;
            // Counting down adds years oldest first and leaves out the current year. With n = 4
            // the list runs from currentYear-4 to currentYear-1.
            for (int i = n; i > 0; i--)
            {
                years.Add((currentYear - i).ToString());
            }

            bool isFirstYearAdded = false;
            foreach (var year in years)
            {
                // IndexOf finds the right position because the year strings are all distinct.
                int currentIndex = years.IndexOf(year);
                bool isYearAdded = random.NextDouble() > 0.5;
                // If no earlier year was expanded, the last year is forced open, so the data
                // always has at least one year split into quarters.
                if (!isFirstYearAdded && currentIndex == years.Count - 1)
                {
                    isYearAdded = true;
                }
                if (isYearAdded)
                {
                    isFirstYearAdded = true;
                    foreach (var quarterMonths in monthNames)
                    {
                        bool isQuarterAdded = random.NextDouble() > 0.5;
                        int quarterIndex = monthNames.IndexOf(quarterMonths);
                        string quarter = "Q" + (quarterIndex + 1);
                        // An expanded quarter gets three month leaves of 30 to 39 each. A
                        // collapsed quarter is a single leaf with no Month, valued 80 to 99.
                        if (isQuarterAdded)
                        {
                            foreach (var month in quarterMonths)
                            {
                                data.Add(new SunburstDataItem { Year = year, Quarter = quarter, Month = month, Value = random.Next(30, 40) });
                            }
                        }
                        else
                        {
                            data.Add(new SunburstDataItem { Year = year, Quarter = quarter, Value = random.Next(80, 100) });
                        }
                    }
                }
                else
                {
                    // A collapsed year has no Quarter or Month, so it stops at the first level.
                    data.Add(new SunburstDataItem { Year = year.ToString(), Value = random.Next(80, 100) });
                }
            }
            return data;
        }

        protected override void OnLayout(bool changed, int left, int top, int right, int bottom)
        {
            base.OnLayout(changed, left, top, right, bottom);
            // This runs on every layout pass in design mode, so the random sample is built again
            // each time.
            if (this.IsDesignTime() && !IsXF)
            {
                LoadDesignTimeData();
            }
        }

        class SunburstDataItem
        {
            public string Year { get; set; }
            public string Quarter { get; set; }
            public string Month { get; set; }
            public double Value { get; set; }
        }

        /// <summary>
        /// Identifies the <see cref="ChildItemsPath"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ChildItemsPathProperty =
            DependencyPropertyEx.Register<C1Sunburst, string>(nameof(ChildItemsPath), string.Empty, null,
                (s, o, n) =>
                {
                    var on = s as C1Sunburst;
                    // Any ChildItemsPath change goes through the data-changed path, so the
                    // hierarchy is prepared again.
                    on.DataPropertyChanged(o);
                });

        /// <summary>
        /// Initializes a new instance of the <see cref="C1.Android.Chart.C1Sunburst"/> class.
        /// </summary>
        /// <param name="context">The Context the view is running in, through which it can
        ///            access the current theme, resources, etc.</param>
        public C1Sunburst(Context context) : base(context)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1.Android.Chart.C1Sunburst"/> class.
        /// </summary>
        /// <param name="context">The Context the view is running in, through which it can
        ///            access the current theme, resources, etc.</param>
        /// <param name="attrs">The attributes of the XML tag are that inflate the view.</param>
        public C1Sunburst(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            if (attrs != null)
            {
                // Sunburst-specific XML attributes are read only after the base constructor has
                // finished.
                XmlAttribueParser.parseSunburst(this, context, attrs);
            }
        }

		/// <summary>
        /// Get or set the related collection path for each sunburst level.
        /// </summary>
        public string ChildItemsPath { 
            get { return (string)GetValue(ChildItemsPathProperty); } 
            set { SetValue(ChildItemsPathProperty, value); }
        }

        string[] IPieChart.GetLegendLabels()
        {
            if (_legendLabels != null)
            {
                // ToArray returns a copy, so callers cannot change the stored list.
                return _legendLabels.ToArray();
            }
            return null;
        }

        double[] IPieChart.GetValues()
        {
            if (_values != null)
            {
                return _values.ToArray();
            }
            return null;
        }
        string[] IPieChart.GetNames()
        {
            if (_names != null)
            {
                return _names.ToArray();
            }
            return null;
        }

        object IPieChart.GetItem(int i)
        {
            // The renderer resolves the index against the hierarchy, using the current
            // ChildItemsPath.
            return _render.GetItem(ChildItemsPath, i);
        }

        SunburstItem ISunburst.GetSunburstItem(int i)
        {
            return _render.GetSunburstItem(i);
        }

        protected override void Bind()
        {
            // The out parameters replace all three lists on every bind.
            _render.PrepareHierarchicalItems(ItemsSource, Binding, BindingName, ChildItemsPath, out _names, out _legendLabels, out _values);
            // The names are copied into the base class field so that the inherited pie logic sees
            // the same names as the sunburst.
            base._names = _names.ToArray();
        }

        internal override PieRenderer CreateChartRenderer()
        {
            // The renderer is kept in _render before it is returned, so this class and the base
            // chart work with the same instance.
            _render = new SunburstRenderer(this);
            return _render;
        }
    }
}
