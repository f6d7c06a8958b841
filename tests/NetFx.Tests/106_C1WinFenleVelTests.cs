using C1.Win.FenleVel;
using Xunit;

namespace NetFx.Tests
{
    // the report preview's find (C1.Win.TalleRen.4): where a searched text stands in a page's line, as the selection's find asks
    public class PreviewTextSearchTests
    {
        private const string Line = "Total: the total TOTAL, totals";

        [Fact]
        public void FindsForwardAndBackwardWithCaseAndWholeWords()
        {
            // the find-all of a line, case ignored: every match, none overlapping
            Assert.Equal(new[] { 0, 11, 17, 24 }, TextSearchUtil.FindTextInstances("total", Line, 0, Line.Length, int.MaxValue, true, false, false));
            // match case: only the lower-case ones
            Assert.Equal(new[] { 11, 24 }, TextSearchUtil.FindTextInstances("total", Line, 0, int.MaxValue, int.MaxValue, true, true, false));
            // whole words: "totals" is not the word "total"
            Assert.Equal(new[] { 0, 11, 17 }, TextSearchUtil.FindTextInstances("total", Line, 0, int.MaxValue, int.MaxValue, true, false, true));
            // find previous from the end of the line: the last one first
            Assert.Equal(new[] { 24 }, TextSearchUtil.FindTextInstances("total", Line, Line.Length - 1, int.MaxValue, 1, false, false, false));
            // find next after a match found at 11
            Assert.Equal(new[] { 17 }, TextSearchUtil.FindTextInstances("total", Line, 12, int.MaxValue, 1, true, false, false));
            Assert.Empty(TextSearchUtil.FindTextInstances("sum", Line, 0, int.MaxValue, int.MaxValue, true, false, false));
        }
    }
}
