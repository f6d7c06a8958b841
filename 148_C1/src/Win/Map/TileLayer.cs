/*
 * TileLayer is a map layer with a request timeout and an ITileSource. Swapping the source moves
 * the notify registration from the old source to the new one, where the source supports INotifier.
 * NotifyChanges is overridden to raise TileSourceChanged before the base notification, so every
 * change reported through it raises the event.
 */
using System;
using System.ComponentModel;
using System.Threading;
using C1.FlexMap;

namespace C1.Win.Map
{
	public class TileLayer : MapLayer
	{
		#region Constants
		private const int DefTimeout = 5000;
		#endregion

		#region Fields
		/// <summary>
		/// Starts at the same value as DefTimeout, so a new layer does not count as changed in
		/// ShouldSerialize.
		/// </summary>
		private int _timeout = 5000;
		private ITileSource _tileSource;
		#endregion

		#region Events
		internal event EventHandler TileSourceChanged;
		private void OnTileSourceChanged()
		{
			if (TileSourceChanged != null)
				TileSourceChanged(this, EventArgs.Empty);
		}
		#endregion

		#region Ctor
		public TileLayer() { }
		#endregion

		#region Overrides
		#region Properties
		[C1Category("Misc")]
		[C1Description("TileLayer.Timeout", "Gets or sets the length of time, in milliseconds, before the requests times out.")]
		[NotifyParentProperty(true)]
		[DefaultValue(DefTimeout)]
		public int Timeout
		{
			get { return _timeout; }
			set
			{
				// The equality check comes before validation, so setting the current value never
				// throws; zero and negatives throw ArgumentOutOfRangeException.
				if (_timeout == value)
					return;
				if (!(value > 0))
					throw new ArgumentOutOfRangeException("value", Strings.TileLayer.TimeoutShouldBePositive);
				_timeout = value;
			}
		}

		[C1Category("Misc")]
		[C1Description("TileLayer.TileSource", "Gets or sets the tile source for this layer.")]
		[NotifyParentProperty(true)]
		[System.ComponentModel.TypeConverter("C1.Win.Map.Design.TileSourceConverter, C1.Win.Map.4.Design")]
		public ITileSource TileSource
		{
			get { return _tileSource; }
			set
			{
				// Compares by reference; assigning the same source returns early without a
				// notification.
				if (_tileSource == value)
					return;
				// Only sources that implement INotifier are linked; the old one is detached before
				// the field changes, and the new one is attached after.
				if ((_tileSource is INotifier))
					((INotifier)_tileSource).SetNotify(null);
				_tileSource = value;
				if (_tileSource is INotifier)
					((INotifier)_tileSource).SetNotify(this);
				NotifyChanges();
			}
		}
		private bool ShouldSerializeTileSource()
		{
			return _tileSource != null;
		}
		private void ResetTileSource()
		{
			_tileSource = null; NotifyChanges();
		}
		#endregion

		#region Methods
		/// <summary>
		/// True when the base has state, the timeout differs from 5000, or any tile source is set.
		/// </summary>
		internal override bool ShouldSerialize()
		{
			return
				base.ShouldSerialize() ||
				_timeout != DefTimeout ||
				ShouldSerializeTileSource();
		}
		/// <summary>
		/// ResetTileSource calls NotifyChanges, so a reset also raises TileSourceChanged.
		/// </summary>
		internal override void Reset()
		{
			base.Reset();
			_timeout = DefTimeout;
			ResetTileSource();
		}
		protected override void NotifyChanges()
		{
			// The event fires before the base notification runs.
			OnTileSourceChanged();
			base.NotifyChanges();
		}
		#endregion
		#endregion
	}
}
