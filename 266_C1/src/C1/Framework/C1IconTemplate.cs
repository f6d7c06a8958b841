using System;
using System.Drawing;


namespace C1.Framework
{
	/// <summary>
	///  Represents a template of <see cref="C1Icon"/> that can be repeatedly created by a factory.
	/// </summary>
	public class C1IconTemplate
	{
		/// <summary>
		/// This holds the factory that every CreateIcon call runs. It may be null; in that case
		/// both CreateIcon overloads return null instead of throwing.
		/// </summary>
		private readonly Func<C1Icon> _createIcon;


		/// <summary>
		///  The iconcal data for chevron up which can be used as path data of <see cref="C1PathIcon"/>.
		/// </summary>
		public const string ChevronUpData = "M6,2.4667969 L11.982422,8.4550781 L11.455078,8.9824219 L6,3.5332031 L0.54492182,8.9824219 L0.017578125,8.4550781 z";

		/// <summary>
		///  The iconcal data that represent a chevron down which can be used as path data of <see cref="C1PathIcon"/>.
		/// </summary>
		public const string ChevronDownData = "M0.63867193,2.7363281 L6,8.0976563 L11.361328,2.7363281 L11.888672,3.2636719 L6,9.1523438 L0.11132813,3.2636719 z";

		/// <summary>
		///  The iconcal data that represent skip Previous.
		/// </summary>
		public const string RibbonSkipPrevious = "M 0 12 V 0 M 0 0 H 2 V 12 H 0 M 3.5 6 L 12 0 V 12 L 3.5 6 Z";

		/// <summary>
		///  The iconcal data that represent Ribbon Menu Left.
		/// </summary>
		public const string RibbonMenuLeft = "M 5 0 L 5 10 L 0 5 L 0 5 Z";

		/// <summary>
		///  The iconcal data that represent Ribbon Menu Right.
		/// </summary>
		public const string RibbonMenuRight = "M 5 5 L 5 5 L 0 0 V 10 Z";

		/// <summary>
		///  The iconcal data that represent skip Next.
		/// </summary>
		public const string RibbonSkipNext = "M 10 12 H 12 V 0 H 10 L 10 12 M 0 12 L 8.5 6 L 0 0 V 12 Z";

		/// <summary>
		///  Create an instance of <see cref="C1IconTemplate"/>.
		/// </summary>
		/// <param name="createIcon">A factory to create an instance of <see cref="C1Icon"/>.</param>
		public C1IconTemplate(Func<C1Icon> createIcon)
		{
			// The factory is not checked for null. A null factory is accepted here, and the
			// template then produces only null icons.
			this._createIcon = createIcon;
		}

		/// <summary>
		///  Creates a new instance of <see cref="C1Icon"/> from this template.
		/// </summary>
		/// <returns>The created icon, or null if there is no factory.</returns>
		public C1Icon CreateIcon()
		{
			// The factory runs again on every call, so each caller gets its own instance. Changing
			// one returned icon does not affect the others, as long as the factory itself builds a
			// new icon each time, which all the built-in templates do.
			return this._createIcon?.Invoke();
		}

		/// <summary>
		///  Creates a new instance of <see cref="C1Icon"/> from this template with the specified size.
		/// </summary>
		/// <param name="size">The size of the created icon.</param>
		/// <returns>The created icon, or null if there is no factory.</returns>
		public C1Icon CreateIcon(Size size)
		{
			// The factory builds the icon at its default size first. The requested size is applied
			// only afterwards.
			C1Icon icon = this._createIcon?.Invoke();
			// A null result, whether from a missing factory or from a factory that returns null,
			// is passed straight through to the caller without the size being set.
			if (icon != null)
				icon.Size = size;
			// The size set here replaces any size the factory gave the icon. The factory's own
			// size only survives through the overload without a size.
			return icon;
		}

		/// <summary>
		///  The edit icon with path data.
		/// </summary>
		public static C1IconTemplate Edit { get; } = new C1IconTemplate(() => new C1PathIcon("C1IconTemplate_Edit")
		{
			Data = "M1.5117188,9.0410156 L1.03125,10.96875 L2.9589844,10.488281 C2.9199219,10.308594 2.8564453,10.138672 2.7685547,9.9785156 C2.6806641,9.8183594 2.5742188,9.6757813 2.4492188,9.5507813 C2.3242188,9.4257813 2.1816406,9.3193359 2.0214844,9.2314453 C1.861328,9.1435547 1.6914061,9.0800781 1.5117188,9.0410156 z M8.25,2.0332031 L1.9101563,8.3671875 C2.3242188,8.5039063 2.6806641,8.7216797 2.9794922,9.0205078 C3.2783201,9.3193359 3.4960935,9.6757813 3.6328125,10.089844 L9.9667969,3.75 z M10.03125,0.75 C9.8828125,0.75 9.7529297,0.77050781 9.6416016,0.81152344 C9.5302734,0.85253906 9.4267578,0.90820313 9.3310547,0.97851563 C9.2353516,1.0488281 9.1445313,1.1289063 9.0585938,1.21875 C8.9726563,1.3085938 8.8808594,1.4023438 8.7832031,1.5 L10.5,3.2167969 C10.597656,3.1191406 10.691406,3.0273438 10.78125,2.9414063 C10.871094,2.8554688 10.951172,2.7646484 11.021484,2.6689453 C11.091797,2.5732422 11.147461,2.4697266 11.188477,2.3583984 C11.229492,2.2470703 11.25,2.1171875 11.25,1.96875 C11.25,1.8007813 11.217773,1.6435547 11.15332,1.4970703 C11.088867,1.3505859 11.000977,1.2216797 10.889648,1.1103516 C10.77832,0.99902344 10.649414,0.91113281 10.50293,0.84667969 C10.356445,0.78222656 10.199219,0.75 10.03125,0.75 z M10.037109,0 C10.306641,0 10.560547,0.051757813 10.798828,0.15527344 C11.037109,0.25878906 11.245117,0.39941406 11.422852,0.57714844 C11.600586,0.75488281 11.741211,0.96289063 11.844727,1.2011719 C11.948242,1.4394531 12,1.6933594 12,1.9628906 C12,2.2207031 11.951172,2.4707031 11.853516,2.7128906 C11.755859,2.9550781 11.613281,3.1699219 11.425781,3.3574219 L3.7089844,11.074219 L0,12 L0.92578125,8.2910156 L8.6425781,0.57421875 C8.8300781,0.38671875 9.0449219,0.24414063 9.2871094,0.14648438 C9.5292969,0.048828125 9.7792969,0 10.037109,0 z"
		});

		/// <summary>
		///  The hamburger icon with path data.
		/// </summary>
		public static C1IconTemplate Hamburger { get; private set; } = new C1IconTemplate(() => new C1PathIcon("C1IconTemplate_Hamburger")
		{
			Data = "M 2 5 L 2 7 L 22 7 L 22 5 L 2 5 z M 2 11 L 2 13 L 22 13 L 22 11 L 2 11 z M 2 17 L 2 19 L 22 19 L 22 17 L 2 17 z"
		});

		/// <summary>
		///  The asterisk icon with path data.
		/// </summary>
		public static C1IconTemplate Asterisk { get; private set; } = new C1IconTemplate(() => new C1PathIcon("C1IconTemplate_Asterisk")
		{
			Data = "M5.625,0 L6.375,0 L6.375,5.3496094 L11.009766,2.671875 L11.384766,3.328125 L6.75,6 L11.384766,8.671875 L11.009766,9.328125 L6.375,6.6503906 L6.375,12 L5.625,12 L5.625,6.6503906 L0.99023438,9.328125 L0.61523438,8.671875 L5.25,6 L0.61523438,3.328125 L0.99023438,2.671875 L5.625,5.3496094 z"
		});

		/// <summary>
		///  The arrow up icon with path data.
		/// </summary>
		public static C1IconTemplate ArrowUp { get; private set; } = new C1IconTemplate(() => new C1PathIcon("C1IconTemplate_ArrowUp")
		{
			Data = "M6,0.03515625 L11.513672,5.5488281 10.986328,6.0761719 6.375,1.4648438 6.375,13.249968 5.625,13.249968 5.625,1.4648438 1.0136719,6.0761719 0.48632821,5.5488281 z"
		});

		/// <summary>
		///  The arrow down icon with path data.
		/// </summary>
		public static C1IconTemplate ArrowDown { get; private set; } = new C1IconTemplate(() => new C1PathIcon("C1IconTemplate_ArrowDown")
		{
			Data = "M5.8200994,0.03191798 L5.9252143,11.817633 10.495504,7.1649453 11.027561,7.6876123 5.5629587,13.250737 0,7.7859656 0.52265072,7.2538917 5.1751995,11.824322 5.0700846,0.038607212 z"
		});

		/// <summary>
		///  The chevron up icon with path data.
		/// </summary>
		public static C1IconTemplate ChevronUp { get; private set; } = new C1IconTemplate(() => new C1PathIcon("C1IconTemplate_ChevronUp")
		{
			Data = "M6,2.4667969 L11.982422,8.4550781 L11.455078,8.9824219 L6,3.5332031 L0.54492182,8.9824219 L0.017578125,8.4550781 z"
		});

		/// <summary>
		///  The chevron down icon with path data.
		/// </summary>
		public static C1IconTemplate ChevronDown { get; private set; } = new C1IconTemplate(() => new C1PathIcon("C1IconTemplate_ChevronDown")
		{
			Data = "M0.63867193,2.7363281 L6,8.0976563 L11.361328,2.7363281 L11.888672,3.2636719 L6,9.1523438 L0.11132813,3.2636719 z"
		});

