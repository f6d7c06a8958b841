using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections;

namespace C1.Win.VisualStyles
{
    /// <summary>
    /// Unlike the tab item tables, every field is set in the constructor, so a new instance is
    /// already a complete scheme.
    /// </summary>
    internal class Office2007RibbonTabGroupColorTable
    {
        public string Name;
        public LinearGradientColorTable BackColor;
        public LinearGradientColorTable BackgroundHighlight;
        public LinearGradientColorTable Border;
        public Color ForeColor;

        public Office2007RibbonTabGroupColorTable()
        {
            Name = String.Empty;
            // Each instance builds its own gradient objects, so editing one table's colours never
            // changes another's.
            BackColor = new LinearGradientColorTable(HexColorConverter.FromString("CADBF3"), HexColorConverter.FromString("CDBFD7"));
            // FromArgb(192, c) keeps the RGB of c and sets alpha to 192 of 255, about 75% opacity.
            // The gradient fades from that to fully transparent.
            BackgroundHighlight = new LinearGradientColorTable(Color.FromArgb(192, HexColorConverter.FromString("D068C9")), Color.Transparent);
            ForeColor = HexColorConverter.FromString("15428B");
            // DarkGray runs from alpha 16 (about 6%) to 192 (about 75%).
            Border = new LinearGradientColorTable(Color.FromArgb(16, Color.DarkGray), Color.FromArgb(192, Color.DarkGray));
        }
    }

    /// <summary>
    /// Represents a collection of <see cref="Office2007RibbonTabGroupColorTable"/>. The color tables defines the colors for the various <see cref="Office2007RibbonTab"/>s in the design.
    /// </summary>
    internal class Office2007RibbonTabGroupColorTableCollection : System.Collections.CollectionBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Office2007RibbonTabGroupColorTableCollection"/> class.
        /// </summary>
        public Office2007RibbonTabGroupColorTableCollection()
        {
        }

        /// <summary>
        /// Add a <see cref="Office2007RibbonTabGroupColorTableCollection"/> instance to the list
        /// </summary>
        /// <param name="colorTable"></param>
        /// <returns></returns>
        public int Add(Office2007RibbonTabGroupColorTable colorTable)
        {
            // Duplicate names are accepted, and the name indexer returns only the first match.
            return List.Add(colorTable);
        }

        /// <summary>
        /// Determines whether the collection contains a specific <see cref="Office2007RibbonTabGroupColorTable"/>.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool Contains(Office2007RibbonTabGroupColorTable value)
        {
            return List.Contains(value);
        }

        /// <summary>
        /// Determines whether the collection contains a specific <see cref="Office2007RibbonTabGroupColorTable"/>.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public bool Contains(String name)
        {
            // Ordinal, case-sensitive match. Tables built by the constructor have an empty Name,
            // so Contains("") is true whenever one is present.
            foreach (Office2007RibbonTabGroupColorTable item in List)
            {
                if (item.Name == name)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Copies the entire <see cref="Office2007RibbonTabGroupColorTableCollection"/> to a one-dimensional Array instance at the specified index.
        /// </summary>
        /// <param name="array"></param>
        /// <param name="index"></param>
        public void CopyTo(Office2007RibbonTabGroupColorTable[] array, int index)
        {
            List.CopyTo(array, index);
        }

        /// <summary>
        /// Searches for the specified object and returns the zero-based index
        /// of the first occurrence within the entire <see cref="Office2007RibbonTabGroupColorTableCollection"/>.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public int IndexOf(Office2007RibbonTabGroupColorTable value)
        {
            return List.IndexOf(value);
        }

        /// <summary>
        /// Inserts an element into the <see cref="Office2007RibbonTabGroupColorTableCollection"/> at the specified index.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="value"></param>
        public void Insert(int index, Office2007RibbonTabGroupColorTable value)
        {
            // Index may run from 0 to Count. CollectionBase throws ArgumentOutOfRangeException
            // outside that range.
            List.Insert(index, value);
        }

        /// <summary>
        /// Removes a <see cref="Office2007RibbonTabGroupColorTable "/> from the <see cref="Office2007RibbonTabGroupColorTableCollection"/>.
        /// </summary>
        /// <param name="value"></param>
        public void Remove(Office2007RibbonTabGroupColorTable value)
        {
            List.Remove(value);
        }

        /// <summary>
        /// Gets the <see cref="Office2007RibbonTabGroupColorTable"/> element with the specified name.
        /// </summary>
        public Office2007RibbonTabGroupColorTable this[string name]
        {
            get
            {
                foreach (Office2007RibbonTabGroupColorTable item in List)
                {
                    if (item.Name == name)
                    {
                        return item;
                    }
                }
                // A missing name gives null rather than an exception.
                return null;
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="Office2007RibbonTabGroupColorTable "/> element at the specified index.  Added for clarity.
        /// </summary>
        public Office2007RibbonTabGroupColorTable this[int index]
        {
            get { return (Office2007RibbonTabGroupColorTable)List[index]; }
            set { List[index] = value; }
        }
    }
}
