namespace C1.Web.Mvc
{
	/// <summary>
	/// GeoGridLayer is an extra map layer which provides grid lines. By default GeoGridLayer does not have any data
	/// bound to it, thus is invisible. If you set its ColorScale property, then the grids will be visible.
	/// </summary>
	public class GeoGridLayer<T> : ExtraMapLayer<T>
	{
		#region ** ctor
		/// <summary>
        /// Initializes a new instance of the <see cref="GeoGridLayer{T}"/> class.
		/// </summary>
		/// <param name="owner">The FlexMap which contains this GeoGridLayer instance.</param>
        public GeoGridLayer(FlexMap<T> owner) : base(owner)
		{
			Initialize();
		}

        /// <summary>
        /// Gets the extra map layer type name.
        /// </summary>
        public override string ExtraMapLayerTypeName
        {
            get
            {
                // Returns a fixed type name, which is not serialized.
                return "GeoGridLayer";
            }
        }
		#endregion

		internal GeoGridLayer()
		{
			Initialize();
		}

		void Initialize()
		{
		}
	}
}
