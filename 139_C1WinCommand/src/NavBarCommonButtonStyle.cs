using System;
using System.Drawing;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using C1.Win.Command.Localization;
using C1.Util.Win;
using System.Collections.Generic;


namespace C1.Win.Command
{
	/// <summary>
	/// Specifies colors, buttons state and other UI style for the buttons in C1NavBar control.
	/// </summary>
	public class NavBarCommonButtonStyle : NavBarBaseStyle, IDisposable
	{
		#region Constants

		private const int c_defaultButtonHeight = 32;
	    #endregion

		#region Private members

		private System.Drawing.Image _moreButtonImage;
		private int _buttonHeight = c_defaultButtonHeight;
		private System.Drawing.Font _buttonFont;
		private System.Windows.Forms.Padding _buttonMargin;

		private NavBarButtonStyle _normalButton;
		private NavBarButtonStyle _highlightedButton;
		private NavBarButtonStyle _checkedButton;
		private NavBarButtonStyle _pressedButton;
        /// <summary>
        /// Maps each toolbar draw state to the style that paints it. Six states share four style
        /// objects (see the constructor).
        /// </summary>
        private System.Collections.Generic.Dictionary< C1.Util.Win.TOOLBAR, NavBarButtonStyle> _buttons;
		#endregion

		#region Constructor
		internal NavBarCommonButtonStyle(C1NavBar owner) : base(owner)
		{
			// The shared static default font is assigned as is, not copied. ShouldSerializeFont
			// compares fonts by value, so a different but equal font set later also counts as the
			// default.
			_buttonFont = s_defaultButtonFont;
			_normalButton = new NavBarButtonStyle(owner, NavBarBaseStyle.ButtonState.Normal);
			_highlightedButton = new NavBarButtonStyle(owner, NavBarBaseStyle.ButtonState.Highlighted);
			_checkedButton = new NavBarButtonStyle(owner, NavBarBaseStyle.ButtonState.Checked);
			_pressedButton = new NavBarButtonStyle(owner, NavBarBaseStyle.ButtonState.Pressed);

            // Disabled reuses the Normal style and hot-checked reuses Highlighted. Changing Normal
            // or Highlighted therefore also changes how those states look. The four style objects
            // are only created here and never replaced, so the references returned by the
            // properties stay valid.
            _buttons = new Dictionary<C1.Util.Win.TOOLBAR, NavBarButtonStyle>();
            _buttons[C1.Util.Win.TOOLBAR.TS_NORMAL] = _normalButton;
            _buttons[C1.Util.Win.TOOLBAR.TS_DISABLED] = _normalButton;
            _buttons[C1.Util.Win.TOOLBAR.TS_CHECKED] = _checkedButton;
            _buttons[C1.Util.Win.TOOLBAR.TS_HOT] = _highlightedButton;
            _buttons[C1.Util.Win.TOOLBAR.TS_HOTCHECKED] = _highlightedButton;
            _buttons[C1.Util.Win.TOOLBAR.TS_PRESSED] = _pressedButton;
        }
        #endregion

		#region Public API members
		/// <summary>
		/// Clears all resources used by this <see cref="NavBarCommonButtonStyle"/>.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Releases the unmanaged resources used and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing">Specifies whether explicitly disposing this resource</param>
		protected virtual void Dispose(bool disposing)
		{
		}
		#endregion

		#region Public properties

		/// <summary>
		/// Gets or sets the More button image.
		/// </summary>
		/// <value>The image that is displayed on the more button.</value>
		/// <remarks>
		/// <para>If this property is not set then default bitmap is used as the image.</para>
		/// </remarks>
		[
		C1Category("Appearance"),
		C1Description("NavBarCommonButtonStyle.MoreButtonImage", "Gets or sets the more button image.")
		]
		public System.Drawing.Image MoreButtonImage
		{
			get { return _moreButtonImage; }
			set
			{
				if (_moreButtonImage != value)
				{
					_moreButtonImage = value;

					this.Owner.RedrawControl(true);
					this.RaiseStyleChanged();
				}
			}
		}
		
		/// <summary>
		/// Serializes the MoreButtonImage property to VS InitializeComponent
		/// </summary>
		/// <remarks>
		/// Don't delete this function as it's used by VS Winforms designer.
		/// </remarks>
		/// <returns>true if MoreButtonImage should be serilized</returns>
		protected internal bool ShouldSerializeMoreButtonImage()
		{
			return _moreButtonImage != null;
		}
		/// <summary>
		/// Resets the MoreButtonImage property to its default state.
		/// </summary>
		/// <remarks>
		/// Don't delete this function as it's used by VS Winforms designer.
		/// </remarks>
		protected internal void ResetMoreButtonImage()
		{
			this.MoreButtonImage = null;
		}


