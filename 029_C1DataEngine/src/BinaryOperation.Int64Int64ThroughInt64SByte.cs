using C1.DataEngine.Util;
using System;
#if SILVERLIGHT
#else
#endif
using System.Linq;
namespace C1.DataEngine
{
#region Basic Types

          // long

          internal partial class BinaryOperation : BaseOperation
          {
            void process(long[] col1, long[] col2, long[] res)
            {
              var filter = _filterOids != null;
              var cOffset = filter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
              var dOffset = filter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
              var c = !filter || _columns[0].Count == _filterOids.Count;
              var d = !filter || _columns[1].Count == _filterOids.Count;

              long i = 0;
              while (i < _resLength)
              {
                var count = (int)Math.Min(_resLength - i, 100000L);

                //read
                if (c)
                {
                  _columns[0].ReadArray(i + cOffset, col1, count);
                }
                else
                {
                  //use filter columns to read values
                  _columns[0].ReadArray(_filterOids, i, col1, count);
                }

                if (d)
                {
                  _columns[1].ReadArray(i + dOffset, col2, count);
                }
                else
                {
                  _columns[1].ReadArray(_filterOids, i, col2, count);
                }

                //compute
                Op(col1, col2, res, count);

                //write
                _resultColumn.WriteArray(i, res, count);
                i += count;
              }
            }

            internal virtual void Op(long[] col1, long[] col2, long[] res, int count) { }

          }

          partial class BinaryOperation
          {
            void process(long[] col1, long[] col2, int[] res)
            {
              var filter = _filterOids != null;
              var cOffset = filter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
              var dOffset = filter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
              var c = !filter || _columns[0].Count == _filterOids.Count;
              var d = !filter || _columns[1].Count == _filterOids.Count;

              long i = 0;
              while (i < _resLength)
              {
                var count = (int)Math.Min(_resLength - i, 100000L);

                //read
                if (c)
                {
                  _columns[0].ReadArray(i + cOffset, col1, count);
                }
                else
                {
                  //use filter columns to read values
                  _columns[0].ReadArray(_filterOids, i, col1, count);
                }

                if (d)
                {
                  _columns[1].ReadArray(i + dOffset, col2, count);
                }
                else
                {
                  _columns[1].ReadArray(_filterOids, i, col2, count);
                }

                //compute
                Op(col1, col2, res, count);

                //write
                _resultColumn.WriteArray(i, res, count);
                i += count;
              }
            }

            internal virtual void Op(long[] col1, long[] col2, int[] res, int count) { }

          }

          partial class BinaryOperation
          {
            void process(long[] col1, long[] col2, short[] res)
            {
              var filter = _filterOids != null;
              var cOffset = filter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
              var dOffset = filter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
              var c = !filter || _columns[0].Count == _filterOids.Count;
              var d = !filter || _columns[1].Count == _filterOids.Count;

              long i = 0;
              while (i < _resLength)
              {
                var count = (int)Math.Min(_resLength - i, 100000L);

                //read
                if (c)
                {
                  _columns[0].ReadArray(i + cOffset, col1, count);
                }
                else
                {
                  //use filter columns to read values
                  _columns[0].ReadArray(_filterOids, i, col1, count);
                }

                if (d)
                {
                  _columns[1].ReadArray(i + dOffset, col2, count);
                }
                else
                {
                  _columns[1].ReadArray(_filterOids, i, col2, count);
                }

                //compute
                Op(col1, col2, res, count);

                //write
                _resultColumn.WriteArray(i, res, count);
                i += count;
              }
            }

            internal virtual void Op(long[] col1, long[] col2, short[] res, int count) { }

          }

          partial class BinaryOperation
          {
            void process(long[] col1, long[] col2, sbyte[] res)
            {
              var filter = _filterOids != null;
              var cOffset = filter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
              var dOffset = filter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
              var c = !filter || _columns[0].Count == _filterOids.Count;
              var d = !filter || _columns[1].Count == _filterOids.Count;

              long i = 0;
              while (i < _resLength)
              {
                var count = (int)Math.Min(_resLength - i, 100000L);

                //read
                if (c)
                {
                  _columns[0].ReadArray(i + cOffset, col1, count);
                }
                else
                {
                  //use filter columns to read values
                  _columns[0].ReadArray(_filterOids, i, col1, count);
                }

                if (d)
                {
                  _columns[1].ReadArray(i + dOffset, col2, count);
                }
                else
                {
                  _columns[1].ReadArray(_filterOids, i, col2, count);
                }

                //compute
                Op(col1, col2, res, count);

                //write
                _resultColumn.WriteArray(i, res, count);
                i += count;
              }
            }

