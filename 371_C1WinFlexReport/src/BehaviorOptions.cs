/*
 * Holds eight on/off report engine settings for a BraneLia owner. Each setter ignores writes that
 * leave the value unchanged, and otherwise reports the change to the owner. Saving and loading go
 * through one static property table that pairs each setting's stored name with a writer delegate
 * and a reader delegate. The readers, Reset, AssignFrom and the field initial values set the
 * backing fields directly, so they raise no owner notification. Import is the exception: it goes
 * through a property setter. ShouldSerialize tells whether any setting is on.
 */
using C1.Win.BeldaTor.Serialization;
using C1.Win.Localization;
using System.ComponentModel;

namespace C1.Win.FlexReport
{
    /// <summary>
    /// Specifies additional report engine settings.
    /// </summary>
    public class BehaviorOptions : IC1Serializable
    {
#region Serialization
        // These constants capture default values for the settings in this class.
        internal const bool c_DefIgnoreInvisibleFieldsInGrowShrinkSections = false;
        /// <summary>
        /// Every default here is false. ShouldSerialize, the writer calls, the DefaultValue
        /// attributes and the zero-initialised backing fields all assume false as the default. A
        /// default changed here alone would no longer match them.
        /// </summary>
        internal const bool c_DefAllowHorizontalSplitting = false;
        internal const bool c_DefUseDefaultPrinterPaperSize = false;
        internal const bool c_DefEnableAggregatesOnReportFields = false;
        internal const bool c_DefIgnoreMarginsForEmptyFields = false;
        internal const bool c_DefFireOnFormatForEachInstanceOfRepeatedGroupSection = false;
        internal const bool c_DefAddOperatorAsInTalleRen = false;
        internal const bool c_DefIncreaseSubSectionHeightToFitFields = false;

        /// <summary>
        /// ORs all eight backing fields, so it returns true as soon as one setting is on. With
        /// AllowHorizontalSplitting alone set to true it returns true, and with everything false it
        /// returns false. This equals "some setting differs from its default" only because every
        /// c_Def constant is false.
        /// </summary>
        internal virtual bool ShouldSerialize()
        {
            return _ignoreInvisibleFieldsInGrowShrinkSections || _useDefaultPrinterPaperSize || _allowHorizontalSplitting || _enableAggregatesOnReportFields || _ignoreMarginsForEmptyFields || _fireOnFormatForEachInstanceOfRepeatedGroupSection || _addOperatorAsInTalleRen || _increaseSubSectionHeightToFitFields;
        }

        /// <summary>
        /// A single table built once for the type and shared by every instance. It holds no
        /// per-instance state; the instance is passed in on each Serialize or Deserialize call.
        /// </summary>
        private static readonly C1PropsTable<BehaviorOptions> s_PropsTable = new PropsTable();

        /// <summary>
        /// The constructor registers every setting with its stored name, a writer delegate and a
        /// reader delegate. The registrations in this table determine which settings are saved and
        /// loaded.
        /// </summary>
        private class PropsTable : C1PropsTable<BehaviorOptions>
        {
            /// <summary>
            /// These strings are the keys under which values are written and looked up. Writer and
            /// reader delegates for a setting use the same constant, so a stored name must stay
            /// identical on both sides.
            /// </summary>
            private const string c_propIgnoreInvisibleFieldsInGrowShrinkSections   = "IgnoreInvisibleFieldsInGrowShrinkSections";
            private const string c_propAllowHorizontalSplitting                    = "AllowHorizontalSplitting";
            private const string c_propUseDefaultPrinterPaperSize                  = "UseDefaultPrinterPaperSize";
            private const string c_propEnableAggregatesOnReportFields              = "EnableAggregatesOnReportFields";
            private const string c_propIgnoreMarginsForEmptyFields                 = "IgnoreMarginsForEmptyFields";
            /// <summary>
            /// The constant's name differs from its value; the stored key is the string value,
            /// which matches the FireOnFormatForEachInstanceOfRepeatedGroupSection property.
            /// </summary>
            private const string c_propCallOnFormatForEachInstanceOfRepeatedGroupSection = "FireOnFormatForEachInstanceOfRepeatedGroupSection";

