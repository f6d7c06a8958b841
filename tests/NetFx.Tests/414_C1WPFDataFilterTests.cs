using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Threading.Tasks;
using C1.DataCollection;
using C1.WPF.DataFilter;
using AggregateType = C1.WPF.DataFilter.AggregateType;
using Xunit;

namespace NetFx.Tests
{
    // C1.WPF.DataFilter on Mono: its presenters need PresentationFramework, which Mono lacks; the data filter's model
    // (DataFilterModel over DataFilterModelBase) and its filters are data logic over C1.DataCollection and run here.
    public class C1WPFDataFilterTests
    {
        public class Person
        {
            public string Name { get; set; }
            public string City { get; set; }
            [Range(0, 100)]
            public int Age { get; set; }
            public bool? Member { get; set; }
            public DateTime Joined { get; set; }
        }

        static ObservableCollection<Person> People() => new ObservableCollection<Person>
        {
            new Person { Name = "Ann", City = "Oslo", Age = 31, Member = true, Joined = new DateTime(2020, 1, 5) },
            new Person { Name = "Bob", City = "Rome", Age = 25, Member = false, Joined = new DateTime(2021, 3, 9) },
            new Person { Name = "Cid", City = "Oslo", Age = 47, Member = null, Joined = new DateTime(2019, 7, 1) },
            new Person { Name = "Dan", City = "Lima", Age = 19, Member = false, Joined = new DateTime(2022, 11, 20) },
        };

        static string Names(IEnumerable items) => string.Join(",", items.Cast<Person>().Select(p => p.Name));

        static T Get<T>(DataFilterModel model, string property) where T : Filter
            => (T)model.Filters.First(f => f.PropertyName == property);

        [Fact]
        public async Task GeneratesAFilterForEachPropertyAndAppliesThem()
        {
            var model = new DataFilterModel { ItemSources = People() };
            Assert.Equal(new[] { "Name:ChecklistFilter", "City:ChecklistFilter", "Age:RangeFilter", "Member:ThreeStateFilter", "Joined:DateTimeRangeFilter" },
                model.Filters.Select(f => f.PropertyName + ":" + f.GetType().Name));
            Assert.All(model.Filters, f => Assert.Equal(AttachedFilterState.Attached, f.AttachedState));
            Assert.True(Get<ThreeStateFilter>(model, "Member").IsThreeState);
            var age = Get<RangeFilter>(model, "Age");
            Assert.Equal(100.0, age.Maximum);

            var city = Get<ChecklistFilter>(model, "City");
            Assert.Equal(new[] { "Oslo", "Rome", "Lima" }, city.Items.Select(i => i.DisplayValue));
            city.Items.First(i => (string)i.Value == "Oslo").Selected = true;
            city.Items.First(i => (string)i.Value == "Lima").Selected = true;
            await model.ApplyFilterAsync();
            Assert.Equal("Ann,Cid,Dan", Names(model.DataCollection));

            // a second filter combines with And; resetting both removes the filter
            age.LowerValue = 20;
            await model.ApplyFilterAsync();
            Assert.Equal("Ann,Cid", Names(model.DataCollection));
            city.Reset();
            age.Reset();
            Assert.False(city.IsApplied);
            await model.ApplyFilterAsync();
            Assert.Equal("Ann,Bob,Cid,Dan", Names(model.DataCollection));
        }

        [Fact]
        public async Task ACheckedValueAsksForTheFilterAndAutoApplyAppliesIt()
        {
            var model = new DataFilterModel { ItemSources = People() };
            var changed = new TaskCompletionSource<bool>();
            model.FilterChanged += (s, e) => changed.TrySetResult(true);
            Get<ChecklistFilter>(model, "Name").Items.First(i => (string)i.Value == "Bob").SetSelected(true, true);
            Assert.Same(changed.Task, await Task.WhenAny(changed.Task, Task.Delay(5000)));
            Assert.Equal("Bob", Names(model.DataCollection));
        }

        [Fact]
        public async Task ThreeStatesAndDatesFilterTheRows()
        {
            var model = new DataFilterModel { ItemSources = People() };
            var member = Get<ThreeStateFilter>(model, "Member");
            member.IsFalseChecked = true;
            member.IsNullChecked = true;
            await model.ApplyFilterAsync();
            Assert.Equal("Bob,Cid,Dan", Names(model.DataCollection));

            member.Reset();
            var joined = Get<DateTimeRangeFilter>(model, "Joined");
            joined.LowerValue = new DateTime(2020, 1, 1);
            joined.UpperValue = new DateTime(2021, 12, 31);
            await model.ApplyFilterAsync();
            Assert.Equal("Ann,Bob", Names(model.DataCollection));
        }

