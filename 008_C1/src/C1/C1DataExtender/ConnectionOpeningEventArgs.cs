/*
 * Event data carrying a DbConnection, set once through an internal constructor and exposed
 * read-only. Handlers receive the connection object itself.
 */
using System;
using System.Data.Common;

namespace C1.C1DataExtender
{
    public class ConnectionOpeningEventArgs : EventArgs
    {
        private readonly DbConnection _connection;

        internal ConnectionOpeningEventArgs(DbConnection connection)
        {
            _connection = connection;
        }

        public DbConnection Connection
        {
            get { return this._connection; }
        }
    }
}
