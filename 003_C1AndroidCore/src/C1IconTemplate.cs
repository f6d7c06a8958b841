/*
 * Holds a set of named icon templates, each wrapping a factory delegate that builds a new icon on
 * demand instead of storing a finished icon. Most templates build a C1PathIcon from one of the
 * constant path-data strings, and the triangle templates also set one of two shared view boxes.
 * Star5 instead computes five polygon points at call time and returns a closed C1PolygonIcon.
 * TryGet is the lookup path: it turns an integer C1Symbol value into the enum member's name and
 * uses reflection to find the static property of that name. Because each lambda body reads
 * ThemeEx.Context only when CreateIcon runs, that context must be usable by the time the first
 * icon is created, not when the class loads.
 */
using Android.Graphics;
using System;
using System.Reflection;

namespace C1.Android.Core
{
    /// <summary>
    /// C1IconTemplate.
    /// </summary>
    public class C1IconTemplate
    {
        /// <summary>
        /// Factory supplied by the constructor; it is stored without a null check, so a template
        /// may hold null and then yields no icon.
        /// </summary>
        private Func<C1Icon> _createIcon;

        /// <summary>
        /// Create C1IconTemplate instance.
        /// </summary>
        /// <param name="createIcon">The create icon method.</param>
        public C1IconTemplate(Func<C1Icon> createIcon)
        {
            // Kept as given; nothing is invoked here, so no icon or context is touched until
            // CreateIcon is called.
            _createIcon = createIcon;
        }

        /// <summary>
        /// Create icon instance.
        /// </summary>
        /// <returns>The C1Icon instance.</returns>
        public C1Icon CreateIcon()
        {
            // Runs the factory on every call, so each caller gets the object that call constructs;
            // the shown factories all call new, so two calls on the same shared static template
            // return two separate icons. A null factory makes this return null rather than throw.
            return _createIcon?.Invoke();
        }

        /// <summary>
        /// Query a C1IconTemplate instance from a static member of `C1IconTemplate` class.
        /// Example:
        /// 
        /// if (C1IconTemplate.TryGet((int)TabIconStyle.More, out var iconTemplate))
        /// {
        ///     // Do something if success.
        /// }
        /// 
        /// </summary>
        /// <param name="symbolValue">The int value of one of C1Symbol enumeration. C1Symbol.None is not supported.</param>
        /// <param name="iconTemplate">When the method returns, contains the C1IconTemplate instance associated
        /// with the specified value, if the value is found; otherwise, <paramref name="iconTemplate"/> is null.</param>
        /// <returns>True if the C1IconTemplate was successfully found; otherwise, false.</returns>
        internal static bool TryGet(int symbolValue, out C1IconTemplate iconTemplate)
        {
            // Negative values are rejected before the cast. The cast and ToString give the enum
            // member's name, or the digits themselves for a value that matches no member, and no
            // property here is named with digits. GetProperty matches that name case-sensitively
            // among public properties, so a template is only reachable if its property name spells
            // the enum member exactly; for example, a member named ChevronUp resolves to the
            // ChevronUp property.
            if (symbolValue >= 0 && typeof(C1IconTemplate).GetProperty(((C1Symbol)symbolValue).ToString()) is PropertyInfo property)
            {
                // The null target works because the templates are static properties. The 'as' cast
                // gives null if the matched property has some other type.
                iconTemplate = property.GetValue(null) as C1IconTemplate;
                // Success is reported only when a non-null template came back, so a property with
                // the right name but the wrong type, or a null value, still counts as not found.
                return iconTemplate != null;
            }

            // Every failure path, including negative input, leaves the out value null before
            // returning false.
            iconTemplate = null;
            return false;
        }

