using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Xml.Linq;
using C1.Xaml;
using C1.Xaml.TextServices;
using Xunit;

public class C1XamlTests
{
    static TokenizedMask Mask(string mask)
    {
        var m = new TokenizedMask();
        m.UpdateMask(CompositeTextUtils.ConvertToSymbolList(mask), false);
        return m;
    }

    static bool Type(TokenizedMask mask, string text)
    {
        int position;
        return mask.ProcessTextChange(0, null, CompositeTextUtils.ConvertToSymbolList(text), 0, false, out position);
    }

    static string Text(TokenizedMask mask, MaskFormat format) => string.Concat(mask.GetTextSymbols(format));

    // The masked input's engine (what C1MaskedTextBox runs): typed digits fill the prompts around the literal, and the
    // text reads back in each mask format.
    [Fact]
    public void MaskFillsPromptsAndFormats()
    {
        var mask = Mask("000-0000");
        Assert.True(Type(mask, "12"));
        Assert.False(mask.GetIsValid());
        Assert.Equal("12_-____", Text(mask, MaskFormat.IncludePromptAndLiterals));
        Assert.Equal("12_____", Text(mask, MaskFormat.IncludePrompt));
        Assert.Equal("12-", Text(mask, MaskFormat.IncludeLiterals));
        Assert.Equal("12", Text(mask, MaskFormat.ExcludePromptAndLiterals));

        mask = Mask("000-0000");
        Assert.True(Type(mask, "1234567"));
        Assert.True(mask.GetIsValid());
        Assert.Equal("123-4567", Text(mask, MaskFormat.IncludePromptAndLiterals));
    }

    // A character that its prompt does not take is dropped; the next one goes on into the same prompt.
    [Fact]
    public void MaskDropsWhatItsPromptDoesNotTake()
    {
        var mask = Mask("LL00");
        Assert.True(Type(mask, "A1B2"));
        Assert.Equal("AB2_", Text(mask, MaskFormat.IncludePromptAndLiterals));
        Assert.False(mask.GetIsValid());
    }

    // With AutoConvert, a full-width digit typed into a half-width digit prompt is converted.
    [Fact]
    public void MaskAutoConvertsFullWidthDigits()
    {
        var mask = Mask("00");
        mask.AutoConvert = true;
        Assert.True(Type(mask, "１2"));
        Assert.Equal("12", Text(mask, MaskFormat.IncludePromptAndLiterals));
    }

    // Kana fold to one key whatever their form: half-width with its sound mark, full-width katakana, small kana.
    [Fact]
    public void KanaFoldToOneKey()
    {
        Assert.Equal('が', new KanaConvertedCharSet('ｶ', 'ﾞ').Key);
        Assert.Equal('が', new KanaConvertedCharSet('ガ').Key);
        Assert.Equal('あ', new KanaConvertedCharSet('ァ').Key);
        // A half-width kana and a mark that does not join it: only the kana is kept.
        Assert.Equal(new[] { 'ｱ' }, new KanaConvertedCharSet('ｱ', 'ﾞ').Seed);
    }

    // The selection set keeps integers as ranges: adding joins neighbours, removing splits a range.
    [Fact]
    public void OrderedSetJoinsAndSplitsRanges()
    {
        var set = new C1OrderedSet();
        set.Add(1);
        set.Add(2);
        set.AddRange(3, 5);
        set.Add(9);
        Assert.Equal(new[] { 1, 2, 3, 4, 5, 9 }, set.ToArray());
        Assert.Equal(9, set[5]);
        Assert.True(set.RemoveRange(2, 3));
        Assert.Equal(new[] { 1, 4, 5, 9 }, set.ToArray());
        Assert.False(set.Contains(3));
    }

    public class Person
    {
        public string Name { get; set; }
        public string City { get; set; }
        public int Age { get; set; }
    }

    // Groups by city, as a PropertyGroupDescription("City") does (that one reads through a DependencyObject).
    class ByCity : GroupDescription
    {
        public override object GroupNameFromItem(object item, int level, System.Globalization.CultureInfo culture) => ((Person)item).City;
    }

    static List<Person> People() => new List<Person>
    {
        new Person { Name = "Ann", City = "Oslo", Age = 31 },
        new Person { Name = "Bob", City = "Rome", Age = 25 },
        new Person { Name = "Cid", City = "Oslo", Age = 47 },
    };