		/// <summary>
		/// Gets or sets the font used to render text on a stack button.
		/// </summary>
		[
		C1Category("Appearance"),
		C1Description("NavBarCommonButtonStyle.ButtonFont", "Gets or sets the font used to render text on a stack button.")
		]
		public System.Drawing.Font Font
		{
			get
			{
				return _buttonFont;
			}
			set
			{
				if (_buttonFont != value)
				{
					_buttonFont = value;

					this.Owner.RedrawControl(false);
					this.RaiseStyleChanged();
				}
			}
		}

		/// <summary>
		/// Serializes the ButtonFont property to VS InitializeComponent
		/// </summary>
		/// <remarks>
		/// Don't delete this function as it's used by VS Winforms designer.
		/// </remarks>
		/// <returns>true if ButtonFont should be serilized</returns>
		protected internal bool ShouldSerializeFont()
		{
			// Expects a non-null font. After Font has been set to null, this Equals call throws
			// NullReferenceException.
			return !_buttonFont.Equals(s_defaultButtonFont);
		}
		/// <summary>
		/// Resets the ButtonFont property to its default state.
		/// </summary>
		/// <remarks>
		/// Don't delete this function as it's used by VS Winforms designer.
		/// </remarks>
		protected internal void ResetFont()
		{
			this.Font = s_defaultButtonFont;
		}

		/// <summary>
		/// Gets or sets the height of a stack button.
		/// </summary>
		[
		C1Category("Appearance"),
		C1Description("NavBarCommonButtonStyle.ButtonHeight", "Gets or sets the height of a stack button."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)
		]
		public int Height
		{
			get { return _buttonHeight; }
			set
			{
				// Out-of-range values are dropped without an exception. The height must be at
				// least 1 and less than the owner's height, so with an owner 100 pixels tall only
				// 1 to 99 is accepted.
				if (_buttonHeight != value && value > 0 && value < Owner.Height)
				{
					_buttonHeight = value;

					this.Owner.RedrawControl(true);
					this.RaiseStyleChanged();
				}
			}
		}
		/// <summary>
		/// Serializes the ButtonHeight property to VS InitializeComponent
		/// </summary>
		/// <remarks>
		/// Don't delete this function as it's used by VS Winforms designer.
		/// </remarks>
		/// <returns>true if ButtonHeight should be serilized</returns>
		protected internal bool ShouldSerializeHeight()
		{
			return !(_buttonHeight == c_defaultButtonHeight);
		}
		/// <summary>
		/// Resets the ButtonHeight property to its default state.
		/// </summary>
		/// <remarks>
		/// Don't delete this function as it's used by VS Winforms designer.
		/// </remarks>
		protected internal void ResetHeight()
		{
			// If the owner is 32 pixels tall or less, the setter rejects 32 and the old height
			// stays. ShouldSerializeHeight can then still return true after a reset.
			this.Height = c_defaultButtonHeight;
		}


		/// <summary>
		/// Gets or sets margins for a stack button.
		/// </summary>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)
		]
		public System.Windows.Forms.Padding Margins
		{
			get
			{
				return _buttonMargin;
			}
			set
			{
				// Padding is a struct compared by value, so assigning an equal padding causes no
				// redraw and no event.
				if (!_buttonMargin.Equals(value))
				{
					_buttonMargin = value;

					this.Owner.RedrawControl(true);
					this.RaiseStyleChanged();
				}
			}
		}
		/// <summary>
		/// Serializes the Margins property to VS InitializeComponent
		/// </summary>
		/// <remarks>
		/// Don't delete this function as it's used by VS Winforms designer.
		/// </remarks>
		/// <returns>true if Margins should be serilized</returns>
		protected internal bool ShouldSerializeMargins()
		{
			// An instance whose margins were never set holds an all-zero padding that equals
			// Padding(0), so it reports nothing to serialize.
			return !_buttonMargin.Equals(new System.Windows.Forms.Padding(0));
		}
		/// <summary>
		/// Resets the Margins property to its default state.
		/// </summary>
		/// <remarks>
		/// Don't delete this function as it's used by VS Winforms designer.
		/// </remarks>
		protected internal void ResetMargins()
		{
			this.Margins = new System.Windows.Forms.Padding(0);
		}

