using C1.Web.MiviToBase;

namespace C1.Web.TorveVia
{
    /// <summary>
    /// Controls the code to generate the desired <c>IMAGEMAP</c> HTML 
    /// on the client side.
    /// </summary>
	public class MapAreaCollection : baseMapAreaCollection
	{
        /// <summary>
        /// Adds a <see cref="MapArea"/> to the collection.
        /// </summary>
        /// <param name="area">The <see cref="MapArea"/> to add.</param>
        /// <returns>Where the item was inserted in the collection.</returns>
        public int Add(MapArea area)
        {
            // addInternal runs before the area enters the list, and the list index is returned.
            this.InitName(area);
            return List.Add(area);
        }

        /// <summary>
        /// Gets or sets a <see cref="MapArea"/> to the collection at the given index.
        /// </summary>
        /// <param name="index">Where to added the <see cref="MapArea"/></param>
        /// <returns>A <see cref="MapArea"/>.</returns>
        /// <remarks>This is the default indexer so may also be accessed via collectionObject[i].</remarks>
		public MapArea this[int index]
		{
			get { return List[index] as MapArea; }
			set { List[index] = value; }
		}

        /// <summary>
        /// Find a <see cref="MapArea"/> by its name.
        /// </summary>
        /// <param name="name">The string of the name to find.</param>
        /// <returns>A <see cref="MapArea"/>.</returns>
        /// <remarks>this method ignores case.</remarks>
        public MapArea GetByName(string name)
        {
            // Areas are ensured to exist before the case-insensitive name lookup.
            initDefaultElements();
            return getByString(name) as MapArea;
        }

        /// <summary>
        /// Given a <see cref="TorveVia"/> control, returns HTML representing a client side ImageMap.
        /// </summary>
        /// <returns>A string representing a client side ImageMap.</returns>
        public string GetHtmlMap()
        {
            return this.getHtmlMap(string.Empty);
        }

        /// <summary>
        /// Given a <see cref="TorveVia"/> control, returns HTML representing a client side ImageMap.
        /// </summary>
        /// <param name="name">The name to give to the generated ImageMap.</param>
        /// <returns>A string representing a client side ImageMap.</returns>
        public string GetHtmlMap(string name)
        {
            return this.getHtmlMap(name);
        }

        /// <summary>
        /// Creates a named 3D area at the given index.
        /// </summary>
        protected override void Insert(int i, string name)
        {
            List.Insert(i, new MapArea(name));
        }

        /// <summary>
        /// Renders an image at the control's size and disposes it at once. The image itself is
        /// never used. Width and height are truncated to int.
        /// </summary>
        protected override void RedrawChart()
        {
            C1.Win.VeldeRix.
                VeldeRix targetChart = _chart.WinChart as C1.Win.VeldeRix.VeldeRix;
            System.Drawing.Image img = null;
            if (targetChart != null)
            {
                img = targetChart.GetImage(
                    new System.Drawing.Size((int)_chart.Width.Value, (int)_chart.Height.Value));
            }
            if (img != null)
			{
				img.Dispose();
			}
        }

        /// <summary>
        /// Goes through Add so that addInternal runs for custom areas too.
        /// </summary>
        protected override C1.Web.MiviToBase.baseChartMapArea AddCustomMapArea(string name)
        {
            MapArea area = new MapArea();
            area.Name = name;
            Add(area);
            return area;
        }


	}
}
