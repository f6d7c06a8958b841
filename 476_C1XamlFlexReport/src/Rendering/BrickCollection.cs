using System.Collections;
using System.Collections.Generic;

#if WINFORMS
namespace C1.Win.FlexReport.Rendering
#else
namespace C1.Xaml.FlexReport.Rendering
#endif
{
    /// <summary>
    /// Rows of bricks forming a matrix of shared layout information.
    /// </summary>
    internal class BrickCommonInfo
    {
        public class MatrixRow : List<BrickBase>
        {
        }

        public List<MatrixRow> Rows
        {
            get { return _matrix; }
        }

        public MatrixRow AddRow()
        {
            var row = new MatrixRow();
            _matrix.Add(row);
            return row;
        }

        private List<MatrixRow> _matrix = new List<MatrixRow>();
    }

    /// <summary>
    /// Typed list exposed as IList&lt;BrickBase&gt;; adding a brick not of TItem throws
    /// InvalidCastException.
    /// </summary>
    internal class BrickCollection<TItem> : List<TItem>, IList<BrickBase> where TItem : BrickBase
    {
        public BrickCollection<TItem> Clone(BrickBase parent)
        {
            var list = new BrickCollection<TItem>();
            list.AssignFrom(this, parent);
            return list;
        }

        /// <summary>
        /// Replaces contents with fresh copies from CreateSame plus AssignFrom, reparented to
        /// parent.
        /// </summary>
        public void AssignFrom(BrickCollection<TItem> source, BrickBase parent)
        {
            Clear();
            foreach (TItem brick in source)
            {
                TItem b = (TItem) brick.CreateSame();
                b.AssignFrom(brick);
                b.Parent = parent;
                Add(b);
            }
        }

        int IList<BrickBase>.IndexOf(BrickBase item)
        {
            return IndexOf((TItem)item);
        }

        void IList<BrickBase>.Insert(int index, BrickBase item)
        {
            Insert(index, (TItem)item);
        }

        void IList<BrickBase>.RemoveAt(int index)
        {
            RemoveAt(index);
        }

        BrickBase IList<BrickBase>.this[int index]
        {
            get
            {
                return this[index];
            }
            set
            {
                this[index] = (TItem)value;
            }
        }

        void ICollection<BrickBase>.Add(BrickBase item)
        {
            Add((TItem)item);
        }

        void ICollection<BrickBase>.Clear()
        {
            Clear();
        }

        bool ICollection<BrickBase>.Contains(BrickBase item)
        {
            return Contains((TItem)item);
        }

        void ICollection<BrickBase>.CopyTo(BrickBase[] array, int arrayIndex)
        {
            // Copy element by element so any BrickBase array is accepted.
            for (int i = 0; i < Count; i++)
                array[arrayIndex + i] = this[i];
        }

        int ICollection<BrickBase>.Count
        {
            get { return Count; }
        }

        bool ICollection<BrickBase>.IsReadOnly
        {
            get { return false; }
        }

        bool ICollection<BrickBase>.Remove(BrickBase item)
        {
            return Remove((TItem)item);
        }

        IEnumerator<BrickBase> IEnumerable<BrickBase>.GetEnumerator()
        {
            return GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
