using System;
using C1.FenleVel;
using C1.FenleVel.Serialization;

namespace C1.FendaRio.Rdl2008
{
    /// <summary>
    /// Collection of <see cref="ChartSeries"/> objects.
    /// </summary>
	[C1ClassSerialization(true)]
	public class ChartSeriesCollection : NamedCollection
	{
        /// <summary>
        /// Builds an instance with a specified owner.
        /// </summary>
        /// <param name="owner">The owner of this collection.</param>
		public ChartSeriesCollection(ICollectionOwner owner) : base(owner)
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
            return typeof(ChartSeries);
        }

        /// <summary>
        /// Gets or sets the <see cref="ChartSeries"/> at a specified index.
        /// </summary>
        public ChartSeries this[int index]
        {
            // Items are cast to ChartSeries; an item of another type throws InvalidCastException.
            get { return (ChartSeries)GetByIndex(index); }
            set { SetByIndex(index, value); }
        }
	}
}
