/*
 * Builds HTML image-map area strings for a 3D chart's labels, legend items and data points. Each
 * get*HtmlAreas method walks one kind of chart element and, for each element, fills the shared
 * Keywords table and the inherited shape fields (_shape, _rect, m_coords). It then calls
 * getHtmlArea, which renders from that state. These fields persist across iterations, so each
 * element's values must be assigned before getHtmlArea runs. The methods return null when there is
 * no chart to read, and an entry with no area stays empty or null.
 */
using System;
using C1.Web.MiviToBase;
using C1.Web.MiviTo;
using System.ComponentModel;

namespace C1.Web.TorveVia
{
    // Class to build HTML string of a HTML map area
    /// <summary>
    /// Represents a client side image map for showing tool tips and hyperlinks.
    /// </summary>
    public class MapArea : baseChartMapArea
    {
        public MapArea()
            :base()
        {
        }

        internal MapArea(String name)
            : base(name)
        {
        }

        #region properties

        [DefaultValue(AreaShapeEnum.Rectangle)]
        public AreaShapeEnum Shape
        {
            // The public enum is stored through the base class's ShapeInternal by a cast in each
            // direction.
            get { return (AreaShapeEnum) this.ShapeInternal; }
            set { this.ShapeInternal = value;}
        }


        #endregion

        #region implementation

        /// <summary>
        /// Loads the label's text and attach data into the keywords that getHtmlArea substitutes
        /// into the area markup.
        /// </summary>
        private void setkeywordsLabel(C1.Win.VeldeRix.Chart3DLabel l)
        {
            Keywords["#TEXT"] = l.Text;
            Keywords["#XVAL"] = l.AttachMethodData.X;
            Keywords["#YVAL"] = l.AttachMethodData.Y;
            Keywords["#ZVAL"] = l.AttachMethodData.Z;
            Keywords["#IROW"] = l.AttachMethodData.Row;
            Keywords["#ICOL"] = l.AttachMethodData.Column;
        }

        /// <summary>
        /// Areas are stored in reverse label order: with three labels, label 0 lands at index 2 and
        /// label 2 at index 0. The method returns null when there is no chart or there are no
        /// labels.
        /// </summary>
        protected override string[] getLabelHtmlAreas()
        {
            string[] arealist = null;
            C1.Win.VeldeRix.
                VeldeRix targetChart = Chart.WinChart as C1.Win.VeldeRix.VeldeRix;
            if (targetChart != null)
            {
                C1.Win.VeldeRix.Chart3DLabelsCollection labels = targetChart.ChartLabels.LabelsCollection;
                int count = labels.Count;
                if (count > 0)
                {
                    arealist = (string[]) Array.CreateInstance(typeof (string), count);
                    for (int i = 0; i < count; i++)
                    {
                        // Starting each entry as empty means a hidden label, or a label with no
                        // area, yields an empty string rather than null.
                        arealist[count - i - 1] = string.Empty;
                        if (labels[i].Visible)
                        {
                            this.setkeywordsLabel(labels[i]);
                            // Labels without a 3D view use their location and size as a rectangle,
                            // while 3D labels use their projected polygon.
                            if (labels[i].View3D == C1.Win.VeldeRix.LabelView3DEnum.None)
                            {
                                _shape = AreaShapeEnum.Rectangle;
                                _rect = new System.Drawing.Rectangle(labels[i].Location, labels[i].Size);
                            }
                            else
                            {
                                _shape = AreaShapeEnum.Polygon;
                                System.Drawing.Point[] pts = labels[i].GetPolygon();
                                // The points are flattened into x,y pairs: (1,2),(3,4) becomes
                                // [1,2,3,4]. When GetPolygon returns null, m_coords is not
                                // reassigned here.
                                if (pts != null)
                                {
                                    m_coords = (int[]) Array.CreateInstance(typeof (int), pts.Length*2);
                                    for (int j = 0; j < pts.Length; j++)
                                    {
                                        m_coords[2 * j] = pts[j].X;
                                        m_coords[2 * j + 1] = pts[j].Y;
                                    }
                                }
                            }

                            string area = getHtmlArea();
                            if (!string.IsNullOrEmpty(area))
                            {
                                arealist[count - i - 1] = area;
                            }
                        }
                    }
                }
            }
            return arealist;
        }

        /// <summary>
        /// Returns null when the legend is hidden. Otherwise it makes one area per series of the
        /// first chart group, or one per contour level when that group has no point data. Entries
        /// whose area comes back empty stay null here, not empty.
        /// </summary>
        protected override string[] getLegendItemHtmlAreas()
        {
            string[] arealist = null;
            C1.Win.VeldeRix.
                VeldeRix targetChart = Chart.WinChart as C1.Win.VeldeRix.VeldeRix;
            if (targetChart != null && targetChart.Legend.Visible)
            {
                C1.Win.VeldeRix.Chart3DDataSetPoint set = targetChart.ChartGroups[0].ChartData.SetPoint;
                if (set != null)
                {
                    int count = set.SeriesCollection.Count;
                    arealist = (string[]) Array.CreateInstance(typeof (string), count);
                    for (int i = 0; i < count; i++)
                    {
                        Keywords["#ISERIES"] = i;
                        Keywords["#TEXT"] = set.SeriesCollection[i].Label;
                        // The legend supplies the hit rectangle for index i, while _shape is left
                        // as whatever it already was.
                        _rect = targetChart.Legend.RectFromSeries(i);
                        string area = getHtmlArea();
                        if (!string.IsNullOrEmpty(area))
                        {
                            arealist[i] = area;
                        }
                    }
                }
                else
                {
                    // In the contour branch only #ISERIES is updated, so #TEXT still holds its
                    // previous value.
                    int count = targetChart.ChartGroups[0].Contour.NumLevels;
                    arealist = (string[])Array.CreateInstance(typeof(string), count);
                    for (int i = 0; i < count; i++)
                    {
                        Keywords["#ISERIES"] = i;
                        _rect = targetChart.Legend.RectFromSeries(i);
                        string area = getHtmlArea();
                        if (!string.IsNullOrEmpty(area))
                        {
                            arealist[i] = area;
                        }
                    }
                }
            }
            return arealist;
        }

