/*
 * Provides the shared base for chart controls: a UserControl that owns a tree of named styles, a
 * header, a footer, an optional legend and chart area, and paints them all in one Draw pass. That
 * same Draw pass serves screen painting, image export, clipboard copy and printing. Construction
 * and Reset build the style tree first and then the titles that depend on it. The legend and chart
 * area fields are not assigned here, and Draw skips them when they are null. Every visible change
 * is meant to go through Invalidate, which honours a nesting suspend counter and raises
 * ChartChanged, while OnInvalidated marks the optional bitmap buffer stale. A re-entrancy flag
 * keeps BackColor, ForeColor and Font in step with the "Control" style in both directions without
 * looping.
 */
using System;
using System.Reflection;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Drawing.Text;
using System.Data;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.IO;

using C1.Util.Styles;
using C1.C1PrintDocument.ControlPrinters;
using C1.Util.Localization;

namespace C1.Win.DorviRoBase
{
	/// <summary>
	/// Abstract chart control base: keeps a style context plus header, footer, legend and area
	/// elements, and routes painting, export and printing through the virtual Draw method.
	/// </summary>
	[DesignerSerializer(typeof(baseChartCodeDomSerializer), typeof(CodeDomSerializer))]
    /// <include file='Doc/Base/baseChart.xml' path='doc/type[@name="basechart"]/*' />
    public abstract class baseChart : UserControl, iChartRect, ISupportInitialize, IAssemblyProvider, IRuntimeInfo, IC1ControlPrintable 
	{
        /// <summary>
        ///  Supports serialization in simulated HTML environments.
        /// </summary>
        public abstract string SaveChartToString();
        /// <summary>
        ///  Supports serialization in simulated HTML environments.
        /// </summary>
        public abstract void LoadChartFromString(string str);
		
        /// <summary>
        /// Backing delegate for ResetRequested; it is raised only by OnReset, which Reset calls
        /// last.
        /// </summary>
        private EventHandler ChartReset = null;

		internal event EventHandler ResetRequested 
		{
			add
			{
				ChartReset += value;
			}
			remove
			{
				ChartReset -= value;
			}
		}

		/// <summary>
		/// Runs after Reset has rebuilt styles and titles, so handlers see the fresh default state.
		/// </summary>
		protected void OnReset()
		{
			if (ChartReset != null) ChartReset(this, EventArgs.Empty);
		}

		/// <summary>
		/// True means the bitmap buffer must be redrawn before the next blit. OnInvalidated and
		/// style or anti-alias changes set it; OnPaint clears it after repainting the buffer.
		/// </summary>
		internal bool Dirty
		{
			get
			{
				return m_dirty;
			}
			set
			{
				m_dirty = value;
			}
		} 

        ///  <summary>
		/// Gets or sets a value indicating whether to use double buffer when repainting
		/// the chart.
		/// </summary>
        #region ' Localizable Doc Tags '
		[
		ChartDescription("Gets or sets a value indicating whether to use double buffer when repainting the chart.")
		]
        #endregion
		[DefaultValue(false)]
		public bool UseDoubleBuffer
		{
			get{return m_useDoubleBuffer;}
			// Turning on the chart's own bitmap buffer turns the WinForms DoubleBuffer style off,
			// and turning it off turns that style back on. The change is applied only when the
			// value actually changes.
			set
			{
				if (value != m_useDoubleBuffer)
				{
					m_useDoubleBuffer = value;

					SetStyle(ControlStyles.DoubleBuffer, !value);
				}
			}
		}

		/// <summary>
		/// Nesting counter: while it is above zero, Invalidate neither repaints nor raises
		/// ChartChanged.
		/// </summary>
		internal void SuspendUpdate()
		{
			updateDepth++;
		}//!SuspendUpdate

		internal void ResumeAndInvalidate()
		{
			ResumeUpdate(true);
		}//!ResumeAndInvalidate

		/// <summary>
		/// Each resume lowers the depth by one and never goes below zero. For example, after two
		/// suspends the first resume leaves the depth at 1 and does nothing; the second reaches 0
		/// and invalidates if changeWhenDone is true. A resume at depth 0 stays at 0 and still
		/// invalidates.
		/// </summary>
		internal void ResumeUpdate(bool changeWhenDone)
		{
			if (updateDepth > 0) updateDepth--;
			
			if (updateDepth == 0)
			{
				if (changeWhenDone) Invalidate();
			}//!>=0
		}//!ResumeUpdate

		internal bool IsInitializing
		{
			get
			{
				return initializing;
			}
		}

		/// <summary>
		/// Clearing WS_EX_CONTROLPARENT stops dialog keyboard navigation from treating the chart as
		/// a container of child controls.
		/// </summary>
		protected override CreateParams CreateParams
		{
			get
			{
				CreateParams cp = base.CreateParams;
				// clear WS_EX_CONTROLPARENT
				cp.ExStyle &= ~0x10000;
				return cp;
			}
		}

		/// <summary>
		/// WM_SETFOCUS goes straight to the default window procedure, so the base classes' focus
		/// handling does not run for this message.
		/// </summary>
		protected override void WndProc(ref Message m)
		{
			// WM_SETFOCUS
			if (m.Msg == 7)
			{
				DefWndProc(ref m);
				return;
			}
			base.WndProc(ref m);
		}

		/// <summary>
		/// Shared setup for both constructors and Reset. It sets the paint styles, creates the
		/// printer and the style tree, then the titles, and finally copies the style's colors and
		/// font onto the control.
		/// </summary>
		private void ChartBaseTsk()      
		{
			SetStyle(ControlStyles.DoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.UserPaint | ControlStyles.SupportsTransparentBackColor, true);

			// The printer draws through Draw at the rectangle it is given; the point factor
			// argument is ignored here.
			printer = new ChartPrinter(this, delegate(Graphics g, Rectangle r, SizeF pointFactor) { Draw(g, r); });

			AlignStyle();	// this also initializes the control style and the element styles

			// Titles are created only after AlignStyle because they take the header and footer
			// styles it creates; the header gets z-order 2 and the footer 3.
			m_header = createTitle(m_headerStyle, CompassEnum.North);
			m_header.m_zOrder = 2;
			m_footer = createTitle(m_footerStyle, CompassEnum.South);
			m_footer.m_zOrder = 3;

			// Each value is compared first so no change event fires when it already matches. When
			// one does fire, OnXxxChanged writes the same value back into the control style.
			if (ForeColor != Style.ForeColor) ForeColor		 = Style.ForeColor;

			if (BackColor != Style.BackColor) BackColor		 = Style.BackColor;

			if (!Font.Equals(Style.Font)) Font = Style.Font;
		}  // baseChartTsk

