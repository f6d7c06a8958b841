using C1.Win.FlexViewer.Localization;

namespace C1.Win.FlexViewer
{
    /// <summary>
    /// Contains strings used in the parameter editor.
    /// </summary>
    public class ParameterStrings
    {
        private string _allLabel;
        private string _applyParameters;
        private string _falseLabel;
        private string _invalidValueFmt;
        private string _nullLabel;
        private string _noneLabel;
        private string _parametersHeader;
        private string _selectAllLabel;
        private string _selectValue;
        private string _trueLabel;
        private string _valueNotSpecified;

        /// <summary>
        /// Every caption starts from its localized default, so no property ever returns null before
        /// a caller sets it.
        /// </summary>
        internal ParameterStrings()
        {
            ResetAllLabel();
            ResetApplyParameters();
            ResetFalseLabel();
            ResetInvalidValueFmt();
            ResetNullLabel();
            ResetNoneLabel();
            ResetParametersHeader();
            ResetSelectAllLabel();
            ResetSelectValue();
            ResetTrueLabel();
            ResetValueNotSpecified();
        }

        /// <summary>
        /// Gets or sets the text label displayed when all options are selected.
        /// </summary>
        [C1Description("ParameterStrings.AllLabel", "Gets or sets the text label displayed when all options are selected.")]
        public string AllLabel
        {
            get
            {
                return _allLabel;
            }
            set
            {
                // Null is stored as an empty string, so readers never need a null check; assigning
                // null does not restore the default, only ResetAllLabel does.
                _allLabel = value ?? string.Empty;
            }
        }

        ///<exclude/>
        protected internal bool ShouldSerializeAllLabel()
        {
            // Used by the designer serializer: a value is written out only when it differs from
            // the current localized default, so an unchanged caption follows the UI language.
            return AllLabel != Strings.Parameter.AllLabel;
        }

        ///<exclude/>
        protected internal void ResetAllLabel()
        {
            // Goes through the property setter, so a null default would still end up as an empty
            // string.
            AllLabel = Strings.Parameter.AllLabel;
        }

        /// <summary>
        /// Gets or sets the text displayed on the 'Apply Parameters' button.
        /// </summary>
        [C1Description("ParameterStrings.ApplyParameters", "Gets or sets the text displayed on the 'Apply Parameters' button.")]
        public string ApplyParameters
        {
            get
            {
                return _applyParameters;
            }
            set
            {
                // Null becomes an empty string here as well; use ResetApplyParameters to go back
                // to the default text.
                _applyParameters = value ?? string.Empty;
            }
        }

        ///<exclude/>
        protected internal bool ShouldSerializeApplyParameters()
        {
            // An exact ordinal comparison decides serialization, so text that differs only by case
            // or spacing is still written out.
            return ApplyParameters != Strings.Parameter.ApplyParameters;
        }

        ///<exclude/>
        protected internal void ResetApplyParameters()
        {
            ApplyParameters = Strings.Parameter.ApplyParameters;
        }

        /// <summary>
        /// Gets or sets the 'No' option text for the boolean parameter editor.
        /// </summary>
        [C1Description("ParameterStrings.FalseLabel", "Gets or sets the 'No' option text for the boolean parameter editor.")]
        public string FalseLabel
        {
            get
            {
                return _falseLabel;
            }
            set
            {
                _falseLabel = value ?? string.Empty;
            }
        }

        ///<exclude/>
        protected internal bool ShouldSerializeFalseLabel()
        {
            return FalseLabel != Strings.Parameter.FalseLabel;
        }

        ///<exclude/>
        protected internal void ResetFalseLabel()
        {
            FalseLabel = Strings.Parameter.FalseLabel;
        }

        /// <summary>
        /// Gets or sets the format string for a notification that the specified value is invalid
        /// for a parameter of a given type.
        /// </summary>
        [C1Description("ParameterStrings.InvalidValueFmt", "Gets or sets the format string for a notification that the specified value is invalid for a parameter of a given type.")]
        public string InvalidValueFmt
        {
            get
            {
                return _invalidValueFmt;
            }
            set
            {
                // This text is used as a format string, so a custom value has to keep placeholders
                // that the formatting call can fill, or formatting may throw.
                _invalidValueFmt = value ?? string.Empty;
            }
        }

        ///<exclude/>
        protected internal bool ShouldSerializeInvalidValueFmt()
        {
            // Serialized only when it differs from the localized format string.
            return InvalidValueFmt != Strings.Parameter.InvalidValueFmt;
        }

        ///<exclude/>
        protected internal void ResetInvalidValueFmt()
        {
            InvalidValueFmt = Strings.Parameter.InvalidValueFmt;
        }

        /// <summary>
        /// Gets or sets the Null checkbox label for the nullable parameters.
        /// </summary>
        [C1Description("ParameterStrings.NullLabel", "Gets or sets the Null checkbox label for the nullable parameters.")]
        public string NullLabel
        {
            get
            {
                return _nullLabel;
            }
            set
            {
                // Read when a nullable section builds its header, so a change reaches only
                // sections that are built afterwards.
                _nullLabel = value ?? string.Empty;
            }
        }