		/// <summary>
		///  The chevron left icon with path data.
		/// </summary>
		public static C1IconTemplate ChevronLeft { get; private set; } = new C1IconTemplate(() => new C1PathIcon("C1IconTemplate_ChevronLeft")
		{
			Data = "M8.4550781,0.017578125 L8.9824219,0.54492182 L3.5332031,6 L8.9824219,11.455078 L8.4550781,11.982422 L2.4667969,6 z"
		});

		/// <summary>
		///  The chevron right icon with path data.
		/// </summary>
		public static C1IconTemplate ChevronRight { get; private set; } = new C1IconTemplate(() => new C1PathIcon("C1IconTemplate_ChevronRight")
		{
			Data = "M3.5449219,0.017578125 L9.5332031,6 L3.5449219,11.982422 L3.0175781,11.455078 L8.4667969,6 L3.0175781,0.54492182 z"
		});

		/// <summary>
		///  The 8x8 north pointing triangle icon built by a template of <see cref="C1PolygonIcon"/>.
		/// </summary>
		public static C1IconTemplate TriangleNorth { get; private set; } = new C1IconTemplate(() => new C1PolygonIcon("C1IconTemplate_TriangleNorth")
		{
			IsClosed = true,
			Points = new[] { new PointF(0, 8), new PointF(12, 8), new PointF(6, 0) }
		});

		/// <summary>
		///  The 8x8 south pointing triangle icon built by a template of <see cref="C1PolygonIcon"/>.
		/// </summary>
		public static C1IconTemplate TriangleSouth { get; private set; } = new C1IconTemplate(() => new C1PolygonIcon("C1IconTemplate_TriangleSouth")
		{
			IsClosed = true,
			Points = new[] { new PointF(0, 0), new PointF(12, 0), new PointF(6, 8) }
		});

		/// <summary>
		///  The 8x8 east pointing triangle icon built by a template of <see cref="C1PolygonIcon"/>.
		/// </summary>
		public static C1IconTemplate TriangleEast { get; private set; } = new C1IconTemplate(() =>  new C1PolygonIcon("C1IconTemplate_TriangleEast")
		{
			IsClosed = true,
			Points = new[] { new PointF(0, 0), new PointF(0, 12), new PointF(8, 6) }
		});

		/// <summary>
		///  The 8x8 west pointing triangle icon built by a template of <see cref="C1PolygonIcon"/>.
		/// </summary>
		public static C1IconTemplate TriangleWest { get; private set; } = new C1IconTemplate(() => new C1PolygonIcon("C1IconTemplate_TriangleWest")
		{
			IsClosed = true,
			Points = new[] { new PointF(8, 0), new PointF(8, 12), new PointF(0, 6) }
		});

		/// <summary>
		///  The 8x8 south east pointing equilateral triangle icon built by a template of <see cref="C1PolygonIcon"/>.
		/// </summary>
		public static C1IconTemplate TriangleSouthEast { get; private set; } = new C1IconTemplate(() => new C1PolygonIcon("C1IconTemplate_TriangleSouthEast")
		{
			IsClosed = true,
			Points = new[] { new PointF(0, 8), new PointF(8, 8), new PointF(8, 0) }
		});

		/// <summary>
		///  The 8x8 north east pointing equilateral triangle icon built by a template of <see cref="C1PolygonIcon"/>.
		/// </summary>
		public static C1IconTemplate TriangleNorthEast { get; private set; } = new C1IconTemplate(() => new C1PolygonIcon("C1IconTemplate_TriangleNorthEast")
		{
			IsClosed = true,
			Points = new[] { new PointF(8, 0), new PointF(8, 8), new PointF(0, 0) }
		});

		/// <summary>
		///  The 100x100 five pointed star icon built by a template of <see cref="C1PolygonIcon"/>.
		/// </summary>
		public static C1IconTemplate Star5 { get; private set; } = new C1IconTemplate(() =>
		{
			// The star is laid out in a fixed 100x100 box. Callers resize it through
			// CreateIcon(Size) rather than by changing these numbers.
			var size = new Size(100, 100);
			// This is integer division, so 100 / 2 gives an exact centre of 50. With an odd size
			// the centre would be truncated.
			var i0 = size.Width / 2;
			var j0 = size.Height / 2;
			// PointF is a struct, but writing points[i].X changes the array element itself,
			// because an array element access is a variable and not a copy. If these points were
			// moved into a List<PointF>, the same assignment would not compile.
			var points = new PointF[5];

			// The index (i * 2 % 5) visits the vertices in the order 0, 2, 4, 1, 3, skipping one
			// vertex each time. Drawn as a closed polygon, that order gives a five-pointed star
			// with crossing edges instead of a plain pentagon. Replacing it with plain i would
			// draw the pentagon.
			for (int i = 0; i < 5; i++)
			{
				// Each step is 2π/5 radians (72°), so vertex k sits at 72·k degrees, measured
				// clockwise from straight up. For i = 1, k = 2 and the angle is 144°, so X = 50 +
				// sin(144°)·100/2 ≈ 50 + 29.39 = 79.39. The radius term is computed in double, but
				// the centre i0 comes from integer division, so an odd width would shift the
				// centre by half a unit.
				points[i].X = (float)(i0 + Math.Sin(Math.PI * 2 / 5 * (i * 2 % 5)) * size.Width / 2);
				// Y subtracts the cosine because screen Y grows downward, which puts vertex 0 at
				// the top, (50, 0). For i = 1 (144°), Y = 50 − cos(144°)·50 ≈ 50 + 40.45 = 90.45.
				// All points stay within 0..100 on both axes.
				points[i].Y = (float)(j0 - Math.Cos(Math.PI * 2 / 5 * (i * 2 % 5)) * size.Height / 2);
			}

			// A new array and a new icon are built on every call. Icons created from this template
			// therefore never share their Points.
			return new C1PolygonIcon("C1IconTemplate_Star5")
			{
				IsClosed = true,
				Points = points
			};
		});

		/// <summary>
		///  The 12x12 plus rounded icon built by a template of <see cref="C1PathIcon"/>.
		/// </summary>
		public static C1IconTemplate PlusRounded { get; private set; } = new C1IconTemplate(() => new C1PathIcon("C1IconTemplate_PlusRounded")
		{
			Data = "M10.5 5.625c0 .1016-.0371.1894-.1113.2637-.0742.0742-.1621.1113-.2637.1113H6v4.125c0 .1016-.0371.1895-.1113.2637-.0742.0742-.1621.1113-.2637.1113s-.1894-.0371-.2637-.1113c-.0742-.0742-.1113-.1621-.1113-.2637V6H1.125C1.0234 6 .9355 5.9629.8613 5.8887.7871 5.8144.75 5.7266.75 5.625s.0371-.1894.1113-.2637c.0742-.0742.1621-.1113.2637-.1113H5.25V1.125c0-.1016.0371-.1895.1113-.2637C5.4356.7871 5.5234.75 5.625.75s.1894.0371.2637.1113C5.9629.9355 6 1.0234 6 1.125V5.25h4.125c.1016 0 .1895.0371.2637.1113.0742.0742.1113.1621.1113.2637Z"
		});

		/// <summary>
		///  The checked icon path data.
		/// </summary>
		public static string Checked { get; } = "M 0,0 12,0 12,12 0,12 0,0.5 0.5,0.5 0.5,11.5 11.5,11.5 11.5,0.5 0,0.5 z M 1.5,6.25 4.5,10 10,4 10,2 4.5,8 1.5,4.25 z";

		/// <summary>
		///  The unchekced icon path data.
		/// </summary>
		public static string Unchecked { get; } = "M 0,0 12,0 12,12 0,12 0,0.5 0.5,0.5 0.5,11.5 11.5,11.5 11.5,0.5 0,0.5 z";

		/// <summary>
		///  The grayed icon path data.
		/// </summary>
		public static string Grayed { get; } = "M 0,0 12,0 12,12 0,12 0,0.5 0.5,0.5 0.5,11.5 11.5,11.5 11.5,0.5 0,0.5 z M 2,2 10,2 10,10 2,10 z";

		/// <summary>
		///  The collapsed icon path data.
		/// </summary>
		public static string Collapsed { get; } = "M 0,0 9,0 9,9 0,9 0,1 1,1 1,8 8,8 8,1 0,1 z M 2,4 4,4 4,2 5,2 5,4 7,4 7,5 5,5 5,7 4,7 4,5 2,5 z";

		/// <summary>
		///  The expanded icon path data.
		/// </summary>
		public static string Expanded { get; } = "M 0,0 9,0 9,9 0,9 0,1 1,1 1,8 8,8 8,1 0,1 z M 2,4 7,4 7,5 2,5 z";

		/// <summary>
		///  The DB cursor icon path data.
		/// </summary>
		public static string DBCursor { get; } = "M 4,0 8,4 4,8 z";

		/// <summary>
		///  The DB add icon path data.
		/// </summary>
		public static string DBAdd { get; } = "M 4.9980469 0.029296875 L 4.9980469 3.3046875 L 2.6816406 0.98828125 L 1.9746094 1.6953125 L 4.2910156 4.0117188 L 1 4.0117188 L 1 5.0117188 L 4.2910156 5.0117188 L 1.9746094 7.328125 L 2.6816406 8.0351562 L 4.9980469 5.71875 L 4.9980469 8.9960938 L 5.9980469 8.9960938 L 5.9980469 5.71875 L 8.3144531 8.0351562 L 9.0214844 7.328125 L 6.7050781 5.0117188 L 9.9648438 5.0117188 L 9.9648438 4.0117188 L 6.7050781 4.0117188 L 9.0214844 1.6953125 L 8.3144531 0.98828125 L 5.9980469 3.3046875 L 5.9980469 0.029296875 L 4.9980469 0.029296875 z";

