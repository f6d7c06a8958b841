using System;
using C1.FenleVel;
using C1.FenleVel.Serialization;

namespace C1.FendaRio.Rdl2008
{
    /// <summary>
    /// Collection of <see cref="ChartDerivedSeries"/> objects.
    /// </summary>
	[C1ClassSerialization(true)]
	public class ChartDerivedSeriesCollection : OwnedCollection
	{
        /// <summary>
        /// Builds an instance with a specified owner.
        /// </summary>
        /// <param name="owner">The owner of this collection.</param>
		public ChartDerivedSeriesCollection(ICollectionOwner owner) : base(owner)
		{
		}

        /// <summary>
        /// An empty collection is not written.
        /// </summary>
        internal bool ShouldSerialize()
        {
            return Count > 0;
        }

        /// <summary>
        /// Returns the <see cref="Type"/> of the objects in this collection.
        /// </summary>
        /// <returns>The type of objects in this collection.</returns>
        protected internal override Type GetItemType()
        {
            return typeof(ChartDerivedSeries);
        }

        /// <summary>
        /// Gets or sets the <see cref="ChartDerivedSeries"/> at a specified index.
        /// </summary>
        public ChartDerivedSeries this[int index]
        {
            // Items are cast to ChartDerivedSeries; an item of another type throws
            // InvalidCastException.
            get { return (ChartDerivedSeries)GetByIndex(index); }
            set { SetByIndex(index, value); }
        }
	}
}
