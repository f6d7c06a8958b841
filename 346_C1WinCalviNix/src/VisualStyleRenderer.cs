using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Collections;
using C1.Win.CalviNix.Docking.Drawing;
using C1.Win.C1Themes;
using C1.Win.C1Themes.Shared;

namespace C1.Win.CalviNix
{
	/// <summary>
	/// This class contains VisualStyle-specific drawing information for CalviNixHolder components (NavBar, MenuBar, OutBar
	/// and TopicBar), C1DockingTabPage and C1DockingTabPage (TabControl) components.
	/// </summary>
	internal abstract class VisualStyleRenderer
	{
        //support for multiple coomand holders
        [ThreadStatic]
	    private static Hashtable _commandBarRenderers = new Hashtable();

        [ThreadStatic]
	    private static Hashtable _navBarRenderers = new Hashtable();

        [ThreadStatic]
	    private static Hashtable _outBarRenderers = new Hashtable();

        [ThreadStatic]
	    private static Hashtable _topicBarRenderers = new Hashtable();

        [ThreadStatic]
        private static Hashtable _dockingTabRenderers = new Hashtable();

	    private static Hashtable CommandBarRenderers
	    {
	        get
	        {
	            if (_commandBarRenderers == null) _commandBarRenderers = new Hashtable();
	            return _commandBarRenderers;
	        }
	    }

	    private static Hashtable NavBarRenderers
	    {
	        get
	        {
	            if (_navBarRenderers == null) _navBarRenderers = new Hashtable();
	            return _navBarRenderers;
	        }
	    }

	    private static Hashtable OutBarRenderers
	    {
	        get
	        {
	            if (_outBarRenderers == null) _outBarRenderers = new Hashtable();
	            return _outBarRenderers;
	        }
	    }

	    private static Hashtable TopicBarRenderers
	    {
	        get
	        {
	            if (_topicBarRenderers == null) _topicBarRenderers = new Hashtable();
	            return _topicBarRenderers;
	        }
	    }

		/// <summary>
		/// Gets the LookAndFeel value for this <see cref="VisualStyleRenderer"/> instance.
		/// </summary>
		/// <value>Returns one of <see cref="LookAndFeelEnum"/> values.</value>
	    public abstract LookAndFeelEnum LookAndFeel
	    {
	        get;
	    }

        /// <summary>
        /// This static method returns the actual LookAndFeelEnum value for the given CalviNixHolder-compatible <see cref="VisualStyle"/>, 
        /// or <see cref="VisualStyle.System"/> in the system's actual
        /// <see cref="VisualStyle">VisualStyle</see>.
        /// </summary>
        /// <param name="style">VisualStyle for which to create the LookAndFeelEnum value.</param>
        /// <returns>LookAndFeelEnum equivalent of the given style.</returns>
	    public static LookAndFeelEnum GetLookAndFeel(VisualStyle style)
	    {
	        LookAndFeelEnum laf = LookAndFeelEnum.OfficeXP;
	        switch (style)
	        {
	            case VisualStyle.Classic:
	                laf = LookAndFeelEnum.Classic;
	                break;

	            case VisualStyle.Office2003Blue:
	            case VisualStyle.Office2003Olive:
	            case VisualStyle.Office2003Silver:
                    laf = LookAndFeelEnum.Office2003;
                    break;

                case VisualStyle.Office2007Blue:
	            case VisualStyle.Office2007Black:
	            case VisualStyle.Office2007Silver:
	                laf = LookAndFeelEnum.Office2007;
	                break;

	            case VisualStyle.Office2010Blue:
	            case VisualStyle.Office2010Black:
	            case VisualStyle.Office2010Silver:
	                laf = LookAndFeelEnum.Office2010;
	                break;

                default:
	                laf = LookAndFeelEnum.OfficeXP;
	                break;

	            case VisualStyle.Custom:
	                laf = LookAndFeelEnum.WindowsXP;
	                break;

	            case VisualStyle.System:
	                laf = LookAndFeelEnum.WindowsXP;
	                break;

                case VisualStyle.WindowsXP:
	                laf = LookAndFeelEnum.WindowsXP;
	                break;
	        }

	        return laf;
	    }

