// Written from its caller (443's SSRSSortAction saves the direction of an interactive sort): the sort direction of the
// report server's execution service, as its web service proxy (C1.Win.ImportServices.ReportExecution4, in no part)
// names it.
namespace C1.Win.ImportServices.ReportExecution4
{
    public enum SortDirectionEnum
    {
        None,
        Ascending,
        Descending,
    }
}