        #region path data
        /// <summary>
        /// Path strings are fed unchanged to C1PathIcon.Data. Their coordinates are in each shape's
        /// own units, and a view box where one is set maps those units onto the icon's area.
        /// </summary>
        private const string CLOSE_PATH = "M14.53 4.53l-1.06-1.06L9 7.94 4.53 3.47 3.47 4.53 7.94 9l-4.47 4.47 1.06 1.06L9 10.06l4.47 4.47 1.06-1.06L10.06 9z";
        private const string EDIT_PATH = "M1.5117188,9.0410156 L1.03125,10.96875 L2.9589844,10.488281 C2.9199219,10.308594 2.8564453,10.138672 2.7685547,9.9785156 C2.6806641,9.8183594 2.5742188,9.6757813 2.4492188,9.5507813 C2.3242188,9.4257813 2.1816406,9.3193359 2.0214844,9.2314453 C1.861328,9.1435547 1.6914061,9.0800781 1.5117188,9.0410156 z M8.25,2.0332031 L1.9101563,8.3671875 C2.3242188,8.5039063 2.6806641,8.7216797 2.9794922,9.0205078 C3.2783201,9.3193359 3.4960935,9.6757813 3.6328125,10.089844 L9.9667969,3.75 z M10.03125,0.75 C9.8828125,0.75 9.7529297,0.77050781 9.6416016,0.81152344 C9.5302734,0.85253906 9.4267578,0.90820313 9.3310547,0.97851563 C9.2353516,1.0488281 9.1445313,1.1289063 9.0585938,1.21875 C8.9726563,1.3085938 8.8808594,1.4023438 8.7832031,1.5 L10.5,3.2167969 C10.597656,3.1191406 10.691406,3.0273438 10.78125,2.9414063 C10.871094,2.8554688 10.951172,2.7646484 11.021484,2.6689453 C11.091797,2.5732422 11.147461,2.4697266 11.188477,2.3583984 C11.229492,2.2470703 11.25,2.1171875 11.25,1.96875 C11.25,1.8007813 11.217773,1.6435547 11.15332,1.4970703 C11.088867,1.3505859 11.000977,1.2216797 10.889648,1.1103516 C10.77832,0.99902344 10.649414,0.91113281 10.50293,0.84667969 C10.356445,0.78222656 10.199219,0.75 10.03125,0.75 z M10.037109,0 C10.306641,0 10.560547,0.051757813 10.798828,0.15527344 C11.037109,0.25878906 11.245117,0.39941406 11.422852,0.57714844 C11.600586,0.75488281 11.741211,0.96289063 11.844727,1.2011719 C11.948242,1.4394531 12,1.6933594 12,1.9628906 C12,2.2207031 11.951172,2.4707031 11.853516,2.7128906 C11.755859,2.9550781 11.613281,3.1699219 11.425781,3.3574219 L3.7089844,11.074219 L0,12 L0.92578125,8.2910156 L8.6425781,0.57421875 C8.8300781,0.38671875 9.0449219,0.24414063 9.2871094,0.14648438 C9.5292969,0.048828125 9.7792969,0 10.037109,0 z";
        private const string ASTERISK_PATH = "M5.625,0 L6.375,0 L6.375,5.3496094 L11.009766,2.671875 L11.384766,3.328125 L6.75,6 L11.384766,8.671875 L11.009766,9.328125 L6.375,6.6503906 L6.375,12 L5.625,12 L5.625,6.6503906 L0.99023438,9.328125 L0.61523438,8.671875 L5.25,6 L0.61523438,3.328125 L0.99023438,2.671875 L5.625,5.3496094 z";
        /// <summary>
        /// Upper-case M and L are absolute; after the first L the bare coordinate pairs continue as
        /// further line segments, and z closes back to the start.
        /// </summary>
        private const string ARROW_UP_PATH = "M6,0.03515625 L11.513672,5.5488281 10.986328,6.0761719 6.375,1.4648438 6.375,13.249968 5.625,13.249968 5.625,1.4648438 1.0136719,6.0761719 0.48632821,5.5488281 z";
        private const string ARROW_DOWN_PATH = "M5.8200994,0.03191798 L5.9252143,11.817633 10.495504,7.1649453 11.027561,7.6876123 5.5629587,13.250737 0,7.7859656 0.52265072,7.2538917 5.1751995,11.824322 5.0700846,0.038607212 z";
        private const string CHEVRON_UP_PATH = "M6,2.4667969 L11.982422,8.4550781 L11.455078,8.9824219 L6,3.5332031 L0.54492182,8.9824219 L0.017578125,8.4550781 z";
        private const string CHEVRON_DOWN_PATH = "M0.63867193,2.7363281 L6,8.0976563 L11.361328,2.7363281 L11.888672,3.2636719 L6,9.1523438 L0.11132813,3.2636719 z";
        private const string CHEVRON_LEFT_PATH = "M8.4550781,0.017578125 L8.9824219,0.54492182 L3.5332031,6 L8.9824219,11.455078 L8.4550781,11.982422 L2.4667969,6 z";
        private const string CHEVRON_RIGHT_PATH = "M3.5449219,0.017578125 L9.5332031,6 L3.5449219,11.982422 L3.0175781,11.455078 L8.4667969,6 L3.0175781,0.54492182 z";
        /// <summary>
        /// Coordinates of the eight compass triangles sit inside the 130-unit TRIANGLE_VIEWBOX;
        /// here x spans 15 to 115 and y spans 15 to 100.
        /// </summary>
        private const string TRIANGLE_NORTH_PATH = "M15,100 L115,100 L65,15 z";
        /// <summary>
        /// Lower-case l segments are offsets from the previous point, not positions: from
        /// (12.59262, 47.1967) the first step reaches (83.3033, 117.90738), still inside the
        /// 130-unit box.
        /// </summary>
        private const string TRIANGLE_NORTH_EAST_PATH = "M12.59262,47.1967l70.71068,70.71068l24.74873,-95.45942l-95.45941,24.74874z";
        private const string TRIANGLE_EAST_PATH = "M30,15 L115,65 30,115 z";
        private const string TRIANGLE_SOUTH_EAST_PATH = "M83.3033,14.44797l-70.71068,70.71068l95.45942,24.74873l-24.74874,-95.45941z";
        private const string TRIANGLE_SOUTH_PATH = "M15,30 L65,115 L115,30 z";
        private const string TRIANGLE_SOUTH_WEST_PATH = "M120.05203,84.15865l-70.71068,-70.71068l-24.74873,95.45941l95.45941,-24.74873z";
        private const string TRIANGLE_WEST_PATH = "M100,15 L100,115 L15,65 z";
        private const string TRIANGLE_NORTH_WEST_PATH = "M47.34135,117.90738l70.71068,-70.71069l-95.45942,-24.74873l24.74874,95.45941z";
        /// <summary>
        /// The second triangle family is sized for the 500-unit TRIANGLE_RECT_VIEWPORT; from
        /// (250.58392, 118.58291) the first relative step reaches about (463.42, 331.42), well
        /// inside that box.
        /// </summary>
        private const string TRIANGLE_UP_PATH = "M250.58392,118.58291l212.83914,212.83914l-425.68183,-0.00354l212.84269,-212.83561l0,0.00001z";
        /// <summary>
        /// Mixes an absolute start with relative steps; the first step, 0,301, moves straight down
        /// from (401.5, 99.505) to about (401.5, 400.5).
        /// </summary>
        private const string TRIANGLE_RIGHT_UP_PATH = "M401.5,99.505l0,301l-301.00001,-301.00501l301.00001,0.00501z";
        private const string TRIANGLE_RIGHT_PATH = "M379.00174,250.00427l-212.83914,212.83914l0.00354,-425.68183l212.83561,212.84269l-0.00001,0z";
        private const string TRIANGLE_RIGHT_DOWN_PATH = "M401.4975,400.5025l-301,0l301.00501,-301.00001l-0.00501,301.00001z";
        private const string TRIANGLE_DOWN_PATH = "M250.58039,382.42209l-212.83914,-212.83914l425.68183,0.00354l-212.84269,212.83561l0,-0.00001z";
        private const string TRIANGLE_LEFT_DOWN_PATH = "M100.5,400.5l0,-301l301.00001,301.00501l-301.00001,-0.00501z";
        private const string TRIANGLE_LEFT_PATH = "M119.16263,250.00073l212.83914,-212.83914l-0.00354,425.68183l-212.83561,-212.84269l0.00001,0z";
        private const string TRIANGLE_LEFT_UP_PATH = "M100.5025,99.5025l301,0l-301.00501,301.00001l0.00501,-301.00001z";
        #endregion

