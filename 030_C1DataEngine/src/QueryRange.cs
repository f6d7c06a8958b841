/*
 * Holds the bounds of a query range: column names with Start and End values paired by position.
 */
namespace C1.DataEngine
{
	internal class QueryRange
	{
		public QueryRange(string column, object start, object end)
		{
			// A single column is wrapped in one-element arrays.
			this.Columns = new string[] { column };
			this.Start = new object[] { start };
			this.End = new object[] { end };
		}

		public QueryRange(string[] columns, object[] start, object[] end)
		{
			Columns = columns;
			this.Start = start;
			this.End = end;
		}

		public string[] Columns { get; private set; }

		public object[] Start { get; private set; }

		public object[] End { get; private set; }
	}
}