		/// <summary>
		///  The error info circle icon path data.
		/// </summary>
		public static string ErrorInfoCircle { get; } = "M 12,6 A 6,6 0 0 1 6,12 6,6 0 0 1 0,6 6,6 0 0 1 6,0 6,6 0 0 1 12,6 z";

		/// <summary>
		///  The error info 'i' in middle icon path data.
		/// </summary>
		public static string ErrorInfoMark { get; } = "M 5,2.5 h 2 v 4 h -2 z M 5,8 h 2 v 2 h -2 z";

		/// <summary>
		///  The filter editor icon path data.
		/// </summary>
		public static string FilterEditor { get; } = "M10.25 10.25C10.66 10.25 11 10.59 11 11C11 11.41 10.66 11.75 10.25 11.75H7.25C6.84 11.75 6.5 11.41 6.5 11C6.5 10.59 6.84 10.25 7.25 10.25H10.25ZM13.25 5.25C13.66 5.25 14 5.59 14 6C14 6.41 13.66 6.75 13.25 6.75H4.25C3.84 6.75 3.5 6.41 3.5 6C3.5 5.59 3.84 5.25 4.25 5.25H13.25ZM16.25 0.25C16.66 0.25 17 0.59 17 1C17 1.41 16.66 1.75 16.25 1.75H1.25C0.84 1.75 0.5 1.41 0.5 1C0.5 0.59 0.84 0.25 1.25 0.25H16.25Z";

		/// <summary>
		///  The filtered column strips icon path data.
		/// </summary>
		public static string FilteredColumnStrips { get; } = "M10.35 10.75C9.84 10.32 9.39 9.82 9.03 9.25H4.5C4.09 9.25 3.75 9.59 3.75 10C3.75 10.41 4.09 10.75 4.5 10.75H10.35ZM8 5.75C8 5.23 8.06 4.73 8.17 4.25H1.5C1.09 4.25 0.75 4.59 0.75 5C0.75 5.41 1.09 5.75 1.5 5.75H8ZM10.5 14.25C10.91 14.25 11.25 14.59 11.25 15C11.25 15.41 10.91 15.75 10.5 15.75H7.5C7.09 15.75 6.75 15.41 6.75 15C6.75 14.59 7.09 14.25 7.5 14.25H10.5Z";

		/// <summary>
		///  The filtered column mark icon path data.
		/// </summary>
		public static string FilteredColumnMark { get; } = "M14.5 0.25C11.46 0.25 9 2.71 9 5.75C9 8.79 11.46 11.25 14.5 11.25C17.54 11.25 20 8.79 20 5.75C20 2.71 17.54 0.25 14.5 0.25ZM17.44 4.51L14.03 7.92C13.94 8.01 13.82 8.06 13.69 8.06C13.56 8.06 13.44 8.01 13.35 7.92L11.65 6.22C11.56 6.13 11.51 6.01 11.51 5.88C11.51 5.75 11.56 5.63 11.65 5.53C11.83 5.35 12.15 5.35 12.34 5.53L13.7 6.89L16.77 3.83C16.96 3.64 17.27 3.64 17.46 3.83C17.55 3.92 17.6 4.04 17.6 4.18C17.6 4.32 17.55 4.43 17.46 4.52L17.44 4.51Z";

		/// <summary>
		///  The filtered column rectangle icon path data.
		/// </summary>
		public static string FilteredColumnRectangle { get; } = "M2 0 H30 Q32 0 32 2 V30 Q32 32 30 32 H2 Q0 32 0 30 V2 Q0 0 2 0 Z";

		/// <summary>
		///  The icon path data of expression editor icon.
		/// </summary>
		public static string ExpressionEditor { get; } = "M 6.5078125 0.22460938 C 5.9359625 0.28977065 5.3244905 0.43090826 4.8789062 0.94335938 C 4.5335806 1.3405065 4.3643343 2.0766385 4.1855469 2.8671875 L 2.9863281 2.8671875 L 2.9863281 3.9511719 L 3.875 3.9511719 C 3.3622273 6.8074997 2.9746094 8.2832031 2.9746094 8.2832031 L 2.9589844 8.3300781 L 2.953125 8.3789062 C 2.953125 8.3789062 2.8851518 8.7815221 2.5859375 9.1230469 C 2.2867232 9.4645716 1.8153905 9.7860487 0.62304688 9.5058594 L 0.375 10.560547 C 1.8519953 10.907627 2.8736561 10.441337 3.4023438 9.8378906 C 3.9262353 9.239918 4.0178094 8.559377 4.0195312 8.546875 C 4.0324331 8.5081259 4.4285452 7.1059232 4.9824219 3.9511719 L 6.5273438 3.9511719 L 6.5273438 2.8671875 L 5.296875 2.8671875 C 5.4322668 2.4057007 5.5665524 1.8046257 5.6972656 1.6542969 C 5.9074945 1.4125199 6.1228727 1.360396 6.6289062 1.3027344 C 7.085215 1.2507388 7.6699219 1.4628906 7.6699219 1.4628906 L 8.0800781 0.45898438 C 8.0800781 0.45898438 7.3437834 0.12935202 6.5078125 0.22460938 z M 10.626953 3.1835938 C 10.407866 3.2685239 10.228755 3.41276 10.041016 3.6132812 C 9.8011338 3.8694955 9.4834809 4.4682862 9.1875 4.9746094 L 8.3769531 3.3183594 L 7.4785156 3.7578125 L 8.5644531 5.9765625 C 8.1299045 6.8031568 7.7523326 7.4291118 7.5214844 7.6933594 C 7.4619687 7.7614858 7.446473 7.7617586 7.4042969 7.7988281 C 7.3923356 7.7301867 7.3769531 7.6464844 7.3769531 7.6464844 L 6.3789062 7.7011719 C 6.3789062 7.7011719 6.3881965 7.903856 6.4511719 8.1347656 C 6.5141472 8.3656753 6.6134861 8.7322849 7.0546875 8.8828125 C 7.2752882 8.9580763 7.5300082 8.9149023 7.7265625 8.8125 C 7.9231168 8.7100977 8.0913883 8.5579976 8.2734375 8.3496094 C 8.4957334 8.0951515 8.8035043 7.5094239 9.0820312 7.0332031 L 9.9277344 8.7597656 L 10.826172 8.3203125 L 9.7011719 6.0253906 C 10.157164 5.1510916 10.542974 4.5409436 10.771484 4.296875 C 10.829225 4.2352033 10.833989 4.2415817 10.871094 4.2128906 C 10.886699 4.2434975 10.872273 4.2215596 10.882812 4.265625 C 10.917119 4.4090586 10.925781 4.5449219 10.925781 4.5449219 L 11.925781 4.4941406 C 11.925781 4.4941406 11.914421 4.2796793 11.855469 4.0332031 C 11.796517 3.786727 11.731374 3.4406431 11.330078 3.21875 C 11.12943 3.1078035 10.84604 3.0986636 10.626953 3.1835938 z";

		/// <summary>
		///  The collapsed detail icon path data.
		/// </summary>
		public static string DetailCollapsed { get; } = "M 0,0 9,0 9,9 0,9 0,1 1,1 1,8 8,8 8,1 0,1 z M 2,4 4,4 4,2 5,2 5,4 7,4 7,5 5,5 5,7 4,7 4,5 2,5 z";

		/// <summary>
		///  The expanded detail icon path data.
		/// </summary>
		public static string DetailExpanded { get; } = "M 0,0 9,0 9,9 0,9 0,1 1,1 1,8 8,8 8,1 0,1 z M 2,4 7,4 7,5 2,5 z";

		/// <summary>
		///  The pin icon path data.
		/// </summary>
		public static string Pin { get; } = "M 16.214 5.262 L 11.776 0.821 C 11.614 0.661 11.353 0.661 11.196 0.821 L 11.178 0.84 C 10.906 1.112 10.763 1.472 10.763 1.856 C 10.763 2.11 10.815 2.345 10.935 2.555 L 6.286 6.545 C 5.934 6.23 5.482 6.056 4.996 6.056 C 4.481 6.056 3.995 6.252 3.627 6.622 L 3.598 6.653 C 3.439 6.809 3.439 7.067 3.598 7.231 L 6.264 9.885 L 3.664 12.478 C 3.615 12.533 2.394 13.797 1.587 14.805 C 0.816 15.762 0.665 15.932 0.655 15.945 C 0.516 16.11 0.525 16.35 0.673 16.51 C 0.756 16.588 0.858 16.625 0.967 16.625 C 1.062 16.625 1.157 16.594 1.234 16.526 C 1.245 16.517 1.415 16.37 2.372 15.593 C 3.38 14.793 4.65 13.567 4.705 13.508 L 7.292 10.921 L 9.812 13.44 C 9.889 13.519 9.995 13.556 10.099 13.556 C 10.209 13.556 10.311 13.519 10.392 13.44 L 10.414 13.413 C 10.782 13.046 10.99 12.559 10.99 12.042 C 10.99 11.56 10.814 11.106 10.494 10.75 L 14.483 6.104 C 14.693 6.222 14.935 6.29 15.177 6.29 C 15.565 6.29 15.922 6.134 16.197 5.863 L 16.214 5.845 C 16.38 5.68 16.38 5.423 16.214 5.262 Z";

