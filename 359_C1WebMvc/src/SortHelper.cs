using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using C1.JsonNet;

namespace C1.Web.Mvc.Grid
{
    /// <summary>
    /// The sort descriptors that grids register for their sort requests: the name a request's sort carries and the
    /// column info type it is read as (MultiRow registers its cell infos; a grid's own columns are read as ColumnInfo
    /// under "sortColumns"), and the display-value sort of a grid's read request. Written from its callers, in the
    /// namespace the MVC 5 MultiRow (412) names it by.
    /// </summary>
    internal static class SortHelper
    {
        private static readonly Dictionary<string, Type> _descriptors = new Dictionary<string, Type> { { "sortColumns", typeof(ColumnInfo) } };

        // the key of the request's extra data under which the display-value maps of its sorted properties are left
        internal const string DisplayMapsKey = "_displayMaps";

        /// <summary>
        /// Reads the sorted columns a request carries and, for each whose data map sorts by display values (its
        /// lookup list given by getDisplaySource, null when it doesn't), leaves the map by the column's binding for
        /// the query to sort on.
        /// </summary>
        public static void ExecuteWithRequest<T>(CollectionViewRequest<T> request, Func<ColumnInfo, IEnumerable> getDisplaySource)
        {
            if (request == null || request.SortDescriptions == null)
            {
                return;
            }
            var maps = new Dictionary<string, DataMapInfo>();
            lock (_descriptors)
            {
                foreach (var descriptor in _descriptors.Where(d => request.ExtraRequestData.ContainsKey(d.Key)))
                {
                    var infos = (IEnumerable)JsonHelper.DeserializeObject(JsonHelper.SerializeObject(request.ExtraRequestData[descriptor.Key]),
                        typeof(List<>).MakeGenericType(descriptor.Value));
                    foreach (ColumnInfo info in infos ?? new ColumnInfo[0])
                    {
                        if (string.IsNullOrEmpty(info.Binding) || !request.SortDescriptions.Any(sd => sd.Property == info.Binding))
                        {
                            continue;
                        }
                        var source = getDisplaySource(info);
                        if (source != null)
                        {
                            info.DataMap.ItemsSource = source.Cast<object>().ToList();
                            maps[info.Binding] = info.DataMap;
                        }
                    }
                }
            }
            request.ExtraRequestData[DisplayMapsKey] = maps;
        }

        public static void AddSortDescriptor<TColumnInfo>(string name) where TColumnInfo : ColumnInfo
        {
            lock (_descriptors)
            {
                _descriptors[name] = typeof(TColumnInfo);
            }
        }
    }
}