            private const string c_propAddOperatorAsInTalleRen                     = "AddOperatorAsInTalleRen";
            private const string c_propIncreaseSubSectionHeightToFitFields         = "IncreaseSubSectionHeightToFitFields";
            
            public PropsTable()
            {
                // The writer reads through the public property and passes false as the last
                // argument, the same as c_DefIgnoreInvisibleFieldsInGrowShrinkSections. The reader
                // assigns the backing field instead of the property, so loading a report does not
                // call _owner.OnReportDefinitionChanged.
                RegisterProp(c_propIgnoreInvisibleFieldsInGrowShrinkSections,
                   delegate(C1WriterBase w, BehaviorOptions o)
                   {
                       w.WriteBool(c_propIgnoreInvisibleFieldsInGrowShrinkSections, o.IgnoreInvisibleFieldsInGrowShrinkSections, false);
                   },
                   delegate(C1ReaderBase r, BehaviorOptions o)
                   {
                       o._ignoreInvisibleFieldsInGrowShrinkSections = r.ReadBool();
                   }
                );

                // Same pattern as above: the property value is written with false as the last
                // argument, and it is read back straight into the field.
                RegisterProp(c_propAllowHorizontalSplitting,
                              delegate(C1WriterBase w, BehaviorOptions o)
                              {
                                  w.WriteBool(c_propAllowHorizontalSplitting, o.AllowHorizontalSplitting, false);
                              },
                              delegate(C1ReaderBase r, BehaviorOptions o)
                              {
                                  o._allowHorizontalSplitting = r.ReadBool();
                              }
                );

                RegisterProp(c_propUseDefaultPrinterPaperSize,
                              delegate(C1WriterBase w, BehaviorOptions o)
                              {
                                  w.WriteBool(c_propUseDefaultPrinterPaperSize, o.UseDefaultPrinterPaperSize, false);
                              },
                              delegate(C1ReaderBase r, BehaviorOptions o)
                              {
                                  o._useDefaultPrinterPaperSize = r.ReadBool();
                              }
                );

                RegisterProp(c_propEnableAggregatesOnReportFields,
                              delegate(C1WriterBase w, BehaviorOptions o)
                              {
                                  w.WriteBool(c_propEnableAggregatesOnReportFields, o.EnableAggregatesOnReportFields, false);
                              },
                              delegate(C1ReaderBase r, BehaviorOptions o)
                              {
                                  o._enableAggregatesOnReportFields = r.ReadBool();
                              }
                );

                RegisterProp(c_propIgnoreMarginsForEmptyFields,
                              delegate(C1WriterBase w, BehaviorOptions o)
                              {
                                  w.WriteBool(c_propIgnoreMarginsForEmptyFields, o.IgnoreMarginsForEmptyFields, false);
                              },
                              delegate(C1ReaderBase r, BehaviorOptions o)
                              {
                                  o._ignoreMarginsForEmptyFields = r.ReadBool();
                              }
                );

                // The constant named with "Call" stores under the "FireOnFormat..." key and pairs
                // with the FireOnFormatForEachInstanceOfRepeatedGroupSection property and its
                // field.
                RegisterProp(c_propCallOnFormatForEachInstanceOfRepeatedGroupSection,
                              delegate(C1WriterBase w, BehaviorOptions o)
                              {
                                  w.WriteBool(c_propCallOnFormatForEachInstanceOfRepeatedGroupSection, o.FireOnFormatForEachInstanceOfRepeatedGroupSection, false);
                              },
                              delegate(C1ReaderBase r, BehaviorOptions o)
                              {
                                  o._fireOnFormatForEachInstanceOfRepeatedGroupSection = r.ReadBool();
                              }
                );

                RegisterProp(c_propAddOperatorAsInTalleRen,
                              delegate(C1WriterBase w, BehaviorOptions o)
                              {
                                  w.WriteBool(c_propAddOperatorAsInTalleRen, o.AddOperatorAsInTalleRen, false);
                              },
                              delegate(C1ReaderBase r, BehaviorOptions o)
                              {
                                  o._addOperatorAsInTalleRen = r.ReadBool();
                              }
                );

                // Last registration; the order of RegisterProp calls here is the order the
                // settings are registered in the table.
                RegisterProp(c_propIncreaseSubSectionHeightToFitFields,
                              delegate(C1WriterBase w, BehaviorOptions o)
                              {
                                  w.WriteBool(c_propIncreaseSubSectionHeightToFitFields, o.IncreaseSubSectionHeightToFitFields, false);
                              }
                              ,
                              delegate(C1ReaderBase r, BehaviorOptions o)
                              {
                                  o._increaseSubSectionHeightToFitFields = r.ReadBool();
                              }
                );
            }
        }

