using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using C1.DataFilter;
using C1.Win.DataFilter;
using Xunit;

namespace NetFx.Tests
{
    public class DataFilterTests
    {
        // no message loop runs here: a control must not install the Windows Forms context, or the awaited
        // filtering would wait for that loop
        static DataFilterTests() => System.Windows.Forms.WindowsFormsSynchronizationContext.AutoInstall = false;

        public class Person
        {
            public string Name { get; set; }
            public string City { get; set; }
            public int Age { get; set; }
            public bool Member { get; set; }
            public DateTime Joined { get; set; }
        }

        static ObservableCollection<Person> People() => new ObservableCollection<Person>
        {
            new Person { Name = "Ann", City = "Oslo", Age = 31, Member = true, Joined = new DateTime(2020, 1, 5) },
            new Person { Name = "Bob", City = "Rome", Age = 25, Member = false, Joined = new DateTime(2021, 3, 9) },
            new Person { Name = "Cid", City = "Oslo", Age = 47, Member = true, Joined = new DateTime(2019, 7, 1) },
            new Person { Name = "Dan", City = "Lima", Age = 19, Member = false, Joined = new DateTime(2022, 11, 20) },
        };

        // past the licence check, as the designer's and the tests' internal constructor does
        static PriteVel NewFilter() => (PriteVel)Activator.CreateInstance(typeof(PriteVel),
            BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { false }, null);

        static string Names(IEnumerable items) => string.Join(",", items.Cast<Person>().Select(p => p.Name));

        // the data collection filters asynchronously: waits until the items show the expected names, 5 s at most
        // (a read while the background filter rebuilds the view may see it half done, and is taken again)
        static async Task<string> Settled(PriteVel filter, string expected)
        {
            for (int i = 0; i < 100 && TryNames(filter) != expected; i++)
                await Task.Delay(50);
            return Names(filter.FilteredItems);
        }

        static string TryNames(PriteVel filter)
        {
            try { return Names(filter.FilteredItems); }
            catch (ArgumentOutOfRangeException) { return null; }
        }

        [Fact]
        public void PublicConstructorMeetsTheLicenceCheck()
        {
            Assert.Throws<LicenseException>(() => new PriteVel());
            Assert.Throws<LicenseException>(() => new C1FilterEditor());
        }

        [Fact]
        public async Task GeneratesAFilterForEachPropertyAndAppliesTheCheckedValues()
        {
            using (var filter = NewFilter())
            {
                filter.DataSource = People();
                Assert.Equal(new[] { "Name:ChecklistFilter", "City:ChecklistFilter", "Age:RangeFilter", "Member:BoolFilter", "Joined:DateRangeFilter" },
                    filter.Filters.Select(f => f.PropertyName + ":" + f.GetType().Name));

                // a Boolean filter applies its value (false) while IgnoreDefault is on: it is removed here
                filter.Filters.Remove(filter.Filters.First(f => f.PropertyName == "Member"));
                var city = (ChecklistFilter)filter.Filters.First(f => f.PropertyName == "City");
                Assert.Equal(new[] { "Oslo", "Rome", "Lima" }, city.Items.Select(i => i.DisplayValue));
                // AutoApply: checking a value with applyFilter filters the source at once
                city.Items.First(i => (string)i.Value == "Oslo").SetSelected(true, true);
                Assert.Equal("Ann,Cid", await Settled(filter, "Ann,Cid"));
            }
        }

        [Fact]
        public async Task FiltersCombineWithAndAndResetRemovesTheFilter()
        {
            using (var filter = NewFilter())
            {
                filter.AutoApply = false;
                var people = People();
                filter.DataSource = people;
                var age = (RangeFilter)filter.Filters.First(f => f.PropertyName == "Age");
                age.Maximum = 100;
                age.UpperValue = 100;
                Assert.False(age.IsApplied);
                age.SetLowerValue(20, false);
                age.SetUpperValue(40, false);
                var member = (BoolFilter)filter.Filters.First(f => f.PropertyName == "Member");
                member.SetValue(true, false);
                await filter.ApplyFilterAsync();
                Assert.Equal("Ann", Names(filter.FilteredItems));

                // reset filters let every item through (a Boolean one takes no part once it no longer ignores its
                // default; a date range spans all dates)
                member.IgnoreDefault = false;
                foreach (var f in filter.Filters)
                    f.Reset();
                Assert.DoesNotContain(filter.Filters, f => f.IsApplied && !(f is DateRangeFilter));
                await filter.ApplyFilterAsync();
                Assert.Equal("Ann,Bob,Cid,Dan", Names(filter.FilteredItems));
            }
        }

