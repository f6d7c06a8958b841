/*
 * Describes a chart annotation layer for the client script: the client object gets the target
 * chart's client reference and the JSON-serialized annotation list as constructor arguments.
 * Client initialize is turned off, so the annotations reach the client only through those
 * arguments.
 */
using C1.Web.Mvc.Chart;
using C1.Web.Mvc.WebResources;
using System.Collections.Generic;

namespace C1.Web.Mvc
{
    using ChartExDefinitions = C1.Web.Mvc.WebResources.ChartExDefinitions;

    [Scripts(typeof(ChartExDefinitions.Annotation))]
    public class AnnotationLayer<T> : Extender
    {
        private IList<AnnotationBase> _items;

        internal override string ClientSubModule
        {
            get
            {
                return "chart.annotation.";
            }
        }

        internal override bool UseClientInitialize
        {
            get
            {
                return false;
            }
        }

        internal override string ClientConstructorArgs
        {
            get
            {
                // The items are serialized when this property is read, so annotations added to
                // Items after construction are included.
                return GetTargetInstance() + "," + SerializeItems();
            }
        }

        string SerializeItems()
        {
            return Serialization.JsonConvertHelper.Serialize(Items, true, true, true, true);
        }

        /// <summary>
        /// Creates a new instance of AnnotationLayer.
        /// </summary>
        /// <param name="target">The FlexChart to which the AnnotationLayer will be added.</param>
        public AnnotationLayer(FlexChartCore<T> target) : base(target)
        {
            Initialize();
        }
        
        private IList<AnnotationBase> _GetItems()
        {
            // The list is created on first access and then reused, so Items never returns null and
            // always returns the same list.
            return _items ?? (_items = new List<AnnotationBase>());
        }

        private void Initialize()
        {
        }

        /// <summary>
        /// Gets the annotation collection.
        /// </summary>
        public IList<AnnotationBase> Items
        {
            get
            {
                return _GetItems();
            }
        }
    }
}
