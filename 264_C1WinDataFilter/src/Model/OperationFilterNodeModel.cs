/*
 * Leaf node of the filter tree holding one property name, operation and value, with each setter
 * going through SetField so changes raise PropertyChanged. It converts to a
 * FilterOperationExpression for applying the filter, and to an OperationExpression that
 * SetExpression can load back into a node.
 */
using C1.DataCollection;
using C1.DataFilter;
using System;

namespace C1.Win.DataFilter.Model
{
    internal class OperationFilterNodeModel : FilterNodeModel
    {
        #region Fields (3)

        private object _value;
        private string _propertyName;
        private FilterOperation _filterOperation;

        #endregion Fields

        #region Constructors (2)

        public OperationFilterNodeModel() : base(NodeType.Operation)
        {
        }

        public OperationFilterNodeModel(OperationExpression operationExpression)
            : this()
        {
            FilterOperation = operationExpression.FilterOperation;
            PropertyName = operationExpression.PropertyName;
            Value = operationExpression.Value;
        }

        #endregion Constructors

        #region Properties (3)

        public FilterOperation FilterOperation
        {
            get => _filterOperation;
            set => SetField(ref _filterOperation, value);
        }

        public string PropertyName
        {
            get => _propertyName;
            set => SetField(ref _propertyName, value);
        }

        public object Value
        {
            get => _value;
            set => SetField(ref _value, value);
        }

        #endregion Properties

        #region Methods (2)

        // Public Methods (2) 

        public override FilterExpression GetFilterExpression()
        {
            // A node with no property chosen produces no filter expression.
            if (string.IsNullOrEmpty(PropertyName))
            {
                return null;
            }

            var val = Value;

            // StringIn takes a list of strings: null becomes an empty array and a string is split
            // on commas with no trimming, so "a, b" gives "a" and " b"; other values pass through
            // unchanged.
            if (FilterOperation == FilterOperation.StringIn)
            {
                if (val == null)
                {
                    val = new string[0];
                }
                else if (val.GetType() == typeof(string))
                {
                    val = ((string)val).Split(',');
                }
            }

            return new FilterOperationExpression(PropertyName, FilterOperation, val);
        }

        /// <summary>
        /// Copies Value as stored, without the StringIn conversion, so a comma string stays a
        /// single string here.
        /// </summary>
        public override Expression GetExpression() => new OperationExpression
        {
            FilterOperation = FilterOperation,
            PropertyName = PropertyName,
            Value = Value
        };

        #endregion Methods
    }
}
