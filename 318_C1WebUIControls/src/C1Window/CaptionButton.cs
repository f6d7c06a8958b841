using System;
using System.Collections;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using C1.Web.UI.Localization;

namespace C1.Web.UI.Controls.C1Window
{
	/// <summary>
	/// A single element in the C1Window caption area.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class CaptionElement : C1BaseStateManager
	{
		private HtmlGenericControl _element;
		internal HtmlGenericControl Element
		{
			get
			{
				return _element;
			}
			set
			{
				// Only the first assignment sticks; later sets are ignored, so each getter below
				// can reassign its dialog element every call without replacing the one bound
				// first.
				if (_element == null)
				{
					_element = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets a value the which determines whether this element is rendered or not.
		/// </summary>
		[C1Description("C1Window.CaptionElement.Visible")]
		[Json(true, true, false)]
		[NotifyParentProperty(true)]
		public bool Visible
		{
			get
			{
				// An element never set reads as hidden; buttons that should show by default set
				// Visible to true when they are created.
				return (bool) (ViewState["Visible"] ?? false);
			}
			set
			{
				ViewState["Visible"] = value;
			}
		}

		/// <summary>
		/// A missing "Visible" key reads as false, so a partial JSON entry hides the element rather
		/// than keeping its current value.
		/// </summary>
		internal virtual void AssignPropertiesState(Hashtable jsonData)
		{
			Visible = (bool)(jsonData["Visible"] ?? false);
		}
	}

	/// <summary>
	/// A button in the C1Window caption area.
	/// </summary>
	public class CaptionButton : CaptionElement
	{
		/// <summary>
		/// Sets a value which will be used as the title attribute (tooltip) of this button.
		/// </summary>
		[DefaultValue("")]
		[Json(true, true, "")]
		[NotifyParentProperty(true)]
		[C1Description("C1Window.CaptionButton.Tooltip")]
		public string Tooltip
		{
			get
			{
				return (string) (ViewState["Tooltip"] ?? string.Empty);
			}
			set
			{
				ViewState["Tooltip"] = value;
			}
		}

		/// <summary>
		/// Overrides call the base first so Visible is applied before the button-specific fields; a
		/// missing "Tooltip" becomes an empty string.
		/// </summary>
		internal override void AssignPropertiesState(Hashtable jsonData)
		{
			base.AssignPropertiesState(jsonData);
			Tooltip = (string)(jsonData["Tooltip"] ?? "");
		}
	}

	/// <summary>
	/// A button that can have two states - pressed or not.
	/// </summary>
	public class PressableCaptionButton : CaptionButton
	{
        /// <summary>
        /// Determines whether this button is pressed or not.
        /// </summary>
		[DefaultValue(false)]
		[Json(true, true, false)]
		[NotifyParentProperty(true)]
		[Browsable(false)]
        [C1Description("C1Window.PressableCaptionButton.IsPressed")]		
		public bool IsPressed
		{
			get
			{
				return (bool) (ViewState["IsPressed"] ?? false);
			}
			set
			{
				ViewState["IsPressed"] = value;
			}
		}

        /// <summary>
        /// Sets the text for the title attribute (tooltip) of this button when it is pressed. 
        /// </summary>
		[DefaultValue("")]
		[Json(true, true, "")]
		[NotifyParentProperty(true)]
        [C1Description("C1Window.PressableCaptionButton.PressedTooltip")]		
		public string PressedTooltip
		{
			get
			{
				return (string) (ViewState["PressedTooltip"] ?? string.Empty);
			}
			set
			{
				ViewState["PressedTooltip"] = value;
			}
		}

		/// <summary>
		/// Missing keys reset the button to not pressed with an empty pressed tooltip, not to the
		/// current values.
		/// </summary>
		internal override void AssignPropertiesState(Hashtable jsonData)
		{
			base.AssignPropertiesState(jsonData);
			IsPressed = (bool)(jsonData["IsPressed"] ?? false);
			PressedTooltip = (string)(jsonData["PressedTooltip"] ?? "");
		}
	}

	/// <summary>
	/// A class that holds the caption buttons - collapse/expand, close, maximize/normalize, minimize/normalize, reload and pin/pinned.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class CaptionButtons : C1BaseStateManager
	{
		private readonly C1Window _dialog;
		private CaptionButton _closeBtn;
		private PressableCaptionButton _collapseExpandBtn;
		private CaptionElement _icon;
		private PressableCaptionButton _maximizeNormalizeBtn;
		private PressableCaptionButton _minimizeNormalizeBtn;
		private PressableCaptionButton _pinPinnedBtn;
		private CaptionButton _reloadBtn;

		/// <summary>
		/// Initializes a new instance of the <see cref="CaptionButtons" /> class.
		/// </summary>
		/// <param name="c">The related <see cref="C1Window" /> object.</param>
		public CaptionButtons(C1Window c)
		{
			_dialog = c;
		}

		/// <summary>
		/// Gets the button that allows the end-user to collapse and expand the C1Window.
		/// </summary>
		[Description("Button that collapse or expand the dialog.")]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Json(true)]
		[NotifyParentProperty(true)]
		public PressableCaptionButton CollapseExpandButton
		{
			get
			{
				if (_collapseExpandBtn == null)
				{
					_collapseExpandBtn = new PressableCaptionButton();

					// A button created after tracking began must start tracking itself, or changes
					// made now would not be saved in view state.
					if (IsTrackingViewState)
						((IStateManager) _collapseExpandBtn).TrackViewState();
				}

				// The dialog element is passed on every read, but the Element setter keeps only
				// the first one it gets.
				_collapseExpandBtn.Element = _dialog._toggler;
				return _collapseExpandBtn;
			}
		}

		/// <summary>
		/// Gets the button that allows the end-user to close the C1Window.
		/// </summary>
		[Description("Button that closes the C1Window.")]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[NotifyParentProperty(true)]
		[Json(true)]
		public CaptionButton CloseButton
		{
			get
			{
				if (_closeBtn == null)
				{
					// Close, maximize and minimize start visible; collapse, pin, reload and the
					// icon start hidden.
					_closeBtn = new CaptionButton {Visible = true};

					if (IsTrackingViewState)
						((IStateManager) _closeBtn).TrackViewState();
				}

				_closeBtn.Element = _dialog._closer;
				return _closeBtn;
			}
		}

		/// <summary>
		/// Gets an image element which is rendered on the left side of the C1Window caption area.
		/// </summary>
		[Description("An image shown on the left side of the C1Window title area.")]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Json(true)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[NotifyParentProperty(true)]
		public CaptionElement Icon
		{
			get
			{
				if (_icon == null)
				{
					_icon = new CaptionElement();

					if (IsTrackingViewState)
						((IStateManager) _icon).TrackViewState();
				}

				return _icon;
			}
		}

		/// <summary>
		/// Gets the button that allows the end-user to maximize the C1Window to fix the entire browser window.
		/// </summary>
		[Description("Button that resizes the C1Window to fit all available space in the browser window.")]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Json(true)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[NotifyParentProperty(true)]
		public PressableCaptionButton MaximizeButton
		{
			get
			{
				if (_maximizeNormalizeBtn == null)
				{
					_maximizeNormalizeBtn = new PressableCaptionButton {Visible = true};

					if (IsTrackingViewState)
						((IStateManager) _maximizeNormalizeBtn).TrackViewState();
				}

				_maximizeNormalizeBtn.Element = _dialog._maximizer;
				return _maximizeNormalizeBtn;
			}
		}

		/// <summary>
		/// Gets the button that allows the end-user to minimize and normalize the C1Window.
		/// </summary>
		[Description("Minimizing and normalizing caption button.")]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Json(true)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[NotifyParentProperty(true)]
		public PressableCaptionButton MinimizeButton
		{
			get
			{
				if (_minimizeNormalizeBtn == null)
				{
					_minimizeNormalizeBtn = new PressableCaptionButton {Visible = true};

					if (IsTrackingViewState)
						((IStateManager) _minimizeNormalizeBtn).TrackViewState();
				}

				_minimizeNormalizeBtn.Element = _dialog._minimizer;
				return _minimizeNormalizeBtn;
			}
		}

		/// <summary>
		/// Gets the button that allows the end-user to pin the C1Window.
		/// </summary>
		[Description("")]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Json(true)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[NotifyParentProperty(true)]
		public PressableCaptionButton PinButton
		{
			get
			{
				if (_pinPinnedBtn == null)
				{
					_pinPinnedBtn = new PressableCaptionButton();

					if (IsTrackingViewState)
						((IStateManager) _pinPinnedBtn).TrackViewState();
				}

				_pinPinnedBtn.Element = _dialog._pinner;
				return _pinPinnedBtn;
			}
		}

		/// <summary>
		/// Gets the button that reloads the content of the C1Window, when it is loaded from a URL.
		/// </summary>
		[Description("Button that reloads the C1Window content set by the C1Window.ContentUrl property.")]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Json(true)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[NotifyParentProperty(true)]
		public CaptionButton ReloadButton
		{
			get
			{
				if (_reloadBtn == null)
				{
					_reloadBtn = new CaptionButton();

					if (IsTrackingViewState)
						((IStateManager) _reloadBtn).TrackViewState();
				}

				_reloadBtn.Element = _dialog._reloader;
				return _reloadBtn;
			}
		}

		/// <summary>
		/// Sets the view state from the parent window; not to be used used by the user
		/// </summary>
		public void AssignPropertiesState(Hashtable jsonData)
		{
			// Each entry is cast with "as", so an entry that is missing or not a Hashtable arrives
			// as null; the element methods then index into it, so every key must be present.
			Icon.AssignPropertiesState(jsonData["Icon"] as Hashtable);
			ReloadButton.AssignPropertiesState(jsonData["ReloadButton"] as Hashtable);
			PinButton.AssignPropertiesState(jsonData["PinButton"] as Hashtable);
			CollapseExpandButton.AssignPropertiesState(jsonData["CollapseExpandButton"] as Hashtable);
			MaximizeButton.AssignPropertiesState(jsonData["MaximizeButton"] as Hashtable);
			MinimizeButton.AssignPropertiesState(jsonData["MinimizeButton"] as Hashtable);
			CloseButton.AssignPropertiesState(jsonData["CloseButton"] as Hashtable);
		}

		/// <summary>
		/// Loads the state information for the window.
		/// </summary>
		/// <param name="savedState">The saved state to load.</param>
		protected override void LoadViewState(object savedState)
		{
			if (savedState != null)
			{
				// Slot order must match SaveViewState: 0 base, 1 close, 2 icon, 3 maximize, 4
				// collapse, 5 reload, 6 pin, 7 minimize.
				var saveState = (object[]) savedState;

				// Reading each button through its property creates it if needed, so a null slot
				// still yields a button with its default values.
				base.LoadViewState(saveState[0]);
				((IStateManager) CloseButton).LoadViewState(saveState[1]);
				((IStateManager) Icon).LoadViewState(saveState[2]);
				((IStateManager) MaximizeButton).LoadViewState(saveState[3]);
				((IStateManager) CollapseExpandButton).LoadViewState(saveState[4]);
				((IStateManager) ReloadButton).LoadViewState(saveState[5]);
				((IStateManager) PinButton).LoadViewState(saveState[6]);
				// The minimize slot is optional so that a saved array of only seven entries still
				// loads.
				if (saveState.Length > 7)
					((IStateManager) MinimizeButton).LoadViewState(saveState[7]);
			}
		}

		/// <summary>
		/// Saves the state information for the buttons whose state has changed.
		/// </summary>
		/// <returns>A <see cref="Object"/> containing the state that was saved.</returns>
		protected override object SaveViewState()
		{
			// Buttons never created save null instead of being built just to save them; the order
			// here defines the slot order LoadViewState reads.
			var state = new[]
			            	{
			            		base.SaveViewState(),
			            		_closeBtn != null ? ((IStateManager) _closeBtn).SaveViewState() : null,
			            		_icon != null ? ((IStateManager) _icon).SaveViewState() : null,
			            		_maximizeNormalizeBtn != null ? ((IStateManager) _maximizeNormalizeBtn).SaveViewState() : null,
			            		_collapseExpandBtn != null ? ((IStateManager) _collapseExpandBtn).SaveViewState() : null,
			            		_reloadBtn != null ? ((IStateManager) _reloadBtn).SaveViewState() : null,
			            		_pinPinnedBtn != null ? ((IStateManager) _pinPinnedBtn).SaveViewState() : null,
			            		_minimizeNormalizeBtn != null ? ((IStateManager) _minimizeNormalizeBtn).SaveViewState() : null
			            	};

			// When nothing changed, null is returned so no empty array is written into the page's
			// view state.
			if (Array.TrueForAll(state, IsNull))
				state = null;

			return state;
		}

		private static bool IsNull(object o)
		{
			return o == null;
		}

		/// <summary>
		/// Marks the starting point to begin tracking and saving changes made to the elements and buttons.
		/// </summary>
		protected override void TrackViewState()
		{
			// Only buttons that already exist are told to track here; buttons created later start
			// tracking in their getters.
			base.TrackViewState();

			if (_closeBtn != null)
				((IStateManager) _closeBtn).TrackViewState();

			if (_icon != null)
				((IStateManager) _icon).TrackViewState();

			if (_maximizeNormalizeBtn != null)
				((IStateManager) _maximizeNormalizeBtn).TrackViewState();

			if (_collapseExpandBtn != null)
				((IStateManager) _collapseExpandBtn).TrackViewState();

			if (_pinPinnedBtn != null)
				((IStateManager) _pinPinnedBtn).TrackViewState();

			if (_reloadBtn != null)
				((IStateManager) _reloadBtn).TrackViewState();

			if (_minimizeNormalizeBtn != null)
				((IStateManager) _minimizeNormalizeBtn).TrackViewState();
		}
	}
}