    // The collection view the grid shows a plain list through: it sorts by the grid's sort descriptions, filters,
    // and groups the items, keeping the items of each group together.
    [Fact]
    public void ViewSortsFiltersAndGroups()
    {
        var view = new C1CollectionView(People());
        view.SortDescriptions.Add(new SortDescription("Age", ListSortDirection.Descending));
        Assert.Equal(new[] { "Cid", "Ann", "Bob" }, view.Cast<Person>().Select(p => p.Name));
        view.Filter = o => ((Person)o).Age > 30;
        Assert.Equal(new[] { "Cid", "Ann" }, view.Cast<Person>().Select(p => p.Name));
        view.Filter = null;
        view.GroupDescriptions.Add(new ByCity());
        var groups = view.CollectionGroups.Cast<CollectionViewGroup>().ToList();
        Assert.Equal(new object[] { "Oslo", "Rome" }, groups.Select(g => g.Name));
        Assert.Equal(2, groups[0].ItemCount);
        Assert.Equal(new[] { "Cid", "Ann", "Bob" }, view.Cast<Person>().Select(p => p.Name));
    }

    // Adding a row: the new item joins the source and shows last until it is committed, then takes its sorted place;
    // a cancelled new item leaves the source.
    [Fact]
    public void ViewAddsNewItemsInTransactions()
    {
        var people = People();
        var view = new C1CollectionView(people);
        view.SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));
        Assert.True(view.CanAddNew);
        var added = (Person)view.AddNew();
        added.Name = "Abe";
        Assert.Same(added, view[3]);
        Assert.True(view.IsAddingNew);
        view.CommitNew();
        Assert.Same(added, view[0]);
        Assert.Equal(4, people.Count);
        view.AddNew();
        view.CancelNew();
        Assert.Equal(4, people.Count);
        Assert.Equal(4, view.Count);
        Assert.Throws<System.InvalidOperationException>(() => new C1CollectionView(new Person[0]).AddNew());
    }

    public class Club
    {
        public Team Team { get; set; }
    }

    public class Team
    {
        public List<Person> Members { get; set; }
    }

    // A value accessor (a PropertyGroupDescription, a sort) reads its path through a compiled selector: a value-typed
    // property comes back boxed, and an index after the first dot is looked up on that link's own type.
    [Fact]
    public void PropertyPathSelectorsReadValueTypesAndNestedIndexes()
    {
        var people = People();
        Assert.Equal(31, C1.Silverlight.C1PropertyPathHelper.CreateSelector<object>(typeof(Person), "Age")(people[0]));
        var club = new Club { Team = new Team { Members = people } };
        Assert.Equal("Bob", C1.Silverlight.C1PropertyPathHelper.CreateSelector<object>(typeof(Club), "Team.Members[1].Name")(club));
        Assert.Null(C1.Silverlight.C1PropertyPathHelper.CreateSelector<object>(typeof(Club), "Team.Members[1].Name")(new Club()));
    }

    class ConverterHost { }
    class OtherConverterHost { }

    // A command named in XAML ("Name" or "OwnerClass.Name", as CommandExtensions.SetCommand takes it) resolves to the
    // routed command created under that name; a name not created yet gives null, which CommandExtensions defers.
    [Fact]
    public void CommandConverterResolvesNamedRoutedCommands()
    {
        var converter = new CommandConverter();
        Assert.Null(converter.ConvertBack("ConverterHost.Zoom392", typeof(string), null, "en-US"));
        var zoom = new CalviNix("Zoom392", typeof(ConverterHost));
        var other = new CalviNix("Zoom392", typeof(OtherConverterHost));
        Assert.Same(zoom, converter.ConvertBack("ConverterHost.Zoom392", typeof(string), null, "en-US"));
        Assert.Same(other, converter.ConvertBack(" OtherConverterHost.Zoom392 ", typeof(string), null, "en-US"));
        Assert.Same(zoom, converter.ConvertBack("Zoom392", typeof(string), null, "en-US"));
        Assert.Same(zoom, converter.ConvertBack(zoom, typeof(string), null, "en-US"));
        Assert.Null(converter.ConvertBack("Nobody.Zoom392", typeof(string), null, "en-US"));
        Assert.Null(converter.ConvertBack("", typeof(string), null, "en-US"));
        Assert.Equal("ConverterHost.Zoom392", converter.Convert(zoom, typeof(string), null, "en-US"));
    }

    // The key table's reverse lookup gives the virtual key that types the character (the low byte of its entry).
    [Fact]
    public void KeyArgsOfACharacterNameItsVirtualKey()
    {
        Assert.Equal(Windows.System.VirtualKey.A, KeyboardUtil.GetKeyArgs('a').Key);
        Assert.Equal(Windows.System.VirtualKey.Z, KeyboardUtil.GetKeyArgs('Z').Key);
        Assert.Equal(Windows.System.VirtualKey.Space, KeyboardUtil.GetKeyArgs(' ').Key);
    }
}