        #region ViewBox
        /// <summary>
        /// Each rectangle's arguments line up with its path's bounds as left, top, width and
        /// height.
        /// </summary>
        private static C1Rect CLOSE_VIEWBOX = new C1Rect(0, 0, 18, 18);
        private static C1Rect EDIT_VIEWBOX = new C1Rect(0, 0, 12, 12);
        /// <summary>
        /// Worked check: the asterisk path's x runs from 0.61523438 to 11.384766, and 0.6152343 +
        /// 10.76953125 = 11.3847656, so this box hugs the shape horizontally while its height of 12
        /// covers y 0 to 12.
        /// </summary>
        private static C1Rect ASTERISK_VIEWBOX = new C1Rect(0.6152343153953552, 0, 10.76953125, 12);
        private static C1Rect ARROW_UP_VIEWBOX = new C1Rect(0.486328214406967, 0.0351562537252903, 11.02734375, 13.2148113250732);
        private static C1Rect ARROW_DOWN_VIEWBOX = new C1Rect(0, 0.03191797807812691, 11.02756118774414, 13.218819618225098);
        /// <summary>
        /// Same fit for the chevron-up path: y runs from 2.4667969 to 8.9824219, and 2.466796875 +
        /// 6.515625 = 8.982421875.
        /// </summary>
        private static C1Rect CHEVRON_UP_VIEWBOX = new C1Rect(0.0175781268626451, 2.466796875, 11.96484375, 6.515625);
        private static C1Rect CHEVRON_LEFT_VIEWBOX = new C1Rect(2.466796875, 0.01757812686264515, 6.515625, 11.96484375);
        private static C1Rect CHEVRON_RIGHT_VIEWBOX = new C1Rect(3.017578125, 0.01757812686264515, 6.515625, 11.96484375);
        /// <summary>
        /// Shared by the eight compass triangles; changing it changes the scaling of all of them.
        /// </summary>
        private static C1Rect TRIANGLE_VIEWBOX = new C1Rect(0, 0, 130, 130);
        /// <summary>
        /// Shared by the eight Up/Right/Down/Left triangles, whose path coordinates go up to
        /// roughly 463.
        /// </summary>
        private static C1Rect TRIANGLE_RECT_VIEWPORT = new C1Rect(0, 0, 500, 500);
        #endregion

