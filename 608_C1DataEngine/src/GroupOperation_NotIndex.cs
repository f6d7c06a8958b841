/*
 * Computes the aggregate of the source column as one single value, for Exec's path without a
 * grouping index. It picks element types for a 100000-element source buffer and a one-element
 * result buffer from the Type of the source and result columns. It then hands both buffers to the
 * typed overload that matches the pair. Nine types give 81 pairs, and any other combination
 * returns without computing.
 */
using System;

#pragma warning disable
namespace C1.DataEngine
{
  partial class GroupOperation : BaseGroupOperation
  {
    /// <summary>
    /// Exec calls this only after setting _range and registering the result column with the
    /// metadata, so both are already in place when an overload runs. Exec returns the result column
    /// afterwards whether or not anything was computed.
    /// </summary>
    private void ProcessWithNoGrouping()
    {
      // A missing source or result column leaves the result untouched.
      if (_column == null || _resultColumn == null)
        return;

      // The source buffer holds this many elements, the same count the grouped path uses. The
      // result buffer needs only one slot, because the whole range forms one group.
      const int size = 100000;
      Type srcType = _column.Type;
      // Type, not the DisplayType used for the result's display type, selects the branch.
      Type resType = _resultColumn.Type;

      // A long source buffer of 100000 elements takes 800000 bytes, while the result slot takes
      // between 1 and 16 bytes depending on its type.
      if (srcType == typeof(long))
      {
        // Every source branch tries the result types in the same order: long, int, short, sbyte,
        // byte, char, double, float, decimal. Only the first match runs.
        if (resType == typeof(long))
          ProcessWithNoGrouping(new long[size], new long[1]);
        else if (resType == typeof(int))
          ProcessWithNoGrouping(new long[size], new int[1]);
        else if (resType == typeof(short))
          ProcessWithNoGrouping(new long[size], new short[1]);
        else if (resType == typeof(sbyte))
          ProcessWithNoGrouping(new long[size], new sbyte[1]);
        else if (resType == typeof(byte))
          ProcessWithNoGrouping(new long[size], new byte[1]);
        else if (resType == typeof(char))
          ProcessWithNoGrouping(new long[size], new char[1]);
        else if (resType == typeof(double))
          ProcessWithNoGrouping(new long[size], new double[1]);
        else if (resType == typeof(float))
          ProcessWithNoGrouping(new long[size], new float[1]);
        else if (resType == typeof(decimal))
          ProcessWithNoGrouping(new long[size], new decimal[1]);
      }
      else if (srcType == typeof(int))
      {
        // An int source buffer takes 400000 bytes, half of the long case.
        if (resType == typeof(long))
          ProcessWithNoGrouping(new int[size], new long[1]);
        else if (resType == typeof(int))
          ProcessWithNoGrouping(new int[size], new int[1]);
        else if (resType == typeof(short))
          ProcessWithNoGrouping(new int[size], new short[1]);
        else if (resType == typeof(sbyte))
          ProcessWithNoGrouping(new int[size], new sbyte[1]);
        else if (resType == typeof(byte))
          ProcessWithNoGrouping(new int[size], new byte[1]);
        else if (resType == typeof(char))
          ProcessWithNoGrouping(new int[size], new char[1]);
        else if (resType == typeof(double))
          ProcessWithNoGrouping(new int[size], new double[1]);
        else if (resType == typeof(float))
          ProcessWithNoGrouping(new int[size], new float[1]);
        else if (resType == typeof(decimal))
          ProcessWithNoGrouping(new int[size], new decimal[1]);
      }
      else if (srcType == typeof(short))
      {
        // A short source buffer takes 200000 bytes.
        if (resType == typeof(long))
          ProcessWithNoGrouping(new short[size], new long[1]);
        else if (resType == typeof(int))
          ProcessWithNoGrouping(new short[size], new int[1]);
        else if (resType == typeof(short))
          ProcessWithNoGrouping(new short[size], new short[1]);
        else if (resType == typeof(sbyte))
          ProcessWithNoGrouping(new short[size], new sbyte[1]);
        else if (resType == typeof(byte))
          ProcessWithNoGrouping(new short[size], new byte[1]);
        else if (resType == typeof(char))
          ProcessWithNoGrouping(new short[size], new char[1]);
        else if (resType == typeof(double))
          ProcessWithNoGrouping(new short[size], new double[1]);
        else if (resType == typeof(float))
          ProcessWithNoGrouping(new short[size], new float[1]);
        else if (resType == typeof(decimal))
          ProcessWithNoGrouping(new short[size], new decimal[1]);
      }
      else if (srcType == typeof(sbyte))
      {
        // An sbyte source buffer takes 100000 bytes, one per element.
        if (resType == typeof(long))
          ProcessWithNoGrouping(new sbyte[size], new long[1]);
        else if (resType == typeof(int))
          ProcessWithNoGrouping(new sbyte[size], new int[1]);
        else if (resType == typeof(short))
          ProcessWithNoGrouping(new sbyte[size], new short[1]);
        else if (resType == typeof(sbyte))
          ProcessWithNoGrouping(new sbyte[size], new sbyte[1]);
        else if (resType == typeof(byte))
          ProcessWithNoGrouping(new sbyte[size], new byte[1]);
        else if (resType == typeof(char))
          ProcessWithNoGrouping(new sbyte[size], new char[1]);
        else if (resType == typeof(double))
          ProcessWithNoGrouping(new sbyte[size], new double[1]);
        else if (resType == typeof(float))
          ProcessWithNoGrouping(new sbyte[size], new float[1]);
        else if (resType == typeof(decimal))
          ProcessWithNoGrouping(new sbyte[size], new decimal[1]);
      }
      else if (srcType == typeof(byte))
      {
        // A byte source buffer is also 100000 bytes; only the signedness of the elements differs
        // from the sbyte branch.
        if (resType == typeof(long))
          ProcessWithNoGrouping(new byte[size], new long[1]);
        else if (resType == typeof(int))
          ProcessWithNoGrouping(new byte[size], new int[1]);
        else if (resType == typeof(short))
          ProcessWithNoGrouping(new byte[size], new short[1]);
        else if (resType == typeof(sbyte))
          ProcessWithNoGrouping(new byte[size], new sbyte[1]);
        else if (resType == typeof(byte))
          ProcessWithNoGrouping(new byte[size], new byte[1]);
        else if (resType == typeof(char))
          ProcessWithNoGrouping(new byte[size], new char[1]);
        else if (resType == typeof(double))
          ProcessWithNoGrouping(new byte[size], new double[1]);
        else if (resType == typeof(float))
          ProcessWithNoGrouping(new byte[size], new float[1]);
        else if (resType == typeof(decimal))
          ProcessWithNoGrouping(new byte[size], new decimal[1]);
      }
      else if (srcType == typeof(char))
      {
        // A char takes 2 bytes in .NET, so this source buffer takes 200000 bytes, the same as the
        // short case.
        if (resType == typeof(long))
          ProcessWithNoGrouping(new char[size], new long[1]);
        else if (resType == typeof(int))
          ProcessWithNoGrouping(new char[size], new int[1]);
        else if (resType == typeof(short))
          ProcessWithNoGrouping(new char[size], new short[1]);
        else if (resType == typeof(sbyte))
          ProcessWithNoGrouping(new char[size], new sbyte[1]);
        else if (resType == typeof(byte))
          ProcessWithNoGrouping(new char[size], new byte[1]);
        else if (resType == typeof(char))
          ProcessWithNoGrouping(new char[size], new char[1]);
        else if (resType == typeof(double))
          ProcessWithNoGrouping(new char[size], new double[1]);
        else if (resType == typeof(float))
          ProcessWithNoGrouping(new char[size], new float[1]);
        else if (resType == typeof(decimal))
          ProcessWithNoGrouping(new char[size], new decimal[1]);
      }
      else if (srcType == typeof(double))
      {
        // A double source buffer takes 800000 bytes, the same as the long case.
        if (resType == typeof(long))
          ProcessWithNoGrouping(new double[size], new long[1]);
        else if (resType == typeof(int))
          ProcessWithNoGrouping(new double[size], new int[1]);
        else if (resType == typeof(short))
          ProcessWithNoGrouping(new double[size], new short[1]);
        else if (resType == typeof(sbyte))
          ProcessWithNoGrouping(new double[size], new sbyte[1]);
        else if (resType == typeof(byte))
          ProcessWithNoGrouping(new double[size], new byte[1]);
        else if (resType == typeof(char))
          ProcessWithNoGrouping(new double[size], new char[1]);
        else if (resType == typeof(double))
          ProcessWithNoGrouping(new double[size], new double[1]);
        else if (resType == typeof(float))
          ProcessWithNoGrouping(new double[size], new float[1]);
        else if (resType == typeof(decimal))
          ProcessWithNoGrouping(new double[size], new decimal[1]);
      }
      else if (srcType == typeof(float))
      {
        // A float source buffer takes 400000 bytes.
        if (resType == typeof(long))
          ProcessWithNoGrouping(new float[size], new long[1]);
        else if (resType == typeof(int))
          ProcessWithNoGrouping(new float[size], new int[1]);
        else if (resType == typeof(short))
          ProcessWithNoGrouping(new float[size], new short[1]);
        else if (resType == typeof(sbyte))
          ProcessWithNoGrouping(new float[size], new sbyte[1]);
        else if (resType == typeof(byte))
          ProcessWithNoGrouping(new float[size], new byte[1]);
        else if (resType == typeof(char))
          ProcessWithNoGrouping(new float[size], new char[1]);
        else if (resType == typeof(double))
          ProcessWithNoGrouping(new float[size], new double[1]);
        else if (resType == typeof(float))
          ProcessWithNoGrouping(new float[size], new float[1]);
        else if (resType == typeof(decimal))
          ProcessWithNoGrouping(new float[size], new decimal[1]);
      }
      else if (srcType == typeof(decimal))
      {
        // A decimal takes 16 bytes, so this branch allocates the largest source buffer, 1600000
        // bytes. A decimal result slot adds 16 bytes more.
        if (resType == typeof(long))
          ProcessWithNoGrouping(new decimal[size], new long[1]);
        else if (resType == typeof(int))
          ProcessWithNoGrouping(new decimal[size], new int[1]);
        else if (resType == typeof(short))
          ProcessWithNoGrouping(new decimal[size], new short[1]);
        else if (resType == typeof(sbyte))
          ProcessWithNoGrouping(new decimal[size], new sbyte[1]);
        else if (resType == typeof(byte))
          ProcessWithNoGrouping(new decimal[size], new byte[1]);
        else if (resType == typeof(char))
          ProcessWithNoGrouping(new decimal[size], new char[1]);
        else if (resType == typeof(double))
          ProcessWithNoGrouping(new decimal[size], new double[1]);
        else if (resType == typeof(float))
          ProcessWithNoGrouping(new decimal[size], new float[1]);
        else if (resType == typeof(decimal))
          ProcessWithNoGrouping(new decimal[size], new decimal[1]);
      }
    }
  }
}
