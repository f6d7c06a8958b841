/*
 * Internal enum naming the kinds of value a data item can hold.
 */
using System;

namespace C1.UWP.Core
{
    internal enum C1DataType
    {
      Null,
      Object,
      String,
      Number,
      Boolean,
      Date,
      Array
    }
}