		/// <summary>
		/// This static method creates a new (if necessary) instance of <see cref="CommandBarRenderer"/> for the given
		///  CalviNixHolder-compatible <see cref="VisualStyle"/>, using the <see cref="LookAndFeelEnum"/> information.
		/// </summary>
		/// <param name="style">VisualStyle for which to create the renderer.</param>
		/// <remarks>
		/// This method is intended for use by the <see cref="C1.Win.CalviNix.C1MenuBar"/> component when drawing the menu.
		/// The <see cref="C1.Win.CalviNix.CommandBarRenderer"/> for the given style is created only once for the VisualStyle, 
		/// then cached in a private collection for future use.
		/// </remarks>
		/// <returns>CalviNixHolder CommandBar renderer for the given style.</returns>
	    public static CommandBarRenderer GetCommandBarRenderer(VisualStyle style)
	    {
            // The cache is keyed by look and feel, not style, so all three Office2007 colors share
            // one renderer instance.
            LookAndFeelEnum laf = GetLookAndFeel(style);

	        CommandBarRenderer renderer = null;
	        renderer = CommandBarRenderers[laf] as CommandBarRenderer;

	        if (renderer == null)
	        {
	            switch (laf)
	            {
	                case LookAndFeelEnum.Classic:
	                    renderer = new CommandBarRendererClassic();
	                    break;

	                case LookAndFeelEnum.WindowsXP:
	                    renderer = new CommandBarRendererWindowsXP();
	                    // If the WindowsXP renderer reports it is unavailable, an OfficeXP
	                    // renderer is cached under the WindowsXP key instead, so the check is not
	                    // repeated.
	                    if (!((CommandBarRendererWindowsXP)renderer).Available)
	                    {
	                        renderer.Dispose();
	                        renderer = new CommandBarRendererOfficeXP();
	                    }
	                    break;

	                case LookAndFeelEnum.OfficeXP:
	                    renderer = new CommandBarRendererOfficeXP();
	                    break;

	                case LookAndFeelEnum.Office2003:
	                    renderer = new CommandBarRendererOffice2003();
	                    break;

	                case LookAndFeelEnum.Office2007:
	                    renderer = new CommandBarRendererOffice2007();
	                    break;
	                case LookAndFeelEnum.Office2010:
	                    renderer = new CommandBarRendererOffice2010();
	                    break;

	            }
                CommandBarRenderers.Add(laf, renderer);
	        }

	        return renderer;
	    }

