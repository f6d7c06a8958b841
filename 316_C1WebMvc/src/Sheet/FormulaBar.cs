using C1.Web.Mvc.Serialization;
using System.Web;

namespace C1.Web.Mvc.Sheet
{
    /// <summary>
    /// Defines a formular bar.
    /// </summary>
    public class FormulaBar : Extender
    {

        /// <summary>
        /// Empty; kept so all constructors share a single initialization point.
        /// </summary>
        private void Initialize()
        {
        }

        /// <summary>
        /// Gets or sets the CSS selector string that is used to queries the document for elements that match the specified group of selectors.
        /// If not set, the extender will be attached the same element as the targeted Web FlexSheet does.
        /// </summary>
        [C1Ignore]
        public string Selector
        {
            get;
            set;
        }

        /// <summary>
        /// Determines whether the drop-down list of the name box is disabled.
        /// </summary>
        [C1Ignore]
        public bool IsDisabled
        {
            get;
            set;
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="FormulaBar"/> class.
        /// </summary>
        /// <param name="sheet">The C1 FlexSheet instance.</param>
        /// <param name="selector">The CSS selector string that is used to queries the document 
        /// for elements that match the specified group of selectors. If not set, the extender 
        /// will be attached the same element as the targeted Web FlexSheet does.</param>
        public FormulaBar(FlexSheet sheet, string selector = null) : base(sheet)
        {
            // Selector defaults to null, which attaches the bar to the same element as the sheet.
            Initialize();
            Selector = selector;
        }
    }
}
