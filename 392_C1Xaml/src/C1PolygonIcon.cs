// Written from its callers (the FlexGrid's glyphs and C1IconTemplate's triangles) after the WPF core's C1PolygonIcon
// (507_C1WPFCore): no C1.Xaml part holds it. Its template is a Polygon filled with the icon's Foreground.
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Markup;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Shapes;

namespace C1.Xaml
{
    /// <summary>
    /// An icon that draws a polygon, given by its points in a box of its own units, stretched to the icon's size.
    /// </summary>
    public class C1PolygonIcon : C1Icon
    {
        const string TemplateXaml =
            "<ControlTemplate xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\">" +
            "<Polygon x:Name=\"Polygon\" xmlns:x=\"http://schemas.microsoft.com/winfx/2006/xaml\" Stretch=\"Uniform\" " +
            "Fill=\"{TemplateBinding Foreground}\"/></ControlTemplate>";

        Polygon _polygon;

        /// <summary>Identifies the <see cref="Points"/> dependency property.</summary>
        public static readonly DependencyProperty PointsProperty =
            DependencyProperty.Register("Points", typeof(Point[]), typeof(C1PolygonIcon),
                new PropertyMetadata(null, (d, e) => ((C1PolygonIcon)d).UpdatePolygon()));

        /// <summary>Creates an icon with no points.</summary>
        public C1PolygonIcon()
        {
            Template = (ControlTemplate)XamlReader.Load(TemplateXaml);
        }

        /// <summary>Gets or sets the polygon's corners.</summary>
        public Point[] Points
        {
            get { return (Point[])GetValue(PointsProperty); }
            set { SetValue(PointsProperty, value); }
        }

        /// <summary>Finds the template's polygon and gives it the points.</summary>
        protected override void InitializeUI()
        {
            _polygon = GetTemplateChild("Polygon") as Polygon;
            UpdatePolygon();
        }

        void UpdatePolygon()
        {
            if (_polygon == null)
            {
                return;
            }
            var points = new PointCollection();
            if (Points != null)
            {
                foreach (var p in Points)
                {
                    points.Add(p);
                }
            }
            _polygon.Points = points;
        }
    }
}
