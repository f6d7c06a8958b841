/*
 * Holds the origin and per-step row and column spacing of an irregular grid dataset, with each
 * spacing list kept as a nullable double array. The array setters skip the update when the new
 * array matches the old one element by element. Otherwise they validate the array and throw
 * ArgumentException on bad spacing. For serialization the arrays become comma-separated
 * invariant-culture strings and are parsed back by CreateDeltaArray. AssignFrom deep-copies the
 * arrays, but the setters keep the caller's array reference.
 */
namespace C1.Win.FlexReport.Chart
{
    using System;
    using System.ComponentModel;
    using System.Globalization;
    using System.Drawing.Design;
    using System.Collections.Generic;
    using System.Linq;
    using C1.Win.VeldeRix;
    using C1.Win.Localization;
    using C1.Win.BeldaTor.Serialization;

    /// <summary>
    /// Represents the dataset for <see cref="C1.Win.VeldeRix.Chart3DIrGrid"/>.
    /// </summary>
    public class Chart3DIrGridData : ChartObject
    {
        #region Initialize

        #region Properties' name

        private const string c_RowOrigin = "RowOrigin";
        private const string c_ColumnOrigin = "ColumnOrigin";
        private const string c_RowDeltaArray = "RowDeltaArray";
        private const string c_ColumnDeltaArray = "ColumnDeltaArray";
        #endregion

        #region Properties' default value

        private const double c_DefRowOrigin = 0;
        private const double c_DefColumnOrigin = 0;
        #endregion

        #region Properties' value variable

        private double _rowOrigin = 0;
        private double _columnOrigin = 0;
        private double[] _rowDeltaArray;
        private double[] _columnDeltaArray;

        #endregion

        #region Private method

        /// <summary>
        /// A null array becomes an empty string. For example, {0, 2, 1.5} becomes "0,2,1.5" using
        /// the invariant culture's number format.
        /// </summary>
        private string GetDeltaArrayString(double[] deltaArray)
        {
            if (deltaArray == null)
            {
                return "";
            }
            return String.Join(",", deltaArray.Select(d => d.ToString(CultureInfo.InvariantCulture)));
        }

        /// <summary>
        /// Turns a stored string back into an array. Null or an empty string gives null. Otherwise
        /// "0,2,1.5" parses with the invariant culture to {0, 2, 1.5}.
        /// </summary>
        private double[] CreateDeltaArray(string content)
        {
            if (string.IsNullOrEmpty(content))
            {
                return null;
            }
            // Each comma-separated piece becomes one element, so the array holds one more element
            // than the string has commas.
            var spList = content.Split(',');
            var result = new double[spList.Length];
            for (int i = 0; i < spList.Length; i++)
            {
                double value = i == 0 ? 0 : 1;
                Double.TryParse(spList[i], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out value);
                result[i] = value;
            }
            // The result goes straight into the field from the reader, so it never passes through
            // CheckDeltaArray.
            return result;
        }
        
