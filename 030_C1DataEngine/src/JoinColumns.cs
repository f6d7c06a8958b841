/*
 * Stores the outer and inner column collections that the Columns == operator pairs for a join.
 */
namespace C1.DataEngine
{
    class JoinColumns
    {
        private Columns _outerCols;
        private Columns _innerCols;

        internal JoinColumns(Columns outerCols, Columns innerCols)
        {
            _outerCols = outerCols;
            _innerCols = innerCols;
        }
    }
}
