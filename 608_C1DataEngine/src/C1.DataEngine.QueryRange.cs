/*
 * Names one or more columns with a start and end bound for each; QueryImpl.CreateRange turns these
 * bounds into a row range over the columns' index.
 */
namespace C1.DataEngine
{
    // Class used to represent a range to filter on.
    internal partial class QueryRange
    {
        /// <summary>
        /// The single-column form wraps each argument in a one-element array.
        /// </summary>
        public QueryRange(string column, object start, object end)
        {
            this.Columns = new string[] { column };
            this.Start = new object[] { start };
            this.End = new object[] { end };
        }

        public QueryRange(string[] columns, object[] start, object[] end)
        {
            this.Columns = columns;
            this.Start = start;
            this.End = end;
        }
    }

}
