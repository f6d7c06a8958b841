using System;
using C1.WPF.FlexGrid;
using Xunit;

namespace NetFx.Tests
{
    // C1.WPF.FlexGrid on Mono: the column filter's conditions and value lists are data logic and run here.
    public class C1WPFFlexGridTests
    {
        [Fact]
        public void ConditionFilterJoinsItsTwoConditions()
        {
            var f = new ConditionFilter(typeof(int));
            Assert.False(f.IsActive);
            Assert.True(f.Apply(1));
            f.Condition1.Operator = ConditionOperator.IsGreaterThanOrEqualTo;
            f.Condition1.Parameter = 10;
            f.Condition2.Operator = ConditionOperator.IsLessThan;
            f.Condition2.Parameter = 20.0; // another numeric type: compared as decimals
            Assert.True(f.Apply(10));
            Assert.True(f.Apply(19));
            Assert.False(f.Apply(20));
            Assert.False(f.Apply(9));
            f.AndConditions = false;
            Assert.True(f.Apply(25));
            f.Clear();
            Assert.False(f.IsActive);
            Assert.True(f.Apply(-1));
        }

        [Fact]
        public void WithOnlyOneConditionSetItAloneDecidesUnderEitherJoin()
        {
            var f = new ConditionFilter(typeof(int));
            f.Condition1.Operator = ConditionOperator.IsGreaterThan;
            f.Condition1.Parameter = 10;
            f.AndConditions = false;
            Assert.False(f.Apply(5));
            Assert.True(f.Apply(15));
            f.AndConditions = true;
            Assert.False(f.Apply(5));
            Assert.True(f.Apply(15));
        }

        [Fact]
        public void TextConditionsIgnoreCaseAndNullCountsAsEmpty()
        {
            var f = new ConditionFilter(typeof(string));
            f.Condition1.Operator = ConditionOperator.Contains;
            f.Condition1.Parameter = "LOND";
            Assert.True(f.Apply("London"));
            Assert.False(f.Apply("Paris"));
            Assert.False(f.Apply(null));
            f.Condition1.Operator = ConditionOperator.DoesNotContain;
            Assert.True(f.Apply(null));
            f.Condition1.Operator = ConditionOperator.BeginsWith;
            f.Condition1.Parameter = "par";
            Assert.True(f.Apply("Paris"));
            f.Condition1.Operator = ConditionOperator.Equals;
            f.Condition1.Parameter = "paris";
            Assert.True(f.Apply("PARIS"));
        }

        class Item
        {
            public string Name;
            public override string ToString() { return Name; }
        }

        [Fact]
        public void ValueFilterMatchesListedValuesNullsAndReferenceText()
        {
            var f = new ValueFilter(typeof(int));
            Assert.True(f.Apply(3));
            f.Values = new object[] { 1, 2 };
            Assert.True(f.IsActive);
            Assert.True(f.Apply(2));
            Assert.False(f.Apply(3));
            Assert.False(f.Apply(null));
            f.Values = new object[] { 1, NullValue.Value };
            Assert.True(f.Apply(null));

            // a reference column also matches a value by its text
            var r = new ValueFilter(typeof(Item));
            r.Values = new object[] { "X" };
            Assert.True(r.Apply(new Item { Name = "X" }));
            Assert.False(r.Apply(new Item { Name = "Y" }));
            // a value-type column does not
            f.Values = new object[] { "1" };
            Assert.False(f.Apply(1));
        }
    }
}
