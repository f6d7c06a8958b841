using System.ComponentModel;
using C1.Data.SchemaObjects;

namespace C1.Data.Design
{
    /// <summary>
    /// An interface representing a table within a schema.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IExpressTable
    {
        /// <summary>
        /// A connection string to access the data for this table.
        /// </summary>
        string InternalConnectionString { get; }

        /// <summary>
        /// ConnectionType of this table
        /// </summary>
        ConnectionTypeEnum ConnectionType { get; }

        /// <summary>
        /// CommandType of this table
        /// </summary>
        CommandTypeEnum CommandType { get; }

    }
}