		/// <summary>
		/// This static method creates a new (if necessary) instance of <see cref="NavBarRenderer"/> for the given
		///  CalviNixHolder-compatible <see cref="VisualStyle"/>, using the <see cref="LookAndFeelEnum"/> information.
		/// </summary>
		/// <param name="style">VisualStyle for which to create the renderer.</param>
		/// <remarks>
		/// This method is intended for use by the <see cref="C1.Win.CalviNix.C1NavBar"/> component when drawing the panel.
		/// The <see cref="C1.Win.CalviNix.NavBarRenderer"/> for the given style is created only once for the VisualStyle, 
		/// then cached in a private collection for future use.
		/// </remarks>
		/// <returns>CalviNixHolder NavBar renderer for the given style.</returns>
	    public static NavBarRenderer GetNavBarRenderer(VisualStyle style)
	    {
            // Keyed by look and feel like the other caches; the style-specific colors are applied
            // afterwards through ResetTheme.
            LookAndFeelEnum lafIndex = GetLookAndFeel(style);
	        NavBarRenderer renderer = NavBarRenderers[lafIndex] as NavBarRenderer;

	        if (renderer==null)
	        {
	            switch (lafIndex)
	            {
	                case LookAndFeelEnum.Classic:
	                    renderer = new NavBarRendererClassic(style);
	                    break;

	                case LookAndFeelEnum.WindowsXP:
                        renderer = new NavBarRendererWindowsXP();
	                    if (!((NavBarRendererWindowsXP)renderer).Available)
	                    {
	                        renderer.Dispose();
                            // The NavBar fallback for an unavailable WindowsXP renderer is
                            // Office2003, unlike the OfficeXP fallback of the other bars.
                            renderer = new NavBarRendererOffice2003(style);
	                    }
	                    break;

                    case LookAndFeelEnum.OfficeXP:
	                    renderer = new NavBarRendererOfficeXP(style);
	                    break;

	                case LookAndFeelEnum.Office2003:
	                    renderer = new NavBarRendererOffice2003(style);
	                    break;

	                case LookAndFeelEnum.Office2007:
                        renderer = new NavBarRendererOffice2007();
                        break;
                    case LookAndFeelEnum.Office2010:
	                    renderer = new NavBarRendererOffice2010();
	                    break;
	            }
	            NavBarRenderers.Add(lafIndex, renderer);
	        }

	        // Runs on every call, even for a cached renderer, because one cached instance serves
	        // several styles of the same look and feel.
	        renderer.ResetTheme(style);

	        return renderer;
	    }

		/// <summary>
		/// This static method creates a new (if necessary) instance of <see cref="OutBarRenderer"/> for the given
		///  CalviNixHolder-compatible <see cref="VisualStyle"/>, using the <see cref="LookAndFeelEnum"/> information.
		/// </summary>
		/// <param name="style">VisualStyle for which to create the renderer.</param>
		/// <remarks>
		/// This method is intended for use by the <see cref="C1.Win.CalviNix.C1OutBar"/> component when drawing the panel.
		/// The <see cref="C1.Win.CalviNix.OutBarRenderer"/> for the given style is created only once for the VisualStyle, 
		/// then cached in a private collection for future use.
		/// </remarks>
		/// <returns>CalviNixHolder OutBar renderer for the given style.</returns>
	    public static OutBarRenderer GetOutBarRenderer(VisualStyle style)
	    {
            LookAndFeelEnum laf = GetLookAndFeel(style);
	        OutBarRenderer renderer = OutBarRenderers[laf] as OutBarRenderer;

	        if (renderer==null)
	        {
	            switch (laf)
	            {
	                case LookAndFeelEnum.Classic:
	                    renderer = new OutBarRendererClassic();
	                    break;

	                case LookAndFeelEnum.WindowsXP:
                        renderer = new OutBarRendererWindowsXP();
	                    if (!((OutBarRendererWindowsXP)renderer).Available)
	                    {
	                        renderer.Dispose();
	                        renderer = new OutBarRendererOfficeXP();
	                    }
	                    break;

                    case LookAndFeelEnum.OfficeXP:
	                    renderer = new OutBarRendererOfficeXP();
	                    break;

	                case LookAndFeelEnum.Office2003:
	                    renderer = new OutBarRendererOffice2003();
	                    break;

	                case LookAndFeelEnum.Office2007:
	                    renderer = new OutBarRendererOffice2007();
	                    break;

                    case LookAndFeelEnum.Office2010:
                        renderer = new OutBarRendererOffice2010();
                        break;                    
                }
	            OutBarRenderers.Add(laf, renderer);
	        }
	        return renderer;
	    }

