using System;
using System.Collections;
using System.ComponentModel.Design;
using System.Drawing;
using System.Web.UI;


using WinDorviRo = C1.Win.DorviRo;

namespace C1.Web.MiviTo
{
    // collection class that stores MapArea objects
    public class MapAreaCollection : C1.Web.MiviToBase.baseMapAreaCollection
	{
		#region ** Fields
		/// <summary>
		/// The order here is the order of the default area names returned by getDefAreas.
		/// </summary>
		private static string[] defaultAreas = new string[] {"ChartArea", "AxisX", "AxisY", "AxisY2", "PlotArea", "ChartData", "ChartLabel", "Header", "Footer", "Legend", "LegendItem", "AxisScrollBar.Buttons", "AxisScrollBar.Track"};

		#endregion



		#region ** indexer


		// explicitly declare Add so that it has the right return type
		public int Add(MapArea area)
		{
            // InitName runs before List.Add so the area is named before it joins the list.
            InitName(area);
			return List.Add(area);
        }


		// indexer that returns MapArea objects
		public MapArea this[int index]
		{
			// return a MapArea object
			get { return (MapArea) List[index]; }

			// set a MapArea object.
			set {  List[index] = value;	}
        }


        #endregion

        #region ** COverride methods

        /// <summary>
        /// Returns the names of the default map areas.
        /// </summary>
        internal override string[] getDefAreas()
        {
            return defaultAreas;
        }

        /// <summary>
        /// Reoder the area to ensure that WinChart is draw before data area overlay
        /// </summary>
        protected internal override void ReorderAreas()
        {
            C1.Win.DorviRo.DorviRo chart = (C1.Win.DorviRo.DorviRo)_chart.WinChart;
            // Only reorders when group 0 or group 1 is an Area chart; ChartGroups is indexed at 0
            // and 1, so both must exist.
            if (chart.ChartGroups[0].ChartType != C1.Win.DorviRo.Chart2DTypeEnum.Area &&
                chart.ChartGroups[1].ChartType != C1.Win.DorviRo.Chart2DTypeEnum.Area)
            {
                return;
            }
            // index is the next slot to fill, so ChartArea, PlotArea and ChartData end up in that
            // order at the front of the list.
            int index = 0;
            C1.Web.MiviToBase.baseChartMapArea area = getByString("ChartArea");
            if (area != null)
            {
                // An area is moved only if it sits after the target slot; one already at or before
                // it stays where it is, but index still advances.
                if (List.IndexOf(area) > index)
                {
                    List.Remove(area);
                    List.Insert(index, area);
                }
                // index advances only for areas that exist, so a missing ChartArea lets PlotArea
                // take slot 0.
                index++;
            }
            area = getByString("PlotArea");
            if (area != null)
            {
                if (List.IndexOf(area) > index)
                {
                    List.Remove(area);
                    List.Insert(index, area);
                }
                index++;
            }
            area = getByString("ChartData");
            if (area != null)
            {
                if (List.IndexOf(area) > index)
                {
                    List.Remove(area);
                    List.Insert(index, area);
                }
                index++;
            }
        }

        /// <summary>
        /// Add MapArea for handling scroll by partial call back
        /// </summary>
        protected internal override void AddAutoHandlers()
        {
            // Scroll handlers are added only when the chart renders as a callback.
            if (!_chart.asCallback)
            {
                return;
            }
            bool canScroll = false;
            // One visible axis with a visible scroll bar is enough to add both scroll-bar areas.
            foreach (WinDorviRo.Axis axis in ((MiviTo)_chart).ChartArea.Axes)
            {
                if (axis != null && axis.Visible && axis.ScrollBar.Visible)
                {
                    canScroll = true;
                    break;
                }
            }
            if (canScroll)
            {
                C1.Web.MiviToBase.baseChartMapArea mapArea = null;
                string name = "AxisScrollBar.Track";
                // An existing area of this name is reused, so calling this again never adds a
                // duplicate.
                mapArea = getByString(name);
                if (mapArea == null)
                {
                    MapArea map = new MapArea(name);
                    mapArea = this[this.Add(map)];
                }
                // The flag is set on reused areas as well as new ones.
                mapArea._autoHandler = true;

                name = "AxisScrollBar.Buttons";
                mapArea = getByString(name);
                if (mapArea == null)
                {
                    MapArea map = new MapArea(name);
                    mapArea = this[this.Add(map)];
                }
                mapArea._autoHandler = true;
            }
        }


        /// <summary>
        /// Find MapArea by name.
        /// </summary>
        /// <param name="name">name of the map area</param>
        /// <returns></returns>
        public MapArea GetByName(string name)
        {
            // initDefaultElements runs first so a default area can be found by name before any
            // lookup.
            initDefaultElements();
            return (MapArea)getByString(name);
        }

        /// <summary>
        /// Get html areas from mapAreas collection
        /// </summary>
        /// <returns>map area elements</returns>
        public string GetHtmlMap()
        {
            return getHtmlMap(string.Empty);
        }
        /// <summary>
        /// Get html areas from mapAreas collection
        /// </summary>
        /// <param name="name">MapName</param>
        /// <returns>map area elements</returns>
        public string GetHtmlMap(string name)
        {
            return getHtmlMap(name);
        }
        #endregion
        #region ** ICollection methods
       
        // override to return the right default
        protected override void Insert(int i, string name)
        {
            List.Insert(i, new MapArea(name));
        }

        /// <summary>
        /// Redraw chart
        /// </summary>
        protected override void RedrawChart()
        {
            WinDorviRo.DorviRo chart = (C1.Win.DorviRo.DorviRo)_chart.WinChart;
            System.Drawing.Image img = null;
            if (chart != null)
            {
                // The image is rendered at the control's Width and Height and then thrown away;
                // the render itself is the only effect kept.
                img = chart.GetImage(System.Drawing.Imaging.ImageFormat.Bmp, new Size((int)_chart.Width.Value, (int)_chart.Height.Value));
            }
            if (img != null)
            {
                // Failures while disposing the throwaway image are ignored.
                try
                {
                    img.Dispose();
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Create MapArea as a custom area
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        protected override C1.Web.MiviToBase.baseChartMapArea AddCustomMapArea(string name)
        {
            // The name is set after construction and before Add, so InitName sees it.
            MapArea item = new MapArea();
            item.Name = name;
            Add(item);
            return item;
        }
        #endregion
    }
}
