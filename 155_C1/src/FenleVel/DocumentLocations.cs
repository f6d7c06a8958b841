// In no part: a render object and a table's row or column as places in the generated document (IDocumentLocation:
// the localized descriptions Strings.DocumentLocation.RenderObject, TableRow and TableCol are theirs), written from
// the callers that hand them on as a location (the report's sections and the RDL tablix as outline locations and
// warning sources, 015's table, 519's index). A render object is where its first fragment is; a row or column is
// the first of the table's fragments that shows it, as 015's TableCell finds its cells (RenderTable.
// GetCellRangeBounds).
using Strings = C1.FenleVel.Localization.Strings;

namespace C1.FenleVel
{
    public abstract partial class RenderObject : IDocumentLocation
    {
        C1Page IDocumentLocation.Page
        {
            get
            {
                RenderFragment fragment = FirstFragment;
                return fragment != null ? fragment.Page : null;
            }
        }

        RectangleD IDocumentLocation.Location
        {
            get
            {
                RenderFragment fragment = FirstFragment;
                return fragment != null ? fragment.BoundsOnPage : RectangleD.Empty;
            }
        }

        string IDocumentLocation.Description
        {
            get
            {
                RenderFragment fragment = FirstFragment;
                return fragment != null && fragment.Page != null
                    ? string.Format(Strings.DocumentLocation.RenderObject, fragment.Page.PageNo)
                    : string.Empty;
            }
        }

        UnitTypeEnum IDocumentLocation.LocationUnit
        {
            get { return Document != null ? Document.ResolvedUnit : UnitTypeEnum.Default; }
        }

        float IDocumentLocation.LocationDpi
        {
            get { return Document != null ? Document.CreationDpi : 0f; }
        }
    }

    public abstract partial class TableVector : IDocumentLocation
    {
        /// <summary>The fragment of the table that shows the row or column and its bounds on the page, if laid out.</summary>
        private bool FindBounds(out RenderTableFragment fragment, out RectangleD bounds)
        {
            fragment = null;
            bounds = RectangleD.Empty;
            RenderTable table = Table;
            if (table == null)
                return false;
            bool found = this is TableRow
                ? table.GetCellRangeBounds(0, Ordinal, table.Cols.Count, 1, ref fragment, ref bounds)
                : table.GetCellRangeBounds(Ordinal, 0, 1, table.Rows.Count, ref fragment, ref bounds);
            if (!found)
                return false;
            // relative to the fragment's inner area, as a cell's
            bounds.Offset(fragment.InnerLeft, fragment.InnerTop);
            bounds.Offset(fragment.BoundsOnPage.TopLeft);
            return true;
        }

        C1Page IDocumentLocation.Page
        {
            get
            {
                RenderTableFragment fragment;
                RectangleD bounds;
                return FindBounds(out fragment, out bounds) ? fragment.Page : null;
            }
        }

        RectangleD IDocumentLocation.Location
        {
            get
            {
                RenderTableFragment fragment;
                RectangleD bounds;
                return FindBounds(out fragment, out bounds) ? bounds : RectangleD.Empty;
            }
        }

        string IDocumentLocation.Description
        {
            get
            {
                RenderTableFragment fragment;
                RectangleD bounds;
                if (!FindBounds(out fragment, out bounds))
                    return string.Empty;
                return string.Format(this is TableRow ? Strings.DocumentLocation.TableRow : Strings.DocumentLocation.TableCol,
                    Ordinal + 1, fragment.Page.PageNo);
            }
        }

        UnitTypeEnum IDocumentLocation.LocationUnit
        {
            get { return Table.Document.ResolvedUnit; }
        }

        float IDocumentLocation.LocationDpi
        {
            get { return Table.Document.CreationDpi; }
        }
    }
}
