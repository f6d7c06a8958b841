using System;
using System.Collections.Generic;

namespace C1.Web.Mvc
{
    /// <summary>
    /// The sort descriptors that grids register for their sort requests: the name a request's sort carries and the
    /// column info type it is read as (MultiRow registers its cell infos). Written from its caller.
    /// </summary>
    internal static class SortHelper
    {
        private static readonly Dictionary<string, Type> _descriptors = new Dictionary<string, Type>();

        public static void AddSortDescriptor<TColumnInfo>(string name) where TColumnInfo : ColumnInfo
        {
            lock (_descriptors)
            {
                _descriptors[name] = typeof(TColumnInfo);
            }
        }
    }
}
