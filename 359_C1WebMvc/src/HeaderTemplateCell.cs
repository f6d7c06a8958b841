namespace C1.Web.Mvc
{
    /// <summary>
    /// A cell of a grid's header template: its place (Row, Col), its span and its title. The members of the 316
    /// model of this class, with the Set method that the header template builder calls.
    /// </summary>
    public class HeaderTemplateCell
    {
        [C1.Web.Mvc.Serialization.C1Ignore]
        public int Col { get; private set; }

        [C1.Web.Mvc.Serialization.C1Ignore]
        public int Row { get; private set; }

        [C1.Web.Mvc.Serialization.C1Ignore]
        public int ColSpan { get; private set; }

        [C1.Web.Mvc.Serialization.C1Ignore]
        public int RowSpan { get; private set; }

        [C1.Web.Mvc.Serialization.C1Ignore]
        public string Title { get; private set; }

        /// <summary>
        /// Sets the cell's place, span and title, and returns the cell.
        /// </summary>
        internal HeaderTemplateCell Set(int row, int col, int rowSpan, int colSpan, string title)
        {
            Row = row;
            Col = col;
            RowSpan = rowSpan;
            ColSpan = colSpan;
            Title = title;
            return this;
        }
    }
}