// The IME text box's text store (TextStore, what the Text Services Framework reads and edits through ITextStoreACP2),
// over a plain text view and sink: the IME reads and writes only under the lock it was granted.
public class C1XamlTextStoreTests
{
    class View : ITextView
    {
        public string Text { get; set; } = "";
        public int SelectionStartACP { get; set; }
        public int SelectionEndACP { get; set; }
        public void GetTextExt(int start, int end, out NativeMethods.RECT rect, out bool clipped) { rect = default; clipped = false; }
        public void GetScreenExt(out NativeMethods.RECT rect) { rect = default; }
        public void InsertTextAtSelection(string str, int selectionStart, int selectionEnd)
        {
            Text = Text.Substring(0, selectionStart) + str + Text.Substring(selectionEnd);
            SelectionStartACP = SelectionEndACP = selectionStart + str.Length;
        }
        public int GetCaretPos() => SelectionEndACP;
        public void Select(int selectionStart, int selectionEnd) { SelectionStartACP = selectionStart; SelectionEndACP = selectionEnd; }
        public void OnRenderCompositionAdorner(List<TextRange> ranges) { }
        public Windows.UI.Xaml.Input.InputScope GetInputScope() => null;
        public event System.EventHandler SelectionChanged { add { } remove { } }
        public event System.EventHandler TextChanged { add { } remove { } }
        public event System.EventHandler SyncTextFromTextStore { add { } remove { } }
    }

    // The IME's side: what it does when the store grants the lock, and the layout changes it is told of.
    class Sink : UnsafeNativeMethods.ITextStoreACPSink
    {
        public System.Action<NativeMethods.LockFlags> Granted;
        public int LayoutChanges;
        public void OnTextChange(NativeMethods.OnTextChangeFlags flags, ref NativeMethods.TS_TEXTCHANGE change) { }
        public void OnSelectionChange() { }
        public void OnLayoutChange(NativeMethods.TsLayoutCode code, int viewCookie) => LayoutChanges++;
        public void OnStatusChange(int flags) { }
        public void OnAttrsChange(int start, int end, int count, System.IntPtr attributes) { }
        public int OnLockGranted(NativeMethods.LockFlags flags) { Granted?.Invoke(flags); return 0; }
    }

    static (TextStore, View, Sink) Store(string text)
    {
        var view = new View { Text = text, SelectionStartACP = text.Length, SelectionEndACP = text.Length };
        var store = new TextStore(view);
        var sink = new Sink();
        var iid = NativeMethods.IID_ITextStoreACPSink;
        store.AdviseSink(ref iid, sink, NativeMethods.AdviseFlags.TS_AS_TEXT_CHANGE | NativeMethods.AdviseFlags.TS_AS_LAYOUT_CHANGE);
        return (store, view, sink);
    }

    // The job: the IME reads the text and selection under a read lock, then commits its composition under a write
    // lock; the change is reported back and the layout change follows once the lock is released.
    [Fact]
    public void ImeReadsAndCommitsUnderItsLocks()
    {
        var (store, view, sink) = Store("abc");
        string read = null;
        sink.Granted = flags =>
        {
            var buffer = new char[10];
            var runs = new NativeMethods.TS_RUNINFO[1];
            store.GetText(0, -1, buffer, buffer.Length, out int copied, runs, 1, out int runCount, out int next);
            read = new string(buffer, 0, copied);
            Assert.Equal(3, next);
            Assert.Equal(NativeMethods.TsRunType.TS_RT_PLAIN, runs[0].type);
            var selection = new NativeMethods.TS_SELECTION_ACP[1];
            store.GetSelection(-1, 1, selection, out int fetched);
            Assert.Equal((3, 3), (selection[0].start, selection[0].end));
        };
        store.RequestLock(NativeMethods.LockFlags.TS_LF_READ, out int hr);
        Assert.Equal("abc", read);

        NativeMethods.TS_TEXTCHANGE change = default;
        sink.Granted = flags => store.InsertTextAtSelection(0, "日本".ToCharArray(), 2, out _, out _, out change);
        store.RequestLock(NativeMethods.LockFlags.TS_LF_READWRITE, out hr);
        Assert.Equal("abc日本", view.Text);
        Assert.Equal((3, 3, 5), (change.start, change.oldEnd, change.newEnd));
        Assert.Equal(1, sink.LayoutChanges);
    }