		/// <summary>
		/// This static method creates a new (if necessary) instance of <see cref="TopicBarRenderer"/> for the given
		///  CalviNixHolder-compatible <see cref="VisualStyle"/>, using the <see cref="LookAndFeelEnum"/> information.
		/// </summary>
		/// <param name="style">VisualStyle for which to create the renderer.</param>
		/// <remarks>
		/// This method is intended for use by the <see cref="C1.Win.CalviNix.C1TopicBar"/> component when drawing the topic.
		/// The <see cref="C1.Win.CalviNix.TopicBarRenderer"/> for the given style is created only once for the VisualStyle, 
		/// then cached in a private collection for future use.
		/// </remarks>
		/// <returns>CalviNixHolder TopicBar renderer for the given style.</returns>
	    public static TopicBarRenderer GetTopicBarRenderer(VisualStyle style)
	    {
            LookAndFeelEnum laf = GetLookAndFeel(style);
	        TopicBarRenderer renderer = TopicBarRenderers[laf] as TopicBarRenderer; 

	        if (renderer==null)
	        {
	            switch (laf)
	            {
	                case LookAndFeelEnum.Classic:
	                    renderer = new TopicBarRendererClassic();
	                    break;

	                case LookAndFeelEnum.WindowsXP:
                        renderer = new TopicBarRendererWindowsXP();
	                    if (!((TopicBarRendererWindowsXP)renderer).Available)
	                    {
	                        renderer.Dispose();
	                        renderer = new TopicBarRendererOfficeXP();
	                    }
	                    break;

                    case LookAndFeelEnum.OfficeXP:
	                    renderer = new TopicBarRendererOfficeXP();
	                    break;

	                case LookAndFeelEnum.Office2003:
	                    renderer = new TopicBarRendererOffice2003();
	                    break;

	                case LookAndFeelEnum.Office2007:
	                    renderer = new TopicBarRendererOffice2007();
	                    break;
                    case LookAndFeelEnum.Office2010:
	                    renderer = new TopicBarRendererOffice2010();
	                    break;                    
	            }
	            TopicBarRenderers.Add(laf, renderer);
	        }
	        return renderer;
	    }

		/// <summary>
		/// This static method creates a new instance of <see cref="DockingTabRenderer"/> for the given
		/// tab style.
		/// </summary>
		/// <param name="style">VisualStyle for which to create the renderer.</param>
		/// <param name="tabstyle">Tab style for which to create the renderer.</param>
		/// <remarks>
		/// This method is intended for use by the <see cref="C1.Win.CalviNix.C1DockingTabPage"/> and 
		/// <see cref="C1.Win.CalviNix.DockingTabControl"/> components when drawing the tabs.
		/// </remarks>
		/// <returns>C1DockingTabPage DockingTab renderer for the given style.</returns>
	    public static DockingTabRenderer GetDockingTabRenderer(VisualStyle style, TabStyleEnum tabstyle)
	    {
            DockingTabRenderer rd = null;
	        switch (tabstyle)
	        {
                case TabStyleEnum.VS2003:
	                    rd = new DockingTabRendererVS2003();
                        break;
                
                case TabStyleEnum.WindowsXP:
                    rd = new DockingTabRendererWindowsXP();
	                if (!((DockingTabRendererWindowsXP)rd).Available)
	                {
	                    rd.Dispose();
	                    rd = new DockingTabRendererVS2003();
	                }
                    break;
        
                case TabStyleEnum.Classic:
                    rd = new DockingTabRendererClassic();
                    break;

                case TabStyleEnum.Rounded:
                    rd = new DockingTabRendererRounded();
                    break;

                case TabStyleEnum.Sloping:
                    rd = new DockingTabRendererSloping();
                    break;

                case TabStyleEnum.Office2003:
                    rd = new DockingTabRendererOffice2003();
                    break;

                case TabStyleEnum.Office2007:
                    rd = new DockingTabRendererOffice2007();
                    break;

                case TabStyleEnum.Office2010:
                    rd = new DockingTabRendererOffice2010();
                    break;
            }
	        return rd;
	    }

		/// <summary>
		/// This method is called to dispose resourse used by this instance of the <see cref="VisualStyleRenderer"/> class.
		/// </summary>
		public virtual void Dispose()
		{
		}//Dispose

