using System;
using System.Xml.Serialization;
using C1.DataCollection;

namespace C1.WPF.DataFilter
{
    /// <summary>
    /// Provides operation <see cref="Expression"/> class to represent a relational, string or list operation.
    /// </summary>
	[System.Serializable]
	[XmlInclude(typeof(DBNull))]
	
    public class OperationExpression : Expression
    {
    	#region - Fields
    	private string _propertyName;
    	private object _value;
    	private FilterOperation _operation;
    	#endregion
    
    	#region ** Properties
        /// <summary>
        /// Gets or sets the property name.
        /// </summary>
        public string PropertyName
        {
            get { return _propertyName; }
            set
            {
                this.SetField(ref _propertyName, value, nameof(PropertyName));
            }
        }
		/// <summary>
		/// The XmlElement attributes list the runtime types Value may hold when serialized. A value
		/// of any other type cannot be written by XmlSerializer.
		/// </summary>
		[XmlElement(typeof(string))]
		[XmlElement(typeof(object))]
		[XmlElement(typeof(double))]
		[XmlElement(typeof(float))]
		[XmlElement(typeof(System.Collections.Generic.List<string>))]
		[XmlElement(typeof(DateTime))]
        /// <summary>
        /// Gets or sets the value for right operand.
        /// </summary>
        public object Value
        {
            get { return _value; }
            set
            {
                this.SetField(ref _value, value, nameof(Value));
            }
        }

        /// <summary>
        /// Gets or sets the type of comparison or set operation.
        /// </summary>
        public FilterOperation FilterOperation
        {
            get { return _operation; }
            set
            {
                this.SetField(ref _operation, value, nameof(FilterOperation));
            }
        }
		#endregion

		#region ** Protected method

        /// <summary>
        /// Gets the encapsulated <see cref="C1.DataCollection.FilterExpression"/> object.
        /// </summary>
        /// <returns>
        /// The encapsulated <see cref="C1.DataCollection.FilterExpression"/> object.
        /// </returns>
        protected override C1.DataCollection.FilterExpression GetFilterExpression()
        {
            // PropertyName, FilterOperation and Value are passed through unchanged; DataCollection
            // evaluates the comparison.
            return new C1.DataCollection.FilterOperationExpression(this.PropertyName,
                this.FilterOperation, this.Value);
        }
		#endregion
    }
}