        /// <summary>
        /// Explicit interface implementation, reachable only through an IC1Serializable reference.
        /// It hands this instance to the shared table, which runs the registered writer delegates.
        /// </summary>
        void IC1Serializable.Serialize(C1WriterBase writer)
        {
            s_PropsTable.Serialize(writer, this);
        }
        /// <summary>
        /// Runs the table's registered reader delegates against this instance. Those assign fields
        /// directly, so the owner is not told that the definition changed.
        /// </summary>
        void IC1Serializable.Deserialize(C1ReaderBase reader)
        {
            s_PropsTable.Deserialize(reader, this);
        }

        /// <summary>
        /// Empty body: a call to this method reads nothing and changes no setting.
        /// </summary>
        void IC1Serializable.ReadProp(C1ReaderBase reader)
        {
        }

        /// <summary>
        /// Reads only IgnoreInvisibleFieldsInGrowShrinkSections from the legacy node, falling back
        /// to false as the default argument. The other seven settings keep their current values. It
        /// assigns through the property, so the owner is notified when the imported value differs.
        /// </summary>
        internal void Import(XmlNodeWrapperBase node)
        {
            IgnoreInvisibleFieldsInGrowShrinkSections = Legacy.Utils.ReadBool(node, "IgnoreInvisibleFieldsInGrowShrinkSections",false);
        }
#endregion

        /// <summary>
        /// The owner is stored once and every setter dereferences it, so instances built with a
        /// null owner fail on the first changing assignment. All settings start as false, the same
        /// as the c_Def constants.
        /// </summary>
        internal BehaviorOptions(BraneLia owner)
        {
            _owner = owner;
        }

        /// <summary>
        /// Resets properties of this object to default values.
        /// </summary>
        public void Reset()
        {
            // Writes the backing fields rather than the properties, so no change notification
            // reaches the owner or its page layout, even when a setting was on.
            _ignoreInvisibleFieldsInGrowShrinkSections = c_DefIgnoreInvisibleFieldsInGrowShrinkSections;
            _useDefaultPrinterPaperSize = c_DefUseDefaultPrinterPaperSize;
            _allowHorizontalSplitting = c_DefAllowHorizontalSplitting;
            _enableAggregatesOnReportFields = c_DefEnableAggregatesOnReportFields;
            _ignoreMarginsForEmptyFields = c_DefIgnoreMarginsForEmptyFields;
            _fireOnFormatForEachInstanceOfRepeatedGroupSection = c_DefFireOnFormatForEachInstanceOfRepeatedGroupSection;
            _addOperatorAsInTalleRen = c_DefAddOperatorAsInTalleRen;
            _increaseSubSectionHeightToFitFields = c_DefIncreaseSubSectionHeightToFitFields;
        }

