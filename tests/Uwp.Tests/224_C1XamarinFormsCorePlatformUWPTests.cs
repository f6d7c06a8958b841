using C1.Xamarin.Forms.Core.Platform.UWP;
using Windows.UI.Xaml;
using Xunit;
using XD = Xamarin.Forms;

// The Forms core's UWP renderers: the conversions of Forms values to the UWP core's, which run without the Windows
// runtime (enums and XAML value types); the renderers themselves make XAML panels, which do not run on Linux.
public class C1XamarinFormsCorePlatformUWPTests
{
    [Fact]
    public void LayoutAlignmentsBecomeXamlAlignments()
    {
        Assert.Equal(VerticalAlignment.Bottom, XD.LayoutAlignment.End.ToNativeVertical());
        Assert.Equal(VerticalAlignment.Stretch, XD.LayoutOptions.FillAndExpand.ToNativeVertical());
        Assert.Equal(HorizontalAlignment.Center, XD.LayoutOptions.Center.ToNativeHorizontal());
        // Start and an unknown value sit at the start
        Assert.Equal(HorizontalAlignment.Left, ((XD.LayoutAlignment)42).ToNativeHorizontal());
    }

    [Fact]
    public void ThicknessKeepsEachSide()
    {
        var native = new XD.Thickness(1, 2, 3, 4).ToNative();
        Assert.Equal(1, native.Left);
        Assert.Equal(2, native.Top);
        Assert.Equal(3, native.Right);
        Assert.Equal(4, native.Bottom);
        Assert.Equal(new XD.Thickness(1, 2, 3, 4), native.FromNative());
    }

    [Fact]
    public void LineBreaksWrapByWordsOrTruncateTheTailAndPointersKeepTheirKind()
    {
        Assert.Equal(C1.UWP.Core.LineBreakModeEx.WordWrap, XD.LineBreakMode.CharacterWrap.ToNative());
        Assert.Equal(C1.UWP.Core.LineBreakModeEx.TailTruncation, XD.LineBreakMode.MiddleTruncation.ToNative());
        Assert.Equal(C1.UWP.Core.LineBreakModeEx.NoWrap, XD.LineBreakMode.NoWrap.ToNative());
        Assert.Equal(C1.Xamarin.Forms.Core.C1PointerDeviceType.Touch, C1.UWP.Core.C1PointerDeviceType.Touch.FromNative());
        Assert.Equal(C1.Xamarin.Forms.Core.C1PointerDeviceType.Pen, ((C1.UWP.Core.C1PointerDeviceType)42).FromNative());
    }

    [Fact]
    public void NoViewGivesNoNativeElement()
    {
        Assert.Null(XView.ToNative(null));
    }
}