		/// <summary>
		/// Represents style of normal button.
		/// </summary>
		[
		C1Description("NavBarCommonButtonStyle.Normal", "Represents style of normal button."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
		]
		public NavBarButtonStyle Normal
		{
			get { return _normalButton; }
		}
		/// <summary>
		/// Serializes the Normal property to VS InitializeComponent
		/// </summary>
		/// <remarks>
		/// Don't delete this function as it's used by VS Winforms designer.
		/// </remarks>
		/// <returns>true if Normal should be serilized</returns>
		protected internal bool ShouldSerializeNormal()
		{
			return Normal.ShouldSerialize();
		}
		/// <summary>
		///  Resets the Normal property to its default state.
		/// </summary>
		internal void ResetNormal()
		{
			Normal.ResetStyle();
		}

		/// <summary>
		/// Represents style of highlighted button.
		/// </summary>
		[
		C1Description("NavBarCommonButtonStyle.Highlighted", "Represents style of highlighted button."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
		]
		public NavBarButtonStyle Highlighted
		{
			get { return _highlightedButton; }
		}
		/// <summary>
		/// Serializes the Highlighted property to VS InitializeComponent
		/// </summary>
		/// <remarks>
		/// Don't delete this function as it's used by VS Winforms designer.
		/// </remarks>
		/// <returns>true if Highlighted should be serilized</returns>
		protected internal bool ShouldSerializeHighlighted()
		{
			return Highlighted.ShouldSerialize();
		}
		/// <summary>
		/// Resets the Highlighted property to its default state.
		/// </summary>
		/// <remarks>
		/// Don't delete this function as it's used by VS Winforms designer.
		/// </remarks>
		internal void ResetHighlighted()
		{
			Highlighted.ResetStyle();
		}

		/// <summary>
		/// Represents style of checked button.
		/// </summary>
		[
		C1Description("NavBarCommonButtonStyle.Checked", "Represents style of checked button."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
		]
		public NavBarButtonStyle Checked
		{
			get { return _checkedButton; }
		}
		/// <summary>
		/// Serializes the Checked property to VS InitializeComponent
		/// </summary>
		/// <remarks>
		/// Don't delete this function as it's used by VS Winforms designer.
		/// </remarks>
		/// <returns>true if Checked should be serilized</returns>
		protected internal bool ShouldSerializeChecked()
		{
			return Checked.ShouldSerialize();
		}
		/// <summary>
		///  Resets the Checked property to its default state.
		/// </summary>
		internal void ResetChecked()
		{
			Checked.ResetStyle();
		}

		/// <summary>
		/// Represents style of pressed button.
		/// </summary>
		[
		C1Description("NavBarCommonButtonStyle.Pressed", "Represents style of pressed button."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
		]
		public NavBarButtonStyle Pressed
		{
			get { return _pressedButton; }
		}
		/// <summary>
		/// Serializes the Pressed property to VS InitializeComponent
		/// </summary>
		/// <remarks>
		/// Don't delete this function as it's used by VS Winforms designer.
		/// </remarks>
		/// <returns>true if Pressed should be serilized</returns>
		protected internal bool ShouldSerializePressed()
		{
			return Pressed.ShouldSerialize();
		}
		/// <summary>
		/// Resets the Pressed property to its default state.
		/// </summary>
		/// <remarks>
		/// Don't delete this function as it's used by VS Winforms designer.
		/// </remarks>
		internal void ResetPressed()
		{
			Pressed.ResetStyle();
		}
		#endregion

		#region Overridables

		internal override bool ShouldSerialize()
		{
			// True if any single setting or any of the four state styles differs from its default.
			// ResetStyle uses this to skip all work, including the event, when nothing has
			// changed.
			return ShouldSerializeFont()||
					ShouldSerializeHeight()||
					ShouldSerializeMargins()||
					ShouldSerializeNormal()||
					ShouldSerializeChecked()||
					ShouldSerializeHighlighted()||
					ShouldSerializePressed() ||
					ShouldSerializeMoreButtonImage();
		}

		/// <summary>
		/// This hides the base property instead of overriding it. Setting FireEvents through a
		/// NavBarBaseStyle reference changes only the base flag, not the four state styles. Setting
		/// it here keeps all five flags in step.
		/// </summary>
		internal new bool FireEvents
		{
			get
			{
				return base.FireEvents;
			}
			set
			{
				base.FireEvents = value;

				Normal.FireEvents = value;
				Highlighted.FireEvents = value;
				Checked.FireEvents = value;
				Pressed.FireEvents = value;
			}
		}

		internal override void ResetStyle()
		{
			if (ShouldSerialize())
			{
				// The previous flag is saved and restored rather than forced to true, so a reset
				// run while events are already off leaves them off.
				bool b = this.FireEvents;
				this.FireEvents = false;

				// Events stay suppressed for the individual resets below, so listeners get one
				// StyleChanged for the whole reset instead of one per property.
				ResetFont();
				ResetHeight();
				ResetMargins();
				ResetNormal();
				ResetHighlighted();
				ResetChecked();
				ResetPressed();
				this.ResetMoreButtonImage();

				this.FireEvents = b;

				// Raised only after the flag is restored, as the single change notification for
				// the whole reset.
				RaiseStyleChanged();
			}
		}
		#endregion

		#region internal

		internal Dictionary<TOOLBAR, NavBarButtonStyle> Buttons
		{
			get { return _buttons; }
		}

		/// <summary>
		/// One Font object shared by every instance and by every reset. It must not be disposed
		/// through the Font property of any one style.
		/// </summary>
		static Font s_defaultButtonFont = new Font("Tahoma", 8F, FontStyle.Bold);
		#endregion
	}
}