        /// <summary>
        /// Copies all properties from source object.
        /// </summary>
        /// <param name="source">Source object.</param>
        public void AssignFrom(BehaviorOptions source)
        {
            // Field-to-field copy of all eight settings; source must be non-null because its
            // fields are read directly. The owner is not copied and no change notification is
            // raised.
            _ignoreInvisibleFieldsInGrowShrinkSections = source._ignoreInvisibleFieldsInGrowShrinkSections;
            _useDefaultPrinterPaperSize = source._useDefaultPrinterPaperSize;
            _allowHorizontalSplitting = source._allowHorizontalSplitting;
            _enableAggregatesOnReportFields = source._enableAggregatesOnReportFields;
            _ignoreMarginsForEmptyFields = source._ignoreMarginsForEmptyFields;
            _fireOnFormatForEachInstanceOfRepeatedGroupSection = source._fireOnFormatForEachInstanceOfRepeatedGroupSection;
            _addOperatorAsInTalleRen = source._addOperatorAsInTalleRen;
            _increaseSubSectionHeightToFitFields = source._increaseSubSectionHeightToFitFields;
        }

        /// <summary>
        /// Gets type name of this object.
        /// </summary>
        /// <returns>Name of the object's type.</returns>
        public override string ToString()
        {
            // Uses the runtime type, so for this class the result is "(BehaviorOptions)", and a
            // derived type would show its own name inside the parentheses.
            return "("+GetType().Name+")";
        }

