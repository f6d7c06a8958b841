using System;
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

namespace NetFx.Tests
{
    // the preview's string table (C1.Win.FenleVel.Strings), read as the preview control's CheckToolTip reads it
    public class PreviewStringsTests
    {
        private sealed class UserTexts : System.Resources.ResourceManager
        {
            public override string GetString(string name, System.Globalization.CultureInfo culture)
            {
                return name == "PreviewAction.ToolTipPrint" ? "Drucken" : null;
            }
        }

        private static string Read(System.Type group, string name)
        {
            var pi = group.GetProperty(name, System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public);
            return (string)pi.GetValue(null, null);
        }

        [Fact]
        public void UserResourcesWinUnlessSkipped()
        {
            Assert.Equal("Print", Read(typeof(Strings.PreviewAction), "ToolTipPrint"));
            Strings.ResourceManager = new UserTexts();
            try
            {
                // the user's text replaces the built-in one; a key the user lacks keeps its English text
                Assert.Equal("Drucken", Read(typeof(Strings.PreviewAction), "ToolTipPrint"));
                Assert.Equal("Zoom In", Strings.PreviewAction.ToolTipZoomIn);
                // CheckToolTip reads the built-in text with the user's resources skipped
                // (266's StringsManager, named by its assembly: another assembly the tests reference declares one too)
                var skip = Type.GetType("C1.Win.Localization.StringsManager, C1.Win.4.8", true).GetProperty("SkipUserResources");
                skip.SetValue(null, true);
                try { Assert.Equal("Print", Read(typeof(Strings.PreviewAction), "ToolTipPrint")); }
                finally { skip.SetValue(null, false); }
            }
            finally { Strings.ResourceManager = null; }
            Assert.Equal("Page 2 of 5", string.Format(Strings.PreviewPane.ScrollPageOfPagesFmt, 2, 5));
        }

        [Fact]
        public void LeftAndRightMarginsAreVertical()
        {
            // the document handlers measure a margin with the horizontal DPI when it carries the Vertical bit
            foreach (var m in new[] { MarginIndexEnum.Left, MarginIndexEnum.Right })
                Assert.NotEqual(0, (int)(m & MarginIndexEnum.Vertical));
            foreach (var m in new[] { MarginIndexEnum.Top, MarginIndexEnum.Bottom, MarginIndexEnum.None })
                Assert.Equal(0, (int)(m & MarginIndexEnum.Vertical));
            // each tool bar's group holds the actions of its items
            Assert.Equal(FenleVelActionFlags.All, FenleVelActionFlags.File | FenleVelActionFlags.PageView
                | FenleVelActionFlags.Navigation | FenleVelActionFlags.Zoom | FenleVelActionFlags.Text);
            Assert.Equal(0, (int)(FenleVelActionFlags.File & FenleVelActionFlags.Text));
        }
    }
}
