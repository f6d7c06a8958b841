using System;
using System.Threading.Tasks;
using C1.UWP.Core;
using Xunit;

public class C1UWPCoreTests
{
    // The controls' licence check (LicenseManager.Validate through LicenseChecker) verifies the key with
    // LicenseHandler: a key that is no packed runtime licence, such as the random one Key gives when none is set,
    // is refused as invalid (status 1, below the 4 and 5 that allow use).
    [Fact]
    public void LicenceCheckRefusesAKeyThatIsNoRuntimeLicence()
    {
        int days;
        Assert.Equal(1, LicenseHandler.VerifyRuntimeLicense("App", LicenseManager.Key, LicenseManager.ValidProductCodes, out days));
        Assert.Equal(-1, days);
        // Base64 data whose offsets do not unpack is refused the same way.
        Assert.Equal(1, LicenseHandler.VerifyRuntimeLicense("App", Convert.ToBase64String(new byte[40]), "XU", out days));
    }

    // An async event's handlers take deferrals; the raiser waits until every one is completed.
    [Fact]
    public async Task AsyncEventWaitsForItsDeferrals()
    {
        var args = new AsyncEventArgs();
        var first = args.GetDeferral();
        var second = args.GetDeferral();
        var wait = args.WaitDeferralsAsync();
        first.Complete();
        await Task.Delay(20);
        Assert.False(wait.IsCompleted);
        second.Complete();
        await wait.WaitAsync(TimeSpan.FromSeconds(5));
    }

    // A colour packs into the ARGB integer the render engines take as a brush, and back.
    [Fact]
    public void ColourPacksToArgbAndBack()
    {
        var c = Windows.UI.Color.FromArgb(0x80, 0x12, 0x34, 0x56);
        int argb = c.ToArgb();
        Assert.Equal(unchecked((int)0x80123456), argb);
        Assert.Equal(c, argb.FromArgb());
    }
}
