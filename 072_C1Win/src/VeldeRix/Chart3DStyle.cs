using System;
using System.Collections;
using System.Drawing;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Globalization;


using System.Xml.Serialization; 
using C1.Util.Localization;
using C1.Win.DorviRoBase;

namespace C1.Win.VeldeRix
{
	/// <summary>
	/// Summary description for Chart3DStyle.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class Chart3DStyle: Notifier
	{
		private Chart3DSymbolStyle symbolStyle;
		private Chart3DLineStyle lineStyle;

		protected internal override void SetOwner(INotifyChanges owner)
		{
			base.SetOwner (owner);
			symbolStyle.SetOwner(m_owner);
			lineStyle.SetOwner(m_owner);
		}

		public Chart3DStyle()
		{
			this.symbolStyle = new Chart3DSymbolStyle();
			this.lineStyle = new Chart3DLineStyle();
		}

		/// <summary>
		///  Creates a new Chart3DStyle instance with the specified symbol and line styles.
		/// </summary>
		public Chart3DStyle(Chart3DSymbolStyle sstyle, Chart3DLineStyle lstyle)
		{
			this.symbolStyle = sstyle;
			this.lineStyle = lstyle;
		}

		/// <summary>
		/// Gets or sets the <see cref="Chart3DSymbolStyle"/> which specifies the color, size, and shape of points in scatter plots.
		/// </summary>
		[Localization("Gets or sets the SymbolStyle which specifies the color, size, and shape of points in scatter plots.")]
		public Chart3DSymbolStyle SymbolStyle 
		{ 
			get 
			{ 
				return symbolStyle; 
			} 
			set 
			{ 
                symbolStyle = value;
                if (symbolStyle != null)
					symbolStyle.SetOwner(m_owner);
                NotifyChanges();
			} 
		}

		/// <summary>
		/// Gets or sets the <see cref="Chart3DLineStyle"/> which specifies the color, pattern, and thickness of drop lines in scatter plots.
		/// </summary>
		[Localization("Gets or sets the LineStyle which specifies the color, pattern, and thickness of drop lines in scatter plots.")]
		public Chart3DLineStyle LineStyle 
		{ 
			get 
			{ 
				return lineStyle; 
			} 
			set 
			{ 
                lineStyle = value;
                if (lineStyle != null)
					lineStyle.SetOwner(m_owner);
                NotifyChanges();
			} 
		}

		public override string ToString()
		{
			return "Chart3DStyle";
		}
	}

