using C1.JsonNet.Converters;
using C1.JsonNet;

namespace C1.Web.Mvc
{
	/// <summary>
	/// GeoMapLayer is an extra map layer which provides vector based features, with optional labels. The features may be points, lines or polygons.
	/// </summary>
	public class GeoMapLayer<T> : ExtraMapLayer<T>
	{
        #region ** ctor
        /// <summary>
        /// Initializes a new instance of the <see cref="GeoMapLayer{T}"/> class.
        /// </summary>
        /// <param name="owner">The <see cref="FlexMap{T}"/> contains this GeoMapLayer instance.</param>
        public GeoMapLayer(FlexMap<T> owner)
			: base(owner)
		{
			Initialize();
		}

        #region ** object model

        /// <summary>
        /// Gets the extra map layer type name.
        /// </summary>
        public override string ExtraMapLayerTypeName
        {
            get
            {
                // Returns a fixed type name. SymbolSize is 0 unless it is set.
                return "GeoMapLayer";
            }
        }

        #endregion
        #endregion ** ctor

        internal GeoMapLayer()
		{
			Initialize();
		}

        void Initialize()
		{
		}
        
        /// <summary>
        /// Gets or sets a function that takes a data item and returns an HTML string that the map layer associated
        /// with.
        /// </summary>
        [JsonConverter(typeof(FunctionConverter))]
        public string ItemFormatter { get; set; }
		/// <summary>
		/// Gets or sets the default size of the symbol in pixels.
		/// </summary>
		public int SymbolSize { get; set; }
	}
}
