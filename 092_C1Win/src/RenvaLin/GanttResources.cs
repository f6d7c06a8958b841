/*
 * Loads the Gantt view's embedded cursors and bitmaps once, in a static constructor, and keeps
 * them in static fields with a few named colors and a table of default bar styles. The constructor
 * matches each manifest resource by its last two dot-separated name parts. Named files go to
 * single fields, and numbered Bar and Shape PNGs go into indexed arrays. DrawShape and DrawBar
 * then read those arrays. Each one flattens a picture onto a caller-given background, passes it
 * through GanttHelpers.ReplaceMagentaKey, and draws it centered in a target rectangle.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;

namespace C1.Win.RenvaLin
{
    /// <summary>
    /// Static helper class
    /// </summary>
    static internal class GanttResources
    {
		/// <summary>
		/// Each array is indexed by the number in its resource name. Bar arrays hold slots 0–9 and
		/// shape arrays 0–25. A slot stays null when no matching resource is embedded.
		/// </summary>
		internal static readonly Bitmap[] BarHighlightImages;
		internal static readonly Bitmap[] BarImages;
		internal static readonly Bitmap[] ShapeHighlightImages;
		internal static readonly Bitmap[] ShapeImages;
		/// <summary>
		/// Maps each BarType to its default style and is filled by InitBarStyles. The field is not
		/// readonly, so callers can replace or edit entries after type initialization.
		/// </summary>
		internal static Dictionary<BarType, BarStyle> BarStyles;
		/// <summary>
		/// These colors are plain static fields rather than readonly ones, so any code in the
		/// assembly can reassign them at run time.
		/// </summary>
		internal static Color RedColor;
		internal static Color LightRedColor;
		internal static Color SlateColor;
		internal static Color SilverColor;
		internal static Color OrangeColor;
		internal static Color SmokeColor;
		internal static Color ChiffonColor;

		/// <summary>
		/// Each cursor stays null unless a resource with the matching short name, such as
		/// "AddLink.cur", is embedded.
		/// </summary>
		internal static readonly Cursor AddLinkCursor;
		internal static readonly Cursor ChangePercentCursor;
		internal static readonly Cursor CreateTaskCursor;
		internal static readonly Cursor MoveTaskCursor;
		internal static readonly Cursor StretchLeftCursor;
		internal static readonly Cursor StretchRightCursor;
		internal static readonly Cursor TaskMovingCursor;
		internal static readonly Cursor SplitTaskCursor;

		internal static readonly Bitmap LinkArrowDownImage;
		internal static readonly Bitmap LinkArrowLeftImage;
		internal static readonly Bitmap LinkArrowRightImage;
		internal static readonly Bitmap LinkArrowUpImage;
		internal static readonly Bitmap PaletteImage;
		internal static readonly Bitmap LargeAimImage;
		internal static readonly Bitmap SmallAimImage;
		internal static readonly Bitmap LargeSelectionImage;
		internal static readonly Bitmap SmallSelectionImage;

		/// <summary>
		/// Taken from the up-arrow image's size. The other arrow images are not measured.
		/// </summary>
		internal static readonly int LinkArrowHeight;
		internal static readonly int LinkArrowWidth;

		/// <summary>
		/// The arrays must be allocated before the resource loop, because the default branch writes
		/// into them by index.
		/// </summary>
		static GanttResources()
        {
			BarHighlightImages = new Bitmap[10];
			BarImages = new Bitmap[10];
			ShapeHighlightImages = new Bitmap[26];
			ShapeImages = new Bitmap[26];
			RedColor = Color.Red;
			LightRedColor = Color.FromArgb(240, 106, 106);
			SlateColor = Color.FromArgb(160, 160, 180);
			SilverColor = Color.Silver;
			OrangeColor = Color.Orange;
			SmokeColor = Color.WhiteSmoke;
			ChiffonColor = Color.LemonChiffon;

			Assembly assembly = Assembly.GetExecutingAssembly();
			foreach (string name in assembly.GetManifestResourceNames())
			{
				// Finds the last dot, then the one before it, so "X.Y.AddLink.cur" gives
				// "AddLink.cur". With no dot, index is -1 and the whole name is kept. With one
				// dot, the second search returns -1 and the whole name is kept too.
				int index = name.LastIndexOf('.');
				if (index >= 0)
				{
					index = name.LastIndexOf('.', index - 1);
				}
				string shortName = name.Substring(index + 1);

				switch (shortName)
				{
					case "AddLink.cur":
						AddLinkCursor = new Cursor(assembly.GetManifestResourceStream(name));
						break;
					case "ChangePercent.cur":
						ChangePercentCursor = new Cursor(assembly.GetManifestResourceStream(name));
						break;
					case "CreateTask.cur":
						CreateTaskCursor = new Cursor(assembly.GetManifestResourceStream(name));
						break;
					case "MoveTask.cur":
						MoveTaskCursor = new Cursor(assembly.GetManifestResourceStream(name));
						break;
					case "SplitTask.cur":
						SplitTaskCursor = new Cursor(assembly.GetManifestResourceStream(name));
						break;
					case "StretchLeft.cur":
						StretchLeftCursor = new Cursor(assembly.GetManifestResourceStream(name));
						break;
					case "StretchRight.cur":
						StretchRightCursor = new Cursor(assembly.GetManifestResourceStream(name));
						break;
					case "TaskMoving.cur":
						TaskMovingCursor = new Cursor(assembly.GetManifestResourceStream(name));
						break;
					case "LinkArrDown.png":
						LinkArrowDownImage = new Bitmap(assembly.GetManifestResourceStream(name));
						break;
					case "LinkArrLeft.png":
						LinkArrowLeftImage = new Bitmap(assembly.GetManifestResourceStream(name));
						break;
					case "LinkArrRight.png":
						LinkArrowRightImage = new Bitmap(assembly.GetManifestResourceStream(name));
						break;
					case "LinkArrUp.png":
						LinkArrowUpImage = new Bitmap(assembly.GetManifestResourceStream(name));
						break;

					case "Palette.png":
						PaletteImage = new Bitmap(assembly.GetManifestResourceStream(name));
						break;

					case "LargeAim.png":
						LargeAimImage = new Bitmap(assembly.GetManifestResourceStream(name));
						break;
					case "SmallAim.png":
						SmallAimImage = new Bitmap(assembly.GetManifestResourceStream(name));
						break;
					case "LargeSel.png":
						LargeSelectionImage = new Bitmap(assembly.GetManifestResourceStream(name));
						break;
					case "SmallSel.png":
						SmallSelectionImage = new Bitmap(assembly.GetManifestResourceStream(name));
						break;

					// The "i.png" test must come first, because highlight names also end in ".png"
					// and would otherwise be read as plain images.
					default:
						if (shortName.EndsWith("i.png"))
						{
							// A name like "Bar3i.png" has 9 characters with the digit at position
							// 3, so it goes into BarHighlightImages[3]. A character there that is
							// not a digit makes int.Parse throw inside the type initializer.
							if (shortName.Length == 9 && shortName.StartsWith("Bar"))
							{
								BarHighlightImages[int.Parse(shortName.Substring(3, 1))] = new Bitmap(assembly.GetManifestResourceStream(name));
							}
							else if (shortName.Length == 12 && shortName.StartsWith("Shape"))
							{
								// A name like "Shape07i.png" has 12 characters with a two-digit
								// number at positions 5–6, so it goes into
								// ShapeHighlightImages[7].
								ShapeHighlightImages[int.Parse(shortName.Substring(5, 2))] = new Bitmap(assembly.GetManifestResourceStream(name));
							}
						}
						else if (shortName.EndsWith(".png"))
						{
							// Plain images are one character shorter than highlights: "Bar3.png"
							// has 8 characters and "Shape07.png" has 11. They use the same digit
							// positions.
							if (shortName.Length == 8 && shortName.StartsWith("Bar"))
							{
								BarImages[int.Parse(shortName.Substring(3, 1))] = new Bitmap(assembly.GetManifestResourceStream(name));
							}
							else if (shortName.Length == 11 && shortName.StartsWith("Shape"))
							{
								ShapeImages[int.Parse(shortName.Substring(5, 2))] = new Bitmap(assembly.GetManifestResourceStream(name));
							}
						}
						break;
				}
			}

			// This requires "LinkArrUp.png" to be embedded. Otherwise the field is null and type
			// initialization fails here.
			LinkArrowHeight = LinkArrowUpImage.Height;
			LinkArrowWidth = LinkArrowUpImage.Width;

			// The dictionary has to exist before InitBarStyles runs, since that method only
			// assigns through the indexer.
			BarStyles = new Dictionary<BarType, BarStyle> ();
			InitBarStyles ();
		}

		/// <summary>
		/// Assigns through the indexer, so a second call replaces every listed entry with fresh
		/// BarStyle instances and drops any edits made to the old ones. Properties not set here
		/// keep whatever BarStyle's constructor gives.
		/// </summary>
		internal static void InitBarStyles()
        {
           
			BarStyle barStyle;
			
			// Undefined gets an untouched BarStyle, so a lookup for it still returns an object.
			barStyle = new BarStyle();
			BarStyles[BarType.Undefined] = barStyle;

            barStyle = new BarStyle();
            barStyle.BarType = BarType.AutoTask;
            barStyle.BarShape = BarShape.ThickBar;
            barStyle.BarColor = Color.FromArgb (64, 135, 220);
            barStyle.RightText1_ID = -13;
            BarStyles[BarType.AutoTask] = barStyle;

            barStyle = new BarStyle();
            barStyle.BarType = BarType.ManualTask;
            barStyle.BarShape = BarShape.ThickBar;
            barStyle.BarColor = Color.FromArgb(25, 200, 209);
            barStyle.StartShape = 21;
            barStyle.EndShape = 22;
            barStyle.RightText1_ID = -13;
            BarStyles[BarType.ManualTask] = barStyle;

            barStyle = new BarStyle();
            barStyle.BarType = BarType.InactiveTask;
            barStyle.BarShape = BarShape.Frame;
            barStyle.BarColor = Color.FromArgb (217, 235, 255);
            barStyle.RightText1_ID = -13;
            BarStyles[BarType.InactiveTask] = barStyle;

            barStyle = new BarStyle();
            barStyle.BarType = BarType.GroupTask;
            barStyle.BarShape = BarShape.MiddleBar;
            barStyle.StartShape = 17;
            barStyle.EndShape = 17;
            barStyle.RightText1_ID = -1;
            BarStyles[BarType.GroupTask] = barStyle;

            barStyle = new BarStyle();
            barStyle.BarType = BarType.SummaryTask;
            barStyle.BarShape = BarShape.TopBar;
            barStyle.StartShape = 2;
            barStyle.EndShape = 2;
            BarStyles[BarType.SummaryTask] = barStyle;

            barStyle = new BarStyle();
            barStyle.BarType = BarType.InactiveSummary;
            barStyle.BarShape = BarShape.HalfFrame;
            barStyle.StartShape = 2;
            barStyle.EndShape = 2;
            BarStyles[BarType.InactiveSummary] = barStyle;

            barStyle = new BarStyle();
            barStyle.BarType = BarType.ProjectSummary;
            barStyle.BarShape = BarShape.TopBar;
            barStyle.BarColor = Color.FromArgb(128, 128, 128);
            barStyle.StartShape = 2;
            barStyle.StartColor = Color.FromArgb(128, 128, 128);
            barStyle.EndShape = 2;
            barStyle.EndColor = Color.FromArgb(128, 128, 128);
            BarStyles[BarType.ProjectSummary] = barStyle;

            barStyle = new BarStyle();
            barStyle.BarType = BarType.Milestone;
            barStyle.EndShape = 3;
            barStyle.RightText1_ID = -7;
            BarStyles[BarType.Milestone] = barStyle;

            barStyle = new BarStyle();
            barStyle.BarType = BarType.InactiveMilestone;
            barStyle.EndShape = 25;
            barStyle.RightText1_ID = -7;
            BarStyles[BarType.InactiveMilestone] = barStyle;

            barStyle = new BarStyle();
            barStyle.BarType = BarType.Deadline;
            barStyle.StartShape = 12;
            barStyle.StartColor = Color.FromArgb(0, 128, 0);
            BarStyles[BarType.Deadline] = barStyle;

            barStyle = new BarStyle();
            barStyle.BarType = BarType.DurationOnly;
            barStyle.BarShape = BarShape.ThickBar;
            barStyle.BarColor = Color.FromArgb (185, 220, 230);
            barStyle.StartShape = 23;
            barStyle.StartColor = Color.White;
            barStyle.EndShape = 24;
            barStyle.EndColor = Color.White;
            BarStyles[BarType.DurationOnly] = barStyle;

            barStyle = new BarStyle();
            barStyle.BarType = BarType.DurationOnlyMilestone;
            barStyle.EndShape = 3;
            barStyle.EndColor = Color.LightGray;
            BarStyles[BarType.DurationOnlyMilestone] = barStyle;

            barStyle = new BarStyle();
            barStyle.BarType = BarType.StartOnly;
            barStyle.StartShape = 21;
            BarStyles[BarType.StartOnly] = barStyle;

            barStyle = new BarStyle();
            barStyle.BarType = BarType.FinishOnly;
            barStyle.EndShape = 22;
            BarStyles[BarType.FinishOnly] = barStyle;

            barStyle = new BarStyle();
            barStyle.BarType = BarType.Progress;
            barStyle.BarShape = BarShape.MiddleBar;
            barStyle.BarColor = Color.FromArgb (63, 63, 63);
            BarStyles[BarType.Progress] = barStyle;

            barStyle = new BarStyle();
            barStyle.BarType = BarType.SummaryProgress;
            barStyle.BarShape = BarShape.MiddleBar;
            barStyle.BarColor = Color.Pink;
            BarStyles[BarType.SummaryProgress] = barStyle;
        }

        /// <summary>
        /// Uses the dictionary indexer, so a BarType with no entry throws KeyNotFoundException
        /// rather than returning null.
        /// </summary>
        internal static BarStyle GetBarStyle(BarType barType)
        {
            return BarStyles[barType];
        }

        /// <summary>
        /// Nothing is drawn unless shape is in 1–25, so slot 0 of ShapeImages is never used here.
        /// The target rectangle is a copy, so the centering below does not affect the caller's
        /// value.
        /// </summary>
        internal static void DrawShape(int shape, Graphics graphics, Rectangle areaRect, Color bkgColor)
        {
            if (shape > 0 && shape < 26)
            {
                // Shape numbers 23 and 24 swap images: 23 draws ShapeImages[24] and 24 draws
                // ShapeImages[23]. Every other number draws its own slot.
                if (shape == 23)
                {
                    shape = 24;
                }
                else if (shape == 24)
                {
                    shape = 23;
                }
                Bitmap bitmapFromTextAlpha = ShapeImages[shape];
                int shapeWidth = bitmapFromTextAlpha.Width;
                int shapeHeight = bitmapFromTextAlpha.Height;
                // The source image is first painted over a solid bkgColor fill in a new 32-bit
                // ARGB bitmap. The result, not the shared cached image, is then handed to
                // ReplaceMagentaKey.
                Bitmap colorBitmap = new Bitmap(shapeWidth, shapeHeight, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                Graphics g = Graphics.FromImage(colorBitmap);
                g.Clear(bkgColor);
                g.DrawImage(bitmapFromTextAlpha, 0, 0);
                g.Dispose();
                // Both the composed copy and the original are passed, so the helper can compare
                // them. The cached bitmap in ShapeImages is not drawn directly.
                GanttHelpers.ReplaceMagentaKey(colorBitmap, bitmapFromTextAlpha);

                // Centers the image when the area is larger. For a width of 20 and an image 12
                // wide, d is 8, so X moves right by 4 and Width becomes 12. When the area is
                // smaller or equal, it is left as is and DrawImage scales the image to fit.
                int d = areaRect.Width - shapeWidth;
                if (d > 0)
                {
                    areaRect.X += d >> 1;
                    areaRect.Width -= d;
                }
                d = areaRect.Height - shapeHeight;
                if (d > 0)
                {
                    areaRect.Y += d >> 1;
                    areaRect.Height -= d;
                }
                // The temporary bitmap is drawn and then disposed. The Graphics object on it was
                // already disposed before the magenta step.
                graphics.DrawImage(colorBitmap, areaRect);
                colorBitmap.Dispose();
            }
        }

		/// <summary>
		/// Works the same way as DrawShape but reads from BarImages, with no index swapping and a
		/// valid range of 1–9.
		/// </summary>
		internal static void DrawBar(int bar, Graphics graphics, Rectangle areaRect, Color bkgColor)
		{
			if (bar > 0 && bar < 10)
			{
				Bitmap bitmap = BarImages[bar];
				int barWidth = bitmap.Width;
				int barHeight = bitmap.Height;
				Bitmap colorBitmap = new Bitmap(barWidth, barHeight, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
				Graphics g = Graphics.FromImage(colorBitmap);
				g.Clear(bkgColor);
				g.DrawImage(bitmap, 0, 0);
				g.Dispose();
				GanttHelpers.ReplaceMagentaKey(colorBitmap, bitmap);
				// Uses the same centering as DrawShape. A 30×10 area with an 18×6 bar image
				// becomes 18×6, offset by 6 horizontally and 2 vertically.
				int d = areaRect.Width - barWidth;
				if (d > 0)
				{
					areaRect.X += d >> 1;
					areaRect.Width -= d;
				}
				d = areaRect.Height - barHeight;
				if (d > 0)
				{
					areaRect.Y += d >> 1;
					areaRect.Height -= d;
				}
				graphics.DrawImage(colorBitmap, areaRect);
				colorBitmap.Dispose();
			}
		}
    }
}
