using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
#if WINDOWS_UWP
using Windows.UI.Xaml;
namespace C1.UWP.Grid
#else
using System.Windows;
namespace C1.WPF.Grid
#endif
{
    public abstract class GridRowCol : INotifyPropertyChanged
    {
        /// <summary>
        /// -1 means the item is not in a collection. The owning collection updates this on every
        /// insert, remove, move, replace and clear.
        /// </summary>
        private int _index = -1;

        public int Index
        {
            get { return _index; }
            internal set { _index = value; }
        }

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }

    /// <summary>
    /// Defines the collection of rows for a FlexGrid.
    /// </summary>
    public class GridRowCollection : GridRowColCollection<GridRow>
    {
        GridLength? _defaultGroupSize = null;
        internal GridRowCollection(FlexGrid grid)
        {
            this.Grid = grid;
        }

        internal FlexGrid Grid
        {
            get;
            private set;
        }

        /// <summary>
        /// Ownership is set before the base insert, so change handlers already see the row
        /// attached.
        /// </summary>
        protected override void InsertItem(int index, GridRow item)
        {
            item.Rows = this;
            base.InsertItem(index, item);
        }
        protected override void SetItem(int index, GridRow item)
        {
            item.Rows = this;
            base.SetItem(index, item);
        }

        /// <summary>
        /// Gets or sets the default height used for group rows in the grid.
        /// </summary>
        /// <remarks>
        /// This property allows you to set a global size for group rows
        /// in the grid, overriding the <see cref="DefaultSize"/> value.
        ///  
        /// Individual group rows may also have different sizes.
        /// </remarks>
        public GridLength? DefaultGroupSize
        {
            get => _defaultGroupSize;
            set { _defaultGroupSize = value; OnPropertyChanged(nameof(DefaultGroupSize)); }
        }

        /// <summary>
        /// An explicit DefaultSize wins. Otherwise the grid's Rows collection uses the grid's
        /// default row height, and any other collection gets 38.
        /// </summary>
        internal GridLength ActualDefaultSize
        {
            get => DefaultSize ?? ((Grid != null && this == Grid.Rows) ? Grid.ActualDefaultRowHeight : new GridLength(38));
        }

        internal GridLength ActualDefaultGroupSize
        {
            // A null DefaultGroupSize falls back to the grid's group row height.
            get => DefaultGroupSize ?? Grid.ActualDefaultGroupRowHeight;
        }

        /// <summary>
        /// A negative MinSize means unset. Only the grid's own Rows collection then inherits the
        /// grid's minimum row height; other collections use 0.
        /// </summary>
        internal double ActualMinSize
        {
            get
            {
                if (MinSize >= 0)
                {
                    return this.MinSize;
                }
                else
                {
                    if (this.Grid != null && this == this.Grid.Rows)
                    {
                        return this.Grid.ActualMinRowHeight;
                    }
                    else
                    {
                        return 0;
                    }
                }
            }
        }

        /// <summary>
        /// An unset maximum falls back to the grid's maximum row height for its Rows collection,
        /// and to positive infinity otherwise.
        /// </summary>
        internal double ActualMaxSize
        {
            get
            {
                if (MaxSize >= 0)
                {
                    return this.MaxSize;
                }
                else
                {
                    if (this.Grid != null && this == this.Grid.Rows)
                    {
                        return this.Grid.ActualMaxRowHeight;
                    }
                    else
                    {
                        return double.PositiveInfinity;
                    }
                }
            }
        }
    }
}