            internal virtual void Op(long[] col1, long[] col2, sbyte[] res, int count) { }

          }

          partial class BinaryOperation
          {
            void process(long[] col1, long[] col2, byte[] res)
            {
              var filter = _filterOids != null;
              var cOffset = filter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
              var dOffset = filter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
              var c = !filter || _columns[0].Count == _filterOids.Count;
              var d = !filter || _columns[1].Count == _filterOids.Count;

              long i = 0;
              while (i < _resLength)
              {
                var count = (int)Math.Min(_resLength - i, 100000L);

                //read
                if (c)
                {
                  _columns[0].ReadArray(i + cOffset, col1, count);
                }
                else
                {
                  //use filter columns to read values
                  _columns[0].ReadArray(_filterOids, i, col1, count);
                }

                if (d)
                {
                  _columns[1].ReadArray(i + dOffset, col2, count);
                }
                else
                {
                  _columns[1].ReadArray(_filterOids, i, col2, count);
                }

                //compute
                Op(col1, col2, res, count);

                //write
                _resultColumn.WriteArray(i, res, count);
                i += count;
              }
            }

            internal virtual void Op(long[] col1, long[] col2, byte[] res, int count) { }

          }

          partial class BinaryOperation
          {
            void process(long[] col1, long[] col2, char[] res)
            {
              var filter = _filterOids != null;
              var cOffset = filter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
              var dOffset = filter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
              var c = !filter || _columns[0].Count == _filterOids.Count;
              var d = !filter || _columns[1].Count == _filterOids.Count;

              long i = 0;
              while (i < _resLength)
              {
                var count = (int)Math.Min(_resLength - i, 100000L);

                //read
                if (c)
                {
                  _columns[0].ReadArray(i + cOffset, col1, count);
                }
                else
                {
                  //use filter columns to read values
                  _columns[0].ReadArray(_filterOids, i, col1, count);
                }

                if (d)
                {
                  _columns[1].ReadArray(i + dOffset, col2, count);
                }
                else
                {
                  _columns[1].ReadArray(_filterOids, i, col2, count);
                }

                //compute
                Op(col1, col2, res, count);

                //write
                _resultColumn.WriteArray(i, res, count);
                i += count;
              }
            }

            internal virtual void Op(long[] col1, long[] col2, char[] res, int count) { }

          }

          partial class BinaryOperation
          {
            void process(long[] col1, long[] col2, double[] res)
            {
              var filter = _filterOids != null;
              var cOffset = filter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
              var dOffset = filter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
              var c = !filter || _columns[0].Count == _filterOids.Count;
              var d = !filter || _columns[1].Count == _filterOids.Count;

              long i = 0;
              while (i < _resLength)
              {
                var count = (int)Math.Min(_resLength - i, 100000L);

                //read
                if (c)
                {
                  _columns[0].ReadArray(i + cOffset, col1, count);
                }
                else
                {
                  //use filter columns to read values
                  _columns[0].ReadArray(_filterOids, i, col1, count);
                }

                if (d)
                {
                  _columns[1].ReadArray(i + dOffset, col2, count);
                }
                else
                {
                  _columns[1].ReadArray(_filterOids, i, col2, count);
                }

                //compute
                Op(col1, col2, res, count);

                //write
                _resultColumn.WriteArray(i, res, count);
                i += count;
              }
            }

            internal virtual void Op(long[] col1, long[] col2, double[] res, int count) { }

          }

