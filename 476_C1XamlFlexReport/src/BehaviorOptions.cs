using System.ComponentModel;
#if WINFORMS
using C1.Win.BeldaTor.Serialization;
#else
using C1.Xaml.Document.Serialization;
#endif

#if WINFORMS
namespace C1.Win.FlexReport
#else
namespace C1.Xaml.FlexReport
#endif
{
    /// <summary>
    /// Contains settings affecting the report behavior.
    /// </summary>
    public class BehaviorOptions : IC1Serializable
    {
        /// <summary>
        /// All defaults are false, which Reset, ShouldSerialize and the field initializers below
        /// depend on.
        /// </summary>
        internal const bool c_DefIgnoreInvisibleFieldsInGrowShrinkSections = false;
        internal const bool c_DefAllowHorizontalSplitting = false;
        internal const bool c_DefUseDefaultPrinterPaperSize = false;
        internal const bool c_DefEnableAggregatesOnReportFields = false;
        internal const bool c_DefIgnoreMarginsForEmptyFields = false;
        internal const bool c_DefFireOnFormatForEachInstanceOfRepeatedGroupSection = false;
        internal const bool c_DefAddOperatorAsInTalleRen = false;
        internal const bool c_DefIncreaseSubSectionHeightToFitFields = false;

        /// <summary>
        /// Every setter calls into the owner, so a null owner makes any setter that changes a value
        /// throw.
        /// </summary>
        private BraneLia _owner;
        private bool _ignoreInvisibleFieldsInGrowShrinkSections = c_DefIgnoreInvisibleFieldsInGrowShrinkSections;
        private bool _allowHorizontalSplitting = c_DefAllowHorizontalSplitting;
        private bool _useDefaultPrinterPaperSize = c_DefUseDefaultPrinterPaperSize;
        private bool _enableAggregatesOnReportFields = c_DefEnableAggregatesOnReportFields;
        private bool _ignoreMarginsForEmptyFields = c_DefIgnoreMarginsForEmptyFields;
        private bool _fireOnFormatForEachInstanceOfRepeatedGroupSection = c_DefFireOnFormatForEachInstanceOfRepeatedGroupSection;
        private bool _addOperatorAsInTalleRen = c_DefAddOperatorAsInTalleRen;
        private bool _increaseSubSectionHeightToFitFields = c_DefIncreaseSubSectionHeightToFitFields;

        internal BehaviorOptions(BraneLia owner)
        {
            _owner = owner;
        }

        /// <summary>
        /// True when any option differs from its default. This relies on every c_Def constant being
        /// false; if a default becomes true, its field has to be tested against that constant here
        /// instead.
        /// </summary>
        internal virtual bool ShouldSerialize()
        {
            return _ignoreInvisibleFieldsInGrowShrinkSections ||
                _useDefaultPrinterPaperSize ||
                _allowHorizontalSplitting ||
                _enableAggregatesOnReportFields ||
                _ignoreMarginsForEmptyFields ||
                _fireOnFormatForEachInstanceOfRepeatedGroupSection ||
                _addOperatorAsInTalleRen ||
                _increaseSubSectionHeightToFitFields;
        }

        /// <summary>
        /// Resets all the options to default values.
        /// </summary>
        public void Reset()
        {
            // Fields are written directly rather than through the properties, so Reset raises no
            // report-definition or page-layout change notification.
            _ignoreInvisibleFieldsInGrowShrinkSections = false;
            _useDefaultPrinterPaperSize = false;
            _allowHorizontalSplitting = false;
            _enableAggregatesOnReportFields = false;
            _ignoreMarginsForEmptyFields = false;
            _fireOnFormatForEachInstanceOfRepeatedGroupSection = false;
            _addOperatorAsInTalleRen = false;
            _increaseSubSectionHeightToFitFields = false;
        }

        /// <summary>
        /// Copies settings from the specified source options.
        /// </summary>
        /// <param name="source"> The source to copy from.</param>
        public void AssignFrom(BehaviorOptions source)
        {
            // Copies the fields directly, so no change notification is raised even when values
            // differ. A null source throws NullReferenceException on this first line.
            _ignoreInvisibleFieldsInGrowShrinkSections = source._ignoreInvisibleFieldsInGrowShrinkSections;
            _useDefaultPrinterPaperSize = source._useDefaultPrinterPaperSize;
            _allowHorizontalSplitting = source._allowHorizontalSplitting;
            _enableAggregatesOnReportFields = source._enableAggregatesOnReportFields;
            _ignoreMarginsForEmptyFields = source._ignoreMarginsForEmptyFields;
            _fireOnFormatForEachInstanceOfRepeatedGroupSection = source._fireOnFormatForEachInstanceOfRepeatedGroupSection;
            _addOperatorAsInTalleRen = source._addOperatorAsInTalleRen;
            _increaseSubSectionHeightToFitFields = source._increaseSubSectionHeightToFitFields;
        }

        /// <inheritdoc />
        public override string ToString()
        {
            // Gives the type name in parentheses, e.g. "(BehaviorOptions)", rather than listing
            // option values.
            return "(" + this.GetType().Name + ")";
        }

        /// <summary>
        /// Gets or sets a value that determines whether the section increases its height to fit the most tall field in it.
        /// </summary>
		[DefaultValue(false)]
        public bool IncreaseSubSectionHeightToFitFields
        {
            get
            {
                return _increaseSubSectionHeightToFitFields;
            }
            set
            {
                // Setting the current value again returns early, so the report is not flagged as
                // changed.
                if (_increaseSubSectionHeightToFitFields == value)
                {
                    return;
                }

                _increaseSubSectionHeightToFitFields = value;

                _owner.OnReportDefinitionChanged();
            }
        }

        /// <summary>
        /// Gets or sets a value that determines whether the addition operator behaves as in TalleRen.
        /// </summary>
        /// <remarks>This property is intended for backwards compatibility. It ensures that a report works in the same way as it would have in TalleRen.</remarks>
		[DefaultValue(false)]
        public bool AddOperatorAsInTalleRen
        {
            get
            {
                return _addOperatorAsInTalleRen;
            }
            set
            {
                if (_addOperatorAsInTalleRen == value)
                {
                    return;
                }

                _addOperatorAsInTalleRen = value;

                _owner.OnReportDefinitionChanged();
            }
        }

        /// <summary>
        /// Gets or sets a value that determines whether margins are ignored for empty fields.
        /// </summary>
		[DefaultValue(false)]
        public bool IgnoreMarginsForEmptyFields
        {
            get
            {
                return _ignoreMarginsForEmptyFields;
            }
            set
            {
                if (_ignoreMarginsForEmptyFields == value)
                {
                    return;
                }

                _ignoreMarginsForEmptyFields = value;

                _owner.OnReportDefinitionChanged();
            }
        }

        /// <summary>
        /// Gets or sets a value that determines whether aggregate functions can be used on report fields.
        /// </summary>
		[DefaultValue(false)]
        public bool EnableAggregatesOnReportFields
        {
            get
            {
                return _enableAggregatesOnReportFields;
            }
            set
            {
                if (_enableAggregatesOnReportFields == value)
                {
                    return;
                }

                _enableAggregatesOnReportFields = value;

                _owner.OnReportDefinitionChanged();
            }
        }

        /// <summary>
        /// Gets or sets a value that determines whether the layout engine allows horizontal splitting of sections across pages.
        /// </summary>
		[DefaultValue(false)]
        public bool AllowHorizontalSplitting
        {
            get
            {
                return _allowHorizontalSplitting;
            }
            set
            {
                if (_allowHorizontalSplitting == value)
                {
                    return;
                }

                _allowHorizontalSplitting = value;

                _owner.OnReportDefinitionChanged();
            }
        }

        /// <summary>
        /// Gets or sets a value that determines whether the default printer's paper size is used.
        /// </summary>
		[DefaultValue(false)]
        public bool UseDefaultPrinterPaperSize
        {
            get
            {
                return _useDefaultPrinterPaperSize;
            }
            set
            {
                if (_useDefaultPrinterPaperSize == value)
                {
                    return;
                }

                // This is the only option that also notifies the page layout, since it affects the
                // paper size used for pages.
                _useDefaultPrinterPaperSize = value;

                _owner.Layout.OnPageLayoutChanged();

                _owner.OnReportDefinitionChanged();
            }
        }

        /// <summary>
        /// Gets or sets a value that determines whether the invisible fields are ignored when calculating the height of the grow-shrink sections.
        /// </summary>
        [DefaultValue(false)]
        public bool IgnoreInvisibleFieldsInGrowShrinkSections
        {
            get
            {
                return _ignoreInvisibleFieldsInGrowShrinkSections;
            }
            set
            {
                if (_ignoreInvisibleFieldsInGrowShrinkSections == value)
                {
                    return;
                }

                _ignoreInvisibleFieldsInGrowShrinkSections = value;

                _owner.OnReportDefinitionChanged();
            }
        }

        /// <summary>
        /// Gets or sets a value that determines whether the OnFormat event fires for each instance of a repeated group section.
        /// </summary>
		[DefaultValue(false)]
        public bool FireOnFormatForEachInstanceOfRepeatedGroupSection
        {
            get
            {
                return _fireOnFormatForEachInstanceOfRepeatedGroupSection;
            }
            set
            {
                if (_fireOnFormatForEachInstanceOfRepeatedGroupSection == value)
                {
                    return;
                }

                _fireOnFormatForEachInstanceOfRepeatedGroupSection = value;

                _owner.OnReportDefinitionChanged();
            }
        }

        #region persistance
        /// <summary>
        /// One table is shared by all instances; it holds only the per-property read and write
        /// delegates, and no instance state.
        /// </summary>
        private static readonly C1PropsTable<BehaviorOptions> s_PropsTable = new PropsTable();
        private class PropsTable : C1PropsTable<BehaviorOptions>
        {
            /// <summary>
            /// These strings are the names under which the options are written and read, and they
            /// match the public property names. Renaming one changes the saved format.
            /// </summary>
            private const string c_propIgnoreInvisibleFieldsInGrowShrinkSections = "IgnoreInvisibleFieldsInGrowShrinkSections";
            private const string c_propAllowHorizontalSplitting = "AllowHorizontalSplitting";
            private const string c_propUseDefaultPrinterPaperSize = "UseDefaultPrinterPaperSize";
            private const string c_propEnableAggregatesOnReportFields = "EnableAggregatesOnReportFields";
            private const string c_propIgnoreMarginsForEmptyFields = "IgnoreMarginsForEmptyFields";
            /// <summary>
            /// The constant's identifier says "Call", but the stored name is
            /// "FireOnFormatForEachInstanceOfRepeatedGroupSection", the same as the property.
            /// </summary>
            private const string c_propCallOnFormatForEachInstanceOfRepeatedGroupSection = "FireOnFormatForEachInstanceOfRepeatedGroupSection";
            private const string c_propAddOperatorAsInTalleRen = "AddOperatorAsInTalleRen";
            private const string c_propIncreaseSubSectionHeightToFitFields = "IncreaseSubSectionHeightToFitFields";

            public PropsTable()
            {
                // Each writer passes the matching c_Def constant along with the current value.
                // Each reader assigns the backing field directly, so loading neither flags the
                // report definition as changed nor notifies the page layout.
                RegisterProp(c_propIgnoreInvisibleFieldsInGrowShrinkSections,
                    (w, o) => w.WriteBool(c_propIgnoreInvisibleFieldsInGrowShrinkSections, o.IgnoreInvisibleFieldsInGrowShrinkSections, c_DefIgnoreInvisibleFieldsInGrowShrinkSections),
                    (r, o) => o._ignoreInvisibleFieldsInGrowShrinkSections = r.ReadBool());

                RegisterProp(c_propAllowHorizontalSplitting,
                    (w, o) => w.WriteBool(c_propAllowHorizontalSplitting, o.AllowHorizontalSplitting, c_DefAllowHorizontalSplitting),
                    (r, o) => o._allowHorizontalSplitting = r.ReadBool());

                RegisterProp(c_propUseDefaultPrinterPaperSize,
                    (w, o) => w.WriteBool(c_propUseDefaultPrinterPaperSize, o.UseDefaultPrinterPaperSize, c_DefUseDefaultPrinterPaperSize),
                    (r, o) => o._useDefaultPrinterPaperSize = r.ReadBool());

                RegisterProp(c_propEnableAggregatesOnReportFields,
                    (w, o) => w.WriteBool(c_propEnableAggregatesOnReportFields, o.EnableAggregatesOnReportFields, c_DefEnableAggregatesOnReportFields),
                    (r, o) => o._enableAggregatesOnReportFields = r.ReadBool());

                RegisterProp(c_propIgnoreMarginsForEmptyFields,
                    (w, o) => w.WriteBool(c_propIgnoreMarginsForEmptyFields, o.IgnoreMarginsForEmptyFields, c_DefIgnoreMarginsForEmptyFields),
                    (r, o) => o._ignoreMarginsForEmptyFields = r.ReadBool());

                RegisterProp(c_propCallOnFormatForEachInstanceOfRepeatedGroupSection,
                    (w, o) => w.WriteBool(c_propCallOnFormatForEachInstanceOfRepeatedGroupSection, o.FireOnFormatForEachInstanceOfRepeatedGroupSection, c_DefFireOnFormatForEachInstanceOfRepeatedGroupSection),
                    (r, o) => o._fireOnFormatForEachInstanceOfRepeatedGroupSection = r.ReadBool());

                RegisterProp(c_propAddOperatorAsInTalleRen,
                    (w, o) => w.WriteBool(c_propAddOperatorAsInTalleRen, o.AddOperatorAsInTalleRen, c_DefAddOperatorAsInTalleRen),
                    (r, o) => o._addOperatorAsInTalleRen = r.ReadBool());

                RegisterProp(c_propIncreaseSubSectionHeightToFitFields,
                    (w, o) => w.WriteBool(c_propIncreaseSubSectionHeightToFitFields, o.IncreaseSubSectionHeightToFitFields, c_DefIncreaseSubSectionHeightToFitFields),
                    (r, o) => o._increaseSubSectionHeightToFitFields = r.ReadBool());

            }
        }

        void IC1Serializable.Serialize(C1WriterBase writer)
        {
            // All instances share the static table, which drives both save and load through the
            // delegates registered above.
            s_PropsTable.Serialize(writer, this);
        }

        void IC1Serializable.Deserialize(C1ReaderBase reader)
        {
            s_PropsTable.Deserialize(reader, this);
        }

        void IC1Serializable.ReadProp(C1ReaderBase reader)
        {
        }
        #endregion
        }
}
