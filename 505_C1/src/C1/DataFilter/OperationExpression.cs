/*
 * Leaf expression that compares one named property with a value by the given operation. DBNull is
 * registered with XmlSerializer so Value can round-trip as a database null.
 */
using System;
using System.Xml.Serialization;

namespace C1.DataFilter
{
    [Serializable]
    [XmlInclude(typeof(DBNull))]
    public class OperationExpression : Expression
    {
        public string PropertyName { get; set;}

        public object Value { get; set;}

        public C1.DataCollection.FilterOperation FilterOperation { get; set;}

        protected override C1.DataCollection.FilterExpression GetFilterExpression()
        {
            return new C1.DataCollection.FilterOperationExpression(PropertyName, FilterOperation, Value);                       
        }
    }
}
