using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections;

namespace C1.Win.VisualStyles
{
	/// <summary>
	/// Represents a collection of <see cref="BackgroundColorBlend"/> objects with a LinearGradiant
	/// </summary>
	internal class BackgroundColorBlendCollection : System.Collections.CollectionBase
	{

		#region Ctor

		public BackgroundColorBlendCollection()
		{
		}

		#endregion

		#region CollectionBase overrides
		/// <summary>
		/// Add a BackgroundColorBlend instance to the list
		/// </summary>
		/// <param name="item"></param>
		/// <returns></returns>
		public int Add(BackgroundColorBlend item)
		{
			return List.Add(item);
		}
		/// <summary>
		/// Add a BackgroundColorBlend array of instance to the list
		/// </summary>
		/// <param name="items"></param>
		public void AddRange(BackgroundColorBlend[] items)
		{
            // A null array throws when enumerated. Null entries inside the array are added as they
            // are.
            foreach (BackgroundColorBlend item in items)
            {
                Add(item);
            }
		}

		/// <summary>
		/// Determines whether the collection contains a specific value
		/// </summary>
		/// <param name="Value"></param>
		/// <returns></returns>
		public bool Contains(BackgroundColorBlend Value)
		{
			return List.Contains(Value);
		}

        public void CopyFrom(BackgroundColorBlendCollection col)
        {
            // Appends to the existing entries without clearing them. Only references are added, so
            // both collections share the same stop objects and editing one stop changes both.
            foreach (BackgroundColorBlend color in col)
                Add(color);
        }

		/// <summary>
		/// Copies the entire <see cref="BackgroundColorBlendCollection"/> to a one-dimensional Array instance at the specified index.
		/// </summary>
		/// <param name="array"></param>
		/// <param name="index"></param>
		public void CopyTo(BackgroundColorBlend[] array, int index)
		{
			List.CopyTo(array, index);
		}

		/// <summary>
		/// Searches for the specified object and returns the zero-based index of the first occurrence within the entire <see cref="BackgroundColorBlendCollection"/>.
		/// </summary>
		/// <param name="Value"></param>
		/// <returns></returns>
		public int IndexOf(BackgroundColorBlend Value)
		{
			return List.IndexOf(Value);
		}

		/// <summary>
		/// Inserts an element into the <see cref="BackgroundColorBlendCollection"/> at the specified index.
		/// </summary>
		/// <param name="index"></param>
		/// <param name="Value"></param>
		public void Insert(int index, BackgroundColorBlend Value)
		{
			List.Insert(index, Value);
		}

		/// <summary>
		/// Removes the first occurrence of a specific object from the <see cref="BackgroundColorBlendCollection"/>.
		/// </summary>
		/// <param name="Value"></param>
		public void Remove(BackgroundColorBlend Value)
		{
			List.Remove(Value);
		}

		/// <summary>
		/// Gets or sets the <see cref="BackgroundColorBlend "/> element at the specified index.  Added for clarity.
		/// </summary>
		public BackgroundColorBlend this[int index]
		{
			get { return (BackgroundColorBlend)List[index]; }
			set { List[index] = value; }
		}

        /// <summary>
        /// Stops are copied in collection order and are not sorted. Callers must add them in
        /// ascending Position order. When the blend is used for a brush's interpolation colours,
        /// GDI+ expects at least two stops, the first at 0 and the last at 1.
        /// </summary>
        public ColorBlend GetColorBlend()
        {

            // For example, stops (Red, 0), (White, 0.5), (Blue, 1) give Colors {Red, White, Blue}
            // and Positions {0, 0.5, 1]. An empty collection gives two zero-length arrays.
            ColorBlend blend = new ColorBlend();
            Color[] colors= new Color[this.Count];
            float[] positions = new float[this.Count];
            for (int index = 0; index < this.Count; index++)
            {
                BackgroundColorBlend backgroundBlend = (BackgroundColorBlend)this[index];
                colors[index] = backgroundBlend.Color;
                positions[index] = backgroundBlend.Position;
            }

            blend.Colors = colors;
            blend.Positions = positions;

            return blend;
        }
		#endregion
	}
}
