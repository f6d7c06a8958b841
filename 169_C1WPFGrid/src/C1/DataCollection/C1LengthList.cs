// Written from its callers (GridControlAdapter's row and column size lists): the list of lengths with their
// running offsets that C1.DataCollection's C1LengthList.cs declares only in part (its other half, and the .NET 7
// generic math it rests on, are absent on net48; 324_C1DataCollection leaves it out). Here for double lengths.
using System;
using System.Collections.Generic;

namespace C1.DataCollection
{
    internal class C1LengthList
    {
        private readonly List<double> _items = new List<double>();
        private readonly double _defaultLength;
        private double[] _offsets;

        public C1LengthList(int count, double defaultLength, int partitionLength = 1000)
        {
            _defaultLength = defaultLength;
            InsertRange(0, count);
        }

        public int Count => _items.Count;

        public double this[int index]
        {
            get => _items[index];
            set => SetItem(index, value);
        }

        /// <summary>Sets one length; returns how much the total length changed.</summary>
        public double SetItem(int index, double value)
        {
            var delta = value - _items[index];
            if (delta != 0)
            {
                _items[index] = value;
                _offsets = null;
            }
            return delta;
        }

        /// <summary>The sum of the lengths of the items before <paramref name="index"/>.</summary>
        public double GetOffset(int index)
        {
            if (_offsets == null)
            {
                _offsets = new double[_items.Count + 1];
                for (int i = 0; i < _items.Count; i++)
                    _offsets[i + 1] = _offsets[i] + _items[i];
            }
            return _offsets[Math.Max(0, Math.Min(index, _items.Count))];
        }

        /// <summary>Inserts <paramref name="count"/> items of the default length.</summary>
        public void InsertRange(int startingIndex, int count)
        {
            if (count <= 0) return;
            _items.InsertRange(startingIndex, new double[count]);
            for (int i = startingIndex; i < startingIndex + count; i++)
                _items[i] = _defaultLength;
            _offsets = null;
        }

        public void RemoveRange(int startingIndex, int count)
        {
            _items.RemoveRange(startingIndex, count);
            _offsets = null;
        }

        /// <summary>Gives the items back their default length; returns how much the total length changed.</summary>
        public double ClearRange(int startingIndex, int count)
        {
            double delta = 0;
            for (int i = startingIndex; i < startingIndex + count && i < _items.Count; i++)
                delta += SetItem(i, _defaultLength);
            return delta;
        }

        public void MoveRange(int oldIndex, int newIndex, int count)
        {
            var clip = _items.GetRange(oldIndex, count);
            _items.RemoveRange(oldIndex, count);
            _items.InsertRange(newIndex, clip);
            _offsets = null;
        }
    }
}
