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

        // A group's number is a literal character, not a category's value ("1" is no Lu); a word a resx filter
        // empties ("&amp;") is tested against a group and matches none that needs a character.
        [Fact]
        public void AWildcardGroupTakesANumberAsItsCharacterAndAnEmptyWord()
        {
            var parser = new ResxParser(null) { Wildcards = new[] { "x(1,2)" } };
            Assert.Null(parser.FilterWord("x11"));
            Assert.Equal("xAB", parser.FilterWord("xAB"));
            Assert.Equal("", parser.FilterWord("&amp;"));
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
    
        // Plays Visual Studio's task list for the extension's task provider: it takes the provider and hands back a cookie.
        sealed class TaskList : System.Runtime.Remoting.Proxies.RealProxy
        {
            public TaskList() : base(typeof(Microsoft.VisualStudio.Shell.Interop.IVsTaskList)) { }
            public override System.Runtime.Remoting.Messaging.IMessage Invoke(System.Runtime.Remoting.Messaging.IMessage msg)
            {
                var call = (System.Runtime.Remoting.Messaging.IMethodCallMessage)msg;
                if (call.MethodName != "RegisterTaskProvider")
                    throw new NotSupportedException(call.MethodName);
                return new System.Runtime.Remoting.Messaging.ReturnMessage(0, new object[] { call.Args[0], 1u }, 2, call.LogicalCallContext, call);
            }
        }

        // Plays the package as the extension's service provider: a task list and a menu command service, nothing else
        // (no document is open in an editor, so the checker reads the file from disk).
        sealed class Host : IServiceProvider
        {
            public object TaskList = new TaskList().GetTransparentProxy();
            public Microsoft.VisualStudio.Shell.OleMenuCommandService Menus;
            public Host() { Menus = new Microsoft.VisualStudio.Shell.OleMenuCommandService(this); }
            public object GetService(Type t) =>
                t == typeof(Microsoft.VisualStudio.Shell.Interop.SVsTaskList) ? TaskList :
                t == typeof(System.ComponentModel.Design.IMenuCommandService) ? Menus : null;
        }

        // the suggestion menu of the editor, its active task the one the test points at
        sealed class Menu : BaseSuggestionContextMenu
        {
            public Task Active;
            public Menu(IServiceProvider provider) : base(provider, 291, 289, 290) { }
            protected override Task GetActiveTask() => Active;
            public void Query() => SuggestionQuery(null);
        }

        const System.Reflection.BindingFlags Private = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Instance;

        // The extension's checker as its constructor makes it once the licence check has passed: the public constructor
        // refuses after the field initializers ran; the checker's Init, which the base constructor calls after the check,
        // makes its dictionaries, options and suggestion generator. (VSSpellChecker's own ignore list is added inline
        // after the base constructor and so stays unadded.)
        static LandeRoChecker CheckerBehindLicence()
        {
            var o = (LandeRoChecker)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(VSSpellChecker));
            var e = Assert.Throws<System.Reflection.TargetInvocationException>(() => typeof(VSSpellChecker).GetConstructor(Type.EmptyTypes).Invoke(o, null));
            Assert.IsType<LicenseException>(e.InnerException);
            typeof(LandeRoChecker).GetMethod("Init", Private).Invoke(o, null);
            return o;
        }

        // The package as its InitializeAsync leaves it: the licence wrapper, the service provider, and the checker
        // Helper.SpellChecker would make.
        static Host StartExtension()
        {
            var host = new Host();
            typeof(C1.MellaTro.MellaTro).GetField("_lic", Private).SetValue(null, new LicenseWrapper());
            Helper.ServiceProvider = host;
            typeof(Helper).GetField("_spellChecker", Private).SetValue(null, CheckerBehindLicence());
            return host;
        }

        // A document on disk (no editor has it open) checked as the document events and the Check Document command check it.
        static FileTask CheckDocument(string extension, string text)
        {
            string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "b28_" + Guid.NewGuid().ToString("N") + extension);
            System.IO.File.WriteAllText(file, text);
            try { return Helper.ProjectItemChecker.CheckProjectItem(file, "App", null); }
            finally { System.IO.File.Delete(file); }
        }

        // the suggestion menu's item of a command id
        static Microsoft.VisualStudio.Shell.OleMenuCommand Item(Host host, int id) =>
            (Microsoft.VisualStudio.Shell.OleMenuCommand)host.Menus.FindCommand(new System.ComponentModel.Design.CommandID(Guids.PackageCmdSet, id));

        // A C# document's unknown words become tasks at their line and column; the suggestion menu of one of them
        // shows the checker's suggestions, the first on the root item.
        [Fact]
        public void TheExtensionFindsUnknownWordsAndShowsSuggestions()
        {
            var host = StartExtension();
            FileTask found = CheckDocument(".cs", "class Program\n{\n    // Send the mesage to the fiel.\n    static string s = \"open the wndow\";\n}\n");
            var words = new List<string>();
            foreach (Task t in found.Tasks) words.Add(t.Word + "@" + t.Line + ":" + t.Column);
            Assert.Equal(new[] { "mesage@2:16", "fiel@2:30", "wndow@3:32" }, words);

            new Menu(host) { Active = found.Tasks[1] }.Query();
            string[] suggestions = Helper.GetSuggestions(found.Tasks[1]);
            Assert.Equal("file", suggestions[0]);
            Assert.Equal(suggestions[0], Item(host, 291).Text);
            Assert.Equal(suggestions[1], Item(host, 292).Text);
        }

        // A quote in a page's text opens no string: the tags after it stay tags, and only the text's word is a task.
        [Fact]
        public void AQuoteInAPagesTextLeavesTheFollowingTagsUnchecked()
        {
            StartExtension();
            FileTask found = CheckDocument(".htm", "<p>A 5\" disk and a wrod.</p>\n<img src=\"bkgnd.png\">\n");
            var words = new List<string>();
            foreach (Task t in found.Tasks) words.Add(t.Word);
            Assert.Equal(new[] { "wrod" }, words);
        }

        // Plays an open document's text buffer for a change made from the task list: each edit point records where
        // it was made and what replaced what.
        sealed class EditedBuffer : System.Runtime.Remoting.Proxies.RealProxy, System.Runtime.Remoting.IRemotingTypeInfo
        {
            public readonly List<string> Edits = new List<string>();
            readonly string _at;
            public EditedBuffer() : base(typeof(Microsoft.VisualStudio.TextManager.Interop.IVsTextLines)) { }
            EditedBuffer(List<string> edits, string at) : base(typeof(EnvDTE.EditPoint)) { Edits = edits; _at = at; }
            public string TypeName { get; set; }
            public bool CanCastTo(Type fromType, object o) => true;
            public override System.Runtime.Remoting.Messaging.IMessage Invoke(System.Runtime.Remoting.Messaging.IMessage msg)
            {
                var call = (System.Runtime.Remoting.Messaging.IMethodCallMessage)msg;
                if (call.MethodName == "CreateEditPoint")
                    return new System.Runtime.Remoting.Messaging.ReturnMessage(0, new object[] { call.Args[0], call.Args[1],
                        new EditedBuffer(Edits, call.Args[0] + ":" + call.Args[1]).GetTransparentProxy() }, 3, call.LogicalCallContext, call);
                if (call.MethodName != "ReplaceText")
                    throw new NotSupportedException(call.MethodName);
                Edits.Add(_at + " " + call.Args[0] + " " + call.Args[1]);
                return new System.Runtime.Remoting.Messaging.ReturnMessage(null, null, 0, call.LogicalCallContext, call);
            }
        }

        // Changing a word (no marker: the document was not open when checked) moves the tasks after it, not those
        // before it, so a later change of an earlier word edits that word.
        [Fact]
        public void ChangingAWordMovesOnlyTheTasksAfterIt()
        {
            StartExtension();
            FileTask found = CheckDocument(".txt", "the wrod and the fiel and the mesage");
            Helper.TaskProvider.Tasks.Add(found);
            Task mesage = found.Tasks[2];
            var buffer = new EditedBuffer();
            var lines = (Microsoft.VisualStudio.TextManager.Interop.IVsTextLines)buffer.GetTransparentProxy();
            Helper.TaskProvider.UpdateTaskText(found.Tasks[1], lines, "field", false);
            Helper.TaskProvider.UpdateTaskText(found.Tasks[0], lines, "word", false);
            Helper.TaskProvider.Tasks.Remove(found.FilePath);
            Assert.Equal(new[] { "0:17 4 field", "0:4 4 word" }, buffer.Edits);
            Assert.Equal(31, mesage.Column);
        }

        // A repeated word's menu offers to remove it; a menu opened where no task is leaves the placeholder and drops
        // the former suggestions.
        [Fact]
        public void ARepeatedWordIsOfferedForRemovalAndTheMenuIsClearedWithoutATask()
        {
            var host = StartExtension();
            FileTask found = CheckDocument(".txt", "open the the fiel");
            Assert.Equal(2, found.Tasks.Count);
            Assert.True(found.Tasks[0].Duplicate);
            var menu = new Menu(host) { Active = found.Tasks[1] };
            menu.Query();
            Assert.NotNull(Item(host, 292));

            menu.Active = null;
            menu.Query();
            Assert.Equal(C1.MellaTro.Properties.Resources.NoSuggestions, Item(host, 291).Text);
            Assert.Null(Item(host, 292));

            menu.Active = found.Tasks[0];
            menu.Query();
            Assert.Equal(C1.MellaTro.Properties.Resources.RemoveWord, Item(host, 291).Text);
        }
    }
}