        /// <summary>
        /// Gets a C1IconTemplate for Edit, 
        /// </summary>
        public static C1IconTemplate Edit { get; private set; } = new C1IconTemplate(() =>
        new C1PathIcon(ThemeEx.Context)
        {
            Data = EDIT_PATH
        });

        /// <summary>
        /// Gets a C1IconTemplate for Asterisk, 
        /// </summary>
        public static C1IconTemplate Asterisk { get; private set; } = new C1IconTemplate(() =>
        new C1PathIcon(ThemeEx.Context)
        {
            Data = ASTERISK_PATH
        });

        /// <summary>
        /// Gets a C1IconTemplate for ArrowUp, 
        /// </summary>
        public static C1IconTemplate ArrowUp { get; private set; } = new C1IconTemplate(() =>
        new C1PathIcon(ThemeEx.Context)
        {
            Data = ARROW_UP_PATH
        });

        /// <summary>
        /// Gets a C1IconTemplate for ArrowDown, 
        /// </summary>
        public static C1IconTemplate ArrowDown { get; private set; } = new C1IconTemplate(() =>
        new C1PathIcon(ThemeEx.Context)
        {
            Data = ARROW_DOWN_PATH
        });

        /// <summary>
        /// Gets a C1IconTemplate for ChevronUp, 
        /// </summary>
        public static C1IconTemplate ChevronUp { get; private set; } = new C1IconTemplate(() =>
        new C1PathIcon(ThemeEx.Context)
        {
            Data = CHEVRON_UP_PATH
        });

        /// <summary>
        /// Gets a C1IconTemplate for ChevronDown,
        /// </summary>
        public static C1IconTemplate ChevronDown { get; private set; } = new C1IconTemplate(() =>
        new C1PathIcon(ThemeEx.Context)
        {
            Data = CHEVRON_DOWN_PATH
        });

        /// <summary>
        /// Gets a C1IconTemplate for ChevronLeft,
        /// </summary>
        public static C1IconTemplate ChevronLeft { get; private set; } = new C1IconTemplate(() =>
        new C1PathIcon(ThemeEx.Context)
        {
            Data = CHEVRON_LEFT_PATH
        });

