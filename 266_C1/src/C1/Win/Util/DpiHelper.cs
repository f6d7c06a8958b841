using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;
using C1.Framework;
using C1.Util.Win;
using System.Windows.Forms;

namespace C1.Win.Util
{
	/// <summary>
	/// Provides methods to help scaling the specified value to DPI.
	/// </summary>
	public static class DpiHelper
	{
		#region Constants
		/// <summary>
		/// Default dots per inch.
		/// </summary>
		public const int DEFAULT_DPI = 96;
		#endregion

		#region static constructor
		/// <summary>
		/// Reads the primary display's DPI once per process; later DPI changes are not picked up.
		/// The X and Y values are averaged, e.g. 144 and 144 give 144.
		/// </summary>
		static DpiHelper()
		{
			IntPtr hdc = Win32.CreateIC("DISPLAY", IntPtr.Zero, IntPtr.Zero, IntPtr.Zero);
			const int logPixelsX = 88;
			const int logPixelsY = 90;
			int Xdpi = Win32.GetDeviceCaps(hdc, logPixelsX);
			int Ydpi = Win32.GetDeviceCaps(hdc, logPixelsY);
			Win32.DeleteDC(hdc);

			SystemDpi = (Xdpi + Ydpi) / 2;
		}
		#endregion

		#region Public Methods

		/// <summary>
		/// Gets current system dpi.
		/// </summary>
		public static int SystemDpi { get; private set; }

		/// <summary>
		/// Scales the specified integer value to DPI.
		/// </summary>
		/// <param name="value">
		/// The <see cref="int"/> value.
		/// </param>
		/// <returns>
		/// Scaled value.
		/// </returns>
		public static int ScaleToSystemDPI(int value)
		{
			return ScaleToDPI(value, SystemDpi);
		}

		/// <summary>
		/// Scales the specified <see cref="System.Drawing.Size"/> to system DPI.
		/// </summary>
		/// <param name="value">
		/// The <see cref="System.Drawing.Size"/>.
		/// </param>
		/// <returns>
		/// Scaled value.
		/// </returns>
		public static Size ScaleToSystemDPI(Size value)
		{
			return ScaleToDPI(value, SystemDpi);
		}

		/// <summary>
		/// Scales the specified integer value to DPI.
		/// </summary>
		/// <param name="value">
		/// The <see cref="int"/> value.
		/// </param>
		/// <param name="dpi">
		/// The dots per inch.
		/// </param>
		/// <returns>
		/// Scaled value.
		/// </returns>
		public static int ScaleToDPI(int value, int dpi)
		{
			// Truncates toward zero: 10 at 144 DPI is 10 * 1.5 = 15, while 5 at 120 DPI is 6.25,
			// which becomes 6.
			return (int)(value * ((double)dpi / DEFAULT_DPI));
		}

		/// <summary>
		/// Scales the specified <see cref="System.Drawing.Size"/> to DPI.
		/// </summary>
		/// <param name="value">
		/// The <see cref="System.Drawing.Size"/>.
		/// </param>
		/// <param name="dpi">
		/// The dots per inch.
		/// </param>
		/// <returns>
		/// Scaled value.
		/// </returns>
		public static Size ScaleToDPI(Size value, int dpi)
		{
			return new Size(ScaleToDPI(value.Width, dpi), ScaleToDPI(value.Height, dpi));
		}

		/// <summary>
		/// Scales the specified <see cref="Thickness"/> to DPI.
		/// </summary>
		/// <param name="value">
		/// The <see cref="Thickness"/>.
		/// </param>
		/// <param name="dpi">
		/// The dots per inch.
		/// </param>
		/// <returns>
		/// Scaled value.
		/// </returns>
		public static Thickness ScaleToDPI(Thickness value, int dpi)
		{
			return new Thickness(
				ScaleToDPI(value.Left, dpi),
				ScaleToDPI(value.Top, dpi),
				ScaleToDPI(value.Right, dpi),
				ScaleToDPI(value.Bottom, dpi)
			);
		}

		/// <summary>
		/// Scales the specified <see cref="Style"/> to DPI.
		/// </summary>
		/// <param name="value">
		/// The <see cref="Style"/>.
		/// </param>
		/// <param name="dpi">
		/// The dots per inch.
		/// </param>
		public static void ScaleToDPI(Style value, int dpi)
		{
			value.BackImagePadding = ScaleToDPI(value.BackImagePadding, dpi);
			value.Border = ScaleToDPI(value.Border, dpi);
			value.ChildSpacing = ScaleToDPI(value.ChildSpacing, dpi);
			value.Margins = ScaleToDPI(value.Margins, dpi);
			value.Padding = ScaleToDPI(value.Padding, dpi);
		}