		/// <summary>
		///  The unpin icon path data.
		/// </summary>
		public static string Unpin { get; } = "M 8.159 0.377 L 1.881 0.375 C 1.653 0.377 1.469 0.561 1.471 0.785 L 1.472 0.811 C 1.472 1.196 1.625 1.552 1.896 1.823 C 2.076 2.003 2.279 2.132 2.512 2.196 L 2.046 8.305 C 1.575 8.331 1.132 8.527 0.788 8.871 C 0.424 9.235 0.219 9.717 0.221 10.239 L 0.222 10.282 C 0.22 10.504 0.402 10.687 0.631 10.69 L 4.393 10.682 L 4.388 14.354 C 4.392 14.427 4.422 16.185 4.564 17.468 C 4.696 18.69 4.709 18.917 4.711 18.933 C 4.73 19.148 4.906 19.311 5.124 19.32 C 5.238 19.316 5.336 19.27 5.413 19.193 C 5.48 19.126 5.525 19.037 5.532 18.935 C 5.533 18.92 5.549 18.696 5.677 17.47 C 5.824 16.192 5.855 14.427 5.852 14.346 L 5.852 10.688 L 9.415 10.687 C 9.525 10.688 9.627 10.639 9.7 10.566 C 9.778 10.488 9.824 10.39 9.825 10.277 L 9.822 10.242 C 9.822 9.722 9.625 9.231 9.26 8.865 C 8.919 8.525 8.473 8.328 7.995 8.303 L 7.531 2.197 C 7.763 2.132 7.982 2.009 8.153 1.837 C 8.427 1.563 8.569 1.2 8.572 0.814 L 8.572 0.789 C 8.572 0.555 8.391 0.374 8.159 0.377 Z";

		/// <summary>
		///  The ascending icon path data.
		/// </summary>
		public static string Ascending { get; } = "M4.7103 0.220301C4.9803 -0.0496993 5.3903 -0.0696993 5.6903 0.150301L5.7703 0.220301L10.2703 4.7203C10.5603 5.0103 10.5603 5.4903 10.2703 5.7803C10.0003 6.0503 9.5903 6.0703 9.2903 5.8503L9.2103 5.7803L5.9903 2.5603V15.2603C5.9903 15.6403 5.7103 15.9503 5.3403 16.0003H5.2403C4.8603 16.0003 4.5503 15.7203 4.5003 15.3603V15.2603V2.5603L1.2803 5.7803C1.0103 6.0503 0.600301 6.0703 0.300301 5.8503L0.220301 5.7803C-0.0496993 5.5103 -0.0696993 5.1003 0.150301 4.8003L0.220301 4.7203L4.7103 0.220301Z";

		/// <summary>
		///  The descending icon path data.
		/// </summary>
		public static string Descending { get; } = "M5.7775 15.78C5.5075 16.05 5.0975 16.07 4.7975 15.85L4.7175 15.78L0.2175 11.28C-0.0725003 10.99 -0.0725003 10.51 0.2175 10.22C0.4875 9.95 0.8975 9.93 1.1975 10.15L1.2775 10.22L4.4975 13.44L4.4975 0.740001C4.4975 0.360001 4.7775 0.05 5.1475 0H5.2475C5.6275 0 5.9375 0.280001 5.9875 0.640001V0.740001L5.9875 13.44L9.2075 10.22C9.4775 9.95 9.8875 9.93 10.1875 10.15L10.2675 10.22C10.5375 10.49 10.5575 10.9 10.3375 11.2L10.2675 11.28L5.7775 15.78Z";

		/// <summary>
		///  The icon path data of column picker tool icon.
		/// </summary>
		public static string ColumnPickerToolIcon { get; } = "M24 14v-4c-1.619 0-2.906.267-3.705-1.476-.697-1.663.604-2.596 1.604-3.596l-2.829-2.828c-1.033 1.033-1.908 2.307-3.666 1.575-1.674-.686-1.404-2.334-1.404-3.675h-4c0 1.312.278 2.985-1.404 3.675-1.761.733-2.646-.553-3.667-1.574l-2.829 2.828c1.033 1.033 2.308 1.909 1.575 3.667-.348.849-1.176 1.404-2.094 1.404h-1.581v4c1.471 0 2.973-.281 3.704 1.475.698 1.661-.604 2.596-1.604 3.596l2.829 2.829c1-1 1.943-2.282 3.667-1.575 1.673.687 1.404 2.332 1.404 3.675h4c0-1.244-.276-2.967 1.475-3.704 1.645-.692 2.586.595 3.596 1.604l2.828-2.829c-1-1-2.301-1.933-1.604-3.595l.03-.072c.687-1.673 2.332-1.404 3.675-1.404zm-12 2c-2.209 0-4-1.791-4-4s1.791-4 4-4 4 1.791 4 4-1.791 4-4 4z";

		/// <summary>
		///  The icon path data of column picker search icon.
		/// </summary>
		public static string ColumnPickerSearchIcon { get; } = "M24.027,46.333c-4.32,16.125-2.103,32.968,6.244,47.426c11.132,19.281,31.892,31.259,54.178,31.259  c8.411,0,16.745-1.729,24.474-5.03l32.507,56.303l12.99-7.5l-32.508-56.305c11.174-8.353,19.19-20.117,22.856-33.802  c4.32-16.125,2.103-32.968-6.244-47.426C127.393,11.978,106.633,0,84.347,0C73.435,0,62.647,2.899,53.148,8.383  C38.69,16.73,28.349,30.208,24.027,46.333z M84.347,15c16.944,0,32.727,9.104,41.188,23.759c6.344,10.988,8.029,23.789,4.745,36.044  c-3.283,12.255-11.143,22.499-22.131,28.842c-7.222,4.169-15.416,6.373-23.699,6.373c-16.944,0-32.727-9.104-41.188-23.759  c-6.344-10.988-8.029-23.788-4.745-36.043C41.801,37.96,49.66,27.717,60.648,21.373C67.87,17.204,76.064,15,84.347,15z";

		/// <summary>
		///  The icon path data of column picker clear icon.
		/// </summary>
		public static string ColumnPickerClearIcon { get; } = "M180.607,10.607l-79.696,79.697l79.696,79.697L170,180.607l-79.696-79.696l-79.696,79.696L0,170.001l79.696-79.697L0,10.607 L10.607,0.001l79.696,79.696L170,0.001L180.607,10.607z";

		/// <summary>
		///  The icon path data of trach bin icon.
		/// </summary>
		public static string TrashBinIcon { get; } = "M6.8 8.625c0 .102.0395.189.1184.264.08.074.1728.111.2816.111.1088 0 .2016-.037.2816-.111.0789-.075.1184-.162.1184-.264V4.875c0-.102-.0395-.189-.1184-.264-.08-.074-.1728-.111-.2816-.111-.1088 0-.2016.037-.2816.111-.0789.075-.1184.162-.1184.264v3.75Zm-2.4 0c0 .102.0395.189.1184.264.08.074.1728.111.2816.111.1088 0 .2016-.037.2816-.111.0789-.075.1184-.162.1184-.264V4.875c0-.102-.0395-.189-.1184-.264-.08-.074-.1728-.111-.2816-.111-.1088 0-.2016.037-.2816.111-.0789.075-.1184.162-.1184.264v3.75Zm4.9248 1.963c-.0128.094-.0416.182-.0875.264-.0459.082-.1035.152-.1749.21-.0704.059-.1515.106-.2432.141-.0917.031-.1877.047-.288.047H3.4688c-.208 0-.3872-.061-.5376-.182-.1461-.125-.2315-.285-.256-.48L1.6501 2.25h8.6997ZM4.8683 1.5c.0427-.113.1003-.215.176-.305.0747-.093.1621-.174.2624-.24.0992-.066.208-.117.3243-.152C5.7483.768 5.8709.75 6 .75s.2517.018.3691.053c.1163.035.2251.086.3243.152.1003.066.1877.147.2624.24.0757.09.1333.192.176.305H4.8683ZM12 1.875c0-.102-.0395-.189-.1184-.264-.08-.074-.1728-.111-.2816-.111H7.9627c-.0416-.215-.1248-.414-.2507-.598C7.5915.719 7.4421.561 7.2629.428 7.088.291 6.8917.186 6.6752.111 6.4587.037 6.2336 0 6 0s-.4587.037-.6752.111c-.2165.075-.4139.18-.5931.317-.176.133-.3253.291-.4501.474-.1216.184-.2027.383-.2443.598H.4c-.1088 0-.2016.037-.2816.111C.0395 1.686 0 1.773 0 1.875c0 .082.0171.148.0501.199.0373.051.0832.09.1376.117.0576.028.1227.045.1931.053.0715.008.1419.012.2133.012.0203 0 .0416 0 .0619 0L.7808 2.25c.0213 0 .0416 0 .0629 0l1.0379 8.42c.0245.187.0832.363.1749.527.0917.16.208.301.3499.422.1419.117.304.211.4875.281.1835.067.3744.1.5749.1H8.5312c.2005 0 .3915-.033.5749-.1.1835-.07.3456-.164.4875-.281.1419-.121.2581-.262.3499-.422.0917-.164.1504-.34.1749-.527l1.0379-8.42c.0331 0 .0704.002.112.006.0427 0 .0843 0 .1259 0 .0747 0 .1472-.004.2187-.012.0704-.008.1355-.023.1931-.047.0587-.027.1045-.066.1376-.117.0373-.051.0565-.119.0565-.205Z";

