using System.Collections.Generic;
using FlexGridFirstRow;
using Xunit;

namespace NetFx.Tests
{
    // The program's view model and model (its window does not run on Mono): each reload swaps in a new list.
    public class FlexGridFirstRowTests
    {
        [Fact]
        public void ViewModelReloadsTheListAndEachReloadIsAnnounced()
        {
            var model = new MainModel();
            var vm = new MainViewModel(model);
            Assert.Equal(10, model.InfosList.Count);
            Assert.Equal("Clicked: 1 - 7", model.InfosList[7].Text1);

            var changed = new List<string>();
            model.PropertyChanged += (s, e) => changed.Add(e.PropertyName);
            model.Reload();
            Assert.Equal(new[] { "InfosList" }, changed);
            Assert.Equal("Clicked: 2 - 0", model.InfosList[0].Text1);
        }
    }
}
