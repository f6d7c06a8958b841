using System.Collections.Generic;
using System.ComponentModel;
using C1.JsonNet;
using C1.Web.Mvc.Serialization;
using C1.Web.Mvc.WebResources;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace C1.Web.Mvc
{
    /// <summary>
    /// A FlexMap chart represents an interactive map.
    /// </summary>
    public class FlexMap<T> : FlexChartBase<T>, IAnimatable
    {
        /// <summary>
        /// The layers list is created on first access and kept after that.
        /// </summary>
        private List<MapLayerBase<T>> _layers;

        internal override string ClientSubModule
        {
            get
            {
                return "chart.map.";
            }
        }

        private IList<MapLayerBase<T>> _GetLayers()
        {
            return _layers ?? (_layers = new List<MapLayerBase<T>>());
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="FlexMap"/> class.
        /// </summary>
        /// <param name="helper">The <see cref="IHtmlHelper"/> instance this method extends.</param>
        /// <param name="selector">CSS selector string that defines the part of the document that the control will wrap.</param>
        public FlexMap(IHtmlHelper helper, string selector = null) : base(helper, selector)
        {
          Initialize();
        }

        private void Initialize()
        {
            // A zoom of 1 is the default map scale and matches the DefaultValue attribute.
            Zoom = 1;
        }

        /// <summary>
        /// Gets the map layers collection.
        /// </summary>
        public IList<MapLayerBase<T>> Layers
        {
            get
            {
                return _GetLayers();
            }
        }

        /// <summary>
        /// Gets or sets the zoom factor to set map scale.
        /// </summary>
        [DefaultValue(1)]
        public float Zoom { get; set; }

        /// <summary>
        /// Gets or sets the center geo coordinates of the map.
        /// </summary>
        public DataPoint Center { get; set; }
    }
}
