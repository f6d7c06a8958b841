using C1.Framework;
using System.Windows.Forms;

namespace C1.Win.DataFilter.View.DatePicker
{
    /// <summary>
    /// ButtonElement that acts like UpDown button - using composite image.
    /// </summary>
    internal class DropDownButtonElement : ButtonElement
    {
        public DropDownButtonElement(DatePickerElement editor)
        {
            _owner = editor;
        }

        /// <summary>
        /// A click toggles the owner's drop-down after the base click handling.
        /// </summary>
        protected override void OnClick()
        {
            base.OnClick();
            _owner.ClickDropDown();
        }

        private DatePickerElement _owner;
    }
}
