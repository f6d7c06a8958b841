/*
 * A zoom control placed on the map. It keeps an orientation and three independent styles for the
 * buttons, the track and the thumb. Each style reports its changes through this tool, and whenever
 * a style is replaced, the old one is detached and the new one attached. Drawing goes through a
 * ZoomToolRenderer built from the owning map and this tool. A new zoom level is announced through
 * the internal ZoomChanged event, which RaiseZoomChanged fires with a ZoomEventArgs.
 */
namespace C1.Win.Map
{
	using System;
	using System.Windows.Forms;
	using System.ComponentModel;
	using C1.Win.Map.Localization;

    /// <summary>
    /// Defines a map tool that zooms the map.
    /// </summary>
    public class MapZoomTool : MapSubItem
    {
        #region Fields

		internal const float DefaultButtonSize = 20;
		internal const float DefaultTrackWidth = 12;
		internal const float DefaultTrackLength = 100;
		internal const float DefaultThumbSize = 4;
		internal const float DefaultThumbWidth = 12;

		private const Orientation DefaultOrientation = Orientation.Vertical;

        /// <summary>
        /// The owning map is kept only so it can be handed to the renderer in CreateRenderer.
        /// </summary>
        private readonly C1Map _owner;

        private Orientation _orientation = DefaultOrientation;
        private Style _buttonStyle = new Style();
		private Style _trackStyle = new Style();
		private Style _thumbStyle = new Style();

		#endregion

		#region ctor

		/// <summary>
		/// The constructor is internal, so only code in this assembly can create the tool, and it
		/// must supply the map that owns it.
		/// </summary>
		internal MapZoomTool(C1Map owner)
        {
            _owner = owner;

            // All three styles start attached to this tool, so their edits notify through it from
            // the start.
            _buttonStyle.SetNotifier(this);
			_trackStyle.SetNotifier(this);
			_thumbStyle.SetNotifier(this);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the orientation of the zoom tool.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("MapZoomTool.Orientation", "Gets or sets the orientation of the zoom tool.")]
        [NotifyParentProperty(true)]
        [DefaultValue(DefaultOrientation)]
        public Orientation Orientation
        {
            get
            {
                return _orientation;
            }
            set
            {
                if (_orientation == value)
                    return;
                _orientation = value;
                NotifyChanges();
            }
        }

        /// <summary>
        /// Gets or sets the style of the increase and decrease buttons.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("MapZoomTool.ButtonStyle", "Gets or sets the style of the increase and decrease buttons.")]
        [NotifyParentProperty(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Style ButtonStyle
        {
            get
            {
                return _buttonStyle;
            }
            set
            {
                // Null is rejected with ArgumentNullException, so the tool always holds a style
                // object.
                if (value == null)
                    throw new ArgumentNullException();
				// Assigning the same instance again returns without any rewiring or notification.
				if (_buttonStyle == value)
					return;
                if (_buttonStyle != null)
                {
					// The outgoing style is detached so its later edits no longer notify this
					// tool. The incoming one is then attached in its place.
					_buttonStyle.SetNotifier(null);
				}
				_buttonStyle = value;
                if (_buttonStyle != null)
                {
					_buttonStyle.SetNotifier(this);
                }
                NotifyChanges();
            }
        }

        private bool ShouldSerializeButtonStyle()
        {
            return _buttonStyle.HasLocalValues();
        }

        private void ResetButtonStyle()
        {
            // The style instance is kept and only its values are cleared. A notification is always
            // sent.
            _buttonStyle.ClearValues();
			NotifyChanges();
        }

        /// <summary>
        /// Gets or sets the style of the track bar.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("MapZoomTool.TrackStyle", "Gets or sets the style of the track bar.")]
        [NotifyParentProperty(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Style TrackStyle
        {
            get
            {
                return _trackStyle;
            }
            set
            {
                if (value == null)
                    throw new ArgumentNullException();
                if (_trackStyle == value)
                    return;
                if (_trackStyle != null)
                {
					_trackStyle.SetNotifier(null);
                }
                _trackStyle = value;
                if (_trackStyle != null)
                {
					_trackStyle.SetNotifier(this);
                }
                NotifyChanges();
            }
        }

        private bool ShouldSerializeTrackStyle()
        {
            return _trackStyle.HasLocalValues();
        }

        private void ResetTrackStyle()
        {
            // Works the same way as ResetButtonStyle: values are cleared in place and a
            // notification always follows.
            _trackStyle.ClearValues();
			NotifyChanges();
        }

        /// <summary>
        /// Gets or sets the style of the thumb button.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("MapZoomTool.ThumbStyle", "Gets or sets the style of the thumb button.")]
        [NotifyParentProperty(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Style ThumbStyle
        {
            get
            {
                return _thumbStyle;
            }
            set
            {
                if (value == null)
                    throw new ArgumentNullException();
                if (_thumbStyle == value)
                    return;
                if (_thumbStyle != null)
                {
					_thumbStyle.SetNotifier(null);
                }
                _thumbStyle = value;
                if (_thumbStyle != null)
                {
					_thumbStyle.SetNotifier(this);
                }
                NotifyChanges();
            }
        }

        private bool ShouldSerializeThumbStyle()
        {
            return _thumbStyle.HasLocalValues();
        }

        private void ResetThumbStyle()
        {
            // Works the same way as ResetButtonStyle, here for the thumb style.
            _thumbStyle.ClearValues();
			NotifyChanges();
        }

        #endregion

        #region Events

        /// <summary>
        /// Internal event raised when the zoom tool reports a new zoom level. Listeners receive the
        /// value in ZoomEventArgs.Zoom.
        /// </summary>
        internal event EventHandler<ZoomEventArgs> ZoomChanged;

        #endregion

        #region Methods

        internal void RaiseZoomChanged(double zoom)
        {
            // With no subscribers, nothing happens and no event args are created.
            if (ZoomChanged != null)
            {
                ZoomChanged(this, new ZoomEventArgs(zoom));
            }
        }

		internal override ItemRenderer CreateRenderer()
		{
			// MapSubItem.Renderer calls this lazily on first access, after the constructor has set
			// _owner, so the renderer gets both the map and this tool.
			return new ZoomToolRenderer(_owner, this);
		}

        internal override bool HasNonDefaultValues()
        {
            // Orientation is compared to its default, and each style counts as non-default once it
            // holds local values.
            return base.HasNonDefaultValues() || _orientation != DefaultOrientation || ShouldSerializeButtonStyle() || ShouldSerializeTrackStyle() || ShouldSerializeThumbStyle();
        }

		internal override void ResetAll()
        {
			base.ResetAll();
            // The orientation is written directly without notifying. The three style resets that
            // follow each send a notification.
            _orientation = DefaultOrientation;
            ResetButtonStyle();
            ResetTrackStyle();
            ResetThumbStyle();
        }

        #endregion Methods
    }
}

/// <summary>
/// Carries a single zoom level. The private setter makes it read-only after construction.
/// </summary>
internal class ZoomEventArgs : System.EventArgs
{
    public ZoomEventArgs(double zoom)
    {
        Zoom = zoom;
    }

    public double Zoom
    {
        get;
        private set;
    }
}
