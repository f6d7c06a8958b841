using System;
using Xamarin.Forms;

namespace C1.Xamarin.Forms.Core
{
    /// <summary>
    /// Provides a template that defines the visual appearance of a <see cref="C1Icon"/>.
    /// </summary>
    [ContentProperty("Template")]
    public class C1IconTemplate
    {
        // close path geometry will be shown in the 18x18 grid.
        private const string CLOSE_PATH = "M14.53 4.53l-1.06-1.06L9 7.94 4.53 3.47 3.47 4.53 7.94 9l-4.47 4.47 1.06 1.06L9 10.06l4.47 4.47 1.06-1.06L10.06 9z";
                        
        // edit path geometry will be shown in the 12x12 grid.
        private const string EDIT_PATH = "M1.5117188,9.0410156 L1.03125,10.96875 L2.9589844,10.488281 C2.9199219,10.308594 2.8564453,10.138672 2.7685547,9.9785156 C2.6806641,9.8183594 2.5742188,9.6757813 2.4492188,9.5507813 C2.3242188,9.4257813 2.1816406,9.3193359 2.0214844,9.2314453 C1.861328,9.1435547 1.6914061,9.0800781 1.5117188,9.0410156 z M8.25,2.0332031 L1.9101563,8.3671875 C2.3242188,8.5039063 2.6806641,8.7216797 2.9794922,9.0205078 C3.2783201,9.3193359 3.4960935,9.6757813 3.6328125,10.089844 L9.9667969,3.75 z M10.03125,0.75 C9.8828125,0.75 9.7529297,0.77050781 9.6416016,0.81152344 C9.5302734,0.85253906 9.4267578,0.90820313 9.3310547,0.97851563 C9.2353516,1.0488281 9.1445313,1.1289063 9.0585938,1.21875 C8.9726563,1.3085938 8.8808594,1.4023438 8.7832031,1.5 L10.5,3.2167969 C10.597656,3.1191406 10.691406,3.0273438 10.78125,2.9414063 C10.871094,2.8554688 10.951172,2.7646484 11.021484,2.6689453 C11.091797,2.5732422 11.147461,2.4697266 11.188477,2.3583984 C11.229492,2.2470703 11.25,2.1171875 11.25,1.96875 C11.25,1.8007813 11.217773,1.6435547 11.15332,1.4970703 C11.088867,1.3505859 11.000977,1.2216797 10.889648,1.1103516 C10.77832,0.99902344 10.649414,0.91113281 10.50293,0.84667969 C10.356445,0.78222656 10.199219,0.75 10.03125,0.75 z M10.037109,0 C10.306641,0 10.560547,0.051757813 10.798828,0.15527344 C11.037109,0.25878906 11.245117,0.39941406 11.422852,0.57714844 C11.600586,0.75488281 11.741211,0.96289063 11.844727,1.2011719 C11.948242,1.4394531 12,1.6933594 12,1.9628906 C12,2.2207031 11.951172,2.4707031 11.853516,2.7128906 C11.755859,2.9550781 11.613281,3.1699219 11.425781,3.3574219 L3.7089844,11.074219 L0,12 L0.92578125,8.2910156 L8.6425781,0.57421875 C8.8300781,0.38671875 9.0449219,0.24414063 9.2871094,0.14648438 C9.5292969,0.048828125 9.7792969,0 10.037109,0 z";
                        
        // asterisk path geometry will be shown in the 12x12 grid.
        private const string ASTERISK_PATH = "M5.625,0 L6.375,0 L6.375,5.3496094 L11.009766,2.671875 L11.384766,3.328125 L6.75,6 L11.384766,8.671875 L11.009766,9.328125 L6.375,6.6503906 L6.375,12 L5.625,12 L5.625,6.6503906 L0.99023438,9.328125 L0.61523438,8.671875 L5.25,6 L0.61523438,3.328125 L0.99023438,2.671875 L5.625,5.3496094 z";
                        
