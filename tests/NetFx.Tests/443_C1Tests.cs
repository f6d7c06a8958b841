using System;
using C1.Win.BeldaTor;
using C1.Win.BeldaTor.Serialization;
using Xunit;

namespace NetFx.Tests
{
    // 443_C1 (C1.Win.BeldaTor): the pieces of the document library that build without its core
    public class BeldaTorTests
    {
        [Fact]
        public void TypeAliasesResolveEachCommaAliasAndWriteTheFirst()
        {
            var aliases = new TypeAliases();
            aliases.RegisterTypeAlias(typeof(int), "Int,Integer", 1);
            aliases.RegisterTypeAlias(typeof(string), "String", 2);

            Assert.Equal(typeof(int), aliases.GetTypeByAlias("Integer"));
            Assert.Equal(typeof(int), aliases.GetTypeByAlias("Int"));
            Assert.Equal(typeof(string), aliases.GetTypeById(2));
            Assert.Equal("Int", aliases.GetAliasByType(typeof(int)).Alias);
            Assert.Equal(1, aliases.GetAliasByType(typeof(int)).Id);
            Assert.Null(aliases.GetTypeByAlias("Double"));
            Assert.Null(aliases.GetAliasByType(typeof(double)));
        }

        [Fact]
        public void TypeAliasesRefuseAUsedAliasIdOrTypeAndChangeNothing()
        {
            var aliases = new TypeAliases();
            aliases.RegisterTypeAlias(typeof(int), "Int", 1);

            var e = Assert.Throws<Exception>(() => aliases.RegisterTypeAlias(typeof(long), "Long,Int", 3));
            Assert.Equal("Alias [Int] cannot be used for type [System.Int64] because it is already used.", e.Message);
            // the refused registration added none of its aliases
            Assert.Null(aliases.GetTypeByAlias("Long"));
            Assert.Null(aliases.GetTypeById(3));

            e = Assert.Throws<Exception>(() => aliases.RegisterTypeAlias(typeof(long), "Long", 1));
            Assert.EndsWith("because it is already used.", e.Message);
            Assert.Null(aliases.GetTypeByAlias("Long"));
            e = Assert.Throws<Exception>(() => aliases.RegisterTypeAlias(typeof(int), "Int32", 4));
            Assert.Equal("Alias [Int32] cannot be used for type [System.Int32] because this type already has a registered alias.", e.Message);

            Assert.False(aliases.IsTypeAliasValid(typeof(long), "Int", 5));
            Assert.True(aliases.IsTypeAliasValid(typeof(long), "Long", 5));
        }

        [Fact]
        public void LabeledValuesFindTheFirstEqualValue()
        {
            var values = new LabeledValues(new[]
            {
                new LabeledValue(null, "(none)"),
                new LabeledValue(5, "five"),
                new LabeledValue(5, "five again"),
                new LabeledValue("a", "letter"),
            });

            Assert.Equal(1, values.IndexOfValue(5));
            Assert.Equal(0, values.IndexOfValue(null));
            Assert.Equal(3, values.IndexOfValue("a"));
            Assert.Equal(-1, values.IndexOfValue(5L));
            Assert.Equal(-1, LabeledValues.Empty.IndexOfValue(null));
        }

        [Fact]
        public void MessagesAreFormattedAndABadFormatAddsNothing()
        {
            var messages = new Messages();
            messages.Add("Report {0} loaded", "Sales");
            messages.Add(MessageType.Warning, "Page {0} of {1} is empty", "3", "4");
            Assert.Equal(new[] { MessageType.Info, MessageType.Warning }, messages.ConvertAll(m => m.Type).ToArray());
            Assert.Equal("Page 3 of 4 is empty", messages[1].Text);

            Assert.Throws<FormatException>(() => messages.Add("Page {1}", "3"));
            Assert.Equal(2, messages.Count);
        }
    }
}
