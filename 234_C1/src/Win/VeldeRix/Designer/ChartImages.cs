/*
 * Loads PNG image sets embedded as manifest resources in this assembly and caches each set in a
 * static array on first access. Each public property checks its own cache and, while it is null,
 * calls LoadIconSet with a base name and a count. LoadIconSet returns null for a set if any one
 * resource fails to load, so a failed set is tried again on the next access. ToolbarImages works
 * differently: it loads a single strip image and slices it through an ImageList.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;

namespace C1.Win.VeldeRix.Designer
{
	class ChartImages
	{
		/// <summary>
		/// Builds cnt resource names from the prefix, the icon name and an index. For example,
		/// iconName "Bar64x64" with cnt 6 reads Bar64x64-0.png through Bar64x64-5.png. Any
		/// exception, including a missing resource, makes the whole result null rather than a
		/// partly filled array.
		/// </summary>
		static Image[] LoadIconSet(Assembly assembly, string iconName, int cnt)
		{
			try
			{
				Image[] icons = new Image[cnt];
				string fmtName = "C1.Win" + ".VeldeRix" + ".Designer.Images." + iconName + "-{0:d}.png";
				for (int index = 0; index < cnt; ++index)
				{
					Stream stm = assembly.GetManifestResourceStream(String.Format(fmtName, index));
					icons[index] = new Bitmap(stm);
					stm.Close();
				}
				return icons;
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// Resolved once by the Assembly property and reused for every lookup.
		/// </summary>
		static Assembly assembly;
		/// <summary>
		/// One cache per image set. Null means the set has not been loaded yet, or that its last
		/// load failed.
		/// </summary>
		static Image[] typeImages32 = null, typeImages = null,
			barImages64 = null, barImages32 = null,
			scatterImages32 = null, scatterImages64 = null,
			surfaceImages32 = null, surfaceImages64 = null,
			toolImages = null, buttonImages = null;

		static Assembly Assembly
		{
			get
			{
				// The executing assembly is the one containing this class, so resources are looked
				// up next to this code.
				if (assembly == null)
					assembly = Assembly.GetExecutingAssembly();
				return assembly;
			}
		}

		public static Image[] ChartType32x32Images
		{
			get
			{
				if (ChartImages.typeImages32 == null)
					ChartImages.typeImages32 = ChartImages.LoadIconSet(Assembly, "ChartType32x32", 3);
				return ChartImages.typeImages32;
			}
		}

		public static Image[] ChartTypeImages
		{
			get
			{
				if (ChartImages.typeImages == null)
					ChartImages.typeImages = ChartImages.LoadIconSet(Assembly, "ChartType", 3);
				return ChartImages.typeImages;
			}
		}

		public static Image[] Bar64x64Images
		{
			get
			{
				if (ChartImages.barImages64 == null)
					ChartImages.barImages64 = ChartImages.LoadIconSet(Assembly, "Bar64x64", 6);
				return ChartImages.barImages64;
			}
		}

		public static Image[] Bar32x32Images
		{
			get
			{
				if (ChartImages.barImages32 == null)
					ChartImages.barImages32 = ChartImages.LoadIconSet(Assembly, "Bar32x32", 6);
				return ChartImages.barImages32;
			}
		}

		public static Image[] Scatter32x32Images
		{
			get
			{
				if (ChartImages.scatterImages32 == null)
					ChartImages.scatterImages32 = ChartImages.LoadIconSet(Assembly, "Scatter32x32", 4);
				return ChartImages.scatterImages32;
			}
		}

		public static Image[] Scatter64x64Images
		{
			get
			{
				if (ChartImages.scatterImages64 == null)
					ChartImages.scatterImages64 = ChartImages.LoadIconSet(Assembly, "Scatter64x64", 4);
				return ChartImages.scatterImages64;
			}
		}

		public static Image[] Surface32x32Images
		{
			get
			{
				if (ChartImages.surfaceImages32 == null)
					ChartImages.surfaceImages32 = ChartImages.LoadIconSet(Assembly, "Surface32x32", 9);
				return ChartImages.surfaceImages32;
			}
		}

		public static Image[] Surface64x64Images
		{
			get
			{
				if (ChartImages.surfaceImages64 == null)
					ChartImages.surfaceImages64 = ChartImages.LoadIconSet(Assembly, "Surface64x64", 9);
				return ChartImages.surfaceImages64;
			}
		}

		/// <summary>
		/// Unlike LoadIconSet, this getter has no try/catch, so a missing toolbar.png reaches the
		/// caller as an exception instead of a null result.
		/// </summary>
		public static Image[] ToolbarImages
		{
			get
			{
				if (ChartImages.toolImages == null)
				{
					ImageList il = new ImageList();

					string beginName = "C1.Win";

					Stream stm = Assembly.GetManifestResourceStream(beginName + ".VeldeRix.Designer.Images.toolbar.png");
					// Copies the decoded bitmap so the result does not depend on the stream, which
					// is closed on the next line.
					Image top = new System.Drawing.Bitmap(new Bitmap(stm));
					stm.Close();
					il.ColorDepth = ColorDepth.Depth32Bit;
					// The top-left pixel's color becomes the transparent color for every slice.
					il.TransparentColor = ((Bitmap)top).GetPixel(0, 0);
					if (top != null)
					{
						// AddStrip cuts the strip into images of the ImageList's ImageSize, which
						// defaults to 16x16. The strip's width must be a multiple of that width.
						il.Images.AddStrip(top);

						// The cache holds the slices in strip order, left to right.
						ChartImages.toolImages = new Image[il.Images.Count];
						for(int nCnt = 0; nCnt < ChartImages.toolImages.Length; ++nCnt)
						{
							ChartImages.toolImages[nCnt] = il.Images[nCnt];
						}
					}
				}
				return ChartImages.toolImages;
			}
		}

		public static Image[] ToolbarButtonImages
		{
			get
			{
				if (ChartImages.buttonImages == null)
					ChartImages.buttonImages = ChartImages.LoadIconSet(Assembly, "ToolbarButton", 2);
				return ChartImages.buttonImages;
			}
		}
	}
}
