/*
 * Shows hierarchical data as a sunburst, a pie chart with nested rings, by handing the data work
 * to a SunburstRenderer. CreateChartRenderer makes that renderer and keeps it in _render. Bind
 * then has the renderer flatten ItemsSource, using Binding, BindingName and ChildItemsPath, into
 * names, legend labels and values, and the IPieChart members return these as arrays. GetItem and
 * GetSunburstItem pass straight through to the same renderer, so they need CreateChartRenderer to
 * have run first. At design time, every layout pass fills the chart with random year, quarter and
 * month sample data.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using C1.iOS.Core;
using Foundation;

namespace C1.iOS.Chart
{
    [Register("C1Sunburst")]
    [System.ComponentModel.DesignTimeVisible(true)]

    public class C1Sunburst : FlexPie, C1.iOS.Chart.ISunburst
    {
        #region Fields
        /// <summary>
        /// Set only by CreateChartRenderer; Bind, GetItem and GetSunburstItem use it without a null
        /// check.
        /// </summary>
        SunburstRenderer _render;

        /// <summary>
        /// Filled as out parameters by Bind; before that they are null, and the IPieChart getters
        /// return null arrays.
        /// </summary>
        List<string> _names, _legendLabels;
        List<double> _values;

        #endregion 

        #region DesignTimeData
        private void LoadDesignTimeData()
        {
            Binding = "Value";
            // Names the Year, Quarter and Month properties of SunburstDataItem as the hierarchy
            // levels, with Value giving each sector's size.
            BindingName = "Year,Quarter,Month";
            ItemsSource = CreateSunburstChartData();
        }

        private static List<SunburstDataItem> CreateSunburstChartData()
        {  
            var rnd = new Random();
            List<string> years = new List<string>();
            List<List<string>> months = new List<List<string>> { 
                                new List<string> { "Jan", "Feb", "Mar" },
                                new List<string> { "Apr", "May", "June" },
                                new List<string> { "Jul", "Aug", "Sep" },
                                new List<string> { "Oct", "Nov", "Dec" } 
                            };
            var list = new List<SunburstDataItem>();

            // NextDouble()*10 falls in [0,10), so |5 - x| lies in [0,5] and rounds to 0..5, which
            // Max raises to at least 3: a draw of 0.1 gives 4 years, and a draw of 0.95 gives 4.5,
            // which Math.Round (to even) turns into 4.
            int num = Math.Max((int)Math.Round(Math.Abs(5.0 - rnd.NextDouble() * 10.0)), 3);

            var now = DateTime.Now.Year;
            // Builds the num years before the current one, oldest first; num 3 gives current-3,
            // current-2, current-1.
            for (int i = num; i > 0; i--)
            {
                years.Add((now - i).ToString());
            }

            bool addToYear = false;
            foreach (var y in years)
            {
                // IndexOf finds the right position because each year string is unique.
                var idx = years.IndexOf(y);
                var activeYear = rnd.NextDouble() > .5d;

                // Makes sure at least one year is broken down: if no earlier year was active, the
                // last year is forced active.
                if (!addToYear && idx == years.Count - 1)
                {
                    activeYear = true;
                }

                if (activeYear)
                {
                    addToYear = true;
                    foreach (var item in months)
                    {
                        var activeMonth = rnd.NextDouble() > .5d;
                        var quarterIdx = months.IndexOf(item);
                        var quarter = "Q" + (quarterIdx + 1);

                        // An active quarter adds one item per month with a value of 30 to 39 (Next
                        // excludes the upper bound); an inactive quarter adds a single item of 80
                        // to 99 with no Month.
                        if (activeMonth)
                        {
                            foreach (var m in item)
                            {
                                list.Add(new SunburstDataItem
                                {
                                    Year = y,
                                    Quarter = quarter,
                                    Month = m,
                                    Value = rnd.Next(30, 40)
                                });
                            }
                        }
                        else
                        {
                            list.Add(new SunburstDataItem
                            {
                                Year = y,
                                Quarter = quarter,
                                Value = rnd.Next(80, 100)
                            });
                        }
                    }
                }
                else
                {
                    // An inactive year becomes one item with no Quarter or Month, so it forms a
                    // single sector with no inner levels.
                    list.Add(new SunburstDataItem
                    {
                        Year = y.ToString(),
                        Value = rnd.Next(80, 100)
                    });
                }
            }

            return list;
        }

        private class SunburstDataItem
        {
            public string Year { get; set; }
            public string Quarter { get; set; }
            public string Month { get; set; }
            public double Value { get; set; }
        }

        #endregion DesignTimeData

        #region Cotr

        public C1Sunburst():base()
        {

        }

        public C1Sunburst(IntPtr handle) : base(handle)
        {

        }

        #endregion Cotr

        public override void LayoutSubviews()
        {
            base.LayoutSubviews();
            // Checked on every layout pass, so at design time each pass replaces ItemsSource with
            // new random data.
            if (ViewEx.IsDesignTime(this))
            {
                LoadDesignTimeData();
            }
        }

        #region Props

        /// <summary>
        /// Gets or sets the members from an hierarchical data source to automatically generate the desired sectors using the bound property names.
        /// For each children collection found in different sources, define the data path from its parent property as follows:
        /// Items=Parents.Children,Children2.
        /// </summary>
        [Export("ChildItemsPath")]
        [System.ComponentModel.Browsable(true)]
        public string ChildItemsPath
        {
            get { return (string)GetValue(ChildItemsPathProperty); }
            set { SetValue(ChildItemsPathProperty, value); }
        }

        #endregion Props

        #region Animation

        public C1Animation UpdateAnimation
        {
            // The getter always returns null, and the setter discards the value.
            get { return null; }
            set { }
        }

        #endregion Animation

        #region IPieChart
        string[] IPieChart.GetLegendLabels()
        {
            return _legendLabels != null ? _legendLabels.ToArray() : null;
        }

        double[] IPieChart.GetValues()
        {
            return _values != null ? _values.ToArray() : null;
        }

        string[] IPieChart.GetNames()
        {
            return _names != null ? _names.ToArray() : null;
        }

        object IPieChart.GetItem(int i)
        {
            // Passes ChildItemsPath so the renderer can find item i in the nested data.
            return _render.GetItem(ChildItemsPath, i);
        }
        #endregion IPieChart

        #region ISunburst
        SunburstItem ISunburst.GetSunburstItem(int i)
        {
            return _render.GetSunburstItem(i);
        }
        #endregion

        protected override void Bind()
        {
            // The renderer must fill the three lists before base._names is copied; the copy calls
            // ToArray, so it needs _names to come back non-null.
            _render.PrepareHierarchicalItems(ItemsSource, Binding, BindingName, ChildItemsPath, out _names,
                out _legendLabels, out _values);
            base._names = _names.ToArray();
        }

        internal override PieRenderer CreateChartRenderer()
        {
             // Keeps the typed reference so the sunburst-only calls (PrepareHierarchicalItems,
             // GetSunburstItem) can reach it.
             _render = new SunburstRenderer(this);
            return _render;
        }

        #region Dependency property


        /// <summary>
        /// Defaults to an empty string; any change calls DataPropertyChanged with the old path.
        /// </summary>
        public static readonly DependencyProperty ChildItemsPathProperty = DependencyPropertyEx.Register<C1Sunburst, string>(
            p => p.ChildItemsPath, string.Empty, null, (s, o, n) => s.DataPropertyChanged(o));


        #endregion Dependency property
    }
}