          partial class BinaryOperation
          {
            void process(long[] col1, long[] col2, float[] res)
            {
              var filter = _filterOids != null;
              var cOffset = filter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
              var dOffset = filter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
              var c = !filter || _columns[0].Count == _filterOids.Count;
              var d = !filter || _columns[1].Count == _filterOids.Count;

              long i = 0;
              while (i < _resLength)
              {
                var count = (int)Math.Min(_resLength - i, 100000L);

                //read
                if (c)
                {
                  _columns[0].ReadArray(i + cOffset, col1, count);
                }
                else
                {
                  //use filter columns to read values
                  _columns[0].ReadArray(_filterOids, i, col1, count);
                }

                if (d)
                {
                  _columns[1].ReadArray(i + dOffset, col2, count);
                }
                else
                {
                  _columns[1].ReadArray(_filterOids, i, col2, count);
                }

                //compute
                Op(col1, col2, res, count);

                //write
                _resultColumn.WriteArray(i, res, count);
                i += count;
              }
            }

            internal virtual void Op(long[] col1, long[] col2, float[] res, int count) { }

          }

          partial class BinaryOperation
          {
            void process(long[] col1, long[] col2, decimal[] res)
            {
              var filter = _filterOids != null;
              var cOffset = filter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
              var dOffset = filter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
              var c = !filter || _columns[0].Count == _filterOids.Count;
              var d = !filter || _columns[1].Count == _filterOids.Count;

              long i = 0;
              while (i < _resLength)
              {
                var count = (int)Math.Min(_resLength - i, 100000L);

                //read
                if (c)
                {
                  _columns[0].ReadArray(i + cOffset, col1, count);
                }
                else
                {
                  //use filter columns to read values
                  _columns[0].ReadArray(_filterOids, i, col1, count);
                }

                if (d)
                {
                  _columns[1].ReadArray(i + dOffset, col2, count);
                }
                else
                {
                  _columns[1].ReadArray(_filterOids, i, col2, count);
                }

                //compute
                Op(col1, col2, res, count);

                //write
                _resultColumn.WriteArray(i, res, count);
                i += count;
              }
            }

            internal virtual void Op(long[] col1, long[] col2, decimal[] res, int count) { }

          }

          // int

          partial class BinaryOperation
          {
            void process(long[] col1, int[] col2, long[] res)
            {
              var filter = _filterOids != null;
              var cOffset = filter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
              var dOffset = filter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
              var c = !filter || _columns[0].Count == _filterOids.Count;
              var d = !filter || _columns[1].Count == _filterOids.Count;

              long i = 0;
              while (i < _resLength)
              {
                var count = (int)Math.Min(_resLength - i, 100000L);

                //read
                if (c)
                {
                  _columns[0].ReadArray(i + cOffset, col1, count);
                }
                else
                {
                  //use filter columns to read values
                  _columns[0].ReadArray(_filterOids, i, col1, count);
                }

                if (d)
                {
                  _columns[1].ReadArray(i + dOffset, col2, count);
                }
                else
                {
                  _columns[1].ReadArray(_filterOids, i, col2, count);
                }

                //compute
                Op(col1, col2, res, count);

                //write
                _resultColumn.WriteArray(i, res, count);
                i += count;
              }
            }

            internal virtual void Op(long[] col1, int[] col2, long[] res, int count) { }

          }

          partial class BinaryOperation
          {
            void process(long[] col1, int[] col2, int[] res)
            {
              var filter = _filterOids != null;
              var cOffset = filter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
              var dOffset = filter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
              var c = !filter || _columns[0].Count == _filterOids.Count;
              var d = !filter || _columns[1].Count == _filterOids.Count;

              long i = 0;
              while (i < _resLength)
              {
                var count = (int)Math.Min(_resLength - i, 100000L);

                //read
                if (c)
                {
                  _columns[0].ReadArray(i + cOffset, col1, count);
                }
                else
                {
                  //use filter columns to read values
                  _columns[0].ReadArray(_filterOids, i, col1, count);
                }

                if (d)
                {
                  _columns[1].ReadArray(i + dOffset, col2, count);
                }
                else
                {
                  _columns[1].ReadArray(_filterOids, i, col2, count);
                }

                //compute
                Op(col1, col2, res, count);

                //write
                _resultColumn.WriteArray(i, res, count);
                i += count;
              }
            }

            internal virtual void Op(long[] col1, int[] col2, int[] res, int count) { }

          }

