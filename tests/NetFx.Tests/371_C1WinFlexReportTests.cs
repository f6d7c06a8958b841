using System;
using C1.Win.BeldaTor;
using C1.Win.FlexReport;
using Xunit;

namespace NetFx.Tests.FlexReport
{
    public class FlexReportTests
    {
        // A report's script error: generation goes on after a non-fatal error unless a handler stops it, and stops
        // after a fatal one unless a handler marks it handled.
        [Fact]
        public void ScriptErrorIsHandledUnlessFatal()
        {
            var e = new InvalidOperationException("bad script");
            var warning = new ReportErrorEventArgs(3, e, false);
            var fatal = new ReportErrorEventArgs(3, e, true);
            Assert.True(warning.Handled);
            Assert.False(fatal.Handled);
            Assert.Same(e, fatal.Exception);
            Assert.Equal(3, fatal.Page);
        }

        // A page event raised outside any section names no section.
        [Fact]
        public void PageEventOutsideSectionIsUndefined()
        {
            Assert.Equal(SectionTypeEnum.Undefined, new ReportEventArgs(2).Section);
            Assert.Equal(SectionTypeEnum.PageFooter, new ReportEventArgs(2, SectionTypeEnum.PageFooter).Section);
        }

        // A field's link that runs a script: the script action is saved in the link target's "CA:" text and read back.
        [Fact]
        public void ScriptActionLinkIsEncodedAndParsed()
        {
            var target = new C1LinkTarget(new ExecuteScriptAction("Detail.Visible = False"), null);
            string s = target.Encode();
            Assert.StartsWith("CA:", s);
            var parsed = Assert.IsType<C1LinkTarget>(C1LinkTargetBase.Parse(s));
            var action = Assert.IsType<ExecuteScriptAction>(parsed.DocumentAction);
            Assert.Equal("Detail.Visible = False", action.Script);
            Assert.Equal(target, parsed);
        }

        // An empty script is not written: it reads back as no script, which is not equal to the empty one.
        [Fact]
        public void EmptyScriptReadsBackAsNone()
        {
            var empty = new ExecuteScriptAction("");
            var parsed = (C1LinkTarget)C1LinkTargetBase.Parse(new C1LinkTarget(empty, null).Encode());
            var action = (ExecuteScriptAction)parsed.DocumentAction;
            Assert.Null(action.Script);
            Assert.NotEqual(empty, action);
            Assert.Equal(0, action.GetHashCode());
        }
    }
}
