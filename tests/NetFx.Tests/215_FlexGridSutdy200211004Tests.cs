using FlexGridSutdy200211004;
using Xunit;

namespace NetFx.Tests
{
    // The program's main view model (its window does not run on Mono): the command fills the model's rows.
    public class FlexGridSutdy200211004Tests
    {
        [Fact]
        public void ShowGridCommandFillsTheModelAndDisposeEndsTheSubscription()
        {
            var vm = new MainViewModel(new MainModel());
            vm.ButtonShowGrid.Execute();
            var rows = vm.Model.ItemList;
            Assert.Equal(100000, rows.Count);
            Assert.Equal(6, rows[3].Order);
            Assert.EndsWith("30", rows[3].Title);

            vm.Dispose();
            vm.Model.ItemList = null;
            vm.ButtonShowGrid.Execute();
            Assert.Null(vm.Model.ItemList);
        }

        [Fact]
        public void ShowGridFillsTheCollectionTheViewAlreadyHolds()
        {
            // A binding reads ItemList once, before the command runs, and keeps that collection.
            var vm = new MainViewModel(new MainModel());
            var bound = vm.Model.ItemList;
            vm.ButtonShowGrid.Execute();
            vm.ButtonShowGrid.Execute();
            Assert.Same(bound, vm.Model.ItemList);
            Assert.Equal(100000, bound.Count);
        }
    }
}
