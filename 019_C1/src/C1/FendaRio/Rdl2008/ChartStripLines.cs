/*
 * Holds the ChartStripLine items of a ChartAxis, wrapping the base OwnedCollection's untyped
 * owner, index and item-type members in typed casts.
 */
using System;
using C1.FenleVel.Serialization;

namespace C1.FendaRio.Rdl2008
{
    /// <summary>
    ///	Collection of ChartStripLine elements
    /// </summary>
    [C1ClassSerialization(true)]
    public class ChartStripLines : C1.FenleVel.OwnedCollection
    {
        public ChartStripLines(C1.FenleVel.ICollectionOwner owner)
            : base(owner)
        {
        }

        internal bool ShouldSerialize()
        {
            // Serialization is skipped only when the collection is empty.
            return this.Count > 0;
        }

        protected internal override Type GetItemType()
        {
            return typeof(ChartStripLine);
        }

        public ChartAxis Owner
        {
            get
            {
                // The cast throws InvalidCastException if the constructor's owner is not a
                // ChartAxis.
                return (ChartAxis)base.Owner;
            }
        }

        public new ChartStripLine this[int index]
        {
            get
            {
                // The cast throws InvalidCastException if the stored item is not a ChartStripLine.
                return (ChartStripLine)GetByIndex(index);
            }
            set
            {
                SetByIndex(index, value);
            }
        }


    }


}