		/// <summary>
		///  The icon path data of add condition icon.
		/// </summary>
		public static string AddConditionIcon { get; } = "M6 0V5H11V6H6V11H5V6H0V5H5V0Z";

		/// <summary>
		///  The icon path data of add condition icon with mnemonic.
		/// </summary>
		public static string AddConditionIconMnemonic { get; } = "M6 0V3h3V4H6V8H5V4H2V3H5V0M2 10h7v1H2Z";

		/// <summary>
		///  The unchecked Office365 icon path data.
		/// </summary>
		public static string Office365Unchecked { get; } = "M 3 0 H 13 C 13 0 16 0 16 3 V 13 C 16 13 16 16 13 16 H 3 C 3 16 0 16 0 13 V 3 C 0 3 0 0 3 0 Z M 3 1 C 3 1 1 1 1 3 V 13 C 1 13 1 15 3 15 H 13 C 13 15 15 15 15 13 V 3 C 15 3 15 1 13 1 H 3 Z";

		/// <summary>
		///  The check Office365 icon path data.
		/// </summary>
		public static string Office365Check { get; } = "m 12.93 3.53  l -6.3355 7.1877 l -3.3963 -3.4086 l -0.8274 1.0251 l 4.2607 4.162 l 7.2 -8.0398 z";

		/// <summary>
		///  The plus Office365 icon path data.
		/// </summary>
		public static string Office365Plus { get; } = "M 4 7.375 H 7.375 V4 H 8.625 V7.375 H 12 V 8.625 H8.6255 V12 H 7.375 V8.625 H 4 V7.375 Z";

		/// <summary>
		///  The minus Office365 icon path data.
		/// </summary>
		public static string Office365Minus { get; } = "M 4 7.375 H 12 V 8.625 H 4 V7.375 Z";

		/// <summary>
		///  The grayed Office365 icon path data.
		/// </summary>
		public static string Office365Grayed { get; } = "M3 0H13C13 0 16 0 16 3V13C16 13 16 16 13 16H3C3 16 0 16 0 13V3C0 3 0 0 3 0ZM3 1C3 1 1 1 1 3V13C1 13 1 15 3 15H13C13 15 15 15 15 13V3C15 3 15 1 13 1H3ZM6 4H10C10 4 12 4 12 6V10C12 10 12 12 10 12H6C6 12 4 12 4 10V6C4 6 4 4 6 4Z";

		/// <summary>
		///  The center thumb icon default path data.
		/// </summary>
		public static string ThumbCenterDefault { get; } = "M 2.5,5 a 2.5,2.5 0 1,0 5,0 a 2.5,2.5 0 1,0 -5,0 Z";

		/// <summary>
		///  The center thumb icon hot path data.
		/// </summary>
		public static string ThumbCenterHot { get; } = "M 2,5 a 3,3 0 1,0 6,0 a 3,3 0 1,0 -6,0 Z";

		/// <summary>
		///  The center thumb icon pressed path data.
		/// </summary>
		public static string ThumbCenterPressed { get; } = "M 3,5 a 2,2 0 1,0 4,0 a 2,2 0 1,0 -4,0 Z";

		/// <summary>
		///  The thumb border path data.
		/// </summary>
		public static string ThumbBorder { get; } = "M 0 5 a 5,5 0 1,0 10,0a 5,5 0 1,0 -10,0 Z";

		/// <summary>
		///  The thumb back path data.
		/// </summary>
		public static string ThumbBack { get; } = "M 0.5,5 a 4.5,4.5 0 1,0 9,0a 4.5,4.5 0 1,0 -9,0 Z";

		/// <summary>
		///  The check mark path data.
		/// </summary>
		public static string CheckMark { get; } = "M9.2130175,3.8076935 L10,4.5636106 L5.6923075,9.1923084 L5.588757,9.1923084 L3,6.2929006 L3.7533283,5.5680485 L5.6923075,7.5355039 z";

		/// <summary>
		///  The rect of check box path data.
		/// </summary>
		public static string CheckBoxRect { get; } = "M1,1 L1,12 L12,12 L12,1 z M0,0 L0,13 L13,13 L13,0 z";

		/// <summary>
		///  The back of check box path data.
		/// </summary>
		public static string CheckBoxBack { get; } = "M0,0 L0,13 L13,13 L13,0 z";

		/// <summary>
		///  The indeterminate of check box path data.
		/// </summary>
		public static string CheckBoxIndeterminate { get; } = "M3,3 L10,3 L10,10 L3,10 z";

		/// <summary>
		///  The radio check path data.
		/// </summary>
		public static string RadioCheck { get; } = "M6.5,3 C8.4,3 10,4.5 10,6.5 C10,8.4 8.4,10 6.5,10 C4.56,10 3,8.4 3,6.5 C3,4.5 4.5,3 6.5,3 z M6,1 C6.0546875,1 6.1,1 6.1633244,1.0018234 L6.2688227,1 L6.2202759,1 C3.3461914,1.1567383 1,3.59375 1,6.5 C1,9.5 3.5,12 6.5,12 C9.5,12 12,9.5 12,6.5 C12,3.59375 9.6538086,1.1567383 6.3251495,1.0072631 L6.2688227,1 L6.3597488,1 C6.4063721,1 6.453125,1 6.5,1 z M6.5,0 C10,0 13,3 13,6.5 C13,10 10,13 6.5,13 C3,13 0,10 0,6.5 C0,3 3,0 6.5,0 z";

		/// <summary>
		///  The radio back path data.
		/// </summary>
		public static string RadioBack { get; } = "M6.5,1 C3.5,1 1,3.5 1,6.5 C1,9.5 3.5,12 6.5,12 C9.5,12 12,9.5 12,6.5 C12,3.5 9.5,1 6,1 z";

		/// <summary>
		///  The radio border path data.
		/// </summary>
		public static string RadioBorder { get; } = "M6.5,1 C3.5,1 1,3.5 1,6.5 C1,9.5 3.5,12 6.5,12 C9.5,12 12,9.5 12,6.5 C12,3.5 9.5,1 6,1 z M6.5,0 C10,0 13,3 13,6.5 C13,10 10,13 6.5,13 C3,13 0,10 0,6.5 C0,3 3,0 6.5,0 z";

		/// <summary>
		///  The more path data.
		/// </summary>
		public static string More { get; } = "M0, 3 a 1.6,1.6 0 1,0 3.2,0 a 1.6,1.6 0 1,0 -3.2,0zM5, 3 a 1.6,1.6 0 1,0 3.2,0 a 1.6,1.6 0 1,0 -3.2,0zM10, 3 a 1.6,1.6 0 1,0 3.2,0 a 1.6,1.6 0 1,0 -3.2,0z";

		/// <summary>
		///  The plus path data.
		/// </summary>
		public static string Plus { get; } = "M8 3h-3v-3h-2v3h-3v2h3v3h2v-3h3z";

		/// <summary>
		///  The minus path data.
		/// </summary>
		public static string Minus { get; } = "M0 3h8v2h-8z";

		/// <summary>
		///  The arrow up path data.
		/// </summary>
		public static string ArrowUp2 { get; } = "M0,4 L1.75,4 L3.5,2 L5.25,4 L7,4 L3.5,0 z";

		/// <summary>
		///  The arrow down path data.
		/// </summary>
		public static string ArrowDown2 { get; } = "M0,0 L1.75,0 L3.5,2 L5.25,0 L7,0 L3.5,4 z";

		/// <summary>
		///  The arrow right path data.
		/// </summary>
		public static string ArrowRight { get; } = "M6.5,6 L10,9.5 L6.5,13 z";

		/// <summary>
		///  The True-Type font path data.
		/// </summary>
		public static string TrueTypeFont { get; } = "M77.629,63.978V7.824H87.76c6.352,0,10.8,0.603,13.343,1.806c4.547,2.207,8.124,5.167,10.733,8.878  c2.607,3.712,4.98,9.816,7.12,18.307h3.613V0H0.389v36.814h3.812c1.537-10.03,5.215-17.755,11.033-23.172 c4.146-3.878,10.8-5.818,19.963-5.818h9.83v104.928c0,6.818-0.369,11.032-1.104,12.639c-1.003,2.275-2.375,3.878-4.113,4.814 c-2.407,1.404-5.584,2.104-9.529,2.104h-4.515v3.713h71.222v-3.713h-4.514c-3.879,0-6.939-0.651-9.177-1.955 c-2.241-1.305-3.747-2.824-4.515-4.562c-0.77-1.742-1.153-6.086-1.153-13.041v-11.958h3.613 c1.539-10.031,5.216-17.755,11.035-23.172c4.145-3.879,10.8-5.819,19.963-5.819h9.829v104.926c0,6.819-0.371,11.034-1.103,12.639 c-1.003,2.275-2.375,3.877-4.114,4.816c-2.407,1.401-5.584,2.105-9.53,2.105h-4.515V200h71.223v-3.708h-4.513 c-3.881,0-6.94-0.652-9.179-1.957c-2.241-1.305-3.746-2.824-4.516-4.563c-0.769-1.74-1.151-6.088-1.151-13.042V71.803h10.13 c6.354,0,10.799,0.602,13.343,1.804c4.547,2.208,8.124,5.167,10.731,8.878c2.609,3.712,4.983,9.816,7.125,18.309h3.61V63.978H77.629 z";