        /// <include file='Doc/Base/baseChart_createTitle.xml' path='doc/type[@name="basechart"]/createTitle[@file="Classes/baseChart.cs" and @name="createTitle"]/*' />
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected virtual baseChartTitle createTitle(baseChartStyle style, CompassEnum compass)
		{
			// Virtual so a derived chart can return its own title type; ChartBaseTsk calls it once
			// for North (header) and once for South (footer).
			return new baseChartTitle(style, this, compass);
		}
	
		/// <summary>
		/// Owns every named style. Its base style carries the centred alignment, and its m_limits
		/// follows the control size through the Size setter.
		/// </summary>
		protected internal baseStyleContext m_styles = new baseStyleContext();

		/// <summary>
		/// Root "Control" style created by AlignStyle; the header, footer, legend and area styles
		/// are created under it as parent.
		/// </summary>
		protected internal baseChartStyle m_ctrlStyle = null;
		protected internal baseChartStyle m_headerStyle = null;
		protected internal baseChartStyle m_footerStyle = null;
		protected internal baseChartStyle m_legendStyle = null;
		protected internal baseChartStyle m_areaStyle = null;
        /// <include file='Doc/Base/baseChart.xml' path='doc/type[@name="basechart"]/m_header/*' />
        protected internal baseChartTitle m_header = null;
        /// <include file='Doc/Base/baseChart.xml' path='doc/type[@name="basechart"]/m_footer/*' />
        protected internal baseChartTitle m_footer = null;
        /// <summary>
        /// Not assigned in this class; Draw skips it when null.
        /// </summary>
        internal baseChartLegend chartLegend  = null;
        /// <include file='Doc/Base/baseChart.xml' path='doc/type[@name="basechart"]/m_chartarea/*' />
        protected internal baseChartArea m_chartarea  = null;

		/// <summary>
		/// Created in ChartBaseTsk and used by every print method and by the PrintDialogUsage
		/// property.
		/// </summary>
		internal ChartPrinter printer = null;
		/// <summary>
		/// When set, EndInit loads it and the PropBag property round-trips it as a string.
		/// </summary>
		internal baseChartPropBag propBag = null;
		/// <summary>
		/// Gates only the actual repaint in Invalidate; ChartChanged is still raised when this is
		/// false.
		/// </summary>
		internal bool paintEnabled = true;
		/// <summary>
		/// True between BeginInit and EndInit; NotifyChartChanged does nothing while it is set.
		/// </summary>
		internal bool initializing = false;
		internal bool initialized = false;
		/// <summary>
		/// Remembered by the UseAntiAlias setter so EndInit can reapply both anti-alias flags after
		/// the property bag has loaded.
		/// </summary>
		internal bool antiAliasRequested = false;
        ///  <seealso cref='ChartArea'/> 
        ///  <summary>
        ///  Supports serialization in simulated HTML environments.
        ///  </summary>
        protected internal bool m_isWeb = false;

		internal bool graphicsAntiAlias = false;
		internal bool textAntiAlias = false;

		/// <summary>
		/// Background image drawn by Draw through the control style rather than by the base class.
		/// </summary>
		private Image m_image = null;
		/// <summary>
		/// While true, the BackgroundImage getter returns null so base background painting does not
		/// draw the image a second time.
		/// </summary>
		private bool  m_isDrawingBackgroundImage = false;

		protected	 bool      m_useDoubleBuffer = false;
		protected    bool      m_dirty = true;
		/// <summary>
		/// Same size as the control; OnPaint rebuilds it whenever Width or Height differ from it.
		/// </summary>
		protected	 Bitmap    m_dblBuffer = null;
		internal	 int		 updateDepth = 0;
		/// <summary>
		/// Re-entrancy flag shared by the style/property sync handlers and the transparent
		/// background paint.
		/// </summary>
		private      bool      m_internalPaintBackground = false;

		/// <summary>
		/// Guards NotifyChartChanged against recursion when a ChartChanged handler changes the
		/// chart again.
		/// </summary>
		internal bool notifying = false;

		private EventHandler m_UserLayoutLabels = null;
		private FontTextParser m_fontFormeasure = null;

		/// <summary>
		/// Standard Windows clipboard format number for an enhanced metafile, passed to the native
		/// SetClipboardData.
		/// </summary>
		private const int CF_ENHMETAFILE = 14;

		internal baseChart()
		{
			ChartBaseTsk();
		}//!baseChart

		/// <summary>
		/// Runs the same setup as the parameterless constructor.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
		protected baseChart(string info)
		{
			ChartBaseTsk();
		}
		
