using System.Linq;
using C1.iOS.Core;
using CoreGraphics;
using UIKit;
using Xunit;

namespace Core.Tests
{
    public class C1iOSCoreTests
    {
        [Fact]
        public void BorderDrawsEachBandOfItsThicknessInItsColor()
        {
            var border = new C1Border
            {
                BorderThickness = new UIEdgeInsets(2, 1, 4, 3),
                Padding = new UIEdgeInsets(5, 5, 5, 5),
                BorderColor = UIColor.Red,
                Frame = new CGRect(0, 0, 100, 50),
            };
            var ctx = new CGContext();

            border.Render(ctx);

            var bands = ctx.Find("FillRect").Select(o => (CGRect)o.Args[0]).ToArray();
            Assert.Equal(new[] { new CGRect(0, 0, 1, 50), new CGRect(0, 0, 100, 2), new CGRect(97, 0, 3, 50), new CGRect(0, 46, 100, 4) }, bands);
            Assert.Equal(UIColor.Red.CGColor, ctx.FillColor);
        }

        [Fact]
        public void ToggleButtonFlipsOnTapRaisesCheckedAndShowsTheTextOfItsState()
        {
            var button = new C1ToggleButton { CheckedText = "On", UncheckedText = "Off", Frame = new CGRect(0, 0, 80, 30) };
            var raised = 0;
            button.Checked += (s, e) => raised++;
            var tap = button.GestureRecognizers.OfType<UITapGestureRecognizer>().First(r => (ulong)r.NumberOfTapsRequired == 1);

            tap.Fire(UIGestureRecognizerState.Ended, new CGPoint(10, 10));

            Assert.False(button.IsChecked);
            Assert.Equal(1, raised);
            Assert.Equal("Off", Assert.IsType<UILabel>(Assert.Single(button.Subviews)).Text);
            tap.Fire(UIGestureRecognizerState.Ended, new CGPoint(10, 10));
            Assert.True(button.IsChecked);
            Assert.Equal("On", ((UILabel)button.Subviews.Single()).Text);
        }

        [Fact]
        public void ABoldItalicFontKeepsBothTraits()
        {
            var font = C1Font.Create(14, null, true, true);

            Assert.True(font.IsBold);
            Assert.True(font.IsItalic);
        }

        [Fact]
        public void ATextFieldWithNoSelectionOffersEnterUpAndDown()
        {
            Assert.Equal(3, new C1TextField().KeyCommands.Length);
        }
    }
}
