using System;
using C1.FenleVel;
using C1.FenleVel.Serialization;

namespace C1.FendaRio.Rdl2008
{
    /// <summary>
    /// Collection of <see cref="ChartFormulaParameter"/> objects.
    /// </summary>
	[C1ClassSerialization(true)]
	public class ChartFormulaParameters : NamedCollection
	{
        /// <summary>
        /// Builds an instance.
        /// </summary>
        /// <param name="owner">The owner of this collection.</param>
		public ChartFormulaParameters(ICollectionOwner owner) : base(owner)
		{
		}

        /// <summary>
        /// An empty parameter list is not written.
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
            return typeof(ChartFormulaParameter);
        }

        /// <summary>
        /// Gets or sets the <see cref="ChartFormulaParameter"/> at a specified index.
        /// </summary>
        public ChartFormulaParameter this[int index]
        {
            // Items are cast to ChartFormulaParameter; an item of another type throws
            // InvalidCastException.
            get { return (ChartFormulaParameter)GetByIndex(index); }
            set { SetByIndex(index, value); }
        }
	}
}
