using C1.Web.Mvc.Chart;
using System.Collections.Generic;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Represents the A helper class to create various map layers.
    /// </summary>
    public class MapLayerListFactory<T, TOwner, TMapLayer> : MapLayerListBaseFactory<T, TOwner, TMapLayer> where TOwner : FlexMap<T> where TMapLayer : C1.Web.Mvc.MapLayerBase<T>
    {
        /// <summary>
        /// This field shadows the base class's private copy; both hold the same owner.
        /// </summary>
        private TOwner _owner;

        /// <summary>
        /// Initializes a new instance of the <see cref="MapLayerListFactory{T, TOwner, TMapLayer}"/> class.
        /// </summary>
        /// <param name="list">The list.</param>
        /// <param name="owner">The owner.</param>
        public MapLayerListFactory(IList<C1.Web.Mvc.MapLayerBase<T>> list, TOwner owner) : base(list, owner)
        {
            this._owner = owner;
        }

        /// <summary>
        /// Adds a <see cref="GeoGridLayerBuilder{T}" />.
        /// </summary>
        /// <returns>The <see cref="GeoGridLayerBuilder{T}" />.</returns>
        public GeoGridLayerBuilder<T> AddGeoGridLayer()
        {
            // The lambda parameter receives the owner that the base Add method passes in, not this
            // class's field.
            GeoGridLayerBuilder<T> ret = Add<C1.Web.Mvc.GeoGridLayer<T>, GeoGridLayerBuilder<T>>((TOwner _owner) => new C1.Web.Mvc.GeoGridLayer<T>(_owner), (C1.Web.Mvc.GeoGridLayer<T> item) => new GeoGridLayerBuilder<T>(item));
            return ret;
        }

        /// <summary>
        /// Adds a <see cref="GeoMapLayerBuilder{T}" />.
        /// </summary>
        /// <returns>The <see cref="GeoMapLayerBuilder{T}" />.</returns>
        public GeoMapLayerBuilder<T> AddGeoMapLayer()
        {
            GeoMapLayerBuilder<T> ret = Add<C1.Web.Mvc.GeoMapLayer<T>, GeoMapLayerBuilder<T>>((TOwner _owner) => new C1.Web.Mvc.GeoMapLayer<T>(_owner), (C1.Web.Mvc.GeoMapLayer<T> item) => new GeoMapLayerBuilder<T>(item));
            return ret;
        }

        /// <summary>
        /// Adds a <see cref="ScatterMapLayerBuilder{T}" />.
        /// </summary>
        /// <returns>The <see cref="ScatterMapLayerBuilder{T}" />.</returns>
        public ScatterMapLayerBuilder<T> AddScatterMapLayer() 
        {
            ScatterMapLayerBuilder<T> ret = Add<C1.Web.Mvc.ScatterMapLayer<T>, ScatterMapLayerBuilder<T>>((TOwner _owner) => new C1.Web.Mvc.ScatterMapLayer<T>(_owner), (C1.Web.Mvc.ScatterMapLayer<T> item) => new ScatterMapLayerBuilder<T>(item));
            return ret;
        }
    }
}
