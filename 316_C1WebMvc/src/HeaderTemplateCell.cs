using C1.Web.Mvc;

namespace C1.Web.Mvc
{
    ///<summary>
    /// The template for header contents.
    ///</summary>
    public class HeaderTemplateCell
    {

        /// <summary>
        /// The setters of the properties below are private, so only code inside this class can
        /// change them. No constructor is declared and this method is never called, so every number
        /// starts at 0 and Title at null.
        /// </summary>
        void Initialize()
        {
        }

        /// <summary>
        /// Gets the column index of this cell, or 0 if the cell spans all columns.
        /// </summary>
        [C1.Web.Mvc.Serialization.C1Ignore]
        public int Col { get; private set; }

        /// <summary>
        /// Gets the row index of this cell, or 0 if the cell spans all rows.
        /// </summary>
        [C1.Web.Mvc.Serialization.C1Ignore]
        public int Row { get; private set; }

        /// <summary>
        /// Gets the number of columns this cell spans.
        /// </summary>
        [C1.Web.Mvc.Serialization.C1Ignore]
        public int ColSpan { get; private set; }

        /// <summary>
        /// Gets the number of rows this cell spans.
        /// </summary>
        [C1.Web.Mvc.Serialization.C1Ignore]
        public int RowSpan { get; private set; }

        /// <summary>
        /// Gets the title of this cell. This value applies to selecting headers.
        /// </summary>
        [C1.Web.Mvc.Serialization.C1Ignore]
        public string Title { get; private set; }
    }
}