        [Fact]
        public async Task RangeBoundsStayWithinTheLimitsAndDateRangesKeepWholeDays()
        {
            using (var filter = NewFilter())
            {
                filter.AutoApply = false;
                filter.DataSource = People();
                var age = (RangeFilter)filter.Filters.First(f => f.PropertyName == "Age");
                age.Maximum = 50;
                age.SetUpperValue(80, false);
                Assert.Equal(50, age.UpperValue);
                age.SetLowerValue(60, false);
                Assert.Equal(50, age.LowerValue);

                var joined = (DateRangeFilter)filter.Filters.First(f => f.PropertyName == "Joined");
                joined.SetLowerValue(new DateTime(2020, 1, 1, 15, 30, 0), false);
                joined.SetUpperValue(new DateTime(2021, 12, 31), false);
                age.Reset();
                // the Boolean filter applies its value false: members are left out
                await filter.ApplyFilterAsync();
                Assert.Equal("Bob", Names(filter.FilteredItems));
            }
        }

        [Fact]
        public async Task ACancelledFilterChangeLeavesTheItemsAndASingleChecklistKeepsOneValue()
        {
            using (var filter = NewFilter())
            {
                filter.AutoApply = false;
                filter.DataSource = People();
                var name = (ChecklistFilter)filter.Filters.First(f => f.PropertyName == "Name");
                name.SelectionMode = SelectionMode.Single;
                name.Items[0].Selected = true;
                name.Items[1].Selected = true;
                Assert.Equal(new[] { "Bob" }, name.SelectedItems.Select(i => i.DisplayValue));

                filter.FilterChanging += (s, e) => e.Cancel = true;
                await filter.ApplyFilterAsync();
                Assert.Equal("Ann,Bob,Cid,Dan", Names(filter.FilteredItems));
            }
        }

        // a date pattern with the day and no year: 31 January moved to February finds no year ahead where the 31st
        // fits, so the day is clamped to this February's last day
        [Fact]
        public void MovingTheMonthOfThe31stToFebruaryClampsTheDayToThatFebruary()
        {
            var context = new global::DateContext { DayInPattern = true, YearInPattern = false };
            context.SetDate(new DateTime(2025, 1, 31));
            var month = new global::MonthSegment(true, false, false) { Context = context };
            month.Activate();
            month.Increment();
            month.Commit(true);
            Assert.Equal(new DateTime(2025, 2, 28), context.CurrentDate);
        }

        [Fact]
        public void ASumSummaryAddsUpAnIntegerProperty()
        {
            using (var filter = NewFilter())
            {
                filter.DataSource = People();
                var city = (ChecklistFilter)filter.Filters.First(f => f.PropertyName == "City");
                city.FilterSummary.PropertyName = "Age";
                city.FilterSummary.AggregateType = C1.DataCollection.AggregateType.Sum;
                Assert.Equal(new object[] { 78.0, 25.0, 19.0 }, city.Items.Select(i => i.Tag));
            }
        }

        [Fact]
        public void AutoGenerationCanBeCancelledPerProperty()
        {
            using (var filter = NewFilter())
            {
                filter.FilterAutoGenerating += (s, e) => e.Cancel = e.Property.Name != "Age";
                filter.DataSource = People();
                Assert.Equal(new[] { "Age" }, filter.Filters.Select(f => f.PropertyName));
            }
        }

        public class Address
        {
            public string City { get; set; }
        }

