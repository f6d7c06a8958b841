/*
 * Converts a VisualStyle to a look and feel and hands out one cached renderer per look and feel
 * for each of four families (menu styles, link, bar and item renderers), plus tab renderers cached
 * by tab style. The caches are per-thread hashtables that are created lazily and filled on the
 * first request; the Clear methods empty them so that the next request builds new instances. When
 * a WindowsXP-type renderer reports that themes are not available, the factory calls Initialize on
 * it and caches a fallback renderer under the WindowsXP key instead. Subclasses report their own
 * look and feel for ResolveRenderer, and they share helpers that fit or recolour images before
 * drawing.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Collections;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using C1.Win.C1Themes;
using C1.Win.CalviNix.Docking;
using C1.Win.C1Themes.Shared;
using C1.Win.CalviNix.Docking.Drawing;

namespace C1.Win.CalviNix
{
	#region [Class RendererFactory]
	internal abstract class RendererFactory
	{
		#region [Fields]

		/// <summary>
		/// A [ThreadStatic] field initializer runs only on the thread that first touches the class,
		/// so every other thread sees null; the lazy properties below create a table for those
		/// threads.
		/// </summary>
		[ThreadStatic]
		private static Hashtable renderers = new Hashtable();
		[ThreadStatic]
		private static Hashtable linkRenderers = new Hashtable();
		[ThreadStatic]
		private static Hashtable barRenderers = new Hashtable();
		[ThreadStatic]
		private static Hashtable itemRenderers = new Hashtable();
		[ThreadStatic]
		private static Hashtable tabRenderers = new Hashtable();
		/// <summary>
		/// Not thread-static: this one lock is shared across threads and guards the in-place bitmap
		/// edits in the image helpers.
		/// </summary>
		protected static readonly object SyncRoot = new object();

		#endregion

		#region [Properties]

		public abstract LookAndFeelEnum GetLookAndFeel();

		/// <summary>
		/// Gives each thread its own table, creating it on first use.
		/// </summary>
		private static Hashtable Renderers
		{
			get
			{
				if (renderers == null)
					renderers = new Hashtable();
				return renderers;
			}
		}

		private static Hashtable LinkRenderers
		{
			get
			{
				if (linkRenderers == null)
					linkRenderers = new Hashtable();
				return linkRenderers;
			}
		}

		private static Hashtable BarRenderers
		{
			get
			{
				if (barRenderers == null)
					barRenderers = new Hashtable();
				return barRenderers;
			}
		}

		private static Hashtable ItemRenderers
		{
			get
			{
				if (itemRenderers == null)
					itemRenderers = new Hashtable();
				return itemRenderers;
			}
		}

		private static Hashtable TabRenderers
		{
			get
			{
				if (tabRenderers == null)
					tabRenderers = new Hashtable();
				return tabRenderers;
			}
		}

		#endregion

		#region [Methods]

		/// <summary>
		/// Gets LookAndFeel by VisualStyle
		/// </summary>
		public static LookAndFeelEnum ToLookAndFeel(VisualStyle visualStyle)
		{
			// OfficeXP is the fallback. For example, Office2007Silver maps to Office2007, System
			// and Custom map to WindowsXP, and any value not listed maps to OfficeXP; where the
			// default label sits in the switch does not change which values it catches.
			LookAndFeelEnum lookAndFeel = LookAndFeelEnum.OfficeXP;
			switch (visualStyle)
			{
				case VisualStyle.Classic:
					lookAndFeel = LookAndFeelEnum.Classic;
					break;
				case VisualStyle.Office2003Blue:
				case VisualStyle.Office2003Olive:
				case VisualStyle.Office2003Silver:
					lookAndFeel = LookAndFeelEnum.Office2003;
					break;
				case VisualStyle.Office2007Blue:
				case VisualStyle.Office2007Black:
				case VisualStyle.Office2007Silver:
					lookAndFeel = LookAndFeelEnum.Office2007;
					break;
				case VisualStyle.Office2010Blue:
				case VisualStyle.Office2010Black:
				case VisualStyle.Office2010Silver:
					lookAndFeel = LookAndFeelEnum.Office2010;
					break;
				default:
					lookAndFeel = LookAndFeelEnum.OfficeXP;
					break;
				case VisualStyle.Custom:
				case VisualStyle.System:
					lookAndFeel = LookAndFeelEnum.WindowsXP;
					break;
				case VisualStyle.WindowsXP:
					lookAndFeel = LookAndFeelEnum.WindowsXP;
					break;
			}
			return lookAndFeel;
		}

		/// <summary>
		/// Creates or gets the renderer by VisualStyle
		/// </summary>
		public static MenuStyle GetRenderer(VisualStyle visualStyle)
		{
			var lookAndFeel = ToLookAndFeel(visualStyle);
			// Hashtable returns null for a missing key, so a miss leads to creation and the new
			// renderer is stored for later calls on this thread.
			var render = Renderers[lookAndFeel] as MenuStyle;
			if (render == null)
			{
				switch (lookAndFeel)
				{
					case LookAndFeelEnum.Classic:
						render = new ClassicRenderer();
						break;
					case LookAndFeelEnum.OfficeXP:
						render = new OfficeXpMenuRenderer();
						break;
					case LookAndFeelEnum.WindowsXP:
						render = new WindowsXpMenuRenderer();
						// When the theme is not active, the XP renderer is initialized and then
						// replaced by an OfficeXP renderer, which is what gets cached under
						// WindowsXP.
						if (!((WindowsXpMenuRenderer)render).IsThemeActive())
						{
							render.Initialize();
							render = new OfficeXpMenuRenderer();
						}
						break;
					case LookAndFeelEnum.Office2003:
						render = new Office2003Renderer();
						break;
					case LookAndFeelEnum.Office2007:
						render = new OfficeRendererBase();
						break;
					case LookAndFeelEnum.Office2010:
						render = new Office2010Renderer3();
						break;
				}
				Renderers.Add(lookAndFeel, render);
			}
			return render;
		}

		/// <summary>
		/// Creates or gets the link renderer by VisualStyle
		/// </summary>
		public static LinkRendererBase GetLinkRenderer(VisualStyle visualStyle)
		{
			LookAndFeelEnum lookAndFeel = ToLookAndFeel(visualStyle);
			LinkRendererBase cmdRender = LinkRenderers[lookAndFeel] as LinkRendererBase;
			if (cmdRender == null)
			{
				switch (lookAndFeel)
				{
					case LookAndFeelEnum.Classic:
						cmdRender = new ClassicRenderer3(visualStyle);
						break;
					case LookAndFeelEnum.OfficeXP:
						cmdRender = new OfficeXPRenderer(visualStyle);
						break;
					case LookAndFeelEnum.WindowsXP:
						cmdRender = new WindowsXPRenderer();
						// The link-family fallback is Office2003Renderer2, not an OfficeXP
						// renderer.
						if (!((WindowsXPRenderer)cmdRender).SupportsVisualStyles())
						{
							cmdRender.Initialize();
							cmdRender = new Office2003Renderer2(visualStyle);
						}
						break;
					case LookAndFeelEnum.Office2003:
						cmdRender = new Office2003Renderer2(visualStyle);
						break;
					case LookAndFeelEnum.Office2007:
						cmdRender = new Office2007Renderer();
						break;
					case LookAndFeelEnum.Office2010:
						cmdRender = new Office2010Renderer2();
						break;
				}
				LinkRenderers.Add(lookAndFeel, cmdRender);
			}
			// Several visual styles share one cached instance (Office2003Blue, Olive and Silver
			// all map to Office2003), so the style is set again on every request, not only when
			// the renderer is created.
			cmdRender.SetVisualStyle(visualStyle);
			return cmdRender;
		}

		/// <summary>
		/// Creates or gets the bar renderer by VisualStyle
		/// </summary>
		public static PagePainter GetBarRenderer(VisualStyle visualStyle)
		{
			LookAndFeelEnum lookAndFeel = ToLookAndFeel(visualStyle);
			PagePainter barRender = BarRenderers[lookAndFeel] as PagePainter;
			if (barRender == null)
			{
				switch (lookAndFeel)
				{
					case LookAndFeelEnum.Classic:
						barRender = new ClassicPagePainter();
						break;
					case LookAndFeelEnum.OfficeXP:
						barRender = new OfficeXpPagePainter();
						break;
					case LookAndFeelEnum.WindowsXP:
						barRender = new WindowsXpPagePainter();
						// A false result from ClearRenderers() leads to the painter being
						// initialized and an OfficeXP painter being cached in its place.
						if (!((WindowsXpPagePainter)barRender).ClearRenderers())
						{
							barRender.Initialize();
							barRender = new OfficeXpPagePainter();
						}
						break;
					case LookAndFeelEnum.Office2003:
						barRender = new Office2003PagePainter();
						break;
					case LookAndFeelEnum.Office2007:
						barRender = new Office2007PagePainter();
						break;
					case LookAndFeelEnum.Office2010:
						barRender = new Office2010PagePainter();
						break;
				}
				BarRenderers.Add(lookAndFeel, barRender);
			}
			return barRender;
		}

		/// <summary>
		/// Creates or gets the item renderer by VisualStyle
		/// </summary>
		public static TopicBarRendererBase GetItemRenderer(VisualStyle visualStyle)
		{
			LookAndFeelEnum lookAndFeel = ToLookAndFeel(visualStyle);
			TopicBarRendererBase paneRender = ItemRenderers[lookAndFeel] as TopicBarRendererBase;
			if (paneRender == null)
			{
				switch (lookAndFeel)
				{
					case LookAndFeelEnum.Classic:
						paneRender = new ClassicRenderer2();
						break;
					case LookAndFeelEnum.OfficeXP:
						paneRender = new OfficeXpRenderer();
						break;
					case LookAndFeelEnum.WindowsXP:
						paneRender = new WindowsXpRenderer();
						// Same fallback rule as the bar painters: a false ClearRenderers() result
						// swaps in an OfficeXP renderer.
						if (!((WindowsXpRenderer)paneRender).ClearRenderers())
						{
							paneRender.Initialize();
							paneRender = new OfficeXpRenderer();
						}
						break;
					case LookAndFeelEnum.Office2003:
						paneRender = new Office2003Renderer3();
						break;
					case LookAndFeelEnum.Office2007:
						paneRender = new Office2007Renderer2();
						break;
					case LookAndFeelEnum.Office2010:
						paneRender = new Office2010Renderer();
						break;
				}
				itemRenderers.Add(lookAndFeel, paneRender);
			}
			return paneRender;
		}

		/// <summary>
		/// Creates or gets the tab renderer by tab style
		/// </summary>
		public static TabPainter GetTabRenderer(VisualStyle visualStyle, TabStyleEnum tabStyleEnum)
		{
			// Tab renderers are keyed by tab style rather than by look and feel; an XP renderer
			// without themes releases its resources and is replaced by an OfficeXP tab renderer.
			TabPainter tabRender = TabRenderers[tabStyleEnum] as TabPainter;
			if (tabRender == null)
			{
				switch (tabStyleEnum)
				{
					case TabStyleEnum.VS2003:
						tabRender = new OfficeXPTabRenderer();
						break;
					case TabStyleEnum.WindowsXP:
						tabRender = new XpTabRenderer();
						if (!((XpTabRenderer)tabRender).IsThemeEnabled())
						{
							tabRender.ReleaseResources();
							tabRender = new OfficeXPTabRenderer();
						}
						break;
					case TabStyleEnum.Classic:
						tabRender = new ClassicTabRenderer();
						break;
					case TabStyleEnum.Rounded:
						tabRender = new OfficeXpTabPainter();
						break;
					case TabStyleEnum.Sloping:
						tabRender = new CurvedTabPainter();
						break;
					case TabStyleEnum.Office2003:
						tabRender = new Office2003TabRenderer();
						break;
					case TabStyleEnum.Office2007:
						tabRender = new OfficeTabPainter();
						break;
					case TabStyleEnum.Office2010:
						tabRender = new Office2010TabPainter();
						break;
				}
				TabRenderers.Add(tabStyleEnum, tabRender);
			}
			return tabRender;
		}

		/// <summary>
		/// An empty hook; the factory calls it on a themed renderer just before dropping it for a
		/// fallback.
		/// </summary>
		public virtual void Initialize()
		{
		}

		/// <summary>
		/// Clears the hashtable with item renders
		/// </summary>
		public static void ClearItemRenderers()
		{
			ItemRenderers.Clear();
		}
		/// <summary>
		/// Clears the hashtable with link renders
		/// </summary>
		public static void ClearLinkRenderers()
		{
			LinkRenderers.Clear();
		}
		/// <summary>
		/// Clears the hashtable with bar renders
		/// </summary>
		public static void ClearBarRenderers()
		{
			BarRenderers.Clear();
		}
		/// <summary>
		/// Clears the hashtable with tab renders
		/// </summary>
		public static void ClearTabRenderers()
		{
			TabRenderers.Clear();
		}
		public static void ClearRenderers()
		{
			Renderers.Clear();
		}

		/// <summary>
		///  Gets the real look and feel on the base of specified rendering instance.
		/// </summary>
		protected LookAndFeelBase ResolveRenderer(IStyledControl rendering)
		{
			// Returns rendering.Render on every path; ResumeLocationTracking is called only when
			// the control is not a styled ShellTheme element and its render's look and feel
			// differs from this renderer's.
			if (rendering.Render is ShellTheme && rendering is IThemeElement && ((IThemeElement)rendering).Style)
			{
				return rendering.Render;
			}

			if (GetLookAndFeel() == rendering.Render.GetLookAndFeel())
			{
				return rendering.Render;
			}

			rendering.ResumeLocationTracking();
			return rendering.Render;
		}
		#endregion

		#region [Public]
		/// <summary>
		/// Returns false unless a subclass overrides it.
		/// </summary>
		public virtual bool UsesOwnDrawing()
		{
			return false;
		}
		#endregion

		#region [Surface]

		/// <summary>
		/// Makes a bitmap transparent and fits the target box to the image, keeping the aspect
		/// ratio; it returns null for an empty box or a null image.
		/// </summary>
		internal static Image FitImageToRect(Image Image, Color transparentColor, ref Rectangle size)
		{
			if (size == Rectangle.Empty)
				return null;

			Image image = Image;
			if (image == null)
				return null;
			Color color = Color.Empty;

			// The transparent colour is the explicit one if given, otherwise the bitmap's
			// bottom-left pixel; icons, empty or zero-ARGB colours and Color.Transparent are
			// skipped, and MakeTransparent changes the bitmap itself.
			if (!transparentColor.IsEmpty)
			{
				color = transparentColor;
			}
			else if (image is Bitmap)
			{
				color = ((Bitmap)image).GetPixel(0, image.Height - 1);
			}
			if (image != null && image is Bitmap && !image.RawFormat.Equals(ImageFormat.Icon) &&
				color != Color.Empty && color != Color.FromArgb(0))
				if (color.ToArgb() != Color.Transparent.ToArgb())
					((Bitmap)image).MakeTransparent(color);

			// Enlargement is cut to a whole multiple: a 7x7 image in a 16x16 box gives a ratio of
			// 2.28, which becomes 2, so the result is 14x14 offset by (1, 1). Shrinking stays
			// fractional: a 32x16 image gives a ratio of 0.5, so 16x8 offset by (0, 4).
			double ratio = Math.Min(size.Width * 1.0 / image.Width, size.Height * 1.0 / image.Height);
			if (ratio > 1)
				ratio = (int)ratio;
			int width = (int)Math.Min(size.Width, ratio * image.Width);
			int height = (int)Math.Min(size.Height, ratio * image.Height);
			size.Offset((size.Width - width) / 2, (size.Height - height) / 2);
			size.Width = width;
			size.Height = height;

			return image;
		}

		/// <summary>
		/// Fits the image without scaling, and when colorLayer is a real colour and the image is a
		/// Bitmap, paints every pixel that differs from the bottom-left pixel with colorLayer,
		/// giving a one-colour shape.
		/// </summary>
		protected internal System.Drawing.Image RecolorImage(System.Drawing.Image Image, System.Drawing.Color transparentColor, System.Drawing.Color colorLayer, ref System.Drawing.Rectangle size)
		{
			if (size == Rectangle.Empty)
				return null;

			System.Drawing.Image image = FitImageBounds(Image, transparentColor, ref size);
			if (image == null)
				return null;

			if (colorLayer == Color.Empty || colorLayer == Color.Transparent ||
				!(Image is System.Drawing.Bitmap))
				return image;

			lock (SyncRoot)
			{
				Bitmap bitmap = (Bitmap)Image;
				// Read after FitImageBounds has run MakeTransparent, so the pixels that match this
				// reference are the background.
				Color transparentPixel = bitmap.GetPixel(0, bitmap.Height - 1);

				for (int x = 0; x < bitmap.Width; x++)
				{
					for (int y = 0; y < bitmap.Height; y++)
					{
						if (bitmap.GetPixel(x, y) != transparentPixel)
							bitmap.SetPixel(x, y, colorLayer);
					}
				}
			}
			return image;
		}

		/// <summary>
		/// Applies the same transparency rule as FitImageToRect under SyncRoot, but never scales.
		/// The box shrinks to the image's size and is centred, so a 16x16 bitmap in a 20x20 box
		/// gives 16x16 at offset (2, 2).
		/// </summary>
		protected Image FitImageBounds(Image image, Color transparentColor, ref Rectangle size)
		{
			if (size == Rectangle.Empty)
				return null;

			Image bitmap = image;
			if (bitmap == null)
				return null;

			Color transparentPixel = Color.Empty;
			lock (SyncRoot)
			{
				if (!transparentColor.IsEmpty)
				{
					transparentPixel = transparentColor;
				}
				else if (bitmap is Bitmap)
				{
					transparentPixel = ((Bitmap)bitmap).GetPixel(0, bitmap.Height - 1);
				}
				if (bitmap != null && bitmap is Bitmap && !bitmap.RawFormat.Equals(ImageFormat.Icon) &&
					transparentPixel != Color.Empty && transparentPixel != Color.FromArgb(0) && transparentPixel != Color.Transparent)
					((Bitmap)bitmap).MakeTransparent(transparentPixel);
			}
			var width = Math.Min(size.Width, bitmap.Width);
			var height = Math.Min(size.Height, bitmap.Height);
			size.Offset((size.Width - width) / 2, (size.Height - height) / 2);
			size.Width = width;
			size.Height = height;

			return bitmap;
		}
		#endregion
	}
	#endregion
}