        /// <summary>
        /// Gets a C1IconTemplate for ChevronRight,
        /// </summary>
        public static C1IconTemplate ChevronRight { get; private set; } = new C1IconTemplate(() =>
        new C1PathIcon(ThemeEx.Context)
        {
            Data = CHEVRON_RIGHT_PATH
        });

        /// <summary>
        /// Gets a C1IconTemplate for TriangleNorth, 
        /// </summary>
        public static C1IconTemplate TriangleNorth { get; private set; } = new C1IconTemplate(() => new C1PathIcon(ThemeEx.Context)
        {
            Data = TRIANGLE_NORTH_PATH,
            ViewBox = TRIANGLE_VIEWBOX
        });

        /// <summary>
        /// Gets a C1IconTemplate for TriangleNorthEast, 
        /// </summary>
        public static C1IconTemplate TriangleNorthEast { get; private set; } = new C1IconTemplate(() => new C1PathIcon(ThemeEx.Context)
        {
            Data = TRIANGLE_NORTH_EAST_PATH,
            ViewBox = TRIANGLE_VIEWBOX
        });

        /// <summary>
        /// Gets a C1IconTemplate for TriangleEast, 
        /// </summary>
        public static C1IconTemplate TriangleEast { get; private set; } = new C1IconTemplate(() => new C1PathIcon(ThemeEx.Context)
        {
            Data = TRIANGLE_EAST_PATH,
            ViewBox = TRIANGLE_VIEWBOX
        });

        /// <summary>
        /// Gets a C1IconTemplate for TriangleSouthEast, 
        /// </summary>
        public static C1IconTemplate TriangleSouthEast { get; private set; } = new C1IconTemplate(() => new C1PathIcon(ThemeEx.Context)
        {
            Data = TRIANGLE_SOUTH_EAST_PATH,
            ViewBox = TRIANGLE_VIEWBOX
        });

        /// <summary>
        /// Gets a C1IconTemplate for TriangleSouth, 
        /// </summary>
        public static C1IconTemplate TriangleSouth { get; private set; } = new C1IconTemplate(() => new C1PathIcon(ThemeEx.Context)
        {
            Data = TRIANGLE_SOUTH_PATH,
            ViewBox = TRIANGLE_VIEWBOX
        });

        /// <summary>
        /// Gets a C1IconTemplate for TriangleSouthWest, 
        /// </summary>
        public static C1IconTemplate TriangleSouthWest { get; private set; } = new C1IconTemplate(() => new C1PathIcon(ThemeEx.Context)
        {
            Data = TRIANGLE_SOUTH_WEST_PATH,
            ViewBox = TRIANGLE_VIEWBOX
        });

        /// <summary>
        /// Gets a C1IconTemplate for TriangleWest, 
        /// </summary>
        public static C1IconTemplate TriangleWest { get; private set; } = new C1IconTemplate(() => new C1PathIcon(ThemeEx.Context)
        {
            Data = TRIANGLE_WEST_PATH,
            ViewBox = TRIANGLE_VIEWBOX
        });

        /// <summary>
        /// Gets a C1IconTemplate for TriangleNorthWest, 
        /// </summary>
        public static C1IconTemplate TriangleNorthWest { get; private set; } = new C1IconTemplate(() => new C1PathIcon(ThemeEx.Context)
        {
            Data = TRIANGLE_NORTH_WEST_PATH,
            ViewBox = TRIANGLE_VIEWBOX
        });

        /// <summary>
        /// Gets a C1IconTemplate for TriangleUp, 
        /// </summary>
        public static C1IconTemplate TriangleUp { get; private set; } = new C1IconTemplate(() => new C1PathIcon(ThemeEx.Context)
        {
            Data = TRIANGLE_UP_PATH,
            ViewBox = TRIANGLE_RECT_VIEWPORT
        });

        /// <summary>
        /// Gets a C1IconTemplate for TriangleRightUp, 
        /// </summary>
        public static C1IconTemplate TriangleRightUp { get; private set; } = new C1IconTemplate(() => new C1PathIcon(ThemeEx.Context)
        {
            Data = TRIANGLE_RIGHT_UP_PATH,
            ViewBox = TRIANGLE_RECT_VIEWPORT
        });