		/// <summary>
		///  The OpenType font path data.
		/// </summary>
		public static string OpenTypeFont { get; } = "m 72.565233,174.74152 c -16.033206,0 -28.988469,-2.74878 -38.862667,-8.24633 C 23.82837,160.9985 16.420897,153.49134 11.484321,143.97546 6.5467011,134.4587 4.0778914,125.18835 4.0778914,116.16351 4.0778914,97.949544 10.28688,79.594063 22.703816,61.093529 35.120753,42.593871 51.864093,27.785756 72.932796,16.668311 94.002542,5.55174 114.80363,-0.00610858 135.33713,-0.00610858 c 12.02542,0 23.43861,2.54257818 34.24367,7.62860808 10.803,5.0869045 19.21008,12.1834055 25.22436,21.2895045 6.01323,9.107848 9.02037,18.295204 9.02037,27.566441 0,20.756524 -7.87187,41.574211 -23.61248,62.453935 -15.74062,20.87884 -33.43672,35.99451 -53.08827,45.34788 -14.86492,6.97505 -33.048311,10.46126 -54.559547,10.46126 z M 130.49428,10.084694 c -7.72298,0 -14.2964,1.169062 -19.72446,3.508059 -5.42596,2.338123 -11.07267,6.255092 -16.938044,11.75178 -5.867459,5.496686 -11.830713,13.352466 -17.892884,23.566465 -6.06113,10.214 -11.757824,24.099448 -17.084871,41.657218 -5.32809,17.556884 -7.993695,32.200744 -7.993695,43.931544 0,10.00868 2.591678,17.57875 7.773991,22.70497 5.182313,5.12709 11.828629,7.69151 19.94415,7.69151 10.754056,0 19.895213,-2.99516 27.424503,-8.98289 14.95968,-11.89508 27.15588,-29.35062 36.59275,-52.36314 9.43477,-23.01251 14.15166,-43.502544 14.15166,-61.470098 0,-11.239766 -2.51776,-19.383007 -7.55324,-24.427971 -5.0355,-5.04409 -11.26845,-7.567447 -18.69986,-7.567447 z";

		/// <summary>
		/// The path data for delete icon.
		/// </summary>
		public static string Delete { get; } = "M9.938,17.221c0.552,0,1-0.389,1-0.869V9.088c0-0.479-0.448-0.868-1-0.868s-1,0.389-1,0.868v7.263 C8.938,16.832,9.386,17.221,9.938,17.221z M14.063,17.221c0.552,0,1-0.389,1-0.869V9.088c0-0.479-0.448-0.868-1-0.868s-1,0.389-1,0.868v7.263 C13.063,16.832,13.511,17.221,14.063,17.221z M19.063,4.251h-4.025c-0.065-0.681-0.62-1.219-1.318-1.219h-3.438c-0.698,0-1.253,0.538-1.318,1.219H4.938 C4.42,4.251,4,4.671,4,5.189s0.42,0.938,0.938,0.938H4.97v12.045c0,1.541,1.254,2.795,2.795,2.795h8.471 c1.542,0,2.796-1.254,2.796-2.795V6.126h0.031C19.58,6.126,20,5.707,20,5.189S19.58,4.251,19.063,4.251z M17.07,18.172 c0,0.461-0.375,0.835-0.835,0.835H7.765c-0.46,0-0.834-0.374-0.834-0.835V6.126h10.14V18.172z";

		/// <summary>
		/// The path data for up icon.
		/// </summary>
		public static string Up { get; } = "M14.283,10.434L8,4.151 1.717,10.435 3.132,11.849 8,6.979 12.869,11.849z";

		/// <summary>
		/// The path data for down icon.
		/// </summary>
		public static string Down { get; } = "M1.717,5.566L8,11.849 14.283,5.565 12.868,4.151 8,9.021 3.131,4.151z";

		/// <summary>
		/// The path data for bold icon.
		/// </summary>
		public static string Bold { get; } = "M7.365,18V6h4.119c1.49,0,2.651,0.276,3.489,0.829c0.834,0.552,1.25,1.375,1.25,2.468 c0,0.571-0.135,1.08-0.402,1.524c-0.27,0.445-0.686,0.78-1.244,1.005c0.703,0.16,1.221,0.48,1.557,0.96s0.502,1.035,0.502,1.661 c0,1.17-0.391,2.055-1.178,2.653C14.672,17.7,13.545,18,12.078,18H7.365z M10.159,11.003h1.384 c0.631-0.011,1.104-0.133,1.417-0.367c0.314-0.234,0.47-0.576,0.47-1.026c0-0.511-0.16-0.884-0.478-1.118 c-0.319-0.233-0.808-0.35-1.468-0.35h-1.325V11.003z M10.159,12.849v3.009h1.919c0.593,0,1.04-0.117,1.336-0.352 c0.297-0.232,0.443-0.591,0.443-1.074c0-0.522-0.127-0.916-0.383-1.184c-0.256-0.266-0.668-0.399-1.239-0.399H10.159z";

		/// <summary>
		/// The path data for italic icon.
		/// </summary>
		public static string Italic { get; } = "M18.305,6.11C18.251,6.041,18.167,6,18.079,6h-7.68c-0.131,0-0.247,0.09-0.277,0.22L9.806,7.528 C9.785,7.613,9.804,7.704,9.857,7.772c0.056,0.069,0.139,0.11,0.227,0.11h2.698l-4.011,8.235H6.238 c-0.134,0-0.249,0.092-0.28,0.221l-0.316,1.308c-0.021,0.085,0,0.176,0.054,0.245C5.75,17.959,5.834,18,5.922,18H13.6 c0.133,0,0.248-0.091,0.279-0.22l0.316-1.308c0.021-0.086,0-0.176-0.055-0.245c-0.054-0.069-0.137-0.11-0.226-0.11h-2.657 l4.01-8.235h2.495c0.133,0,0.248-0.091,0.279-0.22l0.315-1.307C18.379,6.269,18.359,6.179,18.305,6.11z";

		/// <summary>
		/// The path data for underline icon.
		/// </summary>
		public static string Underline { get; } = "M 4.5 19 V 18 l 14.5 0 V 19 H 4.5 M 11.956 16.267 c 0.969 0 1.801 -0.174 2.496 -0.521 c 0.697 -0.347 1.229 -0.842 1.596 -1.484 c 0.369 -0.644 0.553 -1.394 0.553 -2.251 v -7.51 h -1.898 v 7.327 c 0 1.879 -0.895 2.818 -2.683 2.818 c -0.921 0 -1.604 -0.228 -2.048 -0.683 c -0.445 -0.455 -0.667 -1.161 -0.667 -2.119 V 4.501 H 7.399 v 7.479 c 0 1.333 0.399 2.382 1.199 3.144 C 9.397 15.885 10.517 16.267 11.956 16.267 z";

		/// <summary>
		/// The path data for strikeout icon.
		/// </summary>
		public static string Strikeout { get; } = "M18.959,11.543h-4.772H8.865H5.041v1.914h8.688c0.755,0.396,1.071,0.852,1.071,1.538c0,1.134-1.032,1.625-2.556,1.625 c-1.557,0-2.707-0.711-3.452-2.184l-1.675,0.88c0.795,1.895,2.555,3.182,5.043,3.182c2.979,0,4.721-1.607,4.721-3.656 c0-0.542-0.111-0.992-0.296-1.385h2.373V11.543zM11.188,10.543c-1.037-0.408-1.516-0.845-1.516-1.69c0-0.914,0.796-1.422,2.184-1.422c1.354,0,2.42,0.575,3.164,1.828 l1.54-1.066c-0.762-1.473-2.217-2.691-4.688-2.691c-2.538,0-4.281,1.405-4.281,3.536c0,0.603,0.125,1.094,0.35,1.505H11.188z";

		/// <summary>
		/// The path data for ForeColor icon.
		/// </summary>
		public static string ForeColor { get; } = "M12.044,15.833l-1.172-3.258H6.387L5.24,15.833H3.218L7.606,4.054h2.087l4.389,11.779H12.044z M10.367,10.922l-1.1-3.193 c-0.08-0.214-0.191-0.551-0.333-1.011c-0.142-0.46-0.239-0.797-0.293-1.011C8.497,6.365,8.286,7.084,8.008,7.865l-1.059,3.057 H10.367zM22.782,12.945h6l-3,3L22.782,12.945z";

		/// <summary>
		/// The path data for BackColor icon.
		/// </summary>
		public static string BackColor { get; } = "M8.382,5.303l-1.96,1.944l-4.397,4.324l5.731,5.73l6.269-6.357L8.382,5.303z M3.905,10.944l3.403-3.403 l0.626-0.627l0.359-0.357l4.479,4.388H3.905zM15.796,13.868c-0.341-0.491-0.69-0.896-0.692-0.9l-0.101-0.117l-0.101,0.117 c-0.002,0.004-0.352,0.409-0.692,0.9c-0.468,0.674-0.707,1.184-0.707,1.516c0,0.809,0.673,1.467,1.5,1.467s1.5-0.658,1.5-1.467 C16.503,15.052,16.264,14.542,15.796,13.868zM5.19,3.619c0.142,0,0.268,0.057,0.367,0.142l0.005-0.004l0.022,0.022C5.593,3.787,5.6,3.795,5.608,3.803 l0.628,0.628l1.586,1.585l0.645-0.645L6.334,3.24C6.059,2.912,5.651,2.698,5.189,2.698c-0.827,0-1.499,0.671-1.499,1.5 c0,0.397,0.157,0.756,0.41,1.024L4.095,5.228l2.258,2.257L6.998,6.84L5.745,5.587C5.747,5.586,5.749,5.586,5.75,5.585L4.742,4.577 l0.012-0.012C4.668,4.465,4.612,4.339,4.612,4.197C4.612,3.878,4.871,3.619,5.19,3.619zM23.975,13.851h6l-3,3L23.975,13.851z";