    // A read lock does not allow writing, and nothing is read without a lock.
    [Fact]
    public void WritesNeedTheReadWriteLock()
    {
        var (store, view, sink) = Store("abc");
        System.Exception refused = null;
        sink.Granted = flags => refused = Record.Exception(() => store.InsertTextAtSelection(0, "x".ToCharArray(), 1, out _, out _, out _));
        store.RequestLock(NativeMethods.LockFlags.TS_LF_READ, out _);
        Assert.IsType<System.Runtime.InteropServices.COMException>(refused);
        Assert.Equal("abc", view.Text);

        var noLock = Assert.Throws<System.Runtime.InteropServices.COMException>(() => store.GetEnd(out _));
        Assert.Equal(unchecked((int)0x80040201), noLock.HResult); // TS_E_NOLOCK
    }

    // Only the text store sink's interface is accepted, and no lock is granted before a sink is advised.
    [Fact]
    public void SinkAndLockRequestsAreChecked()
    {
        var store = new TextStore(new View());
        Assert.Throws<System.Runtime.InteropServices.COMException>(() => store.RequestLock(NativeMethods.LockFlags.TS_LF_READ, out _));
        var other = System.Guid.NewGuid();
        Assert.Throws<System.Runtime.InteropServices.COMException>(() => store.AdviseSink(ref other, new Sink(), 0));
        // embedded objects are refused
        Assert.Throws<System.Runtime.InteropServices.COMException>(() => store.InsertEmbedded(0, 0, 0, null, out _));
    }

    // The composition's display attributes: a COLORREF is 0x00BBGGRR, an absent colour falls back to the control's.
    [Fact]
    public void DisplayAttributeColours()
    {
        var red = new NativeMethods.TF_DA_COLOR { type = NativeMethods.TF_DA_COLORTYPE.TF_CT_COLORREF, indexOrColorRef = 0x00336699 };
        Assert.Equal(Windows.UI.Color.FromArgb(255, 0x99, 0x66, 0x33), TextServicesDisplayAttribute.GetColor(red, default));
        var fallback = Windows.UI.Color.FromArgb(255, 1, 2, 3);
        Assert.Equal(fallback, TextServicesDisplayAttribute.GetColor(new NativeMethods.TF_DA_COLOR(), fallback));
        Assert.Equal(Windows.UI.ViewManagement.UIElementType.Highlight, TextServicesDisplayAttribute.ToUIElementType(13));
        Assert.Null(TextServicesDisplayAttribute.ToUIElementType(0));
    }

    // The IME's reading check sorts characters by kind: kana, full width, letters, punctuation.
    [Fact]
    public void CharacterKinds()
    {
        Assert.Equal(CharType.Hiragana | CharType.FullWidth, CharHelper.GetCharType('あ'));
        Assert.Equal(CharType.Katakana, CharHelper.GetCharType('ｱ'));
        Assert.Equal(CharType.UpperCase, CharHelper.GetCharType('A'));
        Assert.Equal(CharType.Numeric | CharType.FullWidth, CharHelper.GetCharType('１'));
        Assert.Equal(CharType.FarEastPunctation | CharType.FullWidth, CharHelper.GetCharType('。'));
        Assert.Equal(CharType.Hangul | CharType.FullWidth, CharHelper.GetCharType('한'));
        Assert.Contains('ー', CharHelper._jpnMixed);
    }
}

public class C1XamlDefaultStyleTests
{
    // The controls' default styles: UWP finds a control's style in ms-appx:///<assembly>/Themes/Generic.xaml, which each
    // UWP project ships as content under its assembly's name (copied here with the projects this run builds). In each,
    // every control whose constructor sets DefaultStyleKey to its own type has a Style whose template names each part
    // that its code and its base classes' code look up (GetTemplateChild with a literal name, [TemplatePart] elements).
    [Fact]
    public void EveryControlHasADefaultStyleWithItsParts()
    {
        XNamespace x = "http://schemas.microsoft.com/winfx/2006/xaml";
        var files = Directory.GetFiles(System.AppContext.BaseDirectory, "Generic.xaml", SearchOption.AllDirectories);
        Assert.Contains(files, f => f.Replace('\\', '/').EndsWith("/C1.UWP/Themes/Generic.xaml"));
        foreach (var file in files)
        {
            var asm = Assembly.Load(Path.GetFileName(Path.GetDirectoryName(Path.GetDirectoryName(file))));
            var root = XDocument.Load(file).Root;
            var keyed = root.Elements().Where(e => e.Attribute(x + "Key") != null).ToDictionary(e => (string)e.Attribute(x + "Key"));
            var templates = new Dictionary<string, XElement>();
            foreach (var style in root.Elements().Where(e => e.Name.LocalName == "Style"))
            {
                var target = ((string)style.Attribute("TargetType")).Split(':');
                var setter = style.Elements().Single(e => (string)e.Attribute("Property") == "Template");
                var key = (string)setter.Attribute("Value");
                templates[style.GetNamespaceOfPrefix(target[0]).NamespaceName.Substring(6) + "." + target[1]] =
                    key != null ? keyed[key.Split(' ', '}')[1]] : setter.Descendants().Single(e => e.Name.LocalName == "ControlTemplate");
            }
            foreach (var type in asm.GetTypes().Where(t => typeof(Windows.UI.Xaml.Controls.Control).IsAssignableFrom(t) && SetsItsOwnStyleKey(t)))
            {
                Assert.True(templates.TryGetValue(type.FullName, out var template), type.FullName + ": no style in " + file);
                var names = template.Descendants().Select(e => (string)e.Attribute(x + "Name")).ToHashSet();
                foreach (var part in Parts(type))
                    Assert.True(names.Contains(part), type.FullName + ": no part " + part);
            }
        }
    }

