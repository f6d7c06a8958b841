using C1.Web.Mvc.Grid;
using C1.Web.Mvc.Serialization;
using C1.JsonNet;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Web;

namespace C1.Web.Mvc.Sheet
{
    /// <summary>
    /// Provide a base class of all kinds of sheet.
    /// </summary>
    public abstract class Sheet
    {
        private IList<CellRange> _selectionRanges;
        private IList<Table> _tables;
        private FilterSetting _filter;

        /// <summary>
        /// Reports the concrete class name, for example "BoundSheet`1" for a generic bound sheet,
        /// so the kind of sheet can be told apart.
        /// </summary>
        [Browsable(false)]
        [C1Ignore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual string Type => GetType().Name;

        void Initialize()
        {
            // Sheets start visible, which matches DefaultValue(true), so a default Visible value
            // is not written out.
            Visible = true;
        }

        /// <summary>
        /// Gets a <see cref="IList{CellRange}"/> containing all the ranges that selected already in this sheet.     
        /// </summary>
        [C1Ignore]
        [Browsable(false)]
        public IList<CellRange> SelectionRanges
        {
            // Never returns null; the list is created on first access.
            get
            {
                return _GetSelectionRanges();
            }
        }
        /// <summary>
        /// Gets or sets a client-side function to call when the name of this sheet is changed.
        /// </summary>
        [C1Ignore]
        [Browsable(false)]
        public string OnClientNameChanged { get; set; }

        /// <summary>
        /// Gets or sets the name of this sheet.
        /// </summary>
        [C1Description("Sheet_Name")]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets a value that indicates whether this sheet is visibility.
        /// </summary>
        [DefaultValue(true)]
        [C1Description("Sheet_Visible")]
        public bool Visible { get; set; }

        /// <summary>
        /// Gets or sets a client-side function to call when the visible of sheet is changed.
        /// </summary>
        [C1Ignore]
        [Browsable(false)]
        public string OnClientVisibleChanged { get; set; }

        /// <summary>
        /// Gets an <see cref="IList{Table}"/> that is used when needs to load the tables.
        /// </summary>
        [C1Ignore]
        [Browsable(false)]
        public IList<Table> Tables
        {
            // Never returns null; the list is created on first access.
            get
            {
                return _GetTables();
            }
        }

        /// <summary>
        /// Gets an <see cref="FilterSetting"/> that is used when needs to load the filters.
        /// </summary>
        [C1Ignore]
        [Json("FilterSetting")]
        [Browsable(false)]
        public FilterSetting Filter
        {
            // Never returns null; a FilterSetting is created on first access.
            get
            {
                return _GetFilter();
            }
        }

        /// <summary>
        /// Zero-parameter constructor provided for serialization.
        /// </summary>
        protected Sheet()
        {
            Initialize();
        }

        private IList<CellRange> _GetSelectionRanges()
        {
            if (_selectionRanges == null)
                _selectionRanges = new List<CellRange>();

            return _selectionRanges;
        }

        private IList<Table> _GetTables()
        {
            if (_tables == null)
                _tables = new List<Table>();

            return _tables;
        }

        private FilterSetting _GetFilter()
        {
            if (_filter == null)
                _filter = new FilterSetting();

            return _filter;
        }

        /// <summary>
        /// Gets a value that indicates whether this sheet is bound to an existing ItemsSource.
        /// </summary>
        [Browsable(false)]
        [C1Ignore]
        public abstract bool IsBound { get; }
    }
}