        /// <summary>
        /// x is the column and y the row of the data set, so #ICOL gets x and #IROW gets y. #TEXT
        /// is replaced only when x names an existing series.
        /// </summary>
        private void setKeywords(C1.Win.VeldeRix.Chart3DData data, int x, int y)
        {
            C1.Win.VeldeRix.Chart3DPoint p = data.Set[x, y];
            Keywords["#XVAL"] = p.X;
            Keywords["#YVAL"] = p.Y;
            Keywords["#ZVAL"] = p.Z;
            Keywords["#IROW"] = y;
            Keywords["#ICOL"] = x;
            C1.Win.VeldeRix.Chart3DDataSetPoint set = data.SetPoint;
            if (set != null && x >= 0 && x < set.SeriesCollection.Count)
            {
                Keywords["#TEXT"] = set.SeriesCollection[x].Label;
            }
        }

        /// <summary>
        /// Reads the first chart group's z-sorted screen polygons and walks them backwards, so
        /// entry i comes from list[count-i-1]. In each polygon, the last point is not a screen
        /// coordinate: it holds the (column,row) of the data point that the keywords describe.
        /// </summary>
        protected override string[] getDataHtmlAreas()
        {
            bool viewPortIn3D = false;
            string[] arealist = null;
            C1.Win.VeldeRix.VeldeRix targetChart = Chart.WinChart as C1.Win.VeldeRix.VeldeRix;
            System.Array list = targetChart.ChartGroups[0].
                ChartData.GetZSortedScreenPoints();
            // For surface charts with a shifted or enlarged viewport, the projected polygons can
            // reach past the chart area, so they are clipped below.
            if (targetChart.ChartGroups[0].ChartType == C1.Win.VeldeRix.Chart3DTypeEnum.Surface)
            {
                _shape = AreaShapeEnum.Polygon;
                
                viewPortIn3D =  targetChart.ChartArea.View.ViewportHorizontalShift != 0 
                    || targetChart.ChartArea.View.ViewportVerticalShift != 0
                    || targetChart.ChartArea.View.ViewportScale > 1f;
            }
            // This is the chart area bounds, used as the clipping rectangle.
            System.Drawing.RectangleF viewport = new System.Drawing.RectangleF(
                targetChart.ChartArea.Location.X, targetChart.ChartArea.Location.Y,
                targetChart.ChartArea.Size.Width, targetChart.ChartArea.Size.Height);
            if (list != null)
            {
                int count = list.Length;
                arealist = (string[])Array.CreateInstance(typeof(string), count);
                for (int i = 0; i < count; i++)
                {
                    arealist[i] = String.Empty;
                    System.Drawing.Point[] pts = (System.Drawing.Point[])list.GetValue(count - i - 1);
                    if (pts != null)
                    {
                        int len = pts.Length;
                        if (len == 3)
                        {
                            // pts[1] is read as width and height, not as a second corner. For
                            // example, pts[0]=(10,20) and pts[1]=(5,8) give a 5 by 8 rectangle at
                            // (10,20).
                            _rect = new System.Drawing.Rectangle(pts[0].X, pts[0].Y, pts[1].X, pts[1].Y);
                        }
                        else if (len == 5)
                        {
                            if (viewPortIn3D)
                            {
                                // Clipping can add or drop vertices. Only a result of three or
                                // more points replaces m_coords.
                                System.Drawing.Point[] clipped = PolygonClipper.ClipPolygon(pts, viewport);
                                if (clipped.Length > 2)
                                {
                                    m_coords = (int[])Array.CreateInstance(typeof(int), clipped.Length * 2);
                                    for (int k = 0; k < clipped.Length; k++)
                                    {
                                        m_coords[2 * k] = clipped[k].X;
                                        m_coords[2 * k + 1] = clipped[k].Y;
                                    }
                                }
                            }
                            else
                            {
                                // Only the first four points form the quadrilateral, because the
                                // fifth holds the data index.
                                m_coords = (int[])Array.CreateInstance(typeof(int), 8);
                                for (int k = 0; k < 4; k++)
                                {
                                    m_coords[2 * k] = pts[k].X;
                                    m_coords[2 * k + 1] = pts[k].Y;
                                }
                            }
                        }
                        else
                        {
                            // Polygons of any other length produce no area and leave the entry
                            // empty.
                            continue;
                        }
                        // The trailing index point selects which data value fills the keywords.
                        this.setKeywords(targetChart.ChartGroups[0].ChartData,
                            pts[len-1].X, pts[len-1].Y);
                        string area = getHtmlArea();
                        if (!string.IsNullOrEmpty(area))
                        {
                            arealist[i] = area;
                        }
                    }
                }
            }
            return arealist;
        }
        #endregion
    }
}
