// Written from its callers (no part holds them): the C1Gauge control's designer, which puts the gauge glyph
// (Design/C1GaugeGlyph.cs) on the design surface's adorner layer, and the glyph manager the glyph and its
// behavior read: which gauges are selected and which is under the mouse, where the control lies in the
// adorner window, and the status text.
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;

namespace C1.Win.C1Gauge.Design
{
	/// <summary>
	/// Designer of the <see cref="C1Gauge"/> control.
	/// </summary>
	internal class C1GaugeDesigner : ControlDesigner
	{
		private C1GaugeGlyphManager _manager;
		private Adorner _adorner;
		// the host's adorner service, asked for as ControlDesigner.BehaviorService asks for it (a host without
		// one, as Mono's DesignSurface, gets no glyph; Mono's ControlDesigner does not implement that property)
		private BehaviorService _behaviorService;

		public override void Initialize(IComponent component)
		{
			base.Initialize(component);
			ISelectionService selection = (ISelectionService)GetService(typeof(ISelectionService));
			_behaviorService = (BehaviorService)GetService(typeof(BehaviorService));
			_manager = new C1GaugeGlyphManager((C1Gauge)component, selection, _behaviorService);
			if (_behaviorService != null)
			{
				_adorner = new Adorner();
				_adorner.Glyphs.Add(new GaugeGlyph(_manager));
				_behaviorService.Adorners.Add(_adorner);
			}
		}

		internal C1GaugeGlyphManager GlyphManager
		{
			get { return _manager; }
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && _adorner != null && _behaviorService != null)
			{
				_behaviorService.Adorners.Remove(_adorner);
				_adorner = null;
			}
			base.Dispose(disposing);
		}
	}

	/// <summary>
	/// The state the gauge glyph and its behavior share.
	/// </summary>
	internal class C1GaugeGlyphManager
	{
		private readonly C1Gauge _control;
		private readonly ISelectionService _selection;
		private readonly BehaviorService _behaviorService;
		private C1GaugeBase _activeGauge;
		private string _statusText = string.Empty;

		internal C1GaugeGlyphManager(C1Gauge control, ISelectionService selection, BehaviorService behaviorService)
		{
			_control = control;
			_selection = selection;
			_behaviorService = behaviorService;
		}

		internal C1Gauge DesignerControl
		{
			get { return _control; }
		}

		internal ISelectionService SelectionService
		{
			get { return _selection; }
		}

		/// <summary>
		/// The gauges of the control that are selected.
		/// </summary>
		internal List<C1GaugeBase> AllGauges
		{
			get
			{
				List<C1GaugeBase> list = new List<C1GaugeBase>();
				foreach (C1GaugeBase gauge in _control.Gauges)
				{
					if (IsGaugeSelected(gauge))
					{
						list.Add(gauge);
					}
				}
				return list;
			}
		}

		/// <summary>
		/// The gauge under the mouse.
		/// </summary>
		internal C1GaugeBase ActiveGauge
		{
			get { return _activeGauge; }
			set { _activeGauge = value; }
		}

		/// <summary>
		/// Where the control's client area starts in the adorner window.
		/// </summary>
		internal Point DesignOffset
		{
			get
			{
				return _behaviorService != null ? _behaviorService.ControlToAdornerWindow(_control) : Point.Empty;
			}
		}

		internal bool IsInDesignArea(Point p)
		{
			return _control.ClientRectangle.Contains(p);
		}

		internal bool IsGaugeSelected(C1GaugeBase gauge)
		{
			return _selection != null && _selection.GetComponentSelected(gauge);
		}

		internal bool IsControlSelected
		{
			get { return _selection != null && _selection.GetComponentSelected(_control); }
		}

		internal void RefreshGauge(C1GaugeBase gauge)
		{
			if (_behaviorService != null)
			{
				_behaviorService.Invalidate();
			}
		}

		internal string CurrentStatusText
		{
			get { return _statusText; }
		}

		internal void UpdateStatusText(string text)
		{
			_statusText = text ?? string.Empty;
		}
	}
}
