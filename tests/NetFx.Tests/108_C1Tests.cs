using System;
using C1.Win.TalleRen.Util.ScriptEngine;
using Xunit;

namespace NetFx.Tests
{
    // the classic report engine's script engine (C1.Win.TalleRen): report expressions and statements
    public class ReportScriptEngineTests
    {
        private static ScriptEngine Engine()
        {
            var e = new ScriptEngine();
            e.Reset();
            e.AddScriptObject("ProductName", "Chai");
            e.AddScriptObject("UnitPrice", 18.0);
            e.AddScriptObject("Quantity", 12);
            return e;
        }

        [Fact]
        public void FieldExpressionsEvaluateOverTheRecord()
        {
            var e = Engine();
            Assert.Equal(216.0, Convert.ToDouble(e.Evaluate("UnitPrice * Quantity")));
            Assert.Equal(14.0, Convert.ToDouble(e.Evaluate("2 + 3 * 4")));
            Assert.Equal("Chai x 12", e.Evaluate("ProductName & \" x \" & Quantity"));
            Assert.Equal("bulk", e.Evaluate("IIf(Quantity > 10, \"bulk\", \"single\")"));
            Assert.Equal("CH4", e.Evaluate("UCase(Left(ProductName, 2)) & Len(ProductName)"));
            Assert.Equal("\r\n", e.Evaluate("vbCrLf"));
            // names are not case-sensitive
            Assert.Equal("Chai", e.Evaluate("productname"));
        }

        [Fact]
        public void ScriptStatementsSetVariablesThatExpressionsRead()
        {
            var e = Engine();
            e.Execute("total = UnitPrice * Quantity\r\n" +
                      "If total > 200 Then level = \"high\" Else level = \"low\"\r\n" +
                      "n = 0\r\nFor i = 1 To 4\r\nn = n + i\r\nNext\r\n" +
                      "Dim k\r\nk = 1: k = k * 3");
            Assert.Equal("high", e.Evaluate("level"));
            Assert.Equal(10.0, Convert.ToDouble(e.Evaluate("n")));
            Assert.Equal(3.0, Convert.ToDouble(e.Evaluate("k")));

            e.Execute("If Quantity < 5 Then\r\nsize = \"small\"\r\nElseIf Quantity < 20 Then\r\nsize = \"medium\"\r\nElse\r\nsize = \"large\"\r\nEnd If");
            Assert.Equal("medium", e.Evaluate("size"));
        }

        [Fact]
        public void ErrorsAreReported()
        {
            var e = Engine();
            Assert.Throws<ArgumentException>(() => e.Evaluate("(1 + "));
            // a variable read before it is set
            Assert.Throws<ScriptException>(() => e.Evaluate("neverSet + 1"));
            // a constant takes one value
            e.Execute("Const rate = 3");
            Assert.Equal(3.0, Convert.ToDouble(e.Evaluate("rate")));
            Assert.Throws<ScriptException>(() => e.Execute("rate = 4"));
        }
    }
}