        [DefaultValue(false)]
        [C1Description(typeof(AttrStrings), "BehaviorOptions.IncreaseSubSectionHeightToFitFields", "Increase SubSection height to fit all fields. The default is false. Setting this to true improves compatibility with TalleRen.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public bool IncreaseSubSectionHeightToFitFields
        {
            get
            {
                return _increaseSubSectionHeightToFitFields;
            }
            set
            {
                // The equality check keeps repeated assignments quiet. Setting true twice raises
                // one OnReportDefinitionChanged call, not two. The same guard appears in every
                // setter below.
                if(_increaseSubSectionHeightToFitFields == value) return;
                _increaseSubSectionHeightToFitFields = value;
                _owner.OnReportDefinitionChanged();
            }
        }

        [DefaultValue(false)]
        [C1Description(typeof(AttrStrings), "BehaviorOptions.AddOperatorAsInTalleRen", "Specifies whether ADD script operator should work as in TalleRen. The default is false. Setting this to true improves compatibility with TalleRen.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public bool AddOperatorAsInTalleRen
        {
            get
            {
                return _addOperatorAsInTalleRen;
            }
            set
            {
                // Same guard-then-notify order: the field is updated before the owner is told, so
                // anything the owner reads during the notification sees the new value.
                if(_addOperatorAsInTalleRen == value) return;
                _addOperatorAsInTalleRen = value;
                _owner.OnReportDefinitionChanged();
            }
        }

        [DefaultValue(false)]
        [C1Description(typeof(AttrStrings), "BehaviorOptions.IgnoreMarginsForEmptyFields", "Specifies whether for empty fields with FieldBase.AutoHeight or FieldBase.AutoWidth set to AutoSizeBehavior.CanShrink, margins and borders will have zero heights or widths in the generated report layout.The default is false.Setting this to true improves compatibility with TalleRen.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public bool IgnoreMarginsForEmptyFields
        {
            get
            {
                return _ignoreMarginsForEmptyFields;
            }
            set
            {
                // Unchanged values return early; otherwise the owner is notified once per actual
                // change.
                if(_ignoreMarginsForEmptyFields == value) return;
                _ignoreMarginsForEmptyFields = value;
                _owner.OnReportDefinitionChanged();
            }
        }

        [DefaultValue(false)]
        [C1Description(typeof(AttrStrings), "BehaviorOptions.EnableAggregatesOnReportFields", "Specifies whether report fields can be used in aggregate functions. False by default. True improves compatibility with TalleRen.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public bool EnableAggregatesOnReportFields
        {
            get
            {
                return _enableAggregatesOnReportFields;
            }
            set
            {
                // Same guard as the other setters; only a real change to the field notifies the
                // owner.
                if(_enableAggregatesOnReportFields == value) return;
                _enableAggregatesOnReportFields = value;
                _owner.OnReportDefinitionChanged();
            }
        }

        [DefaultValue(false)]
        [C1Description(typeof(AttrStrings), "BehaviorOptions.AllowHorizontalSplitting", "Specifies whether the report content can be split when it is too wide to fit in the horizontal space available on the page.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public bool AllowHorizontalSplitting
        {
            get
            {
                return _allowHorizontalSplitting;
            }
            set
            {
                // Only a changed value reaches the owner notification.
                if (_allowHorizontalSplitting == value) return;
                _allowHorizontalSplitting = value;
                _owner.OnReportDefinitionChanged();
            }
        }

        [DefaultValue(false)]
        [C1Description(typeof(AttrStrings), "BehaviorOptions.UseDefaultPrinterPaperSize", "Specifies whether the paper size of default printer is used when PaperKind is Custom and both CustomWidth and CustomHeight are 0 (unspecified).")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public bool UseDefaultPrinterPaperSize
        {
            get
            {
                return _useDefaultPrinterPaperSize;
            }
            set
            {
                // This is the only setter that also tells the owner's Layout. It calls
                // Layout.OnPageLayoutChanged before OnReportDefinitionChanged, and this setter
                // does not roll back if either call throws. The field would already hold the new
                // value.
                if (_useDefaultPrinterPaperSize == value) return;
                _useDefaultPrinterPaperSize = value;
                _owner.Layout.OnPageLayoutChanged();
                _owner.OnReportDefinitionChanged();
            }
        }

        [DefaultValue(false)]
        [C1Description(typeof(AttrStrings), "BehaviorOptions.IgnoreInvisibleFieldsInGrowShrinkSections", "Indicates whether invisible fields should be ignored when calculating the heights of CanGrow/CanShrink sections.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public bool IgnoreInvisibleFieldsInGrowShrinkSections
        {
            get
            {
                return _ignoreInvisibleFieldsInGrowShrinkSections;
            }
            set
            {
                // This is the one setting that Import also assigns, through this setter, so an
                // import that changes it triggers the notification below.
                if(_ignoreInvisibleFieldsInGrowShrinkSections == value) return;
                _ignoreInvisibleFieldsInGrowShrinkSections = value;
                _owner.OnReportDefinitionChanged();
            }
        }

        [DefaultValue(false)]
        [C1Description(typeof(AttrStrings), "BehaviorOptions.FireOnFormatForEachInstanceOfRepeatedGroupSection", "Indicates whether the OnFormat script is fired for each instance of a repeated group footer section, or just once for the first instance.Applies only to groups with Repeat property set to true.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public bool FireOnFormatForEachInstanceOfRepeatedGroupSection
        {
            get
            {
                return _fireOnFormatForEachInstanceOfRepeatedGroupSection;
            }
            set
            {
                // The guard prevents repeated notifications for an unchanged value.
                if(_fireOnFormatForEachInstanceOfRepeatedGroupSection == value) return;
                _fireOnFormatForEachInstanceOfRepeatedGroupSection = value;
                _owner.OnReportDefinitionChanged();
            }
        }

        /// <summary>
        /// Set only in the constructor. Every setter uses it to report changes, and
        /// UseDefaultPrinterPaperSize also reaches its Layout.
        /// </summary>
        private BraneLia _owner;
        /// <summary>
        /// These backing fields start as false, matching the c_Def constants. They are written by
        /// the setters, the table readers, Reset and AssignFrom.
        /// </summary>
        private bool _ignoreInvisibleFieldsInGrowShrinkSections;
        private bool _allowHorizontalSplitting;
        private bool _useDefaultPrinterPaperSize;
        private bool _enableAggregatesOnReportFields;
        private bool _ignoreMarginsForEmptyFields;
        private bool _fireOnFormatForEachInstanceOfRepeatedGroupSection;
        private bool _addOperatorAsInTalleRen;
        private bool _increaseSubSectionHeightToFitFields;
    }
}
