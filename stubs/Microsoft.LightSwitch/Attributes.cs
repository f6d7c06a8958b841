// Stand-in for the LightSwitch model's attributes (Microsoft.LightSwitch.Model): the attributes that the model
// hangs on an entity property (such as the money type's @MoneyProperties) and their stored form
// (Microsoft.LightSwitch.Model.Storage.Attribute with its named property values), as the FlexGrid's money
// formatting reads them. Written from the callers; a stand-in property definition that carries attributes
// implements IAttributedItem, any other has none.
using System;
using System.Collections.Generic;

namespace Microsoft.LightSwitch.Model
{
    public interface IAttributeClass : IModelItem
    {
    }

    public interface IAttribute
    {
        IAttributeClass Class { get; }
    }

    public interface IAttributedItem
    {
        IEnumerable<IAttribute> Attributes { get; }
    }

    public static class ModelItemAttributes
    {
        extension(IEntityPropertyDefinition definition)
        {
            public IEnumerable<IAttribute> Attributes
            {
                get
                {
                    IAttributedItem item = definition as IAttributedItem;
                    return item != null ? item.Attributes : new IAttribute[0];
                }
            }
        }
    }
}

namespace Microsoft.LightSwitch.Model.Storage
{
    public class Attribute : IAttribute
    {
        private readonly List<Property> properties = new List<Property>();

        public IAttributeClass Class { get; set; }

        public IList<Property> Properties
        {
            get { return properties; }
        }
    }

    public class Property
    {
        public string Name { get; set; }
        public string Value { get; set; }
    }
}
