using C1.JsonNet.Converters;
using C1.JsonNet;

namespace C1.Web.Mvc
{
	/// <summary>
	/// ScatterMapLayer is an extra map layer that contains scatter data item. The ItemsSource is an array of 
    /// arrays of numbers. The first two number items in the array are the longitude and latitude of the item. 
    /// The third number item is the data used to dynamically scale the symbol (required for variable size symbol type,optional for fixed size symbol type). The forth number item is the data used to generate the color of the symbol (optional). 
    /// If you do not specify the color scale functions, the shapes will be displayed with a uniform color.
	/// </summary>
	public class ScatterMapLayer<T> : ExtraMapLayer<T>
	{
		#region ** ctor
		/// <summary>
        /// Initializes a new instance of the <see cref="ScatterMapLayer{T}"/> class.
		/// </summary>
		/// <param name="owner">The <see cref="FlexMap{T}"/> which contains this ScatterMapLayer instance.</param>
        public ScatterMapLayer(FlexMap<T> owner)
			: base(owner)
		{
			Initialize();
		}
		#endregion ** ctor

		#region ** object model
		/// <summary>
		/// Gets the extra map layer type name.
		/// </summary>
		public override string ExtraMapLayerTypeName
		{
			get
			{
				// Returns a fixed type name. All three symbol sizes are 0 unless they are set.
				return "ScatterMapLayer";
			}
		}
		#endregion ** object model

		internal ScatterMapLayer()
		{
			Initialize();
		}

		void Initialize()
		{
		}

		/// <summary>
		/// Gets or sets the default size of the marker symbols in the map.
		/// </summary>
		public int SymbolSize { get; set; }

		/// <summary>
		/// Gets or sets the minimum size of the marker symbols in the map.
		/// </summary>
		public int SymbolMinSize { get; set; }

		/// <summary>
		/// Gets or sets the maximun size of the maker symbols in the map.
		/// </summary>
		public int SymbolMaxSize { get; set; }

		/// <summary>
		/// Gets or sets the name of data field which stores the data that are used to dynamically calculate the symbol
		/// size of the marker symbols.
		/// </summary>
		public string Binding { get; set; }


    }
}
