using System.Collections;
using System.Collections.Generic;
using System.Linq;
using C1.JsonNet;

namespace C1.Web.Mvc.GridFilter
{
    /// <summary>
    /// Applies the column filters of a grid's request to its server-side view; written from its caller
    /// (FlexGridFilter). The request's extra data carries the filters in the form the grid filter writes them
    /// (its ColumnFilters, as "columnFilters").
    /// </summary>
    internal static class FlexGridFilterHelper
    {
        public static void ExecuteWithRequest<T>(ICollectionView<T> view, Hashtable extraRequestData)
        {
            if (view == null || extraRequestData == null || !extraRequestData.ContainsKey("columnFilters"))
            {
                return;
            }
            var filters = JsonHelper.DeserializeObject<List<ColumnFilter>>(JsonHelper.SerializeObject(extraRequestData["columnFilters"]))
                ?? new List<ColumnFilter>();
            view.Filter = item => filters.All(f => string.IsNullOrEmpty(f.Column) || f.Apply(GetValue(item, f.Column), f.Format));
            view.Refresh();
        }

        private static object GetValue(object item, string path)
        {
            foreach (var name in path.Split('.'))
            {
                if (item == null)
                {
                    return null;
                }
                var property = item.GetType().GetProperty(name);
                item = property == null ? null : property.GetValue(item);
            }
            return item;
        }
    }
}
