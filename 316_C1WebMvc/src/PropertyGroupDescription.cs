using System;
using C1.Web.Mvc;
using C1.JsonNet;
using C1.Web.Mvc.Serialization;
#if MODEL
using System.ComponentModel;
using C1.Web.Mvc.Services.Design;
#endif

namespace C1.Web.Mvc
{
    /// <summary>
    /// Specifies a description for grouping data based on a property of the data items.
    /// </summary>
    public class PropertyGroupDescription : GroupDescription
    {

        void Initialize()
        {
        }

        /// <summary>
        /// This property takes a String that is the name of the property to which to apply the grouping. 
        /// If this property is empty, the items in the collection are directly wrapped in a CollectionViewGroup, 
        /// resulting in one level of grouping.
        /// </summary>
        public string PropertyName { get; set; }

        /// <summary>
        /// Specifies the javaScript function used to convert the property value to the grouping criterion.
        /// </summary>
        [C1Ignore]
        [C1.JsonNet.Json("converter")]
        public string ClientConverter { get; set; }
    }
}