          partial class BinaryOperation
          {
            void process(long[] col1, int[] col2, short[] res)
            {
              var filter = _filterOids != null;
              var cOffset = filter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
              var dOffset = filter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
              var c = !filter || _columns[0].Count == _filterOids.Count;
              var d = !filter || _columns[1].Count == _filterOids.Count;

              long i = 0;
              while (i < _resLength)
              {
                var count = (int)Math.Min(_resLength - i, 100000L);

                //read
                if (c)
                {
                  _columns[0].ReadArray(i + cOffset, col1, count);
                }
                else
                {
                  //use filter columns to read values
                  _columns[0].ReadArray(_filterOids, i, col1, count);
                }

                if (d)
                {
                  _columns[1].ReadArray(i + dOffset, col2, count);
                }
                else
                {
                  _columns[1].ReadArray(_filterOids, i, col2, count);
                }

                //compute
                Op(col1, col2, res, count);

                //write
                _resultColumn.WriteArray(i, res, count);
                i += count;
              }
            }

            internal virtual void Op(long[] col1, int[] col2, short[] res, int count) { }

          }

          partial class BinaryOperation
          {
            void process(long[] col1, int[] col2, sbyte[] res)
            {
              var filter = _filterOids != null;
              var cOffset = filter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
              var dOffset = filter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
              var c = !filter || _columns[0].Count == _filterOids.Count;
              var d = !filter || _columns[1].Count == _filterOids.Count;

              long i = 0;
              while (i < _resLength)
              {
                var count = (int)Math.Min(_resLength - i, 100000L);

                //read
                if (c)
                {
                  _columns[0].ReadArray(i + cOffset, col1, count);
                }
                else
                {
                  //use filter columns to read values
                  _columns[0].ReadArray(_filterOids, i, col1, count);
                }

                if (d)
                {
                  _columns[1].ReadArray(i + dOffset, col2, count);
                }
                else
                {
                  _columns[1].ReadArray(_filterOids, i, col2, count);
                }

                //compute
                Op(col1, col2, res, count);

                //write
                _resultColumn.WriteArray(i, res, count);
                i += count;
              }
            }

            internal virtual void Op(long[] col1, int[] col2, sbyte[] res, int count) { }

          }

          partial class BinaryOperation
          {
            void process(long[] col1, int[] col2, byte[] res)
            {
              var filter = _filterOids != null;
              var cOffset = filter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
              var dOffset = filter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
              var c = !filter || _columns[0].Count == _filterOids.Count;
              var d = !filter || _columns[1].Count == _filterOids.Count;

              long i = 0;
              while (i < _resLength)
              {
                var count = (int)Math.Min(_resLength - i, 100000L);

                //read
                if (c)
                {
                  _columns[0].ReadArray(i + cOffset, col1, count);
                }
                else
                {
                  //use filter columns to read values
                  _columns[0].ReadArray(_filterOids, i, col1, count);
                }

                if (d)
                {
                  _columns[1].ReadArray(i + dOffset, col2, count);
                }
                else
                {
                  _columns[1].ReadArray(_filterOids, i, col2, count);
                }

                //compute
                Op(col1, col2, res, count);

                //write
                _resultColumn.WriteArray(i, res, count);
                i += count;
              }
            }

            internal virtual void Op(long[] col1, int[] col2, byte[] res, int count) { }

          }

          partial class BinaryOperation
          {
            void process(long[] col1, int[] col2, char[] res)
            {
              var filter = _filterOids != null;
              var cOffset = filter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
              var dOffset = filter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
              var c = !filter || _columns[0].Count == _filterOids.Count;
              var d = !filter || _columns[1].Count == _filterOids.Count;

              long i = 0;
              while (i < _resLength)
              {
                var count = (int)Math.Min(_resLength - i, 100000L);

                //read
                if (c)
                {
                  _columns[0].ReadArray(i + cOffset, col1, count);
                }
                else
                {
                  //use filter columns to read values
                  _columns[0].ReadArray(_filterOids, i, col1, count);
                }

                if (d)
                {
                  _columns[1].ReadArray(i + dOffset, col2, count);
                }
                else
                {
                  _columns[1].ReadArray(_filterOids, i, col2, count);
                }

                //compute
                Op(col1, col2, res, count);

                //write
                _resultColumn.WriteArray(i, res, count);
                i += count;
              }
            }

