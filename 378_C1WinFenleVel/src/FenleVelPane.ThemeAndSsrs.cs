using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Drawing.Text;
using System.Globalization;
using System.Windows.Forms;
using C1.FenleVel;
using C1.Util.Win;
using C1.Win.FenleVel.Design;
#if FENLEVEL_DIRECT2D // the later pane's localization namespace (the preview's table is C1.Win.FenleVel.Strings)
using C1.Win.FenleVel.Localization;
#endif
#if FENLEVEL_SSRS // the SSRS report source, the themes and the import services of the later pane
using C1.Win.BeldaTor;
using C1.Win.C1Themes.Shared;
using C1.Win.ImportServices;
#endif

namespace C1.Win.FenleVel
{
	/// <summary>
	/// Represents the barebones control showing the preview of the associated document. To add functionality,
	/// other @FenleVel components can be connected to this control.
	/// </summary>
#if FENLEVEL_DIRECT2D // the later pane's theme and design interfaces
	public partial class FenleVelPane : Panel, INotifyPropertyChanged, ISupportInitialize, ICollectionOwner, IC1WmComponentChanged, IC1ThemeControl
#else
	public partial class FenleVelPane
#endif
	{
#if FENLEVEL_DIRECT2D // the later pane's themes (C1ThemeProxy)
		private void ResetTheme()
		{
			ResetFont();
			ResetBackColor();
			ResetPagesFillColor();
			_horzRuler.ResetBackColor();
			_vertRuler.ResetBackColor();
		}

		// EditorBrowsable attribute was added not to break users' code.
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ThemeChanged(object theme)
		{
			// A null theme restores all themed properties to their defaults.
			if (theme != null)
			{
				var themeProxy = new C1ThemeProxy(theme);
				Font = themeProxy.GetFont(@"FenleVel\FenleVelPane\Font", DefaultFont);
				// A transparent theme color becomes Color.Empty, which makes the control fall back
				// to its default color. The pages fill color is taken as is.
				BackColor = EmptyIfTransparent(themeProxy.GetColor(@"FenleVel\FenleVelPane\BackColor", SystemColors.ControlDark));
				var rulerBackColor = EmptyIfTransparent(themeProxy.GetColor(@"FenleVel\FenleVelPane\RulersBackColor", SystemColors.ControlDark));
				_horzRuler.BackColor = rulerBackColor;
				_vertRuler.BackColor = rulerBackColor;
				PagesFillColor = themeProxy.GetColor(@"FenleVel\FenleVelPane\PagesFillColor", Color.White);
			}
			else
			{
				ResetTheme();
			}
		}

		internal static Color EmptyIfTransparent(Color color)
		{
			return color == Color.Transparent ? Color.Empty : color;
		}
#endif

		#region Document publishing and storage
		internal void NotifyPageCountChanged()
		{
			OnPropertyChanged("PageCountChanged");
		}
		#endregion

#if FENLEVEL_SSRS // SSRS reports (C1.Win.BeldaTor)
		#region SSRS related functions
		private void ViewExistentSsrs(bool newRpl)
		{
			// RPL means the source is not paginated. Parameters are marked as set because the
			// pages already exist and should not prompt again.
			_ssrsPaginated = !newRpl;
			_parametersSet = true;
			var source = _ssrsSource as C1SSRSDocumentSource;
			if (source != null)
			{
				_lastLocation = source.DocumentLocation;
			}
			if (_rplMode != newRpl)
			{
				if (newRpl)
					SwitchToRpl();
				else
					SwitchFromRpl();
			}
			if (!_rplMode)
			{
				CreateSsrsDocHandler();
			}
			else
			{
				AttachRplHandlers();
				_ssrsOpened = true;
				OnRplGenerateCompleted();
			}
		}

		internal bool SsrsLayout
		{
			get { return _ssrsLayout; }
			set {
				if (_ssrsLayout != value)
				{
					_ssrsLayout = value;
					// The tools integrator, when present, takes over the layout switch; otherwise
					// the pane switches itself. Either way this runs only on an actual change.
					if (ToolsIntegrator != null)
					{
						if (value) ToolsIntegrator.SwitchToSsrsLayout();
						else ToolsIntegrator.SwitchFromSsrsLayout();
					}
					else
					{
						if (value) SwitchToSsrsLayout();
						else SwitchFromSsrsLayout();
					}
				}
			}
		}

		internal BeldaTorSource SsrsSource
		{
			get
			{
				return _ssrsSource;
			}
			set
			{
				// Assigning the same source again still reloads it when it is dirty.
				if (_ssrsSource != value || (value != null && value.Dirty))
				{
					// At design time the source is only stored; nothing is opened or generated.
					if (DesignMode)
						_ssrsSource = value;
					else 
					{
						// Cleared first so that OnCheckSsrsDirty reads the location from the new
						// source rather than a pending navigation target.
						_rplTarget = null;
						if (_ssrsSource == null)
							ClearSsrsDocHandler();
						else
						{
							// The old source is fully torn down (history, RPL handlers, search
							// highlights, open content) before the field is replaced, because each
							// of these steps still uses _ssrsSource.
							ClearRplHistory();
							if (_rplMode)
								DetachRplHandlers();
							// cleanup highlighting
							if (_textSearchManager != null)
							{
								_textSearchManager.Dispose();
								_textSearchManager = null;
							}

							OnCloseSsrsSource();
						}
						_ssrsSource = value;
						if (value != null)
						{
							_textSearchManager = new C1TextSearchManager(_ssrsSource);
							SsrsLayout = true;
							// Existing pages are reused only when they are complete, idle, not
							// dirty, and in a format this pane can display; otherwise a new
							// request is started.
							if (_ssrsSource.BusyState == BeldaTorSourceBusyState.None && _ssrsSource.PageCount > 0 && !_ssrsSource.Dirty //if pages are available and generation not running
								&& (_ssrsSource.Paginated || RplModeSupported)) //and the chosen format (paginated/rpl) matches our capabilities
							{
								// view them
								ViewExistentSsrs(!_ssrsSource.Paginated);
							}
							else
							{
								if (_rplMode)
									AttachRplHandlers();
								// start a report request
								OnCheckSsrsDirty();
							}
						}
						else
						{
							SwitchFromRpl();
							SsrsLayout = false;
						}
					}
				}
			}
		}

		// ensures dirty document will be build, reusing the exising parameters
		// in case handlers rebind parameters
		private bool OnCheckSsrsDirty()
		{
			if (_initializing)
			{
				return false;
			}
			// A disposed or generating source is left alone. Returns true only when the open
			// report must be regenerated in the other format (paginated versus RPL).
			if (_ssrsSource.IsDisposed || _ssrsSource.BusyState == BeldaTorSourceBusyState.InProgress)
			{
				//already in progress, those will come later
				return false;
			}
			SSRSReportLocationBase location;
			if (_rplTarget != null)
			{
				location = _rplTarget.Location;
			}
			else
			{ 
				ClearRplHistory();
				location = ((C1SSRSDocumentSource)_ssrsSource).DocumentLocation;
			}
			//validate
			if (location != null)
			{
				var location2 = location as SSRSReportLocation;
				// A blank server, or a blank path on a path-based location, counts as no location
				// and closes the current report.
				if (String.IsNullOrWhiteSpace(location.ReportServer) || (location2 != null && String.IsNullOrWhiteSpace(location2.ReportPath)))
				{
					location = null;
				}
			}

			if (location == null)
			{
				//the location is erased - erase existing SSRS
				OnCloseSsrsSource();
				if (_rplMode)
				{
					DetachRplHandlers();
					SwitchFromRpl();
				}

				return false;
			}
			else
			{
				// Paginated is forced on when RPL cannot be shown. The value is then read back so
				// both fields agree.
				_ssrsSource.Paginated = _ssrsPaginated || !RplModeSupported;
				_ssrsPaginated = _ssrsSource.Paginated; //PreviewPane can only be changed thru reconnection
				// need to check parameters here
				if (!_ssrsOpened || !Equals(location, _lastLocation))
				{
					// make sure we didn't process this yet
					_parametersSet = false;
					_lastLocation = location;
					if (_ssrsSource.BusyState == BeldaTorSourceBusyState.None) // don't process while loading
					{
						// reasonably we can reach reportparameters here and see if we really
						// need parameters dialog, in fact we don't, it should exist already
						try
						{
							_ssrsSource.ValidateParameters();
							_parametersSet = true;
						}
						catch (Exception e)
						{
							StatusText = e.Message;
						}
					}
				}
				else
				{
					if (_ssrsSource.Paginated != _rplMode)
					{
						//export is going to be regenerated on another base
						return true;
					}
				}

				// [here] check whether we need new document
				if (_ssrsSource.BusyState == BeldaTorSourceBusyState.None)
				{
					OnOpenSsrsSource(false);
				}
			}
			return false;
		}

		private void OnOpenSsrsSource(bool userAction)
		{
			// With a navigation target pending, the current report is kept open and parameters are
			// not asked for again; only generation runs.
			if (_rplTarget == null)
			{
				bool newRpl = !_ssrsSource.Paginated;
				if (_rplMode)
					DetachRplHandlers();
				OnCloseSsrsSource();
				if (_rplMode != newRpl)
				{
					if (newRpl)
						SwitchToRpl();
					else
						SwitchFromRpl();
				}
				if (_rplMode)
					AttachRplHandlers();
				if (!_parametersSet)
				{
					_parametersSet = EditSsrsParameters(false, userAction);
				}
				// If parameters were cancelled or failed, the dirty content is dropped instead of
				// being left half-built.
				if (!_parametersSet)
				{
					//in case of error lets clear the dirty document
					_ssrsSource.ClearContent();
					if (_rplMode)
					{
						ResetRplPage();
						Invalidate(); // to get rid of busy indicators
					}
					return;
				}
			}

			if (!_rplMode)
				CreateSsrsDocHandler();
			else 
			{
				_ssrsOpened = true;
				if (_ssrsSource.BusyState == BeldaTorSourceBusyState.None)
				{
					_ssrsSource.GenerateAsync();
				}
			}
		}

		private void OnCloseSsrsSource()
		{
			// Does nothing unless a report is open, so calling it twice is harmless.
			if (_ssrsOpened)
			{
				_ssrsOpened = false;
				if (_rplMode)
				{
					ResetRplPage();
				}
				else
				{
					ClearSsrsDocHandler();
				}
				_ssrsSource.ClearContent();
				var integrator = this.ToolsIntegrator;
				if (integrator != null)
					integrator.SsrsClosed();
				// Raised so that anything bound to Document notices the SSRS content is gone.
				OnPropertyChanged("Document"); // make sure preview doc will interact
			}
		}

		private void CreateSsrsDocHandler()
		{
			// The flag stays set for the whole handler swap and is reset in finally, even when
			// creation throws.
			_internalPagesChange = true;
			try
			{
				_docHandler = DocumentHandlerBase.NewPreviewDocHandler(this, _ssrsSource);
				_docHandler.RefreshPreview();
				_ssrsOpened = true;
				var integrator = this.ToolsIntegrator;
				if (integrator != null)
					integrator.SsrsOpened();
			}
			catch
			{
				// On failure the field is reset to the empty handler so it is never left pointing
				// at a broken one, and the exception is passed on.
				_docHandler.Dispose();
				_docHandler = DocumentHandlerEmpty.Empty;
				throw;
			}
			finally
			{
				_internalPagesChange = false;
			}
		}

		private void ClearSsrsDocHandler()
		{
			_internalPagesChange = true;
			_docHandler.Dispose();
			_docHandler = DocumentHandlerEmpty.Empty;
			Pages.Clear();
			_internalPagesChange = false;
		}

		internal void SwitchToSsrsLayout()
		{
			_resetToolsAreaSize();
			StatusText = string.Empty;
		}

		internal void SwitchFromSsrsLayout()
		{
			_resetToolsAreaSize();
			StatusText = string.Empty;
		}
		#endregion
#endif

		#region SSRS parameter support
#if FENLEVEL_SSRS // SSRS reports (C1.Win.BeldaTor)

		internal bool EditSsrsParameters(bool refreshSource, bool userAction)
		{
			// With no visible parameters, or when not interactive, there is nothing to edit and
			// the result is success.
			if (_ssrsSource != null && BeldaTorSource.IsUserInteractive && _ssrsSource.Parameters.ContainsVisibleParameters())
			{

				// With refreshSource set but no report open, the report is opened instead. Opening
				// may prompt for parameters itself, and its result is returned.
				if (refreshSource && !_ssrsOpened)
				{
					_parametersSet = false;
					if (_ssrsSource.BusyState == BeldaTorSourceBusyState.None)
					{
						this.OnOpenSsrsSource(userAction);
					}
					return _parametersSet;
				}
				else
				{

					bool success = false;

					using (var dlg = new VNext.ReportParametersForm())
					{
						// When the initialization hook declines the dialog, editing is treated as
						// successful with the current values.
						if (OnInitializeSSRSParametersDialog(dlg, userAction, _ssrsSource))
						{
							success = dlg.EditParameters(_ssrsSource);
						}
						else
						{
							success = true;
						}
					}
					if (!success)
					{
						return false;
					}
					if (refreshSource)
					{
						if (_rplMode)
						{
							if (_ssrsSource.BusyState == BeldaTorSourceBusyState.None) // shouldn't be busy here, but just in case
							{
								_ssrsSource.GenerateAsync();
							}
						}
						else
						{
							var handler = _docHandler as DocumentHandlerVNext;
							if (handler != null)
							{
								handler.Refresh();
							}
						}
					}
				}
			}
			return true;
		}
#endif

		[EditorBrowsable(EditorBrowsableState.Never)]
		public class DocumentTypeConverter : TypeConverter
		{
			[EditorBrowsable(EditorBrowsableState.Never)]
			public override bool IsValid(ITypeDescriptorContext context, object o)
			{
#if FENLEVEL_SSRS // an SSRS report source
				return C1.FenleVel.Utils.IsC1PrintDocument(o) || o is C1MultiDocument || o is PrintDocument || o is C1SSRSDocumentSource || o is IEnumerable;
#else
				return C1.FenleVel.Utils.IsC1PrintDocument(o) || o is C1MultiDocument || o is PrintDocument || o is IEnumerable;
#endif
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			public override bool CanConvertFrom(ITypeDescriptorContext context, Type type)
			{
				if (type == typeof(string))
					return true;
				return base.CanConvertFrom (context, type);
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			public override bool CanConvertTo(ITypeDescriptorContext context, Type type)
			{
				if (type == typeof(string))
					return true;
				return base.CanConvertTo (context, type);
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object o)
			{
				// Strings map to components by site name. The localized None text and unknown
				// names both give null.
				if (o.GetType() == typeof(string))
				{
					string s = (string)o;
					if (s == Strings.Global.None)
						return null;
					foreach (IComponent c in context.Container.Components)
						if (c.Site != null && c.Site.Name == s)
							return c;
					return null;
				}
				return base.ConvertFrom (context, culture, o);
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object o, Type type)
			{
				if (type == typeof(string))
				{
					// A null value shows as None; a component without a site shows as Unknown.
					if (o == null)
						return Strings.Global.None;
					if (o is Component)
					{
						Component c = (Component)o;
						if (c.Site != null)
							return c.Site.Name;
						return Strings.Global.Unknown;
					}
					return Strings.Global.None;
				}
				return base.ConvertTo (context, culture, o, type);
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
			{
				ArrayList list = new ArrayList();
				// The list always begins with null, so None can be chosen; only values listed here
				// are accepted.
				list.Add(null);
				if (context == null)
					return new TypeConverter.StandardValuesCollection(list);
				IContainer container = context.Container;
				if (container == null)
					return new TypeConverter.StandardValuesCollection(list);
				foreach (object o in container.Components)
				{
					if (IsValid(context, o))
						list.Add(o);
				}
				return new TypeConverter.StandardValuesCollection(list);
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
			{
				return true;
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
			{
				return true;
			}
		}

		#endregion

#if FENLEVEL_SSRS // SSRS reports (C1.Win.BeldaTor)
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool StopButtonEnabled
		{
			get
			{
				bool hasStop = false;
				if (Busy && SsrsOpened)
				{
					// The stop button is offered only while an open SSRS report is loading through
					// a VNext handler that has not already been asked to cancel.
					var handler = DocHandler as DocumentHandlerVNext;
					if (handler != null)
					{
						hasStop = !handler.CancelLoading;
					}
				}
				return hasStop;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void StopLoadingSsrs()
		{
			var handler = DocHandler as DocumentHandlerVNext;
			if (handler != null)
			{
				handler.CancelLoading = true;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool HasSsrsParameters
		{
			get
			{
				if (_ssrsSource != null && BeldaTorSource.IsUserInteractive && _ssrsSource.Parameters.ContainsVisibleParameters())
					return true;

				return false;
			}
		}

#endif
		#region Ruler support
		private class MarginResizer
		{
			private PageDesc _pd;
			private MarginIndexEnum _marginIndex;
			private int _rulerZero;
			private double _zoomFactor;
			private double _currValue;
			private Rectangle _rulerRect = Rectangle.Empty;
			private bool _metric = true;

			public MarginResizer(PageDesc pd, MarginIndexEnum marginIndex, Rectangle rulerRect,
								 double zoomFactor, bool metric)
			{
				_pd = pd;
				_marginIndex = marginIndex;
				_rulerRect = rulerRect;
				_zoomFactor = zoomFactor;
				_metric = metric;
				// The zero point is the ruler edge that the margin is measured from, so right and
				// bottom offsets are negative while dragging.
				switch (_marginIndex)
				{
					case MarginIndexEnum.Left: _rulerZero = _rulerRect.Left; break;
					case MarginIndexEnum.Right: _rulerZero = _rulerRect.Right; break;
					case MarginIndexEnum.Top: _rulerZero = _rulerRect.Top; break;
					case MarginIndexEnum.Bottom: _rulerZero = _rulerRect.Bottom; break;
				}
			}

			/// <summary>
			/// Moves the ruler and its zero together along the axis the margin belongs to, so the
			/// offsets stored so far stay valid.
			/// </summary>
			public void Offset(int dz)
			{
				if (TopBottom)
					_rulerRect.Offset(0, dz);
				else
					_rulerRect.Offset(dz, 0);
				_rulerZero += dz;
			}

			public int UpdateCoord(int dz, double dpi, bool round)
			{
				if (round)
				{
					// round pos to grid (0.25 inch for metric or 0.125 inch for non-metric RegionInfo)
					float mult = _metric
						? (float)(dpi * _zoomFactor * def_maxZoomFactor / 25.4 / 4)
						: (float)(dpi * _zoomFactor / 8);
					int posMult = (int)Math.Round((dz - _rulerZero) / mult);
					_currValue = posMult * mult;
				}
				else
				{
					_currValue = dz - _rulerZero;
				}
				// display resizing (without actual changes in PageDesc)
				return (int)Math.Round(_rulerZero + _currValue);
			}

			public CursorOpEnum CursorOp
			{
				get
				{
					switch (_marginIndex)
					{
						case MarginIndexEnum.Left: return CursorOpEnum.ResizeMarginLeft;
						case MarginIndexEnum.Right: return CursorOpEnum.ResizeMarginRight;
						case MarginIndexEnum.Top: return CursorOpEnum.ResizeMarginTop;
						case MarginIndexEnum.Bottom: return CursorOpEnum.ResizeMarginBottom;
					}
					return CursorOpEnum.None;
				}
			}

			public MarginIndexEnum MarginIndex { get { return _marginIndex; } }
			public Rectangle RulerRect { get { return _rulerRect; } }
			public bool TopBottom { get { return _marginIndex == MarginIndexEnum.Top || _marginIndex == MarginIndexEnum.Bottom; } }
			public Cursor Cursor { get { return TopBottom ? Cursors.SizeNS : Cursors.SizeWE; } }
			/// <summary>
			/// Converts the on-screen offset back to unzoomed units; 48 px at zoom 2 gives 24. Sign
			/// is dropped, so right and bottom margins measured from the far edge stay positive.
			/// </summary>
			public float MarginValue
			{
				get
				{
					return (float)Math.Abs(_currValue / _zoomFactor);
				}
			}
		}

		private partial class Ruler : Control
		{
			protected FenleVelPane _pane;
			protected FenleVelPane.PageDesc _pd;
			protected const int c_trackWid = 3;
			
			public Ruler()
			{
				this.TabStop = false;
				SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
				BackColor = SystemColors.Control;
			}

			public FenleVelPane.PageDesc PageDesc { get { return _pd; } set { _pd = value; } }

			/// <summary>
			/// The pane is cached so that the cursor and mouse presses can be forwarded to it.
			/// </summary>
			protected override void OnParentChanged(EventArgs e)
			{
				_pane = Parent as FenleVelPane;
			}

			public override Cursor Cursor { get { return _pane != null ? _pane.Cursor : base.Cursor; } }

			protected override void OnMouseEnter(EventArgs e)
			{
				Invalidate();
				base.OnMouseEnter(e);
			}

			protected override void OnMouseLeave(EventArgs e)
			{
				Invalidate();
				base.OnMouseLeave(e);
			}

			protected override void OnMouseDown(MouseEventArgs e)
			{
				if(_pane != null)
				{
					// Ruler coordinates are translated to pane client coordinates so that the pane
					// handles the press as if it had happened on itself.
					Point pPane = _pane.PointToClient(PointToScreen(new Point(e.X, e.Y)));
					e = new MouseEventArgs(e.Button, e.Clicks, pPane.X, pPane.Y, e.Delta);
					_pane.OnMouseDown(e);
				}
				else
					base.OnMouseDown(e);
			}

			// draw a scale
			protected void _drawRulerScale(Graphics g, float dpi, bool ltr, float x, float y, float width, float height, float leftMargin, float rightMargin)
			{
				// limit zoomFactor
				if (_pane.ZoomFactor < .05)
				{
					using (Region regBkgCl1 = g.Clip)
					{
						g.FillRegion(SystemBrushes.ControlDark, regBkgCl1);
					}
					return;
				}

				// For right-to-left, xMult is -1, so ticks run leftwards from x and both margin
				// bands are mirrored.
				int xMult = ltr ? 1 : -1;

				// background
				using (Region regBkgCl = g.Clip)
				{
					g.FillRegion(SystemBrushes.Window, regBkgCl);
				}

				// margin areas
				leftMargin *= (float)_pane.ZoomFactor;
				rightMargin *= (float)_pane.ZoomFactor;

				// left margin area
				RectangleF rectMargin = new RectangleF(ltr ? x : x - leftMargin, y, leftMargin, height);
				g.FillRectangle(SystemBrushes.ControlDark, rectMargin);

				// right margin area
				rectMargin = new RectangleF(ltr ? x + width - rightMargin : x - width, y, rightMargin, height);
				g.FillRectangle(SystemBrushes.ControlDark, rectMargin);

				// prepare settings
				bool metric;
				switch (_pane.RulerUnits)
				{
					case RulerUnits.Default: metric = RegionInfo.CurrentRegion.IsMetric; break;
					case RulerUnits.Metric: metric = true; break;
					case RulerUnits.Imperial: metric = false; break;
					default: metric = RegionInfo.CurrentRegion.IsMetric; break;
				}
				// a) metric mode
				int tickMult;
				float scaleX, threshold1, threshold2, threshold3;
				if (metric)
				{
					threshold1 = .4f; threshold2 = .6f; threshold3 = .9f;
					tickMult = 4;
					// Metric uses 4 ticks per unit; imperial (below) uses 8 ticks per inch. For
					// imperial at 96 dpi and zoom 1, scaleX is 96 / 8 = 12 px, so a label lands
					// every 96 px.
					scaleX = (float)(dpi * _pane.ZoomFactor * def_maxZoomFactor / 25.4 / tickMult);
				}
				// b) imperial (default) mode
				else
				{
					threshold1 = .2f; threshold2 = .25f; threshold3 = .5f;
					tickMult = 8;
					scaleX = (float)(dpi * _pane.ZoomFactor / tickMult);
				}
				float centerY = y + height / 2;

				// Below a threshold, labels are thinned: imperial labels every 2 units; metric
				// every 2 units above zoom 0.3 and every 4 at or below it.
				int drawMult = _pane.ZoomFactor >= threshold1
					? 1
					: (metric ?
						(_pane.ZoomFactor > .3 ? 2 : 4) :
						2);
				// text for whole-number ticks (0, 1, 2, 3...)
				for (int i = 0; i * scaleX <= width; i += (tickMult * drawMult))
				{
					g.DrawString((i / tickMult).ToString(), _pane._rulersFont, Brushes.Black, x + xMult * i * scaleX, centerY, _pane._rulersFmt);
				}
				// draw ticks
				if (_pane.ZoomFactor >= threshold2)
				{
					float tickHeight = height / 4;
					float tickY = (int)Math.Round(centerY - tickHeight / 2);
					float tickY2 = (int)Math.Round(centerY + tickHeight / 2);
					int halfTickMult = tickMult / 2;
					for (int i = halfTickMult; i * scaleX <= width; i += tickMult)
					{
						float tickX = x + xMult * i * scaleX;
						g.DrawLine(Pens.Black, tickX, tickY, tickX, tickY2);
					}
				}
				// small ticks
				if (_pane.ZoomFactor >= threshold3)
				{
					float tickHeight = Math.Max(height / 14, 2);
					float tickY = (int)Math.Round(centerY - tickHeight / 2);
					float tickY2 = (int)Math.Round(centerY + tickHeight / 2);
					for (int i = 1; i * scaleX <= width; ++i)
					{
						// Every half-unit position is skipped because a label or a middle tick
						// already sits there. For imperial, i = 4 gets the middle tick and i = 8
						// gets the "1" label.
						if (i % (tickMult / 2) == 0)
							continue;
						float tickX = x + xMult * i * scaleX;
						g.DrawLine(Pens.Black, tickX, tickY, tickX, tickY2);
					}
				}
			}
		}
		#endregion

		internal struct PageMargins
		{

			private float _left;
			private float _right;
			private float _top;
			private float _bottom;

			public PageMargins(float left, float right, float top, float bottom)
			{
				_left = left;
				_right = right;
				_top = top;
				_bottom = bottom;
			}

			public float Left { get { return _left; } set { _left = value; } }
			public float Right { get { return _right; } set { _right = value; } }
			public float Top { get { return _top; } set { _top = value; } }
			public float Bottom { get { return _bottom; } set { _bottom = value; } }

			/// <summary>
			/// All four margins are zero.
			/// </summary>
			public static readonly PageMargins Empty = new PageMargins();
		}

		/// <summary>
		/// PageIdx of -1 means no page is assigned.
		/// </summary>
		internal class PageDesc // everything is in pixels
		{
			public int PageIdx = -1;
			public RectangleF PreviewRect = RectangleF.Empty; // page location+size in preview window
			public SizeF PageSize = SizeF.Empty; // summary page size (not graphic area, with margins, etc.)
			public PointF LocInPreview = PointF.Empty; // start of graphic in preview window
			public double PageZoom = 1; // zoom factor of displayed page
			public PageMargins Margins = new PageMargins(0, 0, 0, 0); // extra white/margin area for this page (relative to PageSize)
			public PointF LocInPaper = PointF.Empty; // start of margin in paper (not printable)
		}

		#region InPageLayout property
		public class LayoutSection : IDisposable
		{
            private FenleVelPane _pane;
			private HistorySavedActionsEnum _historyItemAction;

			public LayoutSection(FenleVelPane pane, HistorySavedActionsEnum historyItemAction)
			{
				this._pane = pane;
				this._historyItemAction = historyItemAction;

				// Only the outermost section saves the document for history and sets Busy; nested
				// sections only bump the counter.
				if (_pane._inPageLayout == 0)
				{
					if ((_historyItemAction & HistorySavedActionsEnum.DocumentAction) != 0)
						_pane.SaveCurrentVisitedDocument();
				}

				// Zoom factor and zoom mode changes never toggle Busy. The same test in Dispose
				// keeps the set and the clear paired.
				if (_pane._inPageLayout == 0 && _historyItemAction != HistorySavedActionsEnum.ZoomFactor && _historyItemAction != HistorySavedActionsEnum.ZoomMode)
					_pane.Busy = true;
				_pane._inPageLayout++;
			}

			public void Dispose()
			{
				// Layout update and the history entry happen once, when the outermost section
				// ends. The counter is still decremented when the pane is already disposed.
				if (!_pane.IsDisposed && _pane._inPageLayout == 1)
				{
					// True when the action has only Zoom flags set, in which case the lighter
					// layout update is used.
					if ((_historyItemAction & HistorySavedActionsEnum.Zoom) == _historyItemAction && _historyItemAction != HistorySavedActionsEnum.None)
					{
						_pane._updatePreviewLayout(false, false);
					}
					else
						_pane._updatePreviewLayout();

					if ((_historyItemAction & HistorySavedActionsEnum.DocumentAction) != 0)
					{
						_pane.AddVisitedDocument(_historyItemAction);
					}
					else
					{
						string actionText;
						switch (_historyItemAction)
						{
							default: actionText = _historyItemAction.ToString(); break;
							case HistorySavedActionsEnum.Cols:
								actionText = string.Format(Strings.History.Cols, _pane.Cols);
								break;
							case HistorySavedActionsEnum.Continuous:
								actionText = _pane.Continuous ? Strings.History.ContinuousTrue : Strings.History.ContinuousFalse;
								break;
							case HistorySavedActionsEnum.HideMarginsState:
								actionText = string.Format(Strings.History.HideMarginsState, _pane.HideMarginsState);
								break;
							case HistorySavedActionsEnum.PageLayout:
								actionText = string.Format(Strings.History.PageLayout, _pane.PageLayout);
								break;
							case HistorySavedActionsEnum.PrinterSettings:
								actionText = string.Format(Strings.History.PrinterSettings, _pane.PrinterSettings != null ? _pane.PrinterSettings.PrinterName : "<no printer>");
								break;
							case HistorySavedActionsEnum.PrintingLayout:
								actionText = _pane.PrintingLayout ? Strings.History.PrintingLayoutTrue : Strings.History.PrintingLayoutFalse;
								break;
							case HistorySavedActionsEnum.Rows:
								actionText = string.Format(Strings.History.Rows, _pane.Rows);
								break;
							case HistorySavedActionsEnum.Scroll:
								actionText = Strings.History.Scroll;
								break;
							case HistorySavedActionsEnum.ShowPrintableArea:
								actionText = _pane.ShowPrintableArea ? Strings.History.ShowPrintableAreaTrue : Strings.History.ShowPrintableAreaFalse;
								break;
							case HistorySavedActionsEnum.ShowRulers:
								actionText = string.Format(Strings.History.ShowRulers, _pane.ShowRulers);
								break;
							case HistorySavedActionsEnum.ZoomFactor:
								actionText = string.Format(Strings.History.Zoom, _pane.ZoomFactor);
								break;
							case HistorySavedActionsEnum.ZoomMode:
								actionText = string.Format(Strings.History.ZoomMode, _pane.ZoomMode);
								break;
						}
						_pane.AddCurrentViewStateToHistory(_historyItemAction, actionText, false);
					}

					if (_historyItemAction != HistorySavedActionsEnum.ZoomFactor && _historyItemAction != HistorySavedActionsEnum.ZoomMode)
						_pane.Busy = false;
				}
				_pane._inPageLayout--;
			}
		}
		#endregion

		public class BusySection : IDisposable
		{
			private FenleVelPane _pane;

			public BusySection(FenleVelPane pane)
			{
				pane.Busy = true;
				this._pane = pane;
			}

			/// <summary>
			/// Clears Busy without regard to whether an enclosing section had set it.
			/// </summary>
			public void Dispose()
			{
				this._pane.Busy = false;
			}
		}

#if FENLEVEL_SSRS // SSRS/RPL navigation and highlighting (C1.Win.BeldaTor)
		// helper class
		internal class RplNavigationTarget
		{
			internal SSRSReportLocationBase Location;
			internal BeldaTorSourceContext Context;
			internal C1LinkTargetBase Target;
			internal int PageIndex;
			internal double RectX;
			internal double RectY;

			internal RplNavigationTarget()
			{

			}

			internal RplNavigationTarget(SSRSReportLocationBase location)
			{
				Location = location;
			}

			internal RplNavigationTarget(SSRSReportLocationBase location, C1LinkTargetBase target)
			{
				Location = location;
				Target = target;
			}
		}


		internal class RplHighlightingManager : IC1HighlightingManager
		{
			public FenleVelPane Owner;

			IList<C1FragmentHighlight> IC1HighlightingManager.GetFragmentHighlight(RenderFragment fragment)
			{
				// Null means nothing to highlight. Search matches are added before the selection
				// range.
				if ((Owner._textSearchManager == null || !Owner._textSearchManager.HasFoundPositions()) && Owner._selectedRange == null)
					return null;

				List<C1FragmentHighlight> list = new List<C1FragmentHighlight>();
				if (Owner._textSearchManager != null)
					Owner._textSearchManager.GetFragmentHighligh(list, fragment, Owner._findMatchHighlight, Owner._activeFindMatchHighlight);

				if (Owner._selectedRange != null)
				{
					object range = Owner._selectedRange.GetFragmentRange(fragment);
					if (range != null)
						list.Add(new C1FragmentHighlight(range, Owner._selectionHighlight));
				}

				return list;
			}
		}
#endif
	}

}