		[EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
		public virtual string GetRuntimeSupportInfo()
		{
            // The base returns null; derived classes may supply text.
            return null;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
		public virtual System.Reflection.Assembly GetCallingAssembly()
		{
			// Always throws here, so any caller depends on a derived override.
			throw new Exception("GetCallingAssembly() must be overriden by the derived class");
		}


        ///  <summary>
		/// ISupportInitialize implementation
		/// </summary>
		public virtual void BeginInit()
		{
			// Suppresses ChartChanged notifications until EndInit.
			initializing = true;
		}//!BeginInit

        ///  <summary>
		/// ISupportInitialize implementation
		/// </summary>
		public virtual void EndInit()
		{
			// The property bag loads first, then a requested anti-alias is reapplied over whatever
			// it set. Clearing initializing last lets later changes raise ChartChanged again.
			if (propBag != null)
				propBag.Load();

			if (antiAliasRequested)
			{
				graphicsAntiAlias = textAntiAlias = true;
			}
	
			initializing = false;
			initialized = true;

		}//!EndInit

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// The title elements, the lazily created font parser and the bitmap buffer are
			// released only on explicit disposal.
			if (disposing)
			{
				if (m_header != null) m_header.Dispose();
				if (m_footer != null) m_footer.Dispose();
				if (m_fontFormeasure != null) m_fontFormeasure.Dispose();
				if (m_dblBuffer != null) m_dblBuffer.Dispose();
			}

			base.Dispose(disposing);
		}//!Dispose(bool)

        ///  <summary>
		/// Reset all control properties to their default value.
		/// </summary>
		public virtual void Reset()
		{
			// Clears every style and drops the titles, then reruns ChartBaseTsk to rebuild
			// defaults. Setting the colors to Empty and the font to null lets the control fall
			// back to ambient values; when that changes them, the OnXxxChanged handlers copy the
			// result into the control style.
			BackgroundImage = null;
			
			this.m_styles.Clear();
			m_header = null;
			m_footer = null;

			graphicsAntiAlias = false;
			textAntiAlias     = false;
			
			ChartBaseTsk();

			BackColor = Color.Empty;
			ForeColor = Color.Empty;
			Font	  = null;

			OnReset();

		}//!Reset

        internal C1.Util.Styles.Style AddNamedStyle(string name)
		{
        	return m_styles.AddStyle(name);
		}

			
        internal C1.Util.Styles.Style AddNamedStyleFrom(string parent, string name)
		{
        	return m_styles.AddStyle(parent, name);
		}

			
        internal C1.Util.Styles.Style AddChildStyle(string name, baseChartStyle parent)
		{
        	return m_styles.AddStyle(name, parent.utilStyle());
		}

			
        /// <summary>
        /// Wraps a new named style created with m_ctrlStyle as its parent; AlignStyle uses this for
        /// the Header, Footer, Legend and Area styles.
        /// </summary>
        internal baseChartStyle CreateChildStyle(string name)
		{
			return (new baseChartStyle(AddChildStyle(name, m_ctrlStyle)));
		}

			
        /// <summary>
        /// Name under which AlignStyle registers the root control style.
        /// </summary>
        internal static string GetControlStyleName()
		{
			return ("Control");
		}

        ///  <summary>
		/// Important: all operations that change the chart (that may 
		/// affect the appearance) must redirect to Invalidate!
		/// </summary>
		public new void Invalidate()
		{
			// While updates are suspended nothing happens at all. Otherwise the window is
			// invalidated only if painting is enabled, and ChartChanged is raised either way.
			if (updateDepth == 0)
			{
				if (paintEnabled) 
					base.Invalidate();
				NotifyChartChanged();
			}
 		}

        ///  <summary>
		/// Important: all operations that change the chart (that may 
		/// affect the appearance) must redirect to Invalidate!
		/// </summary>
		public new void Invalidate(Rectangle r)
		{
			// Same rules as the parameterless overload, limited to the given rectangle.
			if (updateDepth == 0)
			{
				if (paintEnabled) 
					base.Invalidate(r);
				NotifyChartChanged();
			}
 		}


		protected override void OnInvalidated(InvalidateEventArgs e)
		{
			// Any invalidation makes the double buffer stale.
			m_dirty = true;
			base.OnInvalidated(e);
		}

        #region ' UserControlBase Hides '

		public new Point Location
		{
			get
			{
				return base.Location;
			}
			set
			{
				base.Location = value;
			}	

		}//!Location

		
		public new Size Size
		{
			get
			{
				return base.Size;
			}
			set
			{
				// Because this hides Control.Size, only assignments made through a chart reference
				// update the style limits; assigning through a Control reference skips that step.
				base.Size = value;
				this.m_styles.m_limits = (SizeF)value;
			}	

		}//!Size

		public override string Text
		{
			get
			{
				return base.Text;
			}
			set
			{
				base.Text = value;
			}

		}//!Text

		
		public new bool Visible
		{
			get
			{
				return base.Visible;
			}
			set
			{
				base.Visible = value;
			}

		}//!Visible
        #endregion
    
        /// <summary>
        /// Centres text and images in the base style, then creates the "Control" style with system
        /// colors as the default style and subscribes to its changes. The four element styles are
        /// created under it, with the legend aligned to the top and also marked as a default style.
        /// </summary>
        private void AlignStyle()
		{
			Style rs = m_styles.GetBaseStyle();
			rs.SetAttribute(
				StyleAttributesEnum.AlignVert,
				AlignVertEnum.Center);
			rs.SetAttribute(
				StyleAttributesEnum.AlignHorz,
				AlignHorzEnum.Center);
			rs.SetAttribute(
				StyleAttributesEnum.AlignImage,
				AlignImageEnum.Center);

			m_ctrlStyle = new baseChartStyle(AddNamedStyle(GetControlStyleName()));
			m_ctrlStyle.BackColor = Color.FromKnownColor(KnownColor.Control);
			m_ctrlStyle.ForeColor = Color.FromKnownColor(KnownColor.ControlText);											   
			m_ctrlStyle.setAsDefaultStyle();
			m_ctrlStyle.StyleChanged += new baseChartStyleEventHandler(this.OnStyleChanged);

			m_headerStyle =  CreateChildStyle("Header");
			m_footerStyle =  CreateChildStyle("Footer");
			m_legendStyle =  CreateChildStyle("Legend");
			m_legendStyle.VerticalAlignment = AlignVertEnum.Top;
			m_legendStyle.setAsDefaultStyle();
			m_areaStyle =  CreateChildStyle("Area");
		}

		protected override void OnSizeChanged(System.EventArgs e)
		{
			base.OnSizeChanged(e);
			// Goes through this class's Invalidate, so resizing also raises ChartChanged unless
			// updates are suspended.
			Invalidate();
		}//!OnSizeChanged

		protected override void OnPaintBackground(PaintEventArgs e)
		{
            // with double buffering, the background is painted into the buffer in OnPaint
            if (m_useDoubleBuffer)
                return;

			// The flag hides the background image from base painting during this call, and finally
			// clears it even if painting throws.
			try
			{
				m_isDrawingBackgroundImage = true;
				
				OnPaintBackground(e, m_useDoubleBuffer);
			}
			finally
			{
				m_isDrawingBackgroundImage = false;
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			// The whole client area is drawn regardless of e.ClipRectangle.
			Rectangle r = ClientRectangle;

			SmoothingMode origMode = g.SmoothingMode;
			System.Drawing.Text.TextRenderingHint origHint = g.TextRenderingHint;

			// The bitmap path is skipped in design mode, so the designer always draws directly.
			if (m_useDoubleBuffer && !DesignMode)
			{
				// A missing buffer or a size mismatch forces a new bitmap compatible with the
				// target graphics, and the new bitmap is marked dirty.
				if (m_dblBuffer == null
					|| m_dblBuffer.Width != this.Width
					|| m_dblBuffer.Height != this.Height)
				{
					// resized; create new image for buffer

					// destroy old one first
					if (m_dblBuffer != null) m_dblBuffer.Dispose();
					
					// create new one
					m_dblBuffer = new Bitmap(Width, Height, g);

					// the buffer needs to be repainted also because the existing
					// one isn't big enough
					m_dirty = true;
				}

				// we now have a valid buffer, either new or existing ...
				if (m_dblBuffer != null)
				{
					// ... check whether we need to repaint into the buffer:
					if (m_dirty)
					{
						// Background and chart are rendered into the bitmap only when it is stale;
						// the original clip rectangle is passed along for background painting.
						Graphics buffered_graphics = Graphics.FromImage(m_dblBuffer);

						if (buffered_graphics != null)
						{
							PaintEventArgs buffered_e =
								new PaintEventArgs(buffered_graphics,
								e.ClipRectangle);

							OnPaintBackground(buffered_e, false);
							
							// paintControl also raises the Paint event on the buffer graphics, so
							// when the buffer is clean, Paint handlers are not called for this
							// repaint.
							paintControl(buffered_graphics, new Rectangle(0, 0, Width, Height));
							
							m_dirty = false;
							buffered_graphics.Dispose();
						}
					}
				
					// Returns right after the blit, so the anti-alias setup below applies only to
					// the direct path.
					g.DrawImageUnscaled(m_dblBuffer, 0, 0);

					return;
				}
			}

            // Direct path: the anti-alias flags are applied to the screen graphics for this call
            // only.
            if (textAntiAlias)
			{
				g.TextRenderingHint = TextRenderingHint.AntiAlias;
			}

			if (graphicsAntiAlias)
			{
				g.SmoothingMode = SmoothingMode.AntiAlias;
			}
			
			try
			{
				// Draw runs first so Paint event handlers draw on top of the chart. Any exception
				// from either is caught and dropped, and finally restores the original smoothing
				// and text hints.
				Draw(g, r);
				base.OnPaint(e);
			}
			catch {}
			finally
			{
				if (g.SmoothingMode != origMode) g.SmoothingMode = origMode;
				if (g.TextRenderingHint != origHint) g.TextRenderingHint = origHint;
			}
		}


        /// <summary>
        /// Private backing event exposed to derived classes as ChartStyleChanged; it is raised from
        /// OnStyleChanged with the changed style as sender.
        /// </summary>
        private event baseChartStyleEventHandler StyleChanged;

		protected event baseChartStyleEventHandler ChartStyleChanged
		{
			add
			{ StyleChanged += value; }
			remove
			{ StyleChanged -= value; }
		}
	
		

        ///  <summary>
		/// 
		/// Change events for styles of the chart
		/// </summary>
		protected virtual void OnStyleChanged(
			object sender, baseChartStyleEventArgs e)
		{
			// A change caused by this class's own sync code is swallowed, which stops the loop in
			// which a style change sets BackColor, BackColor writes the style, and so on.
			// Otherwise the style's new BackColor, ForeColor or Font is copied onto the control,
			// then the buffer is marked stale and the chart invalidated.
			if (m_internalPaintBackground)
			{
				// just consume
				return;
			}
			else
			{
				m_internalPaintBackground = true;

				if (StyleChanged != null)
					StyleChanged(e.style, e);
		
				if (e.attributeName == "BackColor")
				{
					BackColor = m_ctrlStyle.BackColor;
				} else
				if (e.attributeName == "ForeColor")
				{
					ForeColor = m_ctrlStyle.ForeColor;
				} else
				if (e.attributeName == "Font")
				{
					Font = m_ctrlStyle.Font;
				}

				m_internalPaintBackground = false;

				Dirty = true;
				Invalidate();
			}

		}//!OnstyleChanged

        #region ' onXXXChanged events '
        protected override void OnBackColorChanged(EventArgs e)
		{
			// Property-to-style direction of the sync. During internal changes the style is not
			// touched and base.OnBackColorChanged is not called, so BackColorChanged is not raised
			// for them.
			if (m_internalPaintBackground == false)
			{
				m_internalPaintBackground = true;
				m_ctrlStyle.BackColor = BackColor;
				
				base.OnBackColorChanged (e);
				
				m_internalPaintBackground = false;
			}

		}//!OnBackColorChanged

		protected override void OnForeColorChanged(EventArgs e)
		{
			if (m_internalPaintBackground == false)
			{
				m_internalPaintBackground = true;
				m_ctrlStyle.ForeColor = ForeColor;
				
				base.OnForeColorChanged(e);
				
				m_internalPaintBackground = false;
			}

		}//!OnForeColorChanged

		protected override void OnFontChanged(System.EventArgs e)
		{
			// Same pattern as OnBackColorChanged, applied to the font.
			if (m_internalPaintBackground == false)
			{
				m_internalPaintBackground = true;

				m_ctrlStyle.Font = Font;
				base.OnFontChanged(e);

				m_internalPaintBackground = false;
			}
		}//!OnFontChanged
        #endregion

        ///  <summary>
		/// Gets the control style
		/// </summary>
        #region ' Localizable Doc Tags '
        [
        ChartCategory("Appearance"),
        ChartDescription("Gets or sets the control style")
        ]
        #endregion
        [RefreshProperties(RefreshProperties.Repaint)]
        public baseChartStyle Style
		{
			get
			{
				// The root style; it is replaced whenever Reset reruns AlignStyle, so references
				// held from before a Reset point to the discarded style.
				return m_ctrlStyle;
			} 
		}

        ///  <summary>
		/// Gets or sets the background color for the control.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		public override Color BackColor
		{
			get
			{
				return base.BackColor;
			} 
			set
			{
				base.BackColor = value;

			}
		}

        ///  <summary>
		/// Gets or sets the foreground color (of text) for the control.
		/// </summary> 
		[RefreshProperties(RefreshProperties.Repaint)]
		public override Color ForeColor
		{
			get
			{
				return base.ForeColor;
			}  
			set
			{
				base.ForeColor = value;
			}
		}

        /// <summary>
        /// Gets or sets the background image for the control.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		public override System.Drawing.Image BackgroundImage
		{
			get
			{
				// Returns null while background painting is in progress, so base painting never
				// draws the image; Draw draws m_image itself.
				if (m_isDrawingBackgroundImage)
				{
					return null;
				}

				return m_image;
			}
			set
			{
				// Stored only in the private field; the change event is still raised so bindings
				// and the designer refresh.
				m_image = value;

				this.OnBackgroundImageChanged( new EventArgs() );
			} 
		}

        ///  <summary>
		/// Gets or sets the font of the text displayed by the control.
		/// </summary>
        [RefreshProperties(RefreshProperties.Repaint)]
        public override Font Font
		{
			get
			{
				return base.Font;
			}
			set
			{
				base.Font = value;
			}

		}//!Font

        ///  <summary>
		/// Gets the control header object
		/// </summary>
        #region ' Localizable Doc Tags '
        [
        ChartCategory("Titles"),
        ChartDescription("Gets the control header object")
        ]
        #endregion
        [RefreshProperties(RefreshProperties.Repaint)]
        public baseChartTitle Header
		{
			get
			{
				return m_header;
			} 

		}//!Header

        ///  <summary>
		/// Gets the control footer object
		/// </summary>
        #region ' Localizable Doc Tags '
        [
        ChartCategory("Titles"),
        ChartDescription("Gets the control footer object")
        ]
        #endregion
        [RefreshProperties(RefreshProperties.Repaint)]
        public baseChartTitle Footer
		{
			get
			{
				return m_footer;
			} 
		}//!Footer

        /// <summary>
        /// Gets the control legend object
        /// </summary>
        #region ' Localizable Doc Tags '
        [
        ChartCategory("Titles"),
        ChartDescription("Gets the control legend object")
        ]
        #endregion
        [RefreshProperties(RefreshProperties.Repaint)]
        public baseChartLegend Legend
		{
			get
			{
				return chartLegend;
			} 
		}//!Legend

        ///  <summary>
		/// Gets the control chart area object
		/// </summary>
        #region ' Localizable Doc Tags '
        [
        ChartCategory("Misc"),
        ChartDescription("Gets the control chart area object")
        ]
        #endregion
        [RefreshProperties(RefreshProperties.Repaint)]
        public baseChartArea ChartArea
		{
			get
			{
				return m_chartarea;
			}

		}//!ChartArea

        ///  <summary>
		/// 
		/// Gets or sets the control property bag as a string
		/// </summary>
		[EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
		[Localizable(true)]
		[BrowsableAttribute(false)]
		[InternalMarker]
		public virtual string PropBag
		{
			get
			{
				// Returns an empty string when there is no property bag; the setter ignores the
				// value in that case.
				if (propBag != null)
				{
					return propBag.Save();
				}//!propBag
				else{
					return "";
				}//!prob...
			}
			set
			{
				if (propBag != null) 
				{
					propBag.Data = value;
				}//!propBag
			}

		}//!PropBag

		#region ' rendering, printing, export methods '
		private void OnPaintBackground(PaintEventArgs e, bool doubleBuffer)
		{
			// With a border or a non-opaque style, the base class paints a transparent background,
			// which shows what lies behind the control. The flag stops the temporary Transparent
			// value from being written into the control style, and the real color is restored
			// afterwards.
			if (m_ctrlStyle.Border.Thickness > 0 || !m_ctrlStyle.Opaque)
			{
				m_internalPaintBackground = true;
				Color c;
				c = BackColor;
				base.BackColor = Color.Transparent;
				
				base.OnPaintBackground(e);

				base.BackColor = c;
				m_internalPaintBackground = false;
			}
			else
			{
				base.OnPaintBackground(e);
			}
		}//!OnPaintBackgroundDB

		/// <summary>
		/// Drawing callback shared by the bitmap buffer and the exporters. It applies the
		/// anti-alias flags, draws, raises Paint on the same graphics, then restores the original
		/// modes; exceptions are dropped.
		/// </summary>
		private void paintControl(Graphics g, Rectangle r)
		{
			SmoothingMode origMode = g.SmoothingMode;
			System.Drawing.Text.TextRenderingHint origHint = g.TextRenderingHint;
			if (graphicsAntiAlias)
			{
				g.SmoothingMode = SmoothingMode.AntiAlias;
			}

			if (textAntiAlias)
			{
				g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
			}


			try
			{
				Draw(g, r);
				PaintEventArgs e = new PaintEventArgs(g, r);
				base.OnPaint(e);
			}
			catch {}
			finally
			{
				if (g.SmoothingMode != origMode) g.SmoothingMode = origMode;
				if (g.TextRenderingHint != origHint) g.TextRenderingHint = origHint;
			}
		}//!paintControl

		
		private ControlImageExporter.DrawCallback getPaintDlg()
		 {
			// Gives the exporters paintControl, so exported images also include anything Paint
			// handlers draw.
			return new ControlImageExporter.DrawCallback(paintControl);
		}//!getPaintDlg

		internal Image RenderImage(System.Drawing.Size s)
		{
		    // When the export size differs from the control size, base.Invalidate repaints the
		    // screen without raising ChartChanged.
		    ControlImageExporter imageAdapterLocal = new ControlImageExporter(this, s);
			Image img = imageAdapterLocal.RenderImage(getPaintDlg());
			if (!s.Equals(this.Size))
			{
				base.Invalidate();
			}
			return img;
		}//!RenderImage

        internal Image RenderDefaultImage()
		{
			return RenderImage(this.Size);
		}//!RenderDefaultImage
		
		internal Image RenderImageFormat(ImageFormat fmt, System.Drawing.Size s)
		{
		    ControlImageExporter imageAdapterLocal = new ControlImageExporter(this, s);
			// Same as RenderImage, with the requested encoding passed to the exporter.
			Image img = imageAdapterLocal.RenderImage(getPaintDlg(), fmt);
			if (!s.Equals(this.Size)){
				base.Invalidate();
			}
			return img;
		}//!RenderImageFormat
        
        internal Image RenderDefaultImageFormat(ImageFormat fmt)
		{
			return RenderImageFormat(fmt, this.Size);
		}//!RenderDefaultImageFormat
        /// <summary>
        /// Returns the chart as an enhanced metafile
        /// </summary>
        /// <param name="s">Size of the metafile</param>
        /// <param name="t">Type of the metafile</param>
        /// <returns>The metafile representation of the chart.</returns>
        internal Metafile RenderMetafile(System.Drawing.Size s, EmfType t)
		{
		    // The cast to Metafile relies on rendering with ImageFormat.Emf; the result uses the
		    // requested EmfType.
		    ControlImageExporter imageAdapterLocal = new ControlImageExporter(this, s);
			imageAdapterLocal.EmfType = t;
			Image img = imageAdapterLocal.RenderImage(getPaintDlg(), ImageFormat.Emf);
			// Unlike RenderImage, this always goes through this class's Invalidate, which also
			// raises ChartChanged.
			Invalidate();
			return (System.Drawing.Imaging.Metafile)img;
		}//!RenderMetafile

		internal void ValidateImageFormat(ImageFormat fmt)
		{
			// Rejects Exif, Icon and MemoryBmp with a localized message before any rendering
			// starts.
			if (fmt.Equals(ImageFormat.Exif)
				|| fmt.Equals(ImageFormat.Icon)
				|| fmt.Equals(ImageFormat.MemoryBmp))
				throw new Exception(LocalizationManager.GetString("ImageFormat not supported"));
		}
        /// <summary>
        /// Saves the chart as an image to the specified stream; this version
        /// allows constraining the size of the image through the size parameter.
        /// </summary>
        /// <param name="s">Stream to save the image.</param>
        /// <param name="fmt">The format of the saved image.</param>
        /// <param name="size">Size of the generated image</param>
        internal void SaveImageToStream(Stream s, ImageFormat fmt, System.Drawing.Size size)
		{
			ValidateImageFormat(fmt);

		    ControlImageExporter imageAdapterLocal;
			// An all-zero Size means "use the control's size"; for example, passing new Size() for
			// a 200x150 control exports 200x150.
			System.Drawing.Size def_sz = new System.Drawing.Size();
			if (def_sz.Equals(size)){
				size = this.Size;
			}//!sz?default...

			imageAdapterLocal = new ControlImageExporter(this, size);
			// After saving, the chart is invalidated, which repaints it and raises ChartChanged.
			imageAdapterLocal.SaveToStream(s, fmt, getPaintDlg());
			Invalidate();
		}//!SaveImageToStream
        /// <summary>
        /// Saves the chart as an image to the specified stream.
        /// </summary>
        /// <param name="s">Stream to save the image.</param>
        /// <param name="fmt">The format of the saved image.</param>
        internal void SaveDefaultImageToStream(Stream s, ImageFormat fmt)
		{
			SaveImageToStream(s, fmt, this.Size);
		}//!SaveDefaultImageToStream

		
		internal void SaveImageToFile(string s, ImageFormat fmt, System.Drawing.Size size)
		{
			// Same steps as SaveImageToStream, writing to a file path instead.
			ValidateImageFormat(fmt);

		    ControlImageExporter imageAdapterLocal;

			System.Drawing.Size def_sz = new System.Drawing.Size();
			if (def_sz.Equals(size)){
				size = this.Size;
			}//!sz?default...

			imageAdapterLocal = new ControlImageExporter(this, size);
			imageAdapterLocal.SaveToFile(s, fmt, getPaintDlg());
			Invalidate();

		}//!SaveImageToFile
        /// <summary>
        /// Saves the chart as an image to the specified file.
        /// </summary>
        /// <param name="s">File to save the image.</param>
        /// <param name="fmt">The format of the saved image.</param>
        internal void SaveDefaultImageToFile(string s, ImageFormat fmt)
		{
			SaveImageToFile(s, fmt, this.Size);
		}//!SaveDefaultImageToFile
        
        internal void SaveImageToBytes(ref byte[] imgdata, ImageFormat fmt, System.Drawing.Size sz)
		{
			// Same steps as SaveImageToStream; the exporter fills the array passed by reference.
			ValidateImageFormat(fmt);

		    ControlImageExporter imageAdapterLocal;
			System.Drawing.Size def_sz = new System.Drawing.Size();
			if (def_sz.Equals(sz))
			{
				sz = Size;
			}//!sz...

			imageAdapterLocal = new ControlImageExporter(this, sz);
			imageAdapterLocal.SaveToBytes(ref imgdata, fmt, getPaintDlg());
			Invalidate();

		}//!SaveImageToBytes
		
        internal void SaveDefaultImageToBytes(ref byte[] imgdata, ImageFormat fmt)
		{
			SaveImageToBytes(ref imgdata, fmt, this.Size);
		}//!SaveDefaultImageToBytes

        ///  <summary>
		/// Copies the chart to the clipboard, as an enhanced metafile for Emf or Wmf,
		/// otherwise as a bitmap.
		/// </summary>
		internal void CopyImageToClipboard(ImageFormat fmt, System.Drawing.Size sz)
		{
			ValidateImageFormat(fmt);
			Image img;
			Metafile mf;
			System.Drawing.Size def_sz = new System.Drawing.Size();
			if (def_sz.Equals(sz))
			{
				sz = Size;
			}//!sz...

			img = null;
			// NOTE: WMF's copied into the clipboard suck
			if (ImageFormat.Emf.Equals(fmt) || ImageFormat.Wmf.Equals(fmt))
			{ 
				img = RenderImageFormat(ImageFormat.Emf, sz);
			}//Emf|Wmf
			else
			{
				img = RenderImageFormat(ImageFormat.Bmp, sz);
			}//BMP?Emf|Wmf...

			if (img != null)
			{
				if (ImageFormat.Emf.Equals(fmt) || ImageFormat.Wmf.Equals(fmt))
				{
					mf = (Metafile)img;
                    // The enhanced metafile handle goes onto the clipboard through native calls
                    // under format 14; if the clipboard cannot be opened, nothing is copied.
                    if (ClipboardNative.OpenClipboard(Handle))
                    {
                        ClipboardNative.SetClipboardData(CF_ENHMETAFILE, mf.GetHenhmetafile());
                        ClipboardNative.CloseClipboard();
                    }
				}//Emf|Wmf
				else
				{
					// Non-metafile formats are placed on the clipboard as a managed image object.
					Clipboard.SetDataObject(img);
				}//!Emf|Wmf...
			}//!img != nil...
		}//!CopyImageToClipboard
        /// <summary>
        /// Copies the chart as an image to the clipboard
        /// </summary>
        /// <param name="fmt">The format of the copied image.</param>
        internal void CopyDefaultImageToClipboard(ImageFormat fmt)
		{
			CopyImageToClipboard(fmt, this.Size);
		}//!CopyDefaultImageToClipboard


        #endregion

		internal virtual void PrintToPage(ChartLayer layer, Rectangle r, PageSettings settings)
		{
			// The layer value is cast to PrintAlign by its numeric value, so the two enums'
			// numbering must line up.
			printer.Print((PrintAlign)layer, r, settings);
		}//!PrintToPage

		internal virtual void PrintRegion(ChartLayer layer, Rectangle r)
		{
			printer.Print((PrintAlign)layer, r);
		}//!PrintRegion

		internal virtual void PrintWithContext(ChartLayer layer)
		{
			printer.Print((PrintAlign)layer);
		}//!PrintWithContext

        ///  <summary>
		/// Print chart to default printer
		/// </summary>
		public virtual void PrintChart()
		{
			printer.PrintDefault();
		}//!PrintChart

        #region ' Localizable Doc Tags '
        [
        DefaultValue(true),
        ChartDescription("Gets or sets whether a print dialog is used when printing")
        ]
        #endregion
        public virtual bool PrintDialogUsage
		{
			get
			{
				// Forwards to the printer, which ChartBaseTsk always creates.
				return printer.ShowPrintDialog;
			}
			set
			{
				printer.ShowPrintDialog = value;
			}

		}//!PrintDialog usage

        /// <summary>
        /// Show a page setup dialog
        /// </summary>
        public virtual void PageSetup()
		{
			printer.OpenPageSetupDialog();
		}//!PageSetup

        ///  <summary>
		/// Show a print setup dialog
		/// </summary>
		public virtual void PrintSetup()
		{
			printer.OpenPrintDialog();
		}//!PrintSetup

		internal string GetFileVersion()
		{
			// Prefers the file version attribute and falls back to the assembly version when the
			// attribute is absent.
			Assembly controlAssembly = Assembly.GetExecutingAssembly();
			System.Type attType = typeof(AssemblyFileVersionAttribute);
			AssemblyFileVersionAttribute fileVersion = (AssemblyFileVersionAttribute)Attribute.GetCustomAttribute(controlAssembly, attType, false);
			if (fileVersion == null)
				return GetAssemblyVersion();
			else
				return fileVersion.Version;
		}
		
		internal string GetAssemblyVersion()
		{
			Assembly controlAssembly = Assembly.GetExecutingAssembly();
			return controlAssembly.GetName().Version.ToString();
		}
		
		internal int HitTest(int x, int y)
		{

			// Returns the first non-zero region code in priority order: chart area, legend,
			// footer, header. A point inside the control bounds (inclusive of Width and Height)
			// that hits none of them gives 1; for example (-5, 10) gives 0.
			int rv = m_chartarea.getRegionCode(x, y);

			if (rv == 0)
			{
				rv = chartLegend.getRegionCode(x, y);

				if (rv == 0)
				{
					rv = m_footer.getRegionCode(x, y);

					if (rv == 0)
					{
						rv = m_header.getRegionCode(x, y);

						if (rv == 0 && x >= 0 && x <= Width && y >= 0 && y <= Height) rv = 1;

					}//!IsOnHitTest(header)
				}//!IsOnHitTest(footer)
			}//!IsOnHitTest(legend)
			
			return rv;
		}//!HitTest

        /// <summary>
        /// Draws centred 10-point Arial text in half-transparent black over a half-transparent
        /// white box sized to the measured text.
        /// </summary>
        protected internal void drawNagText(Graphics g, string text, Size sz)
        {
            Font f = null;
            Brush b = null, bb = null;
            try
            {
                f = new Font("Arial", 10f);
                b = new SolidBrush(Color.FromArgb(128, Color.Black));
                bb = new SolidBrush(Color.FromArgb(128, Color.White));
                StringFormat fmt = new StringFormat();
                fmt.Alignment = StringAlignment.Center;
                fmt.LineAlignment = StringAlignment.Center;
                // The measured size centres the box: for a 200x150 area and text 80x16, the box
                // starts at (60, 67).
                SizeF s = g.MeasureString(text, f, new PointF(sz.Width / 2, sz.Height / 2), fmt);
                g.FillRectangle(bb, (sz.Width - s.Width) / 2, (sz.Height - s.Height) / 2, s.Width, s.Height);
                g.DrawString(text, f, b, new PointF(sz.Width / 2, sz.Height / 2), fmt);
            }
            finally
            {
                if (b != null)
                    b.Dispose();
                if (bb != null)
                    bb.Dispose();
                if (f != null)
                    f.Dispose();
            }
        }


        /// <summary>
        /// Workhorse of the Control: paint the control, i.e. everything
        /// </summary>
        public virtual void Draw(Graphics g, Rectangle r)
        {
            // Fills the background and image without the border, then each element carves its
            // space out of inner_r in turn.
            m_ctrlStyle.DrawNoBorder(g, r, null, m_image);
            Rectangle inner_r = m_ctrlStyle.GetInnermostRect(r);

            // The header is laid out inside what remains, drawn, and then removes its strip from
            // inner_r; the footer does the same next.
            if (m_header.Visible)
            {
                m_header.AutoPosition(g, inner_r);
                m_header.Draw(g, r);

                m_header.AdjustContainingRect(ref inner_r);
            }//!Header!=nil

            if (m_footer.Visible)
            {
                m_footer.AutoPosition(g, inner_r);
                m_footer.Draw(g, r);

                m_footer.AdjustContainingRect(ref inner_r);
            }//!Footer!=nil

            // A legend without a valid location of its own is laid out before the chart area and
            // shrinks the space left for it.
            if (chartLegend != null && chartLegend.Visible && !chartLegend.HasValidLocation())
            {
                chartLegend.AutoPosition(g, inner_r);
                chartLegend.Draw(g, r);

                chartLegend.AdjustContainingRect(ref inner_r);
            }//!Legend!=nil... !HasValidLocation

            // The chart area takes whatever space is left after the header, footer and auto-placed
            // legend.
            if (m_chartarea != null && m_chartarea.Visible)
            {
                m_chartarea.AutoPosition(g, inner_r);
                m_chartarea.Draw(g, r);
            }//!chartarea!=nil

            // A legend with a valid location is drawn after the chart area, on top of it, and does
            // not shrink it.
            if (chartLegend != null && chartLegend.Visible && chartLegend.HasValidLocation())
            {
                chartLegend.AutoPosition(g, inner_r);
                chartLegend.Draw(g, r);
            }//!Legend!=nil... HasValidLocation

            // The border is drawn last so no element paints over it.
            m_ctrlStyle.DrawBorder(g, r);
        }//!Draw

        /// <summary>
        /// Iface class getprinter...
        /// </summary>
        public IC1ControlPrinter GetPrinter()
        {
            // Returns a new printable wrapper on each call.
            return new C1PrintChart(this);
        }//!GetPrinter
        #region chartchangedev 
		private EventHandler ChartChangedEventHandler;
		
		[ChartDescription("Occurs when the chart has changed.")]
		public event System.EventHandler ChartChanged
		{
			add
			{
				ChartChangedEventHandler += value;
			}
			remove
			{
				ChartChangedEventHandler -= value;
			}
		}//!ChartChanged
		
		internal virtual void NotifyChartChanged()
		{
            // Skipped during initialization and while already notifying, so a handler that changes
            // the chart cannot raise the event recursively.
            if (notifying || initializing) return;
			notifying = true;

			if (ChartChangedEventHandler != null)
				ChartChangedEventHandler(this, new EventArgs());

			notifying = false;

		}//!NotifyChartChanged
		#endregion

		/// <summary>
		/// This turns on or off anti-aliasing on the surface, thus 
		/// effectively toggling all anti-aliasing.
		/// 
		/// This sets <see cref="UseAntiAliasedText" /> and <see cref="UseAntiAliasedGraphics" />
		/// to the same value and ensures that they remain there.
		/// </summary>
		[Obsolete("Instead, use UseAntiAliasedText and UseAntiAliasedGraphics to manage text and graphics antialiasing independently.")]
		[ChartDescription("Gets or sets a value indicating whether to use anti-aliasing when rendering the chart.")]
		[DefaultValue(false)]
		[ System.ComponentModel.Browsable(false) ]
		public bool UseAntiAlias
		{
			// Reads true only when both flags are on. The setter compares against that combined
			// value, so with only graphics anti-aliasing on, setting false changes nothing.
			get{return graphicsAntiAlias && textAntiAlias;}
			set
			{
				if (UseAntiAlias != value)
				{
					// Also records the request so EndInit reapplies it after the property bag
					// loads.
					this.antiAliasRequested = value;
					this.graphicsAntiAlias = value;
					this.textAntiAlias = value;

					Dirty = true;
					Invalidate();
				}
			}
		}


		[DefaultValue(false)]
		[ChartDescription("Gets or sets a value indicating whether to use anti-aliasing while rendering chart text (only).")]
		[ System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden) ]
		public bool UseAntiAliasedText
		{
			get{return textAntiAlias;}
			set
			{
				// Like the graphics flag, a change marks the buffer stale and invalidates.
				if (textAntiAlias != value)
				{
					textAntiAlias = value;


					Dirty = true;
					Invalidate();
				}
			}
		}

		[DefaultValue(false)]
		[ChartDescription("Gets or sets a value indicating whether to use anti-aliasing while rendering chart graphics (only).")]
		[ System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden) ]
		public bool UseAntiAliasedGraphics
		{
			get{return graphicsAntiAlias;}
			set
			{
				if (graphicsAntiAlias != value)
				{
					graphicsAntiAlias = value;

					
					Dirty = true;
					Invalidate();
				}
			}
		}


		#region ' onLayoutLabels '
        #region ' Localizable Doc Tags '
        [
        ChartDescription("Occurs before rendering the labels.")
        ]
        #endregion
        public event System.EventHandler LayoutLabels
		{
			add
			{m_UserLayoutLabels += value;}
			remove
			{m_UserLayoutLabels -= value;}
		}//!LayoutLabels (custom layout)

		internal bool HasLayoutLabelsHandlers
		{
			get
			{
				// Lets layout code check for handlers before calling OnLayoutLabels.
				return m_UserLayoutLabels != null;
			}//!HasLayoutLabelsHandlers
		}//!HasLayoutLabelsHandlers


		protected virtual void OnLayoutLabels(EventArgs e)
		{
			// Updates are suspended while handlers run, so their changes neither repaint nor raise
			// ChartChanged. The depth is then lowered directly rather than through ResumeUpdate,
			// so no repaint follows.
			SuspendUpdate();
			m_UserLayoutLabels(this, e);
			updateDepth--;
		}//!OnLayoutLabels
		#endregion

		internal FontResolver CreateFontResolver()
		{
			// A resolver is created only on runtimes flagged as needing the font workaround;
			// otherwise callers receive null.
			if (RuntimeVersionCheck.NeedsFontWorkaround)
			{
				return new FontResolver(measure_font);
			}
			return null;
		}//!CreateFontResolver

		private Font measure_font(string fnt)
		{
			// The parser is created on first use and reused; Dispose releases it.
			if (this.m_fontFormeasure == null)
			{
				this.m_fontFormeasure = new FontTextParser();
			}
			return this.m_fontFormeasure.ParseFont(fnt);
		}//!measure_font

        protected override Size DefaultSize
		{
			get
			{
				// Initial size of a new chart in pixels; it also sets the limits stored in the
				// style context.
				return new Size(200, 150);
			}
		}//!DefaultSize

		/// <summary>
		/// Inspects the System.Drawing assembly's informational version once and caches the result
		/// in a static field.
		/// </summary>
		private class RuntimeVersionCheck
		{
			public static bool NeedsFontWorkaround
			{
				get
				{
					if (_what == VersionState.Unknown)
					{
						try
						{
							// The state is set to Modern before parsing, so a missing attribute or
							// an unparsable version leaves it Modern. Only major version 1 with
							// minor 0 or 1 below the fixed builds becomes Legacy.
							_what = VersionState.Modern;
							Assembly ass = typeof(System.Drawing.FontConverter).Assembly;
							AssemblyInformationalVersionAttribute v = (AssemblyInformationalVersionAttribute)System.Attribute.GetCustomAttribute(ass, typeof(AssemblyInformationalVersionAttribute));
							System.Version t = new System.Version(v.InformationalVersion);
							if (t.Major == 1)
							{
								if (t.Minor == 0)
								{
									if (t < new System.Version(1,0,3705,6018))
									{
										_what = VersionState.Legacy;
									}//<
								}
								else if (t.Minor == 1)
								{
									if (t < new System.Version(1,1,4322,2032))
									{
										_what = VersionState.Legacy;
									}//<
								}//M===Minor
							}//M===Major
						}
						catch{}
					}//===!initialized
					return _what == VersionState.Legacy;
				}
			}
			/// <summary>
			/// Shared by all charts in the process; it stays Unknown only until the first query.
			/// </summary>
			private static VersionState _what = VersionState.Unknown;

			public RuntimeVersionCheck()
			{
			}//_
			internal enum VersionState
			{
				Unknown=0,
				Legacy=1,
				Modern=2
			}//VersionState
		}//RuntimeVersionCheck

		/// <summary>
		/// Accessibility node for one chart element rectangle, named by the caller.
		/// </summary>
		[EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
		public class baseChartRectAccessibleObject : AccessibleObject
		{
			public baseChartRectAccessibleObject(string name, baseChartRect bcrect, baseChart chart)
				: this(name, bcrect, chart, null)
			{
			}
			
			private string m_name = "";
			private baseChartRect m_rect = null;
			private baseChart m_chart = null;
			private AccessibleObject m_parent = null;

			public baseChartRectAccessibleObject(string name, baseChartRect bcrect, baseChart chart, AccessibleObject parent)
			{
				m_name = name;
				m_rect = bcrect;
				m_chart = chart;
				m_parent = parent;
			}//_

			public override AccessibleRole Role
			{
				get
				{
					// The "ChartArea" and "PlotArea" names report as graphics; every other name
					// reports as a pane.
					switch (m_name)
					{
						case "ChartArea":
						case "PlotArea":
							return AccessibleRole.Graphic;
						default:
							return AccessibleRole.Pane;
					}
				}
			}//Role
			public override AccessibleObject Parent
			{
				get
				{
					// Falls back from the explicit parent to the owning chart's accessibility
					// object, then to the base parent.
					if (m_parent != null)
						return m_parent;
					if (m_chart != null)
						return m_chart.AccessibilityObject;
					return base.Parent;
				}
			}//Parent

			public override Rectangle Bounds
			{
				get
				{
					// Converts the element's client rectangle to screen coordinates; hidden
					// elements or a missing chart give Rectangle.Empty.
					if (m_rect != null && m_rect.Visible && m_chart != null)
						return m_chart.RectangleToScreen(m_rect._rect);
					return Rectangle.Empty;
				}
			}//Bounds
			public override string Name
			{
				get
				{
					return this.m_name;
				}
				set
				{
					this.m_name = value;
				}
			}//Name
			public override AccessibleStates State
			{
				get
				{
					// A hidden element adds Invisible to the base state.
					if (m_rect != null && !m_rect.Visible)
						return base.State | AccessibleStates.Invisible;
					return base.State;
				}
			}//State
		}//baseChartRectAccessibleObject

		/// <summary>
		/// Accessibility object for the chart control itself, reported with the Graphic role.
		/// </summary>
		[EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
		public class baseChartAccessibleObject : Control.ControlAccessibleObject
		{
			public baseChartAccessibleObject(baseChart chart)
				: base(chart)
			{
			}
			public override AccessibleRole Role
			{
				get
				{
					return AccessibleRole.Graphic;
				}
			}
			public override string Name
			{
				get
				{
					// An empty or null accessible name falls back to the owning control's Name.
					string name = base.Name;
					if (name == null || name.Length == 0)
					{
						if (base.Owner != null)
							return base.Owner.Name;
					}
					return name;
				}
				set
				{
					base.Name = value;
				}
			}
		}
	}
}
