/*
 * Holds the strip lines of a chart axis as an owned collection of ChartStripLine items, with typed
 * access to the owning axis and to items by index.
 */
using System;
using C1.FenleVel;
using C1.FenleVel.Serialization;


namespace C1.FendaRio.Rdl2008
{
    [C1ClassSerialization(true)]
    public class ChartStripLines : OwnedCollection
    {
        public ChartStripLines(ICollectionOwner owner)
            : base(owner)
        {
        }

        /// <summary>
        /// Written only when at least one strip line exists; an empty collection is left out.
        /// </summary>
        internal bool ShouldSerialize()
        {
            return Count > 0;
        }

        protected internal override Type GetItemType()
        {
            return typeof(ChartStripLine);
        }

        public ChartAxis Owner
        {
            get
            {
                return (ChartAxis)base.Owner;
            }
        }

        public ChartStripLine this[int index]
        {
            get
            {
                return (ChartStripLine)GetByIndex(index);
            }
            set
            {
                SetByIndex(index, value);
            }
        }
    }
}