        /// <summary>
        /// Arrow paths carry no grid note. Their extent is given by ARROW_UP_VIEWBOX and
        /// ARROW_DOWN_VIEWBOX.
        /// </summary>
        private const string ARROW_UP_PATH = "M6,0.03515625 L11.513672,5.5488281 10.986328,6.0761719 6.375,1.4648438 6.375,13.249968 5.625,13.249968 5.625,1.4648438 1.0136719,6.0761719 0.48632821,5.5488281 z";
                        
        private const string ARROW_DOWN_PATH = "M5.8200994,0.03191798 L5.9252143,11.817633 10.495504,7.1649453 11.027561,7.6876123 5.5629587,13.250737 0,7.7859656 0.52265072,7.2538917 5.1751995,11.824322 5.0700846,0.038607212 z";
                        
        // chevron up path geometry will be shown in the 12.0x6.5+ grid.
        private const string CHEVRON_UP_PATH = "M6,2.4667969 L11.982422,8.4550781 L11.455078,8.9824219 L6,3.5332031 L0.54492182,8.9824219 L0.017578125,8.4550781 z";
                        
        // chevron down path geometry will be shown in the 12.0x6.5+ grid.
        private const string CHEVRON_DOWN_PATH = "M0.63867193,2.7363281 L6,8.0976563 L11.361328,2.7363281 L11.888672,3.2636719 L6,9.1523438 L0.11132813,3.2636719 z";
                        
        // chevron left path geometry will be shown in the 6.5x12.0+ grid.
        private const string CHEVRON_LEFT_PATH = "M8.4550781,0.017578125 L8.9824219,0.54492182 L3.5332031,6 L8.9824219,11.455078 L8.4550781,11.982422 L2.4667969,6 z";
                        
        // chevron right path geometry will be shown in the 6.5x12.0+ grid.
        private const string CHEVRON_RIGHT_PATH = "M3.5449219,0.017578125 L9.5332031,6 L3.5449219,11.982422 L3.0175781,11.455078 L8.4667969,6 L3.0175781,0.54492182 z";
                        
        // triangle path geometry will be shown in the 130x130 grid.
        private const string TRIANGLE_NORTH_PATH = "M15,100 L115,100 L65,15 z";
        /// <summary>
        /// The diagonal triangles use relative lowercase "l" segments, unlike the absolute
        /// coordinates of the four compass triangles above. Moving a diagonal's starting "M" point
        /// therefore shifts the whole triangle.
        /// </summary>
        private const string TRIANGLE_NORTH_EAST_PATH = "M12.59262,47.1967l70.71068,70.71068l24.74873,-95.45942l-95.45941,24.74874z";
        private const string TRIANGLE_EAST_PATH = "M30,15 L115,65 30,115 z";
        private const string TRIANGLE_SOUTH_EAST_PATH = "M83.3033,14.44797l-70.71068,70.71068l95.45942,24.74873l-24.74874,-95.45941z";
        private const string TRIANGLE_SOUTH_PATH = "M15,30 L65,115 L115,30 z";
        private const string TRIANGLE_SOUTH_WEST_PATH = "M120.05203,84.15865l-70.71068,-70.71068l-24.74873,95.45941l95.45941,-24.74873z";
        private const string TRIANGLE_WEST_PATH = "M100,15 L100,115 L15,65 z";
        private const string TRIANGLE_NORTH_WEST_PATH = "M47.34135,117.90738l70.71068,-70.71069l-95.45942,-24.74873l24.74874,95.45941z";
                        