            internal virtual void Op(long[] col1, int[] col2, char[] res, int count) { }

          }

          partial class BinaryOperation
          {
            void process(long[] col1, int[] col2, double[] res)
            {
              var filter = _filterOids != null;
              var cOffset = filter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
              var dOffset = filter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
              var c = !filter || _columns[0].Count == _filterOids.Count;
              var d = !filter || _columns[1].Count == _filterOids.Count;

              long i = 0;
              while (i < _resLength)
              {
                var count = (int)Math.Min(_resLength - i, 100000L);

                //read
                if (c)
                {
                  _columns[0].ReadArray(i + cOffset, col1, count);
                }
                else
                {
                  //use filter columns to read values
                  _columns[0].ReadArray(_filterOids, i, col1, count);
                }

                if (d)
                {
                  _columns[1].ReadArray(i + dOffset, col2, count);
                }
                else
                {
                  _columns[1].ReadArray(_filterOids, i, col2, count);
                }

                //compute
                Op(col1, col2, res, count);

                //write
                _resultColumn.WriteArray(i, res, count);
                i += count;
              }
            }

            internal virtual void Op(long[] col1, int[] col2, double[] res, int count) { }

          }

          partial class BinaryOperation
          {
            void process(long[] col1, int[] col2, float[] res)
            {
              var filter = _filterOids != null;
              var cOffset = filter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
              var dOffset = filter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
              var c = !filter || _columns[0].Count == _filterOids.Count;
              var d = !filter || _columns[1].Count == _filterOids.Count;

              long i = 0;
              while (i < _resLength)
              {
                var count = (int)Math.Min(_resLength - i, 100000L);

                //read
                if (c)
                {
                  _columns[0].ReadArray(i + cOffset, col1, count);
                }
                else
                {
                  //use filter columns to read values
                  _columns[0].ReadArray(_filterOids, i, col1, count);
                }

                if (d)
                {
                  _columns[1].ReadArray(i + dOffset, col2, count);
                }
                else
                {
                  _columns[1].ReadArray(_filterOids, i, col2, count);
                }

                //compute
                Op(col1, col2, res, count);

                //write
                _resultColumn.WriteArray(i, res, count);
                i += count;
              }
            }

            internal virtual void Op(long[] col1, int[] col2, float[] res, int count) { }

          }

          partial class BinaryOperation
          {
            void process(long[] col1, int[] col2, decimal[] res)
            {
              var filter = _filterOids != null;
              var cOffset = filter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
              var dOffset = filter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
              var c = !filter || _columns[0].Count == _filterOids.Count;
              var d = !filter || _columns[1].Count == _filterOids.Count;

              long i = 0;
              while (i < _resLength)
              {
                var count = (int)Math.Min(_resLength - i, 100000L);

                //read
                if (c)
                {
                  _columns[0].ReadArray(i + cOffset, col1, count);
                }
                else
                {
                  //use filter columns to read values
                  _columns[0].ReadArray(_filterOids, i, col1, count);
                }

                if (d)
                {
                  _columns[1].ReadArray(i + dOffset, col2, count);
                }
                else
                {
                  _columns[1].ReadArray(_filterOids, i, col2, count);
                }

                //compute
                Op(col1, col2, res, count);

                //write
                _resultColumn.WriteArray(i, res, count);
                i += count;
              }
            }

            internal virtual void Op(long[] col1, int[] col2, decimal[] res, int count) { }

          }

          // short

          partial class BinaryOperation
          {
            void process(long[] col1, short[] col2, long[] res)
            {
              var filter = _filterOids != null;
              var cOffset = filter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
              var dOffset = filter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
              var c = !filter || _columns[0].Count == _filterOids.Count;
              var d = !filter || _columns[1].Count == _filterOids.Count;

              long i = 0;
              while (i < _resLength)
              {
                var count = (int)Math.Min(_resLength - i, 100000L);

                //read
                if (c)
                {
                  _columns[0].ReadArray(i + cOffset, col1, count);
                }
                else
                {
                  //use filter columns to read values
                  _columns[0].ReadArray(_filterOids, i, col1, count);
                }

                if (d)
                {
                  _columns[1].ReadArray(i + dOffset, col2, count);
                }
                else
                {
                  _columns[1].ReadArray(_filterOids, i, col2, count);
                }

                //compute
                Op(col1, col2, res, count);

                //write
                _resultColumn.WriteArray(i, res, count);
                i += count;
              }
            }

