/*
 * Stores a sequence of lengths with a hierarchy of group sums, so prefix sums, lookups from a
 * length to an element count, and single-element updates touch only a few entries per level. One
 * flat array holds level 0, which is the elements themselves, and then each upper level in turn.
 * Each upper entry is the sum of up to _factor (10) consecutive entries of the level below, and
 * the array ends with one entry holding the total. Init sizes the array with ArrayLength, fills it
 * with Copy and builds the sums with Aggregate. The query and update methods then walk the same
 * layout, where each level starts right after the previous one and has ceil(previous/_factor)
 * entries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace C1.Xaml
{
    /// <summary>
    /// Supplies 0.0, plain double addition and CompareTo ordering, so a table of doubles sums and
    /// compares its lengths numerically.
    /// </summary>
    internal struct DoubleSumAggregator: IAggregator<double>
    {
        double IAggregator<double>.Zero()
        {
            return 0.0;
        }

        double IAggregator<double>.Sum(double left, double right)
        {
            return left + right;
        }

        int IAggregator<double>.Compare(double x, double y)
        {
            return x.CompareTo(y);
        }
    }

    /// <summary>
    /// The int counterpart of DoubleSumAggregator: zero, addition and CompareTo for int lengths.
    /// </summary>
    internal struct IntSumAggregator: IAggregator<int>
    {
        int IAggregator<int>.Zero()
        {
            return 0;
        }

        int IAggregator<int>.Sum(int left, int right)
        {
            return left + right;
        }

        int IAggregator<int>.Compare(int x, int y)
        {
            return x.CompareTo(y);
        }
    }

    /// <summary>
    /// 集約テーブル。指定した長さが、何番目の要素から何番目の要素までの和になるかをすばやく逆引きできます。
    /// </summary>
    /// <remarks>
    /// 例として、長さが 1, 2, 1, 1, 3, 1, 2 である要素があったとしましょう。
    /// この要素配列の、○番目から○番目までの要素の長さが●と一致するかどうか判定したい場合は、
    /// 通常の数列ではテーブルを引くか、あるいは添字をずらしながら部分和をくり返し求めるしかありません。
    /// 部分和を入れるようのテーブルを用意しておく場合、サイズは要素の数に比例して大きくなり、
    /// 各要素が長さを変更するとき、最大要素数 / 2 のテーブルのエントリを更新しなければなりません。
    /// これらの問題を低コストで解決するために、集約テーブルを導入します。
    /// </remarks>
    internal class AggregatingTable<T, Aggregator> where Aggregator : struct, IAggregator<T>
    {
        private int _count;
        private T[] _array;

        /// <summary>
        /// Set to 10 by the constructor, so a level of n entries has ceil(n/10) entries above it.
        /// </summary>
        private int _factor;     // テーブルは何進数か
        private T _zero;         // ゼロ相当
        private Aggregator _agr; // 集約処理クラス

        public AggregatingTable(IEnumerable<T> lengths)
        {
            Init(10, lengths);
        }

        private void Init(int factor, IEnumerable<T> lengths)
        {
            _agr = new Aggregator();

            _factor = factor;
            _zero = _agr.Zero();
            // lengths is enumerated here and again in Copy, so it must yield the same items both
            // times; with no items _array stays null.
            _count = lengths.Count();
            if (0 < _count)
            {
                _array  = new T[ArrayLength(_count)]; // 元のテーブルに加えて部分和を入れる配列用のエントリも確保。
                Copy(lengths);   // 配列を複製。
                Aggregate();     // 集約処理。
            }
        }

        /// <summary>
        /// テーブルに積まれている要素の数を取得します。
        /// </summary>
        public int Count
        {
            get
            {
                return _count;
            }
        }

        public T TotalLength()
        {
            // The last entry is the single top-level sum, so it is the total; with one element it
            // is that element, and an empty table gives _zero.
            return (_array != null) ? _array[_array.Length - 1] : _zero;
        }

        public T GetLength(int index)
        {
            // Only indices below Count are elements; later positions hold group sums.
            return _array[index];
        }

        /// <summary>
        /// 0 から数えて指定したインデックスまでの要素の集約を算出します。
        /// </summary>
        public IndexOffset<T> FindByIndex(int index)
        {
            // Sums the elements before index (exclusive) by climbing levels: it adds the entries
            // from the start of index's group up to index, then moves up, where index/_factor
            // counts the whole groups already covered. Example with 25 elements: index 23 adds
            // elements 20..22, then at level 1 (starting at 25) adds the sums of groups 0 and 1,
            // which cover elements 0..19.
            T offset = _zero;
            int levelBegin = 0; // 配列のうち調査すべき部分の入口。
            int restIndex = index, restLength = _count;
            while (0 < restIndex)
            {
                int currentIndex = (restIndex % _factor); // 参照する index 部分
                int nextIndex = (restIndex / _factor); // 上の行での index

                for (int i = restIndex - currentIndex; i < restIndex; i ++) // 集約
                {
                    offset = _agr.Sum(offset, _array[levelBegin + i]);
                }
                levelBegin += restLength;
                restLength = (restLength + _factor - 1) / _factor;
                restIndex = nextIndex;
            }

            return new IndexOffset<T> { Index = index, Offset = offset };
        }

        /// <summary>
        /// 全体のうち指定した長さに収まる範囲までの要素数を算出します。
        /// ただし、テーブルが要素を含まないときは、インデックスとして 0 が返ります。
        /// </summary>
        public IndexOffset<T> FindByLength(T length)
        {
            IndexOffset<T> ind = FindByLength(length, 0, _count);

            // 演算途中で修正されたインデックス
            if (_count < ind.Index)
            {
                // Scaling by _factor can overshoot when every group fits: with 25 elements and a
                // length of at least the total, level 1 accepts all 3 groups, giving 30, which is
                // cut back to 25 here.
                ind.Index = _count;
            }

            return ind;
        }

        /// <summary>
        /// オフセット指定をすることで指定長さに収まる範囲までの要素数を算出します。
        /// </summary>
        private IndexOffset<T> FindByLength(T length, int levelBegin, int levelCount)
        {
            IndexOffset<T> offInd;
            offInd = new IndexOffset<T>();

            // Levels with more than _factor entries first resolve the coarser level above, so each
            // level scans at most one group.
            if (_factor < levelCount)
            {
                int subLevelBegin = levelBegin + levelCount;
                int subLevelCount = (levelCount + _factor - 1) / _factor;

                offInd = FindByLength(length, subLevelBegin, subLevelCount);
            }

            // The parent result counts the whole groups that fit; times _factor it is the first
            // entry of the next group here, and Offset already holds the sum before it.
            offInd.Index *= _factor;

            while (offInd.Index < levelCount)
            {
                T dynamicLength = _agr.Sum(offInd.Offset, _array[levelBegin + offInd.Index]);

                // Stops before the first entry that would push the sum past length; a sum exactly
                // equal to length is accepted.
                if (_agr.Compare(dynamicLength, length) > 0)
                {
                    break;
                }

                offInd.Offset = dynamicLength;
                offInd.Index++;
            }

            return offInd;
        }

        /// <summary>
        /// 指定したインデックスの値を変更し、部分和の積まれたテーブルを正しい状態に戻します。
        /// </summary>
        /// <param name="index">変更するエントリのインデックス。</param>
        /// <param name="newLength">変更するエントリの値。</param>
        public void Update(int index, T newLength)
        {
            // Writes the new value at level 0, then at each level re-sums the group containing the
            // changed entry and writes that sum into the parent slot. Example with 25 elements:
            // index 23 sums elements 20..24 into [27], then [25..27] into [28], the top.
            int benginInd = 0;
            int restInd = index;
            int restLength = _count;

            T delta = newLength;
            while (true)
            {
                _array[benginInd + restInd] = delta;
                if (restLength == 1)
                    break;
                int indMod // インデックスの余り
                		= (restInd % _factor);
                int newRestInd
                		= (restInd / _factor);

                delta = _zero;
                // Math.Min stops the last, possibly short, group from reading into the next
                // level's entries.
                for (int i = (restInd - indMod); i < Math.Min(restInd - indMod + _factor, restLength); i++)
                    delta = _agr.Sum(delta, _array[benginInd + i]);

                benginInd = benginInd + restLength;
                restLength = (restLength + _factor - 1) / _factor;
                restInd = newRestInd;
            }
        }

        /// <summary>
        /// 内部的に必要なテーブル長を算出します。
        /// </summary>
        private int ArrayLength(int currentCount)
        {
            // Adds the size of every level down to the one-entry top level, so 25 elements need 25
            // + 3 + 1 = 29 entries and one element needs 1.
            int ret = 0;
            while (true)
            {
                ret += currentCount;
                if (currentCount == 1)
                {
                    break;
                }
                currentCount = (currentCount + _factor - 1) / _factor;
            }
            return ret;
        }

        /// <summary>
        /// 元のテーブルを配列にコピーします。
        /// </summary>
        private void Copy(IEnumerable<T> lengths)
        {
            int pos = 0;
            foreach (T e in lengths)
            {
                _array[pos ++] = e;
            }
        }

        /// <summary>
        /// 集約されたテーブルを作成します。
        /// </summary>
        private void Aggregate()
        {
            // Builds the sum levels bottom-up: beginIndex reads the level below while end appends
            // sums right after it. levelCount becomes the number of entries just written, and the
            // loop stops at 1; a one-element table skips the loop.
            int levelCount = _count;  // 作成する上の行の要素数
            int beginIndex = 0;       // 上の行計算用・下の行ベース開始インデックス
            int end = _count; // 上の行作成・インデックス加算制御用最終値

            while (levelCount > 1)
            {
                int levelEnd = end;
                do
                {
                    // A group takes up to _factor entries but never crosses levelEnd, the end of
                    // the level being read.
                    int sumEnd = Math.Min(beginIndex + _factor, levelEnd);
                    T sum = _zero;
                    while (beginIndex < sumEnd)
                    {
                        sum = _agr.Sum(sum, _array[beginIndex]);
                        beginIndex ++;
                    }
                    _array[end] = sum;
                    end ++;
                }
                while (beginIndex < levelEnd);
                levelCount = end - beginIndex;
            }
        }
    }
}
