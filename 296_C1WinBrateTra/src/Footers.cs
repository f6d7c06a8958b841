/*
 * Holds the grid's footer setup: a `Footers` object owns a `FooterCollection` of
 * `FooterDescription` items, each with a caption and an observable list of `AggregateDefinition`
 * objects. A change to `Fixed`, to the collection, to a caption or to an aggregate list calls the
 * grid's `UpdateFooters` to rebuild the footers. Each of these changes also passes the owning grid
 * down to every description and every aggregate, so items created without a grid pick it up once
 * they are added. The footer `Rows` list drives the fixed-footer height and the area painted at
 * the bottom of the client area.
 */
using System;
using System.Collections.ObjectModel;
using System.Drawing;

namespace C1.Win.BrateTra
{
    /// <summary>
    /// Contains data for footer rows.
    /// </summary>
    [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public class Footers
    {
        private BrateTraBase _view;
        private bool _fixed;

        private FooterCollection _footers;

        /// <summary>
        /// Footer rows that are measured by `Height`; while this list is empty, `HasFixed` stays
        /// false even if `Fixed` is true.
        /// </summary>
        internal System.Collections.Generic.List<Row> Rows { get; } = new System.Collections.Generic.List<Row>();

        internal Footers(BrateTraBase view)
        {
            this._view = view;
            this._footers = new FooterCollection(view);
        }

        /// <summary>
        /// Defines whether the footers will be fixed at the bottom of grid or will be last rows.
        /// </summary>
        [C1Description("FootersFixed", "Defines whether the footers will be fixed at the bottom of grid or will be last rows.")]
        [System.ComponentModel.DefaultValue(false)]
        public bool Fixed
        {
            get
            {
                return _fixed;
            }
            set
            {
                if (_fixed != value)
                {
                    _fixed = value;
                    // The rebuild runs only on a real change, and is skipped when no grid was
                    // given.
                    this._view?.UpdateFooters();
                }
            }
        }

        /// <summary>
        /// Returns the FooterDescription collection. Each FooterDescription contains information for one footer row.
        /// </summary>
        [C1Description("FootersDescriptions", "Gets the FooterDescription collection. Each FooterDescription contains information for one footer row.")]
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
        public C1.Win.BrateTra.FooterCollection Descriptions
        {
            get
            {
                return this._footers;
            }
        }
 
        /// <summary>
        /// Found by name through reflection; the designer writes the descriptions only when at
        /// least one exists.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeDescriptions()
        {
            return _footers.Count > 0;
        }

     

        internal bool HasFixed
        {
            get
            {
                return Fixed && Rows.Count > 0;
            }
        }

        internal Rectangle GetRectangle()
        {
            // The strip sits flush with the client bottom. For example, a client area 300 high
            // with two fixed rows of 20 gives Rectangle(0, 260, width, 40).
            return new Rectangle(0, _view.ClientRectangle.Bottom - Height, _view.ClientRectangle.Width, Height);
        }

        internal int Height
        {
            get
            {
                // Zero when footers are not fixed or no rows exist, so `GetRectangle` then yields
                // an empty strip at the bottom edge.
                if (!HasFixed)
                    return 0;

                int height = 0;
                foreach (Row row in Rows)
                    height += row.HeightDisplay;

                return height;
            }
        }

        /// <summary>
        /// The numeric column index wins when it is not -1 and is below the column count. For
        /// example, Column 5 in a three-column grid falls through to the `PropertyName` lookup.
        /// With neither usable, the result is null.
        /// </summary>
        internal Win.BrateTra.Column GetColumn(AggregateDefinition agg)
        {
            if(agg.Column != -1 && agg.Column < this._view.Cols.Count)
                return this._view.Cols[agg.Column];

            if (!string.IsNullOrEmpty(agg.PropertyName))
                return this._view.Cols[agg.PropertyName];

            return null;
        }
    }

    public class FooterCollection : ObservableCollection<FooterDescription> 
    {
        private BrateTraBase _view;
        public FooterCollection(BrateTraBase view)
        {
            this._view = view;
        }
        
        protected override void OnCollectionChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // After listeners are notified, the grid is assigned to every description, not only
            // new ones, because descriptions are constructed without a grid.
            base.OnCollectionChanged(e);

            foreach (FooterDescription row in this)
            {
                row.View = this._view;
            }

            this._view?.UpdateFooters();
        }
    }

    public class FooterDescription 
    {
        private BrateTraBase _view;

        internal BrateTraBase View
        {
            get
            {
                return _view;
            }
            set
            {
                // Aggregates are updated only when the grid actually changes.
                if (this._view != value)
                {
                    this._view = value;

                    foreach (AggregateDefinition agg in _aggregates)
                    {
                        agg.View = this.View;
                    }
                }
            }
        }

        internal int RowHeight { get; set; } = -1;

        public FooterDescription()
        {
            _aggregates = new System.Collections.ObjectModel.ObservableCollection<AggregateDefinition>();
            // Subscribing here makes adding or removing aggregates rebuild the footers.
            _aggregates.CollectionChanged += _aggregates_CollectionChanged;
        }

        private void _aggregates_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            foreach (AggregateDefinition agg in _aggregates)
            {
                // Reassigning covers newly added aggregates; if this description has no grid yet,
                // they get null.
                agg.View = this.View;
            }

            this._view?.UpdateFooters();
        }

        private string _caption ="";

        /// <summary>
        /// Get or sets a caption for the footer.
        /// </summary>
        [C1Description("FootersDescriptionCaption", "Get or sets a caption for the footer.")]
        [System.ComponentModel.DefaultValue("")]
        public string Caption
        {
            // Reads never return null: a stored null is reported as an empty string, yet setting
            // null over "" still counts as a change.
            get { return _caption ?? ""; }
            set
            {
                if (_caption != value)
                {
                    _caption = value;

                    this._view?.UpdateFooters();
                }
            }
        }

        private System.Collections.ObjectModel.ObservableCollection<AggregateDefinition> _aggregates;
         
        /// <summary>
        /// Gets the AggregateDefinition collection.
        /// </summary>
        [C1Description("FootersDescriptionAggregates", "Gets the AggregateDefinition collection.")]
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
        public System.Collections.ObjectModel.ObservableCollection<AggregateDefinition> Aggregates
        {
            get { return _aggregates; }
        }

        /// <summary>
        /// Lets the designer skip writing an empty aggregate list.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeAggregates()
        {
            return _aggregates.Count > 0;
        }
    }
}