        // triangle path geometry will be shown in the 500x500 grid.
        private const string TRIANGLE_UP_PATH = "M250.58392,118.58291l212.83914,212.83914l-425.68183,-0.00354l212.84269,-212.83561l0,0.00001z";
        /// <summary>
        /// Same 500x500 grid as TRIANGLE_UP_PATH. The four diagonal shapes are right triangles
        /// built from 301-unit legs.
        /// </summary>
        private const string TRIANGLE_RIGHT_UP_PATH = "M401.5,99.505l0,301l-301.00001,-301.00501l301.00001,0.00501z";
        private const string TRIANGLE_RIGHT_PATH = "M379.00174,250.00427l-212.83914,212.83914l0.00354,-425.68183l212.83561,212.84269l-0.00001,0z";
        private const string TRIANGLE_RIGHT_DOWN_PATH = "M401.4975,400.5025l-301,0l301.00501,-301.00001l-0.00501,301.00001z";
        private const string TRIANGLE_DOWN_PATH = "M250.58039,382.42209l-212.83914,-212.83914l425.68183,0.00354l-212.84269,212.83561l0,-0.00001z";
        private const string TRIANGLE_LEFT_DOWN_PATH = "M100.5,400.5l0,-301l301.00001,301.00501l-301.00001,-0.00501z";
        private const string TRIANGLE_LEFT_PATH = "M119.16263,250.00073l212.83914,-212.83914l-0.00354,425.68183l-212.83561,-212.84269l0.00001,0z";
        private const string TRIANGLE_LEFT_UP_PATH = "M100.5025,99.5025l301,0l-301.00501,301.00001l0.00501,-301.00001z";

        /// <summary>
        /// Each box is (x, y, width, height) in the grid units of its path.
        /// </summary>
        private static Rectangle CLOSE_VIEWBOX = new Rectangle(0, 0, 18, 18);
        private static Rectangle EDIT_VIEWBOX = new Rectangle(0d, 0d, 12d, 12d);
        /// <summary>
        /// Starts at x 0.615 with width 10.770, so it spans x 0.615 to 11.385 and the full height 0
        /// to 12.
        /// </summary>
        private static Rectangle ASTERISK_VIEWBOX = new Rectangle(0.6152343153953552, 0d, 10.76953125, 12d);
        /// <summary>
        /// Spans x 0.486 to 11.514 (0.486 + 11.027) and y 0.035 to 13.25. The arrow is taller than
        /// the 12-unit grids.
        /// </summary>
        private static Rectangle ARROW_UP_VIEWBOX = new Rectangle(0.486328214406967, 0.0351562537252903, 11.02734375, 13.2148113250732);
        private static Rectangle ARROW_DOWN_VIEWBOX = new Rectangle(0d, 0.03191797807812691, 11.02756118774414, 13.218819618225098);
        /// <summary>
        /// The height of 6.515625 is the "6.5+" from the chevron grid note. The box spans y 2.467
        /// to 8.982 (2.466796875 + 6.515625).
        /// </summary>
        private static Rectangle CHEVRON_UP_VIEWBOX = new Rectangle(0.0175781268626451, 2.466796875, 11.96484375, 6.515625);
        /// <summary>
        /// Left and right chevrons share one size but start at different x: 2.467 versus 3.018.
        /// Each box must match its own path.
        /// </summary>
        private static Rectangle CHEVRON_LEFT_VIEWBOX = new Rectangle(2.466796875, 0.01757812686264515, 6.515625, 11.96484375);
        private static Rectangle CHEVRON_RIGHT_VIEWBOX = new Rectangle(3.017578125, 0.01757812686264515, 6.515625, 11.96484375);
        /// <summary>
        /// Shared by all eight compass triangles, so they render at one common scale.
        /// </summary>
        private static Rectangle TRIANGLE_VIEWBOX = new Rectangle(0, 0, 130, 130);
        /// <summary>
        /// Shared by the eight TRIANGLE_*_PATH shapes on the 500x500 grid.
        /// </summary>
        private static Rectangle TRIANGLE_RECT_VIEWPORT = new Rectangle(0, 0, 500, 500);

        /// <summary>
        /// Gets the template to create the <see cref="C1Icon"/> that will draw the edit geometry.
        /// </summary>
        public static C1IconTemplate Edit { get; private set; } = new C1IconTemplate(() =>
        {
            // Each call builds a new icon. The template is static, but the icons it yields are
            // never shared. No ViewBox is set here, so the icon keeps the RectEx.Empty default.
            return new C1PathIcon()
            {
                Data = EDIT_PATH
            };
        });

        /// <summary>
        /// Gets the template to create the <see cref="C1Icon"/> that will draw the asterisk geometry.
        /// </summary>
        public static C1IconTemplate Asterisk { get; private set; } = new C1IconTemplate(() =>
        {
            return new C1PathIcon()
            {
                Data = ASTERISK_PATH
            };
        });

