using System.Linq;
using C1.iOS.Grid;
using Xunit;

namespace Core.Tests
{
    public class C1iOSGridTests
    {
        class Entry : GridRowCol { }

        // The grid's rows and columns find their position through Index: it must follow every insert, move,
        // removal and replacement, and be -1 for an entry that left the list.
        [Fact]
        public void RowColCollectionKeepsEachIndexAtItsPosition()
        {
            var list = new GridRowColCollection<Entry>();
            for (var i = 0; i < 6; i++)
                list.Add(new Entry());
            var inserted = new Entry();
            list.Insert(1, inserted);
            list.Move(2, 5);
            list.Move(5, 2);
            var removed = list[3];
            list.RemoveAt(3);
            var replaced = list[0];
            list[0] = new Entry();

            Assert.Equal(Enumerable.Range(0, list.Count), list.Select(e => e.Index));
            Assert.Equal(1, inserted.Index);
            Assert.Equal(-1, removed.Index);
            Assert.Equal(-1, replaced.Index);

            var first = list[0];
            list.Clear();
            Assert.Equal(-1, first.Index);
        }
    }
}
