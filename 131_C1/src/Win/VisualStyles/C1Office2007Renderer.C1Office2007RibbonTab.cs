using System;
using System.Drawing.Drawing2D;
using System.Collections;

namespace C1.Win.VisualStyles
{
	internal class Office2007RibbonTabItemColorTable
	{
        /// <summary>
        /// Name is the key for the collection's name indexer and Contains(string). It starts empty,
        /// so unnamed tables all match "".
        /// </summary>
        public string Name = String.Empty;
        /// <summary>
        /// Defaults to 3 when a scheme does not set it.
        /// </summary>
        public int CornerSize = 3;
        public Office2007RibbonTabItemStateColorTable Default = new Office2007RibbonTabItemStateColorTable();
        public Office2007RibbonTabItemStateColorTable Hover = new Office2007RibbonTabItemStateColorTable();
        public Office2007RibbonTabItemStateColorTable Selected = new Office2007RibbonTabItemStateColorTable();
        public Office2007RibbonTabItemStateColorTable SelectedMouseOver = new Office2007RibbonTabItemStateColorTable();
	}
    /// <summary>
    /// Represents a collection of <see cref="Office2007RibbonTabItemColorTable"/>. The color tables defines the colors for the various <see cref="Office2007RibbonTab"/>s in the design.
    /// </summary>
    internal class Office2007RibbonTabItemColorTableCollection : System.Collections.CollectionBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Office2007RibbonTabItemColorTableCollection"/> class.
        /// </summary>
        public Office2007RibbonTabItemColorTableCollection()
        {
        }

        /// <summary>
        /// Add a <see cref="Office2007RibbonTabItemColorTableCollection"/> instance to the list
        /// </summary>
        /// <param name="colorTable"></param>
        /// <returns></returns>
        public int Add(Office2007RibbonTabItemColorTable colorTable)
        {
            // Duplicate names are not checked. The name indexer returns only the first match, so a
            // later table with the same name is shadowed.
            return List.Add(colorTable);
        }

        /// <summary>
        /// Determines whether the collection contains a specific <see cref="Office2007RibbonTabItemColorTable"/>.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool Contains(Office2007RibbonTabItemColorTable value)
        {
            return List.Contains(value);
        }

        /// <summary>
        /// Determines whether the collection contains a specific <see cref="Office2007RibbonTabItemColorTable"/>.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public bool Contains(String name)
        {
            // String == is ordinal and case-sensitive. A null name matches only tables whose Name
            // was set to null.
            foreach (Office2007RibbonTabItemColorTable item in List)
            {
                if (item.Name == name)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Copies the entire <see cref="Office2007RibbonTabItemColorTableCollection"/> to a one-dimensional Array instance at the specified index.
        /// </summary>
        /// <param name="array"></param>
        /// <param name="index"></param>
        public void CopyTo(Office2007RibbonTabItemColorTable[] array, int index)
        {
            List.CopyTo(array, index);
        }

        /// <summary>
        /// Searches for the specified object and returns the zero-based index
        /// of the first occurrence within the entire <see cref="Office2007RibbonTabItemColorTableCollection"/>.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public int IndexOf(Office2007RibbonTabItemColorTable value)
        {
            return List.IndexOf(value);
        }

        /// <summary>
        /// Index may run from 0 to Count. CollectionBase throws ArgumentOutOfRangeException outside
        /// that range.
        /// </summary>
        public void Insert(int index, Office2007RibbonTabItemColorTable value)
        {
            List.Insert(index, value);
        }

        /// <summary>
        /// Removes a <see cref="Office2007RibbonTabItemColorTable "/> from the <see cref="Office2007RibbonTabItemColorTableCollection"/>.
        /// </summary>
        /// <param name="value"></param>
        public void Remove(Office2007RibbonTabItemColorTable value)
        {
            List.Remove(value);
        }

        /// <summary>
        /// Gets the <see cref="Office2007RibbonTabItemColorTable"/> element with the specified name.
        /// </summary>
        public Office2007RibbonTabItemColorTable this[string name]
        {
            get
            {
                // Linear scan that returns the first table whose Name matches.
                foreach (Office2007RibbonTabItemColorTable item in List)
                {
                    if (item.Name == name)
                    {
                        return item;
                    }
                }
                // A missing name gives null rather than an exception, so callers must check the
                // result.
                return null;
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="Office2007RibbonTabItemColorTable "/> element at the specified index.  Added for clarity.
        /// </summary>
        public Office2007RibbonTabItemColorTable this[int index]
        {
            get { return (Office2007RibbonTabItemColorTable)List[index]; }
            set { List[index] = value; }
        }
    }
}