        /// <summary>
        /// Gets the template to create the <see cref="C1Icon"/> that will draw the arrow up geometry.
        /// </summary>
        public static C1IconTemplate ArrowUp { get; private set; } = new C1IconTemplate(() =>
        {
            return new C1PathIcon()
            {
                Data = ARROW_UP_PATH
            };
        });

        /// <summary>
        /// Gets the template to create the <see cref="C1Icon"/> that will draw the arrow down geometry.
        /// </summary>
        public static C1IconTemplate ArrowDown { get; private set; } = new C1IconTemplate(() =>
        {
            return new C1PathIcon()
            {
                Data = ARROW_DOWN_PATH
            };
        });

        /// <summary>
        /// Gets the template to create the <see cref="C1Icon"/> that will draw the chevron up geometry.
        /// </summary>
        public static C1IconTemplate ChevronUp { get; private set; } = new C1IconTemplate(() =>
        {
            return new C1PathIcon()
            {
                Data = CHEVRON_UP_PATH
            };
        });

        /// <summary>
        /// Gets the template to create the <see cref="C1Icon"/> that will draw the chevron down geometry.
        /// </summary>
        public static C1IconTemplate ChevronDown { get; private set; } = new C1IconTemplate(() =>
        {
            return new C1PathIcon()
            {
                Data = CHEVRON_DOWN_PATH
            };
        });

        /// <summary>
        /// Gets the template to create the <see cref="C1Icon"/> that will draw the chevron left geometry.
        /// </summary>
        public static C1IconTemplate ChevronLeft { get; private set; } = new C1IconTemplate(() =>
        {
            return new C1PathIcon()
            {
                Data = CHEVRON_LEFT_PATH
            };
        });

        /// <summary>
        /// Gets the template to create the <see cref="C1Icon"/> that will draw the chevron right geometry.
        /// </summary>
        public static C1IconTemplate ChevronRight { get; private set; } = new C1IconTemplate(() =>
        {
            return new C1PathIcon()
            {
                Data = CHEVRON_RIGHT_PATH
            };
        });

        /// <summary>
        /// Gets the template to create the <see cref="C1Icon"/> that will draw the triangle north geometry.
        /// </summary>
        public static C1IconTemplate TriangleNorth { get; private set; } = new C1IconTemplate(() =>
        {
            // ViewBox is assigned along with Data. Without it the triangle would keep the
            // RectEx.Empty default instead of the 130x130 grid its path was drawn for.
            return new C1PathIcon()
            {
                Data = TRIANGLE_NORTH_PATH,
                ViewBox = TRIANGLE_VIEWBOX
            };
        });

        /// <summary>
        /// Gets the template to create the <see cref="C1Icon"/> that will draw the triangle north east geometry.
        /// </summary>
        public static C1IconTemplate TriangleNorthEast { get; private set; } = new C1IconTemplate(() =>
        {
            return new C1PathIcon()
            {
                Data = TRIANGLE_NORTH_EAST_PATH,
                ViewBox = TRIANGLE_VIEWBOX
            };
        });

        /// <summary>
        /// Gets the template to create the <see cref="C1Icon"/> that will draw the triangle east geometry.
        /// </summary>
        public static C1IconTemplate TriangleEast { get; private set; } = new C1IconTemplate(() =>
        {
            return new C1PathIcon()
            {
                Data = TRIANGLE_EAST_PATH,
                ViewBox = TRIANGLE_VIEWBOX
            };
        });

        /// <summary>
        /// Gets the template to create the <see cref="C1Icon"/> that will draw the triangle south east geometry.
        /// </summary>
        public static C1IconTemplate TriangleSouthEast { get; private set; } = new C1IconTemplate(() =>
        {
            return new C1PathIcon()
            {
                Data = TRIANGLE_SOUTH_EAST_PATH,
                ViewBox = TRIANGLE_VIEWBOX
            };
        });