        /// <summary>
        /// Gets a C1IconTemplate for TriangleRight, 
        /// </summary>
        public static C1IconTemplate TriangleRight { get; private set; } = new C1IconTemplate(() => new C1PathIcon(ThemeEx.Context)
        {
            Data = TRIANGLE_RIGHT_PATH,
            ViewBox = TRIANGLE_RECT_VIEWPORT
        });

        /// <summary>
        /// Gets a C1IconTemplate for TriangleRightDown, 
        /// </summary>
        public static C1IconTemplate TriangleRightDown { get; private set; } = new C1IconTemplate(() => new C1PathIcon(ThemeEx.Context)
        {
            Data = TRIANGLE_RIGHT_DOWN_PATH,
            ViewBox = TRIANGLE_RECT_VIEWPORT
        });

        /// <summary>
        /// Gets a C1IconTemplate for TriangleDown, 
        /// </summary>
        public static C1IconTemplate TriangleDown { get; private set; } = new C1IconTemplate(() => new C1PathIcon(ThemeEx.Context)
        {
            Data = TRIANGLE_DOWN_PATH,
            ViewBox = TRIANGLE_RECT_VIEWPORT
        });

        /// <summary>
        /// Gets a C1IconTemplate for TriangleLeftDown, 
        /// </summary>
        public static C1IconTemplate TriangleLeftDown { get; private set; } = new C1IconTemplate(() => new C1PathIcon(ThemeEx.Context)
        {
            Data = TRIANGLE_LEFT_DOWN_PATH,
            ViewBox = TRIANGLE_RECT_VIEWPORT
        });

        /// <summary>
        /// Gets a C1IconTemplate for TriangleLeft, 
        /// </summary>
        public static C1IconTemplate TriangleLeft { get; private set; } = new C1IconTemplate(() => new C1PathIcon(ThemeEx.Context)
        {
            Data = TRIANGLE_LEFT_PATH,
            ViewBox = TRIANGLE_RECT_VIEWPORT
        });

        /// <summary>
        /// Gets a C1IconTemplate for TriangleLeftUp, 
        /// </summary>
        public static C1IconTemplate TriangleLeftUp { get; private set; } = new C1IconTemplate(() => new C1PathIcon(ThemeEx.Context)
        {
            Data = TRIANGLE_LEFT_UP_PATH,
            ViewBox = TRIANGLE_RECT_VIEWPORT
        });

        /// <summary>
        /// Gets a C1IconTemplate for Star5, 
        /// </summary>
        public static C1IconTemplate Star5 { get; private set; } = new C1IconTemplate(() =>
        {
            // Star5 works in a 100 by 100 space centered at (50, 50) with radius 50. No ViewBox is
            // set on this icon.
            float cx = 50;
            float cy = 50;
            C1Point[] points = new C1Point[5];
            // Steps through the five pentagon corners in the order i*2%5 gives: 0, 2, 4, 1, 3.
            // Joining every second corner of a regular pentagon in turn traces a five-pointed
            // star, not a plain pentagon.
            for (int i = 0; i < 5; i++)
            {
                // Angles are 72 times the corner index, in degrees, then converted to radians. For
                // i = 1 the angle is 144°, and sin(144°) ≈ 0.588 gives x ≈ 50 + 29.39 = 79.39.
                points[i].X = (float)(cx + Math.Sin(72 * (i * 2 % 5) * (Math.PI / 180)) * 50);
                // Cosine is subtracted because Y grows downward: angle 0 lands at the top point
                // (50, 0), and i = 1 gets cos(144°) ≈ −0.809, so y ≈ 50 + 40.45 = 90.45. Over the
                // five points x spans about 2.45 to 97.55 and y spans 0 to 90.45.
                points[i].Y = (float)(cy - Math.Cos(72 * (i * 2 % 5) * (Math.PI / 180)) * 50);
            }

            // IsClosed joins the last point, at 216°, back to the first, at the top, which
            // completes the fifth edge of the star.
            return new C1PolygonIcon(ThemeEx.Context)
            {
                IsClosed = true,
                Points = points
            };
        });
    }
}
