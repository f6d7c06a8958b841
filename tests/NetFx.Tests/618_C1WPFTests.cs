using System.Globalization;
using System.Linq;
using System.Windows;
using C1.WPF;
using Xunit;

namespace NetFx.Tests
{
    // C1.WPF.4 on Mono: its controls need PresentationFramework, which Mono lacks (FileNotFoundException); the
    // ordered set that the selections (tree view, menus) keep their indexes in, the property path selectors and the
    // point list converter run without it.
    public class C1WPFTests
    {
        [Fact]
        public void OrderedSetJoinsTouchingRangesAndSplitsOnRemove()
        {
            var set = new C1OrderedSet();
            set.AddRange(1, 3);
            set.Add(5);
            set.Add(4);
            set.AddRange(9, 7);
            Assert.Equal(new[] { 1, 2, 3, 4, 5, 7, 8, 9 }, set.ToArray());
            Assert.Equal(8, set.Count);
            Assert.Equal(7, set[5]);

            Assert.True(set.Remove(3));
            Assert.True(set.RemoveRange(8, 20));
            Assert.Equal(new[] { 1, 2, 4, 5, 7 }, set.ToArray());
            Assert.Contains(4, set);
            Assert.DoesNotContain(3, set);
            Assert.Equal("[1,2,4,5,7]", set.ToString());
        }

        public class Node
        {
            public Node Next { get; set; }
            public string Name { get; set; }
        }

        // The selectors that read a property path: a null link part-way yields the default value, and the
        // untyped overload returns the type it is asked for.
        [Fact]
        public void PropertyPathSelectorsGuardNullLinksAndReturnTheAskedType()
        {
            var item = new Node { Name = "a" };
            Assert.Null(C1PropertyPathHelper.CreateSelector<Node, string>("Next.Name")(item));
            Assert.Null(C1PropertyPathHelper.CreateSelector<string>(typeof(Node), "Next.Name")(item));
            item.Next = new Node { Name = "b" };
            Assert.Equal("b", C1PropertyPathHelper.CreateSelector<string>(typeof(Node), "Next.Name")(item));
        }

        // Point lists in XAML use '.' for decimals whatever the user's culture.
        [Fact]
        public void PointArrayConverterReadsDecimalsUnderACommaCulture()
        {
            var culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                var points = (Point[])new PointArrayTypeConverter().ConvertFrom(null, CultureInfo.InvariantCulture, "1.5 2 0.25 3");
                Assert.Equal(new[] { new Point(1.5, 2), new Point(0.25, 3) }, points);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }
    }
}