		/// <summary>
		/// Scales the specified <see cref="System.Drawing.Bitmap"/> to DPI.
		/// </summary>
		/// <param name="bitmap">
		/// The <see cref="System.Drawing.Bitmap"/>.
		/// </param>
		/// <param name="dpi">
		/// The dots per inch.
		/// </param>
		public static void ScaleBitmapLogicalToDevice(ref Bitmap bitmap, int dpi)
		{
			if (bitmap == null)
				return;

			// The old bitmap is disposed and the reference replaced, so the caller must not keep
			// other references to it.
			var size = ScaleToDPI(bitmap.Size, dpi);
			var scaledImage = new Bitmap(size.Width, size.Height, bitmap.PixelFormat);

			using (Graphics graphics = Graphics.FromImage(scaledImage))
			{
				var interpolationMode = InterpolationMode.Invalid;
				int scalePercentage = (int)System.Math.Round(dpi / (double)DEFAULT_DPI * 100);
				// Whole multiples such as 200% use nearest neighbour for sharp pixel doubling;
				// downscaling uses bilinear and other upscaling uses bicubic. For example, 144 DPI
				// is 150%, so bicubic is used.
				if (scalePercentage % 100 == 0)
					interpolationMode = InterpolationMode.NearestNeighbor;
				else if (scalePercentage < 100)
					interpolationMode = InterpolationMode.HighQualityBilinear;
				else
					interpolationMode = InterpolationMode.HighQualityBicubic;

				graphics.InterpolationMode = interpolationMode;
				var sourceRect = new RectangleF(0, 0, bitmap.Size.Width, bitmap.Size.Height);
				var destRect = new RectangleF(0, 0, size.Width, size.Height);
				// Moving the source by half a pixel lines up pixel centres, so edge pixels are not
				// blended with empty space during interpolation.
				sourceRect.Offset(-0.5f, -0.5f);
				graphics.DrawImage(bitmap, destRect, sourceRect, GraphicsUnit.Pixel);
			}

			if (scaledImage != null)
			{
				bitmap.Dispose();
				bitmap = scaledImage;
			}
		}

		/// <summary>
		/// GetVerticalScrollBarWidth - Retrieves the thickness of the vertical scrollbar for the specified DPI.
		/// </summary>
		/// <param name="dpi">DPI of the monitor that WinForms content will be rendered on.</param>
		/// <returns>The value of thickness of the vertical scrollbar at the specified DPI.</returns>
		public static int GetVerticalScrollBarWidth(int dpi)
		{
			return HasForDpi ? ForDpi.VerticalScrollBarWidth(dpi) : ScaleToDPI(SystemInformation.VerticalScrollBarWidth, dpi);
		}

		/// <summary>
		/// GetHorizontalScrollBarHeight - Retrieves the thickness of the horizontal scrollbar for the specified DPI.
		/// </summary>
		/// <param name="dpi">DPI of the monitor that WinForms content will be rendered on.</param>
		/// <returns>The value of thickness of the horizontal scrollbar at the specified DPI.</returns>
		public static int GetHorizontalScrollBarHeight(int dpi)
		{
			return HasForDpi ? ForDpi.HorizontalScrollBarHeight(dpi) : ScaleToDPI(SystemInformation.HorizontalScrollBarHeight, dpi);
		}

		/// <summary>
		/// GetHorizontalScrollBarArrowWidth - Retrieves the width of the arrow size for the specified DPI.
		/// </summary>
		/// <param name="dpi">DPI of the monitor that WinForms content will be rendered on.</param>
		/// <returns>The value of arrow size of the specified at the specified DPI.</returns>
		public static int GetHorizontalScrollBarArrowWidth(int dpi)
		{
			return HasForDpi ? ForDpi.HorizontalScrollBarArrowWidth(dpi) : ScaleToDPI(SystemInformation.HorizontalScrollBarArrowWidth, dpi);
		}

		/// <summary>
		/// GetBorderSize - Retrieves the border size for the specified DPI.
		/// </summary>
		/// <param name="dpi">DPI of the monitor that WinForms content will be rendered on.</param>
		/// <returns>The value of border size of the specified at the specified DPI.</returns>
		public static Size GetBorderSize(int dpi)
		{
			return HasForDpi ? ForDpi.BorderSize(dpi) : ScaleToDPI(SystemInformation.BorderSize, dpi);
		}

		// Mono's SystemInformation has none of .NET 4.7's ...ForDpi methods: there the system's size is scaled to dpi
		private static readonly bool HasForDpi = typeof(SystemInformation).GetMethod("GetBorderSizeForDpi") != null;

		// called only where SystemInformation has them: Mono refuses a method naming a member it lacks as it compiles it
		private static class ForDpi
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			public static int VerticalScrollBarWidth(int dpi) => SystemInformation.GetVerticalScrollBarWidthForDpi(dpi);

			[MethodImpl(MethodImplOptions.NoInlining)]
			public static int HorizontalScrollBarHeight(int dpi) => SystemInformation.GetHorizontalScrollBarHeightForDpi(dpi);

			[MethodImpl(MethodImplOptions.NoInlining)]
			public static int HorizontalScrollBarArrowWidth(int dpi) => SystemInformation.GetHorizontalScrollBarArrowWidthForDpi(dpi);

			[MethodImpl(MethodImplOptions.NoInlining)]
			public static Size BorderSize(int dpi) => SystemInformation.GetBorderSizeForDpi(dpi);
		}
		#endregion

	}
}
