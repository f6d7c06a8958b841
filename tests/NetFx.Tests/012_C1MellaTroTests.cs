using System;
using System.Collections.Generic;
using System.ComponentModel;
using C1.MellaTro;
using C1.Win.LandeRoChecker;
using Xunit;

namespace NetFx.Tests
{
    public class MellaTroTests
    {
        // the words a parser hands the spell checker, asked for as LandeRoChecker.CheckText asks for them
        static List<string> Words(BaseCustomParser parser, string text)
        {
            var words = new List<string>();
            for (CharRange cr = parser.GetNextWord(text, 0, IgnoreOptions.Default, null); cr != null;
                 cr = parser.GetNextWord(text, cr.Start + cr.Text.Length, IgnoreOptions.Default, cr.Text))
                words.Add(cr.Text + "@" + cr.Start);
            return words;
        }

        [Fact]
        public void LicenceRefusesTheExtensionsSpellChecker()
        {
            var lic = new LicenseWrapper();
            Assert.True(lic.IsTrialExpired);
            Assert.False(lic.ShowNag);
            Assert.Throws<LicenseException>(() => new VSSpellChecker());
        }

        [Fact]
        public void CSharpParserHandsOnlyCommentsAndStringsToTheChecker()
        {
            string code = "int speling = 1; // a misspeled coment\nstring s = \"helo wrld\";";
            var parser = new CsCodeParser(null) { CheckComments = true, CheckStrings = true };
            var words = Words(parser, code);
            Assert.Contains("misspeled@22", words);
            Assert.Contains("coment@32", words);
            Assert.Contains("helo@51", words);
            Assert.Contains("wrld@56", words);
            Assert.DoesNotContain(words, w => w.StartsWith("speling") || w.StartsWith("int"));

            var stringsOnly = new CsCodeParser(null) { CheckComments = false, CheckStrings = true };
            Assert.Equal(new[] { "helo@51", "wrld@56" }, Words(stringsOnly, code));
        }

        [Fact]
        public void AMisspeltWordIsPlacedAtItsLineAndColumn()
        {
            string text = "first line\r\nsecond\nthe wrod";
            var positions = new CachedAbsPosConverter(text, false);
            LineColPosition at = positions.Convert(text.IndexOf("wrod"));
            Assert.Equal(2, at.Line);
            Assert.Equal(4, at.Column);
            Assert.Equal(1, positions.Convert(text.IndexOf("second")).Line);
            Assert.Equal(-1, positions.Convert(text.Length).Line);
        }

        [Fact]
        public void AnAborterStopsTheParser()
        {
            var parser = new CsCodeParser(() => true) { CheckComments = true };
            Assert.Empty(Words(parser, "// some words"));
        }

        [Fact]
        public void WordsMatchingAWildcardAreNotChecked()
        {
            var parser = new PlainTextParser(null) { Wildcards = new[] { "*.dll", "x??" } };
            Assert.Null(parser.FilterWord("System.dll"));
            Assert.Null(parser.FilterWord("xyz"));
            Assert.Equal("xylophone", parser.FilterWord("xylophone"));
            var e = Assert.Throws<C1.MellaTro.Wildcards.WildcardFormatException>(() => C1.MellaTro.Wildcards.Validator.Validate("abc", "a(b"));
            Assert.Contains("Right bracket is not found", e.Message);
        }

        [Fact]
        public void OptionsSurviveTheirPersistedForm()
        {
            var options = new Options(null);
            options.MaxSuggestions = 7;
            options.IgnoreOptions = IgnoreOptions.UpperCase | IgnoreOptions.Numbers;
            options.UserDictionary = "mine.dct";
            var copy = (Options)((ICloneable)options).Clone();
            Assert.True(Options.Equals(options, copy, false));
            Assert.Equal(7, copy.MaxSuggestions);
            Assert.Equal(FileCategory.CsCode, copy.GetCategory("Program.cs"));
            Assert.False(Options.Equals(Options.Default, copy, true));
        }

        // Plays Visual Studio's text buffer: an IVsTextLines whose connection point container hands out one
        // connection point, which keeps the sink the listener advises.
        sealed class TextBuffer : System.Runtime.Remoting.Proxies.RealProxy, System.Runtime.Remoting.IRemotingTypeInfo
        {
            public readonly ConnectionPoint Point = new ConnectionPoint();
            public TextBuffer() : base(typeof(Microsoft.VisualStudio.TextManager.Interop.IVsTextLines)) { }
            public string TypeName { get; set; }
            public bool CanCastTo(Type fromType, object o) => true;
            public override System.Runtime.Remoting.Messaging.IMessage Invoke(System.Runtime.Remoting.Messaging.IMessage msg)
            {
                var call = (System.Runtime.Remoting.Messaging.IMethodCallMessage)msg;
                if (call.MethodName != "FindConnectionPoint")
                    throw new NotSupportedException(call.MethodName);
                return new System.Runtime.Remoting.Messaging.ReturnMessage(null, new object[] { call.Args[0], Point }, 2, call.LogicalCallContext, call);
            }
        }

        sealed class ConnectionPoint : Microsoft.VisualStudio.OLE.Interop.IConnectionPoint
        {
            public object Sink;
            public void Advise(object pUnkSink, out uint pdwCookie) { Sink = pUnkSink; pdwCookie = 7; }
            public void Unadvise(uint dwCookie) { if (dwCookie == 7) Sink = null; }
            public void GetConnectionInterface(out Guid pIID) => throw new NotSupportedException();
            public void GetConnectionPointContainer(out Microsoft.VisualStudio.OLE.Interop.IConnectionPointContainer ppCPC) => throw new NotSupportedException();
            public void EnumConnections(out Microsoft.VisualStudio.OLE.Interop.IEnumConnections ppEnum) => throw new NotSupportedException();
        }

        // The extension listens to an open document's text buffer through its connection point: a burst of line
        // changes gives one TextChanged, 700 ms after the last; Unadvise leaves the buffer.
        [Fact]
        public void ABurstOfEditsInTheBufferGivesOneTextChanged()
        {
            var buffer = new TextBuffer();
            var listener = new TextLinesEventsListener((Microsoft.VisualStudio.TextManager.Interop.IVsTextLines)buffer.GetTransparentProxy());
            int changed = 0;
            listener.TextChanged += () => System.Threading.Interlocked.Increment(ref changed);
            var sink = (Microsoft.VisualStudio.TextManager.Interop.IVsTextLinesEvents)buffer.Point.Sink;
            for (int i = 0; i < 3; i++)
            {
                sink.OnChangeLineText(new Microsoft.VisualStudio.TextManager.Interop.TextLineChange[1], 1);
                System.Threading.Thread.Sleep(200);
            }
            Assert.Equal(0, changed);
            System.Threading.Thread.Sleep(TextLinesEventsListener.CHANGED_TIMEOUT + 500);
            Assert.Equal(1, changed);
            listener.Unadvise();
            Assert.Null(buffer.Point.Sink);
        }
    }
}