    /// <summary>
    /// Gets the chart either from a Chart3DGroups owner or from Owner2 before the designer opens.
    /// </summary>
    internal class Chart3DStylesCollectionEditor : c1CollectionEditor
    {
        public Chart3DStylesCollectionEditor(Type type) : base(type) { }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (value is Chart3DStylesCollection)
            {
                Chart3DStylesCollection col = value as Chart3DStylesCollection;
                Chart3DGroups girds = col.Owner as Chart3DGroups;
                if (girds != null)
                    m_chart = girds.Chart;
                else if (col.Owner2 != null)
                    m_chart = col.Owner2.Chart;
            }
            return base.EditValue(context, provider, value);
        }
    }

	[Editor(typeof(Chart3DStylesCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
    public class Chart3DStylesCollection : NotifiersCollection
    {
        internal Chart3DGroups groups;
        internal Chart3DStylesCollection()
            : base(null)
        {
        }

        /// <summary>
        /// Passing the groups to every style makes style edits reach the chart's redraw.
        /// </summary>
        internal Chart3DGroups Owner2
        {
            get { return groups; }
            set
            {
                groups = value;
                foreach (Chart3DStyle st in this)
                    st.SetOwner(groups);
            }
        }
        /// <summary>
        /// Gets a particular item from the collection.
        /// </summary>
        public Chart3DStyle this[int index]
        {
            // Each access sets the owner again, so styles that were added directly still notify.
            get
            {
                if (index < 0 || index >= Count)
                    throw new IndexOutOfRangeException();
                Chart3DStyle style = (Chart3DStyle)List[index];
                style.SetOwner(groups);
                return style;
            }
            set
            {
                if (index < 0 || index >= Count)
                    throw new IndexOutOfRangeException();
                List[index] = value;
                this[index].SetOwner(groups);
            }
        }
        /// <summary>
        /// Grows the collection on demand; asking for index 5 of an empty collection creates six
        /// styles, and each one gets automatic colours.
        /// </summary>
        internal Chart3DStyle GetStyleAt(int index)
        {
            while (index >= Count)
                AddNewStyle();
            Chart3DStyle ret = (Chart3DStyle)List[index];
            ret.SetOwner(groups);
            return ret;
        }

        /// <summary>
        /// Adds the specified <see cref="Chart3DStyle"/> object 
        /// to the collection.
        /// </summary>
        public int Add(Chart3DStyle style)
        {
            int idx = List.Add(style);
            style.SetOwner(groups);
            return idx;
        }

        /// <summary>
        /// Provides a new instance of <see cref="Chart3DStyle"/> 
        /// and adds it to <see cref="Chart3DStylesCollection"/>.
        /// </summary>
        public Chart3DStyle AddNewStyle()
        {
            Chart3DStyle style = new Chart3DStyle();
            List.Add(style);
            style.SetOwner(groups);
            return style;
        }

        /// <summary>
        /// Skips the enum's first value; for example, with 5 values and number 6 the result is 6 %
        /// 4 + 1 = 3. A negative number gives a negative remainder, and an enum with a single value
        /// divides by zero.
        /// </summary>
        static internal int GetShapeIndex(Type type, int number)
        {
            Array values = Enum.GetValues(type);
            int count = values.Length;
            int index = number % (count- 1) + 1;
            return index;
        }
        /// <summary>
        /// Returns the color from color enumiration. Number is safe to any input value.
        /// </summary>
        /// <param name="number">Index of color can be of any value. </param>
        /// <returns>A System.Drawing.Color structure.</returns>
        static internal Color GetColorAt(int number)
        {
            Color col = Color.Black;
            number = (number + 16) % 140 + 1;
            col = (Color)col.GetType().GetProperties()[number].GetValue(null, System.Reflection.BindingFlags.Static, null, null, System.Globalization.CultureInfo.InvariantCulture);
            return col;
        }

        /// <summary>
        /// Fills in automatic line colour, symbol shape and symbol colour only where the inserted
        /// style left them unset. The line colour is offset by 7 so that it differs from the symbol
        /// colour.
        /// </summary>
        protected override void OnInsertComplete(int n, object value)
        {
            base.OnInsertComplete(n, value);
            Chart3DStyle st = null;
            if (value is Chart3DStyle)
                st = (Chart3DStyle)value;
            if (st == null)
                return;
            if (st.LineStyle.Color == Color.Empty)
                st.LineStyle.Color = GetColorAt(n + 7);
             // shapeSet tells an explicit choice of shape 0 apart from an unset shape.
             if( (int)st.SymbolStyle.Shape == 0 && !st.SymbolStyle.shapeSet)
                st.SymbolStyle.Shape = (SymbolShapeEnum)(GetShapeIndex(st.SymbolStyle.Shape.GetType(), n));
            if (st.SymbolStyle.Color == Color.Empty)
                st.SymbolStyle.Color = GetColorAt(n);
        }

        public override string ToString()
        {
            return Count.ToString(CultureInfo.CurrentCulture) + " styles";
        }
        #region odds and evens

        /// <summary>
        /// Determines whether the collection contains the specific 
        /// <see cref="Chart3DStyle"/>.
        /// </summary>
        public bool Contains(Chart3DStyle style)
        { return List.Contains(style); }
        /// <summary>
        /// Copies the entire collection to a one-dimensional 
        /// <see cref="Array"/>, 
        /// starting at the specified index of the target array.
        /// </summary>
        public void CopyTo(Chart3DStyle[] array, int index)
        { ((ICollection)List).CopyTo(array, index); }
        /// <summary>
        /// Searches for the specified <see cref="Chart3DStyle"/> 
        /// and returns the zero-based index 
        /// of the first occurrence within the entire 
        /// <see cref="Chart3DStylesCollection"/>.
        /// </summary>
        public int IndexOf(Chart3DStyle style)
        { return List.IndexOf(style); }
        /// <summary>
        /// Inserts a <see cref="Chart3DStyle"/> object 
        /// into the collection at the specified index in the 
        /// <see cref="Chart3DStylesCollection"/>.
        /// </summary>
        public void Insert(int index, Chart3DStyle style)
        { List.Insert(index, style); }
        /// <summary>
        /// Removes the first occurrence of a specific 
        /// <see cref="Chart3DStyle"/> 
        /// from the <see cref="Chart3DStylesCollection"/>.
        /// </summary>
        public void Remove(Chart3DStyle style)
        { List.Remove(style); }
        #endregion
    }
}