            internal virtual void Op(long[] col1, short[] col2, long[] res, int count) { }

          }

          partial class BinaryOperation
          {
            void process(long[] col1, short[] col2, int[] res)
            {
              var filter = _filterOids != null;
              var cOffset = filter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
              var dOffset = filter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
              var c = !filter || _columns[0].Count == _filterOids.Count;
              var d = !filter || _columns[1].Count == _filterOids.Count;

              long i = 0;
              while (i < _resLength)
              {
                var count = (int)Math.Min(_resLength - i, 100000L);

                //read
                if (c)
                {
                  _columns[0].ReadArray(i + cOffset, col1, count);
                }
                else
                {
                  //use filter columns to read values
                  _columns[0].ReadArray(_filterOids, i, col1, count);
                }

                if (d)
                {
                  _columns[1].ReadArray(i + dOffset, col2, count);
                }
                else
                {
                  _columns[1].ReadArray(_filterOids, i, col2, count);
                }

                //compute
                Op(col1, col2, res, count);

                //write
                _resultColumn.WriteArray(i, res, count);
                i += count;
              }
            }

            internal virtual void Op(long[] col1, short[] col2, int[] res, int count) { }

          }

          partial class BinaryOperation
          {
            void process(long[] col1, short[] col2, short[] res)
            {
              var filter = _filterOids != null;
              var cOffset = filter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
              var dOffset = filter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
              var c = !filter || _columns[0].Count == _filterOids.Count;
              var d = !filter || _columns[1].Count == _filterOids.Count;

              long i = 0;
              while (i < _resLength)
              {
                var count = (int)Math.Min(_resLength - i, 100000L);

                //read
                if (c)
                {
                  _columns[0].ReadArray(i + cOffset, col1, count);
                }
                else
                {
                  //use filter columns to read values
                  _columns[0].ReadArray(_filterOids, i, col1, count);
                }

                if (d)
                {
                  _columns[1].ReadArray(i + dOffset, col2, count);
                }
                else
                {
                  _columns[1].ReadArray(_filterOids, i, col2, count);
                }

                //compute
                Op(col1, col2, res, count);

                //write
                _resultColumn.WriteArray(i, res, count);
                i += count;
              }
            }

            internal virtual void Op(long[] col1, short[] col2, short[] res, int count) { }

          }

          partial class BinaryOperation
          {
            void process(long[] col1, short[] col2, sbyte[] res)
            {
              var filter = _filterOids != null;
              var cOffset = filter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
              var dOffset = filter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
              var c = !filter || _columns[0].Count == _filterOids.Count;
              var d = !filter || _columns[1].Count == _filterOids.Count;

              long i = 0;
              while (i < _resLength)
              {
                var count = (int)Math.Min(_resLength - i, 100000L);

                //read
                if (c)
                {
                  _columns[0].ReadArray(i + cOffset, col1, count);
                }
                else
                {
                  //use filter columns to read values
                  _columns[0].ReadArray(_filterOids, i, col1, count);
                }

                if (d)
                {
                  _columns[1].ReadArray(i + dOffset, col2, count);
                }
                else
                {
                  _columns[1].ReadArray(_filterOids, i, col2, count);
                }

                //compute
                Op(col1, col2, res, count);

                //write
                _resultColumn.WriteArray(i, res, count);
                i += count;
              }
            }

            internal virtual void Op(long[] col1, short[] col2, sbyte[] res, int count) { }

          }

          partial class BinaryOperation
          {
            void process(long[] col1, short[] col2, byte[] res)
            {
              var filter = _filterOids != null;
              var cOffset = filter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
              var dOffset = filter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
              var c = !filter || _columns[0].Count == _filterOids.Count;
              var d = !filter || _columns[1].Count == _filterOids.Count;

              long i = 0;
              while (i < _resLength)
              {
                var count = (int)Math.Min(_resLength - i, 100000L);

                //read
                if (c)
                {
                  _columns[0].ReadArray(i + cOffset, col1, count);
                }
                else
                {
                  //use filter columns to read values
                  _columns[0].ReadArray(_filterOids, i, col1, count);
                }

                if (d)
                {
                  _columns[1].ReadArray(i + dOffset, col2, count);
                }
                else
                {
                  _columns[1].ReadArray(_filterOids, i, col2, count);
                }

                //compute
                Op(col1, col2, res, count);

                //write
                _resultColumn.WriteArray(i, res, count);
                i += count;
              }
            }