		/// <summary>
		/// The path data for BorderColor icon.
		/// </summary>
		public static string BorderColor { get; } = "M17.967,3H3.479C3.062,3,2.723,3.338,2.723,3.755v12.49C2.723,16.662,3.062,17,3.479,17h14.488 c0.417,0,0.756-0.338,0.756-0.755V3.755C18.723,3.338,18.384,3,17.967,3z M17.223,9.25h-5.75V4.5h5.75V9.25z M9.973,4.5v4.75h-5.75 V4.5H9.973z M4.223,10.75h5.75v4.75h-5.75V10.75z M11.473,15.5v-4.75h5.75v4.75H11.473zM23.277,13.188h6l-3,3L23.277,13.188z";

		/// <summary>
		/// The path data for GRid icon.
		/// </summary>
		public static string Grid { get; } = "M19.244,5H4.756C4.339,5,4,5.338,4,5.755v12.49C4,18.662,4.339,19,4.756,19h14.488 C19.661,19,20,18.662,20,18.245V5.755C20,5.338,19.661,5,19.244,5z M18.5,11.25h-5.75V6.5h5.75V11.25z M11.25,6.5v4.75H5.5V6.5 H11.25z M5.5,12.75h5.75v4.75H5.5V12.75z M12.75,17.5v-4.75h5.75v4.75H12.75z";

		/// <summary>
		/// The path data for down arrow icon.
		/// </summary>
		public static string DownArrow { get; } = "M4,6h8l-4,4L4,6z";

		/// <summary>
		/// The path data for up arrow icon.
		/// </summary>
		public static string UpArrow { get; } = "M12,10H4l4-4L12,10z";

		/// <summary>
		/// The path data for transparent icon.
		/// </summary>
		public static string Transparent { get; } = "M19,18.152l-2.591-2.592l0,0l-5.39-5.39L6.331,5.482L5,6.813l3.121,3.121 c-0.81,1.456-1.223,2.614-1.223,3.448c0,2.832,2.242,5.135,5,5.135c1.32,0,2.511-0.539,3.401-1.404l2.369,2.369L19,18.152zM16.898,13.383c0-1.162-0.791-2.946-2.356-5.302c-1.141-1.722-2.3-3.142-2.311-3.155l-0.333-0.408 l-0.334,0.408c-0.008,0.01-0.601,0.739-1.352,1.776l6.686,6.686C16.898,13.386,16.898,13.385,16.898,13.383z";

		/// <summary>
		/// The path data for edit icon.
		/// </summary>
		public static string Edit1 { get; } = "M9.191,3.828 L2.329,10.691 2,14.004 5.313,13.676 12.176,6.812zM13.789,4.176L11.82,2.207c-0.281-0.281-0.703-0.281-0.985,0L10.203,2.84l2.954,2.954l0.632-0.633 C14.07,4.879,14.07,4.458,13.789,4.176z";

		/// <summary>
		/// The path data for plus icon.
		/// </summary>
		public static string Plus1 { get; } = "M10,2c-4.418,0-8,3.582-8,8s3.582,8,8,8s8-3.582,8-8S14.418,2,10,2z M10,16.5c-3.584,0-6.5-2.916-6.5-6.5 S6.416,3.5,10,3.5s6.5,2.916,6.5,6.5S13.584,16.5,10,16.5zM11,6 L9,6 9,9 6,9 6,11 9,11 9,14 11,14 11,11 14,11 14,9 11,9z";

		/// <summary>
		/// The path data for align icon.
		/// </summary>
		public static string Align { get; } = "M5.0,5.484h14v1h-14zM5,13.505h14v1h-14zM7.0,9.495h10v1h-10zM7.0,17.516h10v1h-10z";

		/// <summary>
		/// The path data for align left icon.
		/// </summary>
		public static string AlignLeft { get; } = "M10.859,5.533V7v1.5h1.5H20.5v7h-8.141h-1.5V17v1.467L4.16,12L10.859,5.533 M12.359,2L2,12l10.359,10v-5H22 V7h-9.641V2L12.359,2z";

		/// <summary>
		/// The path data for align right icon.
		/// </summary>
		public static string AlignRight { get; } = "M13.141,5.533L19.84,12l-6.699,6.467V17v-1.5h-1.5H3.5v-7h8.141h1.5V7V5.533 M11.641,2v5H2v10h9.641v5L22,12 L11.641,2L11.641,2z";

		/// <summary>
		/// The path data for align top icon.
		/// </summary>
		public static string AlignTop { get; } = "M12,4.16l6.467,6.7H17h-1.5v1.5V20.5h-7v-8.141v-1.5H7H5.533L12,4.16 M12,2L2,12.359h5V22h10v-9.641h5L12,2 L12,2z";

		/// <summary>
		/// The path data for align bottom icon.
		/// </summary>
		public static string AlignBottom { get; } = "M15.5,3.5v8.142v1.5H17h1.467L12,19.84l-6.467-6.698H7h1.5v-1.5V3.5H15.5 M17,2H7v9.642H2L12,22l10-10.358 h-5V2L17,2z";

		/// <summary>
		/// The path data for align topleft icon.
		/// </summary>
		public static string AlignTopLeft { get; } = "M4.688,4.688l9.311,0.164l-1.038,1.038L11.9,6.951l1.061,1.061l5.757,5.757l-4.95,4.949l-5.757-5.756 L6.95,11.9L5.89,12.962l-1.037,1.037L4.688,4.688 M3.161,3.161l0.254,14.396l3.535-3.535l6.817,6.816l7.071-7.07l-6.817-6.817 l3.536-3.536L3.161,3.161L3.161,3.161z";

		/// <summary>
		/// The path data for align topright icon.
		/// </summary>
		public static string AlignTopRight { get; } = "M19.312,4.688l-0.164,9.311l-1.037-1.037l-1.061-1.061l-1.061,1.061l-5.757,5.756l-4.95-4.949l5.757-5.757 L12.1,6.951l-1.061-1.061l-1.038-1.038L19.312,4.688 M20.839,3.161L6.442,3.415l3.536,3.536l-6.817,6.817l7.071,7.07l6.817-6.816 l3.535,3.535L20.839,3.161L20.839,3.161z";

		/// <summary>
		/// The path data for align bottonleft icon.
		/// </summary>
		public static string AlignBottomLeft { get; } = "M13.768,5.282l4.95,4.949l-5.757,5.757L11.9,17.049l1.061,1.061l1.038,1.038l-9.311,0.164l0.164-9.311 l1.037,1.037l1.061,1.061l1.061-1.061L13.768,5.282 M13.768,3.161L6.95,9.978L3.415,6.442L3.161,20.839l14.396-0.254l-3.536-3.536 l6.817-6.817L13.768,3.161L13.768,3.161z";

		/// <summary>
		/// The path data for align bottomright icon.
		/// </summary>
		public static string AlignBottomRight { get; } = "M10.231,5.283l5.757,5.756l1.061,1.061l1.061-1.061l1.038-1.038l0.164,9.311l-9.311-0.164l1.037-1.037 l1.061-1.061l-1.061-1.061l-5.756-5.757L10.231,5.283 M10.231,3.161l-7.07,7.071l6.816,6.817l-3.535,3.535l14.396,0.254 L20.585,6.442l-3.536,3.536L10.231,3.161L10.231,3.161z";

		/// <summary>
		/// The path data for histogram icon.
		/// </summary>
		public static string Histogram { get; } = "M11.235,2v3h-3v3h-3v3h-3v7h3h1h2h1h2h1h3V2H11.235z M5.235,17h-2v-5h2V17z M8.235,17h-2v-6V9h2V17z M11.235,17h-2V8V6h2V17z M14.235,17h-2V5V3h2V17zM23.765,13.133h6l-3,3L23.765,13.133z";

		/// <summary>
		/// The path data for gradient icon.
		/// </summary>
		public static string Gradient { get; } = "M17,7v10H7V7H17 M18.5,5.5h-13v13h13V5.5L18.5,5.5z";

