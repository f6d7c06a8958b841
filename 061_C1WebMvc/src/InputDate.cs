using System.ComponentModel;
using System.Web;
using System.Web.Mvc;
using C1.JsonNet;
using C1.Web.Mvc.Localization;
namespace C1.Web.Mvc
{
    /// <summary>
    /// Represents an input element for dates.
    /// </summary>
    public class InputDate : InputDateBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InputDate"/> class.
        /// </summary>
        /// <param name="helper">Helper object for creating C1 controls.</param>
        /// <param name="selector">The selector of the host element.</param>
        public InputDate(HtmlHelper helper, string selector = null) : base(helper, selector)
        {
            // Runs after InputDateBase has set Format, InputType, IsRequired, SelectionMode and
            // Value.
            Initialize();
        }

        /// <summary>
        /// Gets or sets whether main month calendar will be readonly, year and month cells will be clickable.
        /// </summary>
        /// <remarks>
        /// The year/month picker allows users to rapidly select dates that are very close or very far away from the current one.
        /// When set to false, the <see cref="InputDate"/> control’s calendar behaves differently. Instead of providing year and 
        /// month selection controls, the <see cref="InputDate"/> calendar displays the year and month in header label. 
        /// The month can be still scrolled with previous/next buttons, year selection list is not shown.
        /// </remarks>
        [DefaultValue(true)]
        public bool ShowYearPicker { get; set; }

        /// <summary>
        /// Gets or sets whether the up or down button will repeat when you click and hold the mouse or touch device over them. 
        /// </summary>
        [DefaultValue(true)]
        public bool RepeatButtons { get; set; }

        private void Initialize()
        {
            // Both are true by default, matching their DefaultValue attributes.
            RepeatButtons = true;
            ShowYearPicker = true;
        }
    }
}
