using System.ComponentModel;
using C1.Web.Mvc.Chart;
using C1.JsonNet;

namespace C1.Web.Mvc
{
	/// <summary>
	/// Represents a base class for GeoGridLayer, GeoMapLayer and ScatterMapLayer. An extra map layer can contain different additional elements on top of the base map, such as: geo grid, data item shape, symbol.
	/// </summary>
	public abstract class ExtraMapLayer<T> : MapLayerBase<T>
	{
		#region ** ctor
		/// <summary>
		/// Initializes a new instance of the ExtraMapLayer class.
		/// </summary>
		/// <param name="owner">The <see cref="FlexMap{T}"/> which contains this instance.</param>
		protected ExtraMapLayer(FlexMap<T> owner) : base(owner)
		{
            Initialize();
		}

        #endregion

        string _GetExtraMapLayerTypeName()
		{
			// The base class reports an empty name. Each concrete layer overrides it, and the name
			// is never serialized.
			return "";
		}

		internal ExtraMapLayer() 
		{
			Initialize();
		}

		void Initialize()
		{
		}
        #region ** object model

        /// <summary>
        /// Gets the extra map layer type name.
        /// </summary>
		[Json(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual string ExtraMapLayerTypeName
        {
            get { return _GetExtraMapLayerTypeName(); }
        }
		#endregion ** object model
	}
}