		/// <summary>
		/// The path data for expresstion icon.
		/// </summary>
		public static string Expression { get; } = "M11.595,7.305c0.335,0.521,0.566,1.092,0.704,1.717 c0.341-0.506,0.6-0.86,0.775-1.063c0.233-0.273,0.425-0.45,0.576-0.532c0.153-0.082,0.314-0.123,0.486-0.123 c0.191,0,0.338,0.052,0.443,0.157c0.102,0.104,0.152,0.246,0.152,0.423c0,0.168-0.051,0.305-0.152,0.412 c-0.105,0.106-0.232,0.16-0.387,0.16c-0.112,0-0.24-0.02-0.384-0.06c-0.146-0.041-0.244-0.062-0.303-0.062 c-0.147,0-0.286,0.053-0.417,0.158c-0.184,0.143-0.404,0.449-0.671,0.916c0.298,1.048,0.533,1.687,0.711,1.917 c0.105,0.136,0.213,0.204,0.32,0.204c0.089,0,0.171-0.024,0.235-0.068c0.103-0.073,0.258-0.257,0.467-0.55l0.188,0.109 c-0.306,0.496-0.607,0.846-0.9,1.047c-0.223,0.158-0.444,0.236-0.661,0.236c-0.223,0-0.408-0.051-0.556-0.148 c-0.149-0.1-0.282-0.263-0.396-0.488c-0.113-0.225-0.252-0.585-0.408-1.082c-0.408,0.521-0.729,0.901-0.961,1.141 s-0.426,0.395-0.578,0.468c-0.153,0.073-0.317,0.11-0.492,0.11c-0.181,0-0.324-0.052-0.43-0.157c-0.108-0.104-0.16-0.241-0.16-0.407 c0-0.18,0.057-0.326,0.173-0.44c0.114-0.114,0.261-0.173,0.439-0.173c0.092,0,0.2,0.027,0.318,0.084 c0.174,0.083,0.3,0.125,0.376,0.125c0.102,0,0.192-0.021,0.273-0.063c0.104-0.053,0.236-0.166,0.398-0.341 c0.098-0.108,0.276-0.338,0.539-0.69c-0.335-1.244-0.598-1.987-0.785-2.23c-0.12-0.158-0.27-0.236-0.45-0.236 c-0.095,0-0.211,0.015-0.348,0.042L9.77,7.619L11.595,7.305z M10.388,3.5c0.385,0,0.665,0.074,0.84,0.222 c0.174,0.148,0.261,0.341,0.261,0.578c0,0.208-0.059,0.374-0.174,0.496c-0.116,0.123-0.261,0.184-0.434,0.184 c-0.159,0-0.292-0.05-0.396-0.15s-0.157-0.22-0.157-0.361c0-0.101,0.033-0.207,0.101-0.319c0.065-0.112,0.1-0.189,0.1-0.229 c0-0.044-0.017-0.08-0.047-0.108c-0.028-0.028-0.067-0.042-0.116-0.042c-0.237,0-0.479,0.146-0.728,0.438 c-0.41,0.47-0.738,1.211-0.985,2.226h0.87l-0.21,0.704H8.464L7.759,9.917c-0.327,1.312-0.647,2.261-0.962,2.851 c-0.313,0.59-0.678,1.025-1.097,1.309C5.28,14.358,4.801,14.5,4.26,14.5c-0.342,0-0.592-0.064-0.752-0.195 c-0.161-0.13-0.24-0.284-0.24-0.46c0-0.165,0.065-0.308,0.198-0.427c0.133-0.121,0.307-0.182,0.523-0.182 c0.18,0,0.317,0.047,0.415,0.139c0.097,0.093,0.144,0.209,0.144,0.349c0,0.128-0.03,0.225-0.09,0.286 c-0.06,0.063-0.09,0.104-0.09,0.123l0.03,0.042c0.023,0.021,0.052,0.03,0.084,0.03c0.12,0,0.222-0.038,0.307-0.113 c0.212-0.189,0.37-0.418,0.475-0.687c0.072-0.185,0.211-0.671,0.415-1.462l1.227-4.805H6.071l0.196-0.704 C6.569,6.439,6.786,6.401,6.924,6.32c0.137-0.08,0.28-0.261,0.433-0.541c0.441-0.815,0.908-1.398,1.396-1.75 C9.24,3.676,9.786,3.5,10.388,3.5z";

		/// <summary>
		/// The path data for checkbox icon.
		/// </summary>
		public static string CheckBox { get; } = "M13.943,3.396l-8.681,8.681c-0.076,0.077-0.199,0.077-0.276,0L0.057,7.148c-0.076-0.077-0.076-0.2,0-0.276 l1.198-1.198c0.077-0.076,0.199-0.076,0.276,0l3.593,3.593l7.344-7.344c0.077-0.076,0.2-0.076,0.275,0l1.199,1.198 C14.019,3.196,14.019,3.319,13.943,3.396z";

		/// <summary>
		/// The path data for arrow left.
		/// </summary>
		public static string ArrowLeft { get; } = "M10,6 L6.5,9.5 L10,13 z";

		/// <summary>
		/// The path data for first record icon.
		/// </summary>
		public static string FirstRecord { get; } = "M0,1 L1,1 1,14 0,14z M2,7 L8,1 8,14 2,8z M9,7 L15,1 15,14 9,8z";

		/// <summary>
		/// The path data for last record icon.
		/// </summary>
		public static string LastRecord { get; } = "M0,1 L6,7 6,8 0,14z M7,1 L13,7 13,8 7,14z M14,1 L15,1 15,14 14,14z";

		/// <summary>
		/// The path data for abort icon.
		/// </summary>
		public static string Cancel { get; } = "M12 2C17.5 2 22 6.5 22 12S17.5 22 12 22 2 17.5 2 12 6.5 2 12 2M12 4C10.1 4 8.4 4.6 7.1 5.7L18.3 16.9C19.3 15.5 20 13.8 20 12C20 7.6 16.4 4 12 4M16.9 18.3L5.7 7.1C4.6 8.4 4 10.1 4 12C4 16.4 7.6 20 12 20C13.9 20 15.6 19.4 16.9 18.3Z";

		/// <summary>
		/// The path data for refresh icon.
		/// </summary>
		public static string Refresh { get; } = "M17.65,6.35C16.2,4.9 14.21,4 12,4A8,8 0 0,0 4,12A8,8 0 0,0 12,20C15.73,20 18.84,17.45 19.73,14H17.65C16.83,16.33 14.61,18 12,18A6,6 0 0,1 6,12A6,6 0 0,1 12,6C13.66,6 15.14,6.69 16.22,7.78L13,11H20V4L17.65,6.35Z";

		/// <summary>
		/// The path data for mmnu down icon.
		/// </summary>
		public static string MenuDown { get; } = "M2,1 L13,1 13,4 2,4z M2,8 L13,8 13,9 8,14 7,14 2,9z";

		/// <summary>
		/// The path data for menu right icon.
		/// </summary>
		public static string MenuRight { get; } = "M1,2 L1,13 4,13 4,2z M8,2 L8,13 9,13 14,8 14,7 9,2z";

		/// <summary>
		/// The path data for close button icon.
		/// </summary>
		public static string CloseButton { get; } = C1VectorIcon.UseDirect2DRenderer
			? "m 4.25 5 L 0.25 9 L 1 9.75 L 5 5.75 L 9 9.75 L 9.75 9 L 5.75 5 L 9.75 1 L 9 0.25 L 5 4.25 L 1 0.25 L 0.25 1 z"
			: "m 4.5 5 L 0.25 9.25 L 0.75 9.75 L 5 5.5 L 9.25 9.75 L 9.75 9.25 L 5.5 5 L 9.75 0.75 L 9.25 0.25 L 5 4.5 L 0.75 0.25 L 0.25 0.75 z";

		/// <summary>
		/// The path data for restore button icon.
		/// </summary>
		public static string RestoreButton { get; } = C1VectorIcon.UseDirect2DRenderer
			? "m 3 1 L 9 1 L 9 7 L 8 7 L 8 2 L 3 2 L 3 1 M 1 9 L 1 3 L 7 3 L 7 9 L 1 9 M 10 8 L 10 0 L 2 0 L 2 2 L 0 2 V 10 L 8 10 L 8 8 L 10 8 z"
			: "m 2.5 0.5 L 9 0.5 L 9 7 L 7.5 7 L 7.5 2 L 2.5 2 L 2.5 0.5 M 0.5 9 L 0.5 2.5 L 7 2.5 L 7 9 L 0.5 9 M 9.5 7.5 L 9.5 0 L 2 0 L 2 2 L 0 2 V 9.5 L 7.5 9.5 L 7.5 7.5 L 9.5 7.5 M 10 10 z";

		/// <summary>
		/// The path data for minimize button icon.
		/// </summary>
		public static string MinimizeButton { get; } = C1VectorIcon.UseDirect2DRenderer ? "m 0 5.5 L 0 4.5 L 10 4.5 L 10 5.5 z" : "m 0 5.5 L 0 5 L 10 5 L 10 5.5 z";

		/// <summary>
		/// The path data for maximize button icon.
		/// </summary>
		public static string MaximizeButton { get; } = C1VectorIcon.UseDirect2DRenderer
			? "M 10 10 L 10 0 L 0 0 L 0 10 L 1 9 L 1 1 L 9 1 L 9 9 L 1 9 L 0 10 L 10 10 z"
			: "M 9.5 9.5 L 9.5 0 L 0 0 L 0 9.5 L 0.5 9 L 0.5 0.5 L 9 0.5 L 9 9 L 0.5 9 L 0 9.5 L 9.5 9.5 M 10 10 z";

		/// <summary>
		/// The path data for help button icon.
		/// </summary>
		public static string HelpButton { get; } = "M14.601 21.5c0 1.38-1.116 2.5-2.499 2.5-1.378 0-2.499-1.12-2.499-2.5s1.121-2.5 2.499-2.5c1.383 0 2.499 1.119 2.499 2.5zm-2.42-21.5c-4.029 0-7.06 2.693-7.06 8h3.955c0-2.304.906-4.189 3.024-4.189 1.247 0 2.57.828 2.684 2.411.123 1.666-.767 2.511-1.892 3.582-2.924 2.78-2.816 4.049-2.816 7.196h3.943c0-1.452-.157-2.508 1.838-4.659 1.331-1.436 2.986-3.222 3.021-5.943.047-3.963-2.751-6.398-6.697-6.398z";
	}
}