        /// <summary>
        /// Gets the template to create the <see cref="C1Icon"/> that will draw the triangle south geometry.
        /// </summary>
        public static C1IconTemplate TriangleSouth { get; private set; } = new C1IconTemplate(() =>
        {
            return new C1PathIcon()
            {
                Data = TRIANGLE_SOUTH_PATH,
                ViewBox = TRIANGLE_VIEWBOX
            };
        });

        /// <summary>
        /// Gets the template to create the <see cref="C1Icon"/> that will draw the triangle south west geometry.
        /// </summary>
        public static C1IconTemplate TriangleSouthWest { get; private set; } = new C1IconTemplate(() =>
        {
            return new C1PathIcon()
            {
                Data = TRIANGLE_SOUTH_WEST_PATH,
                ViewBox = TRIANGLE_VIEWBOX
            };
        });

        /// <summary>
        /// Gets the template to create the <see cref="C1Icon"/> that will draw the triangle west geometry.
        /// </summary>
        public static C1IconTemplate TriangleWest { get; private set; } = new C1IconTemplate(() =>
        {
            return new C1PathIcon()
            {
                Data = TRIANGLE_WEST_PATH,
                ViewBox = TRIANGLE_VIEWBOX
            };
        });

        /// <summary>
        /// Gets the template to create the <see cref="C1Icon"/> that will draw the triangle north west geometry.
        /// </summary>
        public static C1IconTemplate TriangleNorthWest { get; private set; } = new C1IconTemplate(() =>
        {
            return new C1PathIcon()
            {
                Data = TRIANGLE_NORTH_WEST_PATH,
                ViewBox = TRIANGLE_VIEWBOX
            };
        });


        /// <summary>
        /// Gets the template to create the <see cref="C1Icon"/> that will draw the triangle up geometry.
        /// </summary>
        public static C1IconTemplate TriangleUp { get; private set; } = new C1IconTemplate(() =>
        {
            // These triangles use the 500x500 box. Giving them TRIANGLE_VIEWBOX would show them on
            // a 130-unit box they exceed.
            return new C1PathIcon()
            {
                Data = TRIANGLE_UP_PATH,
                ViewBox = TRIANGLE_RECT_VIEWPORT
            };
        });

        /// <summary>
        /// Gets the template to create the <see cref="C1Icon"/> that will draw the triangle right up geometry.
        /// </summary>
        public static C1IconTemplate TriangleRightUp { get; private set; } = new C1IconTemplate(() =>
        {
            return new C1PathIcon()
            {
                Data = TRIANGLE_RIGHT_UP_PATH,
                ViewBox = TRIANGLE_RECT_VIEWPORT
            };
        });

        /// <summary>
        /// Gets the template to create the <see cref="C1Icon"/> that will draw the triangle right geometry.
        /// </summary>
        public static C1IconTemplate TriangleRight { get; private set; } = new C1IconTemplate(() =>
        {
            return new C1PathIcon()
            {
                Data = TRIANGLE_RIGHT_PATH,
                ViewBox = TRIANGLE_RECT_VIEWPORT
            };
        });

        /// <summary>
        /// Gets the template to create the <see cref="C1Icon"/> that will draw the triangle right down geometry.
        /// </summary>
        public static C1IconTemplate TriangleRightDown { get; private set; } = new C1IconTemplate(() =>
        {
            return new C1PathIcon()
            {
                Data = TRIANGLE_RIGHT_DOWN_PATH,
                ViewBox = TRIANGLE_RECT_VIEWPORT
            };
        });

        /// <summary>
        /// Gets the template to create the <see cref="C1Icon"/> that will draw the triangle down geometry.
        /// </summary>
        public static C1IconTemplate TriangleDown { get; private set; } = new C1IconTemplate(() =>
        {
            return new C1PathIcon()
            {
                Data = TRIANGLE_DOWN_PATH,
                ViewBox = TRIANGLE_RECT_VIEWPORT
            };
        });

        /// <summary>
        /// Gets the template to create the <see cref="C1Icon"/> that will draw the triangle left down geometry.
        /// </summary>
        public static C1IconTemplate TriangleLeftDown { get; private set; } = new C1IconTemplate(() =>
        {
            return new C1PathIcon()
            {
                Data = TRIANGLE_LEFT_DOWN_PATH,
                ViewBox = TRIANGLE_RECT_VIEWPORT
            };
        });