    static readonly Dictionary<short, OpCode> OpCodesByValue = typeof(OpCodes).GetFields()
        .Select(f => (OpCode)f.GetValue(null)).ToDictionary(o => o.Value);

    // A method's instructions, each with the member or string its token names (null when it has none).
    static IEnumerable<object> Instructions(MethodBase m)
    {
        var il = m.GetMethodBody()?.GetILAsByteArray() ?? new byte[0];
        for (int i = 0; i < il.Length;)
        {
            var op = OpCodesByValue[il[i] == 0xFE ? unchecked((short)(0xFE00 | il[i + 1])) : il[i]];
            i += op.Size;
            var t = op.OperandType;
            int size = t == OperandType.InlineNone ? 0 : t == OperandType.InlineVar ? 2
                : t == OperandType.ShortInlineBrTarget || t == OperandType.ShortInlineI || t == OperandType.ShortInlineVar ? 1
                : t == OperandType.InlineI8 || t == OperandType.InlineR ? 8
                : t == OperandType.InlineSwitch ? 4 + 4 * System.BitConverter.ToInt32(il, i) : 4;
            var generic = m.IsGenericMethod ? m.GetGenericArguments() : null;
            yield return t == OperandType.InlineString ? m.Module.ResolveString(System.BitConverter.ToInt32(il, i))
                : t == OperandType.InlineMethod || t == OperandType.InlineTok
                ? m.Module.ResolveMember(System.BitConverter.ToInt32(il, i), m.DeclaringType.GetGenericArguments(), generic) : null;
            i += size;
        }
    }

    static bool SetsItsOwnStyleKey(System.Type type)
    {
        var flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
        return type.GetConstructors(flags).Select(c => Instructions(c).ToList())
            .Any(l => l.Contains(type) && l.OfType<MethodBase>().Any(m => m.Name == "set_DefaultStyleKey"));
    }

    // The names a control's code looks up: a literal string passed to GetTemplateChild (directly or through a helper
    // taking the name first), in the class, its nested classes and its base classes, and its [TemplatePart] elements;
    // the storyboards the code may look up (none required) are left to themes.
    static IEnumerable<string> Parts(System.Type type)
    {
        var flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance
            | BindingFlags.Static | BindingFlags.DeclaredOnly;
        for (var t = type; t.Assembly != typeof(Windows.UI.Xaml.Controls.Control).Assembly; t = t.BaseType)
        {
            foreach (var a in t.GetCustomAttributesData().Where(a => a.AttributeType.Name == "TemplatePartAttribute"))
                if (typeof(Windows.UI.Xaml.UIElement).IsAssignableFrom((System.Type)a.NamedArguments.Single(n => n.MemberName == "Type").TypedValue.Value))
                    yield return (string)a.NamedArguments.Single(n => n.MemberName == "Name").TypedValue.Value;
            foreach (var c in new[] { t }.Concat(t.GetNestedTypes(flags)))
                foreach (var m in c.GetMethods(flags).Where(m => !m.IsAbstract).Cast<MethodBase>().Concat(c.GetConstructors(flags)))
                {
                    string name = null;
                    foreach (var i in Instructions(m))
                        if (i is string s) name = s;
                        else if (i is MethodBase called)
                        {
                            if (called.Name == "GetTemplateChild" && name != null && !(called.IsGenericMethod
                                && typeof(Windows.UI.Xaml.Media.Animation.Timeline).IsAssignableFrom(called.GetGenericArguments()[0])))
                                yield return name;
                            name = null;
                        }
                }
        }
    }
}
