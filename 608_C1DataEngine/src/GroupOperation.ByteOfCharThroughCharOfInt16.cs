using System;
using System.Runtime.CompilerServices;

#if UWP || XAMMIN
using IColumnWriter = C1.DataEngine.ColumnImpl;
#endif

namespace C1.DataEngine
{
    internal partial class GroupOperation : BaseGroupOperation
    {
        #region Char
        private void ProcessGroups(byte[] indexBuf, int count, byte[] res)
        {
            int groupsNum = findGroupNum(count);
            int needed = (int)(_groupBuf[groupsNum] - _prevGroupValue);
            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, needed);
            long indPos = 0;
            for (; _curGroupIndex <= groupsNum && !_cancelled; ++_curGroupIndex)
            {
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                _curGroupNullsCount = 0;
                byte acc;
                InitAccumulator(out acc);
                acc = Accumulate(acc, indexBuf, (int)indPos, (int)_curGroupLen);
                indPos += _curGroupLen;
                res[_curGroupIndex] = ResultAccumulator(acc);
                _prevGroupValue = _groupBuf[_curGroupIndex];
            }
        }

        private unsafe void process(ColumnImpl groups, char[] indexBuf, byte[] res)
        {
            bool hasFilter = _filterOids != null;
            long* fll = hasFilter ? (long*)_filterOids.PtrRead : null;
            long* gb = (long*)groups.PtrRead + _rangeGroups.EndPosition + 1;
            byte* rb = _resultColumn.PtrRead;
            byte acc;
            char* cl = (char*)_column.PtrRead;
            long* curGroup = (long*)groups.PtrRead + _rangeGroups.StartPosition;
            while ((long*)curGroup < gb && !_cancelled)
            {
                _curGroupLen = *curGroup - _prevGroupValue;
                _curGroupNullsCount = 0;
                InitAccumulator(out acc);
                if (hasFilter)
                {
                    for (int i = 0; i < _curGroupLen && !_cancelled; ++i)
                        acc = Accumulate(acc, cl + *((long*)fll + _prevGroupValue + i), 1);
                }
                else
                {
                    acc = Accumulate(acc, cl + _prevGroupValue - _startGroupValue, _curGroupLen);
                }
                *(rb++) = ResultAccumulator(acc);
                _prevGroupValue = *curGroup;
                ++curGroup;
            }
            _resultColumn.Count = _rangeGroups.Length;
        }

        internal virtual byte Accumulate(byte acc, char[] values, int offset, int count)
        {
            return acc;
        }

        internal virtual unsafe byte Accumulate(byte acc, char* values, long count)
        {
            return acc;
        }

        private unsafe void ProcessWithNoGrouping(char[] buf, byte[] a)
        {
            byte acc;
            InitAccumulator(out acc);
            _resultColumn.BeginWrite();
            _column.BeginRead();
            _curGroupLen = _filterOids != null ? _filterOids.Count : _range.Length;
            _curGroupNullsCount = 0;
            bool hasFilter = _filterOids != null;
            long c = hasFilter ? _filterOids.Count : _range.EndPosition + 1;
            if (hasFilter)
            {
                long* fll = (long*)_filterOids.PtrRead;
                char* cl = (char*)_column.PtrRead;
                for (long i = 0; i < _filterOids.Count && !_cancelled; ++i)
                    acc = Accumulate(acc, cl + *((long*)fll + i), 1);
            }
            else
                acc = Accumulate(acc, (char*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);
            _resultColumn.Write(0, ResultAccumulator(acc));
            _column.EndRead();
            _resultColumn.EndWrite();
        }

        private void ProcessGroup(char[] indexBuf, byte[] res)
        {
            byte acc;
            InitAccumulator(out acc);
            long processed = 0;
            while (processed < _curGroupLen && !_cancelled)
            {
                int toLoad = (int)Math.Min(_curGroupLen - processed, 100000);
                _column.ReadArray(_filterOids, _prevGroupValue + processed - _startGroupValue, indexBuf, toLoad);
                acc = Accumulate(acc, indexBuf, 0, toLoad);
                processed += toLoad;
            }
            res[_curGroupIndex] = ResultAccumulator(acc);
            _prevGroupValue = _groupBuf[_curGroupIndex];
            ++_curGroupIndex;
        }

        private void ProcessGroups(char[] indexBuf, int count, byte[] res)
        {
            int groupsNum = findGroupNum(count);
            int needed = (int)(_groupBuf[groupsNum] - _prevGroupValue);
            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, needed);
            long indPos = 0;
            for (; _curGroupIndex <= groupsNum && !_cancelled; ++_curGroupIndex)
            {
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                _curGroupNullsCount = 0;
                byte acc;
                InitAccumulator(out acc);
                acc = Accumulate(acc, indexBuf, (int)indPos, (int)_curGroupLen);
                indPos += _curGroupLen;
                res[_curGroupIndex] = ResultAccumulator(acc);
                _prevGroupValue = _groupBuf[_curGroupIndex];
            }
        }
        #endregion