        ///<exclude/>
        protected internal bool ShouldSerializeNullLabel()
        {
            return NullLabel != Strings.Parameter.NullLabel;
        }

        ///<exclude/>
        protected internal void ResetNullLabel()
        {
            NullLabel = Strings.Parameter.NullLabel;
        }

        /// <summary>
        /// Gets or sets the text label displayed when none of the available options are selected.
        /// </summary>
        [C1Description("ParameterStrings.NoneLabel", "Gets or sets the text label displayed when none of the available options are selected.")]
        public string NoneLabel
        {
            get
            {
                return _noneLabel;
            }
            set
            {
                // Shown in three places: the combo's extra "none" entry, the check list's initial
                // text, and the text shown when nothing is selected.
                _noneLabel = value ?? string.Empty;
            }
        }

        ///<exclude/>
        protected internal bool ShouldSerializeNoneLabel()
        {
            return NoneLabel != Strings.Parameter.NoneLabel;
        }

        ///<exclude/>
        protected internal void ResetNoneLabel()
        {
            NoneLabel = Strings.Parameter.NoneLabel;
        }

        /// <summary>
        /// Gets or sets the text used as caption for the Parameters panel.
        /// </summary>
        [C1Description("ParameterStrings.ParametersHeader", "Gets or sets the text used as caption for the Parameters panel.")]
        public string ParametersHeader
        {
            get
            {
                return _parametersHeader;
            }
            set
            {
                _parametersHeader = value ?? string.Empty;
            }
        }

        ///<exclude/>
        protected internal bool ShouldSerializeParametersHeader()
        {
            return ParametersHeader != Strings.Parameter.ParametersHeader;
        }

        ///<exclude/>
        protected internal void ResetParametersHeader()
        {
            ParametersHeader = Strings.Parameter.ParametersHeader;
        }

        /// <summary>
        /// Gets or sets the 'Select All' option text used for the multivalue parameters.
        /// </summary>
        [C1Description("ParameterStrings.SelectAllLabel", "Gets or sets the 'Select All' option text used for the multivalue parameters.")]
        public string SelectAllLabel
        {
            get
            {
                return _selectAllLabel;
            }
            set
            {
                // Read only when the check list rebuilds its items, so a change takes effect on
                // the next copy to the section.
                _selectAllLabel = value ?? string.Empty;
            }
        }

        ///<exclude/>
        protected internal bool ShouldSerializeSelectAllLabel()
        {
            return SelectAllLabel != Strings.Parameter.SelectAllLabel;
        }

        ///<exclude/>
        protected internal void ResetSelectAllLabel()
        {
            SelectAllLabel = Strings.Parameter.SelectAllLabel;
        }

        /// <summary>
        /// Gets or sets the text prompt used for a parameter which value is not selected yet.
        /// </summary>
        [C1Description("ParameterStrings.SelectValue", "Gets or sets the text prompt used for a parameter which value is not selected yet.")]
        public string SelectValue
        {
            get
            {
                return _selectValue;
            }
            set
            {
                // Used as a placeholder item that has no tag, so selecting it counts as having no
                // value.
                _selectValue = value ?? string.Empty;
            }
        }

        ///<exclude/>
        protected internal bool ShouldSerializeSelectValue()
        {
            return SelectValue != Strings.Parameter.SelectValue;
        }

        ///<exclude/>
        protected internal void ResetSelectValue()
        {
            SelectValue = Strings.Parameter.SelectValue;
        }

        /// <summary>
        /// Gets or sets the 'Yes' option text for the boolean parameter editor.
        /// </summary>
        [C1Description("ParameterStrings.TrueLabel", "Gets or sets the 'Yes' option text for the boolean parameter editor.")]
        public string TrueLabel
        {
            get
            {
                return _trueLabel;
            }
            set
            {
                _trueLabel = value ?? string.Empty;
            }
        }

        ///<exclude/>
        protected internal bool ShouldSerializeTrueLabel()
        {
            return TrueLabel != Strings.Parameter.TrueLabel;
        }

        ///<exclude/>
        protected internal void ResetTrueLabel()
        {
            TrueLabel = Strings.Parameter.TrueLabel;
        }

        /// <summary>
        /// Gets or sets the error message text for a parameter that has to be set.
        /// </summary>
        [C1Description("ParameterStrings.ValueNotSpecified", "Gets or sets the error message text for a parameter that has to be set.")]
        public string ValueNotSpecified
        {
            get
            {
                return _valueNotSpecified;
            }
            set
            {
                // Shown when a non-nullable parameter has no value; it is shown as a message and
                // does not block the copy to the parameter.
                _valueNotSpecified = value ?? string.Empty;
            }
        }

        ///<exclude/>
        protected internal bool ShouldSerializeValueNotSpecified()
        {
            return ValueNotSpecified != Strings.Parameter.ValueNotSpecified;
        }

        ///<exclude/>
        protected internal void ResetValueNotSpecified()
        {
            ValueNotSpecified = Strings.Parameter.ValueNotSpecified;
        }
    }
}
