namespace C1.Web.UI.Controls.C1GridView
{
    using System.ComponentModel;
    using System.Drawing.Design;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;
    using System.Security.Permissions;

    /// <summary>
    /// Represents a cell within a data control row.
    /// </summary>
    /// <exclude/>
    [ToolboxItem(false)]
    internal class C1TableCell : TableCell
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public C1TableCell()
            : this(null)
        {
        }

        /// <summary>
        /// Creates new instance of <see cref="C1TableCell"/> class.
        /// </summary>
        /// <param name="owner"></param>
        public C1TableCell(C1BaseField owner)
        {
            // A null owner is allowed; the parameterless constructor passes it.
            _owner = owner;
        }

        /// <summary>
        /// Indicates whether the control is in split mode or no.
        /// </summary>
        private bool _inSplitMode;

        /// <summary>
        /// Indicator of whether we are inside a (nested) sub table or no.
        /// </summary>
        private bool _inSubTable;

        /// <summary>
        /// Gets an indicator of whether the control is in spli mode or no.
        /// </summary>
        internal bool InSplitMode
        {
            get
            {
                return _inSplitMode;
            }

            set
            {
                _inSplitMode = value;
            }
        }

        /// <summary>
        /// Gets an indicator of whether we are inside a (nested) sub table or no.
        /// </summary>
        internal bool InSubTable
        {
            get
            {
                return _inSubTable;
            }

            set
            {
                _inSubTable = value;
            }
        }

        /// <summary>
        /// Field that manages this cell.
        /// </summary>
        private C1BaseField _owner;

        /// <summary>
        /// Field that manages this cell.
        /// </summary>
        public C1BaseField Owner
        {
            get
            {
                return _owner;
            }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether the table cell is a header cell 
        /// and the orientation of the header cell.
        /// </summary>
        /// <value></value>
        /// <returns>One of the <see cref="TableHeaderScope"/> values. The default is <see cref="F:TableHeaderScope.NotSet"/>.</returns>
        /// <exception cref="T:System.ComponentModel.InvalidEnumArgumentException">
        /// The value assigned is not one of the <see cref="TableHeaderScope"/> values.</exception>
        [DefaultValue(TableHeaderScope.NotSet)]
        public TableHeaderScope Scope
        {
            get
            {
                // An unset scope reads as NotSet without touching view state.
                return (TableHeaderScope)(ViewState["Scope"] ?? TableHeaderScope.NotSet);
            }
            set
            {
                ViewState["Scope"] = value;
            }
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            base.AddAttributesToRender(writer);
            // Writing the class after the base attributes adds "C1Gtd" to the cell's class output.
            writer.AddAttribute(HtmlTextWriterAttribute.Class, "C1Gtd");

            // NotSet writes no scope attribute; any other value that is not Column is rendered as
            // "row".
            if (Scope == TableHeaderScope.NotSet)
                return;

            if (Scope == TableHeaderScope.Column)
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Scope, "col");
            }
            else
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Scope, "row");
            }
        }

        /// <summary>
        /// Renders the starting tag of the <see cref="C1TableCell"/> control to the 
        /// specified HTML writer object.
        /// </summary>
        /// <param name="writer">An <see cref="HtmlTextWriter"/> that represents the output stream to render HTML into on the client.</param>
        public override void RenderBeginTag(HtmlTextWriter writer)
        {
            base.RenderBeginTag(writer);
            // In split mode outside a sub table the cell content is wrapped in a "contentdiv" div;
            // RenderEndTag tests the same flags to close it, so they must not change between the
            // two calls.
            if ( _inSplitMode && !_inSubTable)
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Class, "contentdiv");
                writer.RenderBeginTag(HtmlTextWriterTag.Div);
            }
        }

        /// <summary>
        /// Renders the ending tag of the <see cref="C1TableCell"/> control to the 
        /// specified HTML writer object.
        /// </summary>
        /// <param name="writer">An <see cref="HtmlTextWriter"/> that represents the output stream to render HTML into on the client.</param>
        public override void RenderEndTag(HtmlTextWriter writer)
        {
            if (_inSplitMode && !_inSubTable)
            {
                // Closes the wrapper div before the cell itself, keeping the tags nested.
                writer.RenderEndTag();
            }
            base.RenderEndTag(writer);

        }
    }
}
