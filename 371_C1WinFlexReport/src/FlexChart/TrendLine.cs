// Written from its callers (476's TalleRenSerializer, which stores it as "FlexChartTrendLine", and the chart field's data
// builders, which give a trend line's chart series the fitted curve: ApplyFit): a series of a chart field that draws the curve
// fitted to its values. No part holds the report's one; the fit is FlexChart's own (549's C1.Win.Chart.TrendLine over
// its TrendLineCalculator).
using System.ComponentModel;
using C1.Win.BeldaTor.Serialization;

namespace C1.Win.FlexReport.FlexChart
{
    /// <summary>
    /// A series that shows the curve fitted to its data (a line, polynomial, exponential, ... fit) instead of the data.
    /// </summary>
    public class TrendLine : Series, IC1Serializable
    {
        private const global::DorviRo.FitType c_DefFitType = global::DorviRo.FitType.Linear;
        private const int c_DefOrder = 2;
        private const int c_DefSampleCount = 100;

        private global::DorviRo.FitType _fitType = c_DefFitType;
        private int _order = c_DefOrder;
        private int _sampleCount = c_DefSampleCount;
        private const string c_FitTypeName = "FitType";
        private const string c_OrderName = "Order";
        private const string c_SampleCountName = "SampleCount";

        /// <summary>Gets or sets the kind of curve fitted to the data.</summary>
        [DefaultValue(c_DefFitType)]
        public global::DorviRo.FitType FitType
        {
            get { return _fitType; }
            set { if (_fitType == value) return; _fitType = value; OnPropertyChanged(); }
        }

        /// <summary>Gets or sets the order of a polynomial or Fourier fit.</summary>
        [DefaultValue(c_DefOrder)]
        public int Order
        {
            get { return _order; }
            set { if (_order == value) return; _order = value; OnPropertyChanged(); }
        }

        /// <summary>Gets or sets how many points of the fitted curve are drawn.</summary>
        [DefaultValue(c_DefSampleCount)]
        public int SampleCount
        {
            get { return _sampleCount; }
            set { if (_sampleCount == value) return; _sampleCount = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Fits the curve to the points (xs null: the point indexes) through FlexChart's trend line and returns its
        /// samples: [0] the Y values, [1] the X values; null when there are no points.
        /// </summary>
        internal double[][] Fit(double[] xs, double[] ys)
        {
            if (ys == null || ys.Length == 0)
                return null;
            var points = new System.Collections.Generic.List<System.Windows.Point>(ys.Length);
            for (int i = 0; i < ys.Length; i++)
                points.Add(new System.Windows.Point(xs == null ? i : xs[i], ys[i]));
            var line = new C1.Win.Chart.TrendLine
            {
                FitType = _fitType,
                Order = _order,
                SampleCount = _sampleCount,
                DataSource = points,
                Binding = "Y",
                BindingX = "X",
            };
            var y = line.GetValues(0);
            return y == null ? null : new[] { y, line.GetValues(1) };
        }

        /// <summary>
        /// Gives the document chart's series of this trend line the fitted curve in place of its values (Y in column 0,
        /// X in column 1): the document chart has no trend line calculator of its own.
        /// </summary>
        internal void ApplyFit(C1.Win.BeldaTor.FlexChart.Series series)
        {
            var columns = series.Columns;
            if (columns.Count == 0)
                return;
            var fit = Fit(columns.Count > 1 ? columns[1].Values : null, columns[0].Values);
            if (fit == null)
                return;
            columns[0].Values = fit[0];
            if (columns.Count > 1)
                columns[1].Values = fit[1];
            else
                columns.Add(new C1.Win.BeldaTor.FlexChart.SeriesColumn { DataType = global::DorviRo.DataType.Number, Values = fit[1] });
        }

        // The series' own properties go through its table; the fit's three are read where that table meets a name it
        // does not know, and written after it.
        void IC1Serializable.Deserialize(C1ReaderBase reader)
        {
            GetPropsTable().Deserialize(reader, this);
        }

        void IC1Serializable.ReadProp(C1ReaderBase reader)
        {
            switch (reader.PropName)
            {
                case c_FitTypeName: _fitType = reader.ReadEnum<global::DorviRo.FitType>(); break;
                case c_OrderName: _order = reader.ReadInt(); break;
                case c_SampleCountName: _sampleCount = reader.ReadInt(); break;
            }
        }

        void IC1Serializable.Serialize(C1WriterBase writer)
        {
            GetPropsTable().Serialize(writer, this);
            writer.WriteEnum(c_FitTypeName, _fitType, c_DefFitType);
            writer.WriteInt(c_OrderName, _order, c_DefOrder);
            writer.WriteInt(c_SampleCountName, _sampleCount, c_DefSampleCount);
        }

        public override object CreateSame()
        {
            return new TrendLine();
        }

        public override void AssignFrom(object source)
        {
            base.AssignFrom(source);
            var src = source as TrendLine;
            if (src == null)
                return;
            _fitType = src._fitType;
            _order = src._order;
            _sampleCount = src._sampleCount;
        }
    }
}
