/*
 * Builds and caches the renderers that draw command bars, nav bars, outlook-style bars and topic
 * bars for a VisualStyle, and is the base class those renderers share, holding the style each one
 * was made for. Each getter looks in its own per-thread Hashtable keyed by style. On a miss it
 * creates a renderer from a switch over the style and stores it, so later calls on the same thread
 * get the same instance until the matching Reset method clears that table. Docking tab renderers
 * are built fresh on every call. The instance and helper methods let subclasses check a control's
 * style descriptor against their own style family, and fit or recolor bitmaps into a target
 * rectangle under one shared lock.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using C1.Win.CalviNix.Docking.Drawing;
using System.Drawing.Imaging;

namespace C1.Win.CalviNix
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class VisualStyleRenderer
	{
		[ThreadStatic]
		static Hashtable _commandBarRenderers = new Hashtable();
		[ThreadStatic]
		static Hashtable _navBarRenderers = new Hashtable();
		[ThreadStatic]
		static Hashtable _outBarRenderers = new Hashtable();
		[ThreadStatic]
		static Hashtable _topicBarRenderers = new Hashtable();
		[ThreadStatic]
		static Hashtable _helperBarRenderers = new Hashtable();

		/// <summary>
		/// Static and protected, so every renderer instance and subclass, on every thread, locks on
		/// this one object while it changes bitmap pixels.
		/// </summary>
		[CLSCompliant(false)]
		protected static readonly object _prepareImageNoScaleLocker = new object();

		private VisualStyle _visualStyle;

		/// <summary>
		/// Lazily creates the table for the calling thread. A ThreadStatic field's initializer runs
		/// only once, so on any other thread the field starts as null. The three properties below
		/// follow the same pattern.
		/// </summary>
		static Hashtable _CommandBarRenderers
		{
			get
			{
				if (_commandBarRenderers == null)
					_commandBarRenderers = new Hashtable();
				return _commandBarRenderers;
			}
		}

		static Hashtable _NavBarRenderers
		{
			get
			{
				if (_navBarRenderers == null)
					_navBarRenderers = new Hashtable();
				return _navBarRenderers;
			}
		}
		static Hashtable _OutBarRenderers
		{
			get
			{
				if (_outBarRenderers == null)
					_outBarRenderers = new Hashtable();
				return _outBarRenderers;
			}
		}
		static Hashtable _TopicBarRenderers
		{
			get
			{
				if (_topicBarRenderers == null)
					_topicBarRenderers = new Hashtable();
				return _topicBarRenderers;
			}
		}

		/// <summary>
		/// Classic gets a CommandLinkRenderer, the three Office2007 styles get an
		/// Office2007BarRenderer, and every other style gets a PlainCommandBarRenderer, so this
		/// getter never returns null. Add is reached only after the lookup found no entry for the
		/// style.
		/// </summary>
		public static CommandBarRenderer GetCommandBarRenderer(VisualStyle style)
		{
			CommandBarRenderer r = null;

			r = _CommandBarRenderers[style] as CommandBarRenderer;

			if (r == null)
			{
				switch (style)
				{
					case VisualStyle.Classic:
						r = new CommandLinkRenderer(style);
						break;
					case VisualStyle.Office2007Blue:
					case VisualStyle.Office2007Silver:
					case VisualStyle.Office2007Black:
						r = new Office2007BarRenderer(style);
						break;
					case VisualStyle.System:
						r = new PlainCommandBarRenderer(style);
						break;
					default:
						r = new PlainCommandBarRenderer(style);
						break;
				}
				_CommandBarRenderers.Add(style, r);
			}

			return r;
		}

		/// <summary>
		/// Unlike the other getters, ResetTheme runs on every call, on a cached renderer as well as
		/// on a newly created one.
		/// </summary>
		public static NavBarRenderer GetNavBarRenderer(VisualStyle style)
		{
			NavBarRenderer r = _NavBarRenderers[style] as NavBarRenderer;

			if (r == null)
			{
				// There is no default case: an unlisted style (for example Custom) leaves r null,
				// so a null is cached and returned. The OutBar and TopicBar getters cache
				// and return null for such styles.
				switch (style)
				{
					case VisualStyle.Classic:
						r = new FlatNavBarRenderer(style);
						break;
					case VisualStyle.Office2007Blue:
					case VisualStyle.Office2007Silver:
					case VisualStyle.Office2007Black:
						r = new Office2007NavBarRenderer(style);
						break;
					case VisualStyle.System:
					case VisualStyle.Office2010Blue:
					case VisualStyle.Office2010Silver:
					case VisualStyle.Office2010Black:
						r = new Office2010NavBarRenderer(style);
						break;
				}
				_NavBarRenderers[style] = r;
			}
			if (r != null)
				r.ResetTheme(style);
			return r;
		}

		public static OutBarRenderer GetOutBarRenderer(VisualStyle style)
		{
			OutBarRenderer r = _OutBarRenderers[style] as OutBarRenderer;

			if (r == null)
			{
				switch (style)
				{
					case VisualStyle.Classic:
						r = new Border3DOutBarRenderer(style);
						break;
					case VisualStyle.Office2007Blue:
					case VisualStyle.Office2007Silver:
					case VisualStyle.Office2007Black:
						r = new Office2007OutBarRenderer(style);
						break;
					case VisualStyle.System:
					case VisualStyle.Office2010Blue:
					case VisualStyle.Office2010Silver:
					case VisualStyle.Office2010Black:
						r = new Office2007ClassicOutBarRenderer(style);
						break;
				}
				// Indexer assignment overwrites an existing key, including one that already holds
				// null, where Add would throw.
				_OutBarRenderers[style] = r;
			}

			return r;
		}

		public static TopicBarRenderer GetTopicBarRenderer(VisualStyle style)
		{
			TopicBarRenderer r = _TopicBarRenderers[style] as TopicBarRenderer;

			if (r == null)
			{
				switch (style)
				{
					case VisualStyle.Classic:
						r = new FlatTopicBarRenderer(style);
						break;
					case VisualStyle.Office2007Blue:
					case VisualStyle.Office2007Silver:
					case VisualStyle.Office2007Black:
						r = new Office2007TopicBarRenderer(style);
						break;
					case VisualStyle.System:
					case VisualStyle.Office2010Blue:
					case VisualStyle.Office2010Silver:
					case VisualStyle.Office2010Black:
						r = new DefaultOffice2007TopicBarRenderer(style);
						break;
				}
				_TopicBarRenderers[style] = r;
			}

			return r;
		}

		/// <summary>
		/// Not cached: each call builds a new renderer for the tab style and passes the visual
		/// style through to it. A tab style without a case returns null.
		/// </summary>
		public static DockingTabRenderer GetDockingTabRenderer(VisualStyle style, TabStyleEnum tabstyle)
		{
			DockingTabRenderer r = null;

			switch (tabstyle)
			{
				case TabStyleEnum.Classic:
					r = new CustomDockingTabRenderer(style);
					break;
				case TabStyleEnum.Rounded:
					r = new RoundedTabRenderer(style);
					break;
				case TabStyleEnum.Rectangle:
					r = new RectangularTabRenderer(style);
					break;
				case TabStyleEnum.Sloping:
					r = new CustomTabRenderer(style);
					break;
				case TabStyleEnum.Office2007:
					r = new Office2007TabRenderer(style);
					break;
				case TabStyleEnum.Office2010:
					r = new PlainTabRenderer(style);
					break;
				case TabStyleEnum.Office365:
					r = new SeparatorTabRenderer(style);
					break;
				default:
					break;
			}

			return r;
		}

		/// <summary>
		/// Clears only the calling thread's table, because the tables are per thread; the next
		/// getter call on this thread builds fresh renderers.
		/// </summary>
		public static void ResetTopicBarRenderers()
		{
			_TopicBarRenderers.Clear();
		}

		public static void ResetNavBarRenderers()
		{
			_NavBarRenderers.Clear();
		}

		public static void ResetOutBarRenderers()
		{
			_OutBarRenderers.Clear();
		}

		/// <summary>
		/// Nothing to clear, since docking tab renderers are never cached.
		/// </summary>
		public static void ResetDockingTabRenderers()
		{ }

		public static void ResetCommandBarRenderers()
		{
			_CommandBarRenderers.Clear();
		}

		/// <summary>
		/// Records the style this renderer draws. It is read back through VisualStyle and
		/// LookAndFeel and compared in GetStyleDescriptorAndCheck.
		/// </summary>
		public VisualStyleRenderer(VisualStyle style)
		{
			_visualStyle = style;
		}

		public virtual void Dispose()
		{ }

		/// <summary>
		/// Groups styles into families and reports whether both arguments belong to the same one:
		/// Classic, the three Office2007 styles, System together with the Office2010 styles, and
		/// Custom. For example, Office2010Blue with System gives true, Office2007Blue with
		/// Office2010Blue gives false, and any style with no case in the switch gives false.
		/// </summary>
		public static bool IsSameLookAndFeel(VisualStyle style1, VisualStyle style2)
		{
            switch (style1)
            {
                case VisualStyle.Classic:
                    if (style2 == VisualStyle.Classic)
                        return true;
                    break;
                case VisualStyle.Office2007Blue:
                case VisualStyle.Office2007Silver:
                case VisualStyle.Office2007Black:
                    if (style2 == VisualStyle.Office2007Black
                        || style2 == VisualStyle.Office2007Blue
                        || style2 == VisualStyle.Office2007Silver)
                        return true;
                    break;
                case VisualStyle.System:
                case VisualStyle.Office2010Blue:
                case VisualStyle.Office2010Silver:
                case VisualStyle.Office2010Black:
                    if (style2 == VisualStyle.Office2010Black || style2 == VisualStyle.Office2010Blue
                        || style2 == VisualStyle.Office2010Silver || style2 == VisualStyle.System)
                        return true;
                    break;
                case VisualStyle.Custom:
                    if (style2 == VisualStyle.Custom)
                        return true;
                    break;
            }
            return false;
		}

		/// <summary>
		/// Returns the control's style descriptor, replacing it first when its family differs from
		/// this renderer's. A control that passes the license check and whose descriptor is an
		/// Office2007ThemeRenderer keeps that descriptor as is. Otherwise, if the families differ,
		/// the descriptor is kept only when this renderer and the control's VisualStyle and
		/// VisualStyleBase are all Custom; in every other case the control rebuilds it, and the
		/// property is read again so the caller gets the new descriptor.
		/// </summary>
		protected VisualStyleDescriptor GetStyleDescriptorAndCheck(IC1StyledControl styledControl)
		{
            if (styledControl.StyleDescriptor is Office2007ThemeRenderer && styledControl is ILicenseInfo && ((ILicenseInfo)styledControl).IsValid)
            {
                return styledControl.StyleDescriptor;
            }
			if (!IsSameLookAndFeel(VisualStyle, styledControl.StyleDescriptor.VisualStyle))
			{
				if ((VisualStyle == VisualStyle.Custom && styledControl.VisualStyle == VisualStyle.Custom && styledControl.VisualStyleBase == VisualStyle.Custom))
				{
					//keep the same descriptor.
					return styledControl.StyleDescriptor;
				}
				styledControl.RecreateStyleDescriptor();
			}
			return styledControl.StyleDescriptor;
		}


		/// <summary>
		/// The base renderer reports no dependence on themes; subclasses can override this.
		/// </summary>
		public virtual bool DependsOnThemes()
		{
			return false;
		}

		public VisualStyle VisualStyle
		{
			get
			{
				return _visualStyle;
			}
		}

		/// <summary>
		/// The look and feel family of the style: the older renderers of the other CalviNix parts name theirs.
		/// </summary>
		public virtual LookAndFeelEnum LookAndFeel
		{
			get
			{
				return ToLookAndFeel(_visualStyle);
			}
		}

		/// <summary>
		/// The family of a style: the 2003, 2007 and 2010 styles share theirs; Custom, System and WindowsXP draw as
		/// WindowsXP, and any other style as OfficeXP.
		/// </summary>
		internal static LookAndFeelEnum ToLookAndFeel(VisualStyle visualStyle)
		{
			switch (visualStyle)
			{
				case VisualStyle.Classic:
					return LookAndFeelEnum.Classic;
				case VisualStyle.Office2003Blue:
				case VisualStyle.Office2003Olive:
				case VisualStyle.Office2003Silver:
					return LookAndFeelEnum.Office2003;
				case VisualStyle.Office2007Blue:
				case VisualStyle.Office2007Black:
				case VisualStyle.Office2007Silver:
					return LookAndFeelEnum.Office2007;
				case VisualStyle.Office2010Blue:
				case VisualStyle.Office2010Black:
				case VisualStyle.Office2010Silver:
					return LookAndFeelEnum.Office2010;
				case VisualStyle.Custom:
				case VisualStyle.System:
				case VisualStyle.WindowsXP:
					return LookAndFeelEnum.WindowsXP;
				default:
					return LookAndFeelEnum.OfficeXP;
			}
		}

		/// <summary>
		/// Scales the image to fit r while keeping its aspect ratio, centers it, and rewrites r to
		/// that drawing area. The image itself is returned unresized, although a Bitmap may first
		/// be made transparent in place. An empty rectangle or a null image returns null.
		/// </summary>
		internal static Image FitImageToRectangle(Image img, Color transpColor, ref Rectangle r)
		{
			if (r == Rectangle.Empty)
				return null;

			Image image = img;
			if (image == null)
				return null;

			// The key color is transpColor when one is given, otherwise the bitmap's bottom-left
			// pixel. Icons are left alone, and so is any key that is empty, all-zero ARGB or equal
			// to Transparent.
			Color col = Color.Empty;

			if (!transpColor.IsEmpty)
				col = transpColor;
			else if (image is Bitmap)
				col = ((Bitmap)image).GetPixel(0, image.Height - 1);

			if (image != null && image is Bitmap && !image.RawFormat.Equals(ImageFormat.Icon) && col != Color.Empty && col != Color.FromArgb(0))
			{
				if (col.ToArgb() != Color.Transparent.ToArgb())
					((Bitmap)image).MakeTransparent(col);
			}

			// A shrinking ratio keeps its fraction, but an enlarging ratio is truncated to a whole
			// multiple. For a 40x30 rectangle and a 16x16 image the ratio is min(2.5, 1.875) =
			// 1.875, truncated to 1, so r becomes 16x16 offset by (12, 7). For a 10x10 rectangle
			// and a 20x40 image the ratio is 0.25, giving 5x10 offset by (2, 0).
			double ratio = Math.Min(r.Width * 1.0 / image.Width, r.Height * 1.0 / image.Height);
			if (ratio > 1)
				ratio = (int)ratio;

			int wth = (int)Math.Min(r.Width, (ratio * image.Width));
			int hrz = (int)Math.Min(r.Height, (ratio * image.Height));

			r.Offset((r.Width - wth) / 2, (r.Height - hrz) / 2);
			r.Width = wth;
			r.Height = hrz;

			return image;
		}

		/// <summary>
		/// Runs the unscaled fit first, then paints every pixel whose color differs from the
		/// bottom-left pixel with foreColor, changing the passed bitmap in place. It returns
		/// without recoloring when the fit gave null, when foreColor is empty or Transparent, or
		/// when img is not a Bitmap.
		/// </summary>
		protected internal Image PrepareImageNoScale(Image img, Color transpColor, Color foreColor, ref Rectangle r)
		{
			if (r == Rectangle.Empty)
				return null;
			Image image = PrepareImageNoScale(img, transpColor, ref r);
			if (image == null || foreColor == Color.Empty || foreColor == Color.Transparent || !(img is Bitmap))
				return image;
			lock (_prepareImageNoScaleLocker)
			{
				Bitmap bmp = (Bitmap)img;
				// Read after the transparency step, so the reference color reflects any change
				// that step made to the bottom-left pixel.
				Color col = bmp.GetPixel(0, bmp.Height - 1);

				for (int x = 0; x < bmp.Width; x++)
					for (int y = 0; y < bmp.Height; y++)
					{
						if (bmp.GetPixel(x, y) != col)
							bmp.SetPixel(x, y, foreColor);
					}
				return image;
			}
		}

		/// <summary>
		/// Applies the same transparency rule as FitImageToRectangle under the shared lock, but
		/// never scales: r shrinks to at most the image size and is centered. A 24x24 rectangle
		/// with a 16x16 image gives 16x16 offset by (4, 4). A 10x10 rectangle with a 16x16 image
		/// gives 10x10 with no offset.
		/// </summary>
		protected Image PrepareImageNoScale(Image img, Color transpColor, ref Rectangle r)
		{

			if (r == Rectangle.Empty)
				return null;

			Image image = img;
			if (image == null)
				return null;

			Color col = Color.Empty;

			lock (_prepareImageNoScaleLocker)
			{
				if (!transpColor.IsEmpty)
					col = transpColor;
				else if (image is Bitmap)
					col = ((Bitmap)image).GetPixel(0, image.Height - 1);

				if (image != null && image is Bitmap && !image.RawFormat.Equals(ImageFormat.Icon) && col != Color.Empty && col != Color.FromArgb(0) && col != Color.Transparent)
					((Bitmap)image).MakeTransparent(col);

			}

			int wth = Math.Min(r.Width, image.Width);
			int hrz = Math.Min(r.Height, image.Height);

			r.Offset((r.Width - wth) / 2, (r.Height - hrz) / 2);
			r.Width = wth;
			r.Height = hrz;

			return image;
		}
	}

}