        /// <summary>
        /// Validates a spacing array, with null counting as valid. Index 0 may be zero but not
        /// negative, and every later element must be strictly positive. So {0, 2, 1.5} passes, {1,
        /// 0} fails at index 1 and {-1} fails at index 0. An empty array passes because the loop
        /// never runs.
        /// </summary>
        private bool CheckDeltaArray(double[] arr)
        {
            if (arr == null)
            {
                return true;
            }
            for (int i = 0; i < arr.Length; i++)
            {
                if (arr[i] < 0)
                {
                    return false;
                }
                if (i != 0 && arr[i] == 0)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// A null-aware, element-by-element equality test. Two nulls are equal, null and an empty
        /// array are not, and arrays of different length differ without their elements being
        /// compared.
        /// </summary>
        private bool DeltaArrayAreSame(double[] arr1, double[] arr2)
        {
            if (arr1 == null)
            {
                return arr2 == null;
            }
            if (arr2 == null)
            {
                return false;
            }
            if (arr1.Length != arr2.Length)
            {
                return false;
            }
            int len = arr1.Length;
            for (int i = 0; i < len; i++)
            {
                if (arr1[i] != arr2[i])
                {
                    return false;
                }
            }
            return true;
        }

        #endregion

        #endregion

        #region Implements properties

        /// <summary>
        /// Gets or sets the Y-coordinate of the grid origin.
        /// </summary>
        [C1Description(typeof(AttrStrings), "Chart3DIrGridData.RowOrigin", "The Y-coordinate of the grid origin.")]
        [DefaultValue(c_DefRowOrigin)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public double RowOrigin
        {
            get { return _rowOrigin; }
            set
            {
                if (_rowOrigin == value)
                {
                    return;
                }
                _rowOrigin = value;
                OnPropertyChanged(c_RowOrigin);
            }
        }

        /// <summary>
        /// Gets or sets the X-coordinate of the grid origin.
        /// </summary>
        [C1Description(typeof(AttrStrings), "Chart3DIrGridData.ColumnOrigin", "The X-coordinate of the grid origin.")]
        [DefaultValue(c_DefColumnOrigin)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public double ColumnOrigin
        {
            get { return _columnOrigin; }
            set
            {
                if (_columnOrigin == value)
                {
                    return;
                }
                _columnOrigin = value;
                OnPropertyChanged(c_ColumnOrigin);
            }
        }

        /// <summary>
        ///  Gets or sets the array which indicates the amounts of space between a data value and its neighboring row in grid dataset.
        /// </summary>
        [C1Description(typeof(AttrStrings), "Chart3DIrGridData.RowDeltaArray", "The array which indicates the amounts of space between a data value and its neighboring row in grid dataset.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public double[] RowDeltaArray
        {
            get { return _rowDeltaArray; }
            set
            {
                // The sameness test runs before validation, so assigning a copy of the current
                // contents returns early, with no check and no notification.
                if (DeltaArrayAreSame(_rowDeltaArray, value))
                {
                    return;
                }
                if (!CheckDeltaArray(value))
                {
                    // The field keeps its old array when the check fails, because the assignment
                    // comes only after this throw.
                    throw new ArgumentException(DevStrings.ChartFieldExceptionPositiveValues);
                }
                // The caller's array reference is stored as-is, unlike AssignFrom, which allocates
                // a new array.
                _rowDeltaArray = value;
                OnPropertyChanged(c_RowDeltaArray);
            }
        }

        /// <summary>
        /// Null and empty arrays are both treated as absent. An empty array therefore counts as
        /// default in IsDefault and is not written by PropsTable.
        /// </summary>
        private bool ShouldSerializeRowDeltaArray()
        {
            return _rowDeltaArray != null && _rowDeltaArray.Length > 0;
        }

        /// <summary>
        /// Gets or sets the array which indicates the amounts of space between a data value and its neighboring column in grid dataset.
        /// </summary>
        [C1Description(typeof(AttrStrings), "Chart3DIrGridData.ColumnDeltaArray", "The array which indicates the amounts of space between a data value and its neighboring column in grid dataset.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public double[] ColumnDeltaArray
        {
            get { return _columnDeltaArray; }
            set
            {
                if (DeltaArrayAreSame(_columnDeltaArray, value))
                {
                    return;
                }
                if (!CheckDeltaArray(value))
                {
                    throw new ArgumentException(DevStrings.ChartFieldExceptionPositiveValues);
                }
                _columnDeltaArray = value;
                OnPropertyChanged(c_ColumnDeltaArray);
            }
        }
        private bool ShouldSerializeColumnDeltaArray()
        {
            return _columnDeltaArray != null && _columnDeltaArray.Length > 0;
        }

        /// <summary>
        /// Determines whether the object is default object.
        /// </summary>
        internal override bool IsDefault
        {
            get
            {
                // The arrays take part through the ShouldSerialize checks rather than a default
                // constant, so null or empty spacing on both axes plus zero origins makes the
                // object default.
                return base.IsDefault && _rowOrigin == c_DefRowOrigin && _columnOrigin == c_DefColumnOrigin
                    && !ShouldSerializeRowDeltaArray() && !ShouldSerializeColumnDeltaArray();
            }
        }

        #endregion

        #region Implements methods

        /// <summary>
        /// Copies properties from an existing instance to this instance.
        /// </summary>
        /// <param name="source">An instance of <see cref="ChartObject"/>.</param>
        public override void AssignFrom(ChartObject source)
        {
            base.AssignFrom(source);

            var data = source as Chart3DIrGridData;
            if (data == null)
            {
                return;
            }
            _rowOrigin = data._rowOrigin;
            _columnOrigin = data._columnOrigin;
            // A new array is allocated so source and target never share storage. Later in-place
            // edits to one then cannot show up in the other.
            if (data._rowDeltaArray == null)
            {
                _rowDeltaArray = null;
            }
            else
            {
                _rowDeltaArray = new double[data._rowDeltaArray.Length];
                data._rowDeltaArray.CopyTo(_rowDeltaArray, 0);
            }
            if (data._columnDeltaArray == null)
            {
                _columnDeltaArray = null;
            }
            else
            {
                _columnDeltaArray = new double[data._columnDeltaArray.Length];
                data._columnDeltaArray.CopyTo(_columnDeltaArray, 0);
            }
        }

        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        #endregion

        #region Hools for serialization

        /// <summary>
        /// One table is shared by all instances; the origins serialize as doubles and the arrays as
        /// strings.
        /// </summary>
        private static readonly PropsTable s_PropsTable = new PropsTable();
        private class PropsTable : C1PropsTable<Chart3DIrGridData>
        {
            public PropsTable()
            {
                RegisterProp(c_RowOrigin, (w, o) => w.WriteDouble(c_RowOrigin, o._rowOrigin, c_DefRowOrigin), (r, o) => o._rowOrigin = r.ReadDouble());
                RegisterProp(c_ColumnOrigin, (w, o) => w.WriteDouble(c_ColumnOrigin, o._columnOrigin, c_DefColumnOrigin), (r, o) => o._columnOrigin = r.ReadDouble());
                // The writer emits the array only when ShouldSerializeRowDeltaArray is true, as a
                // string such as "0,2,1.5". The reader rebuilds it with CreateDeltaArray and
                // bypasses the setter's validation and notification.
                RegisterProp(
                    c_RowDeltaArray, 
                    (w, o) => {
                        if (o.ShouldSerializeRowDeltaArray())
                        {
                            w.WriteString(c_RowDeltaArray, o.GetDeltaArrayString(o._rowDeltaArray));
                        }
                    }, 
                    (r, o) => o._rowDeltaArray = o.CreateDeltaArray(r.ReadString()));
                // Mirrors the row-array registration for the column spacing.
                RegisterProp(
                    c_ColumnDeltaArray, 
                    (w, o) => {
                        if (o.ShouldSerializeColumnDeltaArray())
                        {
                            w.WriteString(c_ColumnDeltaArray, o.GetDeltaArrayString(o._columnDeltaArray));
                        }
                    }, 
                    (r, o) => o._columnDeltaArray = o.CreateDeltaArray(r.ReadString()));
            }
        }

        #endregion
    }
}
