using System;
using System.Globalization;
using C1.Win.BeldaTor;
using C1.Win.FlexReport;
using C1.Win.FlexReport.ScriptEngine;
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

    // The report's script engine (linked from 476, the same engine on UWP): a field's expression evaluated over the
    // current record, whose names the engine's context resolves as the report's context hands it the record's fields.
    public class FlexReportScriptTests
    {
        private class RecordContext : ScriptEngineContext
        {
            public override object GetObjectByName(string name)
            {
                if (ScriptEngine.CompareIdent(name, "Price") == 0)
                    return 12.5;
                if (ScriptEngine.CompareIdent(name, "Product") == 0)
                    return "Chai";
                return null;
            }

            public override CultureInfo Culture
            {
                get { return CultureInfo.InvariantCulture; }
            }
        }

        // A text field's expression: arithmetic with precedence, the Basic operators and the built-in functions,
        // Format going through the document library's report format (the Visual Basic runtime's Format at its end).
        [Fact]
        public void ExpressionsEvaluateOverTheRecord()
        {
            var engine = new ScriptEngine { Context = new RecordContext() };
            Assert.Equal(25.0, engine.Evaluate("Price * 2"));
            Assert.Equal(7.0, engine.Evaluate("1 + 2 * 3"));
            Assert.Equal("Chai: 12.5", engine.Evaluate("Product & \": \" & Price"));
            Assert.Equal("expensive", engine.Evaluate("IIf(Price > 10, \"expensive\", \"cheap\")"));
            Assert.Equal("CH", engine.Evaluate("UCase(Left(Product, 2))"));
            Assert.Equal("1,234.50", engine.Evaluate("Format(1234.5, \"#,##0.00\")"));
        }

        // The report's global scripts define functions and the event scripts keep variables and loop.
        [Fact]
        public void ScriptsKeepVariablesAndFunctions()
        {
            var engine = new ScriptEngine { Context = new RecordContext() };
            engine.Execute(new Script("Function Discounted(ByVal p)\nDiscounted = p * 0.8\nEnd Function", "Report.GlobalScripts", true));
            engine.Execute("Dim total\ntotal = 0\nFor i = 1 To 4\ntotal = total + i\nNext");
            Assert.Equal(10.0, engine.Evaluate("total"));
            Assert.Equal(10.0, engine.Evaluate("Discounted(Price)"));
        }

        // The report format's own rules before the runtime's: a string's "A;B" sections, the '@' mask, case marks.
        [Fact]
        public void ReportFormatRules()
        {
            var engine = new ScriptEngine { Context = new RecordContext() };
            Assert.Equal("none", engine.Evaluate("Format(\"\", \"x;none\")"));
            Assert.Equal("(123) 45 ", engine.Evaluate("Format(\"12345\", \"(@@@) @@@\")"));
            Assert.Equal("CHAI", engine.Evaluate("Format(Product, \">\")"));
        }

        // A renamed field's identifiers are rewritten, not quoted text; names that need it are bracketed.
        [Fact]
        public void IdentifiersAreReplacedNotQuotedText()
        {
            Assert.Equal("Cost * 2 & \"Price\"",
                StringParser.ReplaceIdent("Price * 2 & \"Price\"", "Price", "Cost", StringParser.Params.DefaultIgnoreCase));
            Assert.False(StringParser.ContainsIdent("UnitPrice * 2", "Price"));
            Assert.Equal("[Order Date]", StringParser.Bracket("Order Date"));
        }

        // A script that does not parse is refused.
        [Fact]
        public void BadExpressionIsRefused()
        {
            var engine = new ScriptEngine { Context = new RecordContext() };
            Assert.ThrowsAny<Exception>(() => engine.Evaluate("1 + * 2"));
        }
    }
}
