using System;
using System.Drawing;
using System.ComponentModel;
#if WPF
using C1.WPF.FlexChart;
#else
#endif
using C1.Win.BeldaTor.Serialization;
using C1.Win.Localization;
using C1.Win.Interop;
#if CHART_NAMESPACE
using C1.Win.VeldeRix;
#else
#if WPF
using C1.WPF.Chart3D;
#else
using C1.Win.VeldeRix;
#endif
#endif

namespace C1.Win.FlexReport.Chart
{
    /// <summary>
    /// Represents a collection of <see cref="Chart3DBarColor"/> objects.
    /// </summary>
    public class Chart3DBarColorsCollection : ChartObjectCollection<Chart3DBarColor>
    {
		#region Serialization Support

        internal override void SerializeAdd(object obj)
        {
            var bar = (Chart3DBarColor)obj;

            InternalAdd(bar);
        }
		#endregion

		#region ObjectModel

        internal override void OnInsertComplete(int index, Chart3DBarColor color)
        {
            if (color.Parent != null)
                throw new ArgumentException(string.Format(DevStrings.ChartFieldExceptionItemNotBelong, "Chart3DBarColor"));

            base.OnInsertComplete(index, color);
            color.Parent = this;
        }

        internal override void OnRemove(int index, Chart3DBarColor color)
        {
            base.OnRemove(index, color);
            color.Parent = null;
        }

        internal override void OnClear()
        {
            base.OnClear();
            foreach (var bar in this)
                bar.Parent = null;
        }
        /// <summary>
        /// Adds a new <see cref="Chart3DBarColor"/> object to the collection.
        /// </summary>
        /// <param name="color">
        /// Chart3DBarColor object to add.
        /// </param>
        public void Add(Chart3DBarColor color)
        {
            InternalAdd(color);
        }

        /// <summary>
        /// Creates a new <see cref="Chart3DBarColor"/> object and adds it into the collection.
        /// </summary>
        public Chart3DBarColor AddNewColor()
        {
            var color = new Chart3DBarColor();
            Add(color);
            return color;
        }

        /// <summary>
        /// Removes a member from the collection at the specified index.
        /// </summary>
        /// <param name="index">
        /// An Integer specifying the index of the object to be removed.
        /// </param>
        public void RemoveAt(int index)
        {
            InternalRemoveAt(index);
        }

        /// <summary>
        /// Removes the specified <see cref="Chart3DBarColor"/> object from the collection.
        /// </summary>
        /// <param name="color">
        /// A <see cref="Chart3DBarColor"/> object to remove.
        /// </param>
        public void Remove(Chart3DBarColor color)
        {
            var index = IndexOf(color);
            if (index >= 0)
                RemoveAt(index);
        }

        /// <summary>
        /// Removes all <see cref="Chart3DBarColor"/> objects from the collection.
        /// </summary>
        public void Clear()
        {
            InternalClear();
        }
		#endregion
    }

    /// <summary>
    /// Specifies bar color settings at specified position.
    /// </summary>
    public class Chart3DBarColor : ChartObject
    {
		#region Fields
		private const string c_Color = "Color";
        private const string c_Column = "Column";
        private const string c_Row = "Row";

        private static readonly Color c_DefColor = C1Colors.Transparent;
        private const int c_DefColumn = 0;
        private const int c_DefRow = 0;

        private Color _color = c_DefColor;
        private int _column;
        private int _row;

        private Chart3DBarColorsCollection _parent;
		#endregion

		#region ObjectModel

        internal Chart3DBarColorsCollection Parent
        {
            get
            {
                return _parent;
            }
            set
            {
                _parent = value;
            }
        }

        /// <summary>
        /// Gets or sets the bar color.
        /// </summary>
        [C1Description(typeof(AttrStrings), "Chart3DBarColor.Color", "The bar color.")]
        [NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
        public Color Color
        {
            get
            {
                return _color;
            }
            set
            {
                if (C1Colors.AreColorsEqual(_color, value))
                    return;

                _color = value;
                OnPropertyChanged(c_Color);
            }
        }

        private bool ShouldSerializeColor()
        {
            return !C1Colors.AreColorsEqual(_color, c_DefColor);
        }

        private void ResetColor()
        {
            Color = c_DefColor;
        }

        /// <summary>
        /// Gets or sets the bar row. -1 applies color to all rows.
        /// </summary>
        [C1Description(typeof(AttrStrings), "Chart3DBarColor.Row", "The bar row. -1 applies color to all rows.")]
        [DefaultValue(c_DefRow)]
        [NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
        public int Row
        {
            get
            {
                return _row;
            }
            set
            {
                if (_row == value)
                    return;

                _row = value;
                OnPropertyChanged(c_Row);
            }
        }

        /// <summary>
        /// Gets or sets the bar column. -1 applies color to all columns.
        /// </summary>
        [C1Description(typeof(AttrStrings), "Chart3DBarColor.Column", "The bar column. -1 applies color to all columns.")]
        [DefaultValue(c_DefColumn)]
        [NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
        public int Column
        {
            get
            {
                return _column;
            }
            set
            {
                if (_column == value)
                    return;

                _column = value;
                OnPropertyChanged(c_Column);
            }
        }

        /// <summary>
        /// Indicates whether all of sub properties return default value.
        /// </summary>
        internal override bool IsDefault
        {
            get
            {
                return
                    base.IsDefault &&

                     !ShouldSerializeColor() &&
                     _row == c_DefRow &&
                     _column == c_DefColumn
                    ;
            }
        }
        /// <summary>
        /// Assigns one <see cref="Chart3DBarColor"/>  as a copy from another.
        /// </summary>
        /// <param name="source">
        /// Object from which to copy
        /// </param>
        public override void AssignFrom(ChartObject source)
        {
            base.AssignFrom(source);

            var from = source as Chart3DBarColor;
            if (from == null)
                return;
            _color = from._color;
            _row = from._row;
            _column = from._column;
        }
		#endregion

		#region Serialization Support
		//-----------------------------------------------------------------------------
		internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        // Static Serialization Properties
        private static readonly PropsTable s_PropsTable = new PropsTable();
        //-----------------------------------------------------------------------------
        private class PropsTable : C1PropsTable<Chart3DBarColor>
        {
            public PropsTable()
            {
                RegisterProp(c_Color, (w, o) => w.WriteColor(c_Color, o._color, c_DefColor), (r, o) => o._color = r.ReadColor());

				RegisterProp(c_Row, (w, o) => w.WriteInt(c_Row, o._row, c_DefRow), (r, o) => o._row = r.ReadInt());
				RegisterProp(c_Column, (w, o) => w.WriteInt(c_Column, o._column, c_DefColumn), (r, o) => o._column = r.ReadInt());
			}
        }
		#endregion
    }
}
