/*
 * A global column style that can name a base style and choose, through the Inherit flags, which
 * properties it inherits. Each change to Inherit passes through a FlagsValidator, which is also
 * handed out through IPropertyValidatorSource for the "Inherit" property.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;

using C1.Util.Design;

namespace C1.C1DataExtender
{
    public class ViewSetGlobalColumnStyle : GlobalColumnStyleBase, IPropertyValidatorSource
    {
        private FlagsValidator _validator;
        private string _baseStyleName = "";

        public ViewSetGlobalColumnStyle()
        {
            // Each instance gets its own validator, created for this object and the "Inherit"
            // property.
            _validator = FlagsConverter.NewUpdateValidator(this, "Inherit");
        }

        [NotifyParentProperty(true)]
        [Editor(typeof(C1.C1DataExtender.Design.ColumnStyleNamesEditor), typeof(UITypeEditor))]
        public string BaseStyleName
        {
            get { return _baseStyleName; }
            set { _baseStyleName = NullHelper.Normalize(value); }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ColumnStylePropertyFlags Inherit
        {
            get { return this.InheritImpl; }
            set
            {
                // The new flags are stored only if the validator accepts the change from the
                // current value; otherwise the old flags stay in place.
                if (_validator.Validating(InheritImpl, value))
                    this.InheritImpl = value;
            }
        }

        internal bool IsBaseStyleNameDefined
        {
            get { return !NullHelper.IsNothingOrEmpty(this.BaseStyleName); }
        }

        FlagsValidator IPropertyValidatorSource.GetPropertyValidator(string propertyName)
        {
            // Only "Inherit" has a validator; every other property name gets null.
            if (propertyName == "Inherit")
                return _validator;
            return null;
        }

        /// <summary>
        /// By the ShouldSerialize naming convention, the designer writes BaseStyleName only when it
        /// is defined.
        /// </summary>
        private bool ShouldSerializeBaseStyleName()
        {
            return this.IsBaseStyleNameDefined;
        }
    }
}