        /// <summary>
        /// Gets the template to create the <see cref="C1Icon"/> that will draw the triangle left geometry.
        /// </summary>
        public static C1IconTemplate TriangleLeft { get; private set; } = new C1IconTemplate(() =>
        {
            return new C1PathIcon()
            {
                Data = TRIANGLE_LEFT_PATH,
                ViewBox = TRIANGLE_RECT_VIEWPORT
            };
        });

        /// <summary>
        /// Gets the template to create the <see cref="C1Icon"/> that will draw the triangle left up geometry.
        /// </summary>
        public static C1IconTemplate TriangleLeftUp { get; private set; } = new C1IconTemplate(() =>
        {
            return new C1PathIcon()
            {
                Data = TRIANGLE_LEFT_UP_PATH,
                ViewBox = TRIANGLE_RECT_VIEWPORT
            };
        });
        
        /// <summary>
        /// Gets the template to create the <see cref="C1Icon"/> that will draw the star with 5 sharp points.
        /// </summary>
        public static C1IconTemplate Star5 { get; private set; } = new C1IconTemplate(() =>
        {
            // Points lie on a circle of radius 50 around (50, 50). No ViewBox is set for the
            // resulting icon.
            var size = new Size(100, 100); // 100 * 100 geometry
            var centerX = size.Width / 2d;
            var centerY = size.Height / 2d;
            // Index (i * 2) % 5 visits the vertices in the order 0, 2, 4, 1, 3, skipping one each
            // time. Joining consecutive points draws a five-pointed star rather than a pentagon.
            var points = new Point[5];
            for (int i = 0; i < 5; ++i)
            {
                // The angle runs clockwise from the top, since Y grows downward. For i = 0 the
                // angle is 0, giving (50, 0). For i = 1 it is 144°, giving x = 50 + sin 144° * 50
                // ≈ 79.39.
                points[i].X = (double)(float)(centerX + Math.Sin(2.0d * Math.PI / 5.0d * ((i * 2) % 5)) * size.Width / 2d);
                // For i = 1, y = 50 - cos 144° * 50 ≈ 90.45. Across all five points, x spans about
                // 2.45 to 97.55 and y spans 0 to 90.45. The (float) cast rounds each coordinate to
                // single precision before widening back to double.
                points[i].Y = (double)(float)(centerY - Math.Cos(2.0d * Math.PI / 5.0d * ((i * 2) % 5)) * size.Height / 2d);
            }

            return new C1PolygonIcon()
            {
                IsClosed = true,
                Points = points
            };
        });


        /// <summary>
        /// Null when the parameterless constructor is used, as from XAML. CreateIcon then depends
        /// on Template.
        /// </summary>
        private readonly Func<C1Icon> _createIcon;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1IconTemplate"/> class.
        /// </summary>
        public C1IconTemplate()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1IconTemplate"/> class with the specified delegate
        /// to create <see cref="C1Icon"/> using this template.
        /// </summary>
        /// <param name="createIcon">
        /// The delegate function to create <see cref="C1Icon"/> using this template.
        /// </param>
        public C1IconTemplate(Func<C1Icon> createIcon)
        {
            // A null delegate is accepted. CreateIcon then returns null unless Template is set.
            _createIcon = createIcon;
        }

        /// <summary>
        /// Gets or sets the <see cref="DataTemplate"/>.
        /// </summary>
        public DataTemplate Template
        {
            // The ContentProperty attribute makes this the target of XAML element content.
            get;
            set;
        }

        /// <summary>
        /// Creates a <see cref="C1Icon"/> object represented from this template.
        /// </summary>
        /// <returns>Created <see cref="C1Icon"/> object.</returns>
        public C1Icon CreateIcon()
        {
            // Template takes precedence over the delegate when both are present.
            if (Template != null)
            {
                // The "as" cast yields null, not an exception, when the template content is not a
                // C1Icon.
                return Template.CreateContent() as C1Icon;
            }

            // Returns null when neither a Template nor a delegate is available.
            return _createIcon?.Invoke();
        }
    }
}
