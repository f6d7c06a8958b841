using System;
using C1.FenleVel;
using C1.FenleVel.Serialization;
using C1.FendaRio.Rdl2008.Scripting;
using System.Collections.Generic;

namespace C1.FendaRio.Rdl2008
{
    /// <summary>
    /// Collection of <see cref="RdlColor"/> objects.
    /// </summary>
    [C1ClassSerialization(true)]
    public class ChartCustomPaletteColors : OwnedCollection
    {
        /// <summary>
        /// Builds an instance with the specified owner.
        /// </summary>
        /// <param name="owner">The collection owner.</param>
        public ChartCustomPaletteColors(ICollectionOwner owner) : base(owner)
        {
        }

        /// <summary>
        /// Adds the colors in palette order so each one gets its own expression host.
        /// </summary>
        internal void AddScriptHostOwners(List<IScriptHostOwner> owners)
        {
            foreach (ChartCustomPaletteColor color in this)
                owners.Add(color);
        }

        #region ** Collection overrides
        /// <summary>
        /// Returns the <see cref="Type"/> of the objects in this collection.
        /// </summary>
        /// <returns>The type of objects in this collection.</returns>
        protected internal override Type GetItemType()
        {
            return typeof(ChartCustomPaletteColor);
        }
        #endregion ** Collection overrides

        #region Object Model
        /// <summary>
        /// Appends a color to the end of the collection.
        /// </summary>
        /// <param name="value">The color to be appended.</param>
        /// <returns>Index of the newly added chart series color.</returns>
        public int Add(RdlColor value)
        {
            // The color is always wrapped, so a null color still adds an item whose color is null,
            // unlike the implicit conversion.
            return InnerList.Add(new ChartCustomPaletteColor(value));
        }

        /// <summary>
        /// Appends a color to the end of the collection.
        /// </summary>
        /// <param name="value">The color to be appended.</param>
        /// <returns>Index of the newly added chart series color.</returns>
        public int Add(ChartCustomPaletteColor value)
        {
            return InnerList.Add(value);
        }

        /// <summary>
        /// Gets or sets the <see cref="ChartCustomPaletteColor"/> at a specified index.
        /// </summary>
        public ChartCustomPaletteColor this[int index]
        {
            // Items are cast to ChartCustomPaletteColor; an item of another type throws
            // InvalidCastException.
            get { return (ChartCustomPaletteColor)InnerList[index]; }
            set { InnerList[index] = value; }
        }
        #endregion Object Model
    }
}
