namespace C1.Web.Mvc
{
    using C1.Web.Mvc.Serialization;
    using C1.JsonNet;
    using C1.JsonNet.Converters;

    /// <summary>
    /// Represents how to divide data items into groups according to named property value.
    /// </summary>
    public class PropertyGroupDescription : GroupDescription
    {
        private void Initialize()
        {
        }

        /// <summary>
        /// Gets or sets the property name. 
        /// </summary>
        public string PropertyName { get; set; }

        /// <summary>
        /// Gets or sets the converter client to compute a new underlying data value when data item group changed.
        /// </summary>
        [Json("converter")]
        [JsonConverter(typeof(FunctionConverter))]
        public string ClientConverter { get; set; }

        /// <summary>
        /// Gets the client class name.
        /// </summary>
        public override string ClientClass 
        { 
            get
            {
                // Full client class name the serializer uses to build the matching client object.
                return "wijmo.collections.PropertyGroupDescription";
            } 
        }
    }
}
