using System.Collections.Generic;

namespace C1.DataEngine
{
	/// <summary>
	/// This class provides access to C# Objects.
	/// </summary>
	/// <typeparam name="T">A structure type.</typeparam>
	public class ObjectConnector<T>: Connector
	{
		/// <param name="workspace">The workspace where data will be loaded.</param>
		/// <param name="data">Gets the object that represents the data collection.</param>
		public ObjectConnector(Workspace workspace, IEnumerable<T> data)
		{
			this.workspace = workspace;
			// The reader is created once and shared by every load call, so a second call continues
			// from where the previous one stopped instead of re-reading the collection.
			reader = new ObjectDataReader<T>(data);
		}

		/// <summary>
		/// Appends rows of an object to a table.
		/// It uses the underlying IDataReader to read rows.
		/// </summary>
		/// <param name="tableName">Name of the table where the data will be added, excluding the color code suffix (@color).</param>
		/// <param name="count">The number of rows to read. 0 reads all available rows.</param>
		/// <returns>The number of rows read.</returns>
		public override long AppendData(string tableName, long count = 0)
		{
			return AppendData(workspace, reader, tableName, count);
		}

		/// <summary>
		/// GetTable and AppendTable read from that same reader, so mixing them with AppendData
		/// consumes one stream of objects.
		/// </summary>
		internal override TableImpl GetTable(string tableName, long count = 0)
		{
			return GetTable(workspace, reader, tableName, count);
		}

		internal override long AppendTable(TableImpl table, long count = 0)
		{
			return AppendTable(reader, table, count);
		}
	}
}
