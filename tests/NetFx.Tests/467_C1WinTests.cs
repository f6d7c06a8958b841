using System.ComponentModel;
using C1.Win.BrateTra;
using Xunit;

namespace NetFx.Tests.GridSearch
{
    public class BrateTraSearchPanelTests
    {
        [Fact]
        public void ItsButtonsMeetTheInputLibrarysLicenceCheck()
        {
            // the panel's search and clear buttons are the input library's, whose licence check refuses here;
            // the search it drives (BrateTraBase.ApplySearch) is tested with the grid
            var e = Assert.Throws<LicenseException>(() => new BrateTraSearchPanel());
            Assert.Contains("C1Button", e.Message);
        }
    }
}
