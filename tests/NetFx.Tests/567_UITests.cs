using UI;
using Xunit;

namespace NetFx.Tests
{
    // The program's view model (its window does not run on Mono): one order of six numbered items.
    public class UITests
    {
        [Fact]
        public void ViewModelHoldsOneOrderOfSixItemsAndAnnouncesANewList()
        {
            var vm = new MainWindowViewModel();
            var order = Assert.Single(vm.Order);
            Assert.Equal(new[] { "Item0", "Item1", "Item2", "Item3", "Item4", "Item5" }, order.ItemList.ConvertAll(i => i.Name));

            string changed = null;
            vm.PropertyChanged += (s, e) => changed = e.PropertyName;
            vm.Order = new System.Collections.Generic.List<Order>();
            Assert.Equal("Order", changed);
        }
    }
}