        [Fact]
        public async Task ConditionalFiltersKeepTheRowsTheirConditionsMatch()
        {
            var model = new DataFilterModel { AutoGenerateFilters = false, ItemSources = People() };
            var name = new TextFilter { PropertyName = "Name" };
            var age = new NumericFilter { PropertyName = "Age" };
            model.Filters.Add(name);
            model.Filters.Add(age);
            // an empty condition filters nothing
            Assert.Empty(((CombinationExpression)name.Expression).Expressions);

            name.FindOrCreateOperationExpression(name.CombinationExpressions[0]).Value = "n";
            await model.ApplyFilterAsync();
            Assert.Equal("Ann,Dan", Names(model.DataCollection));

            // a second condition joined with Or
            age.DefaultFilterOperation = FilterOperation.GreaterThan;
            age.FindOrCreateOperationExpression(age.CombinationExpressions[0]).Value = 40.0;
            var or = age.AddCombinationExpression();
            or.FilterCombination = FilterCombination.Or;
            age.FindOrCreateOperationExpression(or).Value = 20.0;
            age.CombinationExpressions[0].FilterCombination = FilterCombination.Or;
            ((OperationExpression)or.Expressions[0]).FilterOperation = FilterOperation.LessThan;
            name.Reset();
            await model.ApplyFilterAsync();
            Assert.Equal("Cid,Dan", Names(model.DataCollection));

            Assert.Throws<InvalidOperationException>(() => name.DefaultFilterOperation = FilterOperation.GreaterThan);

            // the full-text filter searches its property's text, by case when asked
            age.Reset();
            var text = new FullTextFilter { PropertyName = "City", Text = "o" };
            model.Filters.Add(text);
            await model.ApplyFilterAsync();
            Assert.Equal("Ann,Bob,Cid", Names(model.DataCollection));
            text.Text = "O";
            text.MatchCase = true;
            await model.ApplyFilterAsync();
            Assert.Equal("Ann,Cid", Names(model.DataCollection));
        }

        [Fact]
        public async Task SavedExpressionsRestoreTheFiltersOverNewData()
        {
            var model = new DataFilterModel { ItemSources = People() };
            Get<ChecklistFilter>(model, "City").Items.First(i => (string)i.Value == "Rome").Selected = true;
            Get<RangeFilter>(model, "Age").UpperValue = 30;
            var xml = model.SerializeFilterExpression();

            var other = new DataFilterModel { ItemSources = People() };
            other.DeserializeFilterExpression(xml);
            Assert.Equal(new object[] { "Rome" }, Get<ChecklistFilter>(other, "City").SelectedItems.Select(i => i.Value));
            Assert.Equal(30.0, Get<RangeFilter>(other, "Age").UpperValue);
            Assert.Equal("Bob", Names(other.DataCollection));

            // the expressions are kept: a new source gets them again
            other.ItemSources = People().Concat(new[] { new Person { Name = "Eve", City = "Rome", Age = 22 } }).ToList();
            Assert.Equal("Bob,Eve", Names(other.DataCollection));

            // one filter a property, or the saved expressions could not be told apart
            model.Filters.Add(new ChecklistFilter("City"));
            Assert.Throws<InvalidOperationException>(() => model.SerializeFilterExpression());
        }

        [Fact]
        public void ASavedRangeLoadsOverARangeAboveIt()
        {
            var model = new DataFilterModel { ItemSources = People() };
            var age = Get<RangeFilter>(model, "Age");
            age.LowerValue = 20;
            age.UpperValue = 40;
            var xml = model.SerializeFilterExpression();

            // the range already set lies wholly above the saved one
            var other = new DataFilterModel { ItemSources = People() };
            var otherAge = Get<RangeFilter>(other, "Age");
            otherAge.LowerValue = 48;
            otherAge.UpperValue = 60;
            other.DeserializeFilterExpression(xml);
            Assert.Equal(20.0, otherAge.LowerValue);
            Assert.Equal(40.0, otherAge.UpperValue);
            Assert.Equal("Ann,Bob", Names(other.DataCollection));
        }

        // A source that loads its items on demand gets a conditional filter in place of each range filter: it filters
        // its own property as the range filter does.
        [Fact]
        public async Task AVirtualizingSourcesNumericFilterFiltersItsProperty()
        {
            var age = System.ComponentModel.TypeDescriptor.GetProperties(typeof(Person))["Age"];
            var filter = (NumericFilter)new FilterInitializer(age, true).Filter;
            var model = new DataFilterModel { AutoGenerateFilters = false, ItemSources = People() };
            model.Filters.Add(filter);
            filter.DefaultFilterOperation = FilterOperation.GreaterThan;
            filter.FindOrCreateOperationExpression(filter.CombinationExpressions[0]).Value = 30.0;
            await model.ApplyFilterAsync();
            Assert.Equal("Ann,Cid", Names(model.DataCollection));
        }

