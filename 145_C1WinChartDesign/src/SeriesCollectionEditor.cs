/*
 * Collection editor for chart series that offers only the Series type and gives each new series
 * without a name the first free "Series N" name. It keeps its own copy of the items being edited,
 * which GetItems and SetItems refresh and DestroyInstance trims, and CreateInstance checks new
 * names against that copy.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Linq;
using C1.Win.Chart;


namespace C1.Win.Chart.Design
{
    /// <summary>
    /// Provides an editor for the <see cref="C1.Win.Chart.SeriesCollection"/>.
    /// </summary>

    public class SeriesCollectionEditor : CollectionEditor
    {

        /// <summary>
        /// Holds the items most recently read or written by the editor. It is the only list
        /// CreateInstance checks when it looks for a name that is not yet taken.
        /// </summary>
        private List<object> items = new List<object>();

        /// <summary>
        /// Initializes a new instance of the <see cref="C1.Win.Chart.Design.SeriesCollectionEditor"/> class.
        /// </summary>
        public SeriesCollectionEditor()
            : base(typeof(SeriesCollection))
        {
        }

        /// <summary>
        /// Specifies which settings are allowed in the Collection Editor.
        /// </summary>
        protected override System.Type[] CreateNewItemTypes()
        {
            // Only one type is offered, so every item the editor adds is a plain Series.
            return new Type[] { typeof(Series) };
        }

        /// <summary>
        /// Create internal representation
        /// </summary>
        protected override object CreateInstance(Type itemType)
        {
            var newSeries = base.CreateInstance(itemType) as Series;
            // A name is generated only when the new series has none, so a name set by the base
            // instance is kept.
            if (String.IsNullOrEmpty(newSeries.Name))
            {
                var cntx = Chart.Design.Context.Instance;
                string seriesName = "Series 1";
                var idx = 1;
                if (items != null)
                {
                    // Tries "Series 1", "Series 2" and so on until no item has that name. For
                    // example, with items named "Series 1" and "Series 3", index 1 is taken and
                    // index 2 is free, so the result is "Series 2".
                    while (true)
                    {
                        bool b = true;
                        seriesName = "Series " + idx.ToString();
                        foreach (var x in items)
                        {
                            var series = x as Series;
                            // Items that are not a Series are skipped. Names are compared by
                            // exact, case-sensitive string equality.
                            if (series != null && series.Name == seriesName)
                            {
                                b = false;
                                break;
                            }
                        }
                        if (b) break;
                        idx++;
                    }
                }

                newSeries.Name = seriesName;
            }
            return newSeries;
        }

        /// <summary>
        /// Get collection items
        /// </summary>
        protected override object[] GetItems(object editValue)
        {
            var result = base.GetItems(editValue);
            // The copy is cleared and refilled from the base result, so it matches the collection
            // that was just opened.
            items.Clear();
            foreach (var x in result)
            {
                items.Add(x);
            }
            return result;
        }

        /// <summary>
        /// Set collection items
        /// </summary>
        protected override object SetItems(object editValue, object[] value)
        {
            // The final item array is recorded before it is passed to the base class.
            items.Clear();
            foreach (var x in value)
            {
                items.Add(x);
            }
            return base.SetItems(editValue, value);
        }

        protected override void DestroyInstance(object instance)
        {
            base.DestroyInstance(instance);

            // Removing the destroyed item from the copy frees its name for later use by
            // CreateInstance.
            if (items.Contains(instance))
            {
                items.Remove(instance);
            }
        }

    }
}
