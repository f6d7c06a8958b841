// C1PrintDocument's change of page numbering at a page, in none of its halves: the TalleRen scripts set the current
// page's number (155's TalleRen script engine's Page field, 018's report's Page setter), the pages after it go on
// from it. Written from them.
namespace C1.FenleVel
{
    public partial class C1PrintDocument
    {
        /// <summary>Numbers the page at <paramref name="pageIndex"/> as the change says (its number set, or
        /// increased) and the pages after it on from there, one by one.</summary>
        public void ChangePageNumbering(int pageIndex, PageNumberingChange change)
        {
            if (change == null || pageIndex < 0 || pageIndex >= Pages.Count)
                return;
            int pageNo = change.GetPageNo(Pages[pageIndex].PageNo);
            for (int i = pageIndex; i < Pages.Count; i++)
                Pages[i].PageNo = pageNo++;
        }
    }
}