        [Fact]
        public void AChecklistSumsItsRowsResetsToItsEmptyFilterBehaviourAndSingleModeKeepsOneItem()
        {
            var model = new DataFilterModel { ItemSources = People() };
            var city = Get<ChecklistFilter>(model, "City");
            city.FilterSummary.Label = "age";
            city.FilterSummary.PropertyName = "Age";
            city.FilterSummary.AggregateType = AggregateType.Sum;
            Assert.Equal(new[] { "age 78", "age 25", "age 19" }, city.Items.Select(i => i.SummaryText));
            city.FilterSummary.AggregateType = AggregateType.Count;
            Assert.Equal(new[] { "age 2", "age 1", "age 1" }, city.Items.Select(i => i.SummaryText));

            city.EmptyFilterBehavior = EmptyFilterBehavior.All;
            city.Reset();
            Assert.Equal(3, city.SelectedItems.Count);
            Assert.False(city.IsApplied);

            city.SelectionMode = SelectionMode.Single;
            Assert.Equal(new object[] { "Oslo" }, city.SelectedItems.Select(i => i.Value));
            city.Items[2].Selected = true;
            Assert.Equal(new object[] { "Lima" }, city.SelectedItems.Select(i => i.Value));
        }

        [Fact]
        public async Task ADataTableGetsAFilterForEachColumn()
        {
            var table = new System.Data.DataTable();
            table.Columns.Add("Name", typeof(string));
            table.Columns.Add("Age", typeof(int));
            foreach (var p in People())
                table.Rows.Add(p.Name, p.Age);
            var model = new DataFilterModel { ItemSources = table };
            Assert.Equal(new[] { "Name:ChecklistFilter", "Age:RangeFilter" }, model.Filters.Select(f => f.PropertyName + ":" + f.GetType().Name));
            var age = Get<RangeFilter>(model, "Age");
            age.Maximum = 100;
            age.LowerValue = 30;
            await model.ApplyFilterAsync();
            Assert.Equal(new[] { "Ann", "Cid" }, table.DefaultView.Cast<System.Data.DataRowView>().Select(r => (string)r["Name"]));
        }

        [Fact]
        public async Task ABoolFilterKeepsTheRowsEqualToItsValue()
        {
            var model = new DataFilterModel { AutoGenerateFilters = false, ItemSources = People() };
            var member = new BoolFilter("Member") { Text = "member" };
            model.Filters.Add(member);
            member.Value = true;
            await model.ApplyFilterAsync();
            Assert.Equal("Ann", Names(model.DataCollection));
            // unchecked keeps the false rows, not the empty one
            member.Value = false;
            await model.ApplyFilterAsync();
            Assert.Equal("Bob,Dan", Names(model.DataCollection));

            // a saved expression loads back; another operation resets the value
            member.Expression = new OperationExpression { FilterOperation = FilterOperation.Equal, PropertyName = "Member", Value = true };
            Assert.True(member.Value);
            member.Expression = new OperationExpression { FilterOperation = FilterOperation.NotEqual, PropertyName = "Member", Value = true };
            Assert.False(member.Value);
        }

        [Fact]
        public async Task ACustomFilterAppliesTheExpressionItIsGiven()
        {
            var model = new DataFilterModel { AutoGenerateFilters = false, ItemSources = People() };
            var custom = new CustomFilter();
            model.Filters.Add(custom);
            Assert.False(custom.IsApplied);
            // it names no property of its own: its expression does
            custom.Expression = new OperationExpression { FilterOperation = FilterOperation.GreaterThan, PropertyName = "Age", Value = 30 };
            await model.ApplyFilterAsync();
            Assert.Equal("Ann,Cid", Names(model.DataCollection));
            custom.Reset();
            await model.ApplyFilterAsync();
            Assert.Equal("Ann,Bob,Cid,Dan", Names(model.DataCollection));
        }

        // a date range filter of the program's own, over the model's DateRangeFilterBase
        class JoinedRange : DateRangeFilterBase
        {
            public JoinedRange() : base("Joined") { }
        }

        [Fact]
        public async Task ADateRangesMinimumWithATimeOfDayKeepsItsWholeFirstDay()
        {
            var model = new DataFilterModel { AutoGenerateFilters = false, ItemSources = People() };
            var joined = new JoinedRange();
            model.Filters.Add(joined);
            joined.UpperValue = new DateTime(2021, 12, 31);
            joined.Minimum = new DateTime(2020, 1, 5, 12, 0, 0);
            Assert.Equal(new DateTime(2020, 1, 5), joined.LowerValue);
            await model.ApplyFilterAsync();
            Assert.Equal("Ann,Bob", Names(model.DataCollection));
        }
    }
}
