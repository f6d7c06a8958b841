using System.Linq;
using C1.Xamarin.Forms.Core;
using Xamarin.Forms;
using Xunit;

namespace Core.Tests
{
    public class C1XamarinFormsCoreTests
    {
        public C1XamarinFormsCoreTests()
        {
            XamarinFormsPlatform.PlatformServices.Init();
        }

        [Fact]
        public void CheckBoxOnAPageRaisesCheckedForEachChangeOfItsBoundValue()
        {
            var model = new Model { Value = false };
            var box = new C1CheckBox { IsThreeState = true, BindingContext = model };
            box.SetBinding(C1CheckBox.IsCheckedProperty, nameof(Model.Value), BindingMode.TwoWay);
            var page = new ContentPage { Content = new StackLayout { Children = { box } } };
            int raised = 0;
            box.Checked += (s, e) => raised++;

            model.Value = true;
            box.IsChecked = null;

            Assert.Equal(2, raised);
            Assert.Null(model.Value);
            Assert.Equal(Color.FromRgb(0x00, 0x78, 0xD7), box.Color);
        }

        [Fact]
        public void IconTemplatesMakeTheirIconsWithGeometryAndAreLaidOutInTheirSlot()
        {
            var path = (C1PathIcon)C1IconTemplate.Edit.CreateIcon();
            var star = (C1PolygonIcon)C1IconTemplate.Star5.CreateIcon();
            var layout = new StackLayout { Children = { path, star } };
            var page = new ContentPage { Content = layout };
            XamarinFormsPlatform.PlatformServices.Show(page);
            path.WidthRequest = path.HeightRequest = 24;

            layout.Layout(new Rectangle(0, 0, 100, 200));

            Assert.StartsWith("M1.5117188", path.Data);
            Assert.Equal(5, star.Points.Length);
            Assert.True(star.IsClosed);
            Assert.Equal(24, path.Height);
            Assert.Equal(100, path.Width);
        }

        [Fact]
        public void PointArrayConverterSkipsMalformedPairs()
        {
            var points = C1PointArrayTypeConverter.Parse("0,0 10,5.5 x,1 3");
            Assert.Equal(new[] { new Point(0, 0), new Point(10, 5.5) }, points);
        }

        class Model : BindableObject
        {
            bool? _value;
            public bool? Value { get => _value; set { _value = value; OnPropertyChanged(); } }
        }
    }
}
