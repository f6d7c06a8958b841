/*
 * Combo box holding a culture, current by default, that can fill an empty format string from an
 * overridable default and hides its items from designer serialization.
 */
using System.Globalization;
using System.Windows.Forms;

namespace C1.Win.MisaVia.Forms
{
    internal class CultureComboBox : ComboBox
    {
        private CultureInfo culture;

        protected string DefaultFormatString = "";

        public CultureInfo Culture
        {
            get => this.culture;
            set => this.culture = value;
        }

        public CultureComboBox() => this.culture = CultureInfo.CurrentCulture;

        public virtual void ApplyDefaultFormat()
        {
            if (string.IsNullOrEmpty(this.FormatString))
                this.FormatString = this.DefaultFormatString;
        }

        /// <summary>
        /// By the designer's ShouldSerialize naming convention, returning false keeps Items out of
        /// generated code.
        /// </summary>
        protected internal bool ShouldSerializeItems() => false;
    }
}