        public class Customer
        {
            public string Name { get; set; }
            public int Age { get; set; }
            public Address Home { get; set; }
        }

        [Fact]
        public async Task TheFilterEditorsConditionsFilterItsSource()
        {
            // past the licence check, as the internal constructor makes it
            using (var editor = (C1FilterEditor)Activator.CreateInstance(typeof(C1FilterEditor),
                BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { false }, null))
            using (var controller = new FilterController())
            {
                editor.DataSource = People();
                // Age < 20 Or City = Rome, in a group under the And root; an unfinished condition (no property) drops out
                var group = new FilterGroup { NodeType = C1.DataCollection.FilterCombination.Or };
                group.Filters.Add(new FilterCondition { PropertyName = "Age", FilterOperation = C1.DataCollection.FilterOperation.LessThan, Value = 20 });
                group.Filters.Add(new FilterCondition { PropertyName = "City", FilterOperation = C1.DataCollection.FilterOperation.Equal, Value = "Rome" });
                controller.RootFilter.Filters.Add(group);
                controller.RootFilter.Filters.Add(new FilterCondition());
                editor.Expression = controller.RootFilter.ToExpression();
                await editor.ApplyFilterAsync();
                Assert.Equal("Bob,Dan", Names(editor.FilteredItems));

                // the tree round-trips through the expression
                var saved = (C1.DataFilter.CombinationExpression)editor.Expression;
                var or = Assert.IsType<C1.DataFilter.CombinationExpression>(Assert.Single(saved.Expressions, e => e is C1.DataFilter.CombinationExpression));
                Assert.Equal(C1.DataCollection.FilterCombination.Or, or.FilterCombination);
                Assert.Equal(2, or.Expressions.Count);

                // an empty tree removes the filter; a cancelled change keeps it
                editor.Expression = null;
                editor.FilterChanging += (s, e) => e.Cancel = true;
                await editor.ApplyFilterAsync();
                Assert.Equal("Bob,Dan", Names(editor.FilteredItems));
            }
        }

        [Fact]
        public void TheFilterEditorListsThePropertiesAndTheirNestedOnes()
        {
            using (var editor = new FilterController { EnableNestedProperties = true })
            {
                editor.DataSource = new[] { new Customer { Name = "Ann", Home = new Address { City = "Oslo" } } };
                editor.ListingProperty2 += (s, e) =>
                {
                    e.Cancel = e.Property.Name == "Age";
                    if (e.Property.Name == "City")
                        e.Name = string.Join(">", e.ParentProperties.Select(p => p.Name)) + ">" + e.Name;
                };
                var properties = editor.GetListingProperties().ToList();
                Assert.Equal(new[] { "Name", "Home" }, properties.Select(p => p.PropertyName));
                var city = Assert.Single(properties[1].NestedProperties);
                Assert.Equal("Home.City", city.PropertyName);
                Assert.Equal("Home>City", city.DisplayName);
                Assert.Same(properties[1], city.Parent);
            }
        }

        public class Link
        {
            public string Name { get; set; }
            public Link Prev { get; set; }
            public Link Next { get; set; }
        }

        [Fact]
        public void NestedPropertiesEndWhereTwoPropertiesReferEachOther()
        {
            using (var editor = new FilterController { EnableNestedProperties = true })
            {
                editor.DataSource = new[] { new Link { Name = "a" } };
                var prev = editor.GetListingProperties().Single(p => p.PropertyName == "Prev");
                Assert.Equal(new[] { "Prev.Name", "Prev.Next" }, prev.NestedProperties.Select(p => p.PropertyName));
                var next = prev.NestedProperties.Single(p => p.PropertyName == "Prev.Next");
                Assert.Equal(new[] { "Prev.Next.Name" }, next.NestedProperties.Select(p => p.PropertyName));
            }
        }

        // the view's rows, one a filter, each with the filter's panel
        static FilterColumn2[] Rows(PriteVel filter) =>
            ((C1.Framework.Element)filter.View.Children[1]).Children.Cast<FilterColumn2>().ToArray();

