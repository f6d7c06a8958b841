using System.ComponentModel;
using WpfApp1;
using Xunit;

namespace NetFx.Tests
{
    // The program's view model (its window and FlexGrids do not run on Mono): each Search fills its list anew.
    public class WpfApp1Tests
    {
        [Fact]
        public void SearchReplacesTheRecordsAndTheTimeIsAnnounced()
        {
            var vm = new ViewModel();
            vm.search1();
            vm.search1();
            Assert.Equal(100000, vm.binding_itemssource1.Count);
            Assert.Equal("100000", vm.binding_itemssource1[99999].fields10);
            Assert.Empty(vm.binding_itemssource2);

            string changed = null;
            ((INotifyPropertyChanged)vm).PropertyChanged += (s, e) => changed = e.PropertyName;
            vm.binding_time2 = "00:00:01";
            Assert.Equal("binding_time2", changed);
        }
    }
}