            internal virtual void Op(long[] col1, short[] col2, byte[] res, int count) { }

          }

          partial class BinaryOperation
          {
            void process(long[] col1, short[] col2, char[] res)
            {
              var filter = _filterOids != null;
              var cOffset = filter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
              var dOffset = filter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
              var c = !filter || _columns[0].Count == _filterOids.Count;
              var d = !filter || _columns[1].Count == _filterOids.Count;

              long i = 0;
              while (i < _resLength)
              {
                var count = (int)Math.Min(_resLength - i, 100000L);

                //read
                if (c)
                {
                  _columns[0].ReadArray(i + cOffset, col1, count);
                }
                else
                {
                  //use filter columns to read values
                  _columns[0].ReadArray(_filterOids, i, col1, count);
                }

                if (d)
                {
                  _columns[1].ReadArray(i + dOffset, col2, count);
                }
                else
                {
                  _columns[1].ReadArray(_filterOids, i, col2, count);
                }

                //compute
                Op(col1, col2, res, count);

                //write
                _resultColumn.WriteArray(i, res, count);
                i += count;
              }
            }

            internal virtual void Op(long[] col1, short[] col2, char[] res, int count) { }

          }

          partial class BinaryOperation
          {
            void process(long[] col1, short[] col2, double[] res)
            {
              var filter = _filterOids != null;
              var cOffset = filter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
              var dOffset = filter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
              var c = !filter || _columns[0].Count == _filterOids.Count;
              var d = !filter || _columns[1].Count == _filterOids.Count;

              long i = 0;
              while (i < _resLength)
              {
                var count = (int)Math.Min(_resLength - i, 100000L);

                //read
                if (c)
                {
                  _columns[0].ReadArray(i + cOffset, col1, count);
                }
                else
                {
                  //use filter columns to read values
                  _columns[0].ReadArray(_filterOids, i, col1, count);
                }

                if (d)
                {
                  _columns[1].ReadArray(i + dOffset, col2, count);
                }
                else
                {
                  _columns[1].ReadArray(_filterOids, i, col2, count);
                }

                //compute
                Op(col1, col2, res, count);

                //write
                _resultColumn.WriteArray(i, res, count);
                i += count;
              }
            }

            internal virtual void Op(long[] col1, short[] col2, double[] res, int count) { }

          }

          partial class BinaryOperation
          {
            void process(long[] col1, short[] col2, float[] res)
            {
              var filter = _filterOids != null;
              var cOffset = filter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
              var dOffset = filter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
              var c = !filter || _columns[0].Count == _filterOids.Count;
              var d = !filter || _columns[1].Count == _filterOids.Count;

              long i = 0;
              while (i < _resLength)
              {
                var count = (int)Math.Min(_resLength - i, 100000L);

                //read
                if (c)
                {
                  _columns[0].ReadArray(i + cOffset, col1, count);
                }
                else
                {
                  //use filter columns to read values
                  _columns[0].ReadArray(_filterOids, i, col1, count);
                }

                if (d)
                {
                  _columns[1].ReadArray(i + dOffset, col2, count);
                }
                else
                {
                  _columns[1].ReadArray(_filterOids, i, col2, count);
                }

                //compute
                Op(col1, col2, res, count);

                //write
                _resultColumn.WriteArray(i, res, count);
                i += count;
              }
            }

            internal virtual void Op(long[] col1, short[] col2, float[] res, int count) { }

          }

