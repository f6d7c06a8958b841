using System;
using System.Data;
using Microsoft.AnalysisServices.AdomdClient;

namespace C1.FlexPivot.SSAS {

    /// <summary>
    /// Provides simplfied methods for executing MDX commands.
    /// </summary>
    static class MdxCommand {

        /// <summary>
        /// Lets each public method pick the AdomdCommand call while sharing the setup and locking
        /// in Execute.
        /// </summary>
        private delegate object ExecuteDelegate(AdomdCommand command);

        /// <summary>
        /// Executes an MDX statement that returns a result set and returns that result set.
        /// </summary>
        /// <param name="provider">
        /// The provider
        /// </param>
        /// <param name="query">
        /// The query to use for the command.
        /// </param>
        /// <returns>
        /// A <see cref="System.Data.IDataReader"/> object that can be used to traverse the result set in a flat, row-based fashion.
        /// </returns>
        public static IDataReader ExecuteReader(C1FlexPivotEngine provider, string query) {
            return (IDataReader)Execute(provider, query,
                (command) => command.ExecuteReader());
        }

        /// <summary>
        /// Executes an MDX statement that returns a multidimensional result set.
        /// </summary>
        /// <param name="provider">
        /// The provider
        /// </param>
        /// <param name="query">
        /// The query to use for the command.
        /// </param>
        /// <returns>
        /// A <see cref="Microsoft.AnalysisServices.AdomdClient.CellSet"/> object that contains the results of the statement.
        /// </returns>
        public static CellSet ExecuteCellSet(C1FlexPivotEngine provider, string query) {
            return (CellSet)Execute(provider, query,
                 (command) => command.ExecuteCellSet());
        }

        /// <summary>
        /// Executes an MDX statement.
        /// </summary>
        /// <param name="provider">
        /// The provider
        /// </param>
        /// <param name="query">
        /// The query to use for the command.
        /// </param>
        public static void ExecuteStatement(C1FlexPivotEngine provider, string query) {
            Execute(provider, query, (command) => {
                command.Execute();
                return null;
            });
        }

        /// <summary>
        /// Every public entry point funnels through here so that all commands share one connection
        /// and one lock.
        /// </summary>
        private static object Execute(C1FlexPivotEngine provider, string query, ExecuteDelegate execute) {
			// An empty query is rejected along with null, before any command object is created.
			if (string.IsNullOrEmpty(query)) {
				throw new ArgumentNullException("query");
			}

			var command = new AdomdCommand();
			command.CommandText = query;
			command.Connection = provider._connection;
			// The command is built outside the lock, but it runs inside it, so two threads never
			// use the shared connection at the same time.
			lock (provider.SyncRoot) {
				// For ExecuteReader the lock is released once the reader is returned, so reading
				// rows from it happens outside the lock.
				return execute(command);
			}
		}
    }
}