        [Fact]
        public void AHeaderShowsTheTooltipTextTheHandlerSets()
        {
            using (var filter = NewFilter())
            {
                filter.DataSource = People();
                filter.Filters.First(f => f.PropertyName == "City").ToolTip = "Town";
                filter.View.TooltipShowing += (s, e) => e.ToolTip = e.ToolTip + " of birth";
                var header = Rows(filter).First(r => r.Filter.PropertyName == "City").Header;
                Assert.Equal("Town of birth", header.ToolTipText);
            }
        }

        [Fact]
        public async Task EachGeneratedFilterGetsItsPanelAndACheckedListItemFiltersTheList()
        {
            using (var filter = NewFilter())
            {
                filter.DataSource = People();
                Assert.Equal(new[] { "Name:ChecklistFilterPanel", "City:ChecklistFilterPanel", "Age:RangeFilterPanel", "Member:BoolFilterElement", "Joined:DateRangeFilterPanel" },
                    Rows(filter).Select(r => r.Filter.PropertyName + ":" + r.Editor.GetType().Name));

                // a filter removed from the collection loses its row
                filter.Filters.Remove(filter.Filters.First(f => f.PropertyName == "Member"));
                Assert.Equal(4, filter.View.ColumnCount);

                // the City panel lists the values; checking one in the panel selects it in the filter and filters the list
                var panel = (ChecklistFilterPanel)Rows(filter).First(r => r.Filter.PropertyName == "City").Editor;
                var items = panel.GetVisibleElements().OfType<SelectAllElement>().Where(e => e.Item != null).ToList();
                Assert.Equal(new[] { "Oslo", "Rome", "Lima" }, items.Select(e => e._displayValue));
                items.First(e => e._displayValue == "Oslo").Checked = true;
                Assert.True(((ChecklistFilter)filter.Filters.First(f => f.PropertyName == "City")).Items.First(i => (string)i.Value == "Oslo").Selected);
                Assert.Equal("Ann,Cid", await Settled(filter, "Ann,Cid"));
            }
        }

        [Fact]
        public async Task ARangePanelsEditedValueNarrowsTheFilterAndTheList()
        {
            using (var filter = NewFilter())
            {
                filter.DataSource = People();
                filter.Filters.Remove(filter.Filters.First(f => f.PropertyName == "Member"));
                var age = (RangeFilter)filter.Filters.First(f => f.PropertyName == "Age");
                var panel = (RangeFilterPanel)Rows(filter).First(r => r.Filter == age).Editor;
                var editors = panel.GetVisibleElements()
                    .Select(e => (NumericSpinner)e.GetParentOfType(typeof(NumericSpinner))).ToList();
                // the panel follows the filter's bounds and values
                age.Maximum = 100;
                age.UpperValue = 100;
                Assert.Equal(new[] { age.LowerValue, 100 }, editors.Select(e => e.Value));

                // an editor's value goes through the slider to the filter, which filters the list
                editors[0].Value = 30;
                Assert.Equal(30, age.LowerValue);
                Assert.Equal("Ann,Cid", await Settled(filter, "Ann,Cid"));
                editors[1].Value = 40;
                Assert.Equal(40, age.UpperValue);
                Assert.Equal("Ann", await Settled(filter, "Ann"));

                // a lower value beyond the upper one is clamped by the slider before it reaches the filter
                editors[0].Value = 90;
                Assert.Equal(40, age.LowerValue);
                Assert.Equal(40, editors[0].Value);
            }
        }
    
