namespace DorviRo
{
    /// <summary>
    /// The data point behind a hit area: its series and point index and its X and Y values. Written from its callers
    /// (the plotters tag their hit areas with it; hit testing hands it on).
    /// </summary>
    public class DataPoint
    {
        public DataPoint(int seriesIndex, int pointIndex, double dataX, double dataY)
        {
            SeriesIndex = seriesIndex;
            PointIndex = pointIndex;
            DataX = dataX;
            DataY = dataY;
        }

        public int SeriesIndex { get; private set; }

        public int PointIndex { get; private set; }

        public double DataX { get; private set; }

        public double DataY { get; private set; }
    }

    /// <summary>
    /// One box of a box-and-whisker series, as IBoxWhisker.GetBoxData hands them to BoxWhiskerPlotter: the X value
    /// (category index) and the statistics of the values there, with the points beyond the whiskers.
    /// </summary>
    public class BoxData
    {
        public double X { get; set; }

        public double Min { get; set; }

        public double FirstQuartile { get; set; }

        public double Median { get; set; }

        public double ThirdQuartile { get; set; }

        public double Max { get; set; }

        public double Mean { get; set; }

        public double[] Outliers { get; set; }

        public double[] InnerPoints { get; set; }
    }

    /// <summary>
    /// A slice of an animated pie: its name and value. Written from IAnimatedPieChart's signature.
    /// </summary>
    public sealed class PieSlice
    {
        public string Name { get; set; }

        public double Value { get; set; }
    }
}
