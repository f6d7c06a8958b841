using System;
using System.ComponentModel;
#if WPF
using C1.WPF;
#endif
using C1.Win.BeldaTor.Serialization;
using C1.Win.Localization;

namespace C1.Win.FlexReport.Chart
{
    /// <summary>
    /// Specifies surface settings at <see cref="C1.Win.VeldeRix.VeldeRix.GetGroup(int)"/> position.
    /// </summary>
    public class Chart3DSurface : ChartObject
    {
        #region Constants
        private const string c_ColumnMeshFilter = "ColumnMeshFilter";
        private const string c_IsColumnMeshShowing = "IsColumnMeshShowing";
        private const string c_IsRowMeshShowing = "IsRowMeshShowing";
        private const string c_RowMeshFilter = "RowMeshFilter";

        private const int c_DefColumnMeshFilter = 0;
        private const bool c_DefIsColumnMeshShowing = true;
        private const bool c_DefIsRowMeshShowing = true;
        private const int c_DefRowMeshFilter = 0;
        #endregion

        #region Fields

        private int _columnMeshFilter;
        private int _rowMeshFilter;

        private Chart3DGroup _group;

        private bool _isColumnMeshShowing = c_DefIsColumnMeshShowing;
        private bool _isRowMeshShowing = c_DefIsRowMeshShowing;
        #endregion

        #region Object Model

        internal Chart3DSurface(Chart3DGroup group)
        {
            _group = group;
        }

        /// <summary>
        ///  The <see cref=" Chart3DGroup"/> instance which current <see cref="Chart3DSurface"/> object belongs to.
        /// </summary>
        internal Chart3DGroup Group
        {
            get
            {
                return _group;
            }
        }

        /// <summary>
        /// The frequency with which column mesh lines are drawn.
        /// </summary>
        [C1Description(typeof(AttrStrings), "Chart3DSurface.ColumnMeshFilter", "The frequency with which column mesh lines are drawn.")]
        [DefaultValue(c_DefColumnMeshFilter)]
        [NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
        public int ColumnMeshFilter
        {
            get
            {
                return _columnMeshFilter;
            }
            set
            {
                if (_columnMeshFilter == value)
                    return;

                _columnMeshFilter = value;
                OnPropertyChanged(c_ColumnMeshFilter);
            }
        }

        /// <summary>
        /// Indicates whether the column mesh lines should appear.
        /// </summary>
        [C1Description(typeof(AttrStrings), "Chart3DSurface.IsColumnMeshShowing", "Indicates whether the column mesh lines should appear.")]
        [DefaultValue(c_DefIsColumnMeshShowing)]
        [NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
        public bool IsColumnMeshShowing
        {
            get
            {
                return _isColumnMeshShowing;
            }
            set
            {
                if (_isColumnMeshShowing == value)
                    return;

                _isColumnMeshShowing = value;
                OnPropertyChanged(c_IsColumnMeshShowing);
            }
        }

        /// <summary>
        /// Indicates whether the row mesh lines should appear.
        /// </summary>
        [C1Description(typeof(AttrStrings), "Chart3DSurface.IsRowMeshShowing", "Indicates whether the row mesh lines should appear.")]
        [DefaultValue(c_DefIsRowMeshShowing)]
        [NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
        public bool IsRowMeshShowing
        {
            get
            {
                return _isRowMeshShowing;
            }
            set
            {
                if (_isRowMeshShowing == value)
                    return;

                _isRowMeshShowing = value;
                OnPropertyChanged(c_IsRowMeshShowing);
            }
        }

        /// <summary>
        /// The frequency with which row mesh lines are drawn.
        /// </summary>
        [C1Description(typeof(AttrStrings), "Chart3DSurface.RowMeshFilter", "The frequency with which row mesh lines are drawn.")]
        [DefaultValue(c_DefRowMeshFilter)]
        [NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
        public int RowMeshFilter
        {
            get
            {
                return _rowMeshFilter;
            }
            set
            {
                if (_rowMeshFilter == value)
                    return;

                _rowMeshFilter = value;
                OnPropertyChanged(c_RowMeshFilter);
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

                    _columnMeshFilter == c_DefColumnMeshFilter &&
                    _isColumnMeshShowing == c_DefIsColumnMeshShowing &&
                    _isRowMeshShowing == c_DefIsRowMeshShowing &&
                    _rowMeshFilter == c_DefRowMeshFilter
                   ;
            }
        }
        /// <summary>
        /// Assigns one <see cref="Chart3DSurface"/>  as a copy from another.
        /// </summary>
        /// <param name="source">
        /// Object from which to copy
        /// </param>
        public override void AssignFrom(ChartObject source)
        {
            base.AssignFrom(source);

            var from = source as Chart3DSurface;
            if (from == null)
                return;

            _columnMeshFilter = from._columnMeshFilter;
            _isColumnMeshShowing = from._isColumnMeshShowing;
            _isRowMeshShowing = from._isRowMeshShowing;
            _rowMeshFilter = from._rowMeshFilter;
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
        private class PropsTable : C1PropsTable<Chart3DSurface>
        {
            public PropsTable()
            {
                RegisterProp(c_IsColumnMeshShowing, (w, o) => w.WriteBool(c_IsColumnMeshShowing, o._isColumnMeshShowing, c_DefIsColumnMeshShowing), (r, o) => o._isColumnMeshShowing = r.ReadBool());
                RegisterProp(c_IsRowMeshShowing, (w, o) => w.WriteBool(c_IsRowMeshShowing, o._isRowMeshShowing, c_DefIsRowMeshShowing), (r, o) => o._isRowMeshShowing = r.ReadBool());

                RegisterProp(c_ColumnMeshFilter, (w, o) => w.WriteInt(c_ColumnMeshFilter, o._columnMeshFilter, c_DefColumnMeshFilter), (r, o) => o._columnMeshFilter = r.ReadInt());
                RegisterProp(c_RowMeshFilter, (w, o) => w.WriteInt(c_RowMeshFilter, o._rowMeshFilter, c_DefRowMeshFilter), (r, o) => o._rowMeshFilter = r.ReadInt());
            }
        }
        #endregion
    }
}
