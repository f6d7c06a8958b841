// Find: the lookups of stored indexes and projections in the metadata that ColumnImpl,
// MultiColumn, Index, Index2 and BaseIndex call (Find.Index, Find.Projection,
// Find.BaseColumnForIndex). No copy of the class stands in the parts; written from its callers and
// from the names under which Index, Index2 and Projection register their columns
// ("IndexValues" keyed by the column names, "Projection" keyed by column and index values).
using System.Linq;

namespace C1.DataEngine
{
    internal static class Find
    {
        /// <summary>The index stored for the column, or null when none was built yet.</summary>
        internal static BaseIndex Index(ColumnImpl column)
        {
            var values = column.Meta.Find(Const.Operations.IndexValues, new string[] { column.FullName }, false);
            return values != null ? new Index(column) : null;
        }

        /// <summary>The index stored for the columns, or null when none was built yet.</summary>
        internal static BaseIndex2 Index(MultiColumn column)
        {
            return HasIndex(column.Columns) ? new Index2(column) : null;
        }

        /// <summary>The stored projection of the column over the index values, or null.</summary>
        internal static ColumnImpl Projection(string indexValues, ColumnImpl column)
        {
            return column.Meta.Find(Const.Operations.Projection, new string[] { column.FullName, indexValues }, false);
        }

        /// <summary>The stored projection of the column over the index values of several columns, or null.</summary>
        internal static ColumnImpl Projection(string[] indexValues, ColumnImpl column)
        {
            return column.Meta.Find(Const.Operations.Projection, new string[] { column.FullName }.Concat(indexValues).ToArray(), false);
        }

        /// <summary>
        /// The longest leading part of the columns that already has a stored index, which a new
        /// index over all the columns can start from; null when there is none.
        /// </summary>
        internal static MultiColumn BaseColumnForIndex(MultiColumn column)
        {
            for (int n = column.Columns.Length - 1; n > 0; n--)
            {
                var lead = column.Columns.Take(n).ToArray();
                if (HasIndex(lead))
                    return new MultiColumn(lead);
            }
            return null;
        }

        // Index2 registers the values of each column under the column's name followed by all the
        // names; a single column under its name alone.
        private static bool HasIndex(ColumnImpl[] columns)
        {
            if (columns.Length == 0)
                return false;
            var meta = columns[0].Meta;
            string[] all = columns.Select(c => c.FullName).ToArray();
            string[] names = columns.Length == 1 ? all : new string[] { all[0] }.Concat(all).ToArray();
            return meta.Find(Const.Operations.IndexValues, names, false) != null;
        }
    }

    /// <summary>Conversion of raw column values to double, for the weighted aggregates.</summary>
    internal static class Converter
    {
        /// <summary>
        /// Reads count values of the given type from the column data at ptr, starting at value
        /// offset, into dest as doubles.
        /// </summary>
        internal static unsafe void ConvertToDouble(System.Type type, byte* ptr, long offset, int count, double[] dest)
        {
            for (int i = 0; i < count; i++)
            {
                long k = offset + i;
                if (type == typeof(double)) dest[i] = ((double*)ptr)[k];
                else if (type == typeof(float)) dest[i] = ((float*)ptr)[k];
                else if (type == typeof(long)) dest[i] = ((long*)ptr)[k];
                else if (type == typeof(int)) dest[i] = ((int*)ptr)[k];
                else if (type == typeof(short)) dest[i] = ((short*)ptr)[k];
                else if (type == typeof(sbyte)) dest[i] = ((sbyte*)ptr)[k];
                else if (type == typeof(byte)) dest[i] = ptr[k];
                else if (type == typeof(char)) dest[i] = ((char*)ptr)[k];
                else if (type == typeof(decimal)) dest[i] = (double)((decimal*)ptr)[k];
                else throw new System.InvalidCastException();
            }
        }
    }
}
