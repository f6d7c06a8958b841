using System;
using GrapeCity.Silverlight.License;
using Xunit;

namespace NetFx.Tests
{
    // GrapeCity.Silverlight.License: of two licence records the one that counts more is the one that exists, then
    // the valid one, then the full product; among trials, the one with more days left.
    public class GrapeCitySilverlightLicenseTests
    {
        private static PowerToolsLicense License(bool exist, bool valid, bool full, int daysLeft)
        {
            return new PowerToolsLicense("KEY", exist, valid, full, false, daysLeft, new DateTime(2020, 1, 1), "HOST");
        }

        [Fact]
        public void LicensesCompareByExistenceValidityFullProductThenDaysLeft()
        {
            Assert.True(License(false, false, false, 0).CompareTo(License(true, false, false, 0)) < 0);
            Assert.True(License(true, false, true, 0).CompareTo(License(true, true, false, 1)) < 0);
            Assert.True(License(true, true, false, 30).CompareTo(License(true, true, true, 0)) < 0);
            Assert.True(License(true, true, false, 5).CompareTo(License(true, true, false, 20)) < 0);
            Assert.True(License(true, true, false, 20).CompareTo(null) > 0);
            // two full products, or two missing licences, count the same whatever else they hold
            Assert.Equal(0, License(true, true, true, 3).CompareTo(License(true, true, true, 40)));
            Assert.Equal(0, License(false, true, true, 3).CompareTo(License(false, false, false, 40)));
        }

        [Fact]
        public void OnlyARecordWithNothingSetIsEmpty()
        {
            Assert.True(new PowerToolsLicense(null, false, false, false, false, 0, DateTime.MinValue, "").IsEmpty);
            Assert.False(new PowerToolsLicense(null, false, false, false, true, 0, DateTime.MinValue, "").IsEmpty);
        }
    }
}
