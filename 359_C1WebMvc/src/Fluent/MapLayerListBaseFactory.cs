using C1.Web.Mvc.Chart;
using System;
using System.Collections.Generic;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Helper class for creation of builders using <see cref="MapLayerBase{T}"/> instances, for use in a List model scenario.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <typeparam name="TOwner">The type of Map being configured.</typeparam>
    /// <typeparam name="TMapLayer">The type of MapLayer being configured.</typeparam>
    /// <seealso cref="C1.Web.Mvc.Fluent.BaseBuilder&lt;System.Collections.Generic.IList&lt;DorviRo.MapLayerBase&lt;T&gt;&gt;, C1.Web.Mvc.Fluent.MapLayerListFactory&lt;T, TOwner, TMapLayer&gt;&gt;" />
    public class MapLayerListBaseFactory<T, TOwner, TMapLayer> : BaseBuilder<IList<C1.Web.Mvc.MapLayerBase<T>>, MapLayerListFactory<T, TOwner, TMapLayer>> where TOwner : FlexMap<T> where TMapLayer : C1.Web.Mvc.MapLayerBase<T>
    {
        /// <summary>
        /// The owner is kept so that each new layer is constructed against the map it belongs to.
        /// </summary>
        private TOwner _owner;
        /// <summary>
        /// Initializes a new instance of the <see cref="MapLayerListBaseFactory{T, TOwner, TMapLayer}"/> class.
        /// </summary>
        /// <param name="list">List of objects.</param>
        /// <param name="owner">The owner.</param>
        public MapLayerListBaseFactory(IList<C1.Web.Mvc.MapLayerBase<T>> list, TOwner owner) : base(list) 
        {
            this._owner = owner;
        }

        /// <summary>
        /// Adds new map layer to the list within the Map.
        /// </summary>
        /// <param name="createControl">Function creating new MapLayer instance.</param>
        /// <param name="createBuilder">Function creating new MapLayer builder instance.</param>
        /// <returns>The builder of the added map layer.</returns>
        protected TBuilder Add<TControl, TBuilder>(Func<TOwner, TControl> createControl,
            Func<TControl, TBuilder> createBuilder) where TControl : C1.Web.Mvc.MapLayerBase<T> where TBuilder : MapLayerBaseBuilder<T, TControl, TBuilder>
        {
            // The layer is built from the owner first, then added, and only then wrapped in a
            // builder, so it is already in the list while the caller configures it.
            TControl layer = createControl(this._owner);
            ((ICollection<C1.Web.Mvc.MapLayerBase<T>>)this.Object).Add((C1.Web.Mvc.MapLayerBase<T>)layer);
            TBuilder ret = createBuilder(layer);
            return ret;
        }
    }
}
