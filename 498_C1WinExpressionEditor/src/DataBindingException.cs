// The exception ExpressionEditorDataSource throws (under C1.Win, which it imports) when a data source or data
// member can't be bound. No part holds it; written from that caller.
using System;

namespace C1.Win
{
    /// <summary>The exception thrown when a data source or data member can't be bound.</summary>
    [Serializable]
    public class DataBindingException : Exception
    {
        /// <summary>Initializes a new instance with a message.</summary>
        public DataBindingException(string message)
            : base(message)
        {
        }
    }
}