        [Fact]
        public async Task ADateRangePanelsPickedDateNarrowsTheFilterToWholeDays()
        {
            using (var filter = NewFilter())
            {
                filter.DataSource = People();
                filter.Filters.Remove(filter.Filters.First(f => f.PropertyName == "Member"));
                var joined = (DateRangeFilter)filter.Filters.First(f => f.PropertyName == "Joined");
                var panel = (DateRangeFilterPanel)Rows(filter).First(r => r.Filter == joined).Editor;
                joined.Minimum = new DateTime(2019, 1, 1);
                joined.Maximum = new DateTime(2023, 1, 1);
                joined.UpperValue = joined.Maximum;
                var pickers = panel.GetVisibleElements()
                    .Select(e => (DatePickerElementBase)e.GetParentOfType(typeof(DatePickerElementBase))).ToList();
                Assert.Equal(new[] { joined.LowerValue, joined.Maximum }, pickers.Select(p => p.SelectedDate));

                // a picked date goes through the day slider to the filter: whole days from the minimum
                pickers[0].SelectedDate = new DateTime(2020, 6, 1, 15, 30, 0);
                Assert.Equal(new DateTime(2020, 6, 1), joined.LowerValue);
                Assert.Equal("Bob,Dan", await Settled(filter, "Bob,Dan"));
            }
        }

        // The filter editor's tree (FilterTreeView) and its property drop-down are C1TreeViews created with the
        // suite's runtime key, which the tree view's licence check refuses here: neither can be built.
        [Fact]
        public void TheFilterTreeAndItsPropertyListAreRefusedByTheTreeViewsLicenceCheck()
        {
            using (var controller = new FilterController())
            using (var host = new System.Windows.Forms.Control())
            {
                var themes = new FilterEditorThemeProvider(host);
                Assert.Throws<LicenseException>(() => new FilterTreeView(controller, themes));
                Assert.Throws<LicenseException>(() => new PropertyPickerElement());
            }
        }

        // A group node's panel of the filter tree: it shows the group's combination, and choosing Or in its list
        // makes the group, and so the filter, an Or.
        [Fact]
        public async Task ChoosingOrInAGroupsPanelChangesTheFilter()
        {
            using (var controller = new FilterController())
            {
                controller.DataSource = People();
                controller.RootFilter.Filters.Add(new FilterCondition { PropertyName = "Age", FilterOperation = C1.DataCollection.FilterOperation.LessThan, Value = 20 });
                controller.RootFilter.Filters.Add(new FilterCondition { PropertyName = "City", FilterOperation = C1.DataCollection.FilterOperation.Equal, Value = "Rome" });
                var panel = new CombinationNodePanel();
                panel.SetFilterGroup(controller.RootFilter);
                var selectors = panel.Children.Cast<object>().OfType<OperationSelector>().ToArray();
                Assert.Equal(2, selectors.Length);
                Assert.Equal("And", selectors[0].SelectedItem.Value);

                await controller.ApplyFilterAsync();
                Assert.Equal("", Names(controller.Items));
                selectors[0].SelectedItem = new LocalizedItem { Value = "Or", Text = "Or" };
                Assert.Equal(C1.DataCollection.FilterCombination.Or, controller.RootFilter.NodeType);
                await controller.ApplyFilterAsync();
                Assert.Equal("Bob,Dan", Names(controller.Items));

                // the add list: what is chosen there is the kind of node the presenter adds
                bool added = false;
                panel.ItemAdded += (s, e) => added = true;
                selectors[1].SelectedItem = new LocalizedItem { Value = "Combination" };
                Assert.True(added);
                Assert.Equal(C1.Win.DataFilter.Model.NodeType.Combination, panel.GetNewExpressionType());
            }
        }

        // The value editors of a condition node: a Boolean and a date; what is not of their type reads as false or today.
        [Fact]
        public void AConditionsValueEditorsTakeTheirTypeAndTellOfAChange()
        {
            IValueEditor boolean = new BooleanValueEditor();
            int changes = 0;
            boolean.ValueChanged += (s, e) => changes++;
            boolean.Value = true;
            Assert.Equal(true, boolean.Value);
            Assert.Equal(1, changes);
            boolean.Value = "yes";
            Assert.Equal(false, boolean.Value);

            IValueEditor date = new DateValueEditor();
            date.Value = new DateTime(2021, 3, 9);
            Assert.Equal(new DateTime(2021, 3, 9), date.Value);
            date.Value = 5;
            Assert.Equal(DateTime.Today, ((DateTime)date.Value).Date);
        }

    }
}
