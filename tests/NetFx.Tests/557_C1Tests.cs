using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using C1.Data;
using Xunit;

namespace NetFx.Tests
{
    public class ClientDataFilterTests
    {
        public class Person
        {
            public string Name { get; set; }
            public int Age { get; set; }
        }

        static bool Covers(Expression<Func<Person, bool>> loaded, Expression<Func<Person, bool>> wanted)
        {
            return FilterExpressions.AreEquivalent(loaded, wanted);
        }

        static IItemFilter<Person> Filter(Expression<Func<Person, bool>> e)
        {
            return ItemFilters.CreateFilterFromExpression(e);
        }

        // the cache's job: rows loaded for one filter serve a narrower one, never a wider one
        [Fact]
        public void LoadedRowsServeOnlyNarrowerFilters()
        {
            Assert.True(Covers(x => x.Age > 5, y => y.Age > 10));
            Assert.False(Covers(x => x.Age > 10, y => y.Age > 5));
            Assert.True(Covers(x => x.Age > 5, y => 10 < y.Age));
            Assert.True(Covers(x => x.Name == "Ann", y => y.Name == "Ann"));
            Assert.False(Covers(x => x.Name == "Ann", y => y.Name == "Bob"));
            Assert.False(Covers(x => x.Age > 5, y => y.Name == "Ann"));
        }

        [Fact]
        public void BoundsAreStrictWhereTheOperatorsSayAndOnlyLowerBoundsImply()
        {
            Assert.False(Covers(x => x.Age > 5, y => y.Age >= 5));
            Assert.False(Covers(x => x.Age > 5, y => y.Age == 5));
            Assert.True(Covers(x => x.Age >= 5, y => y.Age > 5));
            Assert.True(Covers(x => x.Age >= 5, y => y.Age == 5));
            Assert.False(Covers(x => x.Age < 10, y => y.Age < 5));
            Assert.Throws<ArgumentException>(() => FilterExpressions.AreEquivalent((Expression<Func<int, int, bool>>)((a, b) => a > b), (Expression<Func<int, bool>>)(a => a > 1)));
        }

        [Fact]
        public void FilterSetsCompareIgnoringOrderAndNullCheckSide()
        {
            var loaded = new[] { Filter(x => x.Name == null), Filter(x => x.Age > 1) };
            var same = new[] { Filter(p => p.Age > 1), Filter(p => null == p.Name), Filter(p => p.Age > 1) };
            Assert.True(FilterExpressions.HaveSameExpressions(loaded, same));
            Assert.False(FilterExpressions.HaveSameExpressions(loaded, new[] { Filter(p => p.Age > 2), Filter(p => p.Name == null) }));

            Assert.True(FilterExpressions.AllFiltersCovered(new IItemFilter<Person>[0], loaded));
            Assert.False(FilterExpressions.AllFiltersCovered(loaded, new IItemFilter<Person>[0]));
            Assert.True(FilterExpressions.AllFiltersCovered(new[] { Filter(x => x.Age > 0) }, loaded));
        }

        // a view's filters joined into one predicate select the rows every filter passes
        [Fact]
        public void CombinedFilterSelectsRowsPassingEveryFilter()
        {
            var people = new[] { new Person { Name = "Ann", Age = 30 }, new Person { Name = "Bob", Age = 17 }, new Person { Name = "Al", Age = 12 } };
            var filters = new[] { Filter(x => x.Name.StartsWith("A")), Filter(x => x.Age > 15) };
            Assert.Equal(new[] { true, false, false }, people.Select(p => filters.All(f => f.PassesFilter(p))).ToArray());
            var combined = ItemFilters.BuildCombinedFilter(filters);
            Assert.Equal(new[] { "Ann" }, people.AsQueryable().Where(combined).Select(p => p.Name).ToArray());
            Assert.ThrowsAny<ArgumentException>(() => ItemFilters.BuildCombinedFilter(new IItemFilter<Person>[0]));
        }
    }
}
