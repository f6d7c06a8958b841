using System.ComponentModel;
using Microsoft.AspNetCore.Mvc.Rendering;
using C1.Web.Mvc.Chart;
using C1.JsonNet.Converters;
using C1.JsonNet;

namespace C1.Web.Mvc
{
	/// <summary>
	/// Represents a class that provides common properties for map layers.
	/// </summary>
	public class MapLayerBase<T>
    {
		#region ctor
		/// <summary>
        /// Initializes a new instance of the <see cref="MapLayerBase{T}"/> class.
		/// </summary>
        /// <param name="owner">The <see cref="FlexMap{T}"/> contains this map layer instance.</param>
        public MapLayerBase(FlexMap<T> owner) 
		{
			_owner = owner;
			Initialize();
		}
		#endregion ctor

		#region ** object & model
		internal FlexMap<T> _owner;

		SVGStyle _style;
        ColorScale _colorScale;
        IHtmlHelper _helper;

        SVGStyle _GetStyle()
		{
			return _style ?? (_style = new SVGStyle());
		}

		void _SetStyle(SVGStyle style)
		{
			_style = style;
		}

		bool _ShouldSerializeStyle()
		{
			return !Style.IsDefault;
		}

        ColorScale _GetColorScale()
        {
            if (_colorScale == null)
            {
                // A layer built from the owner has a null _helper, so its ColorScale is created
                // without a helper.
                _colorScale = new ColorScale(_helper);
            };
            return _colorScale;
        }

        void _SetColorScale(ColorScale value)
        {
            _colorScale = value;
        }

        bool _ShouldSerializeColorScale()
        {
            // The ColorScale getter creates an instance on demand, so the null test only matters
            // after null has been assigned. A scale without a Binding is never serialized.
            return this.ColorScale != null && !string.IsNullOrEmpty(this.ColorScale.Binding);
        }
		#endregion

		#region ** ctor
        /// <summary>
        /// Initializes a new instance of the <see cref="MapLayerBase{T}"/> class.
        /// </summary>
        /// <param name="helper">The <see cref="IHtmlHelper"/> helper.</param>
        public MapLayerBase(IHtmlHelper helper)
        {
            // This constructor leaves _owner null.
            Initialize();
            _helper = helper;
        }
        #endregion

        internal MapLayerBase()
		{
			Initialize();
		}

		void Initialize()
		{
		}

		#region ** public properties
        
        /// <summary>
        /// Gets or sets the SVG style attribute values for the layer.
        /// </summary>
        public SVGStyle Style
        {
            get { return _GetStyle(); }
            // The setter is internal, so outside code changes the existing SVGStyle instead of
            // replacing it.
            internal set { _SetStyle(value); }
        }
		/// <summary>
		/// Gets or sets a URL or the actual data that the shapes in this map layer associated with.
		/// </summary>
		public string ItemsSource { get; set; }
		/// <summary>
		/// Gets or sets a resource URL for acquiring a list of shapes.
		/// </summary>
		public string Url { get; set; }
		/// <summary>
		/// Gets or sets the ClientScript dynamically control how shapes are painted in the map.
		/// </summary>
		public ColorScale ColorScale
        {
            get { return _GetColorScale(); }
            set { _SetColorScale(value); }
        }
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeColorScale()
        {
            return _ShouldSerializeColorScale();
        }
		/// <summary>
		/// Gets or sets a client-side script function that is executed on the client when the ItemsSource has changed.
		/// </summary>
		public string OnClientItemsSourceChanged { get; set; }
		#endregion ** public properties
	}
}
