namespace C1.Web.UI.Controls.C1GridView
{
    using System;
    using System.ComponentModel;
    using System.Drawing.Design;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;
    using System.Security.Permissions;

    /// <summary>
    /// Represents a header cell within a data control row.
    /// </summary>
    /// <exclude/>
    [ToolboxItem(false)]
    internal class C1TableHeaderCell : C1TableCell
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public C1TableHeaderCell()
            :this(null)
        {
        }

        /// <summary>
        /// Creates new instance of <see cref="C1TableHeaderCell"/> class.
        /// </summary>
        /// <param name="owner"></param>
        public C1TableHeaderCell(C1BaseField owner)
            :base(owner)
        {
        }

        /// <summary>
        /// Gets or sets the nonvisual alternative text for a header cell.
        /// </summary>
        /// <value></value>
        /// <returns>
        /// The alternative text for a header cell. The default is <see cref="F:String.Empty"/>.
        /// </returns>
        [DefaultValue("")]
        public string AbbreviatedText
        {
            get
            {
                return (string)(ViewState["AbbreviatedText"] ?? string.Empty);
            }
            set
            {
                ViewState["AbbreviatedText"] = value;
            }
        }

        protected override HtmlTextWriterTag TagKey
        {
            get
            {
                // Renders as a th element instead of the td of the base cell.
                return HtmlTextWriterTag.Th;
            }
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            base.AddAttributesToRender(writer);
            if (!String.IsNullOrEmpty(AbbreviatedText))
            {
                // The abbr attribute is written only for non-empty text.
                writer.AddAttribute(HtmlTextWriterAttribute.Abbr, AbbreviatedText);
            }
        }
    }


    /// <summary>
    /// Represents a temporary cell within a data control row as a header cell.
    /// </summary>
    /// <exclude/>
    [ToolboxItem(false)]
	internal class TemporaryCell : C1TableHeaderCell
	{
		/// <summary>
		/// Creates new instance of <see cref="TemporaryCell"/> class.
		/// </summary>
		/// <param name="owner"></param>
		public TemporaryCell(C1BaseField owner) : base(owner)
		{
            // The marker text tags this cell as temporary; it is hidden and holds a non-breaking
            // space so that it is never empty.
            AbbreviatedText = "c1wg_temp";
			Text = "&nbsp;";
			this.Visible = false;
		}

        /// <summary>
        /// Creates new instance of <see cref="TemporaryCell"/> class.
        /// </summary>
        public TemporaryCell()
            : this(null)
        {
        }
	}
}
