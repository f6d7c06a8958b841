using System.Reflection;
#if WINDOWS_UWP
using Windows.UI.Xaml;
using 窗体=Windows.UI.Xaml;
using 窗体应用程序 = Windows.UI.Xaml.Application;
using 窗体元素 = Windows.UI.Xaml.FrameworkElement;
namespace C1.UWP.Grid
#else
using System.Windows;
using 窗体元素 = System.Windows.FrameworkElement;
namespace C1.WPF.Grid
#endif
{
#if WINDOWS_UWP
    #region CancelEventArgs
    /// <summary>
    /// 可取消事件的数据
    /// </summary>
    public class CancelEventArgs : System.EventArgs
    {
        private bool _cancel;

        /// <summary>
        /// 初始化<see cref="CancelEventArgs"/>的新实例
        /// </summary>
        /// <param name="cancellable">事件是否可以取消</param>
        public CancelEventArgs(bool cancellable)
        {
            // Fixed at construction; Cancel depends on it, so it has no public setter.
            Cancellable = cancellable;
        }

        /// <summary>
        /// 获取事件是否可以取消
        /// </summary>
        public bool Cancellable { get; private set; }

        /// <summary>
        /// 获取或设置是否取消事件，仅当事件可以取消时才生效
        /// </summary>
        public bool Cancel
        {
            get { return _cancel; }
            set
            {
                // Writes are silently ignored when the event cannot be cancelled, so Cancel stays
                // false and handlers cannot veto it.
                if (Cancellable)
                {
                    _cancel = value;
                }
            }
        }
    }
    #endregion CancelEventArgs
#endif

    #region GridAutoGeneratingColumnEventArgs
    /// <summary>
    /// <see cref="GridAutoGeneratingColumnEventArgs"/>的数据
    /// </summary>
    public class GridAutoGeneratingColumnEventArgs : CancelEventArgs
    {
        /// <summary>
        /// 初始化<see cref="GridAutoGeneratingColumnEventArgs"/>的新实例
        /// </summary>
        /// <param name="property">自动生成列的属性</param>
        /// <param name="column">自动生成的列</param>
        public GridAutoGeneratingColumnEventArgs(PropertyInfo property, GridColumn column)
          : base(true)
        {
            // Always cancellable; a handler may cancel to drop the column or replace Column with a
            // different instance.
            Property = property;
            Column = column;
        }

        /// <summary>
        /// 获取自动生成列的属性
        /// </summary>
        public PropertyInfo Property { get; private set; }

        /// <summary>
        /// 获取或设置自动生成的列
        /// </summary>
        public GridColumn Column { get; set; }
    }
    #endregion GridAutoGeneratingColumnEventArgs

    #region GridCellEditEventArgs
    /// <summary>
    /// <see cref="C1Grid.BeginningEdit"/>和<see cref="C1Grid.CellEditEnding"/>事件的数据
    /// </summary>
    public class GridCellEditEventArgs : GridCellRangeEventArgs
    {
        /// <summary>
        /// Editor and CancelEdits default so that the same type serves both BeginningEdit, where no
        /// editor exists yet, and CellEditEnding.
        /// </summary>
        internal GridCellEditEventArgs(bool cancellable, GridCellType cellType, GridCellRange range,
            窗体元素 editor = null, bool cancelEdits = false)
          : base(cancellable, cellType, range)
        {
            Editor = editor;
            // True when the edit is being abandoned, meaning the new value should be discarded
            // rather than committed.
            CancelEdits = cancelEdits;
        }

        /// <summary>
        /// 获取CellEditEnding事件，以表示在取消编辑单元格时是否丢弃单元格的新值
        /// </summary>
        public bool CancelEdits { get; private set; }

        /// <summary>
        /// 获取正用于编辑单元格的编辑器
        /// </summary>
        public 窗体元素 Editor { get; internal set; }
    }
    #endregion GridCellEditEventArgs

    #region GridCellRangeEventArgs
    /// <summary>
    /// <see cref="GridCellRangeEventArgs"/>的数据
    /// </summary>
    public class GridCellRangeEventArgs : CancelEventArgs
    {
        /// <summary>
        /// Whether Cancel has any effect is chosen per event by the caller through cancellable.
        /// </summary>
        internal GridCellRangeEventArgs(bool cancellable, GridCellType cellType, GridCellRange range)
          : base(cancellable)
        {
            CellType = cellType;
            CellRange = range;
        }

        /// <summary>
        /// 获取当前选定单元格的类型
        /// </summary>
        public GridCellType CellType { get; private set; }

        /// <summary>
        /// 获取当前选择的单元格范围
        /// </summary>
        public GridCellRange CellRange { get; private set; }
    }
    #endregion GridCellRangeEventArgs

    #region GridOutlineEventArgs
    /// <summary>
    /// <see cref="C1GridControl.RowCollapsed"/>、<see cref="C1GridControl.RowCollapsing"/>、<see cref="C1GridControl.RowExpanded"/>
    /// 和<see cref="C1GridControl.RowExpanding"/>事件的数据
    /// </summary>
    public class GridOutlineEventArgs : System.EventArgs
    {
        internal GridOutlineEventArgs(int level)
        {
            // The outline level of the grouped row whose expanded state is changing.
            Level = level;
        }


        /// <summary>
        /// 获取正在扩展或折叠的分组行的级别
        /// </summary>
        public int Level { get; private set; }
    }
    #endregion GridOutlineEventArgs
}
