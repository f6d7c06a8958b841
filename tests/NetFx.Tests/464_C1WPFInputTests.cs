using System.Collections.Specialized;
using System.Linq;
using C1.WPF.Input;
using Xunit;

namespace NetFx.Tests
{
    // C1.WPF.Input on Mono: its controls need PresentationFramework, which Mono lacks. The stops slider's stop
    // collection, which the slider lays its thumbs out from and the colour picker's gradient editor reads its
    // gradient stops from, is data logic over C1.DataCollection and runs without it.
    public class C1WPFInputTests
    {
        [Fact]
        public void StopsStayInAscendingOrderAndAreFoundByValue()
        {
            var stops = new StopCollection();
            NotifyCollectionChangedEventArgs added = null;
            stops.CollectionChanged += (s, e) => { if (e.Action == NotifyCollectionChangedAction.Add) added = e; };

            stops.Add(0.75);
            stops.Add(0.25);
            stops.Add(0.5);

            Assert.Equal(new[] { 0.25, 0.5, 0.75 }, stops.Select(s => (double)s).ToArray());
            Assert.Equal(0.5, ((StopValue)added.NewItems[0]).Value);
            Assert.Equal(1, added.NewStartingIndex);
            Assert.Equal(2, stops.IndexOf((StopValue)0.75));

            stops.RemoveAt(0);
            Assert.Equal(new[] { 0.5, 0.75 }, stops.Select(s => s.Value).ToArray());
        }
    }
}
