/*
 * Groups the shared settings for the navigation bar's stack buttons: font, height, margins, the
 * more-button image, and four NavBarButtonStyle objects for the normal, highlighted, checked and
 * pressed states. The constructor creates the four state styles for the same owner and maps
 * toolbar states onto them in Buttons. Most setters ignore an unchanged value; otherwise they
 * redraw the owner and raise a style change. ShouldSerialize and ResetStyle fold in the four state
 * styles, and FireEvents passes its value down to them so a reset can silence the whole group.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using C1.Util.Win;
using C1.Win.Localization;

namespace C1.Win.CalviNix
{
	/// <summary>
	/// Represents a group of picture buttons in C1NavBar.
	/// </summary>
	public class NavBarCommonButtonStyle : NavBarBaseStyle, IDisposable
	{
		/// <summary>
		/// Used at construction and by ResetHeight; ShouldSerializeHeight compares against it.
		/// </summary>
		private const int c_defaultButtonHeight = 32;

		/// <summary>
		/// One static Font shared by every instance as the default; ResetFont assigns this same
		/// object.
		/// </summary>
		private static Font s_defaultButtonFont = new Font("Tahoma", 8, FontStyle.Bold);

		private Image _moreButtonImage;
		private Font _buttonFont;
		private Padding _buttonMargin;
		private NavBarButtonStyle _normalButton, _highlightedButton, _checkedButton, _pressedButton;
		/// <summary>
		/// Lookup from toolbar state to the style used for it, filled in the constructor.
		/// </summary>
		private Dictionary<TOOLBAR, NavBarButtonStyle> _buttons;
		private int _buttonHeight = c_defaultButtonHeight;

		internal NavBarCommonButtonStyle(C1NavBar owner) : base(owner)
		{
			_buttonFont = s_defaultButtonFont;
			_normalButton = new NavBarButtonStyle(owner, NavBarBaseStyle.ButtonState.Normal);
			_highlightedButton = new NavBarButtonStyle(owner, NavBarBaseStyle.ButtonState.Highlighted);
			_checkedButton = new NavBarButtonStyle(owner, NavBarBaseStyle.ButtonState.Checked);
			_pressedButton = new NavBarButtonStyle(owner, NavBarBaseStyle.ButtonState.Pressed);
			_buttons = new Dictionary<TOOLBAR, NavBarButtonStyle>();
			_buttons[TOOLBAR.TS_NORMAL] = _normalButton;
			// Disabled buttons share the normal style and hot-checked buttons share the
			// highlighted style. So TS_NORMAL and TS_DISABLED return the same object, as do TS_HOT
			// and TS_HOTCHECKED, and a change to Normal affects both.
			_buttons[TOOLBAR.TS_DISABLED] = _normalButton;
			_buttons[TOOLBAR.TS_CHECKED] = _checkedButton;
			_buttons[TOOLBAR.TS_HOT] = _highlightedButton;
			_buttons[TOOLBAR.TS_HOTCHECKED] = _highlightedButton;
			_buttons[TOOLBAR.TS_PRESSED] = _pressedButton;
		}

		#region IDisposable

		public void Dispose()
		{
            this.Dispose(true);
            GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
		}

		#endregion

		#region Properties

		#region MoreButtonImage Property

		/// <summary>
		/// Gets or sets the more button image.
		/// </summary>
        [C1Category(typeof(CommandStrings), "Appearance"), C1Description(typeof(CommandStrings), "NavBarCommonButtonStyle.MoreButtonImage", "Gets or sets the more button image.")]
		public Image MoreButtonImage
		{
			get
			{
				return _moreButtonImage;
			}
			set
			{
				// Reference comparison: assigning the same Image object again does nothing.
				if (_moreButtonImage != value)
				{
					_moreButtonImage = value;
					this.Owner.RedrawControl(true);
					this.RaiseStyleChanged();
				}
			}
		}

		#region ShouldSerialize, Reset

		/// <summary>
		/// Checks if MoreButton image need to be serialized.
		/// </summary>
		protected internal bool ShouldSerializeMoreButtonImage()
		{
			// Any non-null image counts as set; ResetMoreButtonImage assigns null through the
			// setter.
			return (_moreButtonImage != null);
		}

		/// <summary>
		/// Resets the MoreButton image.
		/// </summary>
		protected internal void ResetMoreButtonImage()
		{
			this.MoreButtonImage = null;
		}

		#endregion

		#endregion

		#region Font Property

		/// <summary>
		/// Gets or sets the font used to render text on a stack button.
		/// </summary>
        [C1Category(typeof(CommandStrings), "Appearance"), C1Description(typeof(CommandStrings), "C1NavBar.ButtonFont", "Gets or sets the font used to render text on a stack button.")]
		public Font Font
		{
			get
			{
				return _buttonFont;
			}
			set
			{
				// Font does not overload ==, so this compares references. A new but equal Font
				// still redraws and raises a change.
				if (_buttonFont != value)
				{
					_buttonFont = value;
					this.Owner.RedrawControl(false);
					this.RaiseStyleChanged();
				}
			}
		}

		#region ShouldSerialize, Reset

		protected internal bool ShouldSerializeFont()
		{
			// Font.Equals compares font values, so a separately built Tahoma 8 bold still counts
			// as the default.
			return !_buttonFont.Equals(s_defaultButtonFont);
		}

		protected internal void ResetFont()
		{
			this.Font = s_defaultButtonFont;
		}

		#endregion

		#endregion

		#region Height Property

		/// <summary>
		/// Gets or sets the height of a stack button.
		/// </summary>
        [C1Category(typeof(CommandStrings), "Appearance"), C1Description(typeof(CommandStrings), "C1NavBar.ButtonHeight", "Gets or sets the height of a stack button.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public int Height
		{
			get
			{
				return _buttonHeight;
			}
			set
			{
				// Values outside 1 to Owner.Height - 1 are ignored without error. For an owner 200
				// high, 150 is stored, while 0, -5 or 200 leave the height unchanged.
				if (_buttonHeight != value && value > 0 && value < this.Owner.Height)
				{
					_buttonHeight = value;
					this.Owner.RedrawControl(true);
					this.RaiseStyleChanged();
				}
			}
		}

		#region ShouldSerialize, Reset

		protected internal bool ShouldSerializeHeight()
		{
			return _buttonHeight != c_defaultButtonHeight;
		}

		protected internal void ResetHeight()
		{
			// Goes through the setter, so the range check applies: if the owner is 32 high or
			// less, the reset leaves the height as it is.
			this.Height = c_defaultButtonHeight;
		}

		#endregion

		#endregion

		#region Margins Property

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Padding Margins
		{
			get
			{
				return _buttonMargin;
			}
			set
			{
				// Padding is a struct, so Equals compares its four sides; an equal margin does
				// nothing.
				if (!_buttonMargin.Equals(value))
				{
					_buttonMargin = value;
					this.Owner.RedrawControl(true);
					this.RaiseStyleChanged();
				}
			}
		}

		#region ShouldSerialize, Reset

		protected internal bool ShouldSerializeMargins()
		{
			// Margins count as default when all four sides are zero, which is also the field's
			// starting value.
			return !_buttonMargin.Equals(new Padding(0));
		}

		/// <summary>
		/// Resets the Margins property to default new Padding(0).
		/// </summary>
		protected internal void ResetMargins()
		{
			this.Margins = new Padding(0);
		}

		#endregion

		#endregion

		#region Normal Property

		/// <summary>
		/// Represents style of normal button.
		/// </summary>
        [C1Description(typeof(CommandStrings), "NavBarCommonButtonStyle.Normal", "Represents style of normal button.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public NavBarButtonStyle Normal
		{
			get
			{
				return _normalButton;
			}
		}

		#region ShouldSerialize, Reset

		protected internal bool ShouldSerializeNormal()
		{
			// The state style decides for itself; it reports true once any of its five colors is
			// set.
			return this.Normal.ShouldSerialize();
		}

		internal void ResetNormal()
		{
			this.Normal.ResetStyle();
		}

		#endregion

		#endregion

		#region Highlighted Property

		/// <summary>
		/// Represents style of highlighted button.
		/// </summary>
        [C1Description(typeof(CommandStrings), "NavBarCommonButtonStyle.Highlighted", "Represents style of highlighted button.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public NavBarButtonStyle Highlighted
		{
			get
			{
				return _highlightedButton;
			}
		}

		#region ShouldSerialize, Reset

		protected internal bool ShouldSerializeHighlighted()
		{
			return this.Highlighted.ShouldSerialize();
		}

		internal void ResetHighlighted()
		{
			this.Highlighted.ResetStyle();
		}

		#endregion

		#endregion

		#region Checked Property

		/// <summary>
		/// Represents style of checked button.
		/// </summary>
        [C1Description(typeof(CommandStrings), "NavBarCommonButtonStyle.Checked", "Represents style of checked button.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public NavBarButtonStyle Checked
		{
			get
			{
				return _checkedButton;
			}
		}

		#region ShouldSerialize, Reset

		protected internal bool ShouldSerializeChecked()
		{
			return this.Checked.ShouldSerialize();
		}

		internal void ResetChecked()
		{
			this.Checked.ResetStyle();
		}

		#endregion

		#endregion

		#region Pressed Property

		/// <summary>
		/// Represents style of pressed button.
		/// </summary>
        [C1Description(typeof(CommandStrings), "NavBarCommonButtonStyle.Pressed", "Represents style of pressed button.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public NavBarButtonStyle Pressed
		{
			get
			{
				return _pressedButton;
			}
		}

		#region ShouldSerialize, Reset

		protected internal bool ShouldSerializePressed()
		{
			return this.Pressed.ShouldSerialize();
		}

		internal void ResetPressed()
		{
			this.Pressed.ResetStyle();
		}

		#endregion

		#endregion

		#endregion

		#region Overrides

		internal override bool ShouldSerialize()
		{
			// True as soon as one shared setting or any of the four state styles differs from its
			// default, checked in order and stopping at the first.
			return this.ShouldSerializeFont()
				|| this.ShouldSerializeHeight()
				|| this.ShouldSerializeMargins()

				|| this.ShouldSerializeNormal()
				|| this.ShouldSerializeChecked()
				|| this.ShouldSerializeHighlighted()
				|| this.ShouldSerializePressed()

				|| this.ShouldSerializeMoreButtonImage();
		}

		/// <summary>
		/// Hides the base FireEvents and copies each assignment to the four state styles, so
		/// turning events off here also silences them. Reading returns only this object's own flag.
		/// </summary>
		internal bool FireEvents
		{
			get
			{
				return base.FireEvents;
			}
			set
			{
				base.FireEvents = value;
				this.Normal.FireEvents = value;
				this.Highlighted.FireEvents = value;
				this.Checked.FireEvents = value;
				this.Pressed.FireEvents = value;
			}
		}

		internal override void ResetStyle()
		{
			if (this.ShouldSerialize())
			{
				// Uses this class's FireEvents, so the four state styles are silenced together
				// with this one while their resets run.
				bool oldFireEvents = FireEvents;
				FireEvents = false;

				this.ResetFont();
				this.ResetHeight();
				this.ResetMargins();

				// Each state style's ResetStyle makes its own check, so states still at their
				// defaults are skipped.
				this.ResetNormal();
				this.ResetHighlighted();
				this.ResetChecked();
				this.ResetPressed();

				this.ResetMoreButtonImage();

				FireEvents = oldFireEvents;
				this.RaiseStyleChanged();
			}
		}

		#endregion

		#region Internal props

		/// <summary>
		/// Exposes the state map built in the constructor; the dictionary itself is returned, not a
		/// copy.
		/// </summary>
		internal Dictionary<TOOLBAR, NavBarButtonStyle> Buttons
		{
			get
			{
				return _buttons;
			}
		}
		#endregion
	}
}
