/*
 * A map layer that holds a request timeout and a tile source, and raises an internal SourceChanged
 * event whenever NotifyChanges runs. Setting TileSource moves the notifier link from the old
 * source to the new one and then notifies. IsModified and ResetToDefaults extend the base layer
 * state with the timeout and the source, so designer change tracking covers both.
 */
using System;
using C1.Win.Map.Localization;
using System.ComponentModel;
using C1.Win.Map.Design;


namespace C1.Win.Map
{
    /// <summary>
    /// Defines tile layer properties
    /// </summary>
    public class TileLayer : MapLayer
    {
        const int defTimeout = 5000; // 5 sec in ms
        /// <summary>
        /// Starts equal to defTimeout; IsModified compares against that constant, so changing one
        /// without the other would make a fresh layer report as modified.
        /// </summary>
        int _Timeout = 5000;

        C1.FlexMap.ITileSource _TileSource;
        internal event EventHandler SourceChanged;

        void OnSourceChanged()
        {
            if( SourceChanged != null )
            {
                SourceChanged(this, EventArgs.Empty);
            }
        }

        #region public
        /// <summary>
        /// Gets or sets the length of time, in milliseconds, before the requests times out.
        /// </summary>
        [C1Category("Misc")]
        [C1Description("TileLayer.Timeout", "Gets or sets the length of time, in milliseconds, before the requests times out.")]
        [NotifyParentProperty(true)]
        [DefaultValue(defTimeout)]
        public int Timeout
        {
            get
            {
                return _Timeout;
            }
            set
            {
                // Equal values return before the range check, and unlike TileSource, a new timeout
                // does not call NotifyChanges.
                if (_Timeout == value)
                    return;

                if (value <= 0)
                    throw new ArgumentOutOfRangeException("value", Strings.TimeoutShouldBePositive);

                _Timeout = value;
            }
        }

        /// <summary>
        /// Gets or sets the tile source for this layer.
        /// </summary>
        [C1Category("Misc")]
        [C1Description("TileLayer.TileSource", "Gets or sets the tile source for this layer.")]
        [NotifyParentProperty(true)]
        [TypeConverter(typeof(TileSourceConverter))]
        public C1.FlexMap.ITileSource TileSource
        {
            get
            {
                return _TileSource;
            }
            set
            {
                if (_TileSource == value)
                    return;

                // Detaching the old source first stops it from notifying this layer after it is
                // replaced; sources that do not implement INotifier are simply swapped.
                if (_TileSource is C1.FlexMap.INotifier)
                    ((C1.FlexMap.INotifier)_TileSource).SetNotify(null);

                _TileSource = value;

                if (_TileSource is C1.FlexMap.INotifier)
                    ((C1.FlexMap.INotifier)_TileSource).SetNotify(this);

                NotifyChanges();
            }
        }

        private bool ShouldSerializeTileSource()
        {
            return _TileSource != null;
        }

        private void ResetTileSource()
        {
            // Writes the field directly, so NotifyChanges runs even when the source was already
            // null.
            _TileSource = null;
            NotifyChanges();
        }
        #endregion public

        #region override
        internal override bool IsModified()
        {
            return base.IsModified() || _Timeout != defTimeout || ShouldSerializeTileSource();
        }

        internal override void ResetToDefaults()
        {
            base.ResetToDefaults();
            _Timeout = defTimeout;
            ResetTileSource();
        }

        protected override void NotifyChanges()
        {
            // SourceChanged fires before the base notification, so its listeners run first on
            // every change, including TileSource sets and resets.
            OnSourceChanged();
            base.NotifyChanges();
        }
        #endregion
    }
}