		/// <summary>
		/// This method removes all cached <see cref="TopicBarRenderer"/> instances.
		/// </summary>
		/// <remarks>
		/// Use this method to release the resources used by the VisualStyleRenderer when the customer changes a custom style.
		/// The TopicBarRenderers are then created as needed for the new style using the theme resources that are changed.
		/// </remarks>
	    public static void ResetTopicBarRenderers()
	    {
	        TopicBarRenderers.Clear();
	    }

		/// <summary>
		/// This method removes all cached <see cref="NavBarRenderer"/> instances.
		/// </summary>
		/// <remarks>
		/// Use this method to release the resources used by the VisualStyleRenderer when the customer changes a custom style.
		/// The NavBarRenderers are then created as needed for the new style using the theme resources that are changed.
		/// </remarks>
	    public static void ResetNavBarRenderers()
	    {
	        NavBarRenderers.Clear();
	    }

		/// <summary>
		/// This method removes all cached <see cref="OutBarRenderer"/> instances.
		/// </summary>
		/// <remarks>
		/// Use this method to release the resources used by the VisualStyleRenderer when the customer changes a custom style.
		/// The OutBarRenderers are then created as needed for the new style using the theme resources that are changed.
		/// </remarks>
	    public static void ResetOutBarRenderers()
	    {
            OutBarRenderers.Clear();
	    }

		/// <summary>
		/// This method is kept for compatibility; <see cref="DockingTabRenderer"/> instances are not cached.
		/// </summary>
	    public static void ResetDockingTabRenderers()
	    {
	    }

		/// <summary>
		/// This method removes all cached <see cref="CommandBarRenderer"/> instances.
		/// </summary>
		/// <remarks>
		/// Use this method to release the resources used by the VisualStyleRenderer when the customer changes a custom style.
		/// The CommandBarRenderers are then created as needed for the new style using the theme resources that are changed.
		/// </remarks>
	    public static void ResetCommandBarRenderers()
	    {
            CommandBarRenderers.Clear();
	    }

		/// <summary>
		/// Returns the control's descriptor when it is themed or already matches this renderer's
		/// look and feel; otherwise the control rebuilds it first.
		/// </summary>
		protected VisualStyleDescriptor GetStyleDescriptorAndCheck(IC1StyledControl styledControl)
		{
			if ((styledControl.StyleDescriptor is VsdThemes) && styledControl is IC1ThemeControlEx && ((IC1ThemeControlEx) styledControl).UseTheme)
				return styledControl.StyleDescriptor;

			if(this.LookAndFeel == styledControl.StyleDescriptor.LookAndFeel)
				return styledControl.StyleDescriptor;

			styledControl.RecreateStyleDescriptor();
			return styledControl.StyleDescriptor;
		}

		public virtual bool DependsOnThemes()
		{
			return false;
		}

        /// <summary>
        /// Makes the bitmap's background transparent and shrinks r to the centered area the image
        /// fills. Upscaling is limited to whole multiples; downscaling keeps the aspect ratio.
        /// Example: a 16x16 image in a 40x36 rectangle gets factor 2 and a 32x32 area offset by (4,
        /// 2).
        /// </summary>
        internal static Image PrepareImage(Image img, Color transpColor, ref Rectangle r)
        {
            // Returns null for an empty rectangle or a null image; r is only changed when an image
            // is returned.
            if (r == Rectangle.Empty) return null;

            Image bt = img;

            if (bt == null) return null;

            Color trans = Color.Empty;

            // Without a given transparent color, the bottom-left pixel is taken as the background.
            if (!transpColor.IsEmpty)
                trans = transpColor;
            else if (bt is Bitmap)
                trans = ((Bitmap)bt).GetPixel(0, bt.Height - 1);

            if (bt is Bitmap && !bt.RawFormat.Equals(ImageFormat.Icon))
            if (bt != null && (bt is Bitmap && !bt.RawFormat.Equals(ImageFormat.Icon)) && (trans != Color.Empty && trans != Color.FromArgb(0)))
            {
                // MakeTransparent changes the caller's bitmap itself, so the change persists for
                // later draws of the same image.
                if (trans.ToArgb() != Color.Transparent.ToArgb()) ((Bitmap)bt).MakeTransparent(trans);
            }

            double stretch = Math.Min((((double)r.Width) / bt.Width),
                (((double)r.Height) / bt.Height));
            if (stretch > 1) stretch = (int)stretch;
            int newImageWidth = (int)Math.Min(r.Width, stretch * bt.Width);
            int newImageHeight = (int)Math.Min(r.Height, stretch * bt.Height);
            r.Offset((r.Width - newImageWidth) / 2, (r.Height - newImageHeight) /  2);
            r.Width = newImageWidth;
            r.Height = newImageHeight;
            return bt;
        }

