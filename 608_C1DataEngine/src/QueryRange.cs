/*
 * Holds the column names of a range query with their matching start and end bounds; the
 * single-column constructor wraps each one in a one-element array.
 */
namespace C1.DataEngine
{
    partial class QueryRange
    {
        public QueryRange(string column, object start, object end)
        {
            Columns = new string[] { column };
            Start = new object[] { start };
            End = new object[] { end };
        }

        public QueryRange(string[] columns, object[] start, object[] end)
        {
            this.Columns = columns;
            Start = start;
            End = end;
        }
    }
}
