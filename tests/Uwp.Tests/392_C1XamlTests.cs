using System.Collections.Generic;
using System.Linq;
using C1.Xaml;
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
}
