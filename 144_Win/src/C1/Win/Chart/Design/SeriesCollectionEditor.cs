/*
 * Edits a SeriesCollection at design time, offering Series as the only type of new item and giving
 * each new unnamed series a name. GetItems and SetItems copy the items being edited into a private
 * list, and DestroyInstance removes destroyed items from it. CreateInstance checks candidate names
 * against that list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.Design;

namespace C1.Win.Chart.Design
{
    public class SeriesCollectionEditor : System.ComponentModel.Design.CollectionEditor
    {
        public SeriesCollectionEditor()
            : base(typeof(SeriesCollection))
        {
        }

        protected override Type[] CreateNewItemTypes()
        {
            return new Type[] { typeof(Series) };
        }

        protected override object CreateInstance(Type itemType)
        {
            Series series = base.CreateInstance(itemType) as Series;
            // Only a series whose name is null or empty is renamed; a name already set is kept as
            // is.
            if (string.IsNullOrEmpty(series.Name))
            {
                string seriesId = "Series 1";
                if (_itemColection != null)
                {
                    var index = 1;
                    // Tries "Series 1", "Series 2" and so on until no Series in the list has that
                    // name. For example, with "Series 1" and "Series 3" present it picks "Series
                    // 2".
                    while (true)
                    {
                        var isValid = true;
                        seriesId = "Series " + index;
                        foreach (var item in _itemColection)
                        {
                            var iSeries = item as Series;
                            if (iSeries != null && iSeries.Name == seriesId)
                            {
                                isValid = false;
                                break;
                            }
                        }
                        if (isValid)
                        {
                            break;
                        }
                        ++index;
                    }
                }
                series.Name = seriesId;
            }
            return series;
        }

        protected override object[] GetItems(object editValue)
        {
            var items = base.GetItems(editValue);
            // Cleared before refilling, so the list holds exactly the items last read and no stale
            // ones.
            _itemColection.Clear();
            foreach (var item in items)
            {
                _itemColection.Add(item);
            }
            return items;
        }

        protected override object SetItems(object editValue, object[] value)
        {
            _itemColection.Clear();
            foreach (var item in value)
            {
                _itemColection.Add(item);
            }
            return base.SetItems(editValue, value);
        }

        protected override void DestroyInstance(object instance)
        {
            base.DestroyInstance(instance);
            if (_itemColection.Contains(instance))
            {
                _itemColection.Remove(instance);
            }
        }

        /// <summary>
        /// Items being edited. With an empty list the first new series is named "Series 1".
        /// </summary>
        List<object> _itemColection = new List<object>();
    }
}