          partial class BinaryOperation
          {
            void process(long[] col1, short[] col2, decimal[] res)
            {
              var filter = _filterOids != null;
              var cOffset = filter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
              var dOffset = filter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
              var c = !filter || _columns[0].Count == _filterOids.Count;
              var d = !filter || _columns[1].Count == _filterOids.Count;

              long i = 0;
              while (i < _resLength)
              {
                var count = (int)Math.Min(_resLength - i, 100000L);

                //read
                if (c)
                {
                  _columns[0].ReadArray(i + cOffset, col1, count);
                }
                else
                {
                  //use filter columns to read values
                  _columns[0].ReadArray(_filterOids, i, col1, count);
                }

                if (d)
                {
                  _columns[1].ReadArray(i + dOffset, col2, count);
                }
                else
                {
                  _columns[1].ReadArray(_filterOids, i, col2, count);
                }

                //compute
                Op(col1, col2, res, count);

                //write
                _resultColumn.WriteArray(i, res, count);
                i += count;
              }
            }

            internal virtual void Op(long[] col1, short[] col2, decimal[] res, int count) { }

          }

          // sbyte

          partial class BinaryOperation
          {
            void process(long[] col1, sbyte[] col2, long[] res)
            {
              var filter = _filterOids != null;
              var cOffset = filter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
              var dOffset = filter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
              var c = !filter || _columns[0].Count == _filterOids.Count;
              var d = !filter || _columns[1].Count == _filterOids.Count;

              long i = 0;
              while (i < _resLength)
              {
                var count = (int)Math.Min(_resLength - i, 100000L);

                //read
                if (c)
                {
                  _columns[0].ReadArray(i + cOffset, col1, count);
                }
                else
                {
                  //use filter columns to read values
                  _columns[0].ReadArray(_filterOids, i, col1, count);
                }

                if (d)
                {
                  _columns[1].ReadArray(i + dOffset, col2, count);
                }
                else
                {
                  _columns[1].ReadArray(_filterOids, i, col2, count);
                }

                //compute
                Op(col1, col2, res, count);

                //write
                _resultColumn.WriteArray(i, res, count);
                i += count;
              }
            }

            internal virtual void Op(long[] col1, sbyte[] col2, long[] res, int count) { }

          }

          partial class BinaryOperation
          {
            void process(long[] col1, sbyte[] col2, int[] res)
            {
              var filter = _filterOids != null;
              var cOffset = filter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
              var dOffset = filter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
              var c = !filter || _columns[0].Count == _filterOids.Count;
              var d = !filter || _columns[1].Count == _filterOids.Count;

              long i = 0;
              while (i < _resLength)
              {
                var count = (int)Math.Min(_resLength - i, 100000L);

                //read
                if (c)
                {
                  _columns[0].ReadArray(i + cOffset, col1, count);
                }
                else
                {
                  //use filter columns to read values
                  _columns[0].ReadArray(_filterOids, i, col1, count);
                }

                if (d)
                {
                  _columns[1].ReadArray(i + dOffset, col2, count);
                }
                else
                {
                  _columns[1].ReadArray(_filterOids, i, col2, count);
                }

                //compute
                Op(col1, col2, res, count);

                //write
                _resultColumn.WriteArray(i, res, count);
                i += count;
              }
            }

            internal virtual void Op(long[] col1, sbyte[] col2, int[] res, int count) { }

          }

          partial class BinaryOperation
          {
            void process(long[] col1, sbyte[] col2, short[] res)
            {
              var filter = _filterOids != null;
              var cOffset = filter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
              var dOffset = filter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
              var c = !filter || _columns[0].Count == _filterOids.Count;
              var d = !filter || _columns[1].Count == _filterOids.Count;

              long i = 0;
              while (i < _resLength)
              {
                var count = (int)Math.Min(_resLength - i, 100000L);

                //read
                if (c)
                {
                  _columns[0].ReadArray(i + cOffset, col1, count);
                }
                else
                {
                  //use filter columns to read values
                  _columns[0].ReadArray(_filterOids, i, col1, count);
                }

                if (d)
                {
                  _columns[1].ReadArray(i + dOffset, col2, count);
                }
                else
                {
                  _columns[1].ReadArray(_filterOids, i, col2, count);
                }

                //compute
                Op(col1, col2, res, count);

                //write
                _resultColumn.WriteArray(i, res, count);
                i += count;
              }
            }

            internal virtual void Op(long[] col1, sbyte[] col2, short[] res, int count) { }

          }
#endregion
}
