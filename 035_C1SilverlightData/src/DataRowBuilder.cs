namespace C1.Silverlight.Data
{
    /// <summary>
    /// Provides a way for a <see cref="IChangeTrackingProvider"/> to create a 
    /// <see cref="DataRow"/>. The only use of a <see cref="DataRowBuilder" />
    /// object is that it could be passed into the constructor of your custom <see cref="DataRow"/>,
    /// which is created automatically when your <see cref="IChangeTrackingProvider"/> raises
    /// the <see cref="DataTable.ItemCreate"/> event.
    /// </summary>

    public class DataRowBuilder
    {
        internal readonly DataTable _table;

        /// <summary>
        /// Columns and rows get their owning table from here; the builder only carries that
        /// reference into a row constructor.
        /// </summary>
        internal DataRowBuilder(DataTable table)
        {
            _table = table;
        }
    }
}
