/*
 * Copies the chart groups of a ChartGroupsCollection into a separate CollectionBase list and
 * exposes them through a get-only typed indexer.
 */
using System.Collections;
using System.Xml.Serialization;

namespace C1.Win.DorviRo
{
    /// <summary>
    /// Helper class for serializing ChartGroupsCollection.
    /// </summary>
    internal class ChartGroupsCollectionForSerialization : CollectionBase
    {
        internal ChartGroupsCollectionForSerialization()
        { }

        internal ChartGroupsCollectionForSerialization(ChartGroupsCollection groups)
        {
            foreach (ChartGroup group in groups)
            {
                // Adding to InnerList skips the CollectionBase insert hooks, and later changes to
                // the source collection do not appear here.
                this.InnerList.Add(group);
            }
        }

        public ChartGroup this[int index]
        {
            get
            {
                // An index outside the list throws ArgumentOutOfRangeException.
                return ((ChartGroup)this.InnerList[index]);
            }
        }
    }
}
