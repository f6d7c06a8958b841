/*
 * Holds the state shared while a template is written: the workbook, its first sheet, the record
 * list, the stack of data contexts and the next row index to write. The constructor pushes a table
 * context over all records. Detail pushes a row context for each template row and pops it after
 * that row is written. CurrentDataContext always points at the context that expressions are run
 * against.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using C1.ZenraFen;
using C1.DataBoundExcel.DataContext;

namespace C1.DataBoundExcel.Template
{
    internal class ApplyContext
    {
        public ApplyContext(C1XLBook workbook, IEnumerable data, IEnumerable<DataColumnInfo> columnInfos)
        {
            Workbook = workbook;
            CurrentSheet = workbook.Sheets[0];
            // Cast throws on null data; the records are copied once and shared with the root table
            // context.
            var dataSource = data.Cast<object>().ToList().AsReadOnly();
            DataSource = dataSource;
            DataSourceCount = dataSource.Count;
            PushTableDataContext(dataSource, columnInfos);
        }

        public C1XLBook Workbook { get; private set; }

        public IEnumerable DataSource { get; private set; }

        public int DataSourceCount { get; private set; }

        public BaseDataContext CurrentDataContext { get; private set; }

        public BaseDataContext PushTableDataContext(IEnumerable data, IEnumerable<DataColumnInfo> columnInfos)
        {
            var tableDataContext = new TableDataContext(data, columnInfos);
            PushDataContext(tableDataContext);

            return tableDataContext;
        }

        public BaseDataContext PusRowDataContext(object data, TableDataContext parent = null)
        {
            // Without a parent the top of the stack is used; if that isn't a TableDataContext the
            // parent is null, and on an empty stack Peek throws.
            var rowDataContext = new RowDataContext(data, parent ?? DataContexts.Peek() as TableDataContext);
            PushDataContext(rowDataContext);

            return rowDataContext;
        }

        public void PushDataContext(BaseDataContext dataContext)
        {
            DataContexts.Push(dataContext);
            // CurrentDataContext follows the top of the stack; a pop moves it back to the context below.
            CurrentDataContext = dataContext;
        }

        public BaseDataContext PeekDataContext()
        {
            return DataContexts.Peek();
        }

        public BaseDataContext PopDataContext()
        {
            var popped = DataContexts.Pop();
            // Popping the last context leaves CurrentDataContext on the popped one.
            if (DataContexts.Count > 0)
                CurrentDataContext = DataContexts.Peek();
            return popped;
        }

        private readonly Stack<BaseDataContext> _dataContexts = new Stack<BaseDataContext>();
        public Stack<BaseDataContext> DataContexts { get { return _dataContexts; } }

        public XLSheet CurrentSheet { get; private set; }

        /// <summary>
        /// Starts at 0 and is advanced by Section.ApplyRow after each written row.
        /// </summary>
        public int CurrentRowIndex { get; set; }

        public XLRow CurrentRow { get; set; }
    }
}
