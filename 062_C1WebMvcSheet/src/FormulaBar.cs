using System.Web.UI;
using C1.Web.Mvc.Grid;
using C1.Web.Mvc.Serialization;
using C1.Web.Mvc.WebResources;

namespace C1.Web.Mvc.Sheet
{
    /// <summary>
    /// Extender for <see cref="FlexSheet"/> to support formula bar.
    /// </summary>
    [Scripts(typeof(WebResources.Definitions.FormulaBar))]
    public class FormulaBar : Extender
    {
        /// <summary>
        /// Empty; there are no defaults to set beyond the constructor arguments.
        /// </summary>
        void Initialize()
        {

        }

        /// <summary>
        /// Not serialized. It only decides how RegisterStartupScript produces the host element
        /// variable.
        /// </summary>
        [C1Ignore]
        /// <summary>
        /// Target selector where the formula bar is created. If not set, creates a new div element before the FlexSheet.
        /// </summary>
        public string Selector 
        { 
            get; set; 
        }

        /// <summary>
        /// Indicates whether to disable the formula bar.
        /// </summary>
        public bool IsDisabled
        {
            get;
            set;
        }

        #region ** Initialization

        ///<summary>
        ///Registers client scripts for the FormulaBar extender.
        ///</summary>
        ///<param name="writer">The System.Web.UI.HtmlTextWriter that writes the content. </param>
        protected override void RegisterStartupScript(HtmlTextWriter writer)
        {
            // With no selector, a script creates a new div and inserts it just before the
            // FlexSheet's host element, so the bar always appears above the sheet.
            if (string.IsNullOrEmpty(Selector))
            {
                writer.Write("var {0} = document.createElement('div'); {1}.hostElement.parentNode.insertBefore({0}, {1}.hostElement);", ClientElement, GetTargetInstance());
            }
            else
            {
                // The selector is written inside single quotes without escaping, so it must not
                // itself contain a single quote.
                writer.Write("var {0} = '{1}';", ClientElement, Selector);
            }

            // Runs after the host element variable is declared, because the client constructor
            // arguments refer to it by name.
            base.RegisterStartupScript(writer);
        }

        #endregion

        #region ** Client resources

        override internal string ClientSubModule
        {
            get
            {
                return "grid.sheet.";
            }
        }

        override internal string ClientClass
        {
            get
            {
                return "FormulaBar";
            }
        }

        #endregion

        /// <summary>
        /// Uses the extender's UniqueId as the JavaScript variable name, so it must be a valid
        /// identifier and distinct from other extenders on the page.
        /// </summary>
        string ClientElement
        {
            get { return this.UniqueId; }
        }

        override internal string ClientConstructorArgs
        {
            get
            {
                // Passes the host element variable and the target FlexSheet instance to the client
                // FormulaBar constructor.
                return ClientElement + "," + GetTargetInstance();
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FormulaBar"/> class.
        /// </summary>
        /// <param name="sheet">The sheet instance.</param>
        /// <param name="selector">A selector used to create a hosting element for the control.</param>
        public FormulaBar(FlexSheet sheet, string selector = null) : base(sheet)
        {
            this.Initialize();
            this.Selector = selector;
        }
    }
}
