using System;
using System.Windows.Forms;

namespace C1.Win.C1Gauge
{
	// The bullet graph (C1BulletGraph.cs) is written for the gauges' older container: GaugeContainer over an
	// IGaugeHost, with its state under plain names. 430's GaugeContainer2 is that container under its later names;
	// GaugeContainer joins the two, each member doing what C1Gauge does with GaugeContainer2 at the same place.

	/// <summary>
	/// The control that hosts a gauge container: its font and colours, and the redraw it is asked for.
	/// </summary>
	internal interface IGaugeHost : IStyledElement
	{
		new void Invalidate();
	}

	/// <summary>
	/// The gauge container of a bullet graph: GaugeContainer2 under the names its host calls.
	/// </summary>
	internal class GaugeContainer : GaugeContainer2, IDisposable
	{
		private readonly HotSpots _hotSpots;

		internal GaugeContainer(IGaugeHost host) : base(host)
		{
			_hotSpots = new HotSpots(this);
		}

		/// <summary>
		/// While set (from construction, or BeginInit, to EndInit) property changes are taken as initialization.
		/// </summary>
		internal bool Initializing
		{
			get { return IsRepaintEnabled(); }
			set { IsRepaintEnabled(value); }
		}

		internal new GaugeCollection Gauges
		{
			get { return base.Gauges(); }
		}

		internal new BindingContext BindingContext
		{
			get { return base.BindingContext(); }
			set { base.BindingContext(value); }
		}

		/// <summary>
		/// Takes a repaint that was asked for while painting was held back.
		/// </summary>
		internal void CheckWaiting()
		{
			TryConsumeRepaint();
		}

		/// <summary>
		/// True while painting is suspended or an update batch is open.
		/// </summary>
		internal bool UpdatingSuppressed
		{
			get { return HasPendingWork(); }
		}

		/// <summary>
		/// Paints the items whose state changed since the last paint.
		/// </summary>
		internal void CheckStateList()
		{
			FlushPendingPaints();
		}

		/// <summary>
		/// Updates the gauges queued as changed.
		/// </summary>
		internal void CheckEnabled()
		{
			FlushGaugeQueue();
		}

		/// <summary>
		/// Drops every cached image and repaints at once.
		/// </summary>
		internal void RedrawImmediately()
		{
			RefreshAll();
		}

		internal void Redraw(bool enforceNew)
		{
			Invalidate(enforceNew);
		}

		internal bool ControlEnabled
		{
			get { return IsBatched(); }
			set { IsBatched(value); }
		}

		internal IHitTarget HoveredItem
		{
			get { return PrimaryStyle(); }
			set { PrimaryStyle(value); }
		}

		internal IHitTarget PressedItem
		{
			get { return SecondaryStyle(); }
			set { SecondaryStyle(value); }
		}

		internal bool LeftButtonPressed
		{
			get { return IsScaling(); }
			set { IsScaling(value); }
		}

		internal bool CheckDragging
		{
			get { return SkipFirstPass(); }
			set { SkipFirstPass(value); }
		}

		internal bool DraggingMode
		{
			get { return UseAutoScale(); }
			set { UseAutoScale(value); }
		}

		internal void ClearEnabledGauges()
		{
			ClearDirtyGauges();
		}

		internal HotSpots HotSpotList
		{
			get { return _hotSpots; }
		}

		public void Dispose()
		{
			Reset();
		}

		/// <summary>
		/// The regions that answer the mouse (the container's hit tester).
		/// </summary>
		internal class HotSpots
		{
			private readonly GaugeContainer2 _owner;

			internal HotSpots(GaugeContainer2 owner)
			{
				_owner = owner;
			}

			/// <summary>
			/// A disabled control answers no mouse: the regions are dropped.
			/// </summary>
			internal void OnEnabledChanged()
			{
				_owner.Painter().ClearList(default(GaugeMenuCommand));
			}
		}
	}
}