        #region Double
        private void ProcessGroups(double[] indexBuf, int count, byte[] res)
        {
            int groupsNum = findGroupNum(count);
            int needed = (int)(_groupBuf[groupsNum] - _prevGroupValue);
            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, needed);
            long indPos = 0;
            for (; _curGroupIndex <= groupsNum && !_cancelled; ++_curGroupIndex)
            {
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                _curGroupNullsCount = 0;
                byte acc;
                InitAccumulator(out acc);
                acc = Accumulate(acc, indexBuf, (int)indPos, (int)_curGroupLen);
                indPos += _curGroupLen;
                res[_curGroupIndex] = ResultAccumulator(acc);
                _prevGroupValue = _groupBuf[_curGroupIndex];
            }
        }

        private unsafe void process(ColumnImpl groups, double[] indexBuf, byte[] res)
        {
            bool hasFilter = _filterOids != null;
            long* fll = hasFilter ? (long*)_filterOids.PtrRead : null;
            long* gb = (long*)groups.PtrRead + _rangeGroups.EndPosition + 1;
            byte* rb = _resultColumn.PtrRead;
            byte acc;
            double* cl = (double*)_column.PtrRead;
            long* curGroup = (long*)groups.PtrRead + _rangeGroups.StartPosition;
            while ((long*)curGroup < gb && !_cancelled)
            {
                _curGroupLen = *curGroup - _prevGroupValue;
                _curGroupNullsCount = 0;
                InitAccumulator(out acc);
                if (hasFilter)
                {
                    for (int i = 0; i < _curGroupLen && !_cancelled; ++i)
                        acc = Accumulate(acc, cl + *((long*)fll + _prevGroupValue + i), 1);
                }
                else
                {
                    acc = Accumulate(acc, cl + _prevGroupValue - _startGroupValue, _curGroupLen);
                }
                *(rb++) = ResultAccumulator(acc);
                _prevGroupValue = *curGroup;
                ++curGroup;
            }
            _resultColumn.Count = _rangeGroups.Length;
        }

        internal virtual byte Accumulate(byte acc, double[] values, int offset, int count)
        {
            return acc;
        }

        internal virtual unsafe byte Accumulate(byte acc, double* values, long count)
        {
            return acc;
        }

        private unsafe void ProcessWithNoGrouping(double[] buf, byte[] a)
        {
            byte acc;
            InitAccumulator(out acc);
            _resultColumn.BeginWrite();
            _column.BeginRead();
            _curGroupLen = _filterOids != null ? _filterOids.Count : _range.Length;
            _curGroupNullsCount = 0;
            bool hasFilter = _filterOids != null;
            long c = hasFilter ? _filterOids.Count : _range.EndPosition + 1;
            if (hasFilter)
            {
                long* fll = (long*)_filterOids.PtrRead;
                double* cl = (double*)_column.PtrRead;
                for (long i = 0; i < _filterOids.Count && !_cancelled; ++i)
                    acc = Accumulate(acc, cl + *((long*)fll + i), 1);
            }
            else
                acc = Accumulate(acc, (double*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);
            _resultColumn.Write(0, ResultAccumulator(acc));
            _column.EndRead();
            _resultColumn.EndWrite();
        }

        private void ProcessGroup(double[] indexBuf, byte[] res)
        {
            byte acc;
            InitAccumulator(out acc);
            long processed = 0;
            while (processed < _curGroupLen && !_cancelled)
            {
                int toLoad = (int)Math.Min(_curGroupLen - processed, 100000);
                _column.ReadArray(_filterOids, _prevGroupValue + processed - _startGroupValue, indexBuf, toLoad);
                acc = Accumulate(acc, indexBuf, 0, toLoad);
                processed += toLoad;
            }
            res[_curGroupIndex] = ResultAccumulator(acc);
            _prevGroupValue = _groupBuf[_curGroupIndex];
            ++_curGroupIndex;
        }
        #endregion

        #region Single
        private void ProcessGroups(float[] indexBuf, int count, byte[] res)
        {
            int groupsNum = findGroupNum(count);
            int needed = (int)(_groupBuf[groupsNum] - _prevGroupValue);
            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, needed);
            long indPos = 0;
            for (; _curGroupIndex <= groupsNum && !_cancelled; ++_curGroupIndex)
            {
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                _curGroupNullsCount = 0;
                byte acc;
                InitAccumulator(out acc);
                acc = Accumulate(acc, indexBuf, (int)indPos, (int)_curGroupLen);
                indPos += _curGroupLen;
                res[_curGroupIndex] = ResultAccumulator(acc);
                _prevGroupValue = _groupBuf[_curGroupIndex];
            }
        }

        private unsafe void process(ColumnImpl groups, float[] indexBuf, byte[] res)
        {
            bool hasFilter = _filterOids != null;
            long* fll = hasFilter ? (long*)_filterOids.PtrRead : null;
            long* gb = (long*)groups.PtrRead + _rangeGroups.EndPosition + 1;
            byte* rb = _resultColumn.PtrRead;
            byte acc;
            float* cl = (float*)_column.PtrRead;
            long* curGroup = (long*)groups.PtrRead + _rangeGroups.StartPosition;
            while ((long*)curGroup < gb && !_cancelled)
            {
                _curGroupLen = *curGroup - _prevGroupValue;
                _curGroupNullsCount = 0;
                InitAccumulator(out acc);
                if (hasFilter)
                {
                    for (int i = 0; i < _curGroupLen && !_cancelled; ++i)
                        acc = Accumulate(acc, cl + *((long*)fll + _prevGroupValue + i), 1);
                }
                else
                {
                    acc = Accumulate(acc, cl + _prevGroupValue - _startGroupValue, _curGroupLen);
                }
                *(rb++) = ResultAccumulator(acc);
                _prevGroupValue = *curGroup;
                ++curGroup;
            }
            _resultColumn.Count = _rangeGroups.Length;
        }

        internal virtual byte Accumulate(byte acc, float[] values, int offset, int count)
        {
            return acc;
        }

        internal virtual unsafe byte Accumulate(byte acc, float* values, long count)
        {
            return acc;
        }

        private unsafe void ProcessWithNoGrouping(float[] buf, byte[] a)
        {
            byte acc;
            InitAccumulator(out acc);
            _resultColumn.BeginWrite();
            _column.BeginRead();
            _curGroupLen = _filterOids != null ? _filterOids.Count : _range.Length;
            _curGroupNullsCount = 0;
            bool hasFilter = _filterOids != null;
            long c = hasFilter ? _filterOids.Count : _range.EndPosition + 1;
            if (hasFilter)
            {
                long* fll = (long*)_filterOids.PtrRead;
                float* cl = (float*)_column.PtrRead;
                for (long i = 0; i < _filterOids.Count && !_cancelled; ++i)
                    acc = Accumulate(acc, cl + *((long*)fll + i), 1);
            }
            else
                acc = Accumulate(acc, (float*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);
            _resultColumn.Write(0, ResultAccumulator(acc));
            _column.EndRead();
            _resultColumn.EndWrite();
        }

        private void ProcessGroup(float[] indexBuf, byte[] res)
        {
            byte acc;
            InitAccumulator(out acc);
            long processed = 0;
            while (processed < _curGroupLen && !_cancelled)
            {
                int toLoad = (int)Math.Min(_curGroupLen - processed, 100000);
                _column.ReadArray(_filterOids, _prevGroupValue + processed - _startGroupValue, indexBuf, toLoad);
                acc = Accumulate(acc, indexBuf, 0, toLoad);
                processed += toLoad;
            }
            res[_curGroupIndex] = ResultAccumulator(acc);
            _prevGroupValue = _groupBuf[_curGroupIndex];
            ++_curGroupIndex;
        }
        #endregion

        #region Decimal
        private void ProcessGroups(decimal[] indexBuf, int count, byte[] res)
        {
            int groupsNum = findGroupNum(count);
            int needed = (int)(_groupBuf[groupsNum] - _prevGroupValue);
            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, needed);
            long indPos = 0;
            for (; _curGroupIndex <= groupsNum && !_cancelled; ++_curGroupIndex)
            {
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                _curGroupNullsCount = 0;
                byte acc;
                InitAccumulator(out acc);
                acc = Accumulate(acc, indexBuf, (int)indPos, (int)_curGroupLen);
                indPos += _curGroupLen;
                res[_curGroupIndex] = ResultAccumulator(acc);
                _prevGroupValue = _groupBuf[_curGroupIndex];
            }
        }

        private unsafe void process(ColumnImpl groups, decimal[] indexBuf, byte[] res)
        {
            bool hasFilter = _filterOids != null;
            long* fll = hasFilter ? (long*)_filterOids.PtrRead : null;
            long* gb = (long*)groups.PtrRead + _rangeGroups.EndPosition + 1;
            byte* rb = _resultColumn.PtrRead;
            byte acc;
            decimal* cl = (decimal*)_column.PtrRead;
            long* curGroup = (long*)groups.PtrRead + _rangeGroups.StartPosition;
            while ((long*)curGroup < gb && !_cancelled)
            {
                _curGroupLen = *curGroup - _prevGroupValue;
                _curGroupNullsCount = 0;
                InitAccumulator(out acc);
                if (hasFilter)
                {
                    for (int i = 0; i < _curGroupLen && !_cancelled; ++i)
                        acc = Accumulate(acc, cl + *((long*)fll + _prevGroupValue + i), 1);
                }
                else
                {
                    acc = Accumulate(acc, cl + _prevGroupValue - _startGroupValue, _curGroupLen);
                }
                *(rb++) = ResultAccumulator(acc);
                _prevGroupValue = *curGroup;
                ++curGroup;
            }
            _resultColumn.Count = _rangeGroups.Length;
        }

        internal virtual byte Accumulate(byte acc, decimal[] values, int offset, int count)
        {
            return acc;
        }

        internal virtual unsafe byte Accumulate(byte acc, decimal* values, long count)
        {
            return acc;
        }

        private unsafe void ProcessWithNoGrouping(decimal[] buf, byte[] a)
        {
            byte acc;
            InitAccumulator(out acc);
            _resultColumn.BeginWrite();
            _column.BeginRead();
            _curGroupLen = _filterOids != null ? _filterOids.Count : _range.Length;
            _curGroupNullsCount = 0;
            bool hasFilter = _filterOids != null;
            long c = hasFilter ? _filterOids.Count : _range.EndPosition + 1;
            if (hasFilter)
            {
                long* fll = (long*)_filterOids.PtrRead;
                decimal* cl = (decimal*)_column.PtrRead;
                for (long i = 0; i < _filterOids.Count && !_cancelled; ++i)
                    acc = Accumulate(acc, cl + *((long*)fll + i), 1);
            }
            else
                acc = Accumulate(acc, (decimal*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);
            _resultColumn.Write(0, ResultAccumulator(acc));
            _column.EndRead();
            _resultColumn.EndWrite();
        }

        private void ProcessGroup(decimal[] indexBuf, byte[] res)
        {
            byte acc;
            InitAccumulator(out acc);
            long processed = 0;
            while (processed < _curGroupLen && !_cancelled)
            {
                int toLoad = (int)Math.Min(_curGroupLen - processed, 100000);
                _column.ReadArray(_filterOids, _prevGroupValue + processed - _startGroupValue, indexBuf, toLoad);
                acc = Accumulate(acc, indexBuf, 0, toLoad);
                processed += toLoad;
            }
            res[_curGroupIndex] = ResultAccumulator(acc);
            _prevGroupValue = _groupBuf[_curGroupIndex];
            ++_curGroupIndex;
        }
        #endregion

        #region char
        internal virtual void InitAccumulator(out char acc)
        {
            acc = '\0';
        }

        internal virtual char ResultAccumulator(char acc)
        {
            return _allowNull && _curGroupNullsCount == _curGroupLen ? _resultColumn.NullValue.charValue : acc;
        }

        private unsafe void process(ColumnImpl groups, long[] indexBuf, char[] res)
        {
            bool hasFilter = _filterOids != null;
            long* fll = hasFilter ? (long*)_filterOids.PtrRead : null;
            long* gb = (long*)groups.PtrRead + _rangeGroups.EndPosition + 1;
            char* rb = (char*)_resultColumn.PtrRead;
            char acc;
            long* cl = (long*)_column.PtrRead;
            long* curGroup = (long*)groups.PtrRead + _rangeGroups.StartPosition;
            while ((long*)curGroup < gb && !_cancelled)
            {
                _curGroupLen = *curGroup - _prevGroupValue;
                _curGroupNullsCount = 0;
                InitAccumulator(out acc);
                if (hasFilter)
                {
                    for (int i = 0; i < _curGroupLen && !_cancelled; ++i)
                        acc = Accumulate(acc, cl + *((long*)fll + _prevGroupValue + i), 1);
                }
                else
                {
                    acc = Accumulate(acc, cl + _prevGroupValue - _startGroupValue, _curGroupLen);
                }
                *(rb++) = ResultAccumulator(acc);
                _prevGroupValue = *curGroup;
                ++curGroup;
            }
            _resultColumn.Count = _rangeGroups.Length;
        }

        internal virtual char Accumulate(char acc, long[] values, int offset, int count)
        {
            return acc;
        }

        internal virtual unsafe char Accumulate(char acc, long* values, long count)
        {
            return acc;
        }

        private unsafe void ProcessWithNoGrouping(long[] buf, char[] a)
        {
            char acc;
            InitAccumulator(out acc);
            _resultColumn.BeginWrite();
            _column.BeginRead();
            _curGroupLen = _filterOids != null ? _filterOids.Count : _range.Length;
            _curGroupNullsCount = 0;
            bool hasFilter = _filterOids != null;
            long c = hasFilter ? _filterOids.Count : _range.EndPosition + 1;
            if (hasFilter)
            {
                long* fll = (long*)_filterOids.PtrRead;
                long* cl = (long*)_column.PtrRead;
                for (long i = 0; i < _filterOids.Count && !_cancelled; ++i)
                    acc = Accumulate(acc, cl + *((long*)fll + i), 1);
            }
            else
                acc = Accumulate(acc, (long*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);
            _resultColumn.Write(0, ResultAccumulator(acc));
            _column.EndRead();
            _resultColumn.EndWrite();
        }

        private void ProcessGroup(long[] indexBuf, char[] res)
        {
            char acc;
            InitAccumulator(out acc);
            long processed = 0;
            while (processed < _curGroupLen && !_cancelled)
            {
                int toLoad = (int)Math.Min(_curGroupLen - processed, 100000);
                _column.ReadArray(_filterOids, _prevGroupValue + processed - _startGroupValue, indexBuf, toLoad);
                acc = Accumulate(acc, indexBuf, 0, toLoad);
                processed += toLoad;
            }
            res[_curGroupIndex] = ResultAccumulator(acc);
            _prevGroupValue = _groupBuf[_curGroupIndex];
            ++_curGroupIndex;
        }

        private void ProcessGroups(long[] indexBuf, int count, char[] res)
        {
            int groupsNum = findGroupNum(count);
            int needed = (int)(_groupBuf[groupsNum] - _prevGroupValue);
            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, needed);
            long indPos = 0;
            for (; _curGroupIndex <= groupsNum && !_cancelled; ++_curGroupIndex)
            {
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                _curGroupNullsCount = 0;
                char acc;
                InitAccumulator(out acc);
                acc = Accumulate(acc, indexBuf, (int)indPos, (int)_curGroupLen);
                indPos += _curGroupLen;
                res[_curGroupIndex] = ResultAccumulator(acc);
                _prevGroupValue = _groupBuf[_curGroupIndex];
            }
        }

        private unsafe void process(ColumnImpl groups, int[] indexBuf, char[] res)
        {
            bool hasFilter = _filterOids != null;
            long* fll = hasFilter ? (long*)_filterOids.PtrRead : null;
            long* gb = (long*)groups.PtrRead + _rangeGroups.EndPosition + 1;
            char* rb = (char*)_resultColumn.PtrRead;
            char acc;
            int* cl = (int*)_column.PtrRead;
            long* curGroup = (long*)groups.PtrRead + _rangeGroups.StartPosition;
            while ((long*)curGroup < gb && !_cancelled)
            {
                _curGroupLen = *curGroup - _prevGroupValue;
                _curGroupNullsCount = 0;
                InitAccumulator(out acc);
                if (hasFilter)
                {
                    for (int i = 0; i < _curGroupLen && !_cancelled; ++i)
                        acc = Accumulate(acc, cl + *((long*)fll + _prevGroupValue + i), 1);
                }
                else
                {
                    acc = Accumulate(acc, cl + _prevGroupValue - _startGroupValue, _curGroupLen);
                }
                *(rb++) = ResultAccumulator(acc);
                _prevGroupValue = *curGroup;
                ++curGroup;
            }
            _resultColumn.Count = _rangeGroups.Length;
        }

        internal virtual char Accumulate(char acc, int[] values, int offset, int count)
        {
            return acc;
        }

        internal virtual unsafe char Accumulate(char acc, int* values, long count)
        {
            return acc;
        }

        private unsafe void ProcessWithNoGrouping(int[] buf, char[] a)
        {
            char acc;
            InitAccumulator(out acc);
            _resultColumn.BeginWrite();
            _column.BeginRead();
            _curGroupLen = _filterOids != null ? _filterOids.Count : _range.Length;
            _curGroupNullsCount = 0;
            bool hasFilter = _filterOids != null;
            long c = hasFilter ? _filterOids.Count : _range.EndPosition + 1;
            if (hasFilter)
            {
                long* fll = (long*)_filterOids.PtrRead;
                int* cl = (int*)_column.PtrRead;
                for (long i = 0; i < _filterOids.Count && !_cancelled; ++i)
                    acc = Accumulate(acc, cl + *((long*)fll + i), 1);
            }
            else
                acc = Accumulate(acc, (int*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);
            _resultColumn.Write(0, ResultAccumulator(acc));
            _column.EndRead();
            _resultColumn.EndWrite();
        }

        private void ProcessGroup(int[] indexBuf, char[] res)
        {
            char acc;
            InitAccumulator(out acc);
            long processed = 0;
            while (processed < _curGroupLen && !_cancelled)
            {
                int toLoad = (int)Math.Min(_curGroupLen - processed, 100000);
                _column.ReadArray(_filterOids, _prevGroupValue + processed - _startGroupValue, indexBuf, toLoad);
                acc = Accumulate(acc, indexBuf, 0, toLoad);
                processed += toLoad;
            }
            res[_curGroupIndex] = ResultAccumulator(acc);
            _prevGroupValue = _groupBuf[_curGroupIndex];
            ++_curGroupIndex;
        }

        private void ProcessGroups(int[] indexBuf, int count, char[] res)
        {
            int groupsNum = findGroupNum(count);
            int needed = (int)(_groupBuf[groupsNum] - _prevGroupValue);
            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, needed);
            long indPos = 0;
            for (; _curGroupIndex <= groupsNum && !_cancelled; ++_curGroupIndex)
            {
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                _curGroupNullsCount = 0;
                char acc;
                InitAccumulator(out acc);
                acc = Accumulate(acc, indexBuf, (int)indPos, (int)_curGroupLen);
                indPos += _curGroupLen;
                res[_curGroupIndex] = ResultAccumulator(acc);
                _prevGroupValue = _groupBuf[_curGroupIndex];
            }
        }

        private unsafe void process(ColumnImpl groups, short[] indexBuf, char[] res)
        {
            bool hasFilter = _filterOids != null;
            long* fll = hasFilter ? (long*)_filterOids.PtrRead : null;
            long* gb = (long*)groups.PtrRead + _rangeGroups.EndPosition + 1;
            char* rb = (char*)_resultColumn.PtrRead;
            char acc;
            short* cl = (short*)_column.PtrRead;
            long* curGroup = (long*)groups.PtrRead + _rangeGroups.StartPosition;
            while ((long*)curGroup < gb && !_cancelled)
            {
                _curGroupLen = *curGroup - _prevGroupValue;
                _curGroupNullsCount = 0;
                InitAccumulator(out acc);
                if (hasFilter)
                {
                    for (int i = 0; i < _curGroupLen && !_cancelled; ++i)
                        acc = Accumulate(acc, cl + *((long*)fll + _prevGroupValue + i), 1);
                }
                else
                {
                    acc = Accumulate(acc, cl + _prevGroupValue - _startGroupValue, _curGroupLen);
                }
                *(rb++) = ResultAccumulator(acc);
                _prevGroupValue = *curGroup;
                ++curGroup;
            }
            _resultColumn.Count = _rangeGroups.Length;
        }

        internal virtual char Accumulate(char acc, short[] values, int offset, int count)
        {
            return acc;
        }

        internal virtual unsafe char Accumulate(char acc, short* values, long count)
        {
            return acc;
        }

        private unsafe void ProcessWithNoGrouping(short[] buf, char[] a)
        {
            char acc;
            InitAccumulator(out acc);
            _resultColumn.BeginWrite();
            _column.BeginRead();
            _curGroupLen = _filterOids != null ? _filterOids.Count : _range.Length;
            _curGroupNullsCount = 0;
            bool hasFilter = _filterOids != null;
            long c = hasFilter ? _filterOids.Count : _range.EndPosition + 1;
            if (hasFilter)
            {
                long* fll = (long*)_filterOids.PtrRead;
                short* cl = (short*)_column.PtrRead;
                for (long i = 0; i < _filterOids.Count && !_cancelled; ++i)
                    acc = Accumulate(acc, cl + *((long*)fll + i), 1);
            }
            else
                acc = Accumulate(acc, (short*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);
            _resultColumn.Write(0, ResultAccumulator(acc));
            _column.EndRead();
            _resultColumn.EndWrite();
        }
        #endregion
    }
}
