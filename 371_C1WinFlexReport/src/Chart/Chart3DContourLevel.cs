using System;
using System.ComponentModel;
#if WPF
using C1.WPF;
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
    internal class Chart3DContourLevelsCollection : ChartObjectCollection<Chart3DContourLevel>
    {
        #region Serialization Support

        internal override void SerializeAdd(object obj)
        {
            var series = (Chart3DContourLevel)obj;

            InternalAdd(series);
        }
        #endregion

        #region ObjectModel

        internal override void OnInsertComplete(int index, Chart3DContourLevel level)
        {
            if (level.Parent != null)
                throw new ArgumentException(string.Format(DevStrings.ChartFieldExceptionItemNotBelong, "Chart3DContourLevel"));

            base.OnInsertComplete(index, level);
            level.Parent = this;
        }

        internal override void OnRemove(int index, Chart3DContourLevel level)
        {
            base.OnRemove(index, level);
            level.Parent = null;
        }

        internal override void OnClear()
        {
            base.OnClear();
            foreach (var level in this)
                level.Parent = null;
        }
        /// <summary>
        /// Adds a new <see cref="Chart3DContourLevel"/> object to the collection.
        /// </summary>
        /// <param name="level">
        /// Chart3DContourLevel object to add.
        /// </param>
        public void Add(Chart3DContourLevel level)
        {
            InternalAdd(level);
        }

        /// <summary>
        /// Creates a new <see cref="Chart3DContourLevel"/> object and adds it into the collection.
        /// </summary>
        /// <returns>
        /// New VeldeRix contour level.
        /// </returns>
        public Chart3DContourLevel AddNewLevel()
        {
            var level = new Chart3DContourLevel();
            Add(level);
            return level;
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
        /// Removes the specified <see cref="Chart3DContourLevel"/> object from the collection.
        /// </summary>
        /// <param name="level">
        /// A <see cref="Chart3DContourLevel"/> object to remove.
        /// </param>
        public void Remove(Chart3DContourLevel level)
        {
            var index = IndexOf(level);
            if (index >= 0)
                RemoveAt(index);
        }

        /// <summary>
        /// Removes all <see cref="Chart3DContourLevel"/> objects from the collection.
        /// </summary>
        public void Clear()
        {
            InternalClear();
        }
        #endregion
    }

    internal class Chart3DContourLevel : ChartObject
    {
        public Chart3DContourLevel()
            : base()
        {
            Init();
        }

        #region Fields
        private const string c_Level = "Level";
        private const string c_Style = "Style";

        private const double c_DefLevel = 0;

        private double _level = c_DefLevel;

        private Chart3DContourStyle _style;
        #endregion

        #region Object Model

        private void Init()
        {
            _style = new Chart3DContourStyle();
            _style.PropertyChanged += OnStyleChanged;
        }

        private void OnStyleChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(c_Style);
        }

        internal Chart3DContourLevelsCollection Parent { get; set; }

        /// <summary>
        /// Gets or sets the level at which to display this contour line.
        /// </summary>
        [DefaultValue(c_DefLevel)]
        [NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
        public double Level
        {
            get
            {
                return _level;
            }
            set
            {
                if (_level == value)
                    return;

                _level = value;
                OnPropertyChanged(c_Level);
            }
        }

        /// <summary>
        /// Gets or sets a <see cref="Chart3DContourStyle"/> value determining appearance settings of the contour line and contour fill of the contour level.
        /// </summary>
        [NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
        public Chart3DContourStyle Style
        {
            get
            {
                return _style;
            }
            set
            {
                if (_style != null)
                    _style.PropertyChanged -= OnStyleChanged;

                _style = value;
                if (_style != null)
                    _style.PropertyChanged += OnStyleChanged;

                OnPropertyChanged(c_Style);
            }
        }

        private bool ShouldSerializeStyle()
        {
            return !_style.IsDefault;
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

                     _level == c_DefLevel &&
                     _style.IsDefault
                    ;
            }
        }
        /// <summary>
        /// Assigns one <see cref="Chart3DContourLevel"/>  as a copy from another.
        /// </summary>
        /// <param name="source">
        /// Object from which to copy
        /// </param>
        public override void AssignFrom(ChartObject source)
        {
            base.AssignFrom(source);

            var from = source as Chart3DContourLevel;
            if (from == null)
                return;

            _level = from._level;
            _style.AssignFrom(from._style);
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
        private class PropsTable : C1PropsTable<Chart3DContourLevel>
        {
            public PropsTable()
            {
                RegisterProp(c_Level, (w, o) => w.WriteDouble(c_Level, o._level, c_DefLevel), (r, o) => o._level = r.ReadDouble());
                RegisterProp(c_Style, (w, o) => { if (o.ShouldSerializeStyle()) w.WriteObject(c_Style, o._style); }, (r, o) => r.ReadObject(o._style));
            }
        }
        #endregion
    }
}