        protected static readonly object _prepareImageNoScaleLocker = new object();

        /// <summary>
        /// Prepare image w/o scaling. (for drawing images completely and best looking.)
        /// image -> itself, r.Size = img.Size
        /// </summary>
        protected internal Image PrepareImageNoScale(Image img, Color transpColor, Color foreColor, ref Rectangle r)
        {
            if (r == Rectangle.Empty) return null;
            Image ret = PrepareImageNoScale(img, transpColor, ref r);
            if (ret == null || foreColor == Color.Empty || foreColor == Color.Transparent)
                return ret;

            if (!(img is Bitmap))
                return ret;

            // The shared lock serializes changes to bitmaps made by this and the overload below.
            lock (_prepareImageNoScaleLocker)
            {
                // paint every pixel that differs from the background with the fore color
                Bitmap bmp = (Bitmap)img;
                // The bottom-left pixel is taken as the background; every other color is painted
                // with foreColor.
                Color c = bmp.GetPixel(0, bmp.Height - 1);
                for (int x = 0; x < bmp.Width; x++)
                {
                    for (int y = 0; y < bmp.Height; y++)
                    {
                        if (bmp.GetPixel(x, y) != c)
                            bmp.SetPixel(x, y, foreColor);
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Pepare image w/o scaling. (for drawing image completely and best looking.)
        /// r.size=image.Size (image can not be scaled.)
        /// </summary>
        protected Image PrepareImageNoScale(Image img, Color transpColor, ref Rectangle r)
        {
            // Returns null for an empty rectangle or a null image; otherwise r shrinks to the
            // image size, centered, and is never enlarged.
            if (r == Rectangle.Empty) return null;
            Image bt = img;

            if (bt == null) return null;

            Color trans = Color.Empty;
            lock (_prepareImageNoScaleLocker)
            {
                if (!transpColor.IsEmpty)
                    trans = transpColor;
                else if (bt is Bitmap)
                    trans = ((Bitmap)bt).GetPixel(0, bt.Height - 1);

                if (bt is Bitmap && !bt.RawFormat.Equals(ImageFormat.Icon))
                if (bt != null && (bt is Bitmap && !bt.RawFormat.Equals(ImageFormat.Icon)) && (trans != Color.Empty && trans != Color.FromArgb(0) && trans != Color.Transparent))
                {
                    ((Bitmap)bt).MakeTransparent(trans);
                }
            }
 
            // Example: a 16x16 image in a 24x20 rectangle gives a 16x16 area offset by (4, 2).
            int newImageWidth = Math.Min(r.Width, bt.Width);
            int newImageHeight = Math.Min(r.Height, bt.Height);
            r.Offset((r.Width - newImageWidth) / 2, (r.Height - newImageHeight) / 2);
            r.Width = newImageWidth;
            r.Height = newImageHeight;
            return bt;
        }

	}//class VisualStyleRenderer
}
