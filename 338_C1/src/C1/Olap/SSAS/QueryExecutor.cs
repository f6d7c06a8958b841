/*
 * Runs MDX text on the engine's ADOMD connection and returns a data reader, a cell set, or
 * nothing. Each public method passes a delegate to ExecuteCommand, which builds the command and
 * runs it while holding the engine's SyncRoot lock, so commands on the shared connection run one
 * at a time.
 */
using System;
using System.Data;

using Microsoft.AnalysisServices.AdomdClient;

namespace C1.Olap.SSAS
{
    internal static class QueryExecutor
    {
        delegate object CommandDelegate(AdomdCommand command);

        public static IDataReader GetDataReader(C1OlapEngine engine, string query)
        {
            return (IDataReader)ExecuteCommand(engine, query, delegate(AdomdCommand command)
            {
                return command.ExecuteReader();
            });
        }

        public static CellSet GetCellSet(C1OlapEngine engine, string query)
        {
            return (CellSet)ExecuteCommand(engine, query, delegate(AdomdCommand command)
            {
                return command.ExecuteCellSet();
            });
        }

        public static void Execute(C1OlapEngine engine, string query)
        {
            ExecuteCommand(engine, query, delegate(AdomdCommand command)
            {
                command.Execute();
                return null;
            });
        }

        private static object ExecuteCommand(C1OlapEngine engine, string query, CommandDelegate executor)
        {
            // Empty text is rejected the same way as null, with ArgumentNullException.
            if (string.IsNullOrEmpty(query))
            {
                throw new ArgumentNullException("query");
            }

            AdomdCommand command = new AdomdCommand();
            command.CommandText = query;
            command.Connection = engine._connection;

            object sync = engine.SyncRoot;

            // The lock covers only the execute call; a returned reader or cell set is read after
            // it has been released.
            System.Threading.Monitor.Enter(sync);
            try
            {
                return executor(command);
            }
            finally
            {
                System.Threading.Monitor.Exit(sync);
            }
        }
    }
}
