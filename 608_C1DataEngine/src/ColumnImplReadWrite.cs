/*
 * Header stored at the start of every column view, with its byte size computed once.
 */
using System;

namespace C1.DataEngine
{
    partial class ColumnImpl
    {
        struct Header
        {
            /// <summary>
            /// Comes first, so writing a long at view offset 0 updates it.
            /// </summary>
            public long Count;
            public int Type;
            public bool AllowNull;
            public any NullValue;

            public Header(long count, int type, bool allowNull, any nullValue)
            {
                Count = count;
                Type = type;
                AllowNull = allowNull;
                NullValue = nullValue;
            }
        }

        static ColumnImpl()
        {
            hlen = Utils.SizeOf(typeof(Header));
        }
    }

}
